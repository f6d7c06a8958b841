// MouseHandler's constructor stands in no part; written from what the handler's methods expect (the grid, empty
// drag ranges, the auto-scroll and press-delay timers, a drag helper whose events it handles, and the grid's pointer,
// tap and key events), after the WPF grid's (166_C1, MouseHandler.cs).
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using C1.Util;
using DragHelper = C1.Xaml.C1DragHelper;

namespace C1.Xaml.FlexGrid
{
    internal partial class MouseHandler
    {
        internal MouseHandler(BrateTra grid)
        {
            _grid = grid;
            _cellResize = _dragTarget = _cellFreeze = CellRange.Empty;

            // keeps a drag going past the grid's edge
            _tmScroll = new Timer();
            _tmScroll.Interval = TimeSpan.FromMilliseconds(SCROLL_DELAY);
            _tmScroll.Tick += OnDragTimerTick;

            // a header press held this long starts dragging the row or column
            _tmDrag = new Timer();
            _tmDrag.Interval = TimeSpan.FromMilliseconds(PRESS_DELAY);
            _tmDrag.Tick += _tmDrag_Tick;

            // selection, resizing, freezing and moving follow the drag helper
            _dragHelper = new DragHelper(_grid, C1DragHelperMode.TranslateXY, null, false, true);
            _dragHelper.DragStarting += OnDragStarting;
            _dragHelper.DragStarted += OnDragStarted;
            _dragHelper.DragDelta += OnDragDelta;
            _dragHelper.DragCompleted += OnDragCompleted;

            var tap = new C1TapHelper(_grid, false);
            tap.Tapped += OnTapped;
            tap.DoubleTapped += OnDoubleTapped;

            _grid.AddHandler(UIElement.PointerPressedEvent, new PointerEventHandler(OnPointerPressed), true);
            _grid.AddHandler(UIElement.PointerMovedEvent, new PointerEventHandler(OnPointerMoved), true);
            _grid.AddHandler(UIElement.PointerReleasedEvent, new PointerEventHandler(OnPointerReleased), true);
            _grid.KeyDown += OnKeyDown;
        }
    }
}
