// Written from its caller (GridBase's constructor calls Initialize, which no UWP part holds), after the Android grid's
// GridBase.Initialize (005_C1AndroidGrid): the default factory, merge manager, keyboard and edit/selection handlers,
// the update animation and the grid lines' start values; the licence check runs on Loaded (OnLoaded).
using System;
using C1.UWP.Core;

namespace C1.UWP.Grid
{
    public partial class GridBase
    {
        private void Initialize()
        {
            CellFactory = new GridCellFactoryBase();
            MergeManager = new GridMergeManagerBase();
            KeyboardHandler = new GridKeyboardHandlerBase();
            UpdateAnimation = new GridUpdateAnimation()
            {
                Duration = TimeSpan.FromMilliseconds(500),
                Easing = C1Easing.CircleOut,
            };

            ActualGridLinesWidth = DefaultGridLinesWidth;
            // The values the dependency properties' defaults stand for (their change callbacks run only on a change).
            ShowVerticalGridLines = (GridLinesVisibility & GridLinesVisibility.Vertical) == GridLinesVisibility.Vertical;
            ShowHorizontalGridLines = (GridLinesVisibility & GridLinesVisibility.Horizontal) == GridLinesVisibility.Horizontal;
            ShowHeadersVerticalGridLines = (HeadersGridLinesVisibility & GridLinesVisibility.Vertical) == GridLinesVisibility.Vertical;
            ShowHeadersHorizontalGridLines = (HeadersGridLinesVisibility & GridLinesVisibility.Horizontal) == GridLinesVisibility.Horizontal;
            ShowColumnHeaders = (HeadersVisibility & GridHeadersVisibility.Column) == GridHeadersVisibility.Column;
            ShowRowHeaders = (HeadersVisibility & GridHeadersVisibility.Row) == GridHeadersVisibility.Row;

            _editHandler = new GridEditHandler(this);
            _selectionHandler = new GridSelectionHandler(this);

            ZoomScale = 1.0;
            _isAutoScrolling = false;

            Loaded += OnLoaded;
        }
    }
}
