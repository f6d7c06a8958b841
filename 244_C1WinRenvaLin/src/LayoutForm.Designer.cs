using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.RenvaLin
{
	partial class LayoutForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.CheckBox cbBarHeightAdaptive;
		private System.Windows.Forms.Label lblBarHeight;
		private System.Windows.Forms.NumericUpDown numBarHeight;
		private System.Windows.Forms.CheckBox cbShowStartFinish;
		private System.Windows.Forms.CheckBox cbShowNonworkingTime;
		private System.Windows.Forms.CheckBox cbShowToday;
		private System.Windows.Forms.CheckBox cbShowLinks;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.cbBarHeightAdaptive = new System.Windows.Forms.CheckBox();
            this.lblBarHeight = new System.Windows.Forms.Label();
            this.numBarHeight = new System.Windows.Forms.NumericUpDown();
            this.cbShowStartFinish = new System.Windows.Forms.CheckBox();
            this.cbShowNonworkingTime = new System.Windows.Forms.CheckBox();
            this.cbShowToday = new System.Windows.Forms.CheckBox();
            this.cbShowLinks = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numBarHeight)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(226, 152);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(145, 152);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cbBarHeightAdaptive
            // 
            this.cbBarHeightAdaptive.AutoSize = true;
            this.cbBarHeightAdaptive.Location = new System.Drawing.Point(148, 109);
            this.cbBarHeightAdaptive.Name = "cbBarHeightAdaptive";
            this.cbBarHeightAdaptive.Size = new System.Drawing.Size(118, 17);
            this.cbBarHeightAdaptive.TabIndex = 9;
            this.cbBarHeightAdaptive.Text = "Adaptive bar height";
            this.cbBarHeightAdaptive.UseVisualStyleBackColor = true;
            this.cbBarHeightAdaptive.CheckedChanged += new System.EventHandler(this.cbBarHeightAdaptive_CheckedChanged);
            // 
            // lblBarHeight
            // 
            this.lblBarHeight.AutoSize = true;
            this.lblBarHeight.Location = new System.Drawing.Point(9, 110);
            this.lblBarHeight.Name = "lblBarHeight";
            this.lblBarHeight.Size = new System.Drawing.Size(58, 13);
            this.lblBarHeight.TabIndex = 10;
            this.lblBarHeight.Text = "Bar height:";
            // 
            // numBarHeight
            // 
            this.numBarHeight.Location = new System.Drawing.Point(83, 108);
            this.numBarHeight.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numBarHeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numBarHeight.Name = "numBarHeight";
            this.numBarHeight.Size = new System.Drawing.Size(52, 20);
            this.numBarHeight.TabIndex = 7;
            this.numBarHeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cbShowStartFinish
            // 
            this.cbShowStartFinish.AutoSize = true;
            this.cbShowStartFinish.Location = new System.Drawing.Point(12, 12);
            this.cbShowStartFinish.Name = "cbShowStartFinish";
            this.cbShowStartFinish.Size = new System.Drawing.Size(202, 17);
            this.cbShowStartFinish.TabIndex = 1;
            this.cbShowStartFinish.Text = "Highlight project start and finish dates";
            this.cbShowStartFinish.UseVisualStyleBackColor = true;
            // 
            // cbShowNonworkingTime
            // 
            this.cbShowNonworkingTime.AutoSize = true;
            this.cbShowNonworkingTime.Location = new System.Drawing.Point(12, 58);
            this.cbShowNonworkingTime.Name = "cbShowNonworkingTime";
            this.cbShowNonworkingTime.Size = new System.Drawing.Size(150, 17);
            this.cbShowNonworkingTime.TabIndex = 5;
            this.cbShowNonworkingTime.Text = "Highlight non-working time";
            this.cbShowNonworkingTime.UseVisualStyleBackColor = true;
            // 
            // cbShowToday
            // 
            this.cbShowToday.AutoSize = true;
            this.cbShowToday.Location = new System.Drawing.Point(12, 35);
            this.cbShowToday.Name = "cbShowToday";
            this.cbShowToday.Size = new System.Drawing.Size(127, 17);
            this.cbShowToday.TabIndex = 3;
            this.cbShowToday.Text = "Highlight today\'s date";
            this.cbShowToday.UseVisualStyleBackColor = true;
            // 
            // cbShowLinks
            // 
            this.cbShowLinks.AutoSize = true;
            this.cbShowLinks.Location = new System.Drawing.Point(12, 81);
            this.cbShowLinks.Name = "cbShowLinks";
            this.cbShowLinks.Size = new System.Drawing.Size(96, 17);
            this.cbShowLinks.TabIndex = 6;
            this.cbShowLinks.Text = "Show link lines";
            this.cbShowLinks.UseVisualStyleBackColor = true;
            // 
            // LayoutForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(313, 189);
            this.Controls.Add(this.cbShowLinks);
            this.Controls.Add(this.cbShowToday);
            this.Controls.Add(this.cbShowNonworkingTime);
            this.Controls.Add(this.cbShowStartFinish);
            this.Controls.Add(this.cbBarHeightAdaptive);
            this.Controls.Add(this.lblBarHeight);
            this.Controls.Add(this.numBarHeight);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LayoutForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Layout";
            ((System.ComponentModel.ISupportInitialize)(this.numBarHeight)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		
	}
}
