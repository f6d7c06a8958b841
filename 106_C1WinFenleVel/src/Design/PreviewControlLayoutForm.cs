/*
 * Builds the drop-down that toggles the navigation panel, status bar, toolbars and text search
 * panel of a C1PrintPreviewControl. RefreshControlsValues copies the four properties into check
 * boxes. A shared CheckedChanged handler writes the matching property back with SetValue and then
 * calls FullRefresh. The reset link restores the defaults between component change notifications.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using C1.FenleVel.Localization;

namespace C1.Win.FenleVel.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal partial class PreviewControlLayoutForm : DropDownFormBase
	{
		public PreviewControlLayoutForm()
		{
			InitializeComponent();

			m_pbxImage.Image = FenleVelDesignerBase.s_imageItemVisibility;

			C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(PreviewControlLayoutForm));
		}

		protected override void RefreshControlsState()
		{
			// Enabled when any of the four properties differs from what the reset link writes, so
			// the text search panel counts as non-default when it is visible.
			m_lblResetToDefault.Enabled = !Control.NavigationPanelVisible
				|| !Control.StatusBarVisible
				|| Control.AvailablePreviewActions != FenleVelActionFlags.All
				|| Control.TextSearchPanelVisible;
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();

			m_chkNavigationVisible.Checked = Control.NavigationPanelVisible;
			m_chkStatusVisible.Checked = Control.StatusBarVisible;

			// Toolbars become three-state: no actions shows Unchecked, all actions shows Checked,
			// and any partial set shows Indeterminate.
			switch (Control.AvailablePreviewActions)
			{
				case FenleVelActionFlags.None :
					m_chkToolbarsVisible.CheckState = CheckState.Unchecked;
					break;
				case FenleVelActionFlags.All:
					m_chkToolbarsVisible.CheckState = CheckState.Checked;
					break;
				default:
					m_chkToolbarsVisible.CheckState = CheckState.Indeterminate;
					break;
			}

			m_chkToolbarsVisible.Checked = !(Control.AvailablePreviewActions == FenleVelActionFlags.None);

			m_chkTextSearchVisible.Checked = Control.TextSearchPanelVisible;
		}

		public C1PrintPreviewControl Control
		{
			get
			{
				return (C1PrintPreviewControl) base.Control;
			}
		}

		private void m_chkVisible_CheckedChanged(object sender, EventArgs e)
		{
			if (UpdateLocked)
				return;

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
				// Any state other than Unchecked writes All, so a partial action set is replaced
				// by the full set.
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

			// Refreshing after each write keeps the reset link's enabled state and the toolbar
			// check state in step with the control.
			FullRefresh();
		}

		private void m_lblResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (UpdateLocked)
				return;

			try
			{
				Designer.ComponentChangeService.OnComponentChanging(Control, null);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}

			Control.NavigationPanelVisible = true;
			Control.StatusBarVisible = true;
			Control.AvailablePreviewActions = FenleVelActionFlags.All;
			// The default keeps the text search panel hidden while the other three stay on.
			Control.TextSearchPanelVisible = false;

			Designer.ComponentChangeService.OnComponentChanged(Control, null, null, null);

			FullRefresh();
		}
	}
}
