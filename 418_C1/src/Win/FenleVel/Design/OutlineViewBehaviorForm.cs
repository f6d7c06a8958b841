/*
 * Provides a designer drop-down for the behavior settings of a FenleVelOutlineView. Each of five
 * check boxes is tied to one property by name through SetValue. RefreshControlsValues copies the
 * current values into the boxes, and RefreshControlsState enables the reset link only when some
 * value differs from the defaults that the reset handler writes. The reset handler brackets its
 * direct writes with OnComponentChanging and OnComponentChanged, then refreshes the whole form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SdDesign = System.Drawing.Design;

namespace C1.Win.FenleVel.Design
{
	[SmartAssembly.Attributes.DoNotObfuscateTypeAttribute]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)] 
internal partial class OutlineViewBehaviorForm : DropDownFormBase
	{
		public OutlineViewBehaviorForm()
		{
			InitializeComponent();

			m_pbxImage.Image = FenleVelDesignerBase.s_imagePreviewPaneBehavior;

			C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType());
		}

		public new FenleVelOutlineView Control { get { return (FenleVelOutlineView)base.Control; } }


		#region DropDownFormBase overrides

		protected override void RefreshControlsState()
		{
			// The link is enabled when at least one value differs from what the reset handler
			// writes: HideSelection true, HotTracking and FollowPreviewPage false, and Scrollable
			// and Enabled true. Keep this test and the reset handler in step. Enabled is read by
			// name through GetValue rather than from the control.
			this.m_lblResetToDefault.Enabled = (!(this.Control.HideSelection) || this.Control.HotTracking || this.Control.FollowPreviewPage || (this.Control.Scrollable == false || ((bool)this.GetValue("Enabled")) == false));
		}

		protected override void RefreshControlsValues()
		{			
			base.RefreshControlsValues();

			m_chkHideSelection.Checked = Control.HideSelection;
			m_chkHotTracking.Checked = Control.HotTracking;
			this.m_chkFollowPreviewPage.Checked = this.Control.FollowPreviewPage;
			this.m_chkScrollable.Checked = Control.Scrollable;
			this.m_chkEnabled.Checked = ((bool)this.GetValue("Enabled"));
		}

		#endregion

		private void m_lblResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (this.UpdateLocked) return;
			try
			{
				// OnComponentChanging must come before the writes. If it throws, the message is
				// shown and the method returns before any property is touched.
				this.Designer.ComponentChangeService.OnComponentChanging(this.Control, null);
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message);
				return;
			}
			
			this.Control.HideSelection = true;
			this.Control.HotTracking = false;
			this.Control.FollowPreviewPage = false;
			this.Control.Scrollable = true;
			// Enabled goes through SetValue by name, unlike the four properties above, which are
			// written directly on the control.
			this.SetValue("Enabled", true);
			
			this.Designer.ComponentChangeService.OnComponentChanged(this.Control, null, null, null);

			// The form is refreshed after the writes so the check boxes and the link state match
			// the reset values.
			this.FullRefresh();
		}


		/// <summary>
		/// Each check box handler passes a property name and the box's new state to SetValue, so
		/// these strings must match the control's property names.
		/// </summary>
		private void m_chkHideSelection_CheckedChanged(object sender, EventArgs e)
		{
			this.SetValue("HideSelection", m_chkHideSelection.Checked);
		}

		private void m_chkHotTracking_CheckedChanged(object sender, EventArgs e)
		{
			this.SetValue("HotTracking", m_chkHotTracking.Checked);
		}

		private void m_chkScrollable_CheckedChanged(object sender, EventArgs e)
		{
			this.SetValue("Scrollable", m_chkScrollable.Checked);
		}

		private void m_chkEnabled_CheckedChanged(object sender, EventArgs e)
		{
			this.SetValue("Enabled", m_chkEnabled.Checked);
		}

		private void m_chkFollowPreviewPage_CheckedChanged(object sender, EventArgs e)
		{
			this.SetValue("FollowPreviewPage", m_chkFollowPreviewPage.Checked);
		}

	}
}
