/*
 * Wraps another cell factory. After the base binding, it highlights the current filter text in
 * text data cells, using the behaviour's colour, font style, case and whole-word settings.
 */
using System;
using Android.Views;
using Android.Widget;
using C1.Android.Core;

namespace C1.Android.Grid
{
    class HighlightCellFactory : GridCellFactory
	{
		private FullTextFilterBehavior _behavior;
		C1Font _highlighingFont;
		public HighlightCellFactory(FullTextFilterBehavior fullTextFilterBehavior, GridCellFactory innerFactory):base(innerFactory)
		{
			_behavior = fullTextFilterBehavior;
			// The typeface lambda reads HighlightFontAttributes each time it is evaluated, so
			// later changes to that property take effect.
			_highlighingFont = new C1Font(
				() => float.NaN,
				()=> global::Android.Graphics.Typeface.DefaultFromStyle(_behavior.HighlightFontAttributes)
			);
		}

		public override void BindCellContent(GridCellType cellType, GridCellRange range, View cellContent)
		{
			base.BindCellContent(cellType, range, cellContent); // for base cell setup 

			if (cellType == GridCellType.Cell)
			{
				if (cellContent is TextView textView)
				{
					var str = _behavior.FilterEntry.GetText();
					if (!string.IsNullOrWhiteSpace(str))
					{
						// With spaces treated as AND, "red  car" becomes the terms "red" and "car"
						// and the empty entry is dropped. Otherwise the whole string is one term.
						var texts  = _behavior.TreatSpacesAsAndOperator? str.Split(new[] {' '}, System.StringSplitOptions.RemoveEmptyEntries) : (new string[]{str});

						textView.Highlight(texts, _behavior.HighlightColor, _highlighingFont, HighLightMode.HighLightAll, _behavior.MatchCase, _behavior.MatchWholeWord);
					}
				}
			}
		}
	}
}
