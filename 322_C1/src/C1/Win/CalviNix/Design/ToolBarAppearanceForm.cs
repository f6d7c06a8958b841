/*
 * Edits a C1ToolBar's appearance at design time: text, font, four colors, visual style, background
 * image and the toolbar's Border sub-object. RefreshControlsValues copies each property into its
 * control; each control's change handler writes back through the base class's SetValue, using the
 * one-name overloads for toolbar properties and the overloads that take _toolbar.Border for border
 * properties. RefreshControlsState and ResetValuesToDefault cover the same eighteen properties, so
 * a property added to one of the three lists must be added to the other two.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;
using C1.Util.Design;
using C1.Win.CalviNix;
namespace C1.Win.CalviNix.Design
{
	internal partial class ToolBarAppearanceForm : BaseFloatieForm
	{
		#region Members

		/// <summary>
		/// Set only by the component constructor, as a cast of the base class's _element; it is
		/// null if that element is not a C1ToolBar, and every Border read or write below needs it
		/// non-null.
		/// </summary>
		C1ToolBar _toolbar = null;

		#endregion Members
		#region Constructors

		// Designer support
		public ToolBarAppearanceForm()
		{
			// The parameterless constructor only builds the controls, so _toolbar stays null here
			// and the Border calls in this class cannot run on a form made this way.
			InitializeComponent();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="component">Currently selected object.</param>
		public ToolBarAppearanceForm(object component) : base(component)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Localization runs after InitializeComponent, because the controls it changes must
			// already exist.
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.CalviNix.Localization.DesignStrings), this, typeof(ToolBarAppearanceForm));

			_toolbar = this._element as C1ToolBar;

			// These calls replace the English tooltips set in InitializeComponent with localized
			// strings; label1 and cmbVisualStyle are given none in either place.
			toolTip1.SetToolTip(cpicDarkColor, Localization.DesignStrings.Floaties.ToolBarAppearance.DarkColorToolTip);
			toolTip1.SetToolTip(cpicLightColor, Localization.DesignStrings.Floaties.ToolBarAppearance.LightColorToolTip);
			toolTip1.SetToolTip(nudBorderWidth, Localization.DesignStrings.Floaties.ToolBarAppearance.BorderWidthToolTip);
			toolTip1.SetToolTip(cmbBorderStyle, Localization.DesignStrings.Floaties.ToolBarAppearance.BorderStyleToolTip);
			toolTip1.SetToolTip(chkBorderBottomEdge, Localization.DesignStrings.Floaties.ToolBarAppearance.BorderBottomEdgeToolTip);
			toolTip1.SetToolTip(chkBorderRightEdge, Localization.DesignStrings.Floaties.ToolBarAppearance.BorderRightEdgeToolTip);
			toolTip1.SetToolTip(chkBorderTopEdge, Localization.DesignStrings.Floaties.ToolBarAppearance.BorderTopEdgeToolTip);
			toolTip1.SetToolTip(chkBorderLeftEdge, Localization.DesignStrings.Floaties.ToolBarAppearance.BorderLeftEdgeToolTip);

			toolTip1.SetToolTip(label8, Localization.DesignStrings.Floaties.ToolBarAppearance.DarkColorToolTip);
			toolTip1.SetToolTip(label7, Localization.DesignStrings.Floaties.ToolBarAppearance.LightColorToolTip);
			toolTip1.SetToolTip(label6, Localization.DesignStrings.Floaties.ToolBarAppearance.BorderWidthToolTip);
			toolTip1.SetToolTip(label17, Localization.DesignStrings.Floaties.ToolBarAppearance.EdgesLabelToolTip);
			toolTip1.SetToolTip(label5, Localization.DesignStrings.Floaties.ToolBarAppearance.BorderStyleToolTip);

			toolTip1.SetToolTip(label9, Localization.DesignStrings.Floaties.ToolBarAppearance.TextToolTip);
			toolTip1.SetToolTip(txtText, Localization.DesignStrings.Floaties.ToolBarAppearance.TextToolTip);

			toolTip1.SetToolTip(fpicFont, Localization.DesignStrings.Floaties.ToolBarAppearance.FontToolTip);
			toolTip1.SetToolTip(label10, Localization.DesignStrings.Floaties.ToolBarAppearance.FontToolTip);

			// Color and background image tooltips come from the shared Floaties strings, not the
			// ToolBarAppearance ones used for the border, text and font.
			toolTip1.SetToolTip(cpicForeColor, Localization.DesignStrings.Floaties.ForeColorToolTip);
			toolTip1.SetToolTip(cpicForeHiColor, Localization.DesignStrings.Floaties.ForeHiColorToolTip);
			toolTip1.SetToolTip(cpicBackColor, Localization.DesignStrings.Floaties.BackColorToolTip);
			toolTip1.SetToolTip(cpicBackHiColor, Localization.DesignStrings.Floaties.BackHiColorToolTip);
			toolTip1.SetToolTip(label11, Localization.DesignStrings.Floaties.ForeHiColorToolTip);
			toolTip1.SetToolTip(label14, Localization.DesignStrings.Floaties.BackHiColorToolTip);
			toolTip1.SetToolTip(label13, Localization.DesignStrings.Floaties.BackColorToolTip);
			toolTip1.SetToolTip(label12, Localization.DesignStrings.Floaties.ForeColorToolTip);

			toolTip1.SetToolTip(chkBackImageInImageBar, Localization.DesignStrings.Floaties.ToolBarAppearance.BackImageInImageBarToolTip);
			toolTip1.SetToolTip(cmbBackgroundImageLayout, Localization.DesignStrings.Floaties.BackgroundImageLayoutToolTip);
			toolTip1.SetToolTip(ipicBackgroundImage, Localization.DesignStrings.Floaties.BackgroundImageToolTip);
			toolTip1.SetToolTip(label16, Localization.DesignStrings.Floaties.BackgroundImageLayoutToolTip);
			toolTip1.SetToolTip(label15, Localization.DesignStrings.Floaties.BackgroundImageToolTip);
		}

		#endregion Constructors

		#region Base class overrides

		protected override void RefreshControlsValues()
		{
			// The assignments in this method raise the controls' change handlers, which call
			// SetValue, so they are kept between BeginUpdate and EndUpdate.
			BeginUpdate();
			// Each cast expects GetValue to return exactly that type; unboxing null or a different
			// type into Color, int or bool throws.
			this.txtText.Text = (string)GetValue("Text");
			this.fpicFont.Value = (Font)GetValue("Font");
			this.cpicForeColor.Value = (Color)GetValue("ForeColor");
			this.cpicForeHiColor.Value = (Color)GetValue("ForeHiColor");
			this.cpicBackColor.Value = (Color)GetValue("BackColor");
			this.cpicBackHiColor.Value = (Color)GetValue("BackHiColor");
			InitComboBox("VisualStyle", cmbVisualStyle);
			this.ipicBackgroundImage.Value = (Image)GetValue("BackgroundImage");
			InitComboBox("BackgroundImageLayout", cmbBackgroundImageLayout);
			this.chkBackImageInImageBar.Checked = (bool)GetValue("BackImageInImageBar");
			// Border properties are read from the toolbar's Border object, not from the toolbar,
			// by passing it as the first argument.
			InitComboBox(_toolbar.Border, "Style", cmbBorderStyle);
			// nudBorderWidth sets no Minimum or Maximum in InitializeComponent, so it keeps the
			// NumericUpDown range of 0 to 100, and a Width outside that range makes this
			// assignment throw.
			this.nudBorderWidth.Value = (int)GetValue(_toolbar.Border, "Width");
			this.cpicLightColor.Value = (Color)GetValue(_toolbar.Border, "LightColor");
			this.cpicDarkColor.Value = (Color)GetValue(_toolbar.Border, "DarkColor");
			this.chkBorderLeftEdge.Checked = (bool)GetValue(_toolbar.Border, "LeftEdge");
			this.chkBorderTopEdge.Checked = (bool)GetValue(_toolbar.Border, "TopEdge");
			this.chkBorderRightEdge.Checked = (bool)GetValue(_toolbar.Border, "RightEdge");
			this.chkBorderBottomEdge.Checked = (bool)GetValue(_toolbar.Border, "BottomEdge");
			EndUpdate();
		}

		protected override bool RefreshControlsState()
		{
			// The single | makes every CanResetValue call run, with no short-circuit, and the
			// result is true if any one property can be reset. For example, if only the border's
			// TopEdge can be reset, seventeen false values and one true give true.
			return CanResetValue("Text")
				| CanResetValue("Font")
				| CanResetValue("ForeColor")
				| CanResetValue("ForeHiColor")
				| CanResetValue("BackColor")
				| CanResetValue("BackHiColor")
				| CanResetValue("VisualStyle")
				| CanResetValue("BackgroundImage")
				| CanResetValue("BackgroundImageLayout")
				| CanResetValue("BackImageInImageBar")
				| CanResetValue(_toolbar.Border, "Style")
				| CanResetValue(_toolbar.Border, "Width")
				| CanResetValue(_toolbar.Border, "LightColor")
				| CanResetValue(_toolbar.Border, "DarkColor")
				| CanResetValue(_toolbar.Border, "LeftEdge")
				| CanResetValue(_toolbar.Border, "TopEdge")
				| CanResetValue(_toolbar.Border, "RightEdge")
				| CanResetValue(_toolbar.Border, "BottomEdge");
		}

		/// <summary>
		/// Resets each property that RefreshControlsState checks, in the same order.
		/// </summary>
		protected override void ResetValuesToDefault()
		{
			ResetValue("Text");
			ResetValue("Font");
			ResetValue("ForeColor");
			ResetValue("ForeHiColor");
			ResetValue("BackColor");
			ResetValue("BackHiColor");
			ResetValue("VisualStyle");
			ResetValue("BackgroundImage");
			ResetValue("BackgroundImageLayout");
			ResetValue("BackImageInImageBar");
			ResetValue(_toolbar.Border, "Style");
			ResetValue(_toolbar.Border, "Width");
			ResetValue(_toolbar.Border, "LightColor");
			ResetValue(_toolbar.Border, "DarkColor");
			ResetValue(_toolbar.Border, "LeftEdge");
			ResetValue(_toolbar.Border, "TopEdge");
			ResetValue(_toolbar.Border, "RightEdge");
			ResetValue(_toolbar.Border, "BottomEdge");
		}

		#endregion Base class overrides

		#region Event handlers

		/// <summary>
		/// Validated commits the text when focus leaves the box; the KeyPress handler below also
		/// commits it on Enter, so typing alone changes nothing until one of the two happens.
		/// </summary>
		private void txtText_Validated(object sender, EventArgs e)
		{
			SetValue("Text", this.txtText.Text);
		}

		private void txtText_KeyPress(object sender, KeyPressEventArgs e)
		{
			// '\r' is the character Enter produces; the key event is not marked handled, so the
			// keystroke still goes on to the text box.
			if (e.KeyChar == '\r')
			{
				SetValue("Text", this.txtText.Text);
			}
		}

		private void fpicFont_ValueChanged(object sender, EventArgs e)
		{
			SetValue("Font", this.fpicFont.Value);
		}

		private void cpicForeColor_ValueChanged(object sender, EventArgs e)
		{
			SetValue("ForeColor", this.cpicForeColor.Value);
		}

		private void cpicForeHiColor_ValueChanged(object sender, EventArgs e)
		{
			SetValue("ForeHiColor", this.cpicForeHiColor.Value);
		}

		private void cpicBackColor_ValueChanged(object sender, EventArgs e)
		{
			SetValue("BackColor", this.cpicBackColor.Value);
		}

		private void cpicBackHiColor_ValueChanged(object sender, EventArgs e)
		{
			SetValue("BackHiColor", this.cpicBackHiColor.Value);
		}

		private void ipicBackgroundImage_ValueChanged(object sender, EventArgs e)
		{
			SetValue("BackgroundImage", this.ipicBackgroundImage.Value);
		}

		private void cmbBackgroundImageLayout_SelectedIndexChanged(object sender, EventArgs e)
		{
			// SelectedItem is passed as it is, and it is null while no item is selected.
			SetValue("BackgroundImageLayout", this.cmbBackgroundImageLayout.SelectedItem);
		}

		private void chkBackImageInImageBar_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("BackImageInImageBar", this.chkBackImageInImageBar.Checked);
		}

		private void cmbBorderStyle_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetValue(_toolbar.Border, "Style", this.cmbBorderStyle.SelectedItem);
		}

		private void nudBorderWidth_ValueChanged(object sender, EventArgs e)
		{
			// NumericUpDown.Value is a decimal; the int cast truncates, so 2.7 becomes 2. With the
			// default of zero decimal places, the box holds only whole numbers.
			SetValue(_toolbar.Border, "Width", (int)this.nudBorderWidth.Value);
		}

		private void cpicBorderLightColor_ValueChanged(object sender, EventArgs e)
		{
			SetValue(_toolbar.Border, "LightColor", this.cpicLightColor.Value);
		}

		private void cpicBorderDarkColor_ValueChanged(object sender, EventArgs e)
		{
			SetValue(_toolbar.Border, "DarkColor", this.cpicDarkColor.Value);
		}

		private void chkBorderLeftEdge_CheckedChanged(object sender, EventArgs e)
		{
			// Each edge checkbox sets only its own Border edge, so any mix of the four edges can
			// be shown.
			SetValue(_toolbar.Border, "LeftEdge", this.chkBorderLeftEdge.Checked);
		}

		private void chkBorderTopEdge_CheckedChanged(object sender, EventArgs e)
		{
			SetValue(_toolbar.Border, "TopEdge", this.chkBorderTopEdge.Checked);
		}

		private void chkBorderRightEdge_CheckedChanged(object sender, EventArgs e)
		{
			SetValue(_toolbar.Border, "RightEdge", this.chkBorderRightEdge.Checked);
		}

		private void chkBorderBottomEdge_CheckedChanged(object sender, EventArgs e)
		{
			SetValue(_toolbar.Border, "BottomEdge", this.chkBorderBottomEdge.Checked);
		}
		/// <summary>
		/// Visual style is a toolbar property, so it uses the one-name SetValue, not the Border
		/// overload.
		/// </summary>
		private void cmbVisualStyle_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetValue("VisualStyle", this.cmbVisualStyle.SelectedItem);
		}

		#endregion Event handlers
	}
}
