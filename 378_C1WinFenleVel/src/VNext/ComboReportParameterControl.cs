/*
 * Edits a single-choice report parameter with a drop-down list built from Parameter.AllowedValues.
 * The DropDownList style limits input to those items. InternalCheckValue asks for a selection when
 * none is made, and InternalCopyValueFromControl stores the Value of the selected ComboItem.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FenleVel.VNext
{
    internal class ComboReportParameterControl : ReportParameterControl
    {
        private System.Windows.Forms.ComboBox m_cbValue;
        private System.ComponentModel.IContainer components;

        public ComboReportParameterControl()
        {
            InitializeComponent();
            m_cbValue.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);
        }

        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            // ValueChanged is skipped while Updating is set. InternalCopyValueToControl brackets
            // its selection change with BeginUpdate and EndUpdate.
            if (Updating)
            {
                return;
            }
            ValueChanged();
        }

        internal override void InternalUpdateControl()
        {
            // The selected value is read before Items.Clear, which also drops the selection.
            object oldVal = m_cbValue.SelectedItem == null ? null : ((ComboItem)m_cbValue.SelectedItem).Value;
            m_cbValue.Items.Clear();
            for (int i = 0; i < Parameter.AllowedValues.Count; i++)
            {
                m_cbValue.Items.Add(new ComboItem(Parameter.AllowedValues[i].Value, Parameter.AllowedValues[i].Label));
            }
            // The first item whose value equals the old one by AreObjectsEqual is reselected. A
            // null old value, or one no longer in the list, leaves nothing selected. Example: with
            // old value B and a new allowed list of A, B, index 1 is selected.
            if (oldVal != null)
            {
                for (int i = 0; i < m_cbValue.Items.Count; i++)
                {
                    if (Win.BeldaTor.Utils.AreObjectsEqual(((ComboItem)m_cbValue.Items[i]).Value, oldVal))
                    {
                        m_cbValue.SelectedIndex = i;
                        return;
                    }
                }
            }
        }

        internal override string InternalCheckValue()
        {
            if (m_cbValue.SelectedItem == null)
            {
                return string.Format(C1.FenleVel.Localization.Strings.FendaRioReport.SelectValueOfParameter, Parameter.Prompt);
            }
            return null;
        }

        internal override void InternalCopyValueToControl()
        {
            BeginUpdate();
            // The index into AllowedValues also serves as the list index, because
            // InternalUpdateControl adds item i from AllowedValues[i].
            m_cbValue.SelectedIndex = Parameter.AllowedValues.IndexOfValue(Parameter.Value);
            EndUpdate();
        }

        internal override void InternalCopyValueFromControl()
        {
            Parameter.Value = ((ComboItem)m_cbValue.SelectedItem).Value;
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
            this.m_cbValue = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).BeginInit();
            this.m_pnlCheckValueResult.SuspendLayout();
            this.m_pnlNull.SuspendLayout();
            this.m_pnlContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlContent
            // 
            this.m_pnlContent.Controls.Add(this.m_cbValue);
            // 
            // m_cbValue
            // 
            this.m_cbValue.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_cbValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbValue.FormattingEnabled = true;
            this.m_cbValue.Location = new System.Drawing.Point(3, 3);
            this.m_cbValue.Name = "m_cbValue";
            this.m_cbValue.Size = new System.Drawing.Size(316, 21);
            this.m_cbValue.TabIndex = 0;
            // 
            // ComboReportParameterControl
            // 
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

        /// <summary>
        /// Pairs a stored value with its display text. The drop-down shows ToString, so a null
        /// label gives an empty entry.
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
