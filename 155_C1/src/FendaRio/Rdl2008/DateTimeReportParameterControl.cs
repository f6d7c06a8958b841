/*
 * Edits a date-time parameter with two pickers in the content panel, one showing the short date
 * and one the time with up-down arrows. Loading copies a DateTime value into both pickers, and
 * saving joins the date part of the first with the time part of the second.
 */
using System.Windows.Forms;
using System.ComponentModel;

using C1.FendaRio.Rdl2008.Scripting;
using C1.FenleVel;
using C1.FendaRio.Rdl2008;
using C1.FenleVel.Localization;

namespace C1.FendaRio.Rdl2008
{
    internal class DateTimeReportParameterControl : ReportParameterControl
    {
        #region Constructor

        public DateTimeReportParameterControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Parameter functions

        internal override string InternalCheckValue()
        {
            // Nothing to check, since both pickers always hold some date.
            return null;
        }

        internal override void InternalCopyValueToControl()
        {
            object v = Parameter.Value;
            if (v is System.DateTime)
            {
                m_dtpDate.Value = (System.DateTime)v;
                m_dtpTime.Value = (System.DateTime)v;
            }
        }

        internal override void InternalCopyValueFromControl()
        {
            // Milliseconds are dropped: a time picker showing 14:07:09.250 gives 14:07:09 on the
            // date picker's day.
            System.DateTime date = new System.DateTime(
                m_dtpDate.Value.Year,
                m_dtpDate.Value.Month,
                m_dtpDate.Value.Day,
                m_dtpTime.Value.Hour,
                m_dtpTime.Value.Minute,
                m_dtpTime.Value.Second);
            Parameter.SetValue(date);
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DateTimePicker m_dtpDate;
        private System.Windows.Forms.DateTimePicker m_dtpTime;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_dtpDate = new System.Windows.Forms.DateTimePicker();
            this.m_dtpTime = new System.Windows.Forms.DateTimePicker();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).BeginInit();
            this.m_pnlContent.SuspendLayout();
            this.m_pnlCheckValueResult.SuspendLayout();
            this.m_pnlNull.SuspendLayout();
            this.SuspendLayout();
            this.m_pnlCheckValueResult.Location = new System.Drawing.Point(280, 0);
            this.m_pnlNull.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlNull.Location = new System.Drawing.Point(0, 0);
            this.m_pnlNull.Size = new System.Drawing.Size(280, 26);
            this.m_pnlContent.Controls.Add(this.m_dtpTime);
            this.m_pnlContent.Controls.Add(this.m_dtpDate);
            this.m_pnlContent.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_pnlContent.Size = new System.Drawing.Size(210, 26);
            this.m_dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.m_dtpDate.Location = new System.Drawing.Point(3, 3);
            this.m_dtpDate.Name = "m_dtpDate";
            this.m_dtpDate.Size = new System.Drawing.Size(100, 20);
            this.m_dtpDate.TabIndex = 0;
            this.m_dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.m_dtpTime.Location = new System.Drawing.Point(105, 3);
            this.m_dtpTime.Name = "m_dtpTime";
            this.m_dtpTime.ShowUpDown = true;
            this.m_dtpTime.Size = new System.Drawing.Size(100, 20);
            this.m_dtpTime.TabIndex = 1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DateTimeReportParameterControl";
            this.Size = new System.Drawing.Size(300, 26);
            ((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).EndInit();
            this.m_pnlCheckValueResult.ResumeLayout(false);
            this.m_pnlNull.ResumeLayout(false);
            this.m_pnlContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
