/*
 * A design-time drop-down form that edits the behavior flags of a FenleVelThumbnailView.
 * RefreshControlsValues copies the control's current flags into the checkboxes, and each checkbox
 * handler passes its new state to SetValue under the matching property name. RefreshControlsState
 * enables the reset link only when some flag differs from the value the reset writes. The reset
 * link brackets its writes with component-changing and component-changed notifications, then calls
 * FullRefresh.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.FenleVel.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	partial class ThumbnailViewBehaviorForm : DropDownFormBase
	{
		private IContainer components;

		public ThumbnailViewBehaviorForm()
		{
			InitializeComponent();
			m_pbxImage.Image = FenleVelDesignerBase.s_imagePreviewPaneBehavior;
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType());
		}

		public new FenleVelThumbnailView Control
		{
			get { return (FenleVelThumbnailView)base.Control; }
		}

		protected override void RefreshControlsState()
		{
			// The defaults are the values the reset handler writes: HideSelection, HotTracking and
			// HoverSelection false; MultiSelect, Scrollable, AutoArrange and Enabled true. With
			// only HotTracking set to true, the link is enabled.
			m_lblResetToDefault.Enabled = (Control.HideSelection ||
					   Control.HotTracking ||
					   ((ListView)Control).HoverSelection ||
					   !((ListView)Control).MultiSelect ||
					   !((ListView)Control).Scrollable ||
					   !Control.AutoArrange ||
					   !(bool)GetValue("Enabled"));
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();

			m_chkHideSelection.Checked = Control.HideSelection;
			m_chkHotTracking.Checked = Control.HotTracking;
			m_chkHoverSelection.Checked = ((ListView)Control).HoverSelection;
			m_chkMultiSelect.Checked = ((ListView)Control).MultiSelect;
			m_chkScrollable.Checked = ((ListView)Control).Scrollable;
			m_chkAutoArrange.Checked = Control.AutoArrange;
			// Enabled is read through GetValue by name and unboxed, so the stored value must be a
			// bool.
			m_chkEnabled.Checked = (bool)GetValue("Enabled");
		}

		private void m_lblResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Does nothing while UpdateLocked is set.
			if (UpdateLocked)
				return;

			try
			{
				// If the change service throws, its message is shown and no property is touched.
				Designer.ComponentChangeService.OnComponentChanging(Control, null);
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.Message);
				return;
			}

			Control.HideSelection = false;
			Control.HotTracking = false;
			((ListView)Control).HoverSelection = false;
			((ListView)Control).MultiSelect = true;
			((ListView)Control).Scrollable = true;
			Control.AutoArrange = true;
			SetValue("Enabled", true);

			// Sent once after all seven writes, so they are reported as a single change.
			Designer.ComponentChangeService.OnComponentChanged(Control, null, null, null);

			FullRefresh();
		}

		private void m_chkHideSelection_CheckedChanged(object sender, EventArgs e)
		{
			// Each string must match the property's name exactly.
			SetValue("HideSelection", m_chkHideSelection.Checked);
		}

		private void m_chkHotTracking_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("HotTracking", m_chkHotTracking.Checked);
		}

		private void m_chkScrollable_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("Scrollable", m_chkScrollable.Checked);
		}

		private void m_chkEnabled_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("Enabled", m_chkEnabled.Checked);
		}

		private void m_chkHoverSelection_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("HoverSelection", m_chkHoverSelection.Checked);
		}

		private void m_chkMultiSelect_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("MultiSelect", m_chkMultiSelect.Checked);
		}

		private void m_chkAutoArrange_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("AutoArrange", m_chkAutoArrange.Checked);
		}

		protected override void Dispose(bool disposing)
		{
			// components is disposed only on an explicit dispose and only when it was created.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
