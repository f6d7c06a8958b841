/*
 * Builds a theme renderer whose text-box, button and range-slider colors and brushes are read from
 * a ThemeDescriptor, which the constructor passes on to the VsdOffice2007 base. The Fill overrides
 * receive dictionaries and write a fixed set of state keys into them from the descriptor's
 * MainStates or SubStates. The range-slider flat colors all report empty values. The two
 * range-slider brush methods pick an RSStates entry by control state and build a brush for the
 * given rectangle.
 */
using C1.Win.C1Themes.Shared;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.GaldaZo
{
	internal class VsdTheme : VsdOffice2007
	{
		#region ** constructor/destructor

		internal VsdTheme(ThemeDescriptor themeDescriptor)
			: base(themeDescriptor)
		{
		}

		#endregion ** constructor/destructor

		#region ** overrides

		/// <summary>
		/// Reports Office2010Blue as this renderer's visual style, whatever descriptor it was built
		/// from.
		/// </summary>
		public override VisualStyle VisualStyle
		{
			get
			{
				return VisualStyle.Office2010Blue;
			}
		}

		/// <summary>
		/// Copies only the corner setting from the descriptor onto this renderer.
		/// </summary>
		protected override void SetThemeProperties()
		{
			this.Corners = _themeDescriptor.Corners;
		}

		/// <summary>
		/// Maps the descriptor's main state sets to the four text states: Default goes to Inactive,
		/// Hot to Active, and Readonly and Disabled to their namesakes. With no descriptor the
		/// method returns at once, so any entries the table already holds stay in place.
		/// </summary>
		protected override void FillTxtColorTable(Dictionary<TxtState, TxtColors> txtColorTable)
		{
			if (_themeDescriptor == null)
				return;

			txtColorTable[VsdOffice2007.TxtState.Inactive] = new VsdOffice2007.TxtColors(
				_themeDescriptor.MainStates.Default.ForeColor, _themeDescriptor.MainStates.Default.BackColor, _themeDescriptor.MainStates.Default.BorderColor);

			txtColorTable[VsdOffice2007.TxtState.Active] = new VsdOffice2007.TxtColors(
				_themeDescriptor.MainStates.Hot.ForeColor, _themeDescriptor.MainStates.Hot.BackColor, _themeDescriptor.MainStates.Hot.BorderColor);

			txtColorTable[VsdOffice2007.TxtState.Readonly] = new VsdOffice2007.TxtColors(
				_themeDescriptor.MainStates.Readonly.ForeColor, _themeDescriptor.MainStates.Readonly.BackColor, _themeDescriptor.MainStates.Readonly.BorderColor);

			txtColorTable[VsdOffice2007.TxtState.Disabled] = new VsdOffice2007.TxtColors(
				_themeDescriptor.MainStates.Disabled.ForeColor, _themeDescriptor.MainStates.Disabled.BackColor, _themeDescriptor.MainStates.Disabled.BorderColor);
		}

		/// <summary>
		/// Writes five button-state entries from one ButtonStates set, each a new BtnColors
		/// carrying arrow, arrow shadow, border, background helper and text color. Indexer
		/// assignment replaces any existing entry instead of failing on a duplicate key. Inactive
		/// and Active are both filled from Default, so those two states render alike, and only
		/// ActiveHover (Hot) and ActivePressed (HotPressed) take distinct sets.
		/// </summary>
		private void FillThemedColors(Dictionary<BtnState, BtnColors> btnColorTable, ThemeDescriptor.ButtonStates buttonStates)
		{
			btnColorTable[BtnState.Disabled] = new BtnColors();
			btnColorTable[BtnState.Disabled].Arrow = buttonStates.Disabled.ArrowColor;
			btnColorTable[BtnState.Disabled].ArrowShadow = buttonStates.Disabled.ArrowShadowColor;
			btnColorTable[BtnState.Disabled].OuterBorder = buttonStates.Disabled.BorderColor;
			btnColorTable[BtnState.Disabled].BackgroundBrushHelper = buttonStates.Disabled.BackgroundBrushHelper;
			btnColorTable[BtnState.Disabled].Text = buttonStates.Disabled.ForeColor;

			btnColorTable[BtnState.Inactive] = new BtnColors();
			btnColorTable[BtnState.Inactive].Arrow = buttonStates.Default.ArrowColor;
			btnColorTable[BtnState.Inactive].ArrowShadow = buttonStates.Default.ArrowShadowColor;
			btnColorTable[BtnState.Inactive].OuterBorder = buttonStates.Default.BorderColor;
			btnColorTable[BtnState.Inactive].BackgroundBrushHelper = buttonStates.Default.BackgroundBrushHelper;
			btnColorTable[BtnState.Inactive].Text = buttonStates.Default.ForeColor;

			btnColorTable[BtnState.Active] = new BtnColors();
			btnColorTable[BtnState.Active].Arrow = buttonStates.Default.ArrowColor;
			btnColorTable[BtnState.Active].ArrowShadow = buttonStates.Default.ArrowShadowColor;
			btnColorTable[BtnState.Active].OuterBorder = buttonStates.Default.BorderColor;
			btnColorTable[BtnState.Active].BackgroundBrushHelper = buttonStates.Default.BackgroundBrushHelper;
			btnColorTable[BtnState.Active].Text = buttonStates.Default.ForeColor;

			btnColorTable[BtnState.ActiveHover] = new BtnColors();
			btnColorTable[BtnState.ActiveHover].Arrow = buttonStates.Hot.ArrowColor;
			btnColorTable[BtnState.ActiveHover].ArrowShadow = buttonStates.Hot.ArrowShadowColor;
			btnColorTable[BtnState.ActiveHover].OuterBorder = buttonStates.Hot.BorderColor;
			btnColorTable[BtnState.ActiveHover].BackgroundBrushHelper = buttonStates.Hot.BackgroundBrushHelper;
			btnColorTable[BtnState.ActiveHover].Text = buttonStates.Hot.ForeColor;

			btnColorTable[BtnState.ActivePressed] = new BtnColors();
			btnColorTable[BtnState.ActivePressed].Arrow = buttonStates.HotPressed.ArrowColor;
			btnColorTable[BtnState.ActivePressed].ArrowShadow = buttonStates.HotPressed.ArrowShadowColor;
			btnColorTable[BtnState.ActivePressed].OuterBorder = buttonStates.HotPressed.BorderColor;
			btnColorTable[BtnState.ActivePressed].BackgroundBrushHelper = buttonStates.HotPressed.BackgroundBrushHelper;
			btnColorTable[BtnState.ActivePressed].Text = buttonStates.HotPressed.ForeColor;
		}

		/// <summary>
		/// Subdued buttons take the descriptor's SubStates, while the bright variant below takes
		/// MainStates; both go through the same state mapping.
		/// </summary>
		protected override void FillBtnColorTableSubdued(Dictionary<BtnState, BtnColors> btnColorTable)
		{
			this.FillThemedColors(btnColorTable, _themeDescriptor.SubStates);
		}

		protected override void FillBtnColorTableBright(Dictionary<BtnState, BtnColors> btnColorTable)
		{
			this.FillThemedColors(btnColorTable, _themeDescriptor.MainStates);
		}
		
		/// <summary>
		/// Empty override: this theme applies no calculator adjustment of its own and does not call
		/// the base implementation.
		/// </summary>
		protected override void AdjustCalculatorProps(CalculatorProps cp)
		{
		}

		#endregion

		#region Range Slider

		#region Public properties

		/// <summary>
		/// The flat range-slider colors, the corner radius and the padding all report empty or zero
		/// values. This theme's slider look comes from the two brush methods below, which read
		/// RSStates.
		/// </summary>
		internal override Color RangeSliderBarBackColor
		{
			get
			{
				return Color.Empty;
			}
		}
		internal override Color RangeSliderBarBorderColor
		{
			get
			{
				return Color.Empty;
			}
		}
		internal override Color RangeSliderBarDisabledBackColor
		{
			get
			{
				return Color.Empty;
			}
		}
		internal override Color RangeSliderBarDisabledBorderColor
		{
			get
			{
				return Color.Empty;
			}
		}
		internal override Color RangeSliderBarSelectedAreaColor
		{
			get
			{
				return Color.Empty;
			}
		}
		internal override Color RangeSliderThumbBackColor
		{
			get
			{
				return Color.Empty;
			}
		}
		internal override Color RangeSliderThumbBorderColor
		{
			get
			{
				return Color.Empty;
			}
		}
		internal override Color RangeSliderThumbHotBackColor
		{
			get
			{
				return Color.Empty;
			}
		}
		internal override Color RangeSliderThumbHotBorderColor
		{
			get
			{
				return Color.Empty;
			}
		}
		internal override Color RangeSliderThumbPressedBackColor
		{
			get
			{
				return Color.Empty;
			}
		}
		internal override Color RangeSliderThumbPressedBorderColor
		{
			get
			{
				return Color.Empty;
			}
		}
		internal override Color RangeSliderThumbDisabledBackColor
		{
			get
			{
				return Color.Empty;
			}
		}
		internal override Color RangeSliderThumbDisabledBorderColor
		{
			get
			{
				return Color.Empty;
			}
		}
		internal override int RangeSliderThumbCornerRadius
		{
			get
			{
				return 0;
			}
		}
		internal override Padding RangeSliderThumbPadding
		{
			get
			{
				return new Padding(0);
			}
		}
		#endregion Public properties

		/// <summary>
		/// Builds the slider bar brush for rect from BarDisabled when the slider is disabled, and
		/// from BarDefault otherwise.
		/// </summary>
		internal override Brush GetRangeSliderBarBrush(Rectangle rect, bool enabled, int angle)
		{
			ThemeBrushHelper brushHelper;
			if (!enabled)
				brushHelper = _themeDescriptor.RSStates.BarDisabled.BackgroundBrushHelper;
			else
				brushHelper = _themeDescriptor.RSStates.BarDefault.BackgroundBrushHelper;

			// When the chosen state has no brush helper the result is null, so callers must handle
			// a missing brush.
			if (brushHelper == null)
				return null;

			var brush = brushHelper.GetBrush(rect);

			// The brush type is matched by its full type name. For a LinearGradientBrush with
			// angle 0, the transform is reset to identity, discarding whatever transform GetBrush
			// left on it. Any other angle or brush type is returned exactly as built.
			if ((brush != null) && (brush.GetType().ToString() == "System.Drawing.Drawing2D.LinearGradientBrush"))
				if (angle == 0)
					((System.Drawing.Drawing2D.LinearGradientBrush)brush).ResetTransform();

			return brush;
		}

		/// <summary>
		/// The order of the checks decides the helper: pressed wins over hot, and hot wins over
		/// disabled. For example, pressed=true, hot=true, enabled=false yields ThumbPressed. Only
		/// an enabled thumb that is neither hot nor pressed falls through to ThumbDefault.
		/// </summary>
		internal override Brush GetRangeSliderThumbBrush(Rectangle rect, bool hot, bool pressed, bool enabled, int angle)
		{
			ThemeBrushHelper brushHelper;
			if (pressed)
				brushHelper = _themeDescriptor.RSStates.ThumbPressed.BackgroundBrushHelper;
			else if (hot)
				brushHelper = _themeDescriptor.RSStates.ThumbHot.BackgroundBrushHelper;
			else if (!enabled)
				brushHelper = _themeDescriptor.RSStates.ThumbDisabled.BackgroundBrushHelper;
			else
				brushHelper = _themeDescriptor.RSStates.ThumbDefault.BackgroundBrushHelper;

			// A missing helper for the chosen state yields null rather than a fallback brush.
			if (brushHelper == null)
				return null;

			var brush = brushHelper.GetBrush(rect);

			// Same zero-angle transform reset as the bar brush.
			if ((brush != null) && (brush.GetType().ToString() == "System.Drawing.Drawing2D.LinearGradientBrush"))
				if (angle == 0)
					((System.Drawing.Drawing2D.LinearGradientBrush)brush).ResetTransform();

			return brush;
		}

		#endregion Range Slider
	}
}
