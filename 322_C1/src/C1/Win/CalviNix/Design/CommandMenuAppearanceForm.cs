/*
 * A designer floating panel that edits a menu component's appearance and behaviour: font, visual
 * style, four colours, background image and layout, four behaviour flags and the image bar width.
 * Each editor control is bound to one property by a name string. RefreshControlsValues reads every
 * property through GetValue into its control, and each control's change handler writes the new
 * value back through SetValue. RefreshControlsState and ResetValuesToDefault walk the same
 * fourteen property names to check and restore defaults. The component constructor builds,
 * localizes and re-tooltips the controls, so InitializeComponent must run before anything touches
 * them.
 */
#region Imports
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
#endregion

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// Summary description for CommandMenuAppearanceForm.
	/// </summary>
	internal class CommandMenuAppearanceForm : BaseFloatieForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.GroupBox groupBox1;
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
		/// <summary>
		/// Filled by InitComboBox with the "BackgroundImageLayout" property in
		/// RefreshControlsValues, like cmbLargeMenuDisplay and cmbVisualStyle with their own
		/// property names.
		/// </summary>
		private System.Windows.Forms.ComboBox cmbBackgroundImageLayout;
		private C1.Util.Design.ImagePicker ipicBackgroundImage;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox chkHideNonRecentLinks;
		private System.Windows.Forms.CheckBox chkCloseOnItemClick;
		private System.Windows.Forms.ComboBox cmbLargeMenuDisplay;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Range is 0 to 32000: InitializeComponent sets Maximum and leaves Minimum at its default
		/// of 0.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudImageBarWidth;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox chkSeparateCheckBar;
		private System.Windows.Forms.CheckBox chkShowToolTips;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.ComboBox cmbVisualStyle;

		#region construction
		//--------------------------------------------------------------------
		public CommandMenuAppearanceForm()
			: base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		//--------------------------------------------------------------------
		public CommandMenuAppearanceForm(object component)
			: base(component)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Runs after InitializeComponent so the controls it localizes already exist.
			C1.Win.Localization.StringsManager.LocalizeControl(
				typeof(C1.Win.CalviNix.Localization.DesignStrings), this, typeof(CommandMenuAppearanceForm));
			// The "as" cast leaves _menu null when the edited component is not a CalviNixMenu, so
			// any use of _menu must allow for null.
			_menu = _element as CalviNixMenu;
			// These calls replace the English tooltip text assigned in InitializeComponent with
			// strings from DesignStrings, so they must stay after that call.
			toolTip1.SetToolTip(nudImageBarWidth, C1.Win.CalviNix.Localization.DesignStrings.Floaties.CommandMenuAppearance.ImageBarWidth);
			toolTip1.SetToolTip(cmbLargeMenuDisplay, C1.Win.CalviNix.Localization.DesignStrings.Floaties.CommandMenuAppearance.LargeMenuDisplayToolTip);
			toolTip1.SetToolTip(fpicFont, C1.Win.CalviNix.Localization.DesignStrings.Floaties.CommandMenuAppearance.FontToolTip);
			toolTip1.SetToolTip(label10, C1.Win.CalviNix.Localization.DesignStrings.Floaties.CommandMenuAppearance.FontToolTip);
			toolTip1.SetToolTip(cpicForeColor, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ForeColorToolTip);
			toolTip1.SetToolTip(cpicForeHiColor, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ForeHiColorToolTip);
			toolTip1.SetToolTip(cpicBackColor, C1.Win.CalviNix.Localization.DesignStrings.Floaties.BackColorToolTip);
			toolTip1.SetToolTip(cpicBackHiColor, C1.Win.CalviNix.Localization.DesignStrings.Floaties.BackHiColorToolTip);
			toolTip1.SetToolTip(label11, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ForeHiColorToolTip);
			toolTip1.SetToolTip(label14, C1.Win.CalviNix.Localization.DesignStrings.Floaties.BackHiColorToolTip);
			toolTip1.SetToolTip(label13, C1.Win.CalviNix.Localization.DesignStrings.Floaties.BackColorToolTip);
			toolTip1.SetToolTip(label12, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ForeColorToolTip);
			toolTip1.SetToolTip(cmbBackgroundImageLayout, C1.Win.CalviNix.Localization.DesignStrings.Floaties.BackgroundImageLayoutToolTip);
			toolTip1.SetToolTip(ipicBackgroundImage, C1.Win.CalviNix.Localization.DesignStrings.Floaties.BackgroundImageToolTip);
			toolTip1.SetToolTip(label16, C1.Win.CalviNix.Localization.DesignStrings.Floaties.BackgroundImageLayoutToolTip);
			toolTip1.SetToolTip(label15, C1.Win.CalviNix.Localization.DesignStrings.Floaties.BackgroundImageToolTip);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// When disposing is false, as on the finalizer path, the managed container is left
			// alone and only the base class cleans up.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
		#region implementation
		/// <summary>
		/// Set only by the constructor that takes a component; with the parameterless constructor
		/// it stays null.
		/// </summary>
		CalviNixMenu _menu;
		//--------------------------------------------------------------------
		protected override void RefreshControlsValues()
		{
			// Setting a control's Value, Checked or selection raises its change handler, which
			// calls SetValue with the value just read. The loads are bracketed by BeginUpdate and
			// EndUpdate, and any new control should be loaded between them as well.
			BeginUpdate();
			// Font and Color are cast straight from GetValue. Because Color is a struct, a null
			// result for any colour property throws here rather than clearing the picker.
			fpicFont.Value = (Font)GetValue("Font");
			cpicForeColor.Value = (Color)GetValue("ForeColor");
			cpicForeHiColor.Value = (Color)GetValue("ForeHiColor");
			cpicBackColor.Value = (Color)GetValue("BackColor");
			cpicBackHiColor.Value = (Color)GetValue("BackHiColor");

			ipicBackgroundImage.Value = (Image)GetValue("BackgroundImage");
			// The property name passed here must match the one each SelectedIndexChanged handler
			// passes to SetValue, or the combo will show one property and edit another.
			InitComboBox("BackgroundImageLayout", cmbBackgroundImageLayout);
			InitComboBox("LargeMenuDisplay", cmbLargeMenuDisplay);
			InitComboBox("VisualStyle", cmbVisualStyle);

			// These are unboxing casts: GetValue must return a bool for each flag and an int for
			// ImageBarWidth. A null or a value of another type throws.
			chkCloseOnItemClick.Checked = (bool)GetValue("CloseOnItemClick");
			chkHideNonRecentLinks.Checked = (bool)GetValue("HideNonRecentLinks");
			chkShowToolTips.Checked = (bool)GetValue("ShowToolTips");
			chkSeparateCheckBar.Checked = (bool)GetValue("SeparateCheckBar");
			// The int widens to decimal, and NumericUpDown throws ArgumentOutOfRangeException
			// outside 0..32000. For example, 40 displays as 40, while 40000 would throw.
			nudImageBarWidth.Value = (int)GetValue("ImageBarWidth");
			EndUpdate();
		}
		//--------------------------------------------------------------------
		protected override bool RefreshControlsState()
		{
			// The non-short-circuit | calls CanResetValue for all fourteen properties even after
			// one returns true. The result is true when at least one can be reset. For example, if
			// only ForeColor differs from its default, the result is false | true | false … =
			// true.
			return	CanResetValue("Font")			|
				CanResetValue("ForeColor")			|
				CanResetValue("ForeHiColor")		|
				CanResetValue("BackColor")			|
				CanResetValue("BackHiColor")		|
				CanResetValue("VisualStyle")		|
				CanResetValue("BackgroundImage")	|
				CanResetValue("BackgroundImageLayout")|
				CanResetValue("LargeMenuDisplay")	|
				CanResetValue("CloseOnItemClick")	|
				CanResetValue("HideNonRecentLinks")	|
				CanResetValue("ShowToolTips")		|
				CanResetValue("SeparateCheckBar")	|
				CanResetValue("ImageBarWidth")
				;
		}
		//--------------------------------------------------------------------
		protected override void ResetValuesToDefault()
		{
			// This must reset exactly the properties listed in RefreshControlsState and loaded in
			// RefreshControlsValues. When adding a property, update all three lists together.
			ResetValue("Font");
			ResetValue("ForeColor");
			ResetValue("ForeHiColor");
			ResetValue("BackColor");
			ResetValue("BackHiColor");
			ResetValue("VisualStyle");
			ResetValue("BackgroundImage");
			ResetValue("BackgroundImageLayout");
			ResetValue("LargeMenuDisplay");
			ResetValue("CloseOnItemClick");
			ResetValue("HideNonRecentLinks");
			ResetValue("ShowToolTips");
			ResetValue("SeparateCheckBar");
			ResetValue("ImageBarWidth");
		}
		//--------------------------------------------------------------------
		private void fpicFont_ValueChanged(object sender, System.EventArgs e)
		{
			// Each handler writes one control's current value to the property of the same name.
			// The name strings must match those used in GetValue and CanResetValue.
			SetValue("Font", fpicFont.Value);
		}
		//--------------------------------------------------------------------
		private void cpicForeColor_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("ForeColor", cpicForeColor.Value);	
		}
		//--------------------------------------------------------------------
		private void cpicForeHiColor_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("ForeHiColor", cpicForeHiColor.Value);	
		}
		//--------------------------------------------------------------------
		private void cpicBackColor_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("BackColor", cpicBackColor.Value);	
		}
		//--------------------------------------------------------------------
		private void cpicBackHiColor_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("BackHiColor", cpicBackHiColor.Value);	
		}
		//--------------------------------------------------------------------
		private void ipicBackgroundImage_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("BackgroundImage", ipicBackgroundImage.Value);	
		}
		//--------------------------------------------------------------------
		private void cmbBackgroundImageLayout_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedItem is null when the combo's selection is cleared (index -1), so null can
			// reach SetValue here.
			SetValue("BackgroundImageLayout", cmbBackgroundImageLayout.SelectedItem);
		}
		//--------------------------------------------------------------------
		private void cmbLargeMenuDisplay_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The selected item is passed on as is, so the combo must hold the property's own
			// values, as loaded by InitComboBox.
			SetValue("LargeMenuDisplay", cmbLargeMenuDisplay.SelectedItem);
		}
		//--------------------------------------------------------------------
		private void chkCloseOnItemClick_CheckedChanged(object sender, System.EventArgs e)
		{
			// Also fires when RefreshControlsValues changes Checked, so loading the control writes
			// the same value back.
			SetValue("CloseOnItemClick", chkCloseOnItemClick.Checked);	
		}
		//--------------------------------------------------------------------
		private void chkHideNonRecentLinks_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("HideNonRecentLinks", chkHideNonRecentLinks.Checked);	
		}
		//--------------------------------------------------------------------
		private void chkShowToolTips_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("ShowToolTips", chkShowToolTips.Checked);	
		}
		//--------------------------------------------------------------------
		private void chkSeparateCheckBar_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("SeparateCheckBar", chkSeparateCheckBar.Checked);	
		}
		//--------------------------------------------------------------------
		private void nudImageBarWidth_ValueChanged(object sender, System.EventArgs e)
		{
			// NumericUpDown.Value is a decimal, and the cast truncates any fraction. For example,
			// 24m becomes 24 and 24.9m also becomes 24.
			SetValue("ImageBarWidth", (int)nudImageBarWidth.Value);	
		}
		//--------------------------------------------------------------------
		private void cmbVisualStyle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// As with the other combos, a cleared selection sends null for VisualStyle.
			SetValue("VisualStyle", cmbVisualStyle.SelectedItem);
		}
		#endregion

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.nudImageBarWidth = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.cmbLargeMenuDisplay = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.chkShowToolTips = new System.Windows.Forms.CheckBox();
			this.chkSeparateCheckBar = new System.Windows.Forms.CheckBox();
			this.chkHideNonRecentLinks = new System.Windows.Forms.CheckBox();
			this.chkCloseOnItemClick = new System.Windows.Forms.CheckBox();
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
			this.cmbBackgroundImageLayout = new System.Windows.Forms.ComboBox();
			this.ipicBackgroundImage = new C1.Util.Design.ImagePicker();
			this.label16 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label9 = new System.Windows.Forms.Label();
			this.cmbVisualStyle = new System.Windows.Forms.ComboBox();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudImageBarWidth)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(437, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.groupBox4);
			this.panelContent.Controls.Add(this.groupBox3);
			this.panelContent.Controls.Add(this.groupBox2);
			this.panelContent.Controls.Add(this.groupBox1);
			this.panelContent.Size = new System.Drawing.Size(437, 345);
			this.panelContent.TabIndex = 0;
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox2, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox3, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox4, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Location = new System.Drawing.Point(2, 322);
			this.linkResetToDefault.TabIndex = 0;
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(419, 15);
			this.labFormCaption.TabIndex = 0;
			this.labFormCaption.Text = "Appearance";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.nudImageBarWidth);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.cmbLargeMenuDisplay);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.chkShowToolTips);
			this.groupBox1.Controls.Add(this.chkSeparateCheckBar);
			this.groupBox1.Controls.Add(this.chkHideNonRecentLinks);
			this.groupBox1.Controls.Add(this.chkCloseOnItemClick);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 224);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(415, 95);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Menu behavior";
			// 
			// nudImageBarWidth
			// 
			this.nudImageBarWidth.Location = new System.Drawing.Point(319, 67);
			this.nudImageBarWidth.Maximum = new System.Decimal(new int[] {
            32000,
            0,
            0,
            0});
			this.nudImageBarWidth.Name = "m_nudImageBarWidth";
			this.nudImageBarWidth.Size = new System.Drawing.Size(65, 21);
			this.nudImageBarWidth.TabIndex = 5;
			this.toolTip1.SetToolTip(this.nudImageBarWidth, "The width of the image/checkbox bar in the menu. If set to 0, the width is calcul" +
				"ated automatically");
			this.nudImageBarWidth.ValueChanged += new System.EventHandler(this.nudImageBarWidth_ValueChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(224, 69);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(89, 13);
			this.label2.TabIndex = 7;
			this.label2.Text = "Image bar width:";
			// 
			// cmbLargeMenuDisplay
			// 
			this.cmbLargeMenuDisplay.FormattingEnabled = true;
			this.cmbLargeMenuDisplay.Location = new System.Drawing.Point(115, 66);
			this.cmbLargeMenuDisplay.Name = "m_cmbLargeMenuDisplay";
			this.cmbLargeMenuDisplay.Size = new System.Drawing.Size(85, 21);
			this.cmbLargeMenuDisplay.TabIndex = 2;
			this.toolTip1.SetToolTip(this.cmbLargeMenuDisplay, "Determines the way large menus (when all items cannot fit in one column) are disp" +
				"layed");
			this.cmbLargeMenuDisplay.SelectedIndexChanged += new System.EventHandler(this.cmbLargeMenuDisplay_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 69);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(103, 13);
			this.label3.TabIndex = 5;
			this.label3.Text = "Large menu display:";
			// 
			// chkShowToolTips
			// 
			this.chkShowToolTips.AutoSize = true;
			this.chkShowToolTips.Location = new System.Drawing.Point(227, 20);
			this.chkShowToolTips.Name = "m_chkShowToolTips";
			this.chkShowToolTips.Size = new System.Drawing.Size(136, 17);
			this.chkShowToolTips.TabIndex = 3;
			this.chkShowToolTips.Text = "Show tool tips on items";
			this.chkShowToolTips.UseVisualStyleBackColor = true;
			this.chkShowToolTips.CheckedChanged += new System.EventHandler(this.chkShowToolTips_CheckedChanged);
			// 
			// chkSeparateCheckBar
			// 
			this.chkSeparateCheckBar.AutoSize = true;
			this.chkSeparateCheckBar.Location = new System.Drawing.Point(227, 43);
			this.chkSeparateCheckBar.Name = "m_chkSeparateCheckBar";
			this.chkSeparateCheckBar.Size = new System.Drawing.Size(167, 17);
			this.chkSeparateCheckBar.TabIndex = 4;
			this.chkSeparateCheckBar.Text = "Separate bar for check marks";
			this.chkSeparateCheckBar.UseVisualStyleBackColor = true;
			this.chkSeparateCheckBar.CheckedChanged += new System.EventHandler(this.chkSeparateCheckBar_CheckedChanged);
			// 
			// chkHideNonRecentLinks
			// 
			this.chkHideNonRecentLinks.AutoSize = true;
			this.chkHideNonRecentLinks.Location = new System.Drawing.Point(6, 43);
			this.chkHideNonRecentLinks.Name = "m_chkHideNonRecentLinks";
			this.chkHideNonRecentLinks.Size = new System.Drawing.Size(132, 17);
			this.chkHideNonRecentLinks.TabIndex = 1;
			this.chkHideNonRecentLinks.Text = "Hide rarely used items";
			this.chkHideNonRecentLinks.UseVisualStyleBackColor = true;
			this.chkHideNonRecentLinks.CheckedChanged += new System.EventHandler(this.chkHideNonRecentLinks_CheckedChanged);
			// 
			// chkCloseOnItemClick
			// 
			this.chkCloseOnItemClick.AutoSize = true;
			this.chkCloseOnItemClick.Location = new System.Drawing.Point(6, 20);
			this.chkCloseOnItemClick.Name = "m_chkCloseOnItemClick";
			this.chkCloseOnItemClick.Size = new System.Drawing.Size(141, 17);
			this.chkCloseOnItemClick.TabIndex = 0;
			this.chkCloseOnItemClick.Text = "Close menu on item click";
			this.chkCloseOnItemClick.UseVisualStyleBackColor = true;
			this.chkCloseOnItemClick.CheckedChanged += new System.EventHandler(this.chkCloseOnItemClick_CheckedChanged);
			// 
			// fpicFont
			// 
			this.fpicFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.fpicFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fpicFont.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.fpicFont.FormattingEnabled = true;
			this.fpicFont.Location = new System.Drawing.Point(79, 47);
			this.fpicFont.Name = "m_fpicFont";
			this.fpicFont.Size = new System.Drawing.Size(324, 22);
			this.fpicFont.TabIndex = 1;
			this.toolTip1.SetToolTip(this.fpicFont, "Menu font");
			this.fpicFont.ValueChanged += new System.EventHandler(this.fpicFont_ValueChanged);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(5, 50);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(33, 13);
			this.label10.TabIndex = 2;
			this.label10.Text = "Font:";
			this.toolTip1.SetToolTip(this.label10, "Menu font");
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
			this.cpicForeHiColor.Location = new System.Drawing.Point(282, 20);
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
			this.cpicBackHiColor.Location = new System.Drawing.Point(283, 48);
			this.cpicBackHiColor.Name = "m_cpicBackHiColor";
			this.cpicBackHiColor.Size = new System.Drawing.Size(121, 22);
			this.cpicBackHiColor.TabIndex = 3;
			this.toolTip1.SetToolTip(this.cpicBackHiColor, "Background highlight color");
			this.cpicBackHiColor.ValueChanged += new System.EventHandler(this.cpicBackHiColor_ValueChanged);
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(224, 23);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(52, 13);
			this.label11.TabIndex = 2;
			this.label11.Text = "Highlight:";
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
			this.groupBox2.Location = new System.Drawing.Point(12, 87);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(415, 77);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Colors";
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(224, 51);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(52, 13);
			this.label14.TabIndex = 6;
			this.label14.Text = "Highlight:";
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
			this.groupBox3.Controls.Add(this.cmbBackgroundImageLayout);
			this.groupBox3.Controls.Add(this.ipicBackgroundImage);
			this.groupBox3.Controls.Add(this.label16);
			this.groupBox3.Controls.Add(this.label15);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(12, 170);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(415, 48);
			this.groupBox3.TabIndex = 3;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Background Image";
			// 
			// cmbBackgroundImageLayout
			// 
			this.cmbBackgroundImageLayout.FormattingEnabled = true;
			this.cmbBackgroundImageLayout.Location = new System.Drawing.Point(283, 20);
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
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(224, 23);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(44, 13);
			this.label16.TabIndex = 2;
			this.label16.Text = "Layout:";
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
			this.groupBox4.Controls.Add(this.label9);
			this.groupBox4.Controls.Add(this.cmbVisualStyle);
			this.groupBox4.Controls.Add(this.fpicFont);
			this.groupBox4.Controls.Add(this.label10);
			this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox4.Location = new System.Drawing.Point(12, 6);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(415, 75);
			this.groupBox4.TabIndex = 1;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "General";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(4, 23);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(64, 13);
			this.label9.TabIndex = 11;
			this.label9.Text = "Visual style:";
			// 
			// cmbVisualStyle
			// 
			this.cmbVisualStyle.FormattingEnabled = true;
			this.cmbVisualStyle.Location = new System.Drawing.Point(79, 20);
			this.cmbVisualStyle.Name = "m_cmbVisualStyle";
			this.cmbVisualStyle.Size = new System.Drawing.Size(121, 21);
			this.cmbVisualStyle.TabIndex = 0;
			this.cmbVisualStyle.SelectedIndexChanged += new System.EventHandler(this.cmbVisualStyle_SelectedIndexChanged);
			// 
			// CommandMenuAppearanceForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(437, 364);
			this.Name = "CommandMenuAppearanceForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudImageBarWidth)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
