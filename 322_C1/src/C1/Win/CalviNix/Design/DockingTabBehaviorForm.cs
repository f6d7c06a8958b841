/*
 * Edits a docking tab's behavior flags at design time through a floating form of checkboxes and
 * one numeric box. RefreshControlsValues copies the current property values into the controls, and
 * each control's change handler writes its new value back through SetValue. AutoHiding and
 * SelectedIndex are read, written and reset against the designer host stored by InitFloatieForm,
 * not the element, and their writes are wrapped in component-change notifications.
 * RefreshControlsState reports whether any shown property differs from its default, and
 * ResetValuesToDefault restores every shown property inside one changing/changed pair.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Localization;

#pragma warning disable 1587

namespace C1.Win.CalviNix.Design
{
    /// <summary>
    /// Floatie form used to change the behavior properties of a docking tab.
    /// </summary>
	internal class DockingTabBehaviorForm : C1.Win.CalviNix.Design.BaseFloatieForm
	{
		#region Private Members
		/// <summary>
		/// Target for the AutoHiding and SelectedIndex reads, writes and resets; stays null until
		/// InitFloatieForm assigns it.
		/// </summary>
		private C1.Win.CalviNix.Design.C1DockingTabDesigner _dtDesigner;

		#endregion
		#region Invisible Code.

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Builds the controls with no component and, unlike the other constructor, does not
		/// localize them.
		/// </summary>
		public DockingTabBehaviorForm()
			: base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The component goes to the base form; localization runs after InitializeComponent so that
		/// the controls it updates already exist.
		/// </summary>
		public DockingTabBehaviorForm(object component)
			: base(component)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// localize the control with the current UI culture
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.CalviNix.Localization.DesignStrings), this, typeof(DockingTabBehaviorForm));
		}

		/// <summary>
		/// The host is kept as a C1DockingTabDesigner for the AutoHiding and SelectedIndex calls.
		/// The "as" cast leaves it null when the host is some other IBarDesignerHost.
		/// </summary>
		public override void InitFloatieForm(global::IBarDesignerHost floatieService)
		{
			_dtDesigner = floatieService as C1.Win.CalviNix.Design.C1DockingTabDesigner;
			base.InitFloatieForm(floatieService);
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components container is disposed only on explicit disposal; the base Dispose
			// runs in both cases.
			if (disposing)
			{
				if(components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private System.Windows.Forms.GroupBox grpBehavior;
		private System.Windows.Forms.CheckBox chkShowSingleTab;
		private System.Windows.Forms.CheckBox chkShowTooltips;
		private System.Windows.Forms.CheckBox chkCanMoveTabs;
		private System.Windows.Forms.CheckBox chkCanCloseTabs;
		private System.Windows.Forms.CheckBox chkShowCaption;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkAutoHiding;
		private System.Windows.Forms.CheckBox chkAnimate;
		private System.Windows.Forms.CheckBox chkHotTrack;
		private System.Windows.Forms.CheckBox chkCanAutoHide;
		private System.Windows.Forms.CheckBox chkAcceptsCtrlTab;
		private System.Windows.Forms.CheckBox chkTabsCanFocus;
		private System.Windows.Forms.CheckBox chkShowTabList;
		private System.Windows.Forms.NumericUpDown nudSelectedIndex;
		private System.Windows.Forms.CheckBox chkSelectedTabBold;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox chkKeepClosedPages;

		/// <summary>
		/// Lays out four group boxes inside the inherited panelContent and hooks each checkbox and
		/// the numeric box to its change handler. No Maximum is set for nudSelectedIndex here;
		/// RefreshControlsValues sets it from the tab count.
		/// </summary>
		private void InitializeComponent()
		{
            this.grpBehavior = new System.Windows.Forms.GroupBox();
            this.chkKeepClosedPages = new System.Windows.Forms.CheckBox();
            this.chkShowTabList = new System.Windows.Forms.CheckBox();
            this.chkShowCaption = new System.Windows.Forms.CheckBox();
            this.chkShowSingleTab = new System.Windows.Forms.CheckBox();
            this.chkShowTooltips = new System.Windows.Forms.CheckBox();
            this.nudSelectedIndex = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.chkAcceptsCtrlTab = new System.Windows.Forms.CheckBox();
            this.chkTabsCanFocus = new System.Windows.Forms.CheckBox();
            this.chkCanAutoHide = new System.Windows.Forms.CheckBox();
            this.chkHotTrack = new System.Windows.Forms.CheckBox();
            this.chkAnimate = new System.Windows.Forms.CheckBox();
            this.chkCanCloseTabs = new System.Windows.Forms.CheckBox();
            this.chkAutoHiding = new System.Windows.Forms.CheckBox();
            this.chkCanMoveTabs = new System.Windows.Forms.CheckBox();
            this.chkSelectedTabBold = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.panelCaption.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.grpBehavior.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSelectedIndex)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCaption
            // 
            this.panelCaption.Size = new System.Drawing.Size(478, 19);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.groupBox3);
            this.panelContent.Controls.Add(this.groupBox2);
            this.panelContent.Controls.Add(this.groupBox1);
            this.panelContent.Controls.Add(this.grpBehavior);
            this.panelContent.Size = new System.Drawing.Size(478, 255);
            this.panelContent.TabIndex = 0;
            this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
            this.panelContent.Controls.SetChildIndex(this.grpBehavior, 0);
            this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
            this.panelContent.Controls.SetChildIndex(this.groupBox2, 0);
            this.panelContent.Controls.SetChildIndex(this.groupBox3, 0);
            // 
            // linkResetToDefault
            // 
            this.linkResetToDefault.Location = new System.Drawing.Point(9, 233);
            this.linkResetToDefault.TabIndex = 0;
            this.toolTip1.SetToolTip(this.linkResetToDefault, "Reset all properties shown in this window to their default values");
            // 
            // labFormCaption
            // 
            this.labFormCaption.Size = new System.Drawing.Size(460, 15);
            this.labFormCaption.TabIndex = 0;
            this.labFormCaption.Text = "Behavior";
            // 
            // grpBehavior
            // 
            this.grpBehavior.Controls.Add(this.chkKeepClosedPages);
            this.grpBehavior.Controls.Add(this.chkShowTabList);
            this.grpBehavior.Controls.Add(this.chkShowCaption);
            this.grpBehavior.Controls.Add(this.chkShowSingleTab);
            this.grpBehavior.Controls.Add(this.chkShowTooltips);
            this.grpBehavior.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpBehavior.Location = new System.Drawing.Point(242, 101);
            this.grpBehavior.Name = "grpBehavior";
            this.grpBehavior.Size = new System.Drawing.Size(224, 142);
            this.grpBehavior.TabIndex = 4;
            this.grpBehavior.TabStop = false;
            this.grpBehavior.Text = "Miscellaneous";
            // 
            // chkKeepClosedPages
            // 
            this.chkKeepClosedPages.AutoSize = true;
            this.chkKeepClosedPages.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkKeepClosedPages.Location = new System.Drawing.Point(6, 114);
            this.chkKeepClosedPages.Name = "m_chkKeepClosedPages";
            this.chkKeepClosedPages.Size = new System.Drawing.Size(113, 18);
            this.chkKeepClosedPages.TabIndex = 5;
            this.chkKeepClosedPages.Text = "Keep closed tabs";
            this.chkKeepClosedPages.UseVisualStyleBackColor = true;
            this.chkKeepClosedPages.CheckedChanged += new System.EventHandler(this.m_chkKeepClosedPages_CheckedChanged);
            // 
            // chkShowTabList
            // 
            this.chkShowTabList.AutoSize = true;
            this.chkShowTabList.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkShowTabList.Location = new System.Drawing.Point(6, 43);
            this.chkShowTabList.Name = "m_chkShowTabList";
            this.chkShowTabList.Size = new System.Drawing.Size(111, 18);
            this.chkShowTabList.TabIndex = 1;
            this.chkShowTabList.Text = "Show tabs menu";
            this.chkShowTabList.UseVisualStyleBackColor = true;
            this.chkShowTabList.CheckedChanged += new System.EventHandler(this.m_chkShowTabList_CheckedChanged);
            // 
            // chkShowCaption
            // 
            this.chkShowCaption.AutoSize = true;
            this.chkShowCaption.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkShowCaption.Location = new System.Drawing.Point(6, 20);
            this.chkShowCaption.Name = "m_chkShowCaption";
            this.chkShowCaption.Size = new System.Drawing.Size(134, 18);
            this.chkShowCaption.TabIndex = 0;
            this.chkShowCaption.Text = "Show caption in page";
            this.chkShowCaption.UseVisualStyleBackColor = true;
            this.chkShowCaption.CheckedChanged += new System.EventHandler(this.m_chkShowCaption_CheckedChanged);
            // 
            // chkShowSingleTab
            // 
            this.chkShowSingleTab.AutoSize = true;
            this.chkShowSingleTab.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkShowSingleTab.Location = new System.Drawing.Point(6, 66);
            this.chkShowSingleTab.Name = "m_chkShowSingleTab";
            this.chkShowSingleTab.Size = new System.Drawing.Size(107, 18);
            this.chkShowSingleTab.TabIndex = 2;
            this.chkShowSingleTab.Text = "Show single tab";
            this.chkShowSingleTab.UseVisualStyleBackColor = true;
            this.chkShowSingleTab.CheckedChanged += new System.EventHandler(this.m_chkShowSingleTab_CheckedChanged);
            // 
            // chkShowTooltips
            // 
            this.chkShowTooltips.AutoSize = true;
            this.chkShowTooltips.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkShowTooltips.Location = new System.Drawing.Point(6, 90);
            this.chkShowTooltips.Name = "m_chkShowTooltips";
            this.chkShowTooltips.Size = new System.Drawing.Size(96, 18);
            this.chkShowTooltips.TabIndex = 3;
            this.chkShowTooltips.Text = "Show tooltips";
            this.chkShowTooltips.UseVisualStyleBackColor = true;
            this.chkShowTooltips.CheckedChanged += new System.EventHandler(this.m_chkShowTooltips_CheckedChanged);
            // 
            // nudSelectedIndex
            // 
            this.nudSelectedIndex.Location = new System.Drawing.Point(158, 90);
            this.nudSelectedIndex.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.nudSelectedIndex.Name = "m_nudSelectedIndex";
            this.nudSelectedIndex.Size = new System.Drawing.Size(60, 21);
            this.nudSelectedIndex.TabIndex = 4;
            this.nudSelectedIndex.ValueChanged += new System.EventHandler(this.m_nudSelectedIndex_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 92);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Selected tab index:";
            // 
            // chkAcceptsCtrlTab
            // 
            this.chkAcceptsCtrlTab.AutoSize = true;
            this.chkAcceptsCtrlTab.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkAcceptsCtrlTab.Location = new System.Drawing.Point(6, 66);
            this.chkAcceptsCtrlTab.Name = "m_chkAcceptsCtrlTab";
            this.chkAcceptsCtrlTab.Size = new System.Drawing.Size(174, 18);
            this.chkAcceptsCtrlTab.TabIndex = 2;
            this.chkAcceptsCtrlTab.Text = "Ctrl-Tab moves between tabs";
            this.chkAcceptsCtrlTab.UseVisualStyleBackColor = true;
            this.chkAcceptsCtrlTab.CheckedChanged += new System.EventHandler(this.m_chkAcceptsCtrlTab_CheckedChanged);
            // 
            // chkTabsCanFocus
            // 
            this.chkTabsCanFocus.AutoSize = true;
            this.chkTabsCanFocus.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkTabsCanFocus.Location = new System.Drawing.Point(6, 20);
            this.chkTabsCanFocus.Name = "m_chkTabsCanFocus";
            this.chkTabsCanFocus.Size = new System.Drawing.Size(104, 18);
            this.chkTabsCanFocus.TabIndex = 0;
            this.chkTabsCanFocus.Text = "Tabs can focus";
            this.chkTabsCanFocus.UseVisualStyleBackColor = true;
            this.chkTabsCanFocus.CheckedChanged += new System.EventHandler(this.m_chkTabsCanFocus_CheckedChanged);
            // 
            // chkCanAutoHide
            // 
            this.chkCanAutoHide.AutoSize = true;
            this.chkCanAutoHide.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkCanAutoHide.Location = new System.Drawing.Point(6, 20);
            this.chkCanAutoHide.Name = "m_chkCanAutoHide";
            this.chkCanAutoHide.Size = new System.Drawing.Size(151, 18);
            this.chkCanAutoHide.TabIndex = 0;
            this.chkCanAutoHide.Text = "Tab pages can auto-hide";
            this.chkCanAutoHide.UseVisualStyleBackColor = true;
            this.chkCanAutoHide.CheckedChanged += new System.EventHandler(this.m_chkCanAutoHide_CheckedChanged);
            // 
            // chkHotTrack
            // 
            this.chkHotTrack.AutoSize = true;
            this.chkHotTrack.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkHotTrack.Location = new System.Drawing.Point(6, 43);
            this.chkHotTrack.Name = "m_chkHotTrack";
            this.chkHotTrack.Size = new System.Drawing.Size(160, 18);
            this.chkHotTrack.TabIndex = 1;
            this.chkHotTrack.Text = "Hot track tab under mouse";
            this.chkHotTrack.UseVisualStyleBackColor = true;
            this.chkHotTrack.CheckedChanged += new System.EventHandler(this.m_chkHotTrack_CheckedChanged);
            // 
            // chkAnimate
            // 
            this.chkAnimate.AutoSize = true;
            this.chkAnimate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkAnimate.Location = new System.Drawing.Point(6, 66);
            this.chkAnimate.Name = "m_chkAnimate";
            this.chkAnimate.Size = new System.Drawing.Size(134, 18);
            this.chkAnimate.TabIndex = 2;
            this.chkAnimate.Text = "Animate hiding pages";
            this.chkAnimate.UseVisualStyleBackColor = true;
            this.chkAnimate.CheckedChanged += new System.EventHandler(this.m_chkAnimate_CheckedChanged);
            // 
            // chkCanCloseTabs
            // 
            this.chkCanCloseTabs.AutoSize = true;
            this.chkCanCloseTabs.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkCanCloseTabs.Location = new System.Drawing.Point(6, 43);
            this.chkCanCloseTabs.Name = "m_chkCanCloseTabs";
            this.chkCanCloseTabs.Size = new System.Drawing.Size(125, 18);
            this.chkCanCloseTabs.TabIndex = 1;
            this.chkCanCloseTabs.Text = "User can close tabs";
            this.chkCanCloseTabs.UseVisualStyleBackColor = true;
            this.chkCanCloseTabs.CheckedChanged += new System.EventHandler(this.m_chkCanCloseTabs_CheckedChanged);
            // 
            // chkAutoHiding
            // 
            this.chkAutoHiding.AutoSize = true;
            this.chkAutoHiding.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkAutoHiding.Location = new System.Drawing.Point(6, 43);
            this.chkAutoHiding.Name = "m_chkAutoHiding";
            this.chkAutoHiding.Size = new System.Drawing.Size(108, 18);
            this.chkAutoHiding.TabIndex = 1;
            this.chkAutoHiding.Text = "Auto-hide mode";
            this.chkAutoHiding.UseVisualStyleBackColor = true;
            this.chkAutoHiding.CheckedChanged += new System.EventHandler(this.m_chkAutoHiding_CheckedChanged);
            // 
            // chkCanMoveTabs
            // 
            this.chkCanMoveTabs.AutoSize = true;
            this.chkCanMoveTabs.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkCanMoveTabs.Location = new System.Drawing.Point(6, 20);
            this.chkCanMoveTabs.Name = "m_chkCanMoveTabs";
            this.chkCanMoveTabs.Size = new System.Drawing.Size(127, 18);
            this.chkCanMoveTabs.TabIndex = 0;
            this.chkCanMoveTabs.Text = "User can move tabs";
            this.chkCanMoveTabs.UseVisualStyleBackColor = true;
            this.chkCanMoveTabs.CheckedChanged += new System.EventHandler(this.m_chkCanMoveTabs_CheckedChanged);
            // 
            // chkSelectedTabBold
            // 
            this.chkSelectedTabBold.AutoSize = true;
            this.chkSelectedTabBold.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkSelectedTabBold.Location = new System.Drawing.Point(6, 66);
            this.chkSelectedTabBold.Name = "m_chkSelectedTabBold";
            this.chkSelectedTabBold.Size = new System.Drawing.Size(154, 18);
            this.chkSelectedTabBold.TabIndex = 2;
            this.chkSelectedTabBold.Text = "Show selected tab in bold";
            this.chkSelectedTabBold.UseVisualStyleBackColor = true;
            this.chkSelectedTabBold.CheckedChanged += new System.EventHandler(this.m_chkSelectedTabBold_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkCanMoveTabs);
            this.groupBox1.Controls.Add(this.chkCanCloseTabs);
            this.groupBox1.Controls.Add(this.chkAcceptsCtrlTab);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(242, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(224, 89);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "User actions";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkCanAutoHide);
            this.groupBox2.Controls.Add(this.chkAutoHiding);
            this.groupBox2.Controls.Add(this.chkAnimate);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox2.Location = new System.Drawing.Point(12, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(224, 89);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Auto hiding";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.nudSelectedIndex);
            this.groupBox3.Controls.Add(this.chkTabsCanFocus);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.chkHotTrack);
            this.groupBox3.Controls.Add(this.chkSelectedTabBold);
            this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox3.Location = new System.Drawing.Point(12, 101);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(224, 117);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Park and focus";
            // 
            // DockingTabBehaviorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(478, 274);
            this.Name = "DockingTabBehaviorForm";
            this.panelCaption.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.grpBehavior.ResumeLayout(false);
            this.grpBehavior.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSelectedIndex)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		#endregion

		#region Private methods

        protected override void RefreshControlsValues()
        {			
			// With no element nothing is read, and the controls keep their previous values.
			if (_element != null)
			{
				BeginUpdate();

				// Each value is unboxed with a cast, so the named property must be a bool on the
				// element or the cast throws.
				chkAcceptsCtrlTab.Checked = (bool)GetValue("AcceptsCtrlTab");
				chkAnimate.Checked = (bool)GetValue("Animate");
                // Auto-hide options are only editable when the docking tab sits directly in a
                // CalviNixDock. They are still read back either way.
                chkAutoHiding.Enabled = ((C1DockingTab)_element).Parent is CalviNixDock;
				// Unlike the other flags, this value is read through the designer host rather than
				// the element.
				chkAutoHiding.Checked = (bool)GetValue(_dtDesigner, "AutoHiding");
                chkCanAutoHide.Enabled = ((C1DockingTab)_element).Parent is CalviNixDock;
				chkCanAutoHide.Checked = (bool)GetValue("CanAutoHide");
				chkCanCloseTabs.Checked = (bool)GetValue("CanCloseTabs");
				chkCanMoveTabs.Checked = (bool)GetValue("CanMoveTabs");
				chkHotTrack.Checked = (bool)GetValue("HotTrack");
				chkShowCaption.Checked = (bool)GetValue("ShowCaption");
				chkShowSingleTab.Checked = (bool)GetValue("ShowSingleTab" );
				chkShowTabList.Checked = (bool)GetValue("ShowTabList");
				chkShowTooltips.Checked = (bool)GetValue("ShowToolTips");
				chkTabsCanFocus.Checked = (bool)GetValue("TabsCanFocus");
				chkKeepClosedPages.Checked = (bool)GetValue("KeepClosedPages");

				// Maximum is set before Value so that the current index fits the new range; for
				// example, 3 tabs give a Maximum of 2, so indexes 0 to 2 are accepted.
				nudSelectedIndex.Maximum = ((C1DockingTab)_element).TabCount - 1;
				// NumericUpDown throws if the value lies outside Minimum..Maximum, so the
				// designer's SelectedIndex must fit the range set above.
				nudSelectedIndex.Value = (int)GetValue(_dtDesigner, "SelectedIndex");
				chkSelectedTabBold.Checked = (bool)GetValue("SelectedTabBold");

				EndUpdate();
			}
        }

		/// <summary>
		/// Returns true when at least one shown property can be reset, which the base form can use
		/// to enable the reset link.
		/// </summary>
		protected override bool RefreshControlsState()
		{
            bool bRet = false;
			
            if (_element != null)
			{
                // The |= operator evaluates every call rather than stopping early; for example, if
                // only HotTrack differs from its default, that call alone turns bRet true.
                bRet |= CanResetValue("AcceptsCtrlTab");
                bRet |= CanResetValue("Animate");
				bRet |= CanResetValue(_dtDesigner, "AutoHiding");
                bRet |= CanResetValue("CanAutoHide");
                bRet |= CanResetValue("CanCloseTabs");
                bRet |= CanResetValue("CanMoveTabs");
                bRet |= CanResetValue("HotTrack");
                bRet |= CanResetValue("ShowCaption");
                bRet |= CanResetValue("ShowSingleTab" );
                bRet |= CanResetValue("ShowToolTips");
                bRet |= CanResetValue("ShowTabList");
                bRet |= CanResetValue("TabsCanFocus");
				bRet |= CanResetValue("KeepClosedPages");
				bRet |= CanResetValue(_dtDesigner, "SelectedIndex");
				bRet |= CanResetValue("SelectedTabBold");
			}

            return bRet;
		}

		/// <summary>
		/// Restores each shown property to its default, bracketed by change notifications so the
		/// designer records the change.
		/// </summary>
		protected override void ResetValuesToDefault()
		{
			// notify the change service before the values are reset, so that the change is saved in the design
			try 
			{
				// If the change service refuses the change, the message is shown and no property
				// is reset.
				_componentChangeService.OnComponentChanging(_element, null);
			} 
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
				return;
			}
			
			if (_element != null)
			{
                ResetValue("AcceptsCtrlTab" );
				ResetValue("Animate");
                // AutoHiding and SelectedIndex are reset on the designer host, matching where they
                // are read and written.
                ResetValue(_dtDesigner, "AutoHiding");
                ResetValue("CanAutoHide");
                ResetValue("CanCloseTabs");
                ResetValue("CanMoveTabs");
                ResetValue("HotTrack");
                ResetValue("ShowCaption");
                ResetValue("ShowSingleTab" );
				ResetValue("ShowToolTips");
                ResetValue("ShowTabList");
                ResetValue("TabsCanFocus");
				ResetValue("KeepClosedPages");
                ResetValue(_dtDesigner, "SelectedIndex");
                ResetValue("SelectedTabBold");
			}
			
			// Called after the resets even when _element is null, so each changing notification
			// above is paired with a changed one.
			_componentChangeService.OnComponentChanged(_element, null, null, null);
		}

        /// <summary>
        /// Each plain checkbox handler writes its Checked state to the same-named property through
        /// SetValue; only the AutoHiding and SelectedIndex handlers add their own change
        /// notifications.
        /// </summary>
        private void m_chkShowTooltips_CheckedChanged(object sender, EventArgs e)
        {
			SetValue("ShowToolTips", chkShowTooltips.Checked);
        }

        private void m_chkShowCaption_CheckedChanged(object sender, EventArgs e)
        {
            SetValue("ShowCaption", chkShowCaption.Checked);
        }

        private void m_chkShowTabList_CheckedChanged(object sender, EventArgs e)
        {
			SetValue("ShowTabList", chkShowTabList.Checked);
        }

        private void m_chkCanCloseTabs_CheckedChanged(object sender, EventArgs e)
        {
			SetValue("CanCloseTabs", chkCanCloseTabs.Checked);
        }

        private void m_chkCanAutoHide_CheckedChanged(object sender, EventArgs e)
        {
			SetValue("CanAutoHide", chkCanAutoHide.Checked);
        }

        private void m_chkCanMoveTabs_CheckedChanged(object sender, EventArgs e)
        {
			SetValue("CanMoveTabs", chkCanMoveTabs.Checked);
        }

        /// <summary>
        /// Writes through the designer host inside an explicit changing/changed pair, and shows any
        /// exception in a message box instead of letting it escape the event.
        /// </summary>
        private void m_chkAutoHiding_CheckedChanged(object sender, EventArgs e)
        {
			try 
			{
				_componentChangeService.OnComponentChanging(_element, null);
				SetValue(_dtDesigner, "AutoHiding", chkAutoHiding.Checked);
				_componentChangeService.OnComponentChanged(_element, null, null, null);
			} 
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
        }

        private void m_chkAnimate_CheckedChanged(object sender, EventArgs e)
        {
			SetValue("Animate", chkAnimate.Checked);
        }

        private void m_chkHotTrack_CheckedChanged(object sender, EventArgs e)
        {
			SetValue("HotTrack", chkHotTrack.Checked);
        }

        private void m_chkShowSingleTab_CheckedChanged(object sender, EventArgs e)
        {
			SetValue("ShowSingleTab", chkShowSingleTab.Checked);
        }

        private void m_chkTabsCanFocus_CheckedChanged(object sender, EventArgs e)
        {
			SetValue("TabsCanFocus", chkTabsCanFocus.Checked);
        }

        private void m_chkAcceptsCtrlTab_CheckedChanged(object sender, EventArgs e)
        {
			SetValue("AcceptsCtrlTab", chkAcceptsCtrlTab.Checked);
        }

        private void m_nudSelectedIndex_ValueChanged(object sender, EventArgs e)
        {
			try 
			{
				_componentChangeService.OnComponentChanging(_element, null);
				// The decimal value is cast to int, because the box has no decimal places and the
				// property takes an int index.
				SetValue(_dtDesigner, "SelectedIndex", (int)nudSelectedIndex.Value);
				_componentChangeService.OnComponentChanged(_element, null, null, null);
			} 
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
        }

        private void m_chkSelectedTabBold_CheckedChanged(object sender, EventArgs e)
        {
			SetValue("SelectedTabBold", chkSelectedTabBold.Checked);
        }

		/// <summary>
		/// Same pattern as the other plain handlers: the checkbox state goes straight to
		/// KeepClosedPages.
		/// </summary>
		private void m_chkKeepClosedPages_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("KeepClosedPages", chkKeepClosedPages.Checked);
		}
		#endregion
    }
}
