/*
 * Registers the grid's dependency properties and the static defaults they start from. Each field
 * registers a name, a value type and a default, and may add callbacks that take the grid, the old
 * value and the new value and pass the change to an instance method. Most of these callbacks call
 * Refresh, some call a specific Update method, and a few copy the value into an Actual property
 * first. HeadersVisibility also has a propertyChanging callback that gets the incoming value
 * before its change callback runs. Static initializers run in textual order, so each default field
 * must stay above the registration that reads it. The default line width is Max(1/ScreenDensity,
 * 0.5) dips: a density of 3 gives 0.5, and a density of 1 gives 1.
 */
namespace C1.Android.Grid
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using global::Android.App;
    using global::Android.Content;
    using global::Android.Content.Res;
    using global::Android.Graphics;
    using global::Android.Graphics.Drawables;
    using global::Android.Util;
    using global::Android.Views;
    using global::Android.Widget;
    using C1.Android.Core;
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
        /// <summary>
        /// Converts 100 dips to pixels once, when the type is initialized, and all grid instances
        /// share the result. Because it reads Application.Context in a static initializer, the
        /// application context must exist before GridBase is first used.
        /// </summary>
        private static double _viewportGap = Application.Context.ConvertDipsToPixels(100f);
        /// <summary>
        /// Converts 500 dips to pixels once, at type initialization, and all grids share the value.
        /// It is a double in pixels, so any speed compared against it must also be in pixels, not
        /// dips.
        /// </summary>
        private static double MAX_AUTO_SCROLL_SPEED = Application.Context.ConvertDipsToPixels(500f);
        #endregion

        #region Static members

        #region Default Grid Settings

        #region CellPadding

        /// <summary>
        /// Returns the default cell padding.
        /// </summary>
        private static C1Thickness DefaultCellPadding = ThicknessEx.Create((double)Application.Context.ConvertDipsToPixels(14f));

        #endregion

        #region GridLines

        /// <summary>
        /// Return the default grid line width.
        /// </summary>
        private static double DefaultGridLinesWidth = Application.Context.ConvertDipsToPixels((float)Math.Max(1d / DeviceEx.ScreenDensity, 0.5));

        /// <summary>
        /// Returns the default color for grid lines.
        /// </summary>
        private static Color? DefaultGridLinesColor = ThemeEx.BorderColor;

        /// <summary>
        /// Returns the default color for header grid lines.
        /// </summary>
        private static Color? DefaultHeaderGridLinesColor = DefaultGridLinesColor;
        #endregion

        #region HeaderBackgroundColor
        /// <summary>
        /// Returns the default color for grid headers.
        /// </summary>
        internal static Color? DefaultHeaderBackgroundColor = ThemeEx.BackgroundColor;
        #endregion



        #endregion // Default Grid settings



        #region IsReadOnly

        /// <summary>
        /// Identifies the IsReadOnly dependency property.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =

            DependencyPropertyEx.Register<GridBase, bool>(
                "IsReadOnly", default(bool),
                onPropertyChanged: (grid, o, n) => grid.OnIsReadOnlyChanged());
        #endregion // IsReadOnly


        #region SelectionMode

        /// <summary>
        /// Identifies the SelectionMode dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =

            DependencyPropertyEx.Register<GridBase, GridSelectionMode>(
                "SelectionMode", GridSelectionMode.Row,
                onPropertyChanged: (grid, o, n) => grid.OnSelectionModeChanged());
        #endregion // SelectionMode

        #region HeadersVisibility

        /// <summary>
        /// Identifies the HeadersVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty HeadersVisibilityProperty =

            DependencyPropertyEx.Register<GridBase, GridHeadersVisibility>(
                "HeadersVisibility", GridHeadersVisibility.Column,
                propertyChanging: (grid, o, n) => grid.OnHeadersVisibilityChanging(n),
                onPropertyChanged: (grid, o, n) => grid.UpdateHeadersVisibility());
        #endregion // HeadersVisibility


        #region FrozenRows

        /// <summary>
        /// Identifies the FrozenRows dependency property.
        /// </summary>
        public static readonly DependencyProperty FrozenRowsProperty =

            DependencyPropertyEx.Register<GridBase, int>(
                "FrozenRows", default(int),
                onPropertyChanged: (grid, o, n) => grid.OnFreezingSeparatorsChanged());
        #endregion // FrozenRows

        #region FrozenColumns

        /// <summary>
        /// Identifies the FrozenColumns dependency property.
        /// </summary>
        public static readonly DependencyProperty FrozenColumnsProperty =

            DependencyPropertyEx.Register<GridBase, int>(
                "FrozenColumns", default(int),
                onPropertyChanged: (grid, o, n) => grid.OnFreezingSeparatorsChanged());
        #endregion // FrozenColumns
        #region ShowMarqueeProperty / ShowMarquee

        /// <summary>
        /// Identifies the ShowMarquee dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowMarqueeProperty =

            DependencyPropertyEx.Register<GridBase, bool>(
                "ShowMarquee", default(bool),
                onPropertyChanged: (grid, o, n) => grid.OnShowMarqueeChanged());
        #endregion

        #region ShowSelectionMenu

        /// <summary>
        /// Identifies the ShowSelectionMenu dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowSelectionMenuProperty =

            DependencyPropertyEx.Register<GridBase, bool>(
                "ShowSelectionMenu", true);
        #endregion // ShowSelectionMenu

        #region ZoomMode

        #region ZoomMode

        /// <summary>
        /// Identifies the ZoomMode dependency property.
        /// </summary>
        public static readonly DependencyProperty ZoomModeProperty =

            DependencyPropertyEx.Register<GridBase, GridZoomMode>(
                "ZoomMode", GridZoomMode.Enabled,
                onPropertyChanged: (grid, o, n) => grid.UpdateZoomMode());
        #endregion // ZoomMode
        #endregion // ZoomMode



        

        #region MergeMode
        /// <summary>
        /// Defaults to GridAllowMerging.None. The change callback writes the new value straight
        /// into ActualAllowMerging, so setting this property replaces whatever ActualAllowMerging
        /// held before. Unlike most properties here, it neither calls Refresh nor runs any other
        /// update from this callback.
        /// </summary>
        public static readonly DependencyProperty AllowMergingProperty =

            DependencyPropertyEx.Register<GridBase, GridAllowMerging>(
                "AllowMerging", GridAllowMerging.None,
                onPropertyChanged: (grid, o, n) => grid.ActualAllowMerging = n);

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

        #region KeyActionTab

        /// <summary>
        /// Identifies the KeyActionTab dependency property.
        /// </summary>
        public static readonly DependencyProperty KeyActionTabProperty =

            DependencyPropertyEx.Register<GridBase, GridTabAction>(
                "KeyActionTab", GridTabAction.Cycle);
        #endregion // KeyActionTab

        #region AllowRefreshing
        /// <summary>
        /// Identifies the AllowRefreshing dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowRefreshingProperty =

            DependencyPropertyEx.Register<GridBase, bool>(
                "AllowRefreshing", default(bool),
                onPropertyChanged: (grid, o, n) => grid.UpdateRefreshControl());
        #endregion // AllowRefreshing

        #region ScrolBars

        #region VerticalScrollBarVisibility

        /// <summary>
        /// Identifies the VerticalScrollBarVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =

            DependencyPropertyEx.Register<GridBase, ScrollBarVisibility>(
                "VerticalScrollBarVisibility", ScrollBarVisibility.Auto,
                onPropertyChanged: (grid, o, n) => grid.UpdateVerticalScrollBarVisibility());

        #endregion

        #region HorizontalScrollBarVisibility

        /// <summary>
        /// Identifies the HorizontalScrollBarVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =

            DependencyPropertyEx.Register<GridBase, ScrollBarVisibility>(
                "HorizontalScrollBarVisibility", ScrollBarVisibility.Auto,
                onPropertyChanged: (grid, o, n) => grid.UpdateHorizontalScrollBarVisibility());

        #endregion

        #endregion // ScrollBars


        #region Presentation

        #region GridLines

        /// <summary>
        /// Identifies the GridLinesWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty GridLinesWidthProperty =

            DependencyPropertyEx.Register<GridBase, double>(
                "GridLinesWidth", DefaultGridLinesWidth,
                onPropertyChanged: (grid, o, n) => { grid.ActualGridLinesWidth = n; grid.Refresh(); });

        /// <summary>
        /// Identifies the GridLinesVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty GridLinesVisibilityProperty =

            DependencyPropertyEx.Register<GridBase, GridLinesVisibility>(
                "GridLinesVisibility", GridLinesVisibility.Horizontal,
                onPropertyChanged: (grid, o, n) => grid.UpdateGridLinesVisibility());

        /// <summary>
        /// Identifies the ColumnHeaderGridLinesVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderGridLinesVisibilityProperty =

            DependencyPropertyEx.Register<GridBase, GridLinesVisibility>(
                "ColumnHeaderGridLinesVisibility", GridLinesVisibility.Horizontal,
                onPropertyChanged: (grid, o, n) => grid.UpdateHeadersGridLinesVisibility());

        /// <summary>
        /// Identifies the RowHeaderGridLinesVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderGridLinesVisibilityProperty =

            DependencyPropertyEx.Register<GridBase, GridLinesVisibility>(
                "RowHeaderGridLinesVisibility", GridLinesVisibility.Horizontal,
                onPropertyChanged: (grid, o, n) => grid.UpdateHeadersGridLinesVisibility());

        /// <summary>
        /// Identifies the TopLeftHeaderGridLinesVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLeftHeaderGridLinesVisibilityProperty =

            DependencyPropertyEx.Register<GridBase, GridLinesVisibility>(
                "TopLeftHeaderGridLinesVisibility", GridLinesVisibility.Horizontal,
                onPropertyChanged: (grid, o, n) => grid.UpdateHeadersGridLinesVisibility());
        #endregion // GridLines

        #region CellPadding

        /// <summary>
        /// Identifies the CellPadding dependency property.
        /// </summary>
        public static readonly DependencyProperty CellPaddingProperty =

            DependencyPropertyEx.Register<GridBase, C1Thickness>(
                "CellPadding", DefaultCellPadding,
                onPropertyChanged: (grid, old, n) => grid.Refresh());
        #endregion // CellPadding

        #endregion // Presentation

        #region Animations

        /// <summary>
        /// Defaults to true and has no change callback. Toggling it triggers no refresh or update
        /// from this registration, so code that depends on it sees the new value only the next time
        /// it reads the property.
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

            DependencyPropertyEx.Register<GridBase, Color?>(
                "BackgroundColor", ThemeEx.BackgroundColor,
                onPropertyChanged: (grid, o, n) => grid.UpdateBackground());
        #endregion // BackgroundColor

        #endregion // Background

        #region Border

        #region BorderColor

        /// <summary>
        /// Identifies the BorderColor dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "BorderColor", ColorEx.Default,
                onPropertyChanged: (grid, o, n) => grid.UpdateBorder());
        #endregion // BorderColor

        #region BorderWidth

        /// <summary>
        /// Identifies the BorderWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderWidthProperty =

            DependencyPropertyEx.Register<GridBase, double>(
                "BorderWidth", 0.0,
                onPropertyChanged: (grid, o, n) => grid.UpdateBorder());
        #endregion // BorderWidth

        #endregion // Border

        #region GridLines

        #region GridLinesColor

        /// <summary>
        /// Identifies the GridLinesColor dependency property.
        /// </summary>
        public static readonly DependencyProperty GridLinesColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "GridLinesColor", DefaultGridLinesColor,
                onPropertyChanged: (grid, o, n) => grid.UpdateGridLinesBrush());
        #endregion // GridLinesColor

        #region HeaderGridLinesColor

        /// <summary>
        /// Identifies the HeaderGridLinesColor dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderGridLinesColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "HeaderGridLinesColor", DefaultHeaderGridLinesColor,
                onPropertyChanged: (grid, o, n) => grid.UpdateHeaderGridLinesBrush());
        #endregion // HeaderGridLinesColor

        #region FrozenLinesColor

        /// <summary>
        /// Identifies the FrozenLinesColor dependency property.
        /// </summary>
        public static readonly DependencyProperty FrozenLinesColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "FrozenLinesColor", ColorEx.Default,
                onPropertyChanged: (grid, o, n) => grid.UpdateFrozenLinesBrush());
        #endregion // FrozenLinesColor

        #endregion // GridLines

        #region Cell

        #region RowBackgroundColor

        /// <summary>
        /// Identifies the RowBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty RowBackgroundColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "RowBackgroundColor", ThemeEx.BackgroundColor,
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // RowBackgroundColor

        #region RowTextColor

        /// <summary>
        /// Identifies the RowTextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty RowTextColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "RowTextColor", ColorEx.Default,
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // RowTextColor

        #endregion // Cell

        #region Header

        #region RowHeaderBackgroundColor

        /// <summary>
        /// Identifies the RowHeaderBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderBackgroundColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "RowHeaderBackgroundColor", DefaultHeaderBackgroundColor,
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // RowHeaderBackgroundColor

        #region ColumnHeaderBackgroundColor

        /// <summary>
        /// Identifies the ColumnHeaderBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderBackgroundColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "ColumnHeaderBackgroundColor", DefaultHeaderBackgroundColor,
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // ColumnHeaderBackgroundColor

        #endregion // Header

        #region Cursor

        #region CursorBackgroundColor

        /// <summary>
        /// Identifies the CursorBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty CursorBackgroundColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "CursorBackgroundColor", ColorEx.Default,
                onPropertyChanged: (grid, o, n) => grid.UpdateActualCursorBackground());
        #endregion // CursorBackgroundColor


        #region CursorTextColor

        /// <summary>
        /// Identifies the CursorTextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty CursorTextColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "CursorTextColor", ColorEx.Default,
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // CursorTextColor

        #endregion // Cursor

        #region Selection

        #region SelectionBackgroundColor

        /// <summary>
        /// Identifies the SelectionBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionBackgroundColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "SelectionBackgroundColor", ThemeEx.SelectionBackgroundColor,
                onPropertyChanged: (grid, o, n) => grid.UpdateActualCursorBackground());
        #endregion // SelectionBackgroundColor


        #region SelectionTextColor

        /// <summary>
        /// Identifies the SelectionTextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionTextColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "SelectionTextColor", ThemeEx.SelectionForegroundColor,
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // SelectionTextColor

        #region SelectionAdornerColor

        /// <summary>
        /// Identifies the SelectionAdornerColor dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionAdornerColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "SelectionAdornerColor", ThemeEx.EditorBackgroundColor,
                onPropertyChanged: (grid, o, n) => grid.UpdateSelectionAdornersColors());
        #endregion // SelectionAdornerColor

        #region SelectionAdornerBorderColorProperty

        /// <summary>
        /// Identifies the SelectionAdornerBorderColor dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionAdornerBorderColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "SelectionAdornerBorderColor", ThemeEx.EditorForegroundColor,
                onPropertyChanged: (grid, o, n) => grid.UpdateSelectionAdornersColors());
        #endregion // SelectionAdornerBorderColorProperty

        #endregion // Selection

        #region Text

        #region TextColor

        /// <summary>
        /// Identifies the TextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty TextColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "TextColor", ThemeEx.ForegroundColor,
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // TextColor


        #region ColumnHeaderTextColor

        /// <summary>
        /// Identifies the ColumnHeaderTextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderTextColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "ColumnHeaderTextColor", ThemeEx.HeaderForegroundColor,
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // ColumnHeaderTextColor

        #region RowHeaderTextColorProperty

        /// <summary>
        /// Identifies the RowHeaderTextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderTextColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "RowHeaderTextColor", ThemeEx.HeaderForegroundColor,
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // RowHeaderTextColor

        #region EditorBackgroundColor

        /// <summary>
        /// Identifies the EditorBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty EditorBackgroundColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "EditorBackgroundColor", ThemeEx.EditorBackgroundColor,
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // EditorBackgroundColor

        #region EditorTextColor

        /// <summary>
        /// Identifies the EditorTextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty EditorTextColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "EditorTextColor", ThemeEx.EditorForegroundColor,
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // EditorTextColor

        #region TopLeftCellBackgroundColor

        /// <summary>
        /// Identifies the TopLeftCellBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLeftCellBackgroundColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "TopLeftCellBackgroundColor", ColorEx.Default,
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // TopLeftCellBackgroundColor

        #region RowHeaderSelectedBackgroundColor

        /// <summary>
        /// Identifies the RowHeaderSelectedBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderSelectedBackgroundColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "RowHeaderSelectedBackgroundColor", ColorEx.Default,
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // RowHeaderSelectedBackgroundColor

        #region ColumnHeaderSelectedBackgroundColor

        /// <summary>
        /// Identifies the ColumnHeaderSelectedBackgroundColor dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderSelectedBackgroundColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "ColumnHeaderSelectedBackgroundColor", ColorEx.Default,
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // ColumnHeaderSelectedBackgroundColor

        #region RowHeaderSelectedTextColor

        /// <summary>
        /// Identifies the RowHeaderSelectedTextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderSelectedTextColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "RowHeaderSelectedTextColor", ColorEx.Default,
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // RowHeaderSelectedTextColor

        #region ColumnHeaderSelectedTextColor

        /// <summary>
        /// Identifies the ColumnHeaderSelectedTextColor dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderSelectedTextColorProperty =

            DependencyPropertyEx.Register<GridBase, Color?>(
                "ColumnHeaderSelectedTextColor", ColorEx.Default,
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // ColumnHeaderSelectedTextColor
        #endregion // Text

        #endregion // Colors

        #region Fonts

        #region TextSizeProperty / TextSize

        /// <summary>
        /// Identifies the TextSize dependency property.
        /// </summary>
        public static readonly DependencyProperty TextSizeProperty =

            DependencyPropertyEx.Register<GridBase, double>(
                "TextSize", double.NaN,
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion

        #region TypefaceProperty / Typeface

        /// <summary>
        /// Identifies the Typeface dependency property.
        /// </summary>
        public static readonly DependencyProperty TypefaceProperty =

            DependencyPropertyEx.Register<GridBase, Typeface>(
                "Typeface", default(Typeface),
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion

        #region Column Headers

        #region ColumnHeaderTextSize

        /// <summary>
        /// Identifies the ColumnHeaderTextSize dependency proprty.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderTextSizeProperty =

            DependencyPropertyEx.Register<GridBase, float>(
                "ColumnHeaderTextSize", ThemeEx.HeaderTextSize,
                    onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // ColumnHeaderTextSize

        #region ColumnHeaderTypeface



        /// <summary>
        /// Identifies the ColumnHeaderTypeface dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderTypefaceProperty =

            DependencyPropertyEx.Register<GridBase, Typeface>(
                "ColumnHeaderTypeface", default(Typeface),
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // ColumnHeaderTypeface

        #endregion // Column Headers

        #region Row Headers

        #region RowHeaderTextSize

        /// <summary>
        /// Identifies the RowHeaderTextSize dependency proprty.
        /// </summary>
        public static readonly DependencyProperty RowHeaderTextSizeProperty =

            DependencyPropertyEx.Register<GridBase, double>(
                "RowHeaderTextSize", double.NaN,
                    onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // RowHeaderTextSize

        #region RowHeaderTypeface
        /// <summary>
        /// Identifies the RowHeaderTypeface dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeaderTypefaceProperty =

            DependencyPropertyEx.Register<GridBase, Typeface>(
                "RowHeaderTypeface", default(Typeface),
                onPropertyChanged: (grid, o, n) => grid.Refresh());
        #endregion // RowHeaderTypeface

        #endregion // Row Headers
        #endregion // Fonts
        #endregion
    }
}
