/*
 * Shows a fixed About dialog whose labels start as placeholder text that the constructor replaces
 * using licensing state from MellaTro.Engine and the version string from
 * Utils.VersionWithoutCopyright. Escape closes the dialog with Cancel, and OK returns
 * DialogResult.OK. The two link buttons open web pages that carry the version in the query string.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

namespace C1.MellaTro
{
	class AboutForm : Form
	{

		#region Fields

		private Button _btnOK;
		private Label _lblCopyright;
		private Label _lblVersion;
		private Label _lblProduct;
		private PictureBox _picLogo;
		private RichTextBox _txtReadme;
		private Button _btnCheckUpdates;
		private Button _btnReportProblem;
		private Label _lblUserName;
		private Panel _panelReadme;

		#endregion

		#region Constructors

		public AboutForm()
		{
			InitializeComponent();

			// When there is no user, the label keeps its designer text "User".
			if (MellaTro.Engine.C().User != null)
				_lblUserName.Text = string.Format("Licensed to: {0}, {1}", MellaTro.Engine.C().User.Firstname, MellaTro.Engine.C().User.Company);
			
			// An unactivated state replaces any licensed-to text with red bold trial wording.
			if (!MellaTro.Engine.C().Activated)
			{
				_lblUserName.ForeColor = System.Drawing.Color.Red;
				_lblUserName.Font = new System.Drawing.Font(_lblUserName.Font, System.Drawing.FontStyle.Bold);
				
				if (MellaTro.Engine.IsExpired())
					_lblUserName.Text = "Trial version expired.";
				else
					_lblUserName.Text = string.Format("Evaluation version, {0} days left.", MellaTro.Engine.GetDaysLeft());
			}

			this._lblProduct.Text = this._lblProduct.Text.Replace("[PRODUCT]", "Fabrikam IntelliSpell");
			this.Text = this.Text.Replace("[PRODUCT]", "Fabrikam IntelliSpell");

			this._lblVersion.Text = this._lblVersion.Text.Replace("[VERSION]", Utils.VersionWithoutCopyright);
			//// read copyright year
			var version = Utils.VersionWithoutCopyright.Split('.');
			// The year is the first four characters of the third dot-separated version part, so
			// "1.2.2012xxxx" gives "2012", which is shown as "2007 - 2012".
			var year = version[2].Substring(0, 4);
			if (year != "2007")
			{
				year = "2007 - " + year;
			}
			this._lblCopyright.Text = this._lblCopyright.Text.Replace("[YEAR]", year).Replace("[COMPANY]", "Northwind, Inc");
			
			this._txtReadme.Rtf = Properties.Resources.ProfessionalEditionText;
		}

		#endregion

		#region Layout

		private void InitializeComponent()
		{
			this._btnOK = new Button();
			this._lblCopyright = new Label();
			this._lblVersion = new Label();
			this._lblProduct = new Label();
			this._picLogo = new PictureBox();
			this._txtReadme = new RichTextBox();
			this._btnCheckUpdates = new Button();
			this._btnReportProblem = new Button();
			this._lblUserName = new Label();
			this._panelReadme = new Panel();
			((ISupportInitialize)this._picLogo).BeginInit();
			this._panelReadme.SuspendLayout();
			this.SuspendLayout();
			// 
			// _btnOK
			// 
			this._btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this._btnOK.DialogResult = DialogResult.OK;
			this._btnOK.FlatStyle = FlatStyle.System;
			this._btnOK.Location = new System.Drawing.Point(427, 370);
			this._btnOK.Name = "_btnOK";
			this._btnOK.Size = new System.Drawing.Size(87, 25);
			this._btnOK.TabIndex = 7;
			this._btnOK.Text = "&OK";
			this._btnOK.UseVisualStyleBackColor = true;
			// 
			// _lblCopyright
			// 
			this._lblCopyright.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this._lblCopyright.AutoSize = true;
			this._lblCopyright.BackColor = System.Drawing.Color.Transparent;
			this._lblCopyright.ForeColor = System.Drawing.SystemColors.WindowText;
			this._lblCopyright.Location = new System.Drawing.Point(6, 376);
			this._lblCopyright.Name = "_lblCopyright";
			this._lblCopyright.Size = new System.Drawing.Size(247, 17);
			this._lblCopyright.TabIndex = 6;
			this._lblCopyright.Text = "Copyright (c) [YEAR] [COMPANY].";
			// 
			// _lblVersion
			// 
			this._lblVersion.AutoSize = true;
			this._lblVersion.BackColor = System.Drawing.Color.Transparent;
			this._lblVersion.ForeColor = System.Drawing.SystemColors.WindowText;
			this._lblVersion.Location = new System.Drawing.Point(15, 104);
			this._lblVersion.Name = "_lblVersion";
			this._lblVersion.Size = new System.Drawing.Size(149, 17);
			this._lblVersion.TabIndex = 1;
			this._lblVersion.Text = "Version: [VERSION]";
			// 
			// _lblProduct
			// 
			this._lblProduct.AutoSize = true;
			this._lblProduct.BackColor = System.Drawing.Color.Transparent;
			this._lblProduct.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblProduct.ForeColor = System.Drawing.SystemColors.WindowText;
			this._lblProduct.Location = new System.Drawing.Point(15, 85);
			this._lblProduct.Name = "_lblProduct";
			this._lblProduct.Size = new System.Drawing.Size(105, 18);
			this._lblProduct.TabIndex = 0;
			this._lblProduct.Text = "[PRODUCT]";
			// 
			// _picLogo
			// 
			this._picLogo.Image = Properties.Resources.ProfessionalEditionLogo;
			this._picLogo.Location = new System.Drawing.Point(9, 12);
			this._picLogo.Name = "_picLogo";
			this._picLogo.Size = new System.Drawing.Size(504, 136);
			this._picLogo.SizeMode = PictureBoxSizeMode.AutoSize;
			this._picLogo.TabIndex = 25;
			this._picLogo.TabStop = false;
			// 
			// _txtReadme
			// 
			this._txtReadme.BackColor = System.Drawing.SystemColors.Window;
			this._txtReadme.BorderStyle = BorderStyle.None;
			this._txtReadme.Dock = DockStyle.Fill;
			this._txtReadme.ForeColor = System.Drawing.SystemColors.WindowText;
			this._txtReadme.Location = new System.Drawing.Point(8, 8);
			this._txtReadme.Name = "_txtReadme";
			this._txtReadme.ReadOnly = true;
			this._txtReadme.Size = new System.Drawing.Size(493, 165);
			this._txtReadme.TabIndex = 0;
			this._txtReadme.Text = "";
			// 
			// _btnCheckUpdates
			// 
			this._btnCheckUpdates.FlatStyle = FlatStyle.System;
			this._btnCheckUpdates.Location = new System.Drawing.Point(9, 154);
			this._btnCheckUpdates.Name = "_btnCheckUpdates";
			this._btnCheckUpdates.Size = new System.Drawing.Size(244, 25);
			this._btnCheckUpdates.TabIndex = 3;
			this._btnCheckUpdates.Text = "Check for Updates";
			this._btnCheckUpdates.UseVisualStyleBackColor = true;
			this._btnCheckUpdates.Click += new EventHandler(this._btnCheckUpdates_Click);
			// 
			// _btnReportProblem
			// 
			this._btnReportProblem.FlatStyle = FlatStyle.System;
			this._btnReportProblem.Location = new System.Drawing.Point(269, 154);
			this._btnReportProblem.Name = "_btnReportProblem";
			this._btnReportProblem.Size = new System.Drawing.Size(244, 25);
			this._btnReportProblem.TabIndex = 4;
			this._btnReportProblem.Text = "Report a Problem";
			this._btnReportProblem.UseVisualStyleBackColor = true;
			this._btnReportProblem.Click += new EventHandler(this._btnReportProblem_Click);
			// 
			// _lblUserName
			// 
			this._lblUserName.AutoSize = true;
			this._lblUserName.BackColor = System.Drawing.Color.Transparent;
			this._lblUserName.ForeColor = System.Drawing.SystemColors.WindowText;
			this._lblUserName.Location = new System.Drawing.Point(15, 122);
			this._lblUserName.Name = "_lblUserName";
			this._lblUserName.Size = new System.Drawing.Size(40, 17);
			this._lblUserName.TabIndex = 2;
			this._lblUserName.Text = "User";
			// 
			// _panelReadme
			// 
			this._panelReadme.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this._panelReadme.BorderStyle = BorderStyle.FixedSingle;
			this._panelReadme.Controls.Add(this._txtReadme);
			this._panelReadme.Location = new System.Drawing.Point(9, 185);
			this._panelReadme.Name = "_panelReadme";
			this._panelReadme.Padding = new Padding(8, 8, 0, 0);
			this._panelReadme.Size = new System.Drawing.Size(503, 175);
			this._panelReadme.TabIndex = 28;
			// 
			// AboutForm
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(525, 405);
			this.Controls.Add(this._panelReadme);
			this.Controls.Add(this._btnReportProblem);
			this.Controls.Add(this._btnCheckUpdates);
			this.Controls.Add(this._btnOK);
			this.Controls.Add(this._lblCopyright);
			this.Controls.Add(this._lblUserName);
			this.Controls.Add(this._lblVersion);
			this.Controls.Add(this._lblProduct);
			this.Controls.Add(this._picLogo);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "About [PRODUCT]";
			this.TopMost = true;
			this.KeyDown += new KeyEventHandler(this._dlg_KeyDown);
			((ISupportInitialize)this._picLogo).EndInit();
			this._panelReadme.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Event Handlers

		// cancel dialog
		void _dlg_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview, set in InitializeComponent, sends this key here even when a child
			// control has focus.
			if (e.KeyCode == Keys.Escape)
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
		}

		private void _btnCheckUpdates_Click(object sender, EventArgs e)
		{
			// Process.Start opens the URL with the default handler, and the version is passed in
			// quotes.
			Process.Start(string.Format("http://www.vendor.example/CheckForUpdates.aspx?Product=IntelliSpell&Version=\"{0}\"", Utils.VersionWithoutCopyright));
		}

		private void _btnReportProblem_Click(object sender, EventArgs e)
		{
			Process.Start(string.Format("http://www.vendor.example/Support/SubmitIncident.aspx?Product=IntelliSpell&Version=\"{0}\"", Utils.VersionWithoutCopyright));
		}

		#endregion

	}
}
