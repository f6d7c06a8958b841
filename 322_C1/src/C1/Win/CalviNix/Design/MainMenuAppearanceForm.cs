/*
 * Edits the appearance properties of a main menu element from a floating designer panel. Each
 * picker, combo box and check box is tied to one property by name. RefreshControlsValues loads all
 * of them from the element, and each change handler writes its control's value straight back with
 * SetValue. RefreshControlsState reports whether any of the nine properties can be reset, and
 * ResetValuesToDefault resets all nine. The constructor localizes the form and then replaces the
 * designer's tooltip texts with localized strings.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.CalviNix.Design
{
	internal class MainMenuAppearanceForm : BaseFloatieForm
	{
		private C1MainMenu _menu;

		public MainMenuAppearanceForm()
			: base()
		{
			InitializeComponent();
		}

		public MainMenuAppearanceForm(object component)
			: base(component)
		{
			InitializeComponent();

			// L10n:
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.CalviNix.Localization.DesignStrings), this, typeof(MainMenuAppearanceForm));
			
			// _element comes from the base form; _menu is null when that element is not a
			// C1MainMenu.
			_menu = _element as C1MainMenu;

			// Runs after InitializeComponent, so these localized tooltips replace the English
			// texts the designer code assigns; each label shares the tooltip of the control beside
			// it.
			toolTip1.SetToolTip(fpicFont, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuAppearance.FontToolTip);
			toolTip1.SetToolTip(label10, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuAppearance.FontToolTip);
			toolTip1.SetToolTip(cpicForeColor, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ForeColorToolTip);
			toolTip1.SetToolTip(cpicForeHiColor, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ForeHiColorToolTip);
			toolTip1.SetToolTip(cpicBackColor, C1.Win.CalviNix.Localization.DesignStrings.Floaties.BackColorToolTip);
			toolTip1.SetToolTip(cpicBackHiColor, C1.Win.CalviNix.Localization.DesignStrings.Floaties.BackHiColorToolTip);

			toolTip1.SetToolTip(label11, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ForeHiColorToolTip);
			toolTip1.SetToolTip(label14, C1.Win.CalviNix.Localization.DesignStrings.Floaties.BackHiColorToolTip);
			toolTip1.SetToolTip(label13, C1.Win.CalviNix.Localization.DesignStrings.Floaties.BackColorToolTip);
			toolTip1.SetToolTip(label12, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ForeColorToolTip);

			toolTip1.SetToolTip(chkBackImageInImageBar, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuAppearance.BackImageInImageBarToolTip);
			toolTip1.SetToolTip(cmbBackgroundImageLayout, C1.Win.CalviNix.Localization.DesignStrings.Floaties.BackgroundImageLayoutToolTip);
			toolTip1.SetToolTip(ipicBackgroundImage, C1.Win.CalviNix.Localization.DesignStrings.Floaties.BackgroundImageToolTip);
			toolTip1.SetToolTip(label16, C1.Win.CalviNix.Localization.DesignStrings.Floaties.BackgroundImageLayoutToolTip);
			toolTip1.SetToolTip(label15, C1.Win.CalviNix.Localization.DesignStrings.Floaties.BackgroundImageToolTip);			
		}

		#region Appearance

		protected override void RefreshControlsValues()
		{
			// Setting the control values below can raise the change handlers, which call SetValue;
			// the BeginUpdate and EndUpdate calls around them must stay paired.
			BeginUpdate();
			fpicFont.Value = (Font)GetValue("Font");
			// These are unboxing casts, so a null from GetValue throws for Color and bool, whereas
			// the Font and Image casts accept null.
			cpicForeColor.Value = (Color)GetValue("ForeColor");
			cpicForeHiColor.Value = (Color)GetValue("ForeHiColor");
			cpicBackColor.Value = (Color)GetValue("BackColor");
			cpicBackHiColor.Value = (Color)GetValue("BackHiColor");
			ipicBackgroundImage.Value = (Image)GetValue("BackgroundImage");
			// Each combo box is passed with its property name, which must match the name its
			// SelectedIndexChanged handler gives to SetValue.
			InitComboBox("VisualStyle", cmbVisualStyle);
			InitComboBox("BackgroundImageLayout", cmbBackgroundImageLayout);
			chkBackImageInImageBar.Checked = (bool)GetValue("BackImageInImageBar");
			EndUpdate();
		}

		protected override bool RefreshControlsState()
		{
			// Uses the non-short-circuit | so every CanResetValue call runs; the result is true
			// when at least one of the nine calls returns true.
			return
				CanResetValue("Font") |
				CanResetValue("ForeColor") |
				CanResetValue("ForeHiColor") |
				CanResetValue("BackColor") |
				CanResetValue("BackHiColor") |
				CanResetValue("VisualStyle") |
				CanResetValue("BackgroundImage") | 
				CanResetValue("BackgroundImageLayout") | 
				CanResetValue("BackImageInImageBar");
		}

		protected override void ResetValuesToDefault()
		{
			// Resets the same nine properties that RefreshControlsState checks; a property added
			// to one list must also be added to the other and to RefreshControlsValues.
			ResetValue("Font");
			ResetValue("ForeColor");
			ResetValue("ForeHiColor");
			ResetValue("BackColor");
			ResetValue("VisualStyle");
			ResetValue("BackHiColor");
			ResetValue("BackgroundImage");
			ResetValue("BackgroundImageLayout");
			ResetValue("BackImageInImageBar");
		}

		private void fpicFont_ValueChanged(object sender, System.EventArgs e)
		{
			// Each handler writes one property by name, and the name must match the one used in
			// RefreshControlsValues and in the reset lists.
			SetValue("Font", fpicFont.Value);
		}

		private void cpicForeColor_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("ForeColor", cpicForeColor.Value);
		}

		private void cpicForeHiColor_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("ForeHiColor", cpicForeHiColor.Value);
		}

		private void cpicBackColor_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("BackColor", cpicBackColor.Value);
		}

		private void cpicBackHiColor_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("BackHiColor", cpicBackHiColor.Value);
		}

		private void ipicBackgroundImage_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("BackgroundImage", ipicBackgroundImage.Value);
		}

		private void cmbBackgroundImageLayout_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedItem is null when nothing is selected, and that null is passed on to
			// SetValue.
			SetValue("BackgroundImageLayout", cmbBackgroundImageLayout.SelectedItem);
		}

		private void chkBackImageInImageBar_CheckedChanged(object sender, System.EventArgs e)
		{
			// Checked is passed as a boxed bool, which RefreshControlsValues later unboxes with a
			// bool cast.
			SetValue("BackImageInImageBar", chkBackImageInImageBar.Checked);
		}

		private void cmbVisualStyle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Sends the selected item, or null when nothing is selected, as the new VisualStyle.
			SetValue("VisualStyle", cmbVisualStyle.SelectedItem);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Designer-created controls: the font, color and image pickers raise ValueChanged, the
		/// combo boxes SelectedIndexChanged and the check box CheckedChanged, each wired in
		/// InitializeComponent.
		/// </summary>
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
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cmbVisualStyle;		

		/// <summary>
		/// Releases the designer container if one was created, then calls the base Dispose.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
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
			this.panelContent.Size = new System.Drawing.Size(478, 263);
			this.panelContent.TabIndex = 0;
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox2, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox3, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox4, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Location = new System.Drawing.Point(2, 239);
			this.linkResetToDefault.TabIndex = 0;
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(460, 15);
			this.labFormCaption.TabIndex = 0;
			this.labFormCaption.Text = "Appearance";
			// 
			// fpicFont
			// 
			this.fpicFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.fpicFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fpicFont.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.fpicFont.FormattingEnabled = true;
			this.fpicFont.Location = new System.Drawing.Point(84, 47);
			this.fpicFont.Name = "m_fpicFont";
			this.fpicFont.Size = new System.Drawing.Size(364, 22);
			this.fpicFont.TabIndex = 1;
			this.toolTip1.SetToolTip(this.fpicFont, "Main menu font");
			this.fpicFont.ValueChanged += new System.EventHandler(this.fpicFont_ValueChanged);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(6, 50);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(33, 13);
			this.label10.TabIndex = 2;
			this.label10.Text = "Font:";
			this.toolTip1.SetToolTip(this.label10, "Main menu font");
			// 
			// cpicForeColor
			// 
			this.cpicForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cpicForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cpicForeColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.cpicForeColor.FormattingEnabled = true;
			this.cpicForeColor.Location = new System.Drawing.Point(84, 20);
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
			this.cpicBackColor.Location = new System.Drawing.Point(84, 48);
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
			this.label11.Location = new System.Drawing.Point(224, 23);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(97, 13);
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
			this.groupBox2.Location = new System.Drawing.Point(12, 86);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(454, 76);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Colors";
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(224, 51);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(97, 13);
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
			this.label12.Size = new System.Drawing.Size(33, 13);
			this.label12.TabIndex = 0;
			this.label12.Text = "Text:";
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
			this.groupBox3.Location = new System.Drawing.Point(12, 168);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(454, 68);
			this.groupBox3.TabIndex = 3;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Background Image";
			// 
			// chkBackImageInImageBar
			// 
			this.chkBackImageInImageBar.AutoSize = true;
			this.chkBackImageInImageBar.Location = new System.Drawing.Point(9, 48);
			this.chkBackImageInImageBar.Name = "m_chkBackImageInImageBar";
			this.chkBackImageInImageBar.Size = new System.Drawing.Size(113, 17);
			this.chkBackImageInImageBar.TabIndex = 2;
			this.chkBackImageInImageBar.Text = "Show in image bar";
			this.toolTip1.SetToolTip(this.chkBackImageInImageBar, "Show background image in image bar");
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
			this.ipicBackgroundImage.Location = new System.Drawing.Point(84, 20);
			this.ipicBackgroundImage.Name = "m_ipicBackgroundImage";
			this.ipicBackgroundImage.Size = new System.Drawing.Size(121, 22);
			this.ipicBackgroundImage.TabIndex = 0;
			this.toolTip1.SetToolTip(this.ipicBackgroundImage, "Background image");
			this.ipicBackgroundImage.ValueChanged += new System.EventHandler(this.ipicBackgroundImage_ValueChanged);
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(233, 23);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(88, 13);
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
			this.groupBox4.Controls.Add(this.fpicFont);
			this.groupBox4.Controls.Add(this.label10);
			this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox4.Location = new System.Drawing.Point(12, 6);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(454, 75);
			this.groupBox4.TabIndex = 1;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "General";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 17);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "Visual style:";
			// 
			// cmbVisualStyle
			// 
			this.cmbVisualStyle.FormattingEnabled = true;
			this.cmbVisualStyle.Location = new System.Drawing.Point(84, 14);
			this.cmbVisualStyle.Name = "m_cmbVisualStyle";
			this.cmbVisualStyle.Size = new System.Drawing.Size(121, 21);
			this.cmbVisualStyle.TabIndex = 0;
			this.cmbVisualStyle.SelectedIndexChanged += new System.EventHandler(this.cmbVisualStyle_SelectedIndexChanged);
			// 
			// MainMenuAppearanceForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(478, 282);
			this.Name = "MainMenuAppearanceForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

	}
}
