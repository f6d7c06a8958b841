using System.Reflection;
using System.Windows.Forms;
using System;

namespace C1.MellaTro
{
    internal class AboutForm : Form
    {
        private System.Windows.Forms.Button _btnOK;
        private System.Windows.Forms.Label _lblCopyright;
        private System.Windows.Forms.Label _lblVersion;
        private System.Windows.Forms.Label _lblProduct;
        private System.Windows.Forms.PictureBox _picLogo;
        private System.Windows.Forms.RichTextBox _txtReadme;
        private System.Windows.Forms.Button _btnCheckUpdates;
        private System.Windows.Forms.Button _btnReportProblem;
        private System.Windows.Forms.Label _lblUserName;
        private System.Windows.Forms.Panel _panelReadme;

        public AboutForm()
        {
            InitializeComponent();

            // The holder line is written only when a license object exists; otherwise the label
            // keeps its designer text.
            if (MellaTro.Lic.LicInfo.License != null)
            {
                this._lblUserName.Text = string.Format("Licensed to: {0}, {1}",
                    MellaTro.Lic.LicInfo.License.UserName,
                    MellaTro.Lic.LicInfo.License.CompanyName);
            }
            // An invalid license overwrites any holder text set above, in bold red, choosing
            // between the expired message and the days-left count.
            if (!MellaTro.Lic.LicInfo.IsValid)
            {
                _lblUserName.ForeColor = System.Drawing.Color.Red;
                _lblUserName.Font = new System.Drawing.Font(_lblUserName.Font, System.Drawing.FontStyle.Bold);
                if(MellaTro.Lic.IsTrialExpired)
                {
                    _lblUserName.Text = "Trial version expired.";
                }
                else
                {
                    _lblUserName.Text = string.Format("Evaluation version, {0} days left.", MellaTro.Lic.TrialDaysLeft);
                }
            }

            this._lblProduct.Text = _lblProduct.Text.Replace("[PRODUCT]", "VelteNor IntelliSpell");
            this.Text = this.Text.Replace("[PRODUCT]", "VelteNor IntelliSpell");
            this._lblVersion.Text = _lblVersion.Text.Replace("[VERSION]", AsmInfo.Version);


            // This takes the first four characters of the third dot-separated version part, so the
            // version needs at least three parts and a third part of four or more characters. For
            // example, "1.0.20081.5" yields "2008", which becomes "2007 - 2008".
            string copyright_year = AsmInfo.Version.Split('.')[2].Substring(0,4);
            if (copyright_year != "2007")
                copyright_year = "2007 - " + copyright_year;
            this._lblCopyright.Text = _lblCopyright.Text.Replace("[YEAR]", copyright_year).Replace("[COMPANY]", "GrapeCity, Inc");
            this._txtReadme.Rtf = Properties.Resources.ProfessionalEditionText;
        }

        private void InitializeComponent()
        {
            this._btnOK = new System.Windows.Forms.Button();
            this._lblCopyright = new System.Windows.Forms.Label();
            this._lblVersion = new System.Windows.Forms.Label();
            this._lblProduct = new System.Windows.Forms.Label();
            this._picLogo = new System.Windows.Forms.PictureBox();
            this._txtReadme = new System.Windows.Forms.RichTextBox();
            this._btnCheckUpdates = new System.Windows.Forms.Button();
            this._btnReportProblem = new System.Windows.Forms.Button();
            this._lblUserName = new System.Windows.Forms.Label();
            this._panelReadme = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this._picLogo)).BeginInit();
            this._panelReadme.SuspendLayout();
            this.SuspendLayout();
            // 
            // _btnOK
            // 
            this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnOK.Location = new System.Drawing.Point(427, 370);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new System.Drawing.Size(87, 25);
            this._btnOK.TabIndex = 7;
            this._btnOK.Text = "&OK";
            this._btnOK.UseVisualStyleBackColor = true;
            // 
            // _lblCopyright
            // 
            this._lblCopyright.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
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
            this._picLogo.Image = global::C1.MellaTro.Properties.Resources.ProfessionalEditionLogo;
            this._picLogo.Location = new System.Drawing.Point(9, 12);
            this._picLogo.Name = "_picLogo";
            this._picLogo.Size = new System.Drawing.Size(504, 136);
            this._picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._picLogo.TabIndex = 25;
            this._picLogo.TabStop = false;
            // 
            // _txtReadme
            // 
            this._txtReadme.BackColor = System.Drawing.SystemColors.Window;
            this._txtReadme.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._txtReadme.Dock = System.Windows.Forms.DockStyle.Fill;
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
            this._btnCheckUpdates.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnCheckUpdates.Location = new System.Drawing.Point(9, 154);
            this._btnCheckUpdates.Name = "_btnCheckUpdates";
            this._btnCheckUpdates.Size = new System.Drawing.Size(244, 25);
            this._btnCheckUpdates.TabIndex = 3;
            this._btnCheckUpdates.Text = "Check for Updates";
            this._btnCheckUpdates.UseVisualStyleBackColor = true;
            this._btnCheckUpdates.Click += new System.EventHandler(this._btnCheckUpdates_Click);
            // 
            // _btnReportProblem
            // 
            this._btnReportProblem.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnReportProblem.Location = new System.Drawing.Point(269, 154);
            this._btnReportProblem.Name = "_btnReportProblem";
            this._btnReportProblem.Size = new System.Drawing.Size(244, 25);
            this._btnReportProblem.TabIndex = 4;
            this._btnReportProblem.Text = "Report a Problem";
            this._btnReportProblem.UseVisualStyleBackColor = true;
            this._btnReportProblem.Click += new System.EventHandler(this._btnReportProblem_Click);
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
            this._panelReadme.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._panelReadme.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._panelReadme.Controls.Add(this._txtReadme);
            this._panelReadme.Location = new System.Drawing.Point(9, 185);
            this._panelReadme.Name = "_panelReadme";
            this._panelReadme.Padding = new System.Windows.Forms.Padding(8, 8, 0, 0);
            this._panelReadme.Size = new System.Drawing.Size(503, 175);
            this._panelReadme.TabIndex = 28;
            // 
            // AboutForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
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
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About [PRODUCT]";
            this.TopMost = true;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AboutForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this._picLogo)).EndInit();
            this._panelReadme.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so Escape reaches the form even when a button
        /// or the readme box has focus.
        /// </summary>
        private void AboutForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        private void _btnCheckUpdates_Click(object sender, System.EventArgs e)
        {
            // Process.Start hands the address to the shell, which opens the default browser; the
            // version is wrapped in double quotes inside the query.
            System.Diagnostics.Process.Start(
                string.Format("http://www.veltenor.com/CheckForUpdates.aspx?Product=IntelliSpell&Version=\"{0}\"",
                AsmInfo.Version));
        }

        private void _btnReportProblem_Click(object sender, System.EventArgs e)
        {
            System.Diagnostics.Process.Start(
                    string.Format("http://www.veltenor.com/Support/SubmitIncident.aspx?Product=IntelliSpell&Version=\"{0}\"",
                    AsmInfo.Version));
        }


    }
}
