/*
 * A dialog that edits one alert settings section, either the OK alert or the NG alert, chosen by
 * the constructor flag. The constructor picks the section object from the local settings, and the
 * Load handler copies its fields into the controls. The browse buttons fill the read-only path
 * boxes. OnButtonOk validates the input, copies it back into the same section object, persists the
 * settings and sets DialogResult to OK. Cancel closes through its own DialogResult without
 * touching the section, and Logic is notified when the form loads and closes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Media;
using System.Windows.Forms;
using SentinelGuard.Settings;

namespace SentinelGuard.Forms
{
	public class FormAlert : Form
	{
		private readonly SentinelGuardLogic Logic;

		/// <summary>
		/// True selects the OK alert section; false selects the NG alert section and enables the
		/// extra UntilCounter field, which exists only on SecNGAlert.
		/// </summary>
		private readonly bool AlertType;

		/// <summary>
		/// This is the live object inside LocalSettings.Data, not a copy taken by this form. Only
		/// OnButtonOk writes to it, after all its checks pass.
		/// </summary>
		private readonly SecAlert Section;

		private IContainer components;

		private TableLayoutPanel tableLayoutPanel1;

		private TableLayoutPanel tableLayoutPanel2;

		private CheckBox cbPopup;

		private Label labelPopupTime;

		private TextBox editPopupTime;

		private Label labelMilliseconds;

		private TableLayoutPanel tableLayoutPanel3;

		private CheckBox cbSound;

		private Label labelSoundFile;

		private TextBox editSoundFile;

		private Button buttonSoundFile;

		private TableLayoutPanel tableLayoutPanel4;

		private Label labelMailAddress;

		private CheckBox cbSendMail;

		private TextBox editMailAddress;

		private TableLayoutPanel tableLayoutPanel5;

		private TableLayoutPanel tableLayoutPanel6;

		private Label labelExecuteFile;

		private Label labelOption;

		private Label labelWorkFolder;

		private TextBox editExecuteFile;

		private TextBox editOption;

		private TextBox editWorkFolder;

		private CheckBox cbExecuteProgram;

		private TableLayoutPanel tableLayoutPanel7;

		private CheckBox cbNoInitialNotification;

		private CheckBox cbNoRepeat;

		private TableLayoutPanel layoutIgnore;

		private Label labelUntilCounter;

		private TextBox editUntilCounter;

		private TableLayoutPanel tableLayoutPanel8;

		private Button buttonOk;

		private Button buttonCancel;

		private Button buttonSoundPlay;

		private TableLayoutPanel tableLayoutPanel9;

		private Button buttonExecutable;

		private TableLayoutPanel tableLayoutPanel10;

		private Button buttonWorkFolder;

		private Button buttonClear;

		public FormAlert(SentinelGuardLogic logic, bool alertType)
		{
			Logic = logic;
			AlertType = alertType;
			// This must run before layoutIgnore is touched, because the control is created here.
			// The Text set below replaces the "Alert" title set inside InitializeComponent.
			InitializeComponent();
			if (AlertType)
			{
				Section = logic.LocalSettings.Data.OKAlert;
				layoutIgnore.Visible = false;
				Text = "OK Alert";
			}
			else
			{
				Section = logic.LocalSettings.Data.NGAlert;
				layoutIgnore.Visible = true;
				Text = "NG Alert";
			}
		}

		private void OnFormLoad(object sender, EventArgs e)
		{
			Logic.OnFormLoad(this);
			// Below the Dedicated license level, the sound, mail and program options are shown
			// unchecked and disabled, whatever is stored. Pressing OK then saves them as false.
			bool flag = Logic.CheckLicense().RunType >= Sealed.ELicenseType.Dedicated;
			cbPopup.Checked = Section.Popup;
			editPopupTime.Text = Section.PopupTime.ToString();
			cbSound.Checked = flag && Section.Sound;
			cbSound.Enabled = flag;
			editSoundFile.Text = Section.SoundFile;
			cbSendMail.Checked = flag && Section.SendMail;
			cbSendMail.Enabled = flag;
			editMailAddress.Text = Section.MailAddress;
			cbExecuteProgram.Checked = flag && Section.ExecuteProgram;
			cbExecuteProgram.Enabled = flag;
			editExecuteFile.Text = Section.ExecuteFile;
			editOption.Text = Section.ExecuteOption;
			editWorkFolder.Text = Section.ExecuteDirectory;
			cbNoInitialNotification.Checked = Section.NoInitialNotification;
			cbNoRepeat.Checked = Section.NoRepeat;
			if (!AlertType)
			{
				// The cast relies on the NG alert section holding a SecNGAlert; the OK alert
				// section never reaches this cast.
				editUntilCounter.Text = ((SecNGAlert)Section).UntilCounter.ToString();
			}
		}

		private void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			Logic.OnFormClosed(this);
		}

		private void OnButtonSoundFile(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			// Browsing starts at C:\ when no sound file is set, otherwise in the folder of the
			// current file.
			string folder = "C:\\";
			openFileDialog.FileName = editSoundFile.Text;
			if (!string.IsNullOrEmpty(openFileDialog.FileName))
			{
				folder = Path.GetDirectoryName(openFileDialog.FileName);
			}
			openFileDialog.InitialDirectory = folder;
			openFileDialog.Filter = Logic.tr("WAV file(*.wav)|*.wav|All files|*.*");
			openFileDialog.FilterIndex = 1;
			openFileDialog.Title = Logic.tr("Select sound file");
			openFileDialog.RestoreDirectory = true;
			openFileDialog.CheckFileExists = true;
			openFileDialog.CheckPathExists = true;
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				editSoundFile.Text = openFileDialog.FileName;
			}
		}

		private void OnButtonSoundPlay(object sender, EventArgs e)
		{
			// A missing or unplayable file is only logged, so testing a sound never interrupts the
			// dialog. Loaded first, so that a missing file fails here and not on the player's own
			// thread.
			try
			{
				if (!string.IsNullOrEmpty(editSoundFile.Text))
				{
					using SoundPlayer soundPlayer = new SoundPlayer(editSoundFile.Text);
					soundPlayer.Load();
					soundPlayer.Play();
				}
			}
			catch (Exception ex)
			{
				Logic.ErrorLog(ex.Message);
			}
		}

		private void OnButtonExecutable(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			// Browsing starts in Program Files when no program is set, otherwise in the folder of
			// the current program.
			string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
			string text = editExecuteFile.Text;
			if (!string.IsNullOrEmpty(text))
			{
				folderPath = Path.GetDirectoryName(text);
			}
			openFileDialog.FileName = text;
			openFileDialog.InitialDirectory = folderPath;
			openFileDialog.Filter = Logic.tr("Executable file(*.exe;*.bat)|*.exe;*.bat|All files|*.*");
			openFileDialog.FilterIndex = 1;
			openFileDialog.Title = Logic.tr("Select executable file");
			openFileDialog.RestoreDirectory = true;
			openFileDialog.CheckFileExists = true;
			openFileDialog.CheckPathExists = true;
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				editExecuteFile.Text = openFileDialog.FileName;
			}
		}

		private void OnButtonWorkFolder(object sender, EventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			folderBrowserDialog.Description = Logic.tr("Specify the working folder");
			folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
			// The browser opens on the current work folder, if one is set.
			folderBrowserDialog.SelectedPath = editWorkFolder.Text;
			folderBrowserDialog.ShowNewFolderButton = true;
			if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
			{
				editWorkFolder.Text = folderBrowserDialog.SelectedPath;
			}
		}

		private void OnButtonWorkClear(object sender, EventArgs e)
		{
			// The path box is read-only, so this button is the only way to empty the work folder.
			editWorkFolder.Text = "";
		}

		private void OnButtonOk(object sender, EventArgs e)
		{
			// Each failed check shows a message naming the field's label and returns before
			// anything is written. The dialog stays open and Section stays unchanged.
			if (cbPopup.Checked && string.IsNullOrEmpty(editPopupTime.Text))
			{
				WarningMessage(labelPopupTime.Text);
				return;
			}
			// The time is checked even when popup is off. Empty or non-numeric text parses to 0,
			// so "abc" or "500" is rejected and "1500" is accepted.
			int.TryParse(editPopupTime.Text, out var result);
			if (result < 1000)
			{
				WarningMessage(labelPopupTime.Text);
				return;
			}
			if (cbSound.Checked && string.IsNullOrEmpty(editSoundFile.Text))
			{
				WarningMessage(labelSoundFile.Text);
				return;
			}
			if (cbSendMail.Checked && !SentinelGuardLogic.EmailChecker.IsEmailValid(editMailAddress.Text))
			{
				WarningMessage(labelMailAddress.Text);
				return;
			}
			if (cbExecuteProgram.Checked && string.IsNullOrEmpty(editExecuteFile.Text))
			{
				WarningMessage(labelExecuteFile.Text);
				return;
			}
			Section.Popup = cbPopup.Checked;
			// This parses the same text as the check above, so the value saved is at least 1000.
			int.TryParse(editPopupTime.Text, out result);
			Section.PopupTime = result;
			Section.Sound = cbSound.Checked;
			Section.SoundFile = editSoundFile.Text;
			Section.SendMail = cbSendMail.Checked;
			Section.MailAddress = editMailAddress.Text;
			Section.ExecuteProgram = cbExecuteProgram.Checked;
			Section.ExecuteFile = editExecuteFile.Text;
			Section.ExecuteOption = editOption.Text;
			Section.ExecuteDirectory = editWorkFolder.Text;
			Section.NoInitialNotification = cbNoInitialNotification.Checked;
			Section.NoRepeat = cbNoRepeat.Checked;
			if (!AlertType)
			{
				// The counter is not validated, so empty or non-numeric text is saved as 0.
				int.TryParse(editUntilCounter.Text, out result);
				((SecNGAlert)Section).UntilCounter = result;
			}
			// Settings are written to storage before DialogResult is set, and setting it closes
			// the modal dialog.
			Logic.LocalSettings.Write();
			base.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// This always returns false, and the callers ignore the result.
		/// </summary>
		private bool WarningMessage(string text)
		{
			MessageBox.Show(string.Format(Logic.tr("Invalid value {0}"), text), Logic.tr("Error"));
			return false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The layout is an outer table with one row per group: popup time, sound file, mail, a
		/// 90-pixel program block, the two notification flags, a stretching filler and the buttons.
		/// Cancel closes through DialogResult.Cancel, and OnFormLoad and OnFormClosed are attached
		/// to the Load and FormClosed events.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(FormAlert));
			tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			cbPopup = new System.Windows.Forms.CheckBox();
			labelPopupTime = new System.Windows.Forms.Label();
			editPopupTime = new System.Windows.Forms.TextBox();
			labelMilliseconds = new System.Windows.Forms.Label();
			tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			cbSound = new System.Windows.Forms.CheckBox();
			labelSoundFile = new System.Windows.Forms.Label();
			editSoundFile = new System.Windows.Forms.TextBox();
			buttonSoundFile = new System.Windows.Forms.Button();
			buttonSoundPlay = new System.Windows.Forms.Button();
			tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			labelMailAddress = new System.Windows.Forms.Label();
			cbSendMail = new System.Windows.Forms.CheckBox();
			editMailAddress = new System.Windows.Forms.TextBox();
			tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
			tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
			tableLayoutPanel10 = new System.Windows.Forms.TableLayoutPanel();
			buttonWorkFolder = new System.Windows.Forms.Button();
			editWorkFolder = new System.Windows.Forms.TextBox();
			buttonClear = new System.Windows.Forms.Button();
			labelExecuteFile = new System.Windows.Forms.Label();
			labelOption = new System.Windows.Forms.Label();
			labelWorkFolder = new System.Windows.Forms.Label();
			editOption = new System.Windows.Forms.TextBox();
			tableLayoutPanel9 = new System.Windows.Forms.TableLayoutPanel();
			editExecuteFile = new System.Windows.Forms.TextBox();
			buttonExecutable = new System.Windows.Forms.Button();
			cbExecuteProgram = new System.Windows.Forms.CheckBox();
			tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
			layoutIgnore = new System.Windows.Forms.TableLayoutPanel();
			labelUntilCounter = new System.Windows.Forms.Label();
			editUntilCounter = new System.Windows.Forms.TextBox();
			cbNoInitialNotification = new System.Windows.Forms.CheckBox();
			cbNoRepeat = new System.Windows.Forms.CheckBox();
			tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
			buttonOk = new System.Windows.Forms.Button();
			buttonCancel = new System.Windows.Forms.Button();
			tableLayoutPanel1.SuspendLayout();
			tableLayoutPanel2.SuspendLayout();
			tableLayoutPanel3.SuspendLayout();
			tableLayoutPanel4.SuspendLayout();
			tableLayoutPanel5.SuspendLayout();
			tableLayoutPanel6.SuspendLayout();
			tableLayoutPanel10.SuspendLayout();
			tableLayoutPanel9.SuspendLayout();
			tableLayoutPanel7.SuspendLayout();
			layoutIgnore.SuspendLayout();
			tableLayoutPanel8.SuspendLayout();
			SuspendLayout();
			tableLayoutPanel1.ColumnCount = 1;
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 0);
			tableLayoutPanel1.Controls.Add(tableLayoutPanel3, 0, 1);
			tableLayoutPanel1.Controls.Add(tableLayoutPanel4, 0, 2);
			tableLayoutPanel1.Controls.Add(tableLayoutPanel5, 0, 3);
			tableLayoutPanel1.Controls.Add(tableLayoutPanel7, 0, 4);
			tableLayoutPanel1.Controls.Add(tableLayoutPanel8, 0, 6);
			tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 7;
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 90f));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20f));
			tableLayoutPanel1.Size = new System.Drawing.Size(682, 239);
			tableLayoutPanel1.TabIndex = 0;
			tableLayoutPanel2.ColumnCount = 5;
			tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140f));
			tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100f));
			tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60f));
			tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80f));
			tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel2.Controls.Add(cbPopup, 0, 0);
			tableLayoutPanel2.Controls.Add(labelPopupTime, 1, 0);
			tableLayoutPanel2.Controls.Add(editPopupTime, 2, 0);
			tableLayoutPanel2.Controls.Add(labelMilliseconds, 3, 0);
			tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
			tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
			tableLayoutPanel2.Name = "tableLayoutPanel2";
			tableLayoutPanel2.RowCount = 1;
			tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel2.Size = new System.Drawing.Size(682, 30);
			tableLayoutPanel2.TabIndex = 1;
			cbPopup.AutoSize = true;
			cbPopup.Dock = System.Windows.Forms.DockStyle.Fill;
			cbPopup.Location = new System.Drawing.Point(3, 3);
			cbPopup.Name = "cbPopup";
			cbPopup.Size = new System.Drawing.Size(134, 24);
			cbPopup.TabIndex = 0;
			cbPopup.Text = "Popup";
			cbPopup.UseVisualStyleBackColor = true;
			labelPopupTime.AutoSize = true;
			labelPopupTime.Dock = System.Windows.Forms.DockStyle.Fill;
			labelPopupTime.Location = new System.Drawing.Point(143, 0);
			labelPopupTime.Name = "labelPopupTime";
			labelPopupTime.Size = new System.Drawing.Size(94, 30);
			labelPopupTime.TabIndex = 1;
			labelPopupTime.Text = "Indication time";
			labelPopupTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			editPopupTime.Dock = System.Windows.Forms.DockStyle.Fill;
			editPopupTime.Location = new System.Drawing.Point(243, 6);
			editPopupTime.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			editPopupTime.Name = "editPopupTime";
			editPopupTime.Size = new System.Drawing.Size(54, 19);
			editPopupTime.TabIndex = 2;
			editPopupTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			labelMilliseconds.AutoSize = true;
			labelMilliseconds.Dock = System.Windows.Forms.DockStyle.Fill;
			labelMilliseconds.Location = new System.Drawing.Point(303, 0);
			labelMilliseconds.Name = "labelMilliseconds";
			labelMilliseconds.Size = new System.Drawing.Size(74, 30);
			labelMilliseconds.TabIndex = 3;
			labelMilliseconds.Text = "milliseconds";
			labelMilliseconds.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			tableLayoutPanel3.ColumnCount = 5;
			tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140f));
			tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100f));
			tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40f));
			tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40f));
			tableLayoutPanel3.Controls.Add(cbSound, 0, 0);
			tableLayoutPanel3.Controls.Add(labelSoundFile, 1, 0);
			tableLayoutPanel3.Controls.Add(editSoundFile, 2, 0);
			tableLayoutPanel3.Controls.Add(buttonSoundFile, 3, 0);
			tableLayoutPanel3.Controls.Add(buttonSoundPlay, 4, 0);
			tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel3.Location = new System.Drawing.Point(0, 30);
			tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
			tableLayoutPanel3.Name = "tableLayoutPanel3";
			tableLayoutPanel3.RowCount = 1;
			tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel3.Size = new System.Drawing.Size(682, 30);
			tableLayoutPanel3.TabIndex = 2;
			cbSound.AutoSize = true;
			cbSound.Dock = System.Windows.Forms.DockStyle.Fill;
			cbSound.Location = new System.Drawing.Point(3, 3);
			cbSound.Name = "cbSound";
			cbSound.Size = new System.Drawing.Size(134, 24);
			cbSound.TabIndex = 0;
			cbSound.Text = "Sound";
			cbSound.UseVisualStyleBackColor = true;
			labelSoundFile.AutoSize = true;
			labelSoundFile.Dock = System.Windows.Forms.DockStyle.Fill;
			labelSoundFile.Location = new System.Drawing.Point(143, 0);
			labelSoundFile.Name = "labelSoundFile";
			labelSoundFile.Size = new System.Drawing.Size(94, 30);
			labelSoundFile.TabIndex = 1;
			labelSoundFile.Text = "File name";
			labelSoundFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			editSoundFile.BackColor = System.Drawing.SystemColors.Window;
			editSoundFile.Dock = System.Windows.Forms.DockStyle.Fill;
			editSoundFile.Location = new System.Drawing.Point(243, 6);
			editSoundFile.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			editSoundFile.Name = "editSoundFile";
			editSoundFile.ReadOnly = true;
			editSoundFile.Size = new System.Drawing.Size(356, 19);
			editSoundFile.TabIndex = 2;
			buttonSoundFile.Dock = System.Windows.Forms.DockStyle.Fill;
			buttonSoundFile.Location = new System.Drawing.Point(605, 3);
			buttonSoundFile.Name = "buttonSoundFile";
			buttonSoundFile.Size = new System.Drawing.Size(34, 24);
			buttonSoundFile.TabIndex = 3;
			buttonSoundFile.Text = "...";
			buttonSoundFile.UseVisualStyleBackColor = true;
			buttonSoundFile.Click += OnButtonSoundFile;
			buttonSoundPlay.Location = new System.Drawing.Point(645, 3);
			buttonSoundPlay.Name = "buttonSoundPlay";
			buttonSoundPlay.Size = new System.Drawing.Size(34, 23);
			buttonSoundPlay.TabIndex = 4;
			buttonSoundPlay.Text = "🔊";
			buttonSoundPlay.UseVisualStyleBackColor = true;
			buttonSoundPlay.Click += OnButtonSoundPlay;
			tableLayoutPanel4.ColumnCount = 3;
			tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140f));
			tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100f));
			tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel4.Controls.Add(labelMailAddress, 1, 0);
			tableLayoutPanel4.Controls.Add(cbSendMail, 0, 0);
			tableLayoutPanel4.Controls.Add(editMailAddress, 2, 0);
			tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel4.Location = new System.Drawing.Point(0, 60);
			tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
			tableLayoutPanel4.Name = "tableLayoutPanel4";
			tableLayoutPanel4.RowCount = 1;
			tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayoutPanel4.Size = new System.Drawing.Size(682, 30);
			tableLayoutPanel4.TabIndex = 3;
			labelMailAddress.AutoSize = true;
			labelMailAddress.Dock = System.Windows.Forms.DockStyle.Fill;
			labelMailAddress.Location = new System.Drawing.Point(143, 0);
			labelMailAddress.Name = "labelMailAddress";
			labelMailAddress.Size = new System.Drawing.Size(94, 30);
			labelMailAddress.TabIndex = 1;
			labelMailAddress.Text = "Mail address";
			labelMailAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			cbSendMail.AutoSize = true;
			cbSendMail.Dock = System.Windows.Forms.DockStyle.Fill;
			cbSendMail.Location = new System.Drawing.Point(3, 3);
			cbSendMail.Name = "cbSendMail";
			cbSendMail.Size = new System.Drawing.Size(134, 24);
			cbSendMail.TabIndex = 0;
			cbSendMail.Text = "Send mail";
			cbSendMail.UseVisualStyleBackColor = true;
			editMailAddress.Dock = System.Windows.Forms.DockStyle.Fill;
			editMailAddress.Location = new System.Drawing.Point(243, 6);
			editMailAddress.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			editMailAddress.Name = "editMailAddress";
			editMailAddress.Size = new System.Drawing.Size(436, 19);
			editMailAddress.TabIndex = 2;
			tableLayoutPanel5.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
			tableLayoutPanel5.ColumnCount = 2;
			tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140f));
			tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel5.Controls.Add(tableLayoutPanel6, 1, 0);
			tableLayoutPanel5.Controls.Add(cbExecuteProgram, 0, 0);
			tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel5.Location = new System.Drawing.Point(0, 90);
			tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
			tableLayoutPanel5.Name = "tableLayoutPanel5";
			tableLayoutPanel5.RowCount = 1;
			tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 89f));
			tableLayoutPanel5.Size = new System.Drawing.Size(682, 90);
			tableLayoutPanel5.TabIndex = 4;
			tableLayoutPanel6.ColumnCount = 2;
			tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100f));
			tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel6.Controls.Add(tableLayoutPanel10, 1, 2);
			tableLayoutPanel6.Controls.Add(labelExecuteFile, 0, 0);
			tableLayoutPanel6.Controls.Add(labelOption, 0, 1);
			tableLayoutPanel6.Controls.Add(labelWorkFolder, 0, 2);
			tableLayoutPanel6.Controls.Add(editOption, 1, 1);
			tableLayoutPanel6.Controls.Add(tableLayoutPanel9, 1, 0);
			tableLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel6.Location = new System.Drawing.Point(142, 1);
			tableLayoutPanel6.Margin = new System.Windows.Forms.Padding(0);
			tableLayoutPanel6.Name = "tableLayoutPanel6";
			tableLayoutPanel6.RowCount = 3;
			tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel6.Size = new System.Drawing.Size(539, 88);
			tableLayoutPanel6.TabIndex = 1;
			tableLayoutPanel10.ColumnCount = 3;
			tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40f));
			tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40f));
			tableLayoutPanel10.Controls.Add(buttonWorkFolder, 1, 0);
			tableLayoutPanel10.Controls.Add(editWorkFolder, 0, 0);
			tableLayoutPanel10.Controls.Add(buttonClear, 2, 0);
			tableLayoutPanel10.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel10.Location = new System.Drawing.Point(100, 60);
			tableLayoutPanel10.Margin = new System.Windows.Forms.Padding(0);
			tableLayoutPanel10.Name = "tableLayoutPanel10";
			tableLayoutPanel10.RowCount = 1;
			tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel10.Size = new System.Drawing.Size(439, 28);
			tableLayoutPanel10.TabIndex = 5;
			buttonWorkFolder.Location = new System.Drawing.Point(362, 3);
			buttonWorkFolder.Name = "buttonWorkFolder";
			buttonWorkFolder.Size = new System.Drawing.Size(34, 22);
			buttonWorkFolder.TabIndex = 1;
			buttonWorkFolder.Text = "...";
			buttonWorkFolder.UseVisualStyleBackColor = true;
			buttonWorkFolder.Click += OnButtonWorkFolder;
			editWorkFolder.BackColor = System.Drawing.SystemColors.Window;
			editWorkFolder.Dock = System.Windows.Forms.DockStyle.Fill;
			editWorkFolder.Location = new System.Drawing.Point(3, 6);
			editWorkFolder.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			editWorkFolder.Name = "editWorkFolder";
			editWorkFolder.ReadOnly = true;
			editWorkFolder.Size = new System.Drawing.Size(353, 19);
			editWorkFolder.TabIndex = 0;
			buttonClear.Location = new System.Drawing.Point(402, 3);
			buttonClear.Name = "buttonClear";
			buttonClear.Size = new System.Drawing.Size(34, 22);
			buttonClear.TabIndex = 2;
			buttonClear.Text = "🆑";
			buttonClear.UseVisualStyleBackColor = true;
			buttonClear.Click += OnButtonWorkClear;
			labelExecuteFile.AutoSize = true;
			labelExecuteFile.Dock = System.Windows.Forms.DockStyle.Fill;
			labelExecuteFile.Location = new System.Drawing.Point(3, 0);
			labelExecuteFile.Name = "labelExecuteFile";
			labelExecuteFile.Size = new System.Drawing.Size(94, 30);
			labelExecuteFile.TabIndex = 0;
			labelExecuteFile.Text = "Execute file";
			labelExecuteFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			labelOption.AutoSize = true;
			labelOption.Dock = System.Windows.Forms.DockStyle.Fill;
			labelOption.Location = new System.Drawing.Point(3, 30);
			labelOption.Name = "labelOption";
			labelOption.Size = new System.Drawing.Size(94, 30);
			labelOption.TabIndex = 2;
			labelOption.Text = "Option";
			labelOption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			labelWorkFolder.AutoSize = true;
			labelWorkFolder.Dock = System.Windows.Forms.DockStyle.Fill;
			labelWorkFolder.Location = new System.Drawing.Point(3, 60);
			labelWorkFolder.Name = "labelWorkFolder";
			labelWorkFolder.Size = new System.Drawing.Size(94, 28);
			labelWorkFolder.TabIndex = 4;
			labelWorkFolder.Text = "Work folder";
			labelWorkFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			editOption.Dock = System.Windows.Forms.DockStyle.Fill;
			editOption.Location = new System.Drawing.Point(103, 36);
			editOption.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			editOption.Name = "editOption";
			editOption.Size = new System.Drawing.Size(433, 19);
			editOption.TabIndex = 3;
			tableLayoutPanel9.ColumnCount = 2;
			tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40f));
			tableLayoutPanel9.Controls.Add(editExecuteFile, 0, 0);
			tableLayoutPanel9.Controls.Add(buttonExecutable, 1, 0);
			tableLayoutPanel9.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel9.Location = new System.Drawing.Point(100, 0);
			tableLayoutPanel9.Margin = new System.Windows.Forms.Padding(0);
			tableLayoutPanel9.Name = "tableLayoutPanel9";
			tableLayoutPanel9.RowCount = 1;
			tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayoutPanel9.Size = new System.Drawing.Size(439, 30);
			tableLayoutPanel9.TabIndex = 1;
			editExecuteFile.BackColor = System.Drawing.SystemColors.Window;
			editExecuteFile.Dock = System.Windows.Forms.DockStyle.Fill;
			editExecuteFile.Location = new System.Drawing.Point(3, 6);
			editExecuteFile.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			editExecuteFile.Name = "editExecuteFile";
			editExecuteFile.ReadOnly = true;
			editExecuteFile.Size = new System.Drawing.Size(393, 19);
			editExecuteFile.TabIndex = 0;
			buttonExecutable.Location = new System.Drawing.Point(402, 3);
			buttonExecutable.Name = "buttonExecutable";
			buttonExecutable.Size = new System.Drawing.Size(34, 23);
			buttonExecutable.TabIndex = 1;
			buttonExecutable.Text = "...";
			buttonExecutable.UseVisualStyleBackColor = true;
			buttonExecutable.Click += OnButtonExecutable;
			cbExecuteProgram.AutoSize = true;
			cbExecuteProgram.Dock = System.Windows.Forms.DockStyle.Fill;
			cbExecuteProgram.Location = new System.Drawing.Point(4, 4);
			cbExecuteProgram.Name = "cbExecuteProgram";
			cbExecuteProgram.Size = new System.Drawing.Size(134, 82);
			cbExecuteProgram.TabIndex = 0;
			cbExecuteProgram.Text = "Execute program";
			cbExecuteProgram.UseVisualStyleBackColor = true;
			tableLayoutPanel7.ColumnCount = 3;
			tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 240f));
			tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 240f));
			tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel7.Controls.Add(layoutIgnore, 2, 0);
			tableLayoutPanel7.Controls.Add(cbNoInitialNotification, 0, 0);
			tableLayoutPanel7.Controls.Add(cbNoRepeat, 1, 0);
			tableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel7.Location = new System.Drawing.Point(0, 180);
			tableLayoutPanel7.Margin = new System.Windows.Forms.Padding(0);
			tableLayoutPanel7.Name = "tableLayoutPanel7";
			tableLayoutPanel7.RowCount = 1;
			tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel7.Size = new System.Drawing.Size(682, 30);
			tableLayoutPanel7.TabIndex = 5;
			layoutIgnore.ColumnCount = 3;
			layoutIgnore.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120f));
			layoutIgnore.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80f));
			layoutIgnore.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			layoutIgnore.Controls.Add(labelUntilCounter, 0, 0);
			layoutIgnore.Controls.Add(editUntilCounter, 1, 0);
			layoutIgnore.Dock = System.Windows.Forms.DockStyle.Fill;
			layoutIgnore.Location = new System.Drawing.Point(480, 0);
			layoutIgnore.Margin = new System.Windows.Forms.Padding(0);
			layoutIgnore.Name = "layoutIgnore";
			layoutIgnore.RowCount = 1;
			layoutIgnore.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			layoutIgnore.Size = new System.Drawing.Size(202, 30);
			layoutIgnore.TabIndex = 2;
			labelUntilCounter.AutoSize = true;
			labelUntilCounter.Dock = System.Windows.Forms.DockStyle.Fill;
			labelUntilCounter.Location = new System.Drawing.Point(3, 0);
			labelUntilCounter.Name = "labelUntilCounter";
			labelUntilCounter.Size = new System.Drawing.Size(114, 30);
			labelUntilCounter.TabIndex = 0;
			labelUntilCounter.Text = "Ignore NG counter";
			labelUntilCounter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			editUntilCounter.Dock = System.Windows.Forms.DockStyle.Fill;
			editUntilCounter.Location = new System.Drawing.Point(123, 6);
			editUntilCounter.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			editUntilCounter.Name = "editUntilCounter";
			editUntilCounter.Size = new System.Drawing.Size(74, 19);
			editUntilCounter.TabIndex = 1;
			editUntilCounter.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			cbNoInitialNotification.AutoSize = true;
			cbNoInitialNotification.Dock = System.Windows.Forms.DockStyle.Fill;
			cbNoInitialNotification.Location = new System.Drawing.Point(3, 3);
			cbNoInitialNotification.Name = "cbNoInitialNotification";
			cbNoInitialNotification.Size = new System.Drawing.Size(234, 24);
			cbNoInitialNotification.TabIndex = 0;
			cbNoInitialNotification.Text = "No initial notification";
			cbNoInitialNotification.UseVisualStyleBackColor = true;
			cbNoRepeat.AutoSize = true;
			cbNoRepeat.Dock = System.Windows.Forms.DockStyle.Fill;
			cbNoRepeat.Location = new System.Drawing.Point(243, 3);
			cbNoRepeat.Name = "cbNoRepeat";
			cbNoRepeat.Size = new System.Drawing.Size(234, 24);
			cbNoRepeat.TabIndex = 1;
			cbNoRepeat.Text = "No repeat notification";
			cbNoRepeat.UseVisualStyleBackColor = true;
			tableLayoutPanel8.ColumnCount = 3;
			tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80f));
			tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80f));
			tableLayoutPanel8.Controls.Add(buttonOk, 1, 0);
			tableLayoutPanel8.Controls.Add(buttonCancel, 2, 0);
			tableLayoutPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel8.Location = new System.Drawing.Point(0, 209);
			tableLayoutPanel8.Margin = new System.Windows.Forms.Padding(0);
			tableLayoutPanel8.Name = "tableLayoutPanel8";
			tableLayoutPanel8.RowCount = 1;
			tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20f));
			tableLayoutPanel8.Size = new System.Drawing.Size(682, 30);
			tableLayoutPanel8.TabIndex = 0;
			buttonOk.Location = new System.Drawing.Point(525, 3);
			buttonOk.Name = "buttonOk";
			buttonOk.Size = new System.Drawing.Size(74, 23);
			buttonOk.TabIndex = 0;
			buttonOk.Text = "OK";
			buttonOk.UseVisualStyleBackColor = true;
			buttonOk.Click += OnButtonOk;
			buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			buttonCancel.Location = new System.Drawing.Point(605, 3);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new System.Drawing.Size(74, 23);
			buttonCancel.TabIndex = 1;
			buttonCancel.Text = "Cancel";
			buttonCancel.UseVisualStyleBackColor = true;
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(682, 239);
			base.Controls.Add(tableLayoutPanel1);
			base.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
			MinimumSize = new System.Drawing.Size(698, 278);
			base.Name = "FormAlert";
			base.ShowInTaskbar = false;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Alert";
			FormClosed += OnFormClosed;
			Load += OnFormLoad;
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel2.ResumeLayout(false);
			tableLayoutPanel2.PerformLayout();
			tableLayoutPanel3.ResumeLayout(false);
			tableLayoutPanel3.PerformLayout();
			tableLayoutPanel4.ResumeLayout(false);
			tableLayoutPanel4.PerformLayout();
			tableLayoutPanel5.ResumeLayout(false);
			tableLayoutPanel5.PerformLayout();
			tableLayoutPanel6.ResumeLayout(false);
			tableLayoutPanel6.PerformLayout();
			tableLayoutPanel10.ResumeLayout(false);
			tableLayoutPanel10.PerformLayout();
			tableLayoutPanel9.ResumeLayout(false);
			tableLayoutPanel9.PerformLayout();
			tableLayoutPanel7.ResumeLayout(false);
			tableLayoutPanel7.PerformLayout();
			layoutIgnore.ResumeLayout(false);
			layoutIgnore.PerformLayout();
			tableLayoutPanel8.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
