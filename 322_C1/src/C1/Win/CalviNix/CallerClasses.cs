// Written from their callers: the nav bar's panel, the theme element style of the nav bar and the bars, the painter of
// a bar's themed parts and the nav bar theme's type converter, which stand in no part.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents a panel of a <see cref="C1NavBar"/>.
	/// </summary>
	public class C1NavBarPanel : Panel
	{
		/// <summary>
		/// The panels of a nav bar.
		/// </summary>
		public class PanelCollection
		{
		}
	}

	/// <summary>
	/// The themed look of an element of the nav bar or a bar.
	/// </summary>
	internal class NavBarElementStyle
	{
		/// <summary>
		/// Gets or sets the theme's background of the element; null when the theme has none.
		/// </summary>
		internal ThemeBrush Background { get; set; }

		/// <summary>
		/// Creates the brush of the background over the bounds, or returns null without a background.
		/// </summary>
		internal Brush CreateBrush(Rectangle bounds)
		{
			return Background != null ? Background.CreateBrush(bounds) : null;
		}
	}

	/// <summary>
	/// Paints the themed parts of a bar.
	/// </summary>
	internal class BarThemeBase
	{
	}

	/// <summary>
	/// Converts a <see cref="C1NavBarTheme"/> for the property grid.
	/// </summary>
	internal class NavBarThemeConverter : ExpandableObjectConverter
	{
	}
}

namespace C1.Win.C1SuperTooltip
{
	/// <summary>
	/// A control that shows its tooltips through a super tooltip component.
	/// </summary>
	internal interface ISupportSuperTooltip
	{
		C1SuperTooltipBase SuperTooltip { get; }
	}
}

namespace C1.Win.CalviNix
{
	/// <summary>
	/// The reading of a theme's background that the bars, the nav bar and the menus call, over the shared theme reader.
	/// </summary>
	internal static class ThemeReaderExtensions
	{
		/// <summary>
		/// Returns the brush stored at the key, or null when the theme has none.
		/// </summary>
		internal static ThemeBrush GetBackground(this ThemeReader reader, string key)
		{
			return reader.GetBackgroundBrush(key, null);
		}
	}
}
