/*
 * Wraps another cell factory so that, once it binds a data cell, a Label cell gets the current
 * filter text highlighted using the behavior's color, font attributes, case and whole-word
 * settings.
 */
using System;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    internal class HighlightCellFactory : GridCellFactory
    {
        FullTextFilterBehavior _behavior;
        C1Font _highlighingFont;
        public HighlightCellFactory(FullTextFilterBehavior fullTextFilterBehavior, GridCellFactory innerFactory) : base(innerFactory)
        {
            _behavior = fullTextFilterBehavior;
            // The lambdas read the behavior each time they run, so a new HighlightFontAttributes
            // value takes effect without rebuilding the factory.
            _highlighingFont = new C1Font(() => double.NaN,
                () => { return null; },
                () => _behavior.HighlightFontAttributes);
        }

        public override void BindCellContent(GridCellType cellType, GridCellRange range, View cellContent)
        {
            // The inner factory binds the cell first, so highlighting is applied on top of its
            // result.
            base.BindCellContent(cellType, range, cellContent);

            if (cellType == GridCellType.Cell)
            {
                var label = cellContent as Label;
                if (label != null)
                {
                    var filterString = _behavior.FilterEntry.GetText();
                    if (!string.IsNullOrWhiteSpace(filterString))
                    {
                        // For example, "red  car" with TreatSpacesAsAndOperator gives the terms
                        // "red" and "car", because empty entries are dropped; otherwise "red  car"
                        // is one term.
                        var highlights = _behavior.TreatSpacesAsAndOperator ? 
                            filterString.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : 
                            new[] { filterString };
                        label.Highlight(highlights, _behavior.HighlightColor, _highlighingFont, HighLightMode.HighLightAll, _behavior.MatchCase, _behavior.MatchWholeWord);
                    }
                }
            }
        }
    }
}
