namespace C1.Win.MisaVia.Design.Forms
{
	partial class CalendarSettingsForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Designer generated code.
		/// </summary>
		private void InitializeComponent()
		{
			this._udDimensions = new System.Windows.Forms.NumericUpDown();
			this._lblDimesions = new System.Windows.Forms.Label();
			this._cmbSchedule = new System.Windows.Forms.ComboBox();
			this.lblSchedule = new System.Windows.Forms.Label();
			this._chkWeekNumbers = new System.Windows.Forms.CheckBox();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._udDimensions)).BeginInit();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Margin = new System.Windows.Forms.Padding(5);
			this.panelCaption.Size = new System.Drawing.Size(351, 22);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this._chkWeekNumbers);
			this.panelContent.Controls.Add(this.lblSchedule);
			this.panelContent.Controls.Add(this._lblDimesions);
			this.panelContent.Controls.Add(this._udDimensions);
			this.panelContent.Controls.Add(this._cmbSchedule);
			this.panelContent.Margin = new System.Windows.Forms.Padding(5);
			this.panelContent.Size = new System.Drawing.Size(351, 181);
			this.panelContent.TabIndex = 0;
			this.panelContent.Controls.SetChildIndex(this._cmbSchedule, 0);
			this.panelContent.Controls.SetChildIndex(this._udDimensions, 0);
			this.panelContent.Controls.SetChildIndex(this._lblDimesions, 0);
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.lblSchedule, 0);
			this.panelContent.Controls.SetChildIndex(this._chkWeekNumbers, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Location = new System.Drawing.Point(9, 156);
			this.linkResetToDefault.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
			this.linkResetToDefault.TabIndex = 5;
			// 
			// labFormCaption
			// 
			this.labFormCaption.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.labFormCaption.Size = new System.Drawing.Size(329, 18);
			this.labFormCaption.TabIndex = 0;
			this.labFormCaption.Text = "Settings";
			// 
			// _udDimensions
			// 
			this._udDimensions.Location = new System.Drawing.Point(184, 16);
			this._udDimensions.Margin = new System.Windows.Forms.Padding(4);
			this._udDimensions.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
			this._udDimensions.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this._udDimensions.Name = "_udDimensions";
			this._udDimensions.Size = new System.Drawing.Size(74, 24);
			this._udDimensions.TabIndex = 1;
			this._udDimensions.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// _lblDimesions
			// 
			this._lblDimesions.AutoSize = true;
			this._lblDimesions.Location = new System.Drawing.Point(9, 18);
			this._lblDimesions.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this._lblDimesions.Name = "_lblDimesions";
			this._lblDimesions.Size = new System.Drawing.Size(137, 17);
			this._lblDimesions.TabIndex = 0;
			this._lblDimesions.Text = "Calendar &dimensions:";
			// 
			// _cmbSchedule
			// 
			this._cmbSchedule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbSchedule.FormattingEnabled = true;
			this._cmbSchedule.Location = new System.Drawing.Point(12, 118);
			this._cmbSchedule.Margin = new System.Windows.Forms.Padding(4);
			this._cmbSchedule.Name = "_cmbSchedule";
			this._cmbSchedule.Size = new System.Drawing.Size(323, 25);
			this._cmbSchedule.TabIndex = 4;
			// 
			// lblSchedule
			// 
			this.lblSchedule.AutoSize = true;
			this.lblSchedule.Location = new System.Drawing.Point(9, 97);
			this.lblSchedule.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblSchedule.Name = "lblSchedule";
			this.lblSchedule.Size = new System.Drawing.Size(132, 17);
			this.lblSchedule.TabIndex = 3;
			this.lblSchedule.Text = "&MisaVia control:";
			// 
			// _chkWeekNumbers
			// 
			this._chkWeekNumbers.AutoSize = true;
			this._chkWeekNumbers.Checked = true;
			this._chkWeekNumbers.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkWeekNumbers.Location = new System.Drawing.Point(12, 59);
			this._chkWeekNumbers.Margin = new System.Windows.Forms.Padding(4);
			this._chkWeekNumbers.Name = "_chkWeekNumbers";
			this._chkWeekNumbers.Size = new System.Drawing.Size(154, 21);
			this._chkWeekNumbers.TabIndex = 2;
			this._chkWeekNumbers.Text = "Show &week numbers";
			this._chkWeekNumbers.UseVisualStyleBackColor = true;
			// 
			// CalendarSettingsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(351, 203);
			this.Margin = new System.Windows.Forms.Padding(5);
			this.Name = "CalendarSettingsForm";
			this.Text = "CalendarSettingsForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._udDimensions)).EndInit();
			this.ResumeLayout(false);

		}

        private System.Windows.Forms.NumericUpDown _udDimensions;
        private System.Windows.Forms.Label _lblDimesions;
        private System.Windows.Forms.Label lblSchedule;
        private System.Windows.Forms.ComboBox _cmbSchedule;
        private System.Windows.Forms.CheckBox _chkWeekNumbers;
	}
}
