using System;
using System.Windows.Forms;
using System.Drawing;
using C1.FenleVel.Localization;

namespace C1.Win.FenleVel.Design
{
	partial class PreviewControlLayoutForm : DropDownFormBase
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		protected System.Windows.Forms.CheckBox m_chkNavigationVisible;
		protected System.Windows.Forms.CheckBox m_chkStatusVisible;
		protected System.Windows.Forms.CheckBox m_chkToolbarsVisible;
		protected System.Windows.Forms.LinkLabel m_lblResetToDefault;
		private System.Windows.Forms.GroupBox m_grpPanelVisibility;
		protected System.Windows.Forms.CheckBox m_chkTextSearchVisible;
		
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
			this.m_chkNavigationVisible = new System.Windows.Forms.CheckBox();
			this.m_chkStatusVisible = new System.Windows.Forms.CheckBox();
			this.m_chkToolbarsVisible = new System.Windows.Forms.CheckBox();
			this.m_grpPanelVisibility = new System.Windows.Forms.GroupBox();
			this.m_chkTextSearchVisible = new System.Windows.Forms.CheckBox();
			this.m_lblResetToDefault = new System.Windows.Forms.LinkLabel();
			this.m_pnlCaption.SuspendLayout();
			this.m_pnlContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
			this.m_grpPanelVisibility.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pnlCaption
			// 
			this.m_pnlCaption.Size = new System.Drawing.Size(277, 23);
			// 
			// m_pnlContent
			// 
			this.m_pnlContent.Controls.Add(this.m_lblResetToDefault);
			this.m_pnlContent.Controls.Add(this.m_grpPanelVisibility);
			this.m_pnlContent.Size = new System.Drawing.Size(277, 139);
			// 
			// m_lblFormCaption
			// 
			this.m_lblFormCaption.Size = new System.Drawing.Size(237, 17);
			this.m_lblFormCaption.TabIndex = 0;
			this.m_lblFormCaption.Text = "Layout";
			// 
			// m_chkNavigationVisible
			// 
			this.m_chkNavigationVisible.AutoSize = true;
			this.m_chkNavigationVisible.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkNavigationVisible.Location = new System.Drawing.Point(6, 43);
			this.m_chkNavigationVisible.Name = "m_chkNavigationVisible";
			this.m_chkNavigationVisible.Size = new System.Drawing.Size(112, 18);
			this.m_chkNavigationVisible.TabIndex = 1;
			this.m_chkNavigationVisible.Text = "Navigation panel";
			this.m_chkNavigationVisible.UseVisualStyleBackColor = true;
			this.m_chkNavigationVisible.CheckedChanged += new System.EventHandler(this.m_chkVisible_CheckedChanged);
			// 
			// m_chkStatusVisible
			// 
			this.m_chkStatusVisible.AutoSize = true;
			this.m_chkStatusVisible.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkStatusVisible.Location = new System.Drawing.Point(6, 67);
			this.m_chkStatusVisible.Name = "m_chkStatusVisible";
			this.m_chkStatusVisible.Size = new System.Drawing.Size(80, 18);
			this.m_chkStatusVisible.TabIndex = 2;
			this.m_chkStatusVisible.Text = "Status bar";
			this.m_chkStatusVisible.UseVisualStyleBackColor = true;
			this.m_chkStatusVisible.CheckedChanged += new System.EventHandler(this.m_chkVisible_CheckedChanged);
			// 
			// m_chkToolbarsVisible
			// 
			this.m_chkToolbarsVisible.AutoSize = true;
			this.m_chkToolbarsVisible.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkToolbarsVisible.Location = new System.Drawing.Point(6, 19);
			this.m_chkToolbarsVisible.Name = "m_chkToolbarsVisible";
			this.m_chkToolbarsVisible.Size = new System.Drawing.Size(73, 18);
			this.m_chkToolbarsVisible.TabIndex = 0;
			this.m_chkToolbarsVisible.Text = "Toolbars";
			this.m_chkToolbarsVisible.UseVisualStyleBackColor = true;
			this.m_chkToolbarsVisible.CheckedChanged += new System.EventHandler(this.m_chkVisible_CheckedChanged);
			// 
			// m_grpPanelVisibility
			// 
			this.m_grpPanelVisibility.Controls.Add(this.m_chkTextSearchVisible);
			this.m_grpPanelVisibility.Controls.Add(this.m_chkStatusVisible);
			this.m_grpPanelVisibility.Controls.Add(this.m_chkNavigationVisible);
			this.m_grpPanelVisibility.Controls.Add(this.m_chkToolbarsVisible);
			this.m_grpPanelVisibility.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_grpPanelVisibility.Location = new System.Drawing.Point(12, 6);
			this.m_grpPanelVisibility.Name = "m_grpPanelVisibility";
            this.m_grpPanelVisibility.Size = new System.Drawing.Size(253, 111);
			this.m_grpPanelVisibility.TabIndex = 0;
			this.m_grpPanelVisibility.TabStop = false;
			this.m_grpPanelVisibility.Text = "Panel Visibility";
			// 
			// m_chkTextSearchVisible
			// 
			this.m_chkTextSearchVisible.AutoSize = true;
			this.m_chkTextSearchVisible.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkTextSearchVisible.Location = new System.Drawing.Point(6, 91);
			this.m_chkTextSearchVisible.Name = "m_chkTextSearchVisible";
			this.m_chkTextSearchVisible.Size = new System.Drawing.Size(117, 18);
			this.m_chkTextSearchVisible.TabIndex = 2;
			this.m_chkTextSearchVisible.Text = "Text search panel";
			this.m_chkTextSearchVisible.UseVisualStyleBackColor = true;			
			this.m_chkTextSearchVisible.CheckedChanged += new System.EventHandler(this.m_chkVisible_CheckedChanged);
			// 
			// m_lblResetToDefault
			// 
			this.m_lblResetToDefault.AutoSize = true;
			this.m_lblResetToDefault.Location = new System.Drawing.Point(12, 120);
			this.m_lblResetToDefault.Name = "m_lblResetToDefault";
			this.m_lblResetToDefault.Size = new System.Drawing.Size(131, 13);
			this.m_lblResetToDefault.TabIndex = 1;
			this.m_lblResetToDefault.TabStop = true;
			this.m_lblResetToDefault.Text = "Reset properties to default";
			this.m_lblResetToDefault.LinkClicked += new LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
			// 
			// PreviewControlLayoutForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(277, 162);
			this.Name = "PreviewControlLayoutForm";
			this.m_pnlCaption.ResumeLayout(false);
			this.m_pnlContent.ResumeLayout(false);
			this.m_pnlContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
			this.m_grpPanelVisibility.ResumeLayout(false);
			this.m_grpPanelVisibility.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
