/*
 * Provides a designer drop-down form for a preview pane's tooltip settings: the designer's
 * ShowToolTips flag and the colors, icon, title, balloon style and three delays of the control's
 * ToolTip. RefreshControlsValues copies the current settings into the editors, and
 * RefreshControlsState enables the reset link only when some setting differs from its default.
 * Each editor handler returns at once while UpdateLocked is true, writes one property inside a
 * change section from the designer, then calls FullRefresh. The reset link writes every default at
 * once between explicit OnComponentChanging and OnComponentChanged calls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;

using C1.Util.Design;

using SmartAssembly.Attributes;

namespace C1.Win.FenleVel.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateTypeAttribute]

	internal class PreviewPaneTooltipForm : PreviewPaneFormBase
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Link that restores all tooltip settings; its Enabled state is recomputed in
		/// RefreshControlsState.
		/// </summary>
		protected System.Windows.Forms.LinkLabel m_lblResetToDefault;

		public PreviewPaneTooltipForm()
		{
			InitializeComponent();

			//draw image for tooltip form
			m_pbxImage.Image = FenleVelDesignerBase.s_imagePreviewPaneTooltip;

			// Runs after InitializeComponent, so the controls whose texts are localized already
			// exist.
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), (Control)this, this.GetType());
		}
		
		#region Refresh controls state
		protected override void RefreshControlsState()//PreviewPaneTooltipForm
		{
			base.RefreshControlsState();
			
			// The defaults tested here are the values the reset handler writes. For example,
			// ShowToolTips true with InitialDelay 600 enables the link, and all defaults disable
			// it. A null title counts as default because IsNullOrEmpty is used.
			m_lblResetToDefault.Enabled =
				!((FenleVelPaneDesigner)Designer).ShowToolTips ||
				((System.Windows.Forms.ToolTip)Control.ToolTip).BackColor != SystemColors.Info ||
				((System.Windows.Forms.ToolTip)Control.ToolTip).ForeColor != SystemColors.InfoText ||
				((System.Windows.Forms.ToolTip)Control.ToolTip).ToolTipIcon != ToolTipIcon.None ||
				!String.IsNullOrEmpty(((System.Windows.Forms.ToolTip)Control.ToolTip).ToolTipTitle) ||
				((System.Windows.Forms.ToolTip)Control.ToolTip).IsBalloon ||
				((System.Windows.Forms.ToolTip)Control.ToolTip).InitialDelay != 500 ||
				((System.Windows.Forms.ToolTip)Control.ToolTip).AutoPopDelay != 5000 ||
				((System.Windows.Forms.ToolTip)Control.ToolTip).ReshowDelay != 100;
		}		

		protected override void RefreshControlsValues()//PreviewPaneTooltipForm
		{
			base.RefreshControlsValues();

			// tooltip
			m_chkShowToolTips.Checked = ((FenleVelPaneDesigner)Designer).ShowToolTips;
			m_cpicTtipForeColor.Value = ((System.Windows.Forms.ToolTip)Control.ToolTip).ForeColor;
			m_cpicTtipBackColor.Value = ((System.Windows.Forms.ToolTip)Control.ToolTip).BackColor;
			m_chkTipIsBalloon.Checked = ((System.Windows.Forms.ToolTip)Control.ToolTip).IsBalloon;
			EnumValue_ComboInit(Control.ToolTip,
				m_cmbTtipIcon, typeof(ToolTipIcon), "ToolTipIcon");
			m_txtTtipTitle.Text = ((System.Windows.Forms.ToolTip)Control.ToolTip).ToolTipTitle;
			// NumericUpDown.Value throws if the delay lies outside 0 to 100000, the range set in
			// InitializeComponent.
			m_nudInitialDelay.Value = ((System.Windows.Forms.ToolTip)Control.ToolTip).InitialDelay;
			m_nudAutoPopDelay.Value = ((System.Windows.Forms.ToolTip)Control.ToolTip).AutoPopDelay;
			m_nudReshowDelay.Value = ((System.Windows.Forms.ToolTip)Control.ToolTip).ReshowDelay;
		}
		#endregion

		#region Overrided methods
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_lblResetToDefault = new System.Windows.Forms.LinkLabel();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.m_nudReshowDelay = new System.Windows.Forms.NumericUpDown();
			this.m_nudAutoPopDelay = new System.Windows.Forms.NumericUpDown();
			this.m_nudInitialDelay = new System.Windows.Forms.NumericUpDown();
			this.m_txtTtipTitle = new C1.Util.Design.EscTextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.m_cmbTtipIcon = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.m_cpicTtipForeColor = new C1.Util.Design.ColorPicker();
			this.label1 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.m_cpicTtipBackColor = new C1.Util.Design.ColorPicker();
			this.label2 = new System.Windows.Forms.Label();
			this.m_chkTipIsBalloon = new System.Windows.Forms.CheckBox();
			this.m_chkShowToolTips = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_pnlCaption.SuspendLayout();
			this.m_pnlContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_nudReshowDelay)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudAutoPopDelay)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudInitialDelay)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pnlCaption
			// 
			this.m_pnlCaption.Size = new System.Drawing.Size(298, 23);
			// 
			// m_pnlContent
			// 
			this.m_pnlContent.Controls.Add(this.groupBox1);
			this.m_pnlContent.Controls.Add(this.groupBox2);
			this.m_pnlContent.Controls.Add(this.m_lblResetToDefault);
			this.m_pnlContent.Size = new System.Drawing.Size(298, 313);
			this.m_pnlContent.TabIndex = 0;
			// 
			// m_lblFormCaption
			// 
			this.m_lblFormCaption.Size = new System.Drawing.Size(258, 17);
			this.m_lblFormCaption.Text = "Tooltips";
			// 
			// m_lblResetToDefault
			// 
			this.m_lblResetToDefault.AutoSize = true;
			this.m_lblResetToDefault.Location = new System.Drawing.Point(9, 291);
			this.m_lblResetToDefault.Name = "m_lblResetToDefault";
			this.m_lblResetToDefault.Size = new System.Drawing.Size(131, 13);
			this.m_lblResetToDefault.TabIndex = 2;
			this.m_lblResetToDefault.TabStop = true;
			this.m_lblResetToDefault.Text = "Reset properties to default";
			this.m_lblResetToDefault.LinkClicked += new LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.m_nudReshowDelay);
			this.groupBox2.Controls.Add(this.m_nudAutoPopDelay);
			this.groupBox2.Controls.Add(this.m_nudInitialDelay);
			this.groupBox2.Controls.Add(this.m_txtTtipTitle);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.m_cmbTtipIcon);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.m_cpicTtipForeColor);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.m_cpicTtipBackColor);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.m_chkTipIsBalloon);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(12, 53);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(274, 235);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Tooltip properties";
			// 
			// m_nudReshowDelay
			// 
			this.m_nudReshowDelay.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.m_nudReshowDelay.Location = new System.Drawing.Point(168, 206);
			this.m_nudReshowDelay.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.m_nudReshowDelay.Name = "m_nudReshowDelay";
			this.m_nudReshowDelay.Size = new System.Drawing.Size(100, 20);
			this.m_nudReshowDelay.TabIndex = 14;
			this.m_nudReshowDelay.ValueChanged += new System.EventHandler(this.m_nudReshowDelay_ValueChanged);
			// 
			// m_nudAutoPopDelay
			// 
			this.m_nudAutoPopDelay.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.m_nudAutoPopDelay.Location = new System.Drawing.Point(168, 180);
			this.m_nudAutoPopDelay.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.m_nudAutoPopDelay.Name = "m_nudAutoPopDelay";
			this.m_nudAutoPopDelay.Size = new System.Drawing.Size(100, 20);
			this.m_nudAutoPopDelay.TabIndex = 12;
			this.m_nudAutoPopDelay.ValueChanged += new System.EventHandler(this.m_nudAutoPopDelay_ValueChanged);
			// 
			// m_nudInitialDelay
			// 
			this.m_nudInitialDelay.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.m_nudInitialDelay.Location = new System.Drawing.Point(168, 154);
			this.m_nudInitialDelay.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.m_nudInitialDelay.Name = "m_nudInitialDelay";
			this.m_nudInitialDelay.Size = new System.Drawing.Size(100, 20);
			this.m_nudInitialDelay.TabIndex = 10;
			this.m_nudInitialDelay.ValueChanged += new System.EventHandler(this.m_nudInitialDelay_ValueChanged);
			// 
			// m_txtTtipTitle
			// 
			this.m_txtTtipTitle.Location = new System.Drawing.Point(84, 100);
			this.m_txtTtipTitle.Name = "m_txtTtipTitle";
			this.m_txtTtipTitle.Size = new System.Drawing.Size(184, 20);
			this.m_txtTtipTitle.TabIndex = 7;
			this.m_txtTtipTitle.Validated += new System.EventHandler(this.m_txtTtipTitle_Validated);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(7, 208);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(77, 13);
			this.label7.TabIndex = 13;
			this.label7.Text = "Reshow delay:";
			// 
			// m_cmbTtipIcon
			// 
			this.m_cmbTtipIcon.FormattingEnabled = true;
			this.m_cmbTtipIcon.Location = new System.Drawing.Point(125, 73);
			this.m_cmbTtipIcon.Name = "m_cmbTtipIcon";
			this.m_cmbTtipIcon.Size = new System.Drawing.Size(143, 21);
			this.m_cmbTtipIcon.TabIndex = 5;
			this.m_cmbTtipIcon.SelectedIndexChanged += new System.EventHandler(this.m_cmbTtipIcon_SelectedIndexChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(7, 182);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(81, 13);
			this.label6.TabIndex = 11;
			this.label6.Text = "Auto pop delay:";
			// 
			// m_cpicTtipForeColor
			// 
			this.m_cpicTtipForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cpicTtipForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cpicTtipForeColor.FormattingEnabled = true;
			this.m_cpicTtipForeColor.Location = new System.Drawing.Point(125, 46);
			this.m_cpicTtipForeColor.Name = "m_cpicTtipForeColor";
			this.m_cpicTtipForeColor.Size = new System.Drawing.Size(143, 21);
			this.m_cpicTtipForeColor.TabIndex = 3;
			this.m_cpicTtipForeColor.ValueChanged += new System.EventHandler(this.m_cpicTtipForeColor_ValueChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(7, 156);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(62, 13);
			this.label1.TabIndex = 9;
			this.label1.Text = "Initial delay:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 103);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(61, 13);
			this.label5.TabIndex = 6;
			this.label5.Text = "Tooltip title:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 76);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(65, 13);
			this.label4.TabIndex = 4;
			this.label4.Text = "Tooltip icon:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 49);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(90, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "Foreground color:";
			// 
			// m_cpicTtipBackColor
			// 
			this.m_cpicTtipBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cpicTtipBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cpicTtipBackColor.FormattingEnabled = true;
			this.m_cpicTtipBackColor.Location = new System.Drawing.Point(125, 19);
			this.m_cpicTtipBackColor.Name = "m_cpicTtipBackColor";
			this.m_cpicTtipBackColor.Size = new System.Drawing.Size(143, 21);
			this.m_cpicTtipBackColor.TabIndex = 1;
			this.m_cpicTtipBackColor.ValueChanged += new System.EventHandler(this.m_cpicTtipBackColor_ValueChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 22);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(94, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Background color:";
			// 
			// m_chkTipIsBalloon
			// 
			this.m_chkTipIsBalloon.AutoSize = true;
			this.m_chkTipIsBalloon.Location = new System.Drawing.Point(10, 131);
			this.m_chkTipIsBalloon.Name = "m_chkTipIsBalloon";
			this.m_chkTipIsBalloon.Size = new System.Drawing.Size(97, 17);
			this.m_chkTipIsBalloon.TabIndex = 8;
			this.m_chkTipIsBalloon.Text = "Balloon tooltips";
			this.m_chkTipIsBalloon.UseVisualStyleBackColor = true;
			this.m_chkTipIsBalloon.CheckedChanged += new System.EventHandler(this.m_chkTipIsBalloon_CheckedChanged);
			// 
			// m_chkShowToolTips
			// 
			this.m_chkShowToolTips.AutoSize = true;
			this.m_chkShowToolTips.Location = new System.Drawing.Point(6, 19);
			this.m_chkShowToolTips.Name = "m_chkShowToolTips";
			this.m_chkShowToolTips.Size = new System.Drawing.Size(165, 17);
			this.m_chkShowToolTips.TabIndex = 0;
			this.m_chkShowToolTips.Text = "Enable preview pane tooltips";
			this.m_chkShowToolTips.UseVisualStyleBackColor = true;
			this.m_chkShowToolTips.CheckedChanged += new System.EventHandler(this.m_chkShowToolTips_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_chkShowToolTips);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(274, 41);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Enable";
			// 
			// PreviewPaneTooltipForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(298, 336);
			this.Name = "PreviewPaneTooltipForm";
			this.m_pnlCaption.ResumeLayout(false);
			this.m_pnlContent.ResumeLayout(false);
			this.m_pnlContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_nudReshowDelay)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudAutoPopDelay)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudInitialDelay)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		#region ** fields
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox m_chkShowToolTips;
		private C1.Util.Design.ColorPicker m_cpicTtipBackColor;
		private System.Windows.Forms.Label label2;
		private C1.Util.Design.ColorPicker m_cpicTtipForeColor;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox m_chkTipIsBalloon;
		private System.Windows.Forms.ComboBox m_cmbTtipIcon;
		private System.Windows.Forms.Label label4;
		private C1.Util.Design.EscTextBox m_txtTtipTitle;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.NumericUpDown m_nudInitialDelay;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown m_nudReshowDelay;
		private System.Windows.Forms.NumericUpDown m_nudAutoPopDelay;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		#endregion

		#region ** event handlers

		private void m_lblResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)//PreviewPaneTooltipForm
		{
			// Ignores clicks while UpdateLocked is true, so refreshes cannot trigger writes.
			if(UpdateLocked) return;

			// Announces the change before anything is modified. If the change service throws, the
			// message is shown and no property is touched.
			try
			{
				Designer.ComponentChangeService.OnComponentChanging(Control, null);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}

			((FenleVelPaneDesigner)Designer).ShowToolTips = true;

			((System.Windows.Forms.ToolTip)Control.ToolTip).BackColor = SystemColors.Info;
			((System.Windows.Forms.ToolTip)Control.ToolTip).ForeColor = SystemColors.InfoText;
			((System.Windows.Forms.ToolTip)Control.ToolTip).IsBalloon = false;
			((System.Windows.Forms.ToolTip)Control.ToolTip).ToolTipIcon = ToolTipIcon.None;
			((System.Windows.Forms.ToolTip)Control.ToolTip).ToolTipTitle = "";
			((System.Windows.Forms.ToolTip)Control.ToolTip).InitialDelay = 500;
			((System.Windows.Forms.ToolTip)Control.ToolTip).AutoPopDelay = 5000;
			((System.Windows.Forms.ToolTip)Control.ToolTip).ReshowDelay = 100;

			// The preview is redrawn before OnComponentChanged so that listeners see the finished
			// state.
			Control.UpdatePreview();//update previewe

			// A null member reports the whole control as changed, because eight tooltip properties
			// and ShowToolTips change together.
			Designer.ComponentChangeService.OnComponentChanged(Control, null, null, null);

			// Rereads all editors so they show the restored defaults, and the reset link becomes
			// disabled.
			FullRefresh();
		}

		private void m_chkShowToolTips_CheckedChanged(object sender, System.EventArgs e)//PreviewPaneTooltipForm
		{
			if(UpdateLocked) return;

			// The section is named after ShowToolTips because that value lives on the designer
			// rather than on the ToolTip object.
			using(Designer.CreateChangePropertySection(Control, "ShowToolTips"))
				((FenleVelPaneDesigner)Designer).ShowToolTips = m_chkShowToolTips.Checked;

			// FullRefresh also updates the reset link, since turning tooltips off alone enables
			// it.
			FullRefresh();
		}

		private void m_cpicTtipBackColor_ValueChanged(object sender, System.EventArgs e)//PreviewPaneTooltipForm
		{
			if(UpdateLocked) return;

			try
			{
				// Changes are reported against the ToolTip property as a whole, because the edited
				// members belong to the ToolTip object and not to the control.
				using(Designer.CreateChangePropertySection(Control, "ToolTip"))
					((System.Windows.Forms.ToolTip)Control.ToolTip).BackColor = m_cpicTtipBackColor.Value;

				// FullRefresh runs only after a successful write. On failure, the catch shows the
				// message and the editors keep their values.
				FullRefresh();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void m_cpicTtipForeColor_ValueChanged(object sender, System.EventArgs e)//PreviewPaneTooltipForm
		{
			if(UpdateLocked) return;

			try
			{
				using(Designer.CreateChangePropertySection(Control, "ToolTip"))
					((System.Windows.Forms.ToolTip)Control.ToolTip).ForeColor = m_cpicTtipForeColor.Value;

				FullRefresh();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void m_chkTipIsBalloon_CheckedChanged(object sender, System.EventArgs e)//PreviewPaneTooltipForm
		{
			if(UpdateLocked) return;

			try
			{
				using(Designer.CreateChangePropertySection(Control, "ToolTip"))
					((System.Windows.Forms.ToolTip)Control.ToolTip).IsBalloon = m_chkTipIsBalloon.Checked;

				FullRefresh();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void m_cmbTtipIcon_SelectedIndexChanged(object sender, System.EventArgs e)//PreviewPaneTooltipForm
		{
			// SelectedItem is null when the combo has no selection, and it is skipped so the
			// ToolTipIcon cast never sees null.
			if(UpdateLocked || m_cmbTtipIcon.SelectedItem == null) return;

			try
			{
				using(Designer.CreateChangePropertySection(Control, "ToolTip"))
					((System.Windows.Forms.ToolTip)Control.ToolTip).ToolTipIcon = (ToolTipIcon)m_cmbTtipIcon.SelectedItem;

				FullRefresh();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Validated fires once, when focus leaves the box, so the title is written as one change
		/// instead of one change per keystroke.
		/// </summary>
		private void m_txtTtipTitle_Validated(object sender, System.EventArgs e)//PreviewPaneTooltipForm
		{
			if(UpdateLocked) return;

			try
			{
				using(Designer.CreateChangePropertySection(Control, "ToolTip"))
					((System.Windows.Forms.ToolTip)Control.ToolTip).ToolTipTitle = m_txtTtipTitle.Text;

				FullRefresh();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void m_nudInitialDelay_ValueChanged(object sender, System.EventArgs e)//PreviewPaneTooltipForm
		{
			if(UpdateLocked) return;

			try
			{
				using(Designer.CreateChangePropertySection(Control, "ToolTip"))
					((System.Windows.Forms.ToolTip)Control.ToolTip).InitialDelay = (int)m_nudInitialDelay.Value;

				FullRefresh();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void m_nudAutoPopDelay_ValueChanged(object sender, System.EventArgs e)//PreviewPaneTooltipForm
		{
			if(UpdateLocked) return;

			try
			{
				using(Designer.CreateChangePropertySection(Control, "ToolTip"))
					((System.Windows.Forms.ToolTip)Control.ToolTip).AutoPopDelay = (int)m_nudAutoPopDelay.Value;

				FullRefresh();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void m_nudReshowDelay_ValueChanged(object sender, System.EventArgs e)//PreviewPaneTooltipForm
		{
			if(UpdateLocked) return;

			try
			{
				// ReshowDelay is checked against 100 in RefreshControlsState, so moving off 100
				// enables the reset link.
				using(Designer.CreateChangePropertySection(Control, "ToolTip"))
					((System.Windows.Forms.ToolTip)Control.ToolTip).ReshowDelay = (int)m_nudReshowDelay.Value;

				FullRefresh();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		#endregion
	}
}
