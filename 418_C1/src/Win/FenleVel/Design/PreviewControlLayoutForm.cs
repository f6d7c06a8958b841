/*
 * Drop-down designer panel that shows and toggles the visibility of a print preview control's
 * navigation panel, status bar, toolbars and text search panel. RefreshControlsValues copies the
 * control's properties into the check boxes. A single CheckedChanged handler writes a box's new
 * state back through SetValue and then calls FullRefresh. The toolbar box has three states: no
 * actions, all actions, or any other set shown as indeterminate. A reset link restores four
 * defaults inside one change notification pair.
 */
#region Using

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SmartAssembly.Attributes;
using System.Reflection;

#endregion

namespace C1.Win.FenleVel.Design
{
	#region PreviewControlLayoutForm

	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class PreviewControlLayoutForm : DropDownFormBase
	{
		#region ** fields

		private IContainer components;
		protected CheckBox m_chkNavigationVisible;
		protected CheckBox m_chkStatusVisible;
		protected CheckBox m_chkToolbarsVisible;
		protected LinkLabel m_lblResetToDefault;
		private GroupBox m_grpPanelVisibility;
		protected CheckBox m_chkTextSearchVisible;

		#endregion

		#region ** constructor

		public PreviewControlLayoutForm()
		{
			InitializeComponent();
			m_pbxImage.Image = FenleVelDesignerBase.s_imageItemVisibility;
			// Runs after InitializeComponent, so the child controls exist when they are localized.
			C1.FenleVel.Localization.StringsManager.LocalizeControl(
				typeof(DesignStrings), this, typeof(PreviewControlLayoutForm));
		}

		#endregion

		#region ** object model

		protected override void RefreshControlsState()
		{
			// Enabled when any property differs from the values the reset link writes: navigation
			// true, status true, actions All, text search false.
			m_lblResetToDefault.Enabled =
				!Control.NavigationPanelVisible ||
				!Control.StatusBarVisible ||
				Control.AvailablePreviewActions != FenleVelActionFlags.All ||
				Control.TextSearchPanelVisible;
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();

			// controls
			m_chkNavigationVisible.Checked = Control.NavigationPanelVisible;
			m_chkStatusVisible.Checked = Control.StatusBarVisible;
			// A partial flag set, neither None nor All, shows as Indeterminate, meaning only some
			// preview actions are available.
			switch (Control.AvailablePreviewActions)
			{
				case FenleVelActionFlags.None:
					m_chkToolbarsVisible.CheckState = CheckState.Unchecked;
					break;

				case FenleVelActionFlags.All:
					m_chkToolbarsVisible.CheckState = CheckState.Checked;
					break;

				default:
					m_chkToolbarsVisible.CheckState = CheckState.Indeterminate;
					break;
			}
			m_chkToolbarsVisible.Checked =
				(Control.AvailablePreviewActions != FenleVelActionFlags.None);
			m_chkTextSearchVisible.Checked = Control.TextSearchPanelVisible;
		}

		#endregion

		#region ** access to consumer control

		public new C1PrintPreviewControl Control
		{
			get { return (C1PrintPreviewControl)base.Control; }
		}

		#endregion

		#region ** events handlers

		private void m_chkVisible_CheckedChanged(object sender, EventArgs e)
		{
			// The Checked assignments in RefreshControlsValues also raise this event, so this
			// check keeps such refreshes from writing values back while UpdateLocked is set.
			if (UpdateLocked) return;
			if (sender == m_chkNavigationVisible)
			{
				SetValue("NavigationPanelVisible", m_chkNavigationVisible.Checked);
			}
			else if (sender == m_chkStatusVisible)
			{
				SetValue("StatusBarVisible", m_chkStatusVisible.Checked);
			}
			else if (sender == m_chkToolbarsVisible)
			{
				// Both Checked and Indeterminate map to All, so clicking the box while only some
				// actions are enabled turns them all on.
				if (m_chkToolbarsVisible.CheckState == CheckState.Unchecked)
				{
					SetValue("AvailablePreviewActions", FenleVelActionFlags.None);
				}
				else
				{
					SetValue("AvailablePreviewActions", FenleVelActionFlags.All);
				}
			}
			else if (sender == m_chkTextSearchVisible)
			{
				SetValue("TextSearchPanelVisible", m_chkTextSearchVisible.Checked);
			}
			FullRefresh();
		}

		private void m_lblResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// sanity
			if (UpdateLocked) return;

			// lock value
			try
			{
				// Announces the change before the properties are set directly, so all four
				// assignments fall under one Changing/Changed pair. If this throws, the error is
				// shown and nothing is modified.
				Designer.ComponentChangeService.OnComponentChanging(Control, null);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}

			// change values
			Control.NavigationPanelVisible = true;
			Control.StatusBarVisible = true;
			Control.AvailablePreviewActions = FenleVelActionFlags.All;
			// Text search is turned off, unlike the other three, matching the condition in
			// RefreshControlsState.
			Control.TextSearchPanelVisible = false;

			// refresh
			Designer.ComponentChangeService.OnComponentChanged(Control, null, null, null);
			FullRefresh();
		}
		#endregion

		#region ** designer generated code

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
			this.m_lblResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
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

	#endregion
}
