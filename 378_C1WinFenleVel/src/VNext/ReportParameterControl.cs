/*
 * Base row for editing one report parameter. It holds a content panel that subclasses fill, an
 * optional Null check box, and a picture box whose success or failure icon carries the error text
 * as a tooltip. Subclasses override the three Internal methods, and the base wraps them with null
 * handling. When focus leaves the row, ValueChanged checks the value, writes it to Parameter only
 * if valid, and asks the parent ReportParametersForm to refresh. SetParameter must run before any
 * method that reads Parameter.
 */
using System.Windows.Forms;
using C1.Win.BeldaTor;
using C1.FenleVel.Localization;

namespace C1.Win.FenleVel.VNext
{
    internal class ReportParameterControl : UserControl 
    {
        private static readonly System.Drawing.Image s_SuccessImage;
        private static readonly System.Drawing.Image s_FailedImage;

        private System.ComponentModel.IContainer components;
        protected CheckBox m_cbNull;
        protected PictureBox m_pbCheckValueResult;
        protected Panel m_pnlCheckValueResult;
        protected Panel m_pnlNull;
        protected Panel m_pnlContent;
        protected ToolTip m_Tooltip;

        /// <summary>
        /// The two status images are loaded once and shared by every instance.
        /// </summary>
        static ReportParameterControl()
        {
            s_SuccessImage = C1.FenleVel.Utils.GetResourceImage("Success.png");
            s_FailedImage = C1.FenleVel.Utils.GetResourceImage("Failed.png");
        }

        public ReportParameterControl()
        {
            InitializeComponent();
            m_cbNull.Text = Strings.FendaRioReport.Null;
        }

        private void DisableContent()
        {
            foreach (Control control in m_pnlContent.Controls)
            {
                control.Enabled = false;
            }
        }

        private void EnableContent()
        {
            foreach (Control control in m_pnlContent.Controls)
            {
                control.Enabled = true;
            }
        }

        protected override void OnLeave(System.EventArgs e)
        {
            ValueChanged();
            base.OnLeave(e);
        }

        /// <summary>
        /// A panel docked Fill is moved to child index 0, which Windows Forms docks last. It then
        /// takes only the space the other panels leave. Subclasses that change a panel's Dock rely
        /// on this.
        /// </summary>
        protected override void OnParentChanged(System.EventArgs e)
        {
            if (this.Parent != null)
            {
                if (m_pnlNull.Dock == DockStyle.Fill)
                {
                    m_pnlNull.Parent.Controls.SetChildIndex(m_pnlNull, 0);
                }
                if (m_pnlContent.Dock == DockStyle.Fill)
                {
                    m_pnlContent.Parent.Controls.SetChildIndex(m_pnlContent, 0);
                }
            }
            base.OnParentChanged(e);
        }

        /// <summary>
        /// A counter rather than a flag, so nested BeginUpdate and EndUpdate pairs balance. Each
        /// BeginUpdate needs a matching EndUpdate.
        /// </summary>
        private int _updateCounter;
        internal bool Updating { get { return _updateCounter > 0; } }
        internal void BeginUpdate() { _updateCounter++; }
        internal void EndUpdate() { _updateCounter--; }

        /// <summary>
        /// An invalid value only sets the failure icon and tooltip and leaves Parameter unchanged.
        /// The form refresh runs inside the update, so any UpdateControl on this row during it
        /// returns early.
        /// </summary>
        internal void ValueChanged()
        {
            this.BeginUpdate();
            string result = CheckValue();
            if (result == null)
            {
                m_pbCheckValueResult.Image = s_SuccessImage;
                m_Tooltip.SetToolTip(m_pbCheckValueResult, null);
                CopyValueFromControl();
            }
            else
            {
                m_pbCheckValueResult.Image = s_FailedImage;
                m_Tooltip.SetToolTip(m_pbCheckValueResult, result);
            }
            if (this.Form != null)
            {
                this.Form.UpdateParameters();
            }
            this.EndUpdate();
        }

        internal virtual void InternalUpdateControl()
        {
        }

        internal void UpdateControl()
        {
            if (Updating)
            {
                return;
            }
            this.BeginUpdate();
            m_pnlNull.Visible = Parameter.Nullable;
            this.InternalUpdateControl();
            this.EndUpdate();
        }

        /// <summary>
        /// NumberStyles.Any allows signs, thousands separators, currency symbols and exponents in
        /// both attempts.
        /// </summary>
        internal bool TryStringToDouble(string s, out double value)
        {
            if (System.Double.TryParse(s,
                System.Globalization.NumberStyles.Any,
                System.Globalization.CultureInfo.CurrentUICulture,
                out value))
            {
                return true;
            }
            if (System.Double.TryParse(s,
                System.Globalization.NumberStyles.Any,
                System.Globalization.CultureInfo.InvariantCulture,
                out value))
            {
                return true;
            }
            return false;
        }

        internal void SetError(string errorMessage)
        {
            m_pbCheckValueResult.Image = s_FailedImage;
            m_Tooltip.SetToolTip(m_pbCheckValueResult, errorMessage);
        }

        /// <summary>
        /// A checked Null box on a nullable parameter counts as valid without asking the subclass.
        /// </summary>
        internal string CheckValue()
        {
            if (Parameter.Nullable && m_cbNull.Checked)
            {
                return null;
            }
            return InternalCheckValue();
        }

        /// <summary>
        /// Returns the first editor in the content panel, or the Null check box when the panel is
        /// empty.
        /// </summary>
        internal virtual Control GetUserControl()
        {
            if (m_pnlContent.Controls.Count > 0)
            {
                return m_pnlContent.Controls[0];
            }
            return m_cbNull;
        }

        private Parameter _parameter;
        internal virtual void SetParameter(Parameter parameter)
        {
            _parameter = parameter;
            UpdateControl();
        }

        internal virtual string InternalCheckValue()
        {
            return null;
        }

        internal virtual void InternalCopyValueToControl()
        {
        }

        /// <summary>
        /// For a nullable parameter, the check box mirrors whether Value is null. When it is null,
        /// the editors are disabled and the subclass copy is skipped.
        /// </summary>
        internal void CopyValueToControl()
        {
            if (Parameter.Nullable)
            {
                m_cbNull.Checked = Parameter.Value == null;
                if (m_cbNull.Checked)
                {
                    DisableContent();
                    return;
                }
                EnableContent();
            }
            InternalCopyValueToControl();
        }

        internal virtual void InternalCopyValueFromControl()
        {
        }
        
        /// <summary>
        /// A checked Null box stores null; otherwise the subclass writes its own value.
        /// </summary>
        internal void CopyValueFromControl()
        {
            if (Parameter.Nullable && m_cbNull.Checked)
            {
                Parameter.Value = null;
                return;
            }
            InternalCopyValueFromControl();
        }

        internal Parameter Parameter { get { return _parameter; } }

        internal ReportParametersForm Form { get { return this.ParentForm as ReportParametersForm; } }

        /// <summary>
        /// Click fires after Checked has toggled, so the editors follow the new state.
        /// </summary>
        private void m_cbNull_Click(object sender, System.EventArgs e)
        {
            if (m_cbNull.Checked)
            {
                DisableContent();
                return;
            }
            EnableContent();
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
            components = new System.ComponentModel.Container();
            m_cbNull = new CheckBox();
            m_pbCheckValueResult = new PictureBox();
            m_pnlCheckValueResult = new Panel();
            m_pnlNull = new Panel();
            m_pnlContent = new Panel();
            m_Tooltip = new ToolTip(components);
            ((System.ComponentModel.ISupportInitialize)m_pbCheckValueResult).BeginInit();
            m_pnlCheckValueResult.SuspendLayout();
            m_pnlNull.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_cbNull
            // 
            m_cbNull.Location = new System.Drawing.Point(3, 3);
            m_cbNull.Name = "m_cbNull";
            m_cbNull.Size = new System.Drawing.Size(59, 20);
            m_cbNull.TabIndex = 0;
            m_cbNull.Text = "Null";
            m_cbNull.UseVisualStyleBackColor = true;
            m_cbNull.Click += new System.EventHandler(m_cbNull_Click);
            // 
            // m_pbCheckValueResult
            // 
            m_pbCheckValueResult.Location = new System.Drawing.Point(0, 3);
            m_pbCheckValueResult.Name = "m_pbCheckValueResult";
            m_pbCheckValueResult.Size = new System.Drawing.Size(20, 20);
            m_pbCheckValueResult.TabIndex = 1;
            m_pbCheckValueResult.TabStop = false;
            // 
            // m_pnlCheckValueResult
            // 
            m_pnlCheckValueResult.Controls.Add(m_pbCheckValueResult);
            m_pnlCheckValueResult.Dock = DockStyle.Right;
            m_pnlCheckValueResult.Location = new System.Drawing.Point(392, 0);
            m_pnlCheckValueResult.Name = "m_pnlCheckValueResult";
            m_pnlCheckValueResult.Size = new System.Drawing.Size(20, 26);
            m_pnlCheckValueResult.TabIndex = 2;
            // 
            // m_pnlNull
            // 
            m_pnlNull.Controls.Add(m_cbNull);
            m_pnlNull.Dock = DockStyle.Right;
            m_pnlNull.Location = new System.Drawing.Point(322, 0);
            m_pnlNull.Name = "m_pnlNull";
            m_pnlNull.Size = new System.Drawing.Size(70, 26);
            m_pnlNull.TabIndex = 1;
            // 
            // m_pnlContent
            // 
            m_pnlContent.Dock = DockStyle.Fill;
            m_pnlContent.Location = new System.Drawing.Point(0, 0);
            m_pnlContent.Name = "m_pnlContent";
            m_pnlContent.Size = new System.Drawing.Size(322, 26);
            m_pnlContent.TabIndex = 0;
            // 
            // ReportParameterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(m_pnlContent);
            this.Controls.Add(m_pnlNull);
            this.Controls.Add(m_pnlCheckValueResult);
            this.Name = "ReportParameterControl";
            this.Size = new System.Drawing.Size(412, 26);
            ((System.ComponentModel.ISupportInitialize)m_pbCheckValueResult).EndInit();
            m_pnlCheckValueResult.ResumeLayout(false);
            m_pnlNull.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
