// The iOS form of the grid base, which no iOS part holds: the Android grid's GridBase (005_C1AndroidGrid/src/GridBase.DefaultSettings.cs)
// carried over to UIKit (views, colours, fonts, the scroll view holding the root panel of the four cell panels), with
// what only the Android grid has left out (cell recycling and animations, frozen panels, drag-to-move and
// auto-scrolling, action-mode menus, scroll bar settings). Members only the iOS files call are in GridBase.iOS.cs.
namespace C1.iOS.Grid
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using C1.iOS.Core;
    using UIKit;
    using Color = UIKit.UIColor;
    using Math = System.Math;
    using PointF = System.Drawing.PointF;
    using Drawing = System.Drawing;
    using Path = System.IO.Path;
    using SwoopAbilities = System.UInt32;

    /// <summary>
    /// Defines the base behaviors of a grid.
    /// </summary>
    public partial class GridBase : ViewGroup, IDependencyObject
    {
        #region Fields
        #endregion

        #region Static members

        #region Default Grid Settings

        #region CellPadding

        /// <summary>
        /// Returns the default cell padding.
        /// </summary>
        private static C1Thickness DefaultCellPadding = ThicknessEx.Create(14);

        #endregion

        #region GridLines

        /// <summary>
        /// Return the default grid line width.
        /// </summary>
        private static double DefaultGridLinesWidth = Math.Max(1d / (double)UIScreen.MainScreen.Scale, 0.5);

        /// <summary>
        /// Returns the default color for grid lines.
        /// </summary>
        private static Color DefaultGridLinesColor = ColorEx.ThemeBorderColor;

        /// <summary>
        /// Returns the default color for header grid lines.
        /// </summary>
        private static Color DefaultHeaderGridLinesColor = DefaultGridLinesColor;
        #endregion

        #region HeaderBackgroundColor
        /// <summary>
        /// Returns the default color for grid headers.
        /// </summary>
        internal static Color DefaultHeaderBackgroundColor = ColorEx.ThemeBackgroundColor;
        #endregion



        #endregion // Default Grid settings



        #region IsReadOnly

        /// <summary>
        /// Identifies the IsReadOnly dependency property.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =

            DependencyPropertyEx.Register<GridBase, bool>(
                "IsReadOnly", default(bool),
                onChanged: (grid, o, n) => grid.OnIsReadOnlyChanged());
        #endregion // IsReadOnly


        #region SelectionMode

        /// <summary>
        /// Identifies the SelectionMode dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =

            DependencyPropertyEx.Register<GridBase, GridSelectionMode>(
                "SelectionMode", GridSelectionMode.Row,
                onChanged: (grid, o, n) => grid.OnSelectionModeChanged());
        #endregion // SelectionMode

        #region HeadersVisibility

        /// <summary>
        /// Identifies the HeadersVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty HeadersVisibilityProperty =

            DependencyPropertyEx.Register<GridBase, GridHeadersVisibility>(
                "HeadersVisibility", GridHeadersVisibility.Column,
                propertyChanging: (grid, o, n) => grid.OnHeadersVisibilityChanging(n),
                onChanged: (grid, o, n) => grid.UpdateHeadersVisibility());
        #endregion // HeadersVisibility


        #region FrozenRows

        /// <summary>
        /// Identifies the FrozenRows dependency property.
        /// </summary>
        public static readonly DependencyProperty FrozenRowsProperty =

            DependencyPropertyEx.Register<GridBase, int>(
                "FrozenRows", default(int),
                onChanged: (grid, o, n) => grid.OnFreezingSeparatorsChanged());
        #endregion // FrozenRows

        #region FrozenColumns

        /// <summary>
        /// Identifies the FrozenColumns dependency property.
        /// </summary>
        public static readonly DependencyProperty FrozenColumnsProperty =

            DependencyPropertyEx.Register<GridBase, int>(
                "FrozenColumns", default(int),
                onChanged: (grid, o, n) => grid.OnFreezingSeparatorsChanged());
        #endregion // FrozenColumns
        #region ShowMarqueeProperty / ShowMarquee

        /// <summary>
        /// Identifies the ShowMarquee dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowMarqueeProperty =

            DependencyPropertyEx.Register<GridBase, bool>(
                "ShowMarquee", default(bool),
                onChanged: (grid, o, n) => grid.OnShowMarqueeChanged());
        #endregion


        #region ZoomMode

        #region ZoomMode

        /// <summary>
        /// Identifies the ZoomMode dependency property.
        /// </summary>
        public static readonly DependencyProperty ZoomModeProperty =

            DependencyPropertyEx.Register<GridBase, GridZoomMode>(
                "ZoomMode", GridZoomMode.Enabled,
                onChanged: (grid, o, n) => grid.UpdateZoomMode());
        #endregion // ZoomMode
        #endregion // ZoomMode



        

        #region MergeMode
        /// <summary>
        /// Identifies the AllowMerging dependency property. It defaults to GridAllowMerging.None.
        /// The changed handler copies the new value into ActualAllowMerging, so ActualAllowMerging
        /// follows this setting after every change. Unlike most properties in this class, the
        /// handler calls neither Refresh nor an Update method. Any redraw after a change therefore
        /// depends on what the ActualAllowMerging setter does. Code that reads merging state while
        /// drawing should use ActualAllowMerging. If another code path also writes
        /// ActualAllowMerging, the two values can differ until this property changes again.
        /// </summary>
        public static readonly DependencyProperty AllowMergingProperty =

            DependencyPropertyEx.Register<GridBase, GridAllowMerging>(
                "AllowMerging", GridAllowMerging.None,
                onChanged: (grid, o, n) => grid.ActualAllowMerging = n);

        #endregion

        #region AllowResizing

        /// <summary>
        /// Identifies the AllowResizing dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowResizingProperty =

            DependencyPropertyEx.Register<GridBase, GridAllowResizing>(
                "AllowResizing", GridAllowResizing.Columns);
        #endregion // AllowResizing

        #region AllowDragging

        /// <summary>
        /// Identifies the AllowDragging dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowDraggingProperty =

            DependencyPropertyEx.Register<GridBase, GridAllowDragging>(
                "AllowDragging", GridAllowDragging.Columns);
        #endregion // AllowDragging


        #region AllowRefreshing
        /// <summary>
        /// Identifies the AllowRefreshing dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowRefreshingProperty =

            DependencyPropertyEx.Register<GridBase, bool>(
                "AllowRefreshing", default(bool),
                onChanged: (grid, o, n) => grid.UpdateRefreshControl());
        #endregion // AllowRefreshing

        #region ScrolBars



        #endregion // ScrollBars


        #region Presentation

        #region GridLines

        /// <summary>
        /// Identifies the GridLinesWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty GridLinesWidthProperty =

            DependencyPropertyEx.Register<GridBase, double>(
                "GridLinesWidth", DefaultGridLinesWidth,
                onChanged: (grid, o, n) => { grid.ActualGridLinesWidth = n; grid.Refresh(); });

        /// <summary>
        /// Identifies the GridLinesVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty GridLinesVisibilityProperty =

            DependencyPropertyEx.Register<GridBase, GridLinesVisibility>(
                "GridLinesVisibility", GridLinesVisibility.Horizontal,
                onChanged: (grid, o, n) => grid.UpdateGridLinesVisibility());

        /// <summary>
        /// Identifies the ColumnHeaderGridLinesVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderGridLinesVisibilityProperty =

            DependencyPropertyEx.Register<GridBase, GridLinesVisibility>(
                "ColumnHeaderGridLinesVisibility", GridLinesVisibility.Horizontal,
                onChanged: (grid, o, n) => grid.UpdateHeadersGridLinesVisibility());

        /// <summary>
        /// Identifies the RowHeaderGridLinesVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderGridLinesVisibilityProperty =

            DependencyPropertyEx.Register<GridBase, GridLinesVisibility>(
                "RowHeaderGridLinesVisibility", GridLinesVisibility.Horizontal,
                onChanged: (grid, o, n) => grid.UpdateHeadersGridLinesVisibility());

        /// <summary>
        /// Identifies the TopLeftHeaderGridLinesVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLeftHeaderGridLinesVisibilityProperty =

            DependencyPropertyEx.Register<GridBase, GridLinesVisibility>(
                "TopLeftHeaderGridLinesVisibility", GridLinesVisibility.Horizontal,
                onChanged: (grid, o, n) => grid.UpdateHeadersGridLinesVisibility());
        #endregion // GridLines

        #region CellPadding

        /// <summary>
        /// Identifies the CellPadding dependency property.
        /// </summary>
        public static readonly DependencyProperty CellPaddingProperty =

            DependencyPropertyEx.Register<GridBase, C1Thickness>(
                "CellPadding", DefaultCellPadding,
                onChanged: (grid, old, n) => grid.Refresh());
        #endregion // CellPadding

        #endregion // Presentation

        #region Animations

        /// <summary>
        /// Identifies the IsAnimated dependency property. It defaults to true and is registered
        /// without a changed handler, so switching it on or off does not trigger a refresh or any
        /// other immediate reaction. The new value only takes effect the next time code reads the
        /// property before starting an animation.
        /// </summary>
        public static readonly DependencyProperty IsAnimatedProperty =

            DependencyPropertyEx.Register<GridBase, bool>(
                "IsAnimated", true);

        #endregion // Animations

        #region Colors

        #region Background

        #region BackgroundColor

        /// <summary>
        /// Identifies the BackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty BackgroundColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "BackgroundColor", ColorEx.ThemeBackgroundColor,
                onChanged: (grid, o, n) => grid.UpdateBackground());
        #endregion // BackgroundColor

        #endregion // Background

        #region Border

        #region BorderColor

        /// <summary>
        /// Identifies the BorderColor dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "BorderColor", ColorEx.Default,
                onChanged: (grid, o, n) => grid.UpdateBorder());
        #endregion // BorderColor

        #region BorderWidth

        /// <summary>
        /// Identifies the BorderWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderWidthProperty =

            DependencyPropertyEx.Register<GridBase, double>(
                "BorderWidth", 0.0,
                onChanged: (grid, o, n) => grid.UpdateBorder());
        #endregion // BorderWidth

        #endregion // Border

        #region GridLines

        #region GridLinesColor

        /// <summary>
        /// Identifies the GridLinesColor dependency property.
        /// </summary>
        public static readonly DependencyProperty GridLinesColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "GridLinesColor", DefaultGridLinesColor,
                onChanged: (grid, o, n) => grid.UpdateGridLinesBrush());
        #endregion // GridLinesColor

        #region HeaderGridLinesColor

        /// <summary>
        /// Identifies the HeaderGridLinesColor dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderGridLinesColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "HeaderGridLinesColor", DefaultHeaderGridLinesColor,
                onChanged: (grid, o, n) => grid.UpdateHeaderGridLinesBrush());
        #endregion // HeaderGridLinesColor

        #region FrozenLinesColor

        /// <summary>
        /// Identifies the FrozenLinesColor dependency property.
        /// </summary>
        public static readonly DependencyProperty FrozenLinesColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "FrozenLinesColor", ColorEx.Default,
                onChanged: (grid, o, n) => grid.UpdateFrozenLinesBrush());
        #endregion // FrozenLinesColor

        #endregion // GridLines

        #region Cell

        #region RowBackgroundColor

        /// <summary>
        /// Identifies the RowBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty RowBackgroundColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "RowBackgroundColor", ColorEx.ThemeBackgroundColor,
                onChanged: (grid, o, n) => grid.Refresh());
        #endregion // RowBackgroundColor

        #region RowTextColor

        /// <summary>
        /// Identifies the RowTextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty RowTextColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "RowTextColor", ColorEx.Default,
                onChanged: (grid, o, n) => grid.Refresh());
        #endregion // RowTextColor

        #endregion // Cell

        #region Header

        #region RowHeaderBackgroundColor

        /// <summary>
        /// Identifies the RowHeaderBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderBackgroundColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "RowHeaderBackgroundColor", DefaultHeaderBackgroundColor,
                onChanged: (grid, o, n) => grid.Refresh());
        #endregion // RowHeaderBackgroundColor

        #region ColumnHeaderBackgroundColor

        /// <summary>
        /// Identifies the ColumnHeaderBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderBackgroundColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "ColumnHeaderBackgroundColor", DefaultHeaderBackgroundColor,
                onChanged: (grid, o, n) => grid.Refresh());
        #endregion // ColumnHeaderBackgroundColor

        #endregion // Header

        #region Cursor

        #region CursorBackgroundColor

        /// <summary>
        /// Identifies the CursorBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty CursorBackgroundColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "CursorBackgroundColor", ColorEx.Default,
                onChanged: (grid, o, n) => grid.UpdateActualCursorBackground());
        #endregion // CursorBackgroundColor


        #region CursorTextColor

        /// <summary>
        /// Identifies the CursorTextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty CursorTextColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "CursorTextColor", ColorEx.Default,
                onChanged: (grid, o, n) => grid.Refresh());
        #endregion // CursorTextColor

        #endregion // Cursor

        #region Selection

        #region SelectionBackgroundColor

        /// <summary>
        /// Identifies the SelectionBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionBackgroundColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "SelectionBackgroundColor", ColorEx.AccentBackground,
                onChanged: (grid, o, n) => grid.UpdateActualCursorBackground());
        #endregion // SelectionBackgroundColor


        #region SelectionTextColor

        /// <summary>
        /// Identifies the SelectionTextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionTextColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "SelectionTextColor", ColorEx.AccentForeground,
                onChanged: (grid, o, n) => grid.Refresh());
        #endregion // SelectionTextColor

        #region SelectionAdornerColor

        /// <summary>
        /// Identifies the SelectionAdornerColor dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionAdornerColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "SelectionAdornerColor", ColorEx.ThemeEditorBackgroundColor,
                onChanged: (grid, o, n) => grid.UpdateSelectionAdornersColors());
        #endregion // SelectionAdornerColor

        #region SelectionAdornerBorderColorProperty

        /// <summary>
        /// Identifies the SelectionAdornerBorderColor dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionAdornerBorderColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "SelectionAdornerBorderColor", ColorEx.ThemeEditorForegroundColor,
                onChanged: (grid, o, n) => grid.UpdateSelectionAdornersColors());
        #endregion // SelectionAdornerBorderColorProperty

        #endregion // Selection

        #region Text

        #region TextColor

        /// <summary>
        /// Identifies the TextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty TextColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "TextColor", ColorEx.ThemeForegroundColor,
                onChanged: (grid, o, n) => grid.Refresh());
        #endregion // TextColor


        #region ColumnHeaderTextColor

        /// <summary>
        /// Identifies the ColumnHeaderTextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderTextColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "ColumnHeaderTextColor", ColorEx.ThemeHeaderForegroundColor,
                onChanged: (grid, o, n) => grid.Refresh());
        #endregion // ColumnHeaderTextColor

        #region RowHeaderTextColorProperty

        /// <summary>
        /// Identifies the RowHeaderTextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderTextColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "RowHeaderTextColor", ColorEx.ThemeHeaderForegroundColor,
                onChanged: (grid, o, n) => grid.Refresh());
        #endregion // RowHeaderTextColor

        #region EditorBackgroundColor

        /// <summary>
        /// Identifies the EditorBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty EditorBackgroundColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "EditorBackgroundColor", ColorEx.ThemeEditorBackgroundColor,
                onChanged: (grid, o, n) => grid.Refresh());
        #endregion // EditorBackgroundColor

        #region EditorTextColor

        /// <summary>
        /// Identifies the EditorTextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty EditorTextColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "EditorTextColor", ColorEx.ThemeEditorForegroundColor,
                onChanged: (grid, o, n) => grid.Refresh());
        #endregion // EditorTextColor

        #region TopLeftCellBackgroundColor

        /// <summary>
        /// Identifies the TopLeftCellBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLeftCellBackgroundColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "TopLeftCellBackgroundColor", ColorEx.Default,
                onChanged: (grid, o, n) => grid.Refresh());
        #endregion // TopLeftCellBackgroundColor

        #region RowHeaderSelectedBackgroundColor

        /// <summary>
        /// Identifies the RowHeaderSelectedBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderSelectedBackgroundColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "RowHeaderSelectedBackgroundColor", ColorEx.Default,
                onChanged: (grid, o, n) => grid.Refresh());
        #endregion // RowHeaderSelectedBackgroundColor

        #region ColumnHeaderSelectedBackgroundColor

        /// <summary>
        /// Identifies the ColumnHeaderSelectedBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderSelectedBackgroundColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "ColumnHeaderSelectedBackgroundColor", ColorEx.Default,
                onChanged: (grid, o, n) => grid.Refresh());
        #endregion // ColumnHeaderSelectedBackgroundColor

        #region RowHeaderSelectedTextColor

        /// <summary>
        /// Identifies the RowHeaderSelectedTextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderSelectedTextColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "RowHeaderSelectedTextColor", ColorEx.Default,
                onChanged: (grid, o, n) => grid.Refresh());
        #endregion // RowHeaderSelectedTextColor

        #region ColumnHeaderSelectedTextColor

        /// <summary>
        /// Identifies the ColumnHeaderSelectedTextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderSelectedTextColorProperty =

            DependencyPropertyEx.Register<GridBase, Color>(
                "ColumnHeaderSelectedTextColor", ColorEx.Default,
                onChanged: (grid, o, n) => grid.Refresh());
        #endregion // ColumnHeaderSelectedTextColor
        #endregion // Text

        #endregion // Colors

        #region Fonts



        #region Column Headers



        #endregion // Column Headers

        #region Row Headers



        #endregion // Row Headers
        #endregion // Fonts
        #endregion
    }
}
