/*
 * Edits an integer report parameter through a NumericUpDown whose range is widened to the full int
 * range. The check always passes. A stored value is shown only when it reads as a number;
 * otherwise the box keeps what it had.
 */
using System.Windows.Forms;
using C1.Win.BeldaTor;

namespace C1.Win.FenleVel.VNext
{
    internal class IntegerReportParameterControl : ReportParameterControl
    {
        private System.ComponentModel.IContainer components;
        private NumericUpDown m_nudValue;

        public IntegerReportParameterControl()
        {
            InitializeComponent();
            m_nudValue.Minimum = int.MinValue;
            m_nudValue.Maximum = int.MaxValue;
        }

        internal override string InternalCheckValue()
        {
            return null;
        }

        internal override void InternalCopyValueToControl()
        {
            double d;
            if (Utils.TryAsNumber(Parameter.Value, out d)) 
            {
                m_nudValue.Value = (int)Utils.AsNumber(d);
            }
        }

        internal override void InternalCopyValueFromControl()
        {
            // Math.Round on a decimal rounds halves to even, so 2.5 becomes 2 before the int cast.
            Parameter.Value = (int)System.Math.Round(m_nudValue.Value);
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
            m_nudValue = new NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)m_pbCheckValueResult).BeginInit();
            m_pnlCheckValueResult.SuspendLayout();
            m_pnlNull.SuspendLayout();
            m_pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)m_nudValue).BeginInit();
            this.SuspendLayout();
            // 
            // m_pnlNull
            // 
            m_pnlNull.Dock = DockStyle.Fill;
            m_pnlNull.Location = new System.Drawing.Point(0, 0);
            m_pnlNull.Size = new System.Drawing.Size(392, 26);
            // 
            // m_pnlContent
            // 
            m_pnlContent.Controls.Add(m_nudValue);
            m_pnlContent.Dock = DockStyle.Left;
            m_pnlContent.Size = new System.Drawing.Size(138, 26);
            // 
            // m_nudValue
            // 
            m_nudValue.Location = new System.Drawing.Point(3, 3);
            m_nudValue.Name = "m_nudValue";
            m_nudValue.Size = new System.Drawing.Size(132, 20);
            m_nudValue.TabIndex = 0;
            m_nudValue.TextAlign = HorizontalAlignment.Right;
            m_nudValue.ThousandsSeparator = true;
            // 
            // IntegerReportParameterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "IntegerReportParameterControl";
            ((System.ComponentModel.ISupportInitialize)m_pbCheckValueResult).EndInit();
            m_pnlCheckValueResult.ResumeLayout(false);
            m_pnlNull.ResumeLayout(false);
            m_pnlContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)m_nudValue).EndInit();
            this.ResumeLayout(false);
        }
    }
}
