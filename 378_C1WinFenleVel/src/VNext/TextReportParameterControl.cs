/*
 * Edits a text parameter through a single-line text box. The check fails only when the parameter
 * disallows blanks and the box is empty. Copying out stores the text as typed. Copying in shows
 * the value only when it is a string; any other value makes the as cast yield null, which clears
 * the box.
 */
using System.Windows.Forms;
using C1.Win.BeldaTor;
using C1.FenleVel.Localization;

namespace C1.Win.FenleVel.VNext
{
    internal class TextReportParameterControl : ReportParameterControl
    {
        private System.ComponentModel.IContainer components;
        private TextBox m_tbValue;

        public TextReportParameterControl()
        {
            InitializeComponent();
        }

        internal override string InternalCheckValue()
        {
            // With AllowBlank false, an empty box fails, but a box holding only spaces passes.
            if (!Parameter.AllowBlank && string.IsNullOrEmpty(m_tbValue.Text))
            {
                return string.Format(Strings.FendaRioReport.ParameterCannotBeEmpty, Parameter.Prompt);
            }
            return null;
        }

        internal override void InternalCopyValueToControl()
        {
            m_tbValue.Text = Parameter.Value as string;
        }

        internal override void InternalCopyValueFromControl()
        {
            Parameter.Value = m_tbValue.Text;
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
            m_tbValue = new TextBox();
            ((System.ComponentModel.ISupportInitialize)m_pbCheckValueResult).BeginInit();
            m_pnlCheckValueResult.SuspendLayout();
            m_pnlNull.SuspendLayout();
            m_pnlContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlContent
            // 
            m_pnlContent.Controls.Add(m_tbValue);
            // 
            // m_tbValue
            // 
            m_tbValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_tbValue.Location = new System.Drawing.Point(3, 3);
            m_tbValue.Name = "m_tbValue";
            m_tbValue.Size = new System.Drawing.Size(316, 20);
            m_tbValue.TabIndex = 0;
            // 
            // TextReportParameterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "TextReportParameterControl";
            ((System.ComponentModel.ISupportInitialize)m_pbCheckValueResult).EndInit();
            m_pnlCheckValueResult.ResumeLayout(false);
            m_pnlNull.ResumeLayout(false);
            m_pnlContent.ResumeLayout(false);
            m_pnlContent.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
