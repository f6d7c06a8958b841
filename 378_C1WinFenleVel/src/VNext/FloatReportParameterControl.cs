/*
 * Edits a floating-point report parameter in a right-aligned text box. The text is parsed with
 * TryStringToDouble both to check it and to store it. A key filter limits typing to digits,
 * decimal separators and backspace.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Core;

namespace C1.Win.FenleVel.VNext
{
    internal class FloatReportParameterControl : ReportParameterControl
    {
        private System.Windows.Forms.TextBox m_tbValue;
        private System.ComponentModel.IContainer components;

        public FloatReportParameterControl()
        {
            InitializeComponent();
        }

        internal override string InternalCheckValue()
        {
            double dVal;
            // On failure, the message includes the typed text, the prompt and the parameter's
            // DataType.
            if (TryStringToDouble(m_tbValue.Text, out dVal))
            {
                return null;
            }
            else
            {
                return string.Format(C1.FenleVel.Localization.Strings.FendaRioReport.InvalidParameterValue, m_tbValue.Text, Parameter.Prompt, Parameter.DataType);
            }
        }

        internal override void InternalCopyValueToControl()
        {
            double val;
            if (C1.Win.BeldaTor.Utils.TryAsNumber(Parameter.Value, out val))
            {
                // The text is written in the current culture's format. A value that is not a
                // number leaves the text unchanged.
                m_tbValue.Text = val.ToString();
            }
        }

        internal override void InternalCopyValueFromControl()
        {
            double val;
            // Text that does not parse leaves Parameter.Value as it was.
            if (TryStringToDouble(m_tbValue.Text, out val))
            {
                Parameter.Value = val;
            }
        }

        private void m_tbValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            char chKey = e.KeyChar;
            string sep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            string currsep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
            // A key passes if it appears in the current culture's number or currency decimal
            // separator, is backspace, or is an ASCII digit. Example: where the separator is a
            // comma, "," passes and "x" does not.
            if (sep.IndexOf(chKey) != -1 || currsep.IndexOf(chKey) != -1 ||
                (chKey == (char)System.Windows.Forms.Keys.Back) ||
                (chKey >= '0' && chKey <= '9'))
            {
                return;
            }
            else
            {
                // Clearing KeyChar and setting Handled keeps the key out of the text box.
                e.KeyChar = (char)0;
                e.Handled = true;
            }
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
            this.m_tbValue = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).BeginInit();
            this.m_pnlCheckValueResult.SuspendLayout();
            this.m_pnlNull.SuspendLayout();
            this.m_pnlContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlNull
            // 
            this.m_pnlNull.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlNull.Location = new System.Drawing.Point(0, 0);
            this.m_pnlNull.Size = new System.Drawing.Size(392, 26);
            // 
            // m_pnlContent
            // 
            this.m_pnlContent.Controls.Add(this.m_tbValue);
            this.m_pnlContent.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_pnlContent.Size = new System.Drawing.Size(138, 26);
            // 
            // m_tbValue
            // 
            this.m_tbValue.Location = new System.Drawing.Point(3, 3);
            this.m_tbValue.Name = "m_tbValue";
            this.m_tbValue.Size = new System.Drawing.Size(132, 20);
            this.m_tbValue.TabIndex = 0;
            this.m_tbValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_tbValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_tbValue_KeyPress);
            // 
            // FloatReportParameterControl
            // 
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
