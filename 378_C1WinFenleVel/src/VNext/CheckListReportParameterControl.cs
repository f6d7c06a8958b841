/*
 * Edits a report parameter whose value is a set of choices from Parameter.AllowedValues, shown as
 * a checked list. InternalUpdateControl rebuilds the list and keeps earlier checks by value.
 * InternalCopyValueToControl checks the items that match Parameter.Value, and
 * InternalCopyValueFromControl writes the checked values back as an object array.
 * InternalCheckValue requires at least one checked item.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FenleVel.VNext
{
    internal class CheckListReportParameterControl : ReportParameterControl
    {
        private System.Windows.Forms.CheckedListBox m_clbValue;
        private System.ComponentModel.IContainer components;

        public CheckListReportParameterControl()
        {
            InitializeComponent();
        }

        internal override void InternalUpdateControl()
        {
            // Checked values are saved before the rebuild because Items.Clear drops all checks.
            List<object> checkedValues = new List<object>();
            foreach (ComboItem it in m_clbValue.CheckedItems)
            {
                checkedValues.Add(it.Value);
            }

            m_clbValue.BeginUpdate();
            m_clbValue.Items.Clear();
            // Item i wraps AllowedValues[i], so the list keeps the order of the allowed values.
            for (int i = 0; i < Parameter.AllowedValues.Count; i++)
            {
                m_clbValue.Items.Add(new ComboItem(Parameter.AllowedValues[i].Value, Parameter.AllowedValues[i].Label));
            }
            // Each saved value rechecks the first item equal to it by AreObjectsEqual, and values
            // that are no longer allowed are dropped. Example: with A and C checked, a new allowed
            // list of B, C, D leaves only C checked.
            foreach (object val in checkedValues)
            {
                for (int i = 0; i < m_clbValue.Items.Count; i++)
                {
                    if (Win.BeldaTor.Utils.AreObjectsEqual(((ComboItem)m_clbValue.Items[i]).Value, val))
                    {
                        m_clbValue.SetItemCheckState(i, CheckState.Checked);
                        break;
                    }
                }
            }
            m_clbValue.EndUpdate();
        }

        internal override string InternalCheckValue()
        {
            if (m_clbValue.CheckedItems.Count == 0)
            {
                return string.Format(C1.FenleVel.Localization.Strings.FendaRioReport.SelectValueOfParameter, Parameter.Prompt);
            }
            return null;
        }

        internal override void InternalCopyValueToControl()
        {
            if (Parameter.Value == null)
            {
                return;
            }
            // A single value is wrapped in a one-element array so that both shapes go through the
            // same loop.
            object[] checkedVal = Parameter.Value as object[];
            if (checkedVal == null)
            {
                checkedVal = new object[] { Parameter.Value };
            }
            for (int i = 0; i < checkedVal.Length; i++)
            {
                // There is no break here, unlike in the update path, so every item equal to the
                // value is checked. Checks are only added here and never removed.
                for (int j = 0; j < m_clbValue.Items.Count; j++)
                {
                    if (Win.BeldaTor.Utils.AreObjectsEqual((m_clbValue.Items[j] as ComboItem).Value, checkedVal[i]))
                    {
                        m_clbValue.SetItemCheckState(j, CheckState.Checked);
                    }
                }
            }
        }

        internal override void InternalCopyValueFromControl()
        {
            // Values are taken in list order. With nothing checked, this stores an empty array.
            object[] val = new object[m_clbValue.CheckedItems.Count];
            for (int counter = 0; counter < m_clbValue.CheckedItems.Count; counter++)
            {
                val[counter] = ((ComboItem)m_clbValue.CheckedItems[counter]).Value;
            }

            Parameter.Value = val;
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
            this.m_clbValue = new System.Windows.Forms.CheckedListBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).BeginInit();
            this.m_pnlCheckValueResult.SuspendLayout();
            this.m_pnlNull.SuspendLayout();
            this.m_pnlContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlCheckValueResult
            // 
            this.m_pnlCheckValueResult.Size = new System.Drawing.Size(20, 100);
            // 
            // m_pnlNull
            // 
            this.m_pnlNull.Size = new System.Drawing.Size(70, 100);
            // 
            // m_pnlContent
            // 
            this.m_pnlContent.Controls.Add(this.m_clbValue);
            this.m_pnlContent.Size = new System.Drawing.Size(322, 100);
            // 
            // m_clbValue
            // 
            this.m_clbValue.FormattingEnabled = true;
            this.m_clbValue.Location = new System.Drawing.Point(3, 3);
            this.m_clbValue.Name = "m_clbValue";
            this.m_clbValue.Size = new System.Drawing.Size(316, 94);
            this.m_clbValue.TabIndex = 0;
            // 
            // CheckListReportParameterControl
            // 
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

        /// <summary>
        /// Pairs a stored value with its display text. The list shows ToString, so a null label
        /// appears blank.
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
                {
                    return Label;
                }
                return string.Empty;
            }
        }
    }
}
