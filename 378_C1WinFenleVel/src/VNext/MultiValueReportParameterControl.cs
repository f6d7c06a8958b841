/*
 * Edits a multi-valued report parameter as one value per line in a multiline text box. GetValue
 * parses each line by the parameter's data type. InternalCheckValue stops at the first bad line
 * and returns its message. InternalCopyValueFromControl instead keeps every line that parses and
 * stores them as an object array. InternalCopyValueToControl turns a single value or an object
 * array back into lines using the current UI culture. A key filter limits what can be typed for
 * integer and float parameters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using C1.Win.BeldaTor;

namespace C1.Win.FenleVel.VNext
{
    internal class MultiValueReportParameterControl : ReportParameterControl
    {
        private System.ComponentModel.IContainer components;
        private TextBox m_tbValue;

        public MultiValueReportParameterControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns null for success and also for an empty line, where v stays null. Otherwise it
        /// returns the localized error built from the line, the prompt and the data type, and v
        /// stays null. Boolean accepts only true or false, in any letter case. Types not listed
        /// keep the raw string.
        /// </summary>
        private string GetValue(string s, out object v)
        {
            v = null;
            if (string.IsNullOrEmpty(s))
            {
                return null;
            }
            switch (Parameter.DataType)
            {
                case ParameterType.Boolean:
                    if (string.Compare(s, "true", true) == 0)
                    {
                        v = true;
                        return null;
                    }
                    else if (string.Compare(s, "false", true) == 0)
                    {
                        v = false;
                        return null;
                    }
                    break;
                case ParameterType.DateTime:
                    DateTime d;
                    // Dates parse with the current UI culture, the same culture
                    // ParameterValueToString uses for its G format.
                    if (DateTime.TryParse(s, System.Globalization.CultureInfo.CurrentUICulture, System.Globalization.DateTimeStyles.None, out d))
                    {
                        v = d;
                        return null;
                    }
                    break;
                case ParameterType.Float:
                    double f;
                    // TryStringToDouble falls back to the invariant culture when the UI culture
                    // fails.
                    if (TryStringToDouble(s, out f))
                    {
                        v = f;
                        return null;
                    }
                    break;
                case ParameterType.Integer:
                    int n;
                    // int.TryParse uses its default style, so a thousands separator or a value
                    // outside the int range makes the line fail.
                    if (int.TryParse(s, out n))
                    {
                        v = n;
                        return null;
                    }
                    break;
                default:
                    v = s;
                    return null;
            }
            return string.Format(C1.FenleVel.Localization.Strings.FendaRioReport.InvalidParameterValue, s, Parameter.Prompt, Parameter.DataType);
        }

        /// <summary>
        /// Formats one element for display. Null and DBNull give null, which Append writes as
        /// nothing, leaving an empty line. Numbers and dates use the current UI culture so GetValue
        /// can read them back. Booleans become the lowercase words GetValue accepts.
        /// </summary>
        private string ParameterValueToString(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return null;
            }
            if (value is double)
            {
                return ((double)value).ToString(CultureInfo.CurrentUICulture);
            }
            if (value is float)
            {
                return ((float)value).ToString(CultureInfo.CurrentUICulture);
            }
            if (value is decimal)
            {
                return ((decimal)value).ToString(CultureInfo.CurrentUICulture);
            }
            if (value is sbyte)
            {
                return ((sbyte)value).ToString(CultureInfo.CurrentUICulture);
            }
            if (value is byte)
            {
                return ((byte)value).ToString(CultureInfo.CurrentUICulture);
            }
            if (value is short)
            {
                return ((short)value).ToString(CultureInfo.CurrentUICulture);
            }
            if (value is int)
            {
                return ((int)value).ToString(CultureInfo.CurrentUICulture);
            }
            if (value is long)
            {
                return ((long)value).ToString(CultureInfo.CurrentUICulture);
            }
            if (value is ushort)
            {
                return ((ushort)value).ToString(CultureInfo.CurrentUICulture);
            }
            if (value is uint)
            {
                return ((uint)value).ToString(CultureInfo.CurrentUICulture);
            }
            if (value is ulong)
            {
                return ((ulong)value).ToString(CultureInfo.CurrentUICulture);
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("G", CultureInfo.CurrentUICulture);
            }
            if (value is bool)
            {
                return ((bool)value) ? "true" : "false";
            }
            return value.ToString();
        }

        internal override string InternalCheckValue()
        {
            object v;
            // An empty line, such as the one after the final line break, counts as valid.
            foreach (string s in m_tbValue.Lines)
            {
                string r = GetValue(s, out v);
                if (r != null)
                {
                    return r;
                }
            }
            return null;
        }

        internal override void InternalCopyValueToControl()
        {
            if (Parameter.Value == null)
            {
                return;
            }
            // A value that is not an object array is wrapped, so it shows as one line.
            object[] array = Parameter.Value as object[];
            if (array == null)
            {
                array = new object[] { Parameter.Value };
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < array.Length; i++)
            {
                sb.Append(ParameterValueToString(array[i]));
                // Every value, the last included, ends with CRLF, so the box ends with an empty
                // line that GetValue skips.
                sb.Append("\r\n");
            }
            m_tbValue.Clear();
            m_tbValue.AppendText(sb.ToString());
        }

        internal override void InternalCopyValueFromControl()
        {
            List<object> l = new List<object>();
            foreach (string s in m_tbValue.Lines)
            {
                object v;
                // The error text is ignored here. Bad or empty lines leave v null and are dropped,
                // so a box with no valid lines stores an empty array, not null.
                GetValue(s, out v);
                if (v != null)
                {
                    l.Add(v);
                }
            }
            Parameter.Value = l.ToArray();
        }

        private void m_tbValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter and backspace always pass so lines can be added and removed. For types other
            // than integer and float, every key passes.
            if (e.KeyChar == '\r' || e.KeyChar == '\b')
            {
                return;
            }
            switch (Parameter.DataType)
            {
                case ParameterType.Integer:
                    if (e.KeyChar >= '0' && e.KeyChar <= '9')
                    {
                        return;
                    }
                    break;
                case ParameterType.Float:
                    if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.IndexOf(e.KeyChar) != -1
                        || CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator.IndexOf(e.KeyChar) != -1
                        || e.KeyChar >= '0' && e.KeyChar <= '9')
                    {
                        return;
                    }
                    break;
                default:
                    return;
            }
            // Setting KeyChar to NUL and Handled to true discards the key.
            e.KeyChar = '\0';
            e.Handled = true;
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
            // m_pnlCheckValueResult
            // 
            m_pnlCheckValueResult.Size = new System.Drawing.Size(20, 100);
            // 
            // m_pnlNull
            // 
            m_pnlNull.Size = new System.Drawing.Size(70, 100);
            // 
            // m_pnlContent
            // 
            m_pnlContent.Controls.Add(m_tbValue);
            m_pnlContent.Size = new System.Drawing.Size(322, 100);
            // 
            // m_tbValue
            // 
            m_tbValue.AcceptsReturn = true;
            m_tbValue.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_tbValue.Location = new System.Drawing.Point(3, 3);
            m_tbValue.Multiline = true;
            m_tbValue.Name = "m_tbValue";
            m_tbValue.ScrollBars = ScrollBars.Both;
            m_tbValue.Size = new System.Drawing.Size(316, 94);
            m_tbValue.TabIndex = 0;
            m_tbValue.WordWrap = false;
            m_tbValue.KeyPress += new KeyPressEventHandler(m_tbValue_KeyPress);
            // 
            // MultiValueReportParameterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "MultiValueReportParameterControl";
            this.Size = new System.Drawing.Size(412, 100);
            ((System.ComponentModel.ISupportInitialize)m_pbCheckValueResult).EndInit();
            m_pnlCheckValueResult.ResumeLayout(false);
            m_pnlNull.ResumeLayout(false);
            m_pnlContent.ResumeLayout(false);
            m_pnlContent.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
