/*
 * Edits a nav bar component's appearance through a floating form, naming each property by string.
 * RefreshControlsValues copies values into the controls with GetValue, between BeginUpdate and
 * EndUpdate. Each control's change handler then writes its own property back with SetValue.
 * RefreshControlsState reports whether any of the same fifteen properties can be reset, and
 * ResetValuesToDefault resets them all. ImageScalingSize is the one property split over two
 * controls, so its width and height meet in a cached Size field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;

namespace C1.Win.CalviNix.Design
{
	internal partial class NavBarPropsForm : BaseFloatieForm
	{
		#region member variables

		/// <summary>
		/// Holds the last pulled or edited ImageScalingSize, so either spinner can send a whole
		/// Size. Example: with 24x24 cached, setting width to 32 sends 32x24.
		/// </summary>
		private Size _imageScalingSize = new Size(24, 24);
		#endregion

		/// <summary>
		/// Unlike the other constructor, this one sets no component and does no localization, so
		/// the Refresh and Reset overrides skip all work while _element is null.
		/// </summary>
		public NavBarPropsForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Creates a new NavBarPropsForm instance editing the given component.
		/// </summary>
		public NavBarPropsForm(object component) : base(component)
		{
			InitializeComponent();// custom strings localization

			// Runs after InitializeComponent because LocalizeControl works on this form's child
			// controls, which must exist by then.
			C1.Win.Localization.StringsManager.LocalizeControl(
				typeof(C1.Win.CalviNix.Localization.DesignStrings), this, typeof(NavBarPropsForm));
			_element = component;
		}

		#region Base class implementation
		/// <summary>
		/// Pulls properties values from object and places them in the controls.
		/// </summary>
		protected override void RefreshControlsValues()
		{
			// With no component set, the controls keep their designer values.
			if (_element != null)
			{
				BeginUpdate();

				// Pull object values and place them in the controls
				m_fpicFont.Value = (Font)GetValue("Font");
				m_cpicForeColor.Value = (Color)GetValue("ForeColor");
				m_cpicBackColor.Value = (Color)GetValue("BackColor");
				InitComboBox("VisualStyle", cmbVisualStyle);
				// The cached size is refreshed before either spinner is set, since NumericUpDown
				// raises ValueChanged when its value changes. A width handler fired here therefore
				// pairs the new width with the pulled height, not a stale one.
				_imageScalingSize = (Size)GetValue("ImageScalingSize");
				nudScalingWidth.Value = _imageScalingSize.Width;
				nudScalingHeight.Value = _imageScalingSize.Height;
				// The numeric controls keep NumericUpDown's default 0 to 100 range, and setting
				// Value outside that range throws ArgumentOutOfRangeException.
				nudTextImageGap.Value = (int)GetValue("TextImageGap");
				nudImageIndent.Value = (int)GetValue("ImageIndent");
				nudStripHeight.Value = (int)GetValue("StripHeight");
				nudButtonHeight.Value = (int)GetValue("ButtonHeight");
				fntButtonFont.Value = (Font)GetValue("ButtonFont");
				nudPanelHeaderHeight.Value = (int)GetValue("PanelHeaderHeight");
				fntPanelHeaderFont.Value = (Font)GetValue("PanelHeaderFont");
				nudSectionHeaderHeight.Value = (int)GetValue("SectionHeaderHeight");
				fntSectionHeaderFont.Value = (Font)GetValue("SectionHeaderFont");
				nudSectionHeaderIndent.Value = (int)GetValue("SectionHeaderIndent");

				EndUpdate();
			}
		}

		/// <summary>
		/// Returns whether any of the edited properties can be reset.
		/// </summary>
		protected override bool RefreshControlsState()
		{
			// Returns false when no component is set. The non-short-circuit |= calls CanResetValue
			// for every property, even once one returns true.
			bool res = false;
			if (_element != null)
			{
				res |= CanResetValue("Font");
				res |= CanResetValue("ForeColor");
				res |= CanResetValue("BackColor");
				res |= CanResetValue("VisualStyle");
				res |= CanResetValue("ImageScalingSize");
				res |= CanResetValue("TextImageGap");
				res |= CanResetValue("ImageIndent");
				res |= CanResetValue("StripHeight");
				res |= CanResetValue("ButtonHeight");
				res |= CanResetValue("ButtonFont");
				res |= CanResetValue("PanelHeaderHeight");
				res |= CanResetValue("PanelHeaderFont");
				res |= CanResetValue("SectionHeaderHeight");
				res |= CanResetValue("SectionHeaderFont");
				res |= CanResetValue("SectionHeaderIndent");
			}
			return res;
		}

		/// <summary>
		/// Resets object property values to the default values.
		/// Respective property descriptors perform the actual operation.
		/// </summary>
		protected override void ResetValuesToDefault()
		{
			// Each property is reset by its own ResetValue call, in the order the controls are
			// filled.
			if (_element != null)
			{
				ResetValue("Font");
				ResetValue("ForeColor");
				ResetValue("BackColor");
				ResetValue("VisualStyle");
				ResetValue("ImageScalingSize");
				ResetValue("TextImageGap");
				ResetValue("ImageIndent");
				ResetValue("StripHeight");
				ResetValue("ButtonHeight");
				ResetValue("ButtonFont");
				ResetValue("PanelHeaderHeight");
				ResetValue("PanelHeaderFont");
				ResetValue("SectionHeaderHeight");
				ResetValue("SectionHeaderFont");
				ResetValue("SectionHeaderIndent");
			}
		}
		#endregion

		private void m_fpicFont_ValueChanged(object sender, EventArgs e)
		{
			SetValue("Font", m_fpicFont.Value);
		}

		private void m_cpicForeColor_ValueChanged(object sender, EventArgs e)
		{
			SetValue("ForeColor", m_cpicForeColor.Value);
		}

		private void m_cpicBackColor_ValueChanged(object sender, EventArgs e)
		{
			SetValue("BackColor", m_cpicBackColor.Value);
		}

		private void cmbVisualStyle_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Sends the selected item object as it is, so the combo's items must be values the
			// VisualStyle property accepts.
			SetValue("VisualStyle", cmbVisualStyle.SelectedItem);
		}

		/// <summary>
		/// The designer wires this handler to fntButtonFont, so it sets ButtonFont.
		/// </summary>
		private void fontPicker1_ValueChanged(object sender, EventArgs e)
		{
			SetValue("ButtonFont", fntButtonFont.Value);
		}

		private void nudButtonHeight_ValueChanged(object sender, EventArgs e)
		{
			SetValue("ButtonHeight", (int)nudButtonHeight.Value);
		}

		private void nudStripHeight_ValueChanged(object sender, EventArgs e)
		{
			SetValue("StripHeight", (int)nudStripHeight.Value);
		}

		private void nudScalingWidth_ValueChanged(object sender, EventArgs e)
		{
			// The width is written into the field itself, not into a copy, so the cached height is
			// kept when the whole Size is sent.
			_imageScalingSize.Width = (int)nudScalingWidth.Value;
			SetValue("ImageScalingSize", _imageScalingSize);
		}

		private void nudScalingHeight_ValueChanged(object sender, EventArgs e)
		{
			_imageScalingSize.Height = (int)nudScalingHeight.Value;
			SetValue("ImageScalingSize", _imageScalingSize);
		}

		private void nudImageIndent_ValueChanged(object sender, EventArgs e)
		{
			SetValue("ImageIndent", (int)nudImageIndent.Value);
		}

		private void nudTextImageGap_ValueChanged(object sender, EventArgs e)
		{
			SetValue("TextImageGap", (int)nudTextImageGap.Value);
		}

		private void fntPanelHeaderFont_ValueChanged(object sender, EventArgs e)
		{
			SetValue("PanelHeaderFont", fntPanelHeaderFont.Value);
		}

		private void fntSectionHeaderFont_ValueChanged(object sender, EventArgs e)
		{
			SetValue("SectionHeaderFont", fntSectionHeaderFont.Value);
		}

		private void nudPanelHeaderHeight_ValueChanged(object sender, EventArgs e)
		{
			SetValue("PanelHeaderHeight", (int)nudPanelHeaderHeight.Value);
		}

		private void nudSectionHeaderHeight_ValueChanged(object sender, EventArgs e)
		{
			SetValue("SectionHeaderHeight", (int)nudSectionHeaderHeight.Value);
		}

		private void nudSectionHeaderIndent_ValueChanged(object sender, EventArgs e)
		{
			SetValue("SectionHeaderIndent", (int)nudSectionHeaderIndent.Value);
		}
	}
}
