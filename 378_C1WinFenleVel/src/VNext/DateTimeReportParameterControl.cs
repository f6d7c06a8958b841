/*
 * Edits a date-and-time report parameter with two pickers, one formatted for the date and one for
 * the time. On the way back it merges them into one DateTime.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FenleVel.VNext
{
    internal class DateTimeReportParameterControl : ReportParameterControl
    {
        private System.Windows.Forms.DateTimePicker m_dtpDate;
        private System.Windows.Forms.DateTimePicker m_dtpTime;
        private System.ComponentModel.IContainer components;

        public DateTimeReportParameterControl()
        {
            InitializeComponent();
        }

        internal override string InternalCheckValue()
        {
            // Each picker always holds a value, so there is nothing to reject.
            return null;
        }

        internal override void InternalCopyValueToControl()
        {
            object val = Parameter.Value;
            if (val is DateTime)
            {
                // Both pickers get the whole value, and each shows only its own part through its
                // Format.
                m_dtpDate.Value = (DateTime)val;
                m_dtpTime.Value = (DateTime)val;
            }
        }

        internal override void InternalCopyValueFromControl()
        {
            // Year, month and day come from the date picker, and hour, minute and second come from
            // the time picker. Milliseconds are dropped, and the Kind is Unspecified.
            DateTime val = new DateTime(m_dtpDate.Value.Year, m_dtpDate.Value.Month, m_dtpDate.Value.Day, m_dtpTime.Value.Hour, m_dtpTime.Value.Minute, m_dtpTime.Value.Second);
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
            this.m_dtpDate = new System.Windows.Forms.DateTimePicker();
            this.m_dtpTime = new System.Windows.Forms.DateTimePicker();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).BeginInit();
            this.m_pnlContent.SuspendLayout();
            this.m_pnlCheckValueResult.SuspendLayout();
            this.m_pnlNull.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlCheckValueResult
            // 
            this.m_pnlCheckValueResult.Location = new System.Drawing.Point(280, 0);
            // 
            // m_pnlNull
            // 
            this.m_pnlNull.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlNull.Location = new System.Drawing.Point(0, 0);
            this.m_pnlNull.Size = new System.Drawing.Size(280, 26);
            // 
            // m_pnlContent
            // 
            this.m_pnlContent.Controls.Add(this.m_dtpTime);
            this.m_pnlContent.Controls.Add(this.m_dtpDate);
            this.m_pnlContent.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_pnlContent.Size = new System.Drawing.Size(210, 26);
            // 
            // m_dtpDate
            // 
            this.m_dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.m_dtpDate.Location = new System.Drawing.Point(3, 3);
            this.m_dtpDate.Name = "m_dtpDate";
            this.m_dtpDate.Size = new System.Drawing.Size(100, 20);
            this.m_dtpDate.TabIndex = 0;
            // 
            // m_dtpTime
            // 
            this.m_dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.m_dtpTime.Location = new System.Drawing.Point(105, 3);
            this.m_dtpTime.Name = "m_dtpTime";
            this.m_dtpTime.ShowUpDown = true;
            this.m_dtpTime.Size = new System.Drawing.Size(100, 20);
            this.m_dtpTime.TabIndex = 1;
            // 
            // DateTimeReportParameterControl
            // 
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
