/*
 * Edits a floating-point parameter in a right-aligned text box. The text is parsed with
 * RdlReportScriptEngine.ToFloat both when checking and when saving: InternalCheckValue reports
 * unparsable text with the typed text, the prompt and the data type, and
 * InternalCopyValueFromControl then leaves the parameter unchanged. A KeyPress filter limits
 * typing to digits, the current culture's decimal separators and Backspace.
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
    /// Control for float parameter.
    /// </summary>
    internal class FloatReportParameterControl : ReportParameterControl
    {
        #region Constructor

        public FloatReportParameterControl()
        {
            InitializeComponent();
        }
        #endregion
        #region Parameter functions

        internal override string InternalCheckValue()
        {
            double v = 0;
            if (!RdlReportScriptEngine.ToFloat(m_tbValue.Text, ref v))
                return string.Format(Strings.FendaRioReport.InvalidParameterValue, m_tbValue.Text, Parameter.UserPrompt, ParameterDef.DataType);
            return null;
        }

        internal override void InternalCopyValueToControl()
        {
            object v = Parameter.Value;
            // A non-numeric value leaves the existing text as it was.
            if (C1.FenleVel.Utils.IsNumber(v))
                m_tbValue.Text = C1.FenleVel.Utils.AsNumber(v).ToString();
        }

        internal override void InternalCopyValueFromControl()
        {
            double v = 0;
            if (RdlReportScriptEngine.ToFloat(m_tbValue.Text, ref v))
                Parameter.SetValue(v);
        }
        #endregion

        #region Input filtering

        /// <summary>
        /// Any key not listed is dropped, including '-', group separators and exponent letters;
        /// pasted text does not raise KeyPress, so it is not filtered here.
        /// </summary>
        private void m_tbValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.IndexOf(e.KeyChar) != -1 ||
                System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator.IndexOf(e.KeyChar) != -1 ||
                e.KeyChar == 8 ||
                (e.KeyChar >= '0' && e.KeyChar <= '9'))
                return;
            // Setting Handled keeps the key from reaching the text box; KeyChar 8 is Backspace.
            e.KeyChar = '\0';
            e.Handled = true;
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox m_tbValue;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_tbValue = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).BeginInit();
            this.m_pnlCheckValueResult.SuspendLayout();
            this.m_pnlNull.SuspendLayout();
            this.m_pnlContent.SuspendLayout();
            this.SuspendLayout();
            this.m_pnlNull.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlNull.Location = new System.Drawing.Point(0, 0);
            this.m_pnlNull.Size = new System.Drawing.Size(392, 26);
            this.m_pnlContent.Controls.Add(this.m_tbValue);
            this.m_pnlContent.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_pnlContent.Size = new System.Drawing.Size(138, 26);
            this.m_tbValue.Location = new System.Drawing.Point(3, 3);
            this.m_tbValue.Name = "m_tbValue";
            this.m_tbValue.Size = new System.Drawing.Size(132, 20);
            this.m_tbValue.TabIndex = 0;
            this.m_tbValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_tbValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_tbValue_KeyPress);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "FloatReportParameterControl";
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
