namespace C1.Win.CalviNix.Design
{
	internal partial class NavBarPropsForm
	{
		private System.ComponentModel.IContainer components;
		#region Windows Form Designer generated code

		System.Windows.Forms.Label label6;
		System.Windows.Forms.Label label5;
		System.Windows.Forms.Label label9;
		System.Windows.Forms.Label label8;
		System.Windows.Forms.Label label10;
		System.Windows.Forms.Label label3;
		C1.Util.Design.FontPicker fntButtonFont;
		System.Windows.Forms.NumericUpDown nudTextImageGap;
		System.Windows.Forms.NumericUpDown nudImageIndent;
		System.Windows.Forms.NumericUpDown nudStripHeight;
		System.Windows.Forms.NumericUpDown nudButtonHeight;
		System.Windows.Forms.ComboBox cmbVisualStyle;
		System.Windows.Forms.NumericUpDown nudScalingHeight;
		System.Windows.Forms.NumericUpDown nudScalingWidth;
		System.Windows.Forms.Label label7;
		System.Windows.Forms.Label label13;
		System.Windows.Forms.Label label15;
		System.Windows.Forms.Label label14;
		System.Windows.Forms.GroupBox groupBox4;
		System.Windows.Forms.GroupBox groupBox3;
		System.Windows.Forms.Label label16;
		System.Windows.Forms.NumericUpDown nudPanelHeaderHeight;
		System.Windows.Forms.NumericUpDown nudSectionHeaderHeight;
		C1.Util.Design.FontPicker fntSectionHeaderFont;
		C1.Util.Design.FontPicker fntPanelHeaderFont;
		System.Windows.Forms.NumericUpDown nudSectionHeaderIndent;
		System.Windows.Forms.GroupBox groupBox5;
		private C1.Util.Design.FontPicker m_fpicFont;
		System.Windows.Forms.Label label17;
		private C1.Util.Design.ColorPicker m_cpicForeColor;
		private C1.Util.Design.ColorPicker m_cpicBackColor;
		System.Windows.Forms.Label label18;
		System.Windows.Forms.Label label19;
		System.Windows.Forms.Label label20;
		System.Windows.Forms.Label label21;
		System.Windows.Forms.Label label22;

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
#pragma warning disable 1591
		protected override void Dispose( bool disposing )
#pragma warning restore 1591
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.nudScalingHeight = new System.Windows.Forms.NumericUpDown();
			this.nudScalingWidth = new System.Windows.Forms.NumericUpDown();
			this.cmbVisualStyle = new System.Windows.Forms.ComboBox();
			this.nudButtonHeight = new System.Windows.Forms.NumericUpDown();
			this.nudStripHeight = new System.Windows.Forms.NumericUpDown();
			this.nudImageIndent = new System.Windows.Forms.NumericUpDown();
			this.nudTextImageGap = new System.Windows.Forms.NumericUpDown();
			this.fntButtonFont = new C1.Util.Design.FontPicker();
			this.label7 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.m_cpicForeColor = new C1.Util.Design.ColorPicker();
			this.label19 = new System.Windows.Forms.Label();
			this.m_cpicBackColor = new C1.Util.Design.ColorPicker();
			this.label18 = new System.Windows.Forms.Label();
			this.fntSectionHeaderFont = new C1.Util.Design.FontPicker();
			this.fntPanelHeaderFont = new C1.Util.Design.FontPicker();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.nudSectionHeaderIndent = new System.Windows.Forms.NumericUpDown();
			this.label20 = new System.Windows.Forms.Label();
			this.nudPanelHeaderHeight = new System.Windows.Forms.NumericUpDown();
			this.label21 = new System.Windows.Forms.Label();
			this.nudSectionHeaderHeight = new System.Windows.Forms.NumericUpDown();
			this.label22 = new System.Windows.Forms.Label();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.m_fpicFont = new C1.Util.Design.FontPicker();
			this.label17 = new System.Windows.Forms.Label();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudScalingHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudScalingWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudButtonHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudStripHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudImageIndent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTextImageGap)).BeginInit();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSectionHeaderIndent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPanelHeaderHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSectionHeaderHeight)).BeginInit();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(478, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.groupBox5);
			this.panelContent.Controls.Add(this.groupBox4);
			this.panelContent.Controls.Add(this.groupBox3);
			this.panelContent.Size = new System.Drawing.Size(478, 402);
			this.panelContent.TabIndex = 0;
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox3, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox4, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox5, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Location = new System.Drawing.Point(3, 383);
			this.linkResetToDefault.TabIndex = 3;
			this.toolTip1.SetToolTip(this.linkResetToDefault, "Reset all properties shown in this window to their default values");
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(460, 15);
			this.labFormCaption.TabIndex = 0;
			this.labFormCaption.Text = "C1NavBar properties";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 22);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(76, 13);
			this.label5.TabIndex = 0;
			this.label5.Text = "Button height:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(6, 51);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(48, 13);
			this.label6.TabIndex = 2;
			this.label6.Text = "Buttons:";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(218, 49);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(164, 13);
			this.label8.TabIndex = 6;
			this.label8.Text = "Image indent:";
			this.label8.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(218, 76);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(164, 13);
			this.label9.TabIndex = 10;
			this.label9.Text = "Text-image gap:";
			this.label9.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(6, 49);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(66, 13);
			this.label10.TabIndex = 4;
			this.label10.Text = "Strip height:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(7, 158);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 13);
			this.label3.TabIndex = 19;
			this.label3.Text = "Visual style:";
			// 
			// nudScalingHeight
			// 
			this.nudScalingHeight.Location = new System.Drawing.Point(327, 128);
			this.nudScalingHeight.Name = "nudScalingHeight";
			this.nudScalingHeight.Size = new System.Drawing.Size(60, 21);
			this.nudScalingHeight.TabIndex = 18;
			this.nudScalingHeight.ValueChanged += new System.EventHandler(this.nudScalingHeight_ValueChanged);
			// 
			// nudScalingWidth
			// 
			this.nudScalingWidth.Location = new System.Drawing.Point(190, 128);
			this.nudScalingWidth.Name = "nudScalingWidth";
			this.nudScalingWidth.Size = new System.Drawing.Size(60, 21);
			this.nudScalingWidth.TabIndex = 16;
			this.nudScalingWidth.ValueChanged += new System.EventHandler(this.nudScalingWidth_ValueChanged);
			// 
			// cmbVisualStyle
			// 
			this.cmbVisualStyle.FormattingEnabled = true;
			this.cmbVisualStyle.Location = new System.Drawing.Point(129, 155);
			this.cmbVisualStyle.Name = "cmbVisualStyle";
			this.cmbVisualStyle.Size = new System.Drawing.Size(121, 21);
			this.cmbVisualStyle.TabIndex = 20;
			this.cmbVisualStyle.SelectedIndexChanged += new System.EventHandler(this.cmbVisualStyle_SelectedIndexChanged);
			// 
			// nudButtonHeight
			// 
			this.nudButtonHeight.Location = new System.Drawing.Point(129, 20);
			this.nudButtonHeight.Name = "nudButtonHeight";
			this.nudButtonHeight.Size = new System.Drawing.Size(60, 21);
			this.nudButtonHeight.TabIndex = 1;
			this.nudButtonHeight.ValueChanged += new System.EventHandler(this.nudButtonHeight_ValueChanged);
			// 
			// nudStripHeight
			// 
			this.nudStripHeight.Location = new System.Drawing.Point(129, 47);
			this.nudStripHeight.Name = "nudStripHeight";
			this.nudStripHeight.Size = new System.Drawing.Size(60, 21);
			this.nudStripHeight.TabIndex = 5;
			this.nudStripHeight.ValueChanged += new System.EventHandler(this.nudStripHeight_ValueChanged);
			// 
			// nudImageIndent
			// 
			this.nudImageIndent.Location = new System.Drawing.Point(388, 47);
			this.nudImageIndent.Name = "nudImageIndent";
			this.nudImageIndent.Size = new System.Drawing.Size(60, 21);
			this.nudImageIndent.TabIndex = 7;
			this.nudImageIndent.ValueChanged += new System.EventHandler(this.nudImageIndent_ValueChanged);
			// 
			// nudTextImageGap
			// 
			this.nudTextImageGap.Location = new System.Drawing.Point(388, 74);
			this.nudTextImageGap.Name = "nudTextImageGap";
			this.nudTextImageGap.Size = new System.Drawing.Size(60, 21);
			this.nudTextImageGap.TabIndex = 11;
			this.nudTextImageGap.ValueChanged += new System.EventHandler(this.nudTextImageGap_ValueChanged);
			// 
			// fntButtonFont
			// 
			this.fntButtonFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.fntButtonFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fntButtonFont.FormattingEnabled = true;
			this.fntButtonFont.Location = new System.Drawing.Point(100, 48);
			this.fntButtonFont.Name = "fntButtonFont";
			this.fntButtonFont.Size = new System.Drawing.Size(348, 22);
			this.fntButtonFont.TabIndex = 3;
			this.fntButtonFont.ValueChanged += new System.EventHandler(this.fontPicker1_ValueChanged);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(6, 76);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(107, 13);
			this.label7.TabIndex = 8;
			this.label7.Text = "Panel header height:";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(6, 79);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(79, 13);
			this.label13.TabIndex = 4;
			this.label13.Text = "Panel headers:";
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(6, 103);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(116, 13);
			this.label14.TabIndex = 12;
			this.label14.Text = "Section header height:";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(6, 107);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(88, 13);
			this.label15.TabIndex = 6;
			this.label15.Text = "Section headers:";
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(218, 22);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(164, 13);
			this.label16.TabIndex = 2;
			this.label16.Text = "Section header indent:";
			this.label16.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.m_cpicForeColor);
			this.groupBox3.Controls.Add(this.label19);
			this.groupBox3.Controls.Add(this.m_cpicBackColor);
			this.groupBox3.Controls.Add(this.label18);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(12, 144);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(454, 48);
			this.groupBox3.TabIndex = 1;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Colors";
			// 
			// m_cpicForeColor
			// 
			this.m_cpicForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cpicForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cpicForeColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.m_cpicForeColor.FormattingEnabled = true;
			this.m_cpicForeColor.Location = new System.Drawing.Point(101, 20);
			this.m_cpicForeColor.Name = "m_cpicForeColor";
			this.m_cpicForeColor.Size = new System.Drawing.Size(121, 22);
			this.m_cpicForeColor.TabIndex = 1;
			this.m_cpicForeColor.ValueChanged += new System.EventHandler(this.m_cpicForeColor_ValueChanged);
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(6, 23);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(33, 13);
			this.label19.TabIndex = 0;
			this.label19.Text = "Text:";
			// 
			// m_cpicBackColor
			// 
			this.m_cpicBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cpicBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cpicBackColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.m_cpicBackColor.FormattingEnabled = true;
			this.m_cpicBackColor.Location = new System.Drawing.Point(327, 20);
			this.m_cpicBackColor.Name = "m_cpicBackColor";
			this.m_cpicBackColor.Size = new System.Drawing.Size(121, 22);
			this.m_cpicBackColor.TabIndex = 3;
			this.m_cpicBackColor.ValueChanged += new System.EventHandler(this.m_cpicBackColor_ValueChanged);
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(194, 23);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(127, 13);
			this.label18.TabIndex = 2;
			this.label18.Text = "Background:";
			this.label18.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// fntSectionHeaderFont
			// 
			this.fntSectionHeaderFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.fntSectionHeaderFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fntSectionHeaderFont.FormattingEnabled = true;
			this.fntSectionHeaderFont.Location = new System.Drawing.Point(100, 104);
			this.fntSectionHeaderFont.Name = "fntSectionHeaderFont";
			this.fntSectionHeaderFont.Size = new System.Drawing.Size(348, 22);
			this.fntSectionHeaderFont.TabIndex = 7;
			this.fntSectionHeaderFont.ValueChanged += new System.EventHandler(this.fntSectionHeaderFont_ValueChanged);
			// 
			// fntPanelHeaderFont
			// 
			this.fntPanelHeaderFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.fntPanelHeaderFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fntPanelHeaderFont.FormattingEnabled = true;
			this.fntPanelHeaderFont.Location = new System.Drawing.Point(100, 76);
			this.fntPanelHeaderFont.Name = "fntPanelHeaderFont";
			this.fntPanelHeaderFont.Size = new System.Drawing.Size(348, 22);
			this.fntPanelHeaderFont.TabIndex = 5;
			this.fntPanelHeaderFont.ValueChanged += new System.EventHandler(this.fntPanelHeaderFont_ValueChanged);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.nudScalingHeight);
			this.groupBox4.Controls.Add(this.nudSectionHeaderIndent);
			this.groupBox4.Controls.Add(this.nudScalingWidth);
			this.groupBox4.Controls.Add(this.label20);
			this.groupBox4.Controls.Add(this.cmbVisualStyle);
			this.groupBox4.Controls.Add(this.nudPanelHeaderHeight);
			this.groupBox4.Controls.Add(this.label3);
			this.groupBox4.Controls.Add(this.label21);
			this.groupBox4.Controls.Add(this.nudSectionHeaderHeight);
			this.groupBox4.Controls.Add(this.label5);
			this.groupBox4.Controls.Add(this.nudButtonHeight);
			this.groupBox4.Controls.Add(this.label16);
			this.groupBox4.Controls.Add(this.nudTextImageGap);
			this.groupBox4.Controls.Add(this.label10);
			this.groupBox4.Controls.Add(this.nudImageIndent);
			this.groupBox4.Controls.Add(this.label14);
			this.groupBox4.Controls.Add(this.nudStripHeight);
			this.groupBox4.Controls.Add(this.label7);
			this.groupBox4.Controls.Add(this.label22);
			this.groupBox4.Controls.Add(this.label9);
			this.groupBox4.Controls.Add(this.label8);
			this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox4.Location = new System.Drawing.Point(12, 198);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(454, 182);
			this.groupBox4.TabIndex = 0;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Layout";
			// 
			// nudSectionHeaderIndent
			// 
			this.nudSectionHeaderIndent.Location = new System.Drawing.Point(388, 20);
			this.nudSectionHeaderIndent.Name = "nudSectionHeaderIndent";
			this.nudSectionHeaderIndent.Size = new System.Drawing.Size(60, 21);
			this.nudSectionHeaderIndent.TabIndex = 3;
			this.nudSectionHeaderIndent.ValueChanged += new System.EventHandler(this.nudSectionHeaderIndent_ValueChanged);
			// 
			// label20
			// 
			this.label20.Location = new System.Drawing.Point(109, 130);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(75, 13);
			this.label20.TabIndex = 15;
			this.label20.Text = "Width:";
			this.label20.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// nudPanelHeaderHeight
			// 
			this.nudPanelHeaderHeight.Location = new System.Drawing.Point(129, 74);
			this.nudPanelHeaderHeight.Name = "nudPanelHeaderHeight";
			this.nudPanelHeaderHeight.Size = new System.Drawing.Size(60, 21);
			this.nudPanelHeaderHeight.TabIndex = 9;
			this.nudPanelHeaderHeight.ValueChanged += new System.EventHandler(this.nudPanelHeaderHeight_ValueChanged);
			// 
			// label21
			// 
			this.label21.Location = new System.Drawing.Point(261, 130);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(60, 13);
			this.label21.TabIndex = 17;
			this.label21.Text = "Height:";
			this.label21.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// nudSectionHeaderHeight
			// 
			this.nudSectionHeaderHeight.Location = new System.Drawing.Point(129, 101);
			this.nudSectionHeaderHeight.Name = "nudSectionHeaderHeight";
			this.nudSectionHeaderHeight.Size = new System.Drawing.Size(60, 21);
			this.nudSectionHeaderHeight.TabIndex = 13;
			this.nudSectionHeaderHeight.ValueChanged += new System.EventHandler(this.nudSectionHeaderHeight_ValueChanged);
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new System.Drawing.Point(6, 130);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(97, 13);
			this.label22.TabIndex = 14;
			this.label22.Text = "Image scaling size:";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.fntSectionHeaderFont);
			this.groupBox5.Controls.Add(this.m_fpicFont);
			this.groupBox5.Controls.Add(this.fntPanelHeaderFont);
			this.groupBox5.Controls.Add(this.label17);
			this.groupBox5.Controls.Add(this.label15);
			this.groupBox5.Controls.Add(this.fntButtonFont);
			this.groupBox5.Controls.Add(this.label6);
			this.groupBox5.Controls.Add(this.label13);
			this.groupBox5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox5.Location = new System.Drawing.Point(12, 6);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(454, 132);
			this.groupBox5.TabIndex = 0;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Fonts";
			// 
			// m_fpicFont
			// 
			this.m_fpicFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_fpicFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_fpicFont.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_fpicFont.FormattingEnabled = true;
			this.m_fpicFont.Location = new System.Drawing.Point(100, 20);
			this.m_fpicFont.Name = "m_fpicFont";
			this.m_fpicFont.Size = new System.Drawing.Size(348, 22);
			this.m_fpicFont.TabIndex = 1;
			this.m_fpicFont.ValueChanged += new System.EventHandler(this.m_fpicFont_ValueChanged);
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(6, 23);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(50, 13);
			this.label17.TabIndex = 0;
			this.label17.Text = "Content:";
			// 
			// NavBarPropsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(478, 421);
			this.Name = "NavBarPropsForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudScalingHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudScalingWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudButtonHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudStripHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudImageIndent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTextImageGap)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSectionHeaderIndent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPanelHeaderHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSectionHeaderHeight)).EndInit();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
