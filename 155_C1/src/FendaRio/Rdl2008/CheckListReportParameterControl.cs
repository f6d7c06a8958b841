/*
 * Lets the user pick several of a parameter's valid values from a checked list box and stores the
 * checked ones as an object array. UpdateControl refills the list from
 * ReportParameterRI.ResolvedParameter, pairing each ValidValues entry with the label at the same
 * index, and re-checks what was checked before the refill. InternalCopyValueToControl checks the
 * items matching the parameter's value, InternalCheckValue requires at least one check, and
 * InternalCopyValueFromControl collects the checked values in list order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using C1.FendaRio.Rdl2008.Scripting;
using C1.FenleVel;
using C1.FendaRio.Rdl2008;
using C1.FenleVel.Localization;

namespace C1.FendaRio.Rdl2008
{
    internal class CheckListReportParameterControl : ReportParameterControl
    {
        #region Constructor

        public CheckListReportParameterControl()
        {
            InitializeComponent();
        }
        #endregion

        #region  Helper functions

        /// <summary>
        /// Pairs a valid value with its label for display; a null label is shown as empty text.
        /// </summary>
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
            // Checked values are saved before Clear, because clearing the items drops their check
            // state.
            List<object> checkedValues = new List<object>();
            foreach (ComboItem item in m_clbValue.CheckedItems)
                checkedValues.Add(item.Value);
            m_clbValue.Items.Clear();
            // ValidValuesLabels is read at the same index as ValidValues, so it must be at least
            // as long.
            for (int i = 0; i < ReportParameterRI.ResolvedParameter.ValidValues.Length; i++)
                m_clbValue.Items.Add(new ComboItem(ReportParameterRI.ResolvedParameter.ValidValues[i], ReportParameterRI.ResolvedParameter.ValidValuesLabels[i]));
            // Each saved value re-checks only the first item that CompareObjects finds equal; a
            // value no longer among the valid values is dropped.
            foreach (object v in checkedValues)
                for (int i = 0; i < m_clbValue.Items.Count; i++)
                    if (C1.FenleVel.Utils.CompareObjects((m_clbValue.Items[i] as ComboItem).Value, v) == 0)
                    {
                        m_clbValue.SetItemCheckState(i, CheckState.Checked);
                        break;
                    }
        }

        internal override string InternalCheckValue()
        {
            if (m_clbValue.CheckedItems.Count == 0)
                return string.Format(Strings.FendaRioReport.SelectValueOfParameter, Parameter.UserPrompt);
            return null;
        }

        internal override void InternalCopyValueToControl()
        {
            if (Parameter.Value == null)
                return;
            // A single non-array value is wrapped so the loop below handles both cases; an array
            // of a value type such as int[] is not an object[], so it also fails the cast and is
            // wrapped whole.
            object[] values = (Parameter.Value as Array) as object[];
            if (values == null)
                values = new object[] { Parameter.Value };
            // Items are only checked, never unchecked, so earlier checks stay; unlike
            // UpdateControl this loop does not stop at the first match, so duplicate valid values
            // are all checked.
            for (int j = 0; j < values.Length; j++)
                for (int i = 0; i < m_clbValue.Items.Count; i++)
                    if (C1.FendaRio.Utils.IsObjectsEquals((m_clbValue.Items[i] as ComboItem).Value, values[j]))
                        m_clbValue.SetItemCheckState(i, CheckState.Checked);
        }

        internal override void InternalCopyValueFromControl()
        {
            // CheckedItems follows list order, so the array is ordered like the valid values, not
            // by the order of clicks.
            object[] values = new object[m_clbValue.CheckedItems.Count];
            for (int i = 0; i < m_clbValue.CheckedItems.Count; i++)
                values[i] = (m_clbValue.CheckedItems[i] as ComboItem).Value;
            Parameter.SetValue(values);
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckedListBox m_clbValue;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_clbValue = new System.Windows.Forms.CheckedListBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).BeginInit();
            this.m_pnlCheckValueResult.SuspendLayout();
            this.m_pnlNull.SuspendLayout();
            this.m_pnlContent.SuspendLayout();
            this.SuspendLayout();
            this.m_pnlCheckValueResult.Size = new System.Drawing.Size(20, 100);
            this.m_pnlNull.Size = new System.Drawing.Size(70, 100);
            this.m_pnlContent.Controls.Add(this.m_clbValue);
            this.m_pnlContent.Size = new System.Drawing.Size(322, 100);
            this.m_clbValue.FormattingEnabled = true;
            this.m_clbValue.Location = new System.Drawing.Point(3, 3);
            this.m_clbValue.Name = "m_clbValue";
            this.m_clbValue.Size = new System.Drawing.Size(316, 94);
            this.m_clbValue.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CheckListReportParameterControl";
            this.Size = new System.Drawing.Size(412, 100);
            ((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).EndInit();
            this.m_pnlCheckValueResult.ResumeLayout(false);
            this.m_pnlNull.ResumeLayout(false);
            this.m_pnlContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
