/*
 * Edits an integer parameter with a NumericUpDown that shows thousands separators. The constructor
 * widens its range to the full int range after InitializeComponent, loading casts a numeric value
 * to int, and saving casts the control's decimal back to int.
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
    /// Control for integer parameter.
    /// </summary>
    internal class IntegerReportParameterControl : ReportParameterControl
    {
        #region Constructor

        public IntegerReportParameterControl()
        {
            InitializeComponent();
            // Set after InitializeComponent so these bounds replace the NumericUpDown default
            // range of 0 to 100.
            m_nudValue.Minimum = int.MinValue;
            m_nudValue.Maximum = int.MaxValue;
        }
        #endregion
        #region Parameter functions

        internal override string InternalCheckValue()
        {
            // Always valid, because the up-down keeps its value within the int range.
            return null;
        }

        internal override void InternalCopyValueToControl()
        {
            object v = Parameter.Value;
            if (C1.FenleVel.Utils.IsNumber(v))
                m_nudValue.Value = (int)C1.FenleVel.Utils.AsNumber(v);
        }

        internal override void InternalCopyValueFromControl()
        {
            Parameter.SetValue((int)m_nudValue.Value);
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.NumericUpDown m_nudValue;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_nudValue = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).BeginInit();
            this.m_pnlCheckValueResult.SuspendLayout();
            this.m_pnlNull.SuspendLayout();
            this.m_pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudValue)).BeginInit();
            this.SuspendLayout();
            this.m_pnlNull.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlNull.Location = new System.Drawing.Point(0, 0);
            this.m_pnlNull.Size = new System.Drawing.Size(392, 26);
            this.m_pnlContent.Controls.Add(this.m_nudValue);
            this.m_pnlContent.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_pnlContent.Size = new System.Drawing.Size(138, 26);
            this.m_nudValue.Location = new System.Drawing.Point(3, 3);
            this.m_nudValue.Name = "m_nudValue";
            this.m_nudValue.Size = new System.Drawing.Size(132, 20);
            this.m_nudValue.TabIndex = 0;
            this.m_nudValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_nudValue.ThousandsSeparator = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "IntegerReportParameterControl";
            ((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).EndInit();
            this.m_pnlCheckValueResult.ResumeLayout(false);
            this.m_pnlNull.ResumeLayout(false);
            this.m_pnlContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_nudValue)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
