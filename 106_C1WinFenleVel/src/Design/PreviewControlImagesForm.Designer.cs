using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.FenleVel.Design
{
	partial class PreviewControlImagesForm : C1.Win.FenleVel.Design.DropDownFormBase
	{
		private static FenleVelActionEnum[] s_showImages = new FenleVelActionEnum[]
		{
			FenleVelActionEnum.FileOpen,
			FenleVelActionEnum.FileSave,
			FenleVelActionEnum.PageSetup,
			FenleVelActionEnum.Print,
			FenleVelActionEnum.PageSingle,
			FenleVelActionEnum.PageContinuous
		};

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		protected System.Windows.Forms.LinkLabel m_lblResetToDefault;
		private System.Windows.Forms.GroupBox m_grpImageSets;
		private System.Windows.Forms.PictureBox m_pboxIm6;
		private System.Windows.Forms.PictureBox m_pboxIm5;
		private System.Windows.Forms.PictureBox m_pboxIm4;
		private System.Windows.Forms.PictureBox m_pboxIm3;
		private System.Windows.Forms.PictureBox m_pboxIm1;
		private System.Windows.Forms.PictureBox m_pboxIm2;
		private System.Windows.Forms.RadioButton m_rbtnSetName;
		private System.Windows.Forms.Panel m_pnlOneSet;
		private System.Windows.Forms.Label m_lblMore;
		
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

		#region Designer generated code - hand edited!

		/// <summary>
		/// Required method for Designer support - do not modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_grpImageSets = new System.Windows.Forms.GroupBox();
			this.m_pnlOneSet = new System.Windows.Forms.Panel();
			this.m_lblMore = new System.Windows.Forms.Label();
			this.m_pboxIm5 = new System.Windows.Forms.PictureBox();
			this.m_rbtnSetName = new System.Windows.Forms.RadioButton();
			this.m_pboxIm6 = new System.Windows.Forms.PictureBox();
			this.m_pboxIm3 = new System.Windows.Forms.PictureBox();
			this.m_pboxIm4 = new System.Windows.Forms.PictureBox();
			this.m_lblResetToDefault = new System.Windows.Forms.LinkLabel();
			this.m_pboxIm2 = new System.Windows.Forms.PictureBox();
			this.m_pboxIm1 = new System.Windows.Forms.PictureBox();
			this.m_pnlCaption.SuspendLayout();
			this.m_pnlContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
			this.m_grpImageSets.SuspendLayout();
			this.m_pnlOneSet.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm1)).BeginInit();
			this.SuspendLayout();
			// 
			// m_pnlCaption
			// 
			this.m_pnlCaption.Size = new System.Drawing.Size(277, 23);
			// 
			// m_pnlContent
			// 
			this.m_pnlContent.Controls.Add(this.m_lblResetToDefault);
			this.m_pnlContent.Controls.Add(this.m_grpImageSets);
			this.m_pnlContent.Size = new System.Drawing.Size(277, 78);
			// 
			// m_lblFormCaption
			// 
			this.m_lblFormCaption.Size = new System.Drawing.Size(237, 17);
			this.m_lblFormCaption.TabIndex = 0;
			this.m_lblFormCaption.Text = "Toolbar Images";
			// 
			// m_grpImageSets
			// 
			this.m_grpImageSets.Controls.Add(this.m_pnlOneSet);
			this.m_grpImageSets.FlatStyle = FlatStyle.System;
			this.m_grpImageSets.Location = new System.Drawing.Point(12, 6);
			this.m_grpImageSets.Name = "m_grpImageSets";
            this.m_grpImageSets.Size = new System.Drawing.Size(253, 50);
			this.m_grpImageSets.TabIndex = 0;
			this.m_grpImageSets.TabStop = false;
			this.m_grpImageSets.Text = "Presets";
			// 
			// m_pnlOneSet
			// 
			this.m_pnlOneSet.Controls.Add(this.m_lblMore);
			this.m_pnlOneSet.Controls.Add(this.m_rbtnSetName);
			this.m_pnlOneSet.Controls.Add(this.m_pboxIm1);
			this.m_pnlOneSet.Controls.Add(this.m_pboxIm2);
			this.m_pnlOneSet.Controls.Add(this.m_pboxIm3);
			this.m_pnlOneSet.Controls.Add(this.m_pboxIm4);
			this.m_pnlOneSet.Controls.Add(this.m_pboxIm5);
			this.m_pnlOneSet.Controls.Add(this.m_pboxIm6);
			this.m_pnlOneSet.Location = new System.Drawing.Point(6, 19);
			this.m_pnlOneSet.Name = "m_pnlOneSet";
			this.m_pnlOneSet.Size = new System.Drawing.Size(241, 24);
			this.m_pnlOneSet.TabIndex = 0;
			// 
			// m_lblMore
			// 
			this.m_lblMore.AutoSize = true;
			this.m_lblMore.Location = new System.Drawing.Point(220, 5);
			this.m_lblMore.Name = "m_lblMore";
			this.m_lblMore.Size = new System.Drawing.Size(16, 13);
			this.m_lblMore.TabIndex = 1;
			this.m_lblMore.Text = "...";
			// 
			// m_pboxIm5
			// 
			this.m_pboxIm5.Location = new System.Drawing.Point(176, 4);
			this.m_pboxIm5.Name = "m_pboxIm5";
			this.m_pboxIm5.Size = new System.Drawing.Size(16, 16);
			this.m_pboxIm5.TabIndex = 1;
			this.m_pboxIm5.TabStop = false;
			// 
			// m_rbtnSetName
			// 
			this.m_rbtnSetName.AutoSize = true;
			this.m_rbtnSetName.Location = new System.Drawing.Point(3, 3);
			this.m_rbtnSetName.Name = "m_rbtnSetName";
			this.m_rbtnSetName.Size = new System.Drawing.Size(85, 17);
			this.m_rbtnSetName.TabIndex = 0;
			this.m_rbtnSetName.TabStop = true;
			this.m_rbtnSetName.Text = "radioButton1";
			this.m_rbtnSetName.UseVisualStyleBackColor = true;
			// 
			// m_pboxIm6
			// 
			this.m_pboxIm6.Location = new System.Drawing.Point(198, 4);
			this.m_pboxIm6.Name = "m_pboxIm6";
			this.m_pboxIm6.Size = new System.Drawing.Size(16, 16);
			this.m_pboxIm6.TabIndex = 1;
			this.m_pboxIm6.TabStop = false;
			// 
			// m_pboxIm3
			// 
			this.m_pboxIm3.Location = new System.Drawing.Point(132, 4);
			this.m_pboxIm3.Name = "m_pboxIm3";
			this.m_pboxIm3.Size = new System.Drawing.Size(16, 16);
			this.m_pboxIm3.TabIndex = 1;
			this.m_pboxIm3.TabStop = false;
			// 
			// m_pboxIm4
			// 
			this.m_pboxIm4.Location = new System.Drawing.Point(154, 4);
			this.m_pboxIm4.Name = "m_pboxIm4";
			this.m_pboxIm4.Size = new System.Drawing.Size(16, 16);
			this.m_pboxIm4.TabIndex = 1;
			this.m_pboxIm4.TabStop = false;
			// 
			// m_lblResetToDefault
			// 
			this.m_lblResetToDefault.AutoSize = true;
			this.m_lblResetToDefault.Location = new System.Drawing.Point(12, 59);
			this.m_lblResetToDefault.Name = "m_lblResetToDefault";
			this.m_lblResetToDefault.Size = new System.Drawing.Size(131, 13);
			this.m_lblResetToDefault.TabIndex = 1;
			this.m_lblResetToDefault.TabStop = true;
			this.m_lblResetToDefault.Text = "Reset properties to default";
			this.m_lblResetToDefault.LinkClicked += new LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
			// 
			// m_pboxIm2
			// 
			this.m_pboxIm2.Location = new System.Drawing.Point(110, 4);
			this.m_pboxIm2.Name = "m_pboxIm2";
			this.m_pboxIm2.Size = new System.Drawing.Size(16, 16);
			this.m_pboxIm2.TabIndex = 1;
			this.m_pboxIm2.TabStop = false;
			// 
			// m_pboxIm1
			// 
			this.m_pboxIm1.Location = new System.Drawing.Point(88, 4);
			this.m_pboxIm1.Name = "m_pboxIm1";
			this.m_pboxIm1.Size = new System.Drawing.Size(16, 16);
			this.m_pboxIm1.TabIndex = 1;
			this.m_pboxIm1.TabStop = false;
			// 
			// PreviewControlImagesForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(277, 101);
			this.Name = "PreviewControlImagesForm";
			this.m_pnlCaption.ResumeLayout(false);
			this.m_pnlContent.ResumeLayout(false);
			this.m_pnlContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
			this.m_grpImageSets.ResumeLayout(false);
			this.m_pnlOneSet.ResumeLayout(false);
			this.m_pnlOneSet.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private List<RadioButton> _rbuttons = new List<RadioButton>();
	}
}
