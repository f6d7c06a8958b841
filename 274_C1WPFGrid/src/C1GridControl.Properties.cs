/*
 * Declares the grid's public settings as WPF dependency properties. Each one pairs a CLR wrapper
 * over GetValue/SetValue with a static field registered through DependencyPropertyEx.Register,
 * giving a default value and a change lambda that calls back into the control. The lambdas do
 * different things: most visual settings re-render every panel through Refresh(null, true); scroll
 * and zoom settings call the scroll viewer updaters; brush settings push colors to the overlay
 * layers; and the three style properties invalidate their cached Actual* style before refreshing.
 * KeyActionEnter and IsAnimated register empty lambdas, so a change to them is only stored until
 * other code reads it.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    public partial class C1GridControl
    {
        #region Show Marquee (bool)

        /// <summary>
        /// Defaults to false. A change to this value only invalidates the selection layer, and only
        /// once the control has loaded.
        /// </summary>
        public bool ShowMarquee
        {
            get => (bool)GetValue(ShowMarqueeProperty);
            set => SetValue(ShowMarqueeProperty, value);
        }

        public static readonly DependencyProperty ShowMarqueeProperty =
            DependencyPropertyEx.Register<C1GridControl, bool>(nameof(ShowMarquee),
                default,
                onChanged: (c, o, n) => c.OnShowMarqueeChanged()
            );

        private void OnShowMarqueeChanged()
        {
            // Before loading, the template parts may not exist yet, so the new value is just
            // stored. SelectionLayer is still null-checked because it comes from the template and
            // may be missing.
            if (!IsLoaded)
            {
                return;
            }

            SelectionLayer?.InvalidateLayer();
        }

        #endregion

        #region Key Action Tab

        /// <summary>
        /// Defaults to GridTabAction.Cycle. A change recomputes whether the scroll viewer brings
        /// focused elements into view. That behavior is switched on only when this property is
        /// GridTabAction.None.
        /// </summary>
        public GridTabAction KeyActionTab
        {
            get => (GridTabAction)GetValue(KeyActionTabProperty);
            set => SetValue(KeyActionTabProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="KeyActionTab"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty KeyActionTabProperty =
            DependencyPropertyEx.Register<C1GridControl, GridTabAction>(nameof(KeyActionTab),
                GridTabAction.Cycle,
                onChanged: (c, o, n) => c.OnKeyActionTabChanged()
            );

        private void OnKeyActionTabChanged()
        {
            // The updater does nothing until the template has been applied. InitializeUI calls it
            // again, so a value set earlier still reaches the scroll viewer.
            UpdateScrollViewerBringFocus();
        }

        #endregion

        #region Key Action Enter

        /// <summary>
        /// Defaults to GridEnterAction.None. The change lambda is empty, so setting this value
        /// triggers no refresh or layout work.
        /// </summary>
        public GridEnterAction KeyActionEnter
        {
            get => (GridEnterAction)GetValue(KeyActionEnterProperty);
            set => SetValue(KeyActionEnterProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="KeyActionEnter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty KeyActionEnterProperty =
            DependencyPropertyEx.Register<C1GridControl, GridEnterAction>(nameof(KeyActionEnter),
                GridEnterAction.None,
                onChanged: (c, o, n) => { }
            );

        #endregion

        #region Zoom Mode

        /// <summary>
        /// Defaults to Enabled. UpdateZoomMode maps GridZoomMode.Enabled to the scroll viewer's
        /// enabled zoom mode and maps any other value to disabled.
        /// </summary>
        public GridZoomMode ZoomMode
        {
            get => (GridZoomMode)GetValue(ZoomModeProperty);
            set => SetValue(ZoomModeProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="ZoomMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ZoomModeProperty =
            DependencyPropertyEx.Register<C1GridControl, GridZoomMode>(nameof(ZoomMode),
                GridZoomMode.Enabled,
                onChanged: (c, o, n) => c.UpdateZoomMode());

        #endregion

        #region Vertical Scroll Bar Visibility

        /// <summary>
        /// Defaults to Auto. InitializeUI also binds the scroll viewer's
        /// VerticalScrollBarVisibility to this property, and that binding is what carries the value
        /// to the viewer.
        /// </summary>
        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty);
            set => SetValue(VerticalScrollBarVisibilityProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="VerticalScrollBarVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
            DependencyPropertyEx.Register<C1GridControl, ScrollBarVisibility>(nameof(VerticalScrollBarVisibility),
                ScrollBarVisibility.Auto,
                onChanged: (c, o, n) => c.UpdateVerticalScrollBarVisibility()
            );

        #endregion

        #region Horizontal Scroll Bar Visibility

        /// <summary>
        /// Defaults to Auto. Like the vertical setting, this value reaches the scroll viewer
        /// through the binding made in InitializeUI.
        /// </summary>
        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty);
            set => SetValue(HorizontalScrollBarVisibilityProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="HorizontalScrollBarVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
            DependencyPropertyEx.Register<C1GridControl, ScrollBarVisibility>(nameof(HorizontalScrollBarVisibility),
                ScrollBarVisibility.Auto,
                onChanged: (c, o, n) => c.UpdateHorizontalScrollBarVisibility()
            );

        #endregion

        #region Grid Lines Visibility

        /// <summary>
        /// Defaults to Horizontal. Any change re-renders all six panels and the manipulation layer
        /// through Refresh(null, true), with cell recycling.
        /// </summary>
        public GridLinesVisibility GridLinesVisibility
        {
            get => (GridLinesVisibility)GetValue(GridLinesVisibilityProperty);
            set => SetValue(GridLinesVisibilityProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="GridLinesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GridLinesVisibilityProperty =
            DependencyPropertyEx.Register<C1GridControl, GridLinesVisibility>(nameof(GridLinesVisibility),
                GridLinesVisibility.Horizontal,
                onChanged: (c, o, n) => c.Refresh(null, true)
            );

        #endregion

        #region Grid Lines Brush

        /// <summary>
        /// Defaults to null. A change goes through UpdateGridLinesBrush, which first updates the
        /// freezing-line brushes and then refreshes every panel.
        /// </summary>
        public Brush GridLinesBrush
        {
            get => (Brush)GetValue(GridLinesBrushProperty);
            set => SetValue(GridLinesBrushProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="GridLinesBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GridLinesBrushProperty =
            DependencyPropertyEx.Register<C1GridControl, Brush>(nameof(GridLinesBrush),
                default,
                onChanged: (c, o, n) => c.UpdateGridLinesBrush()
            );

        #endregion

        #region Frozen Lines Brush

        /// <summary>
        /// Defaults to null. A change updates only the manipulation layer's freezing-line brushes
        /// and does not run a full refresh.
        /// </summary>
        public Brush FrozenLinesBrush
        {
            get => (Brush)GetValue(FrozenLinesBrushProperty);
            set => SetValue(FrozenLinesBrushProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="FrozenLinesBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FrozenLinesBrushProperty =
            DependencyPropertyEx.Register<C1GridControl, Brush>(nameof(FrozenLinesBrush),
                default,
                onChanged: (c, o, n) => c.UpdateFrozenLinesBrush()
            );

        #endregion

        #region Grid Lines Width

        /// <summary>
        /// The registered default is 1, but InitializeModel overwrites it at construction with a
        /// value based on screen density. On Android the value is 1/density; elsewhere it is the
        /// larger of 1/density and 0.5. Examples: density 2 gives 0.5 on both; density 4 gives 0.25
        /// on Android and 0.5 elsewhere.
        /// </summary>
        public double GridLinesWidth
        {
            get => (double)GetValue(GridLinesWidthProperty);
            set => SetValue(GridLinesWidthProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="GridLinesWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GridLinesWidthProperty =
            DependencyPropertyEx.Register<C1GridControl, double>(nameof(GridLinesWidth),
                1d,
                onChanged: (c, o, n) => c.Refresh(null, true)
            );

        #endregion

        #region Cell Padding

        /// <summary>
        /// Defaults to DefaultCellPadding, which is built with ThicknessEx.Create(8). Any change
        /// refreshes every panel.
        /// </summary>
        public Thickness CellPadding
        {
            get => (Thickness)GetValue(CellPaddingProperty);
            set => SetValue(CellPaddingProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="CellPadding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CellPaddingProperty =
            DependencyPropertyEx.Register<C1GridControl, Thickness>(nameof(CellPadding),
                DefaultCellPadding,
                onChanged: (c, o, n) => c.Refresh(null, true)
            );

        #endregion

        #region Is Animated

        /// <summary>
        /// The change lambda is empty, so changing this value does not cancel an animation that is
        /// already running. The value is read when an animation is scheduled, and by the removal
        /// and hide paths when they decide whether to freeze cells.
        /// </summary>
        public bool IsAnimated
        {
            get => (bool)GetValue(IsAnimatedProperty);
            set => SetValue(IsAnimatedProperty, value);
        }

        public static readonly DependencyProperty IsAnimatedProperty = DependencyPropertyEx.Register<C1GridControl, bool>(
            nameof(IsAnimated),
            true,
            onChanged: (c, o, n) => { }
        );

        #endregion

        #region Mouse Over Brush

        /// <summary>
        /// Defaults to null. Any change re-renders all panels with recycling.
        /// </summary>
        public Brush MouseOverBrush
        {
            get => (Brush)GetValue(MouseOverBrushProperty);
            set => SetValue(MouseOverBrushProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="MouseOverBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyPropertyEx.Register<C1GridControl, Brush>(nameof(MouseOverBrush),
                default,
                onChanged: (c, o, n) => c.Refresh(null, true)
            );

        #endregion

        #region Selection Adorner Brush

        /// <summary>
        /// Both selection adorner brushes share UpdateSelectionAdornersColors. That method returns
        /// early until the control is loaded, then updates the selection layer's adorner colors and
        /// the manipulation layer's resizing-line color.
        /// </summary>
        public Brush SelectionAdornerBrush
        {
            get => (Brush)GetValue(SelectionAdornerBrushProperty);
            set => SetValue(SelectionAdornerBrushProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="SelectionAdornerBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionAdornerBrushProperty =
            DependencyPropertyEx.Register<C1GridControl, Brush>(nameof(SelectionAdornerBrush),
                default,
                onChanged: (c, o, n) => c.UpdateSelectionAdornersColors()
            );

        #endregion

        #region Selection Adorner Border Brush

        public Brush SelectionAdornerBorderBrush
        {
            get => (Brush)GetValue(SelectionAdornerBorderBrushProperty);
            set => SetValue(SelectionAdornerBorderBrushProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="SelectionAdornerBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionAdornerBorderBrushProperty =
            DependencyPropertyEx.Register<C1GridControl, Brush>(nameof(SelectionAdornerBorderBrush),
                default,
                onChanged: (c, o, n) => c.UpdateSelectionAdornersColors()
            );

        #endregion

        #region Cell Style

        /// <summary>
        /// The effective style is read through ActualSellaRex, a cached value computed by the
        /// overridable GetSellaRex. The registered default, DEFAULT_CELL_STYLE, is null.
        /// </summary>
        public Style SellaRex
        {
            get => (Style)GetValue(SellaRexProperty);
            set => SetValue(SellaRexProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="SellaRex"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SellaRexProperty =
            DependencyPropertyEx.Register<C1GridControl, Style>(nameof(SellaRex),
                DEFAULT_CELL_STYLE,
                onChanged: (c, o, n) => c.OnSellaRexChanged()
            );

        private void OnSellaRexChanged()
        {
            // The cache is invalidated before Refresh, so any read of ActualSellaRex during or
            // after the refresh recomputes the style from GetSellaRex instead of returning the
            // previous one.
            _actualSellaRex.Invalidate();
            Refresh(null, true);
        }

        #endregion

        #region Selection Style

        public Style SelectionStyle
        {
            get => (Style)GetValue(SelectionStyleProperty);
            set => SetValue(SelectionStyleProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="SelectionStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionStyleProperty =
            DependencyPropertyEx.Register<C1GridControl, Style>(nameof(SelectionStyle),
                DEFAULT_SELECTION_STYLE,
                onChanged: (c, o, n) => c.OnSelectionStyleChanged()
            );

        private void OnSelectionStyleChanged()
        {
            // Both the selection cache and the cursor cache are invalidated here, so both Actual
            // values are recomputed on their next read before all panels refresh.
            _actualSelectionStyle.Invalidate();
            _actualCursorStyle.Invalidate();
            Refresh(null, true);
        }

        #endregion

        #region Cursor Style

        public Style CursorStyle
        {
            get => (Style)GetValue(CursorStyleProperty);
            set => SetValue(CursorStyleProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="CursorStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CursorStyleProperty =
            DependencyPropertyEx.Register<C1GridControl, Style>(nameof(CursorStyle),
                DEFAULT_CURSOR_STYLE,
                onChanged: (c, o, n) => c.OnCursorStyleChanged()
            );

        private void OnCursorStyleChanged()
        {
            // Only the cursor cache is invalidated. The selection style stays cached as it was.
            _actualCursorStyle.Invalidate();
            Refresh(null, true);
        }
        #endregion
    }
}
