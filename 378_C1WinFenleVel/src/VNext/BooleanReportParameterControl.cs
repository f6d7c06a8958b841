/*
 * Edits a yes/no report parameter with two radio buttons. Values move between Parameter.Value and
 * the buttons through the InternalCopy overrides, and InternalCheckValue returns a localized
 * message until one button is checked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FenleVel.VNext
{
    internal class BooleanReportParameterControl : ReportParameterControl
    {
        private System.Windows.Forms.RadioButton m_rbNo;
        private System.Windows.Forms.RadioButton m_rbYes;
        private System.ComponentModel.IContainer components;

        public BooleanReportParameterControl()
        {
            InitializeComponent();
        }

        internal override string InternalCheckValue()
        {
            // Both buttons start unchecked, so a parameter whose value is not a bool gets this
            // message until the user picks one.
            if (!m_rbYes.Checked && !m_rbNo.Checked)
            {
                return string.Format(C1.FenleVel.Localization.Strings.FendaRioReport.SelectValueOfParameter, Parameter.Prompt);
            }
            return null;
        }

        internal override void InternalCopyValueToControl()
        {
            object val = Parameter.Value;
            // A value that is not a bool leaves both buttons as they were.
            if (val is bool)
            {
                BeginUpdate();
                m_rbYes.Checked = (bool)val;
                m_rbNo.Checked = !(bool)val;
                EndUpdate();
            }
        }

        internal override void InternalCopyValueFromControl()
        {
            // Only the Yes button is read, so having neither button checked stores false.
            Parameter.Value = m_rbYes.Checked;
        }

        private void ButtonCheckedChanged(object sender, EventArgs e)
        {
            // ValueChanged is skipped while Updating is set. A user switch raises CheckedChanged
            // on both buttons, so one click can reach ValueChanged twice.
            if (Updating)
            {
                return;
            }
            ValueChanged();
        }

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_rbYes = new System.Windows.Forms.RadioButton();
            this.m_rbNo = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).BeginInit();
            this.m_pnlCheckValueResult.SuspendLayout();
            this.m_pnlNull.SuspendLayout();
            this.m_pnlContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlCheckValueResult
            // 
            this.m_pnlCheckValueResult.Location = new System.Drawing.Point(280, 0);
            // 
            // m_pnlNull
            // 
            this.m_pnlNull.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlNull.Location = new System.Drawing.Point(0, 0);
            this.m_pnlNull.Size = new System.Drawing.Size(280, 26);
            // 
            // m_pnlContent
            // 
            this.m_pnlContent.Controls.Add(this.m_rbNo);
            this.m_pnlContent.Controls.Add(this.m_rbYes);
            this.m_pnlContent.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_pnlContent.Size = new System.Drawing.Size(117, 26);
            // 
            // m_rbYes
            // 
            this.m_rbYes.AutoSize = true;
            this.m_rbYes.Location = new System.Drawing.Point(3, 4);
            this.m_rbYes.Name = "m_rbYes";
            this.m_rbYes.Size = new System.Drawing.Size(43, 17);
            this.m_rbYes.TabIndex = 0;
            this.m_rbYes.TabStop = true;
            this.m_rbYes.Text = "Yes";
            this.m_rbYes.UseVisualStyleBackColor = true;
            this.m_rbYes.CheckedChanged += new System.EventHandler(this.ButtonCheckedChanged);
            // 
            // m_rbNo
            // 
            this.m_rbNo.AutoSize = true;
            this.m_rbNo.Location = new System.Drawing.Point(68, 4);
            this.m_rbNo.Name = "m_rbNo";
            this.m_rbNo.Size = new System.Drawing.Size(39, 17);
            this.m_rbNo.TabIndex = 1;
            this.m_rbNo.TabStop = true;
            this.m_rbNo.Text = "No";
            this.m_rbNo.UseVisualStyleBackColor = true;
            this.m_rbNo.CheckedChanged += new System.EventHandler(this.ButtonCheckedChanged);
            // 
            // BooleanReportParameterControl
            // 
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
