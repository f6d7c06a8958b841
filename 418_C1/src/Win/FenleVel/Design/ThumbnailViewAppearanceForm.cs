/*
 * A drop-down designer form for editing the appearance of a FenleVelThumbnailView: its colors,
 * page number format, thumbnail navigation and size, image-as-thumbnail, font, border style and
 * right-to-left settings. RefreshControlsValues copies the control's current values into the
 * editors. Each editor's change handler then writes its value back by property name through
 * SetValue. RefreshControlsState enables the reset link when any property differs from the values
 * the reset handler restores, so those two lists must be changed together.
 */
using System;



using System.Windows.Forms;

using System.Drawing;

using System.Drawing.Design;

using System.ComponentModel.Design;

using System.ComponentModel;

using System.Windows.Forms.Design;

using C1.Win.FenleVel;



namespace C1.Win.FenleVel.Design

{
	#region ThumbnailViewAppearanceForm

	[
	SmartAssembly.Attributes.DoNotObfuscateType,
	System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)
	]
	internal class ThumbnailViewAppearanceForm : DropDownFormBase
	{
		private System.ComponentModel.IContainer components;

		protected System.Windows.Forms.GroupBox m_grpPagesPaddingSmall;
		protected System.Windows.Forms.LinkLabel m_lblResetToDefault;
		private System.Windows.Forms.GroupBox groupBox1;
		private C1.Util.Design.ColorPicker m_cpikBackColor;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox m_cmbBorder;
		private System.Windows.Forms.Label label1;
		private C1.Util.Design.FontPicker m_fpikFont;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox m_cmbRightToLeft;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.CheckBox m_chkRightToLeftLayout;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label6;
		private C1.Util.Design.ColorPicker m_cpikForeColor;
		private C1.Util.Design.EscTextBox m_txtPageNoFmt;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox m_chkThumbnailNavigation;
		private System.Windows.Forms.NumericUpDown m_numThumbnailWidth;
		protected System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown m_numThumbnailHeight;
		protected System.Windows.Forms.Label label9;
		protected System.Windows.Forms.Label label8;
		private System.Windows.Forms.CheckBox m_chkUseImageAsThumbnail;

		/// <summary>
		/// InitializeComponent must run first because it creates the controls that the preview
		/// image and localization then act on.
		/// </summary>
		public ThumbnailViewAppearanceForm()
		{
			InitializeComponent();
			m_pbxImage.Image = FenleVelDesignerBase.s_imagePreviewPaneAppearance;
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType()); 
		}

		/// <summary>
		/// The explicit cast throws if the base form is bound to a component of another type.
		/// </summary>
		public C1.Win.FenleVel.FenleVelThumbnailView Control
		{ get { return (C1.Win.FenleVel.FenleVelThumbnailView)base.Control; } }

		/// <summary>
		/// Each clause mirrors one assignment in m_lblResetToDefault_LinkClicked. For example, a
		/// ThumbnailSize of 96x80 fails the 96x96 test and enables the link. Font and RightToLeft
		/// are compared with the parent's values because the reset makes them follow the parent.
		/// </summary>
		protected override void RefreshControlsState()
		{
			m_lblResetToDefault.Enabled = Control.ShouldSerializeForeColor() ||
				Control.ShouldSerializeBackColor() ||
				Control.ShouldSerializePageNoFmt() ||
				!Control.ThumbnailNavigation ||
				Control.ThumbnailSize != new Size(96, 96) ||
				Control.UseImageAsThumbnail ||
				Control.Font != Control.Parent.Font ||
				Control.BorderStyle != System.Windows.Forms.BorderStyle.Fixed3D ||
				Control.RightToLeft != Control.Parent.RightToLeft ||
				Control.RightToLeftLayout;
		}

		/// <summary>
		/// The base values are refreshed first, then each editor takes the control's current value.
		/// </summary>
		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues(); 
			m_cpikBackColor.Value = Control.BackColor;
			m_cpikForeColor.Value = Control.ForeColor;
			m_txtPageNoFmt.Text = Control.PageNoFmt;
			m_chkThumbnailNavigation.Checked = Control.ThumbnailNavigation;
			// NumericUpDown rejects values outside its 15..256 range by throwing, so a stored size
			// outside that range fails here.
			m_numThumbnailWidth.Value = Control.ThumbnailSize.Width;
			m_numThumbnailHeight.Value = Control.ThumbnailSize.Height;
			m_chkUseImageAsThumbnail.Checked = Control.UseImageAsThumbnail;
			m_fpikFont.Value = Control.Font;
			EnumValue_ComboInit(Control, m_cmbBorder, typeof(System.Windows.Forms.BorderStyle), "BorderStyle");
			EnumValue_ComboInit(Control, m_cmbRightToLeft, typeof(System.Windows.Forms.RightToLeft), "RightToLeft");
			m_chkRightToLeftLayout.Checked = Control.RightToLeftLayout;
		}

		#region Handlers

		/// <summary>
		/// The UpdateLocked guard stops the reset from running while the form itself is updating.
		/// </summary>
		private void m_lblResetToDefault_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if (UpdateLocked) return;
			try
			{
				// If the change service throws to refuse the edit, the message is shown and no
				// property is touched.
				Designer.ComponentChangeService.OnComponentChanging(Control, null);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}
			// These values match the defaults tested in RefreshControlsState. The null font and
			// Inherit right-to-left make the control take the parent's settings again.
			Control.ForeColor = Color.Empty;
			Control.BackColor = Color.Empty;
			Control.PageNoFmt = C1.Win.FenleVel.Strings.Thumbnails.PageFmt;
			Control.ThumbnailNavigation = true;
			Control.ThumbnailSize = new Size(96, 96);
			Control.UseImageAsThumbnail = false;
			Control.Font = null;
			Control.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			Control.RightToLeft = System.Windows.Forms.RightToLeft.Inherit;
			Control.RightToLeftLayout = false;
			// Passing null for the member reports a change to the whole component, matching the
			// changing notice above. FullRefresh then reloads the editors.
			Designer.ComponentChangeService.OnComponentChanged(Control, null, null, null);
			FullRefresh();
		}

		private void m_cpikBackColor_ValueChanged(object sender, EventArgs e)
		{
			SetValue("BackColor", m_cpikBackColor.Value);
		}

		private void m_cpikForeColor_ValueChanged(object sender, EventArgs e)
		{
			SetValue("ForeColor", m_cpikForeColor.Value);
		}

		private void m_fpikFont_ValueChanged(object sender, EventArgs e)
		{
			SetValue("Font", m_fpikFont.Value);
		}

		private void m_cmbBorder_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetValue("BorderStyle", m_cmbBorder.SelectedItem);
		}

		private void m_cmbRightToLeft_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetValue("RightToLeft", m_cmbRightToLeft.SelectedItem);
		}

		private void m_chkRightToLeftLayout_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("RightToLeftLayout", m_chkRightToLeftLayout.Checked);
		}

		/// <summary>
		/// The value is committed on Validated, once focus leaves the box, rather than on every
		/// keystroke.
		/// </summary>
		private void m_txtPageNoFmt_Validated(object sender, EventArgs e)
		{
			SetValue("PageNoFmt", m_txtPageNoFmt.Text); 
		}

		private void m_chkThumbnailNavigation_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("ThumbnailNavigation", m_chkThumbnailNavigation.Checked);
		}

		/// <summary>
		/// Both numeric boxes share this handler, and each change rebuilds the Size from both
		/// boxes. For example, changing the width to 120 while the height is 96 sends 120x96.
		/// </summary>
		private void m_numThumbnailSize_ValueChanged(object sender, EventArgs e)
		{
			SetValue("ThumbnailSize", new Size(
				(int)m_numThumbnailWidth.Value,
				(int)m_numThumbnailHeight.Value));
		}

		private void m_chkUseImageAsThumbnail_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("UseImageAsThumbnail", m_chkUseImageAsThumbnail.Checked);
		}

		#endregion

		#region Dispose
		/// <summary>
		/// The components container is disposed before the base class releases its own resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// On each numeric box, Minimum is set before Value so that the initial 15 is in range.
		/// ValueChanged is attached only afterwards, so building the form pushes no size to the
		/// control.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_grpPagesPaddingSmall = new System.Windows.Forms.GroupBox();
			this.m_cpikBackColor = new C1.Util.Design.ColorPicker();
			this.label2 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.m_cpikForeColor = new C1.Util.Design.ColorPicker();
			this.m_lblResetToDefault = new System.Windows.Forms.LinkLabel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_chkRightToLeftLayout = new System.Windows.Forms.CheckBox();
			this.m_fpikFont = new C1.Util.Design.FontPicker();
			this.m_cmbRightToLeft = new System.Windows.Forms.ComboBox();
			this.m_cmbBorder = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.m_numThumbnailWidth = new System.Windows.Forms.NumericUpDown();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.m_numThumbnailHeight = new System.Windows.Forms.NumericUpDown();
			this.m_chkUseImageAsThumbnail = new System.Windows.Forms.CheckBox();
			this.m_chkThumbnailNavigation = new System.Windows.Forms.CheckBox();
			this.m_txtPageNoFmt = new C1.Util.Design.EscTextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.m_pnlCaption.SuspendLayout();
			this.m_pnlContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
			this.m_grpPagesPaddingSmall.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numThumbnailWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numThumbnailHeight)).BeginInit();
			this.SuspendLayout();
			// 
			// m_pnlCaption
			// 
			this.m_pnlCaption.Size = new System.Drawing.Size(298, 23);
			// 
			// m_pnlContent
			// 
			this.m_pnlContent.Controls.Add(this.groupBox2);
			this.m_pnlContent.Controls.Add(this.groupBox1);
			this.m_pnlContent.Controls.Add(this.m_lblResetToDefault);
			this.m_pnlContent.Controls.Add(this.m_grpPagesPaddingSmall);
			this.m_pnlContent.Size = new System.Drawing.Size(298, 373);
			// 
			// m_lblFormCaption
			// 
			this.m_lblFormCaption.Size = new System.Drawing.Size(258, 17);
			this.m_lblFormCaption.TabIndex = 0;
			this.m_lblFormCaption.Text = "Appearance";
			// 
			// m_grpPagesPaddingSmall
			// 
			this.m_grpPagesPaddingSmall.Controls.Add(this.m_cpikBackColor);
			this.m_grpPagesPaddingSmall.Controls.Add(this.label2);
			this.m_grpPagesPaddingSmall.Controls.Add(this.label6);
			this.m_grpPagesPaddingSmall.Controls.Add(this.m_cpikForeColor);
			this.m_grpPagesPaddingSmall.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_grpPagesPaddingSmall.Location = new System.Drawing.Point(12, 6);
			this.m_grpPagesPaddingSmall.Name = "m_grpPagesPaddingSmall";
			this.m_grpPagesPaddingSmall.Size = new System.Drawing.Size(274, 72);
			this.m_grpPagesPaddingSmall.TabIndex = 0;
			this.m_grpPagesPaddingSmall.TabStop = false;
			this.m_grpPagesPaddingSmall.Text = "Colors";
			// 
			// m_cpikBackColor
			// 
			this.m_cpikBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cpikBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cpikBackColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.m_cpikBackColor.FormattingEnabled = true;
			this.m_cpikBackColor.Location = new System.Drawing.Point(116, 19);
			this.m_cpikBackColor.Name = "m_cpikBackColor";
			this.m_cpikBackColor.Size = new System.Drawing.Size(152, 21);
			this.m_cpikBackColor.TabIndex = 1;
			this.m_cpikBackColor.ValueChanged += new System.EventHandler(this.m_cpikBackColor_ValueChanged);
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
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(6, 49);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(57, 13);
			this.label6.TabIndex = 2;
			this.label6.Text = "Text color:";
			// 
			// m_cpikForeColor
			// 
			this.m_cpikForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cpikForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cpikForeColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.m_cpikForeColor.FormattingEnabled = true;
			this.m_cpikForeColor.Location = new System.Drawing.Point(116, 46);
			this.m_cpikForeColor.Name = "m_cpikForeColor";
			this.m_cpikForeColor.Size = new System.Drawing.Size(152, 21);
			this.m_cpikForeColor.TabIndex = 3;
			this.m_cpikForeColor.ValueChanged += new System.EventHandler(this.m_cpikForeColor_ValueChanged);
			// 
			// m_lblResetToDefault
			// 
			this.m_lblResetToDefault.AutoSize = true;
			this.m_lblResetToDefault.Location = new System.Drawing.Point(9, 353);
			this.m_lblResetToDefault.Name = "m_lblResetToDefault";
			this.m_lblResetToDefault.Size = new System.Drawing.Size(131, 13);
			this.m_lblResetToDefault.TabIndex = 3;
			this.m_lblResetToDefault.TabStop = true;
			this.m_lblResetToDefault.Text = "Reset properties to default";
			this.m_lblResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_chkRightToLeftLayout);
			this.groupBox1.Controls.Add(this.m_fpikFont);
			this.groupBox1.Controls.Add(this.m_cmbRightToLeft);
			this.groupBox1.Controls.Add(this.m_cmbBorder);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 228);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(274, 122);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Miscellaneous";
			// 
			// m_chkRightToLeftLayout
			// 
			this.m_chkRightToLeftLayout.AutoSize = true;
			this.m_chkRightToLeftLayout.Location = new System.Drawing.Point(116, 100);
			this.m_chkRightToLeftLayout.Name = "m_chkRightToLeftLayout";
			this.m_chkRightToLeftLayout.Size = new System.Drawing.Size(111, 17);
			this.m_chkRightToLeftLayout.TabIndex = 6;
			this.m_chkRightToLeftLayout.Text = "Right to left layout";
			this.m_chkRightToLeftLayout.UseVisualStyleBackColor = true;
			this.m_chkRightToLeftLayout.CheckedChanged += new System.EventHandler(this.m_chkRightToLeftLayout_CheckedChanged);
			// 
			// m_fpikFont
			// 
			this.m_fpikFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_fpikFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_fpikFont.FormattingEnabled = true;
			this.m_fpikFont.Location = new System.Drawing.Point(68, 19);
			this.m_fpikFont.Name = "m_fpikFont";
			this.m_fpikFont.Size = new System.Drawing.Size(200, 21);
			this.m_fpikFont.TabIndex = 1;
			this.m_fpikFont.ValueChanged += new System.EventHandler(this.m_fpikFont_ValueChanged);
			// 
			// m_cmbRightToLeft
			// 
			this.m_cmbRightToLeft.FormattingEnabled = true;
			this.m_cmbRightToLeft.Location = new System.Drawing.Point(116, 73);
			this.m_cmbRightToLeft.Name = "m_cmbRightToLeft";
			this.m_cmbRightToLeft.Size = new System.Drawing.Size(152, 21);
			this.m_cmbRightToLeft.TabIndex = 5;
			this.m_cmbRightToLeft.SelectedIndexChanged += new System.EventHandler(this.m_cmbRightToLeft_SelectedIndexChanged);
			// 
			// m_cmbBorder
			// 
			this.m_cmbBorder.FormattingEnabled = true;
			this.m_cmbBorder.Location = new System.Drawing.Point(116, 46);
			this.m_cmbBorder.Name = "m_cmbBorder";
			this.m_cmbBorder.Size = new System.Drawing.Size(152, 21);
			this.m_cmbBorder.TabIndex = 3;
			this.m_cmbBorder.SelectedIndexChanged += new System.EventHandler(this.m_cmbBorder_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 22);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(31, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Font:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 76);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(64, 13);
			this.label5.TabIndex = 4;
			this.label5.Text = "Right to left:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 49);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Border style:";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.m_numThumbnailWidth);
			this.groupBox2.Controls.Add(this.label9);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.m_numThumbnailHeight);
			this.groupBox2.Controls.Add(this.m_chkUseImageAsThumbnail);
			this.groupBox2.Controls.Add(this.m_chkThumbnailNavigation);
			this.groupBox2.Controls.Add(this.m_txtPageNoFmt);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(12, 84);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(274, 138);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Preview";
			// 
			// m_numThumbnailWidth
			// 
			this.m_numThumbnailWidth.Location = new System.Drawing.Point(172, 66);
			this.m_numThumbnailWidth.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
			this.m_numThumbnailWidth.Minimum = new decimal(new int[] {
            15,
            0,
            0,
            0});
			this.m_numThumbnailWidth.Name = "m_numThumbnailWidth";
			this.m_numThumbnailWidth.Size = new System.Drawing.Size(60, 20);
			this.m_numThumbnailWidth.TabIndex = 5;
			this.m_numThumbnailWidth.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
			this.m_numThumbnailWidth.ValueChanged += new System.EventHandler(this.m_numThumbnailSize_ValueChanged);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label9.Location = new System.Drawing.Point(113, 94);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(41, 13);
			this.label9.TabIndex = 6;
			this.label9.Text = "Height:";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label8.Location = new System.Drawing.Point(113, 68);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(38, 13);
			this.label8.TabIndex = 4;
			this.label8.Text = "Width:";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label7.Location = new System.Drawing.Point(7, 68);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(80, 13);
			this.label7.TabIndex = 3;
			this.label7.Text = "Thumbnail size:";
			// 
			// m_numThumbnailHeight
			// 
			this.m_numThumbnailHeight.Location = new System.Drawing.Point(172, 92);
			this.m_numThumbnailHeight.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
			this.m_numThumbnailHeight.Minimum = new decimal(new int[] {
            15,
            0,
            0,
            0});
			this.m_numThumbnailHeight.Name = "m_numThumbnailHeight";
			this.m_numThumbnailHeight.Size = new System.Drawing.Size(60, 20);
			this.m_numThumbnailHeight.TabIndex = 7;
			this.m_numThumbnailHeight.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
			this.m_numThumbnailHeight.ValueChanged += new System.EventHandler(this.m_numThumbnailSize_ValueChanged);
			// 
			// m_chkUseImageAsThumbnail
			// 
			this.m_chkUseImageAsThumbnail.AutoSize = true;
			this.m_chkUseImageAsThumbnail.Location = new System.Drawing.Point(6, 118);
			this.m_chkUseImageAsThumbnail.Name = "m_chkUseImageAsThumbnail";
			this.m_chkUseImageAsThumbnail.Size = new System.Drawing.Size(138, 17);
			this.m_chkUseImageAsThumbnail.TabIndex = 8;
			this.m_chkUseImageAsThumbnail.Text = "Use image as thumbnail";
			this.m_chkUseImageAsThumbnail.UseVisualStyleBackColor = true;
			this.m_chkUseImageAsThumbnail.CheckedChanged += new System.EventHandler(this.m_chkUseImageAsThumbnail_CheckedChanged);
			// 
			// m_chkThumbnailNavigation
			// 
			this.m_chkThumbnailNavigation.AutoSize = true;
			this.m_chkThumbnailNavigation.Location = new System.Drawing.Point(6, 45);
			this.m_chkThumbnailNavigation.Name = "m_chkThumbnailNavigation";
			this.m_chkThumbnailNavigation.Size = new System.Drawing.Size(159, 17);
			this.m_chkThumbnailNavigation.TabIndex = 2;
			this.m_chkThumbnailNavigation.Text = "Enable thumbnail navigation";
			this.m_chkThumbnailNavigation.UseVisualStyleBackColor = true;
			this.m_chkThumbnailNavigation.CheckedChanged += new System.EventHandler(this.m_chkThumbnailNavigation_CheckedChanged);
			// 
			// m_txtPageNoFmt
			// 
			this.m_txtPageNoFmt.Location = new System.Drawing.Point(116, 19);
			this.m_txtPageNoFmt.Name = "m_txtPageNoFmt";
			this.m_txtPageNoFmt.Size = new System.Drawing.Size(152, 20);
			this.m_txtPageNoFmt.TabIndex = 1;
			this.m_txtPageNoFmt.Validated += new System.EventHandler(this.m_txtPageNoFmt_Validated);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 22);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(105, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Page number format:";
			// 
			// ThumbnailViewAppearanceForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(298, 396);
			this.Name = "ThumbnailViewAppearanceForm";
			this.m_pnlCaption.ResumeLayout(false);
			this.m_pnlContent.ResumeLayout(false);
			this.m_pnlContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
			this.m_grpPagesPaddingSmall.ResumeLayout(false);
			this.m_grpPagesPaddingSmall.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numThumbnailWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numThumbnailHeight)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
	#endregion
}
