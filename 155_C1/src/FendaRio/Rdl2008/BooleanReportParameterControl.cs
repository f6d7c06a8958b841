/*
 * Edits a boolean report parameter with a Yes/No pair of radio buttons in the inherited content
 * panel. Loading copies a bool value into the buttons, the check refuses a state with neither
 * button checked, and saving writes back whether Yes is checked.
 */
using System.Windows.Forms;
using System.ComponentModel;

using C1.FendaRio.Rdl2008.Scripting;
using C1.FenleVel;
using C1.FendaRio.Rdl2008;
using C1.FenleVel.Localization;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Parameter control for boolean parameter.
    /// </summary>
    internal class BooleanReportParameterControl : ReportParameterControl
    {
        #region Constructor

        public BooleanReportParameterControl()
        {
            InitializeComponent();
        }
        #endregion
        #region Parameter functions

        internal override string InternalCheckValue()
        {
            // Both buttons start unchecked, and a non-bool value leaves them that way, so the user
            // must pick one before the value passes.
            if (!m_rbYes.Checked && !m_rbNo.Checked)
                return string.Format(Strings.FendaRioReport.SelectValueOfParameter, Parameter.UserPrompt);
            return null;
        }

        internal override void InternalCopyValueToControl()
        {
            object v = Parameter.Value;
            if (v is bool)
            {
                m_rbYes.Checked = (bool)v;
                m_rbNo.Checked = !(bool)v;
            }
        }

        internal override void InternalCopyValueFromControl()
        {
            // Only Yes is read, so once the check has passed, an unchecked Yes means No was
            // chosen.
            Parameter.SetValue(m_rbYes.Checked);
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton m_rbNo;
        private System.Windows.Forms.RadioButton m_rbYes;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_rbYes = new System.Windows.Forms.RadioButton();
            this.m_rbNo = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).BeginInit();
            this.m_pnlCheckValueResult.SuspendLayout();
            this.m_pnlNull.SuspendLayout();
            this.m_pnlContent.SuspendLayout();
            this.SuspendLayout();
            this.m_pnlCheckValueResult.Location = new System.Drawing.Point(280, 0);
            this.m_pnlNull.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlNull.Location = new System.Drawing.Point(117, 0);
            this.m_pnlNull.Size = new System.Drawing.Size(163, 26);
            this.m_pnlContent.Controls.Add(this.m_rbNo);
            this.m_pnlContent.Controls.Add(this.m_rbYes);
            this.m_pnlContent.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_pnlContent.Size = new System.Drawing.Size(117, 26);
            this.m_rbYes.AutoSize = true;
            this.m_rbYes.Location = new System.Drawing.Point(3, 4);
            this.m_rbYes.Name = "m_rbYes";
            this.m_rbYes.Size = new System.Drawing.Size(43, 17);
            this.m_rbYes.TabIndex = 0;
            this.m_rbYes.TabStop = true;
            this.m_rbYes.Text = "Yes";
            this.m_rbYes.UseVisualStyleBackColor = true;
            this.m_rbNo.AutoSize = true;
            this.m_rbNo.Location = new System.Drawing.Point(68, 4);
            this.m_rbNo.Name = "m_rbNo";
            this.m_rbNo.Size = new System.Drawing.Size(39, 17);
            this.m_rbNo.TabIndex = 1;
            this.m_rbNo.TabStop = true;
            this.m_rbNo.Text = "No";
            this.m_rbNo.UseVisualStyleBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BooleanReportParameterControl";
            this.Size = new System.Drawing.Size(300, 26);
            ((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).EndInit();
            this.m_pnlCheckValueResult.ResumeLayout(false);
            this.m_pnlNull.ResumeLayout(false);
            this.m_pnlContent.ResumeLayout(false);
            this.m_pnlContent.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
