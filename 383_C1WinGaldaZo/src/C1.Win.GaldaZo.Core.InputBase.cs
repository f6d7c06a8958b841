/*
 * Key names for the brushes an input theme supplies; the members rely on implicit sequential
 * values.
 */
#pragma warning disable 1573 
using System.Windows.Forms;


#pragma warning disable 1591

namespace C1.Win.GaldaZo
{
	#region InputThemeBrush

	internal enum InputThemeBrush
	{
		DefaultInner,
		DefaultOuter,
		Disabled,
		InputSeparator,
		ImageBarSeparator,
		ImageBarBackground,
		ArrowBackground,
		Arrow,
		Highlight,
		HighlightText
	}

	#endregion
}
