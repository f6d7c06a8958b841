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
