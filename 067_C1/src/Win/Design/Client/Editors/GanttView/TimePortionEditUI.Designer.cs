namespace C1.Win.Design.Client.Editors.GanttView
{
    partial class TimePortionEditUI
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labTime = new System.Windows.Forms.Label();
            this.labSeparator = new System.Windows.Forms.Label();
            this.sbHour = new System.Windows.Forms.VScrollBar();
            this.sbMinute = new System.Windows.Forms.VScrollBar();
            this.txtHour = new System.Windows.Forms.TextBox();
            this.txtMinute = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labTime
            // 
            this.labTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.labTime.Location = new System.Drawing.Point(3, 5);
            this.labTime.Name = "labTime";
            this.labTime.Size = new System.Drawing.Size(40, 17);
            this.labTime.TabIndex = 1;
            this.labTime.Text = "Time:";
            // 
            // labSeparator
            // 
            this.labSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.labSeparator.Location = new System.Drawing.Point(87, 5);
            this.labSeparator.Name = "labSeparator";
            this.labSeparator.Size = new System.Drawing.Size(10, 17);
            this.labSeparator.TabIndex = 4;
            this.labSeparator.Text = ":";
            // 
            // sbHour
            // 
            this.sbHour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.sbHour.LargeChange = 1;
            this.sbHour.Location = new System.Drawing.Point(68, 0);
            this.sbHour.Maximum = 25;
            this.sbHour.Name = "sbHour";
            this.sbHour.Size = new System.Drawing.Size(20, 27);
            this.sbHour.TabIndex = 3;
            this.sbHour.ValueChanged += new System.EventHandler(this.sbHour_ValueChanged);
            // 
            // sbMinute
            // 
            this.sbMinute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.sbMinute.LargeChange = 1;
            this.sbMinute.Location = new System.Drawing.Point(120, 0);
            this.sbMinute.Maximum = 61;
            this.sbMinute.Name = "sbMinute";
            this.sbMinute.Size = new System.Drawing.Size(20, 27);
            this.sbMinute.TabIndex = 6;
            this.sbMinute.ValueChanged += new System.EventHandler(this.sbMinute_ValueChanged);
            // 
            // txtHour
            // 
            this.txtHour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.txtHour.Location = new System.Drawing.Point(44, 2);
            this.txtHour.Name = "txtHour";
            this.txtHour.Size = new System.Drawing.Size(25, 23);
            this.txtHour.TabIndex = 2;
            this.txtHour.Text = "00";
            this.txtHour.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtHour.TextChanged += new System.EventHandler(this.txtHour_TextChanged);
            this.txtHour.Enter += new System.EventHandler(this.txtHour_Enter);
            this.txtHour.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.mcDate_PreviewKeyDown);
            this.txtHour.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtHour_KeyDown);
            // 
            // txtMinute
            // 
            this.txtMinute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.txtMinute.Location = new System.Drawing.Point(96, 2);
            this.txtMinute.Name = "txtMinute";
            this.txtMinute.Size = new System.Drawing.Size(25, 23);
            this.txtMinute.TabIndex = 5;
            this.txtMinute.Text = "00";
            this.txtMinute.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtMinute.TextChanged += new System.EventHandler(this.txtMinute_TextChanged);
            this.txtMinute.Enter += new System.EventHandler(this.txtMinute_Enter);
            this.txtMinute.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.mcDate_PreviewKeyDown);
            this.txtMinute.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMinute_KeyDown);
            // 
            // TimePortionEditUI
            // 
            this.Controls.Add(this.txtMinute);
            this.Controls.Add(this.txtHour);
            this.Controls.Add(this.sbMinute);
            this.Controls.Add(this.sbHour);
            this.Controls.Add(this.labSeparator);
            this.Controls.Add(this.labTime);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Name = "TimePortionEditUI";
            this.Size = new System.Drawing.Size(140, 27);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label labTime;
        private System.Windows.Forms.Label labSeparator;
        private System.Windows.Forms.VScrollBar sbHour;
        private System.Windows.Forms.VScrollBar sbMinute;
        private System.Windows.Forms.TextBox txtHour;
        private System.Windows.Forms.TextBox txtMinute;
    }
}
