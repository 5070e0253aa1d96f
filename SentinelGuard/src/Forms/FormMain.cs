using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using Seal.General;
using SentinelGuard.Forms;
using SentinelGuard.Settings;
using SsAppLogic.Forms;

namespace SentinelGuard
{
	/// <summary>
	/// Main window: monitors the configured nodes or a range of addresses, lists the stored results,
	/// raises the alerts and opens, saves and finds ping logs.
	/// </summary>
	public class FormMain : Form
	{
		private readonly SentinelGuardLogic Logic;

		private readonly ListItemEditor KeywordEditor;

		/// <summary>
		/// True while the list shows only the rows that match the find conditions.
		/// </summary>
		private bool Filtered;

		private IContainer components;

		private TableLayoutPanel tableLayoutPanel1;

		private FlowLayoutPanel layoutMonitoring;

		private Button buttonStart;

		private Button buttonStop;

		private Label labelRangeStart;

		private TextBox editRangeStart;

		private Label labelRangeEnd;

		private TextBox editRangeEnd;

		private Button buttonRange;

		private FlowLayoutPanel layoutFiles;

		private Button buttonOpen;

		private Button buttonSave;

		private Button buttonSaveAs;

		private Button buttonOKAlert;

		private Button buttonNGAlert;

		private FlowLayoutPanel layoutFind;

		private Label labelKeywords;

		private ListBox listKeywords;

		private Button buttonAdd;

		private Button buttonEdit;

		private Button buttonDelete;

		private Label labelResult;

		private ComboBox comboResult;

		private Button buttonFind;

		private Button buttonAll;

		private ListView listPings;

		private ColumnHeader columnId;

		private ColumnHeader columnTime;

		private ColumnHeader columnDomain;

		private ColumnHeader columnIpAddress;

		private ColumnHeader columnNote;

		private ColumnHeader columnResult;

		private ColumnHeader columnMessage;

		private FlowLayoutPanel layoutStatus;

		private Label labelState;

		private ProgressBar progressBar;

		private Label labelMessage;

		public FormMain(SentinelGuardLogic logic)
		{
			Logic = logic;
			InitializeComponent();
			// The logic calls MainForm.Invoke on each of these events, so all are handled before
			// anything can raise them.
			Logic.MainForm = this;
			Logic.OnFormStateChanged += OnFormStateChanged;
			Logic.OnFormProgress += OnFormProgress;
			Logic.OnPingView += OnPingView;
			Logic.OnFormPingReport += OnFormPingReport;
			Logic.OnFormReadFinished += OnFormReadFinished;
			Logic.OnFormWriteFinished += OnFormWriteFinished;
			Logic.OnFormPingCompaction += OnFormPingCompaction;
			KeywordEditor = new ListItemEditor(Logic, true, listKeywords, buttonAdd, buttonEdit, buttonDelete,
				Logic.tr("Keyword"), Logic.tr("Enter a keyword"), Logic.tr("Domain, IP address, note and message are searched."));
			// The empty first entry is selected at start and reaches SetConditions as an empty
			// string, not null.
			comboResult.Items.Add("");
			comboResult.Items.AddRange(Enum.GetNames(typeof(EPingResult)));
			comboResult.SelectedIndex = 0;
			Text = Logic.Title;
		}

		private void OnFormLoad(object sender, EventArgs e)
		{
			Logic.OnFormLoad(this, true);
			SecGeneral general = Logic.LocalSettings.Data.General;
			// IPAddress(long) takes the first octet from the lowest byte, so the stored number is
			// swapped first; this has to stay in step with how Net.IPAddresToUInt32 stores it in
			// OnButtonRange.
			editRangeStart.Text = new IPAddress(Common.SwapEndianness(general.RangeStartIp)).ToString();
			editRangeEnd.Text = new IPAddress(Common.SwapEndianness(general.RangeEndIp)).ToString();
			// An empty setting gives no keywords, and empty entries between tabs are dropped.
			listKeywords.Items.AddRange(general.Keywords.Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries));
			OnFormStateChanged(Logic.State);
			RefreshList();
			SecMonitoring monitoring = Logic.LocalSettings.Data.Monitoring;
			// Both run once loading has finished: under Mono a window minimized inside Load comes
			// up normal.
			if (monitoring.MinimizeAtStartup)
			{
				BeginInvoke(new Action(() => WindowState = FormWindowState.Minimized));
			}
			if (monitoring.StartAtStartup)
			{
				BeginInvoke(new Action(() => OnButtonStart(this, EventArgs.Empty)));
			}
		}

		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// Monitoring is stopped while the window still exists, since the logic reports to it
			// through Invoke.
			if (Logic.State == EState.MONITORING)
			{
				Logic.StopExecuter();
			}
		}

		private void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			// Tab is the separator read back in OnFormLoad, so a keyword holding a tab comes back
			// as two.
			Logic.LocalSettings.Data.General.Keywords = string.Join("\t", listKeywords.Items.Cast<string>());
			Logic.LocalSettings.Write();
			Logic.OnFormClosed(this, true);
		}

		private void OnFormStateChanged(EState state)
		{
			bool monitoring = state == EState.MONITORING;
			// Start and Stop are never enabled together; All rows and the keyword buttons stay
			// usable while monitoring.
			buttonStart.Enabled = !monitoring;
			buttonRange.Enabled = !monitoring;
			buttonOpen.Enabled = !monitoring;
			buttonSave.Enabled = !monitoring;
			buttonSaveAs.Enabled = !monitoring;
			buttonFind.Enabled = !monitoring;
			buttonStop.Enabled = monitoring;
			labelState.Text = Logic.tr(state.ToString());
		}

		/// <summary>
		/// Reading counts two line-end characters a line, so on a file with one the count can pass
		/// the whole.
		/// </summary>
		private void OnFormProgress(long numerator, long denominator)
		{
			// The bar's Maximum stays at its default of 100, and Min clamps overruns: 150 of 100
			// shows 100.
			progressBar.Value = (int)Math.Min(100, numerator * 100 / denominator);
		}

		private void OnPingView(object sender, PingResultEventArg result)
		{
			RefreshList();
		}

		private void OnFormPingCompaction(object sender, SsDatabase.TableCompactionArgs args)
		{
			RefreshList();
		}

		private void OnFormReadFinished(int lines)
		{
			RefreshList();
			labelMessage.Text = string.Format(Logic.tr("{0} lines were read."), lines);
		}

		private void OnFormWriteFinished(int lines)
		{
			labelMessage.Text = string.Format(Logic.tr("{0} lines were written."), lines);
		}

		/// <summary>
		/// The list holds no rows itself: its size is the number of stored rows, or of the rows that
		/// match the find conditions, and each row is read when it is shown.
		/// </summary>
		private void RefreshList()
		{
			// The find conditions are sent again on every refresh, so keywords or a result changed
			// after Find take effect with the next ping or read.
			long count = Filtered ? Logic.SetConditions(listKeywords.Items.Cast<string>().ToList(), (string)comboResult.SelectedItem) : Logic.GetRecordCount();
			listPings.VirtualListSize = (int)count;
			listPings.Invalidate();
		}

		private void OnRetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
		{
			// Offsets count within the same set that gave the list size, so Filtered has to match
			// the last RefreshList.
			PingRecord record = Filtered ? Logic.GetConditionRecordByOffset(e.ItemIndex) : Logic.GetPingRecordByOffset(e.ItemIndex);
			// Virtual mode needs an item for every index, so a row that is gone when it is read
			// shows blank instead.
			e.Item = (record == null) ? new ListViewItem("") : new ListViewItem(new string[] {
				record.Id.ToString(), record.ExecTime.ToString(), record.Domain, record.IpAddress,
				record.Note, record.Result, record.Message });
		}

		private void OnButtonStart(object sender, EventArgs e)
		{
			Logic.MonitorTargets(Logic.LocalSettings.Data.Targets.TargetNodes);
		}

		private void OnButtonStop(object sender, EventArgs e)
		{
			Logic.StopExecuter();
		}

		private void OnButtonRange(object sender, EventArgs e)
		{
			// Only IPv4 passes, so both byte arrays given to MonitorRange hold four bytes.
			if (!IPAddress.TryParse(editRangeStart.Text, out IPAddress first) || first.AddressFamily != AddressFamily.InterNetwork)
			{
				WarningMessage(labelRangeStart.Text);
				return;
			}
			if (!IPAddress.TryParse(editRangeEnd.Text, out IPAddress last) || last.AddressFamily != AddressFamily.InterNetwork)
			{
				WarningMessage(labelRangeEnd.Text);
				return;
			}
			SecGeneral general = Logic.LocalSettings.Data.General;
			// The range is stored before monitoring starts, so it is kept even when MonitorRange
			// throws.
			general.RangeStartIp = Net.IPAddresToUInt32(first);
			general.RangeEndIp = Net.IPAddresToUInt32(last);
			try
			{
				Logic.MonitorRange(first.GetAddressBytes(), last.GetAddressBytes());
			}
			catch (Exception ex)
			{
				// A range that is too large throws after the state became MONITORING.
				Logic.StopExecuter();
				MessageBox.Show(ex.Message, Logic.tr("Error"));
			}
		}

		private void OnButtonOpen(object sender, EventArgs e)
		{
			SecPreserve preserve = Logic.LocalSettings.Data.Preserve;
			using OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.CheckFileExists = true;
			string file = AskFile(openFileDialog, preserve.PreviousOpenFile, Logic.tr("Log file(*.log;*.csv;*.txt)|*.log;*.csv;*.txt|All files|*.*"), Logic.tr("Open log file"));
			if (file != null)
			{
				// Remembered before reading, so a failed read still starts the next dialog from
				// this file.
				preserve.PreviousOpenFile = file;
				OpenLogFile(file);
			}
		}

		/// <summary>
		/// Shows the dialog from the file chosen last time; the chosen file, or null when cancelled.
		/// </summary>
		private string AskFile(FileDialog fileDialog, string previous, string filter, string title)
		{
			fileDialog.FileName = previous;
			if (!string.IsNullOrEmpty(previous))
			{
				fileDialog.InitialDirectory = Path.GetDirectoryName(previous);
			}
			fileDialog.Filter = filter;
			fileDialog.Title = title;
			return (fileDialog.ShowDialog(this) == DialogResult.OK) ? fileDialog.FileName : null;
		}

		/// <summary>
		/// Reads on a background task, since the logic reports back through MainForm.Invoke.
		/// </summary>
		internal Task OpenLogFile(string filename)
		{
			// Opening a file always returns the list to all rows.
			Filtered = false;
			return Task.Run(() => Logic.OpenFile(filename));
		}

		private void OnButtonSave(object sender, EventArgs e)
		{
			// Save asks for no file name, so it runs at once; the line count comes back through
			// OnFormWriteFinished.
			Task.Run(() => Logic.SaveLogFiles());
		}

		private void OnButtonSaveAs(object sender, EventArgs e)
		{
			SecPreserve preserve = Logic.LocalSettings.Data.Preserve;
			using SaveFileDialog saveFileDialog = new SaveFileDialog();
			string file = AskFile(saveFileDialog, preserve.PreviousSaveFile, Logic.tr("Log file(*.log)|*.log|All files|*.*"), Logic.tr("Save log file as"));
			if (file != null)
			{
				preserve.PreviousSaveFile = file;
				SaveAsLogFile(file);
			}
		}

		internal Task SaveAsLogFile(string filename)
		{
			return Task.Run(() => Logic.SaveAsFile(filename));
		}

		/// <summary>
		/// Edits the OK alert from its button and the NG alert from the other.
		/// </summary>
		private void OnButtonAlert(object sender, EventArgs e)
		{
			using FormAlert formAlert = new FormAlert(Logic, sender == buttonOKAlert);
			formAlert.ShowDialog(this);
		}

		private void OnButtonFind(object sender, EventArgs e)
		{
			Filtered = true;
			RefreshList();
		}

		private void OnButtonAll(object sender, EventArgs e)
		{
			Filtered = false;
			RefreshList();
		}

		/// <summary>
		/// Mail and running a program are done by the logic; the popup and the sound are done here.
		/// </summary>
		private void OnFormPingReport(object sender, PingResultEventArg result)
		{
			// Only Success uses the OK alert; every other result uses the NG alert.
			SecAlert setting = (result.Result == EPingResult.Success) ? (SecAlert)Logic.LocalSettings.Data.OKAlert : Logic.LocalSettings.Data.NGAlert;
			if (setting.Popup)
			{
				ShowPopup(result, setting.PopupTime);
			}
			if (setting.Sound)
			{
				// Loaded first, so that a missing file fails here and not on the player's own thread.
				try
				{
					using SoundPlayer soundPlayer = new SoundPlayer(setting.SoundFile);
					soundPlayer.Load();
					soundPlayer.Play();
				}
				catch (Exception ex)
				{
					Logic.ErrorLog(ex.Message);
				}
			}
		}

		/// <summary>
		/// A small top-most window at the corner of the screen, or above the popups still open, that
		/// closes itself after the given milliseconds.
		/// </summary>
		private void ShowPopup(PingResultEventArg result, int milliseconds)
		{
			Form popup = new Form();
			Label label = new Label();
			// A Windows Forms timer ticks on the UI thread, so its handler may close the popup
			// directly.
			Timer timer = new Timer();
			label.Dock = DockStyle.Fill;
			label.Padding = new Padding(6);
			label.Text = string.Join(Environment.NewLine, result.DateTime.ToString(), result.Target.TargetNode?.Domain,
				result.Target.IpAddress?.ToString(), Logic.tr(result.Result.ToString()), result.Message);
			popup.Name = "FormPopup";
			popup.Text = Logic.Title;
			popup.TopMost = true;
			popup.ShowInTaskbar = false;
			popup.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			popup.StartPosition = FormStartPosition.Manual;
			popup.Size = new Size(320, 140);
			Rectangle area = Screen.PrimaryScreen.WorkingArea;
			// The new popup is not shown yet, so only earlier popups count and it stacks above the
			// highest one. With a working area ending at 1040 and one popup at top 900, the new
			// one goes to 760; with none open it goes to 900.
			int bottom = Application.OpenForms.Cast<Form>().Where(f => f.Name == popup.Name).Select(f => f.Top).DefaultIfEmpty(area.Bottom).Min();
			popup.Location = new Point(area.Right - popup.Width, bottom - popup.Height);
			popup.Controls.Add(label);
			timer.Interval = milliseconds;
			timer.Tick += (s, a) => popup.Close();
			// The timer is disposed however the popup closes, by the tick or by the user.
			popup.FormClosed += (s, a) => timer.Dispose();
			timer.Start();
			popup.Show();
		}

		/// <summary>
		/// The label text names the field that failed.
		/// </summary>
		private void WarningMessage(string text)
		{
			MessageBox.Show(string.Format(Logic.tr("Invalid value {0}"), text), Logic.tr("Error"));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			layoutMonitoring = new System.Windows.Forms.FlowLayoutPanel();
			buttonStart = new System.Windows.Forms.Button();
			buttonStop = new System.Windows.Forms.Button();
			labelRangeStart = new System.Windows.Forms.Label();
			editRangeStart = new System.Windows.Forms.TextBox();
			labelRangeEnd = new System.Windows.Forms.Label();
			editRangeEnd = new System.Windows.Forms.TextBox();
			buttonRange = new System.Windows.Forms.Button();
			layoutFiles = new System.Windows.Forms.FlowLayoutPanel();
			buttonOpen = new System.Windows.Forms.Button();
			buttonSave = new System.Windows.Forms.Button();
			buttonSaveAs = new System.Windows.Forms.Button();
			buttonOKAlert = new System.Windows.Forms.Button();
			buttonNGAlert = new System.Windows.Forms.Button();
			layoutFind = new System.Windows.Forms.FlowLayoutPanel();
			labelKeywords = new System.Windows.Forms.Label();
			listKeywords = new System.Windows.Forms.ListBox();
			buttonAdd = new System.Windows.Forms.Button();
			buttonEdit = new System.Windows.Forms.Button();
			buttonDelete = new System.Windows.Forms.Button();
			labelResult = new System.Windows.Forms.Label();
			comboResult = new System.Windows.Forms.ComboBox();
			buttonFind = new System.Windows.Forms.Button();
			buttonAll = new System.Windows.Forms.Button();
			listPings = new System.Windows.Forms.ListView();
			columnId = new System.Windows.Forms.ColumnHeader();
			columnTime = new System.Windows.Forms.ColumnHeader();
			columnDomain = new System.Windows.Forms.ColumnHeader();
			columnIpAddress = new System.Windows.Forms.ColumnHeader();
			columnNote = new System.Windows.Forms.ColumnHeader();
			columnResult = new System.Windows.Forms.ColumnHeader();
			columnMessage = new System.Windows.Forms.ColumnHeader();
			layoutStatus = new System.Windows.Forms.FlowLayoutPanel();
			labelState = new System.Windows.Forms.Label();
			progressBar = new System.Windows.Forms.ProgressBar();
			labelMessage = new System.Windows.Forms.Label();
			tableLayoutPanel1.SuspendLayout();
			layoutMonitoring.SuspendLayout();
			layoutFiles.SuspendLayout();
			layoutFind.SuspendLayout();
			layoutStatus.SuspendLayout();
			SuspendLayout();
			tableLayoutPanel1.ColumnCount = 1;
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel1.Controls.Add(layoutMonitoring, 0, 0);
			tableLayoutPanel1.Controls.Add(layoutFiles, 0, 1);
			tableLayoutPanel1.Controls.Add(layoutFind, 0, 2);
			tableLayoutPanel1.Controls.Add(listPings, 0, 3);
			tableLayoutPanel1.Controls.Add(layoutStatus, 0, 4);
			tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 5;
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32f));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32f));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70f));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28f));
			tableLayoutPanel1.TabIndex = 0;
			layoutMonitoring.Controls.Add(buttonStart);
			layoutMonitoring.Controls.Add(buttonStop);
			layoutMonitoring.Controls.Add(labelRangeStart);
			layoutMonitoring.Controls.Add(editRangeStart);
			layoutMonitoring.Controls.Add(labelRangeEnd);
			layoutMonitoring.Controls.Add(editRangeEnd);
			layoutMonitoring.Controls.Add(buttonRange);
			layoutMonitoring.Dock = System.Windows.Forms.DockStyle.Fill;
			layoutMonitoring.Margin = new System.Windows.Forms.Padding(0);
			layoutMonitoring.Name = "layoutMonitoring";
			layoutMonitoring.TabIndex = 0;
			buttonStart.Name = "buttonStart";
			buttonStart.Size = new System.Drawing.Size(90, 24);
			buttonStart.TabIndex = 0;
			buttonStart.Text = "Start";
			buttonStart.UseVisualStyleBackColor = true;
			buttonStart.Click += OnButtonStart;
			buttonStop.Name = "buttonStop";
			buttonStop.Size = new System.Drawing.Size(90, 24);
			buttonStop.TabIndex = 1;
			buttonStop.Text = "Stop";
			buttonStop.UseVisualStyleBackColor = true;
			buttonStop.Click += OnButtonStop;
			labelRangeStart.Name = "labelRangeStart";
			labelRangeStart.Size = new System.Drawing.Size(90, 24);
			labelRangeStart.TabIndex = 2;
			labelRangeStart.Text = "First address";
			labelRangeStart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			editRangeStart.Name = "editRangeStart";
			editRangeStart.Size = new System.Drawing.Size(110, 19);
			editRangeStart.TabIndex = 3;
			labelRangeEnd.Name = "labelRangeEnd";
			labelRangeEnd.Size = new System.Drawing.Size(90, 24);
			labelRangeEnd.TabIndex = 4;
			labelRangeEnd.Text = "Last address";
			labelRangeEnd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			editRangeEnd.Name = "editRangeEnd";
			editRangeEnd.Size = new System.Drawing.Size(110, 19);
			editRangeEnd.TabIndex = 5;
			buttonRange.Name = "buttonRange";
			buttonRange.Size = new System.Drawing.Size(110, 24);
			buttonRange.TabIndex = 6;
			buttonRange.Text = "Monitor range";
			buttonRange.UseVisualStyleBackColor = true;
			buttonRange.Click += OnButtonRange;
			layoutFiles.Controls.Add(buttonOpen);
			layoutFiles.Controls.Add(buttonSave);
			layoutFiles.Controls.Add(buttonSaveAs);
			layoutFiles.Controls.Add(buttonOKAlert);
			layoutFiles.Controls.Add(buttonNGAlert);
			layoutFiles.Dock = System.Windows.Forms.DockStyle.Fill;
			layoutFiles.Margin = new System.Windows.Forms.Padding(0);
			layoutFiles.Name = "layoutFiles";
			layoutFiles.TabIndex = 1;
			buttonOpen.Name = "buttonOpen";
			buttonOpen.Size = new System.Drawing.Size(90, 24);
			buttonOpen.TabIndex = 0;
			buttonOpen.Text = "Open";
			buttonOpen.UseVisualStyleBackColor = true;
			buttonOpen.Click += OnButtonOpen;
			buttonSave.Name = "buttonSave";
			buttonSave.Size = new System.Drawing.Size(90, 24);
			buttonSave.TabIndex = 1;
			buttonSave.Text = "Save";
			buttonSave.UseVisualStyleBackColor = true;
			buttonSave.Click += OnButtonSave;
			buttonSaveAs.Name = "buttonSaveAs";
			buttonSaveAs.Size = new System.Drawing.Size(90, 24);
			buttonSaveAs.TabIndex = 2;
			buttonSaveAs.Text = "Save as";
			buttonSaveAs.UseVisualStyleBackColor = true;
			buttonSaveAs.Click += OnButtonSaveAs;
			buttonOKAlert.Name = "buttonOKAlert";
			buttonOKAlert.Size = new System.Drawing.Size(90, 24);
			buttonOKAlert.TabIndex = 3;
			buttonOKAlert.Text = "OK alert";
			buttonOKAlert.UseVisualStyleBackColor = true;
			buttonOKAlert.Click += OnButtonAlert;
			buttonNGAlert.Name = "buttonNGAlert";
			buttonNGAlert.Size = new System.Drawing.Size(90, 24);
			buttonNGAlert.TabIndex = 4;
			buttonNGAlert.Text = "NG alert";
			buttonNGAlert.UseVisualStyleBackColor = true;
			buttonNGAlert.Click += OnButtonAlert;
			layoutFind.Controls.Add(labelKeywords);
			layoutFind.Controls.Add(listKeywords);
			layoutFind.Controls.Add(buttonAdd);
			layoutFind.Controls.Add(buttonEdit);
			layoutFind.Controls.Add(buttonDelete);
			layoutFind.Controls.Add(labelResult);
			layoutFind.Controls.Add(comboResult);
			layoutFind.Controls.Add(buttonFind);
			layoutFind.Controls.Add(buttonAll);
			layoutFind.Dock = System.Windows.Forms.DockStyle.Fill;
			layoutFind.Margin = new System.Windows.Forms.Padding(0);
			layoutFind.Name = "layoutFind";
			layoutFind.TabIndex = 2;
			labelKeywords.Name = "labelKeywords";
			labelKeywords.Size = new System.Drawing.Size(70, 24);
			labelKeywords.TabIndex = 0;
			labelKeywords.Text = "Keywords";
			labelKeywords.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			listKeywords.Name = "listKeywords";
			listKeywords.Size = new System.Drawing.Size(180, 64);
			listKeywords.TabIndex = 1;
			buttonAdd.Name = "buttonAdd";
			buttonAdd.Size = new System.Drawing.Size(60, 24);
			buttonAdd.TabIndex = 2;
			buttonAdd.Text = "Add";
			buttonAdd.UseVisualStyleBackColor = true;
			buttonEdit.Name = "buttonEdit";
			buttonEdit.Size = new System.Drawing.Size(60, 24);
			buttonEdit.TabIndex = 3;
			buttonEdit.Text = "Edit";
			buttonEdit.UseVisualStyleBackColor = true;
			buttonDelete.Name = "buttonDelete";
			buttonDelete.Size = new System.Drawing.Size(60, 24);
			buttonDelete.TabIndex = 4;
			buttonDelete.Text = "Delete";
			buttonDelete.UseVisualStyleBackColor = true;
			labelResult.Name = "labelResult";
			labelResult.Size = new System.Drawing.Size(60, 24);
			labelResult.TabIndex = 5;
			labelResult.Text = "Result";
			labelResult.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			comboResult.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			comboResult.Name = "comboResult";
			comboResult.Size = new System.Drawing.Size(100, 20);
			comboResult.TabIndex = 6;
			buttonFind.Name = "buttonFind";
			buttonFind.Size = new System.Drawing.Size(80, 24);
			buttonFind.TabIndex = 7;
			buttonFind.Text = "Find";
			buttonFind.UseVisualStyleBackColor = true;
			buttonFind.Click += OnButtonFind;
			buttonAll.Name = "buttonAll";
			buttonAll.Size = new System.Drawing.Size(80, 24);
			buttonAll.TabIndex = 8;
			buttonAll.Text = "All rows";
			buttonAll.UseVisualStyleBackColor = true;
			buttonAll.Click += OnButtonAll;
			listPings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnId, columnTime, columnDomain, columnIpAddress, columnNote, columnResult, columnMessage });
			listPings.Dock = System.Windows.Forms.DockStyle.Fill;
			listPings.FullRowSelect = true;
			listPings.GridLines = true;
			listPings.HideSelection = false;
			listPings.Name = "listPings";
			listPings.TabIndex = 3;
			listPings.UseCompatibleStateImageBehavior = false;
			listPings.View = System.Windows.Forms.View.Details;
			listPings.VirtualMode = true;
			listPings.RetrieveVirtualItem += OnRetrieveVirtualItem;
			columnId.Text = "ID";
			columnId.Width = 50;
			columnTime.Text = "Time";
			columnTime.Width = 140;
			columnDomain.Text = "Domain";
			columnDomain.Width = 140;
			columnIpAddress.Text = "IP address";
			columnIpAddress.Width = 110;
			columnNote.Text = "Note";
			columnNote.Width = 140;
			columnResult.Text = "Result";
			columnResult.Width = 70;
			columnMessage.Text = "Message";
			columnMessage.Width = 260;
			layoutStatus.Controls.Add(labelState);
			layoutStatus.Controls.Add(progressBar);
			layoutStatus.Controls.Add(labelMessage);
			layoutStatus.Dock = System.Windows.Forms.DockStyle.Fill;
			layoutStatus.Margin = new System.Windows.Forms.Padding(0);
			layoutStatus.Name = "layoutStatus";
			layoutStatus.TabIndex = 4;
			labelState.Name = "labelState";
			labelState.Size = new System.Drawing.Size(100, 22);
			labelState.TabIndex = 0;
			labelState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			progressBar.Name = "progressBar";
			progressBar.Size = new System.Drawing.Size(200, 18);
			progressBar.TabIndex = 1;
			labelMessage.AutoSize = true;
			labelMessage.Name = "labelMessage";
			labelMessage.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			labelMessage.TabIndex = 2;
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(960, 560);
			base.Controls.Add(tableLayoutPanel1);
			MinimumSize = new System.Drawing.Size(800, 400);
			base.Name = "FormMain";
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "SentinelGuard";
			FormClosing += OnFormClosing;
			FormClosed += OnFormClosed;
			Load += OnFormLoad;
			tableLayoutPanel1.ResumeLayout(false);
			layoutMonitoring.ResumeLayout(false);
			layoutMonitoring.PerformLayout();
			layoutFiles.ResumeLayout(false);
			layoutFind.ResumeLayout(false);
			layoutFind.PerformLayout();
			layoutStatus.ResumeLayout(false);
			layoutStatus.PerformLayout();
			ResumeLayout(false);
		}
	}
}
