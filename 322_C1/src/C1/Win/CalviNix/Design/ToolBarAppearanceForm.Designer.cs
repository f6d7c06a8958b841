namespace C1.Win.CalviNix.Design
{
	partial class ToolBarAppearanceForm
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

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cpicDarkColor = new C1.Util.Design.ColorPicker();
			this.cpicLightColor = new C1.Util.Design.ColorPicker();
			this.nudBorderWidth = new System.Windows.Forms.NumericUpDown();
			this.cmbBorderStyle = new System.Windows.Forms.ComboBox();
			this.chkBorderBottomEdge = new System.Windows.Forms.CheckBox();
			this.chkBorderRightEdge = new System.Windows.Forms.CheckBox();
			this.chkBorderTopEdge = new System.Windows.Forms.CheckBox();
			this.chkBorderLeftEdge = new System.Windows.Forms.CheckBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.txtText = new C1.Util.Design.EscTextBox();
			this.fpicFont = new C1.Util.Design.FontPicker();
			this.label10 = new System.Windows.Forms.Label();
			this.cpicForeColor = new C1.Util.Design.ColorPicker();
			this.cpicForeHiColor = new C1.Util.Design.ColorPicker();
			this.cpicBackColor = new C1.Util.Design.ColorPicker();
			this.cpicBackHiColor = new C1.Util.Design.ColorPicker();
			this.label11 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label14 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.chkBackImageInImageBar = new System.Windows.Forms.CheckBox();
			this.cmbBackgroundImageLayout = new System.Windows.Forms.ComboBox();
			this.ipicBackgroundImage = new C1.Util.Design.ImagePicker();
			this.label16 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cmbVisualStyle = new System.Windows.Forms.ComboBox();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudBorderWidth)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(478, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.groupBox4);
			this.panelContent.Controls.Add(this.groupBox3);
			this.panelContent.Controls.Add(this.groupBox2);
			this.panelContent.Controls.Add(this.groupBox1);
			this.panelContent.Size = new System.Drawing.Size(478, 370);
			this.panelContent.TabIndex = 0;
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox2, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox3, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox4, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Location = new System.Drawing.Point(3, 342);
			this.linkResetToDefault.TabIndex = 0;
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(460, 15);
			this.labFormCaption.TabIndex = 0;
			this.labFormCaption.Text = "Appearance";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cpicDarkColor);
			this.groupBox1.Controls.Add(this.cpicLightColor);
			this.groupBox1.Controls.Add(this.nudBorderWidth);
			this.groupBox1.Controls.Add(this.cmbBorderStyle);
			this.groupBox1.Controls.Add(this.chkBorderBottomEdge);
			this.groupBox1.Controls.Add(this.chkBorderRightEdge);
			this.groupBox1.Controls.Add(this.chkBorderTopEdge);
			this.groupBox1.Controls.Add(this.chkBorderLeftEdge);
			this.groupBox1.Controls.Add(this.label8);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.label17);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 241);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(454, 98);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Border";
			// 
			// cpicDarkColor
			// 
			this.cpicDarkColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cpicDarkColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cpicDarkColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.cpicDarkColor.FormattingEnabled = true;
			this.cpicDarkColor.Location = new System.Drawing.Point(327, 47);
			this.cpicDarkColor.Name = "m_cpicDarkColor";
			this.cpicDarkColor.Size = new System.Drawing.Size(121, 22);
			this.cpicDarkColor.TabIndex = 3;
			this.toolTip1.SetToolTip(this.cpicDarkColor, "Border dark color");
			this.cpicDarkColor.ValueChanged += new System.EventHandler(this.cpicBorderDarkColor_ValueChanged);
			// 
			// cpicLightColor
			// 
			this.cpicLightColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cpicLightColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cpicLightColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.cpicLightColor.FormattingEnabled = true;
			this.cpicLightColor.Location = new System.Drawing.Point(79, 47);
			this.cpicLightColor.Name = "m_cpicLightColor";
			this.cpicLightColor.Size = new System.Drawing.Size(121, 22);
			this.cpicLightColor.TabIndex = 1;
			this.toolTip1.SetToolTip(this.cpicLightColor, "Border light color");
			this.cpicLightColor.ValueChanged += new System.EventHandler(this.cpicBorderLightColor_ValueChanged);
			// 
			// nudBorderWidth
			// 
			this.nudBorderWidth.Location = new System.Drawing.Point(388, 20);
			this.nudBorderWidth.Name = "m_nudBorderWidth";
			this.nudBorderWidth.Size = new System.Drawing.Size(60, 21);
			this.nudBorderWidth.TabIndex = 2;
			this.toolTip1.SetToolTip(this.nudBorderWidth, "Border width");
			this.nudBorderWidth.ValueChanged += new System.EventHandler(this.nudBorderWidth_ValueChanged);
			// 
			// cmbBorderStyle
			// 
			this.cmbBorderStyle.FormattingEnabled = true;
			this.cmbBorderStyle.Location = new System.Drawing.Point(79, 20);
			this.cmbBorderStyle.Name = "m_cmbBorderStyle";
			this.cmbBorderStyle.Size = new System.Drawing.Size(121, 21);
			this.cmbBorderStyle.TabIndex = 0;
			this.toolTip1.SetToolTip(this.cmbBorderStyle, "Border style");
			this.cmbBorderStyle.SelectedIndexChanged += new System.EventHandler(this.cmbBorderStyle_SelectedIndexChanged);
			// 
			// chkBorderBottomEdge
			// 
			this.chkBorderBottomEdge.AutoSize = true;
			this.chkBorderBottomEdge.Location = new System.Drawing.Point(327, 75);
			this.chkBorderBottomEdge.Name = "m_chkBorderBottomEdge";
			this.chkBorderBottomEdge.Size = new System.Drawing.Size(60, 17);
			this.chkBorderBottomEdge.TabIndex = 8;
			this.chkBorderBottomEdge.Text = "Bottom";
			this.toolTip1.SetToolTip(this.chkBorderBottomEdge, "Bottom border edge visibility");
			this.chkBorderBottomEdge.UseVisualStyleBackColor = true;
			this.chkBorderBottomEdge.CheckedChanged += new System.EventHandler(this.chkBorderBottomEdge_CheckedChanged);
			// 
			// chkBorderRightEdge
			// 
			this.chkBorderRightEdge.AutoSize = true;
			this.chkBorderRightEdge.Location = new System.Drawing.Point(158, 75);
			this.chkBorderRightEdge.Name = "m_chkBorderRightEdge";
			this.chkBorderRightEdge.Size = new System.Drawing.Size(51, 17);
			this.chkBorderRightEdge.TabIndex = 6;
			this.chkBorderRightEdge.Text = "Right";
			this.toolTip1.SetToolTip(this.chkBorderRightEdge, "Right border edge visibility");
			this.chkBorderRightEdge.UseVisualStyleBackColor = true;
			this.chkBorderRightEdge.CheckedChanged += new System.EventHandler(this.chkBorderRightEdge_CheckedChanged);
			// 
			// chkBorderTopEdge
			// 
			this.chkBorderTopEdge.AutoSize = true;
			this.chkBorderTopEdge.Location = new System.Drawing.Point(243, 75);
			this.chkBorderTopEdge.Name = "m_chkBorderTopEdge";
			this.chkBorderTopEdge.Size = new System.Drawing.Size(44, 17);
			this.chkBorderTopEdge.TabIndex = 7;
			this.chkBorderTopEdge.Text = "Top";
			this.toolTip1.SetToolTip(this.chkBorderTopEdge, "Top border edge visibility");
			this.chkBorderTopEdge.UseVisualStyleBackColor = true;
			this.chkBorderTopEdge.CheckedChanged += new System.EventHandler(this.chkBorderTopEdge_CheckedChanged);
			// 
			// chkBorderLeftEdge
			// 
			this.chkBorderLeftEdge.AutoSize = true;
			this.chkBorderLeftEdge.Location = new System.Drawing.Point(79, 75);
			this.chkBorderLeftEdge.Name = "m_chkBorderLeftEdge";
			this.chkBorderLeftEdge.Size = new System.Drawing.Size(45, 17);
			this.chkBorderLeftEdge.TabIndex = 5;
			this.chkBorderLeftEdge.Text = "Left";
			this.toolTip1.SetToolTip(this.chkBorderLeftEdge, "Left border edge visibility");
			this.chkBorderLeftEdge.UseVisualStyleBackColor = true;
			this.chkBorderLeftEdge.CheckedChanged += new System.EventHandler(this.chkBorderLeftEdge_CheckedChanged);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(240, 50);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(81, 13);
			this.label8.TabIndex = 6;
			this.label8.Text = "Dark color:";
			this.label8.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip1.SetToolTip(this.label8, "Border dark color");
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(6, 50);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(60, 13);
			this.label7.TabIndex = 4;
			this.label7.Text = "Light color:";
			this.toolTip1.SetToolTip(this.label7, "Border light color");
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(302, 23);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(80, 13);
			this.label6.TabIndex = 2;
			this.label6.Text = "Width:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip1.SetToolTip(this.label6, "Border width");
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(6, 76);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(40, 13);
			this.label17.TabIndex = 4;
			this.label17.Text = "Edges:";
			this.toolTip1.SetToolTip(this.label17, "Border edges visibility");
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 23);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(35, 13);
			this.label5.TabIndex = 0;
			this.label5.Text = "Style:";
			this.toolTip1.SetToolTip(this.label5, "Border style");
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(6, 47);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(33, 13);
			this.label9.TabIndex = 0;
			this.label9.Text = "Text:";
			this.toolTip1.SetToolTip(this.label9, "Toolbar text (shows as form caption when toolbar is floating)");
			// 
			// txtText
			// 
			this.txtText.Location = new System.Drawing.Point(79, 43);
			this.txtText.Name = "m_txtText";
			this.txtText.Size = new System.Drawing.Size(100, 21);
			this.txtText.TabIndex = 1;
			this.toolTip1.SetToolTip(this.txtText, "Toolbar text (shows as form caption when toolbar is floating)");
			this.txtText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtText_KeyPress);
			this.txtText.Validated += new System.EventHandler(this.txtText_Validated);
			// 
			// fpicFont
			// 
			this.fpicFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.fpicFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fpicFont.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.fpicFont.FormattingEnabled = true;
			this.fpicFont.Location = new System.Drawing.Point(234, 43);
			this.fpicFont.Name = "m_fpicFont";
			this.fpicFont.Size = new System.Drawing.Size(214, 22);
			this.fpicFont.TabIndex = 2;
			this.toolTip1.SetToolTip(this.fpicFont, "Toolbar font");
			this.fpicFont.ValueChanged += new System.EventHandler(this.fpicFont_ValueChanged);
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(164, 47);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(64, 13);
			this.label10.TabIndex = 2;
			this.label10.Text = "Font:";
			this.label10.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip1.SetToolTip(this.label10, "Toolbar font");
			// 
			// cpicForeColor
			// 
			this.cpicForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cpicForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cpicForeColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.cpicForeColor.FormattingEnabled = true;
			this.cpicForeColor.Location = new System.Drawing.Point(79, 20);
			this.cpicForeColor.Name = "m_cpicForeColor";
			this.cpicForeColor.Size = new System.Drawing.Size(121, 22);
			this.cpicForeColor.TabIndex = 0;
			this.toolTip1.SetToolTip(this.cpicForeColor, "Foreground color");
			this.cpicForeColor.ValueChanged += new System.EventHandler(this.cpicForeColor_ValueChanged);
			// 
			// cpicForeHiColor
			// 
			this.cpicForeHiColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cpicForeHiColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cpicForeHiColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.cpicForeHiColor.FormattingEnabled = true;
			this.cpicForeHiColor.Location = new System.Drawing.Point(327, 20);
			this.cpicForeHiColor.Name = "m_cpicForeHiColor";
			this.cpicForeHiColor.Size = new System.Drawing.Size(121, 22);
			this.cpicForeHiColor.TabIndex = 2;
			this.toolTip1.SetToolTip(this.cpicForeHiColor, "Foreground highlight color");
			this.cpicForeHiColor.ValueChanged += new System.EventHandler(this.cpicForeHiColor_ValueChanged);
			// 
			// cpicBackColor
			// 
			this.cpicBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cpicBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cpicBackColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.cpicBackColor.FormattingEnabled = true;
			this.cpicBackColor.Location = new System.Drawing.Point(79, 48);
			this.cpicBackColor.Name = "m_cpicBackColor";
			this.cpicBackColor.Size = new System.Drawing.Size(121, 22);
			this.cpicBackColor.TabIndex = 1;
			this.toolTip1.SetToolTip(this.cpicBackColor, "Background color");
			this.cpicBackColor.ValueChanged += new System.EventHandler(this.cpicBackColor_ValueChanged);
			// 
			// cpicBackHiColor
			// 
			this.cpicBackHiColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cpicBackHiColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cpicBackHiColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.cpicBackHiColor.FormattingEnabled = true;
			this.cpicBackHiColor.Location = new System.Drawing.Point(327, 48);
			this.cpicBackHiColor.Name = "m_cpicBackHiColor";
			this.cpicBackHiColor.Size = new System.Drawing.Size(121, 22);
			this.cpicBackHiColor.TabIndex = 3;
			this.toolTip1.SetToolTip(this.cpicBackHiColor, "Background highlight color");
			this.cpicBackHiColor.ValueChanged += new System.EventHandler(this.cpicBackHiColor_ValueChanged);
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(234, 23);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(87, 13);
			this.label11.TabIndex = 2;
			this.label11.Text = "Highlight:";
			this.label11.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip1.SetToolTip(this.label11, "Foreground highlight color");
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cpicForeColor);
			this.groupBox2.Controls.Add(this.cpicBackHiColor);
			this.groupBox2.Controls.Add(this.label14);
			this.groupBox2.Controls.Add(this.label13);
			this.groupBox2.Controls.Add(this.label12);
			this.groupBox2.Controls.Add(this.label11);
			this.groupBox2.Controls.Add(this.cpicBackColor);
			this.groupBox2.Controls.Add(this.cpicForeHiColor);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(12, 84);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(454, 76);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Colors";
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(234, 51);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(87, 13);
			this.label14.TabIndex = 6;
			this.label14.Text = "Highlight:";
			this.label14.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip1.SetToolTip(this.label14, "Background highlight color");
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(6, 51);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(67, 13);
			this.label13.TabIndex = 4;
			this.label13.Text = "Background:";
			this.toolTip1.SetToolTip(this.label13, "Background color");
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(6, 23);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(67, 13);
			this.label12.TabIndex = 0;
			this.label12.Text = "Foreground:";
			this.toolTip1.SetToolTip(this.label12, "Foreground color");
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.chkBackImageInImageBar);
			this.groupBox3.Controls.Add(this.cmbBackgroundImageLayout);
			this.groupBox3.Controls.Add(this.ipicBackgroundImage);
			this.groupBox3.Controls.Add(this.label16);
			this.groupBox3.Controls.Add(this.label15);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(12, 166);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(454, 69);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Background Image";
			// 
			// chkBackImageInImageBar
			// 
			this.chkBackImageInImageBar.AutoSize = true;
			this.chkBackImageInImageBar.Location = new System.Drawing.Point(79, 48);
			this.chkBackImageInImageBar.Name = "m_chkBackImageInImageBar";
			this.chkBackImageInImageBar.Size = new System.Drawing.Size(113, 17);
			this.chkBackImageInImageBar.TabIndex = 2;
			this.chkBackImageInImageBar.Text = "Show in image bar";
			this.toolTip1.SetToolTip(this.chkBackImageInImageBar, "Show background image in image bar when toolbar\'s style is DropDownMenu");
			this.chkBackImageInImageBar.UseVisualStyleBackColor = true;
			this.chkBackImageInImageBar.CheckedChanged += new System.EventHandler(this.chkBackImageInImageBar_CheckedChanged);
			// 
			// cmbBackgroundImageLayout
			// 
			this.cmbBackgroundImageLayout.FormattingEnabled = true;
			this.cmbBackgroundImageLayout.Location = new System.Drawing.Point(327, 20);
			this.cmbBackgroundImageLayout.Name = "m_cmbBackgroundImageLayout";
			this.cmbBackgroundImageLayout.Size = new System.Drawing.Size(121, 21);
			this.cmbBackgroundImageLayout.TabIndex = 1;
			this.toolTip1.SetToolTip(this.cmbBackgroundImageLayout, "Background image layout");
			this.cmbBackgroundImageLayout.SelectedIndexChanged += new System.EventHandler(this.cmbBackgroundImageLayout_SelectedIndexChanged);
			// 
			// ipicBackgroundImage
			// 
			this.ipicBackgroundImage.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.ipicBackgroundImage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ipicBackgroundImage.FormattingEnabled = true;
			this.ipicBackgroundImage.Location = new System.Drawing.Point(79, 20);
			this.ipicBackgroundImage.Name = "m_ipicBackgroundImage";
			this.ipicBackgroundImage.Size = new System.Drawing.Size(121, 22);
			this.ipicBackgroundImage.TabIndex = 0;
			this.toolTip1.SetToolTip(this.ipicBackgroundImage, "Background image");
			this.ipicBackgroundImage.ValueChanged += new System.EventHandler(this.ipicBackgroundImage_ValueChanged);
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(237, 23);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(84, 13);
			this.label16.TabIndex = 2;
			this.label16.Text = "Layout:";
			this.label16.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip1.SetToolTip(this.label16, "Background image layout");
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(6, 23);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(41, 13);
			this.label15.TabIndex = 0;
			this.label15.Text = "Image:";
			this.toolTip1.SetToolTip(this.label15, "Background image");
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.label1);
			this.groupBox4.Controls.Add(this.cmbVisualStyle);
			this.groupBox4.Controls.Add(this.txtText);
			this.groupBox4.Controls.Add(this.label9);
			this.groupBox4.Controls.Add(this.fpicFont);
			this.groupBox4.Controls.Add(this.label10);
			this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox4.Location = new System.Drawing.Point(12, 6);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(454, 72);
			this.groupBox4.TabIndex = 0;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "General";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 17);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 13);
			this.label1.TabIndex = 6;
			this.label1.Text = "Visual style:";
			// 
			// cmbVisualStyle
			// 
			this.cmbVisualStyle.FormattingEnabled = true;
			this.cmbVisualStyle.Location = new System.Drawing.Point(79, 14);
			this.cmbVisualStyle.Name = "m_cmbVisualStyle";
			this.cmbVisualStyle.Size = new System.Drawing.Size(155, 21);
			this.cmbVisualStyle.TabIndex = 0;
			this.cmbVisualStyle.SelectedIndexChanged += new System.EventHandler(this.cmbVisualStyle_SelectedIndexChanged);
			// 
			// ToolBarAppearanceForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(478, 389);
			this.Name = "ToolBarAppearanceForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudBorderWidth)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.CheckBox chkBorderLeftEdge;
		private C1.Util.Design.ColorPicker cpicDarkColor;
		private C1.Util.Design.ColorPicker cpicLightColor;
		private System.Windows.Forms.NumericUpDown nudBorderWidth;
		private System.Windows.Forms.ComboBox cmbBorderStyle;
		private System.Windows.Forms.CheckBox chkBorderBottomEdge;
		private System.Windows.Forms.CheckBox chkBorderRightEdge;
		private System.Windows.Forms.CheckBox chkBorderTopEdge;
		private C1.Util.Design.EscTextBox txtText;
		private System.Windows.Forms.Label label9;
		private C1.Util.Design.FontPicker fpicFont;
		private System.Windows.Forms.Label label10;
		private C1.Util.Design.ColorPicker cpicBackHiColor;
		private C1.Util.Design.ColorPicker cpicBackColor;
		private C1.Util.Design.ColorPicker cpicForeHiColor;
		private C1.Util.Design.ColorPicker cpicForeColor;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.ComboBox cmbBackgroundImageLayout;
		private C1.Util.Design.ImagePicker ipicBackgroundImage;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.CheckBox chkBackImageInImageBar;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cmbVisualStyle;
	}
}
