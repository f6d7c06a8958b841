namespace C1.Win.Ribbon.Design
{
	partial class TabGroupTextFloatieForm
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.txtItemToolTip = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.txtItemText = new System.Windows.Forms.TextBox();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(380, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.groupBox1);
			this.panelContent.Size = new System.Drawing.Size(380, 111);
			this.panelContent.TabIndex = 0;
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Visible = false;
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(362, 15);
			this.labFormCaption.TabIndex = 1;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.txtItemToolTip);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.txtItemText);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(355, 92);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			// 
			// txtItemToolTip
			// 
			this.txtItemToolTip.Location = new System.Drawing.Point(74, 56);
			this.txtItemToolTip.Name = "txtItemToolTip";
			this.txtItemToolTip.Size = new System.Drawing.Size(266, 21);
			this.txtItemToolTip.TabIndex = 5;
			this.txtItemToolTip.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtItem_KeyPress);
			this.txtItemToolTip.Validated += new System.EventHandler(this.txtItem_Validated);
			this.txtItemToolTip.TextChanged += new System.EventHandler(this.txtItemText_TextChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 59);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(45, 13);
			this.label2.TabIndex = 4;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 21);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(33, 13);
			this.label1.TabIndex = 0;
			// 
			// txtItemText
			// 
			this.txtItemText.Location = new System.Drawing.Point(74, 19);
			this.txtItemText.Name = "txtItemText";
			this.txtItemText.Size = new System.Drawing.Size(266, 21);
			this.txtItemText.TabIndex = 1;
			this.txtItemText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtItem_KeyPress);
			this.txtItemText.Validated += new System.EventHandler(this.txtItem_Validated);
			this.txtItemText.TextChanged += new System.EventHandler(this.txtItemText_TextChanged);
			// 
			// TabGroupTextFloatieForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(380, 130);
			this.Name = "TabGroupTextFloatieForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox txtItemText;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtItemToolTip;
		private System.Windows.Forms.Label label2;
	}
}
