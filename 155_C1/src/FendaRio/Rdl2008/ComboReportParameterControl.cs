/*
 * Edits a single-value parameter with a drop-down list of its valid values, each shown by its
 * label. UpdateControl rebuilds the list from ReportParameterRI.ResolvedParameter and keeps the
 * selected value if it is still offered. InternalCopyValueToControl selects the index that
 * Parameter.GetValidValueIndex returns, InternalCheckValue requires a selection, and
 * InternalCopyValueFromControl stores the entry of Parameter.ValidValues at the selected index.
 */
using System.Windows.Forms;
using System.ComponentModel;

using C1.FendaRio.Rdl2008.Scripting;
using C1.FenleVel;
using C1.FendaRio.Rdl2008;
using C1.FenleVel.Localization;

namespace C1.FendaRio.Rdl2008
{
    internal class ComboReportParameterControl : ReportParameterControl
    {
        #region Constructor

        public ComboReportParameterControl()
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
        #endregion

        #region Parameter functions
        internal override void UpdateControl()
        {
            base.UpdateControl();
            // The selected value is read before Clear, which empties the selection; a null valid
            // value is not restored, because the search below runs only when v is not null.
            object v = (m_cbValue.SelectedItem == null) ? null : (m_cbValue.SelectedItem as ComboItem).Value;
            m_cbValue.Items.Clear();
            for (int i = 0; i < ReportParameterRI.ResolvedParameter.ValidValues.Length; i++)
                m_cbValue.Items.Add(new ComboItem(ReportParameterRI.ResolvedParameter.ValidValues[i], ReportParameterRI.ResolvedParameter.ValidValuesLabels[i]));
            if (v != null)
            {
                for (int i = 0; i < m_cbValue.Items.Count; i++)
                    if (C1.FenleVel.Utils.CompareObjects((m_cbValue.Items[i] as ComboItem).Value, v) == 0)
                    {
                        // Only the first equal item is selected; if the old value is no longer
                        // valid, nothing is selected and InternalCheckValue fails.
                        m_cbValue.SelectedIndex = i;
                        break;
                    }
            }
        }

        internal override string InternalCheckValue()
        {
            if (m_cbValue.SelectedItem == null)
                return string.Format(Strings.FendaRioReport.SelectValueOfParameter, Parameter.UserPrompt);
            return null;
        }

        internal override void InternalCopyValueToControl()
        {
            m_cbValue.SelectedIndex = Parameter.GetValidValueIndex(Parameter.Value);
        }

        internal override void InternalCopyValueFromControl()
        {
            // Indexes Parameter.ValidValues with the combo's index, so that list must be in the
            // same order as ResolvedParameter's list that filled the combo; with no selection the
            // index is -1 and the lookup throws, which InternalCheckValue guards against.
            Parameter.SetValue(Parameter.ValidValues[m_cbValue.SelectedIndex]);
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox m_cbValue;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_cbValue = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).BeginInit();
            this.m_pnlCheckValueResult.SuspendLayout();
            this.m_pnlNull.SuspendLayout();
            this.m_pnlContent.SuspendLayout();
            this.SuspendLayout();
            this.m_pnlContent.Controls.Add(this.m_cbValue);
            this.m_cbValue.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_cbValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbValue.FormattingEnabled = true;
            this.m_cbValue.Location = new System.Drawing.Point(3, 3);
            this.m_cbValue.Name = "m_cbValue";
            this.m_cbValue.Size = new System.Drawing.Size(316, 21);
            this.m_cbValue.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ComboReportParameterControl";
            ((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).EndInit();
            this.m_pnlCheckValueResult.ResumeLayout(false);
            this.m_pnlNull.ResumeLayout(false);
            this.m_pnlContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
