/*
 * Builds the Normal, Hot, Pressed and Disabled styles of a radial menu item from a style
 * dictionary, reading each under the styleId prefix plus a state name. Each style is created on
 * top of another: Pressed on Hot, Hot and Disabled on Normal, and Normal on a default built from
 * system fonts and brushes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.CalviNix.RadialMenu
{
	#region ** Default styles

	/// <summary>
	/// Holds the styles of a radial menu item for each of its states.
	/// </summary>
	internal class RadialMenuStateStyles
	{
		/// <summary>
		/// Static, so the first constructed instance fixes the default from its own styles and
		/// styleId, and all later instances reuse it.
		/// </summary>
		private static MenuItemStyle _defaultItemStyle;

		public MenuItemStyle NormalStyle { get; private set; }
		public MenuItemStyle HotStyle { get; private set; }
		public MenuItemStyle PressedStyle { get; private set; }
		public MenuItemStyle DisabledStyle { get; private set; }

		public RadialMenuStateStyles(Dictionary<string, Object> styles, string styleId)
		{
			if (_defaultItemStyle == null) 
			{
				_defaultItemStyle = new MenuItemStyle(styles, styleId + @"Default/", null);
				_defaultItemStyle.Font = SystemFonts.MenuFont;
				_defaultItemStyle.TextBrush = SystemBrushes.MenuText;
				_defaultItemStyle.TextRenderingHint = 2;
				_defaultItemStyle.Background = new C1.Win.C1Themes.Shared.GradientBrushCache { Brush = SystemBrushes.ButtonFace };
				_defaultItemStyle.Border = new C1.Win.C1Themes.Shared.GradientBrushCache { Brush = SystemBrushes.ButtonShadow };
				_defaultItemStyle.ExpandableBorder = new C1.Win.C1Themes.Shared.GradientBrushCache { Brush = SystemBrushes.HotTrack };
				_defaultItemStyle.HotExpandableBorder = new C1.Win.C1Themes.Shared.GradientBrushCache { Brush = SystemBrushes.HotTrack };
				_defaultItemStyle.SubmenuArrowBrush = SystemBrushes.MenuHighlight;
				_defaultItemStyle.HotSubmenuArrowBrush = SystemBrushes.MenuHighlight;
				_defaultItemStyle.FocusRectBorderWidth = 3;
				_defaultItemStyle.Highlight = SystemBrushes.Highlight;
				_defaultItemStyle.BackgroundStyle = 2;
				_defaultItemStyle.CheckMarkBrush = SystemBrushes.MenuHighlight;
			}

			// With styleId "Item/", for example, the prefixes are "Item/Normal/", "Item/Hot/" and
			// so on.
			NormalStyle = new MenuItemStyle(styles, styleId + @"Normal/", _defaultItemStyle);
			HotStyle = new MenuItemStyle(styles, styleId + @"Hot/", NormalStyle);
			PressedStyle = new MenuItemStyle(styles, styleId + @"Pressed/", HotStyle);
			MenuItemStyle ds = new MenuItemStyle(styles, styleId + @"Disabled/", NormalStyle);
			// Disabled items get a transparent highlight whatever Normal sets.
			ds.Highlight = Brushes.Transparent;
			DisabledStyle = ds;
		}
	}
	#endregion ** Default styles
}
