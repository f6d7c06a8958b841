namespace C1.Win.Design.Client.Editors.GanttView {
	partial class NullableDateEditUI {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.chkDefault = new System.Windows.Forms.CheckBox();
			this.mcDate = new System.Windows.Forms.MonthCalendar();
			this.labTime = new System.Windows.Forms.Label();
			this.labSeparator = new System.Windows.Forms.Label();
			this.sbHour = new System.Windows.Forms.VScrollBar();
			this.sbMinute = new System.Windows.Forms.VScrollBar();
			this.txtHour = new System.Windows.Forms.TextBox();
			this.txtMinute = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// chkDefault
			// 
			this.chkDefault.Location = new System.Drawing.Point(7, 2);
			this.chkDefault.Name = "chkDefault";
			this.chkDefault.Size = new System.Drawing.Size(94, 24);
			this.chkDefault.TabIndex = 0;
			this.chkDefault.Text = "(Default)";
			this.chkDefault.UseVisualStyleBackColor = true;
			this.chkDefault.CheckedChanged += new System.EventHandler(this.chkDefault_CheckedChanged);
			this.chkDefault.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.mcDate_PreviewKeyDown);
			// 
			// mcDate
			// 
			this.mcDate.Location = new System.Drawing.Point(0, 26);
			this.mcDate.Margin = new System.Windows.Forms.Padding(10);
			this.mcDate.MaxSelectionCount = 1;
			this.mcDate.Name = "mcDate";
			this.mcDate.TabIndex = 7;
			this.mcDate.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.mcDate_DateSelected);
			this.mcDate.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.mcDate_PreviewKeyDown);
			// 
			// labTime
			// 
			this.labTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.labTime.Location = new System.Drawing.Point(107, 3);
			this.labTime.Name = "labTime";
			this.labTime.Size = new System.Drawing.Size(50, 23);
			this.labTime.TabIndex = 1;
			this.labTime.Text = "Time:";
			// 
			// labSeparator
			// 
			this.labSeparator.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.labSeparator.Location = new System.Drawing.Point(210, 5);
			this.labSeparator.Name = "labSeparator";
			this.labSeparator.Size = new System.Drawing.Size(10, 17);
			this.labSeparator.TabIndex = 4;
			this.labSeparator.Text = ":";
			// 
			// sbHour
			// 
			this.sbHour.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.sbHour.LargeChange = 1;
			this.sbHour.Location = new System.Drawing.Point(191, 0);
			this.sbHour.Maximum = 25;
			this.sbHour.Name = "sbHour";
			this.sbHour.Size = new System.Drawing.Size(20, 27);
			this.sbHour.TabIndex = 3;
			this.sbHour.ValueChanged += new System.EventHandler(this.sbHour_ValueChanged);
			// 
			// sbMinute
			// 
			this.sbMinute.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.sbMinute.LargeChange = 1;
			this.sbMinute.Location = new System.Drawing.Point(243, 0);
			this.sbMinute.Maximum = 61;
			this.sbMinute.Name = "sbMinute";
			this.sbMinute.Size = new System.Drawing.Size(20, 27);
			this.sbMinute.TabIndex = 6;
			this.sbMinute.ValueChanged += new System.EventHandler(this.sbMinute_ValueChanged);
			// 
			// txtHour
			// 
			this.txtHour.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.txtHour.Location = new System.Drawing.Point(165, 0);
			this.txtHour.Name = "txtHour";
			this.txtHour.Size = new System.Drawing.Size(25, 27);
			this.txtHour.TabIndex = 2;
			this.txtHour.Text = "00";
			this.txtHour.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtHour.TextChanged += new System.EventHandler(this.txtHour_TextChanged);
			this.txtHour.Enter += new System.EventHandler(this.txtHour_Enter);
			this.txtHour.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtHour_KeyDown);
			this.txtHour.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.mcDate_PreviewKeyDown);
			// 
			// txtMinute
			// 
			this.txtMinute.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.txtMinute.Location = new System.Drawing.Point(224, 0);
			this.txtMinute.Name = "txtMinute";
			this.txtMinute.Size = new System.Drawing.Size(25, 27);
			this.txtMinute.TabIndex = 5;
			this.txtMinute.Text = "00";
			this.txtMinute.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtMinute.TextChanged += new System.EventHandler(this.txtMinute_TextChanged);
			this.txtMinute.Enter += new System.EventHandler(this.txtMinute_Enter);
			this.txtMinute.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMinute_KeyDown);
			this.txtMinute.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.mcDate_PreviewKeyDown);
			// 
			// NullableDateEditUI
			// 
			this.Controls.Add(this.txtMinute);
			this.Controls.Add(this.txtHour);
			this.Controls.Add(this.sbMinute);
			this.Controls.Add(this.sbHour);
			this.Controls.Add(this.labSeparator);
			this.Controls.Add(this.mcDate);
			this.Controls.Add(this.labTime);
			this.Controls.Add(this.chkDefault);
			this.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.Name = "NullableDateEditUI";
			this.Size = new System.Drawing.Size(263, 233);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.CheckBox chkDefault;
		private System.Windows.Forms.MonthCalendar mcDate;
		private System.Windows.Forms.Label labTime;
		private System.Windows.Forms.Label labSeparator;
		private System.Windows.Forms.VScrollBar sbHour;
		private System.Windows.Forms.VScrollBar sbMinute;
		private System.Windows.Forms.TextBox txtHour;
		private System.Windows.Forms.TextBox txtMinute;
	}
}
