using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SsAppLogic.Forms
{
	/// <summary>
	/// Asks for one word: the caption is the title, the guide and the note are shown above and below
	/// the text box.
	/// </summary>
	public class FormSingleEdit : Form
	{
		private readonly AppLogic Logic;

		private IContainer components;

		private TableLayoutPanel tableLayoutPanel1;

		private TableLayoutPanel tableLayoutPanel2;

		private Label labelGuide;

		private TextBox editWord;

		private Label labelNote;

		private Button buttonOk;

		private Button buttonCancel;

		/// <summary>
		/// The text in the box when OK was pressed.
		/// </summary>
		public string Word { get; private set; }

		public FormSingleEdit(AppLogic logic, string caption, string guide, string note, string word)
		{
			Logic = logic;
			InitializeComponent();
			Text = caption;
			labelGuide.Text = guide;
			labelNote.Text = note;
			editWord.Text = word;
			// Word starts as the given text, so Cancel or closing leaves it unchanged.
			Word = word;
		}

		private void OnFormLoad(object sender, EventArgs e)
		{
			// No keep_position is passed, so the dialog always opens centred on its parent.
			Logic.OnFormLoad(this);
		}

		private void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			Logic.OnFormClosed(this);
		}

		private void OnButtonOk(object sender, EventArgs e)
		{
			Word = editWord.Text;
			// Setting DialogResult closes the modal dialog. Cancel does so through its own
			// DialogResult.
			base.DialogResult = DialogResult.OK;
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
			labelGuide = new System.Windows.Forms.Label();
			editWord = new System.Windows.Forms.TextBox();
			labelNote = new System.Windows.Forms.Label();
			tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			buttonOk = new System.Windows.Forms.Button();
			buttonCancel = new System.Windows.Forms.Button();
			tableLayoutPanel1.SuspendLayout();
			tableLayoutPanel2.SuspendLayout();
			SuspendLayout();
			tableLayoutPanel1.ColumnCount = 1;
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel1.Controls.Add(labelGuide, 0, 0);
			tableLayoutPanel1.Controls.Add(editWord, 0, 1);
			tableLayoutPanel1.Controls.Add(labelNote, 0, 2);
			tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 3);
			tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 4;
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayoutPanel1.Size = new System.Drawing.Size(384, 131);
			tableLayoutPanel1.TabIndex = 0;
			labelGuide.AutoSize = true;
			labelGuide.Dock = System.Windows.Forms.DockStyle.Fill;
			labelGuide.Name = "labelGuide";
			labelGuide.TabIndex = 0;
			labelGuide.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			editWord.Dock = System.Windows.Forms.DockStyle.Fill;
			editWord.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			editWord.Name = "editWord";
			editWord.TabIndex = 1;
			labelNote.AutoSize = true;
			labelNote.Dock = System.Windows.Forms.DockStyle.Fill;
			labelNote.Name = "labelNote";
			labelNote.TabIndex = 2;
			labelNote.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			tableLayoutPanel2.ColumnCount = 3;
			tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80f));
			tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80f));
			tableLayoutPanel2.Controls.Add(buttonOk, 1, 0);
			tableLayoutPanel2.Controls.Add(buttonCancel, 2, 0);
			tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
			tableLayoutPanel2.Name = "tableLayoutPanel2";
			tableLayoutPanel2.RowCount = 1;
			tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel2.TabIndex = 3;
			buttonOk.Name = "buttonOk";
			buttonOk.Size = new System.Drawing.Size(74, 23);
			buttonOk.TabIndex = 0;
			buttonOk.Text = "OK";
			buttonOk.UseVisualStyleBackColor = true;
			buttonOk.Click += OnButtonOk;
			buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new System.Drawing.Size(74, 23);
			buttonCancel.TabIndex = 1;
			buttonCancel.Text = "Cancel";
			buttonCancel.UseVisualStyleBackColor = true;
			AcceptButton = buttonOk;
			CancelButton = buttonCancel;
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(384, 131);
			base.Controls.Add(tableLayoutPanel1);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FormSingleEdit";
			base.ShowInTaskbar = false;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			FormClosed += OnFormClosed;
			Load += OnFormLoad;
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			tableLayoutPanel2.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
