/*
 * Edits a multi-value parameter as a multi-line text box with one value per line. GetValue
 * converts a line according to the parameter's DataType through the RdlReportScriptEngine
 * converters and returns an error message on failure. InternalCheckValue stops at the first bad
 * line, and InternalCopyValueFromControl keeps the lines that convert and stores them as an object
 * array. InternalCopyValueToControl writes each current value on its own line, and a KeyPress
 * filter limits typing for Integer and Float parameters.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using C1.FendaRio.Rdl2008.Scripting;
using C1.FenleVel;
using C1.FendaRio.Rdl2008;
using C1.FenleVel.Localization;

namespace C1.FendaRio.Rdl2008
{
    internal class MultiValueReportParameterControl : ReportParameterControl
    {
        #region Constructor

        public MultiValueReportParameterControl()
        {
            InitializeComponent();
        }
        #endregion

        #region  Helper functions

        class ComboItem
        {
            public object Value;
            public string Label;
            public ComboItem(object value, string label)
            {
                Value = value;
                Label = label;
            }

            public override string ToString()
            {
                if (Label != null)
                    return Label;
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns null and a null v for an empty line, so blank lines are neither errors nor
        /// values; otherwise it returns null with v set, or a formatted message with v null when
        /// conversion fails or the DataType has no case below.
        /// </summary>
        private string GetValue(string s , out object v)
        {
            v = null;
            if (string.IsNullOrEmpty(s))
                return null;
            switch (ParameterDef.DataType)
            {
                case C1.FendaRio.DataType.Boolean:
                    bool b = false;
                    if (RdlReportScriptEngine.ToBool(s, ref b))
                        v = b;
                    break;
                case C1.FendaRio.DataType.DateTime:
                    // Starting values only fill the ref argument; v is set only when the converter
                    // reports success.
                    DateTime dt = DateTime.Now;
                    if (RdlReportScriptEngine.ToDateTime(s, ref dt))
                        v = dt;
                    break;
                case C1.FendaRio.DataType.Float:
                    double d = 0;
                    if (RdlReportScriptEngine.ToFloat(s, ref d))
                        v = d;
                    break;
                case C1.FendaRio.DataType.Integer:
                    int i = 0;
                    if (RdlReportScriptEngine.ToInt(s, ref i))
                        v = i;
                    break;
                case C1.FendaRio.DataType.String:
                    // String lines are taken as typed, surrounding spaces included.
                    v = s;
                    break;
            }
            if (v == null)
                return string.Format(Strings.FendaRioReport.InvalidParameterValue, s, Parameter.UserPrompt, ParameterDef.DataType);
            return null;
        }
        internal override string InternalCheckValue()
        {
            // A trailing line break yields an empty last line, which GetValue accepts.
            foreach (string s in m_tbValue.Lines)
            {
                object v;
                string errMsg = GetValue(s, out v);
                if (errMsg != null)
                    return errMsg;
            }
            return null;
        }

        internal override void InternalCopyValueToControl()
        {
            if (Parameter.IsNull)
                return;
            // A single value is wrapped so it is written as one line.
            object[] values = (Parameter.Value as Array) as object[];
            if (values == null)
                values = new object[] { Parameter.Value };
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                sb.Append(values[i].ToString());
                // Each value ends with CRLF, so the text ends in an empty line that reading back
                // skips.
                sb.Append("\r\n");
            }
            // Clear and AppendText replace the whole text and leave the caret after the last line.
            m_tbValue.Clear();
            m_tbValue.AppendText(sb.ToString());
        }

        internal override void InternalCopyValueFromControl()
        {
            List<object> values = new List<object>();
            foreach (string s in m_tbValue.Lines)
            {
                object v;
                // The message is ignored here: lines that do not convert are skipped, so text with
                // no valid lines stores an empty array.
                GetValue(s , out v);
                if (v != null)
                    values.Add(v);
            }
            Parameter.SetValue(values.ToArray());
        }
        #endregion

        #region Input filtering

        private void m_tbValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter and Backspace pass for every type so lines can be added and edited.
            if (e.KeyChar == '\r' || e.KeyChar == 8)
                return;
            switch (ParameterDef.DataType)
            {
                case C1.FendaRio.DataType.Integer:
                    if (e.KeyChar >= '0' && e.KeyChar <= '9')
                        return;
                    break;
                case C1.FendaRio.DataType.Float:
                    // Float lines accept digits and the current culture's decimal separators, and
                    // nothing else.
                    if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.IndexOf(e.KeyChar) != -1 ||
                        System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator.IndexOf(e.KeyChar) != -1 ||
                        (e.KeyChar >= '0' && e.KeyChar <= '9'))
                        return;
                    break;
                // String, Boolean, DateTime and any other type accept every key.
                default:
                    return;
            }
            // Setting Handled keeps the rejected key out of the text box.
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
            this.m_pnlCheckValueResult.Size = new System.Drawing.Size(20, 100);
            this.m_pnlNull.Size = new System.Drawing.Size(70, 100);
            this.m_pnlContent.Controls.Add(this.m_tbValue);
            this.m_pnlContent.Size = new System.Drawing.Size(322, 100);
            this.m_tbValue.AcceptsReturn = true;
            this.m_tbValue.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_tbValue.Location = new System.Drawing.Point(3, 3);
            this.m_tbValue.Multiline = true;
            this.m_tbValue.Name = "m_tbValue";
            this.m_tbValue.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.m_tbValue.Size = new System.Drawing.Size(316, 94);
            this.m_tbValue.TabIndex = 0;
            this.m_tbValue.WordWrap = false;
            this.m_tbValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_tbValue_KeyPress);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MultiValueReportParameterControl";
            this.Size = new System.Drawing.Size(412, 100);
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
