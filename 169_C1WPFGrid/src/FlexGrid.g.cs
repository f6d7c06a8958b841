using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using C1.WPF;
using C1.WPF.Grid;
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Control representing a flex grid.
    /// </summary>
    public partial class FlexGrid : C1GridControl, C1.WPF.Grid.IGridPrintFactory
    {
        internal static double DefaultTreeIndent = 23;
        internal static System.Windows.Style DEFAULT_GROUP_ROW_STYLE = null;
        internal static readonly System.Text.RegularExpressions.Regex GROUP_HEADER_REGEX =
            new System.Text.RegularExpressions.Regex("^([^\\{^\\}]*(?<tag>{(?<name>name|value|level|count)(?<format>:[^\\}]*)?\\})[^\\{^\\}]*)*$");

        /// <summary>
        /// Static constructor for the class.
        /// </summary>
        static FlexGrid()
        {
            System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FlexGrid), new System.Windows.FrameworkPropertyMetadata(typeof(FlexGrid)));        
        }

        //------------------------------------------------------------------------
        #region ** Dependency Properties

        /// <summary>
        /// Identifies the <see cref="SelectionMode"/> dependency property.
        /// </summary>
        public static DependencyProperty SelectionModeProperty =
            DependencyPropertyEx.Register<FlexGrid, GridSelectionMode>("SelectionMode"
            , GridSelectionMode.Row
            , null
            , (c, o, n) => { c.OnSelectionModeChanged(); });

        /// <summary>
        /// Identifies the <see cref="MouseOverMode"/> dependency property.
        /// </summary>
        public static DependencyProperty MouseOverModeProperty =
            DependencyPropertyEx.Register<FlexGrid, GridMouseOverMode>("MouseOverMode"
            , GridMouseOverMode.Selection
            , null
            , (c, o, n) => { c.Refresh(); }); 
        #endregion

        //------------------------------------------------------------------------
        #region ** Dependency Properties
        /// <summary>
        /// Identifies the <see cref="ItemsSource"/> dependency property.
        /// </summary>
        public static DependencyProperty ItemsSourceProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Collections.IEnumerable>(nameof(ItemsSource)
            , null
            , (c, o, n) => { c.OnItemsSourceChanging(o, n); }
            , (c, o, n) => { c.OnItemsSourceChanged(o, n); });

        /// <summary>
        /// Identifies the <see cref="AutoGenerateColumns"/> dependency property.
        /// </summary>
        public static DependencyProperty AutoGenerateColumnsProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Boolean>("AutoGenerateColumns"
            , true
            , null
            , (c, o, n) => { c.OnAutoGenerateColumnsChanged(); });

        /// <summary>
        /// Identifies the <see cref="ChildItemsPath"/> dependency property.
        /// </summary>
        public static DependencyProperty ChildItemsPathProperty =
            DependencyPropertyEx.Register<FlexGrid, System.String>(nameof(ChildItemsPath)
            , null
            , null
            , (c, o, n) => { c.OnChildItemsPathChanged(); }); 
        #endregion

        //------------------------------------------------------------------------
        #region ** Dependency Properties

        /// <summary>
        /// Identifies the <see cref="MinColumnWidth"/> dependency property.
        /// </summary>
        public static DependencyProperty MinColumnWidthProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Double>("MinColumnWidth"
            , 0
            , (c, o, n) => { }
            , (c, o, n) => { c.OnMinColumnWidthChanged(); });

        /// <summary>
        /// Identifies the <see cref="MaxColumnWidth"/> dependency property.
        /// </summary>
        public static DependencyProperty MaxColumnWidthProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Double>("MaxColumnWidth"
            , System.Double.PositiveInfinity
            , (c, o, n) => { }
            , (c, o, n) => { c.OnMaxColumnWidthChanged(); });

        /// <summary>
        /// Identifies the <see cref="MinRowHeight"/> dependency property.
        /// </summary>
        public static DependencyProperty MinRowHeightProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Double>("MinRowHeight"
            , 0
            , (c, o, n) => { }
            , (c, o, n) => { c.OnMinRowHeightChanged(); });

        /// <summary>
        /// Identifies the <see cref="MaxRowHeight"/> dependency property.
        /// </summary>
        public static DependencyProperty MaxRowHeightProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Double>("MaxRowHeight"
            , System.Double.PositiveInfinity
            , (c, o, n) => { }
            , (c, o, n) => { c.OnMaxRowHeightChanged(); }); 

        /// <summary>
        /// Identifies the <see cref="DefaultColumnWidth"/> dependency property.
        /// </summary>
        public static DependencyProperty DefaultColumnWidthProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.GridLength>("DefaultColumnWidth"
            , new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH)
            , (c, o, n) => { }
            , (c, o, n) => { c.OnDefaultColumnWidthChanged(); });

        /// <summary>
        /// Identifies the <see cref="DefaultRowHeight"/> dependency property.
        /// </summary>
        public static DependencyProperty DefaultRowHeightProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.GridLength>("DefaultRowHeight", new GridLength(35)
            , null
            , (c, o, n) => { c.OnDefaultRowHeightChanged(); });

        /// <summary>
        /// Identifies the <see cref="DefaultColumnHeaderRowHeight"/> dependency property.
        /// </summary>
        public static DependencyProperty DefaultColumnHeaderRowHeightProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.GridLength>("DefaultColumnHeaderRowHeight", new GridLength(35)
            , (c, o, n) => { }
            , (c, o, n) => { c.OnDefaultColumnHeaderRowHeightChanged(); });

        /// <summary>
        /// Identifies the <see cref="DefaultRowHeaderColumnWidth"/> dependency property.
        /// </summary>
        public static DependencyProperty DefaultRowHeaderColumnWidthProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.GridLength>("DefaultRowHeaderColumnWidth", new GridLength(35)
            , (c, o, n) => { }
            , (c, o, n) => { c.OnDefaultRowHeaderColumnWidthChanged(); }); 

        /// <summary>
        /// Identifies the <see cref="HeadersVisibility"/> dependency property.
        /// </summary>
        public static DependencyProperty HeadersVisibilityProperty =
            DependencyPropertyEx.Register<FlexGrid, GridHeadersVisibility>("HeadersVisibility"
            , GridHeadersVisibility.Column
            , (c, o, n) => { c.OnHeadersVisibilityChanging(); }
            , (c, o, n) => { c.OnHeadersVisibilityChanged(); }); 

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderGridLinesVisibility"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnHeaderGridLinesVisibilityProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLinesVisibility>("ColumnHeaderGridLinesVisibility", GridLinesVisibility.Vertical
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="ColumnFooterGridLinesVisibility"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnFooterGridLinesVisibilityProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLinesVisibility>("ColumnFooterGridLinesVisibility", GridLinesVisibility.Vertical
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="RowHeaderGridLinesVisibility"/> dependency property.
        /// </summary>
        public static DependencyProperty RowHeaderGridLinesVisibilityProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLinesVisibility>("RowHeaderGridLinesVisibility", GridLinesVisibility.Vertical
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="TopLeftHeaderGridLinesVisibility"/> dependency property.
        /// </summary>
        public static DependencyProperty TopLeftHeaderGridLinesVisibilityProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLinesVisibility>("TopLeftHeaderGridLinesVisibility", GridLinesVisibility.Vertical
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="BottomLeftHeaderGridLinesVisibility"/> dependency property.
        /// </summary>
        public static DependencyProperty BottomLeftHeaderGridLinesVisibilityProperty =
            DependencyPropertyEx.Register<FlexGrid, GridLinesVisibility>("BottomLeftHeaderGridLinesVisibility", GridLinesVisibility.Vertical
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); }); 
        
        /// <summary>
        /// Identifies the <see cref="ColumnHeaderGridLinesBrush"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnHeaderGridLinesBrushProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("ColumnHeaderGridLinesBrush"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="ColumnFooterGridLinesBrush"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnFooterGridLinesBrushProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("ColumnFooterGridLinesBrush"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="RowHeaderGridLinesBrush"/> dependency property.
        /// </summary>
        public static DependencyProperty RowHeaderGridLinesBrushProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("RowHeaderGridLinesBrush"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="TopLeftHeaderGridLinesBrush"/> dependency property.
        /// </summary>
        public static DependencyProperty TopLeftHeaderGridLinesBrushProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("TopLeftHeaderGridLinesBrush"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="BottomLeftHeaderGridLinesBrush"/> dependency property.
        /// </summary>
        public static DependencyProperty BottomLeftHeaderGridLinesBrushProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("BottomLeftHeaderGridLinesBrush"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); }); 
        #endregion

        //------------------------------------------------------------------------
        #region ** Dependency Properties
        
        /// <summary>
        /// Identifies the <see cref="ColumnHeaderStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnHeaderStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.Style>("ColumnHeaderStyle"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnHeaderStyleChanged(); });

        /// <summary>
        /// Identifies the <see cref="ColumnFooterStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnFooterStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.Style>("ColumnFooterStyle"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnFooterStyleChanged(); });

        /// <summary>
        /// Identifies the <see cref="RowHeaderStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty RowHeaderStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.Style>("RowHeaderStyle"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnRowHeaderStyleChanged(); });

        /// <summary>
        /// Identifies the <see cref="TopLeftHeaderStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty TopLeftHeaderStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.Style>("TopLeftHeaderStyle"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnTopLeftHeaderStyleChanged(); });

        /// <summary>
        /// Identifies the <see cref="BottomLeftHeaderStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty BottomLeftHeaderStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.Style>("BottomLeftHeaderStyle"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnBottomLeftHeaderStyleChanged(); });

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderSelectedStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnHeaderSelectedStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.Style>("ColumnHeaderSelectedStyle"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnHeaderSelectedStyleChanged(); });

        /// <summary>
        /// Identifies the <see cref="ColumnFooterSelectedStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnFooterSelectedStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.Style>("ColumnFooterSelectedStyle"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnFooterSelectedStyleChanged(); });

        /// <summary>
        /// Identifies the <see cref="RowHeaderSelectedStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty RowHeaderSelectedStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.Style>("RowHeaderSelectedStyle"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnRowHeaderSelectedStyleChanged(); }); 

        /// <summary>
        /// Identifies the <see cref="PopupStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty PopupStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.Style>("PopupStyle"
            , null
            , null
            , (c, o, n) => { });
        #endregion Style

        //------------------------------------------------------------------------
        #region ** Dependency Properties

        /// <summary>
        /// Identifies the <see cref="AllowResizing"/> dependency property.
        /// </summary>
        public static DependencyProperty AllowResizingProperty =
            DependencyPropertyEx.Register<FlexGrid, GridAllowResizing>("AllowResizing"
            , GridAllowResizing.Columns
            , (c, o, n) => { }
            , (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="AllowDragging"/> dependency property.
        /// </summary>
        public static DependencyProperty AllowDraggingProperty =
            DependencyPropertyEx.Register<FlexGrid, GridAllowDragging>("AllowDragging"
            , GridAllowDragging.Columns
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="AllowMerging"/> dependency property.
        /// </summary>
        public static DependencyProperty AllowMergingProperty =
            DependencyPropertyEx.Register<FlexGrid, GridAllowMerging>(nameof(AllowMerging)
            , GridAllowMerging.None
            , (c, o, n) => { }
            , (c, o, n) => { c.OnAllowMergingChanged(); });

        /// <summary>
        /// Identifies the <see cref="AutoSizeMode"/> dependency property.
        /// </summary>
        public static DependencyProperty AutoSizeModeProperty =
            DependencyPropertyEx.Register<FlexGrid, GridAutoSizeMode>("AutoSizeMode"
            , GridAutoSizeMode.Both
            , (c, o, n) => { }
            , (c, o, n) => { c.OnAutoSizeModeChanged(); }); 

        /// <summary>
        /// Identifies the <see cref="FrozenRows"/> dependency property.
        /// </summary>
        public static DependencyProperty FrozenRowsProperty =
            DependencyPropertyEx.Register<FlexGrid, int>("FrozenRows"
            , 0
            , (c, o, n) => { }
            , (c, o, n) => { c.OnFrozenRowsChanged(); });

        /// <summary>
        /// Identifies the <see cref="FrozenBottomRows"/> dependency property.
        /// </summary>
        public static DependencyProperty FrozenBottomRowsProperty =
            DependencyPropertyEx.Register<FlexGrid, int>("FrozenBottomRows"
            , 0
            , (c, o, n) => { }
            , (c, o, n) => { c.OnFrozenBottomRowsChanged(); });

        /// <summary>
        /// Identifies the <see cref="FrozenColumns"/> dependency property.
        /// </summary>
        public static DependencyProperty FrozenColumnsProperty =
            DependencyPropertyEx.Register<FlexGrid, int>("FrozenColumns"
            , 0
            , (c, o, n) => { }
            , (c, o, n) => { c.OnFrozenColumnsChanged(); });

        /// <summary>
        /// Identifies the <see cref="FrozenRightColumns"/> dependency property.
        /// </summary>
        public static DependencyProperty FrozenRightColumnsProperty =
            DependencyPropertyEx.Register<FlexGrid, int>("FrozenRightColumns"
            , 0
            , (c, o, n) => { }
            , (c, o, n) => { c.OnFrozenRightColumnsChanged(); });

        /// <summary>
        /// Identifies the <see cref="ColumnOptionsMenuVisibility"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnOptionsMenuVisibilityProperty =
            DependencyPropertyEx.Register<FlexGrid, GridColumnOptionsMenuVisibility?>("ColumnOptionsMenuVisibility"
            , default(GridColumnOptionsMenuVisibility?)
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnOptionsMenuVisibilityChanged(); });

        /// <summary>
        /// Identifies the <see cref="GroupHeaderConverter"/> dependency property.
        /// </summary>
        public static DependencyProperty GroupHeaderConverterProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.Data.IValueConverter>("GroupHeaderConverter"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="GroupHeaderFormat"/> dependency property.
        /// </summary>
        public static DependencyProperty GroupHeaderFormatProperty =
            DependencyPropertyEx.Register<FlexGrid, string>("GroupHeaderFormat"
            , "{value} ({count:n0} items)"
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); }
            , OnValidateGroupHeaderFormat);

        /// <summary>
        /// Identifies the <see cref="IsReadOnly"/> dependency property.
        /// </summary>
        public static DependencyProperty IsReadOnlyProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Boolean>("IsReadOnly"
            , false
            , (c, o, n) => { }
            , (c, o, n) => { c.OnIsReadOnlyChanged(); }); 

        /// <summary>
        /// Identifies the <see cref="AllowSorting"/> dependency property.
        /// </summary>
        public static DependencyProperty AllowSortingProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Boolean>("AllowSorting"
            , true
            , (c, o, n) => { }
            , (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="AllowFiltering"/> dependency property.
        /// </summary>
        public static DependencyProperty AllowFilteringProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Boolean>("AllowFiltering"
            , true
            , (c, o, n) => { }
            , (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="AllowGrouping"/> dependency property.
        /// </summary>
        public static DependencyProperty AllowGroupingProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Boolean>("AllowGrouping"
            , true
            , (c, o, n) => { }
            , (c, o, n) => { }); 

        /// <summary>
        /// Identifies the <see cref="AllowDeleting"/> dependency property.
        /// </summary>
        public static DependencyProperty AllowDeletingProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>("AllowDeleting"
            , true
            , (c, o, n) => { }
            , (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="ShowSort"/> dependency property.
        /// </summary>
        public static DependencyProperty ShowSortProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Boolean>("ShowSort"
            , true
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="ShowFilter"/> dependency property.
        /// </summary>
        public static DependencyProperty ShowFilterProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Boolean>("ShowFilter"
            , true
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); }); 
        #endregion

        //------------------------------------------------------------------------
        #region ** Dependency Properties

        /// <summary>
        /// Identifies the <see cref="TreeIndent"/> dependency property.
        /// </summary>
        public static DependencyProperty TreeIndentProperty =
            DependencyPropertyEx.Register<FlexGrid, double>(nameof(TreeIndent)
            , DefaultTreeIndent
            , null
            , (c, o, n) => { c.OnTreeIndentChanged(); });

        /// <summary>
        /// Identifies the <see cref="TreeColumnIndex"/> dependency property.
        /// </summary>
        public static DependencyProperty TreeColumnIndexProperty =
            DependencyPropertyEx.Register<FlexGrid, int>(nameof(TreeColumnIndex)
            , 0
            , null
            , (c, o, n) => { c.OnTreeColumnIndexChanged(o, n); });

        /// <summary>
        /// Identifies the <see cref="TreeExpandMode"/> dependency property.
        /// </summary>
        public static DependencyProperty TreeExpandModeProperty =
            DependencyPropertyEx.Register<FlexGrid, GridTreeExpandMode>(nameof(TreeExpandMode)
            , GridTreeExpandMode.OnDemand
            , null
            , (c, o, n) => { c.OnTreeExpandModeChanged(); });

        /// <summary>
        /// Identifies the <see cref="TreeLinesMode"/> dependency property.
        /// </summary>
        public static DependencyProperty TreeLinesModeProperty =
            DependencyPropertyEx.Register<FlexGrid, GridTreeLinesMode>(nameof(TreeLinesMode)
            , GridTreeLinesMode.None
            , null
            , (c, o, n) => { c.OnTreeLinesModeChanged(); });

        /// <summary>
        /// Identifies the <see cref="TreeIndentMode"/> dependency property.
        /// </summary>
        public static DependencyProperty TreeIndentModeProperty =
            DependencyPropertyEx.Register<FlexGrid, GridTreeIndentMode>(nameof(TreeIndentMode)
            , GridTreeIndentMode.ToggleCells
            , null
            , (c, o, n) => { c.OnTreeIndentModeChanged(); });

        /// <summary>
        /// Identifies the <see cref="TreeLinesBrush"/> dependency property.
        /// </summary>
        public static DependencyProperty TreeLinesBrushProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>(nameof(TreeLinesBrush)
            , null
            , null
            , (c, o, n) => { c.InvalidateAllCells(); });

        /// <summary>
        /// Identifies the <see cref="TreeLinesThickness"/> dependency property.
        /// </summary>
        public static DependencyProperty TreeLinesThicknessProperty =
            DependencyPropertyEx.Register<FlexGrid, double>(nameof(TreeLinesThickness)
            , 1
            , null
            , (c, o, n) => { c.InvalidateAllCells(); });

        /// <summary>
        /// Identifies the <see cref="TreeLinesRadiusX"/> dependency property.
        /// </summary>
        public static DependencyProperty TreeLinesRadiusXProperty =
            DependencyPropertyEx.Register<FlexGrid, double>(nameof(TreeLinesRadiusX)
            , 4d
            , null
            , (c, o, n) => { c.InvalidateAllCells(); },
              OnValidateTreeLinesRadius);

        /// <summary>
        /// Identifies the <see cref="TreeLinesRadiusY"/> dependency property.
        /// </summary>
        public static DependencyProperty TreeLinesRadiusYProperty =
            DependencyPropertyEx.Register<FlexGrid, double>(nameof(TreeLinesRadiusY)
            , 4d
            , null
            , (c, o, n) => { c.InvalidateAllCells(); },
              OnValidateTreeLinesRadius);

        /// <summary>
        /// Identifies the <see cref="TreeLinesDashArray"/> dependency property.
        /// </summary>
        public static DependencyProperty TreeLinesDashArrayProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Collections.Generic.IEnumerable<double>>(nameof(TreeLinesDashArray)
            , null
            , null
            , (c, o, n) => { c.InvalidateAllCells(); }); 
        #endregion

        //------------------------------------------------------------------------
        #region ** Dependency Properties Color related

        /// <summary>
        /// Identifies the <see cref="RowBackground"/> dependency property.
        /// </summary>
        public static DependencyProperty RowBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("RowBackground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnRowBackgroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="RowForeground"/> dependency property.
        /// </summary>
        public static DependencyProperty RowForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("RowForeground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnRowForegroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderBackground"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnHeaderBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("ColumnHeaderBackground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnHeaderBackgroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderForeground"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnHeaderForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("ColumnHeaderForeground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnHeaderForegroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderFontSize"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnHeaderFontSizeProperty =
            DependencyPropertyEx.Register<FlexGrid, double>("ColumnHeaderFontSize"
            , double.NaN
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnHeaderFontChanged(); }
            , (double d) => { return double.IsNaN(d) || d > 0; });

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderFontFamily"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnHeaderFontFamilyProperty =
            DependencyPropertyEx.Register<FlexGrid, FontFamily>("ColumnHeaderFontFamily"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnHeaderFontChanged(); });

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderFontWeight"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnHeaderFontWeightProperty =
            DependencyPropertyEx.Register<FlexGrid, FontWeight>("ColumnHeaderFontWeight"
            , FontWeights.Normal
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnHeaderFontChanged(); });

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderFontStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnHeaderFontStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, FontStyle>("ColumnHeaderFontStyle"
            , FontStyles.Normal
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnHeaderFontChanged(); });

        /// <summary>
        /// Identifies the <see cref="ColumnFooterBackground"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnFooterBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("ColumnFooterBackground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnFooterBackgroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="ColumnFooterForeground"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnFooterForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("ColumnFooterForeground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnFooterForegroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="ColumnFooterFontSize"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnFooterFontSizeProperty =
            DependencyPropertyEx.Register<FlexGrid, double>("ColumnFooterFontSize"
            , double.NaN
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnFooterFontChanged(); }
                , (double d) => { return double.IsNaN(d) || d > 0; });

        /// <summary>
        /// Identifies the <see cref="ColumnFooterFontFamily"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnFooterFontFamilyProperty =
            DependencyPropertyEx.Register<FlexGrid, FontFamily>("ColumnFooterFontFamily"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnFooterFontChanged(); });

        /// <summary>
        /// Identifies the <see cref="ColumnFooterFontWeight"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnFooterFontWeightProperty =
            DependencyPropertyEx.Register<FlexGrid, FontWeight>("ColumnFooterFontWeight"
            , FontWeights.Normal
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnFooterFontChanged(); });

        /// <summary>
        /// Identifies the <see cref="ColumnFooterFontStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnFooterFontStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, FontStyle>("ColumnFooterFontStyle"
            , FontStyles.Normal
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnFooterFontChanged(); });

        /// <summary>
        /// Identifies the <see cref="RowHeaderBackground"/> dependency property.
        /// </summary>
        public static DependencyProperty RowHeaderBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("RowHeaderBackground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnRowHeaderBackgroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="RowHeaderForeground"/> dependency property.
        /// </summary>
        public static DependencyProperty RowHeaderForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("RowHeaderForeground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnRowHeaderForegroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="RowHeaderFontSize"/> dependency property.
        /// </summary>
        public static DependencyProperty RowHeaderFontSizeProperty =
            DependencyPropertyEx.Register<FlexGrid, double>("RowHeaderFontSize"
            , double.NaN
            , (c, o, n) => { }
            , (c, o, n) => { c.OnRowHeaderFontChanged(); }
            , (double d) => { return double.IsNaN(d) || d > 0; });

        /// <summary>
        /// Identifies the <see cref="RowHeaderFontFamily"/> dependency property.
        /// </summary>
        public static DependencyProperty RowHeaderFontFamilyProperty =
            DependencyPropertyEx.Register<FlexGrid, FontFamily>("RowHeaderFontFamily"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnRowHeaderFontChanged(); });

        /// <summary>
        /// Identifies the <see cref="RowHeaderFontWeight"/> dependency property.
        /// </summary>
        public static DependencyProperty RowHeaderFontWeightProperty =
            DependencyPropertyEx.Register<FlexGrid, FontWeight>("RowHeaderFontWeight"
            , FontWeights.Normal
            , (c, o, n) => { }
            , (c, o, n) => { c.OnRowHeaderFontChanged(); });

        /// <summary>
        /// Identifies the <see cref="RowHeaderFontStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty RowHeaderFontStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, FontStyle>("RowHeaderFontStyle"
            , FontStyles.Normal
            , (c, o, n) => { }
            , (c, o, n) => { c.OnRowHeaderFontChanged(); });

        /// <summary>
        /// Identifies the <see cref="TopLeftHeaderBackground"/> dependency property.
        /// </summary>
        public static DependencyProperty TopLeftHeaderBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("TopLeftHeaderBackground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnTopLeftHeaderBackgroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="TopLeftHeaderForeground"/> dependency property.
        /// </summary>
        public static DependencyProperty TopLeftHeaderForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("TopLeftHeaderForeground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnTopLeftHeaderForegroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="BottomLeftHeaderBackground"/> dependency property.
        /// </summary>
        public static DependencyProperty BottomLeftHeaderBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("BottomLeftHeaderBackground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnBottomLeftHeaderBackgroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="BottomLeftHeaderForeground"/> dependency property.
        /// </summary>
        public static DependencyProperty BottomLeftHeaderForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("BottomLeftHeaderForeground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnBottomLeftHeaderForegroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="AlternatingRowBackground"/> dependency property.
        /// </summary>
        public static DependencyProperty AlternatingRowBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("AlternatingRowBackground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnAlternatingRowBackgroundChanged(); }); 

        /// <summary>
        /// Identifies the <see cref="AlternatingRowForeground"/> dependency property.
        /// </summary>
        public static DependencyProperty AlternatingRowForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("AlternatingRowForeground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnAlternatingRowForegroundChanged(); }); 

        /// <summary>
        /// Identifies the <see cref="GroupRowBackground"/> dependency property.
        /// </summary>
        public static DependencyProperty GroupRowBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("GroupRowBackground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnGroupRowBackgroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="GroupRowForeground"/> dependency property.
        /// </summary>
        public static DependencyProperty GroupRowForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("GroupRowForeground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnGroupRowForegroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="NewRowBackground"/> dependency property.
        /// </summary>
        public static DependencyProperty NewRowBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("NewRowBackground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnNewRowBackgroundChanged(); }); 

        /// <summary>
        /// Identifies the <see cref="NewRowForeground"/> dependency property.
        /// </summary>
        public static DependencyProperty NewRowForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("NewRowForeground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnNewRowForegroundChanged(); }); 

        /// <summary>
        /// Identifies the <see cref="SelectionBackground"/> dependency property.
        /// </summary>
        public static DependencyProperty SelectionBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("SelectionBackground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnSelectionBackgroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="SelectionForeground"/> dependency property.
        /// </summary>
        public static DependencyProperty SelectionForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("SelectionForeground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnSelectionForegroundChanged(); }); 
        #endregion
        //------------------------------------------------------------------------
        #region ** Dependency Properties Color related
        /// <summary>
        /// Identifies the <see cref="CursorBackground"/> dependency property.
        /// </summary>
        public static DependencyProperty CursorBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("CursorBackground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnCursorBackgroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="CursorForeground"/> dependency property.
        /// </summary>
        public static DependencyProperty CursorForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("CursorForeground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnCursorForegroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="EditorBackground"/> dependency property.
        /// </summary>
        public static DependencyProperty EditorBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("EditorBackground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="EditorForeground"/> dependency property.
        /// </summary>
        public static DependencyProperty EditorForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("EditorForeground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { }); 

        /// <summary>
        /// Identifies the <see cref="RowHeaderSelectedBackground"/> dependency property.
        /// </summary>
        public static DependencyProperty RowHeaderSelectedBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("RowHeaderSelectedBackground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnRowHeaderSelectedBackgroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderSelectedBackground"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnHeaderSelectedBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("ColumnHeaderSelectedBackground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnHeaderSelectedBackgroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="ColumnFooterSelectedBackground"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnFooterSelectedBackgroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("ColumnFooterSelectedBackground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnFooterSelectedBackgroundChanged(); }); 

        /// <summary>
        /// Identifies the <see cref="RowHeaderSelectedForeground"/> dependency property.
        /// </summary>
        public static DependencyProperty RowHeaderSelectedForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("RowHeaderSelectedForeground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnRowHeaderSelectedForegroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderSelectedForeground"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnHeaderSelectedForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("ColumnHeaderSelectedForeground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnHeaderSelectedForegroundChanged(); });

        /// <summary>
        /// Identifies the <see cref="ColumnFooterSelectedForeground"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnFooterSelectedForegroundProperty =
            DependencyPropertyEx.Register<FlexGrid, Brush>("ColumnFooterSelectedForeground"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnColumnFooterSelectedForegroundChanged(); }); 
        #endregion Color related
        //------------------------------------------------------------------------
        #region ** Dependency Properties
        /// <summary>
        /// Identifies the <see cref="RowStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty RowStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.Style>(nameof(RowStyle)
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnRowStyleChanged(); });

        /// <summary>
        /// Identifies the <see cref="AlternatingRowStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty AlternatingRowStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.Style>(nameof(AlternatingRowStyle)
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnAlternatingRowStyleChanged(); });

        /// <summary>
        /// Identifies the <see cref="GroupRowStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty GroupRowStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.Style>(nameof(GroupRowStyle)
            , DEFAULT_GROUP_ROW_STYLE
            , (c, o, n) => { }
            , (c, o, n) => { c.OnGroupRowStyleChanged(); });

        /// <summary>
        /// Identifies the <see cref="NewRowStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty NewRowStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.Style>(nameof(NewRowStyle)
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnNewRowStyleChanged(); }); 

        /// <summary>
        /// Identifies the <see cref="ShowErrors"/> dependency property.
        /// </summary>
        public static DependencyProperty ShowErrorsProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>("ShowErrors"
            , true
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="ErrorStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty ErrorStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, Style>("ErrorStyle"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnErrorStyleChanged(); });

        /// <summary>
        /// Identifies the <see cref="RowErrorStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty RowErrorStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, Style>("RowErrorStyle"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnRowErrorStyleChanged(); });

        /// <summary>
        /// Identifies the <see cref="RowHeaderErrorStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty RowHeaderErrorStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, Style>("RowHeaderErrorStyle"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.OnRowHeaderErrorStyleChanged(); });

        /// <summary>
        /// Identifies the <see cref="ErrorIconTemplate"/> dependency property.
        /// </summary>
        public static DependencyProperty ErrorIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, C1.WPF.Core.C1IconTemplate>("ErrorIconTemplate"
            , C1.WPF.Core.C1IconTemplate.AlertCircle
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="ErrorToolTipStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty ErrorToolTipStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.Style>("ErrorToolTipStyle"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="GroupRowFontSize"/> dependency property.
        /// </summary>
        public static DependencyProperty GroupRowFontSizeProperty =
            DependencyPropertyEx.Register<FlexGrid, double>("GroupRowFontSize"
            , double.NaN
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); }
            , (double d) => { return double.IsNaN(d) || d > 0; });

        /// <summary>
        /// Identifies the <see cref="GroupRowFontFamily"/> dependency property.
        /// </summary>
        public static DependencyProperty GroupRowFontFamilyProperty =
            DependencyPropertyEx.Register<FlexGrid, FontFamily>("GroupRowFontFamily"
            , null
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="GroupRowFontWeight"/> dependency property.
        /// </summary>
        public static DependencyProperty GroupRowFontWeightProperty =
            DependencyPropertyEx.Register<FlexGrid, FontWeight>("GroupRowFontWeight"
            , FontWeights.Normal
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="GroupRowFontStyle"/> dependency property.
        /// </summary>
        public static DependencyProperty GroupRowFontStyleProperty =
            DependencyPropertyEx.Register<FlexGrid, FontStyle>("GroupRowFontStyle"
            , FontStyles.Normal
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="DefaultGroupRowHeight"/> dependency property.
        /// </summary>
        public static DependencyProperty DefaultGroupRowHeightProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Windows.GridLength>("DefaultGroupRowHeight", new GridLength(35)
            , null
            , (c, o, n) => { c.OnDefaultGroupRowHeightChanged(); });

        /// <summary>
        /// Identifies the <see cref="ShowOutlineBar"/> dependency property.
        /// </summary>
        public static DependencyProperty ShowOutlineBarProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Boolean>(nameof(ShowOutlineBar)
            , false
            , null
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="GroupRowPosition"/> dependency property.
        /// </summary>
        public static DependencyProperty GroupRowPositionProperty =
            DependencyPropertyEx.Register<FlexGrid, GridGroupRowPosition>(nameof(GroupRowPosition)
            , GridGroupRowPosition.AboveData
            , null
            , (c, o, n) => { c.OnGroupRowPositionChanged(); });

        /// <summary>
        /// Identifies the <see cref="GroupSummariesPosition"/> dependency property.
        /// </summary>
        public static DependencyProperty GroupSummariesPositionProperty =
            DependencyPropertyEx.Register<FlexGrid, GridGroupSummariesPosition>(nameof(GroupSummariesPosition)
            , GridGroupSummariesPosition.Group
            , null
            , (c, o, n) => { c.OnGroupSummariesPositionChanged(); });

        /// <summary>
        /// Identifies the <see cref="NewRowPosition"/> dependency property.
        /// </summary>
        public static DependencyProperty NewRowPositionProperty =
            DependencyPropertyEx.Register<FlexGrid, GridNewRowPosition>(nameof(NewRowPosition)
            , GridNewRowPosition.None
            , null
            , (c, o, n) => { c.OnNewRowPositionChanged(); });

        /// <summary>
        /// Identifies the <see cref="NewRowPlaceholder"/> dependency property.
        /// </summary>
        public static DependencyProperty NewRowPlaceholderProperty =
            DependencyPropertyEx.Register<FlexGrid, string>(nameof(NewRowPlaceholder)
            , null
            , null
            , (c, o, n) => { c.OnNewRowPlaceholderChanged(); }); 

        /// <summary>
        /// Identifies the <see cref="SortAscendingIconTemplate"/> dependency property.
        /// </summary>
        public static DependencyProperty SortAscendingIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, C1.WPF.Core.C1IconTemplate>("SortAscendingIconTemplate"
            , default(C1.WPF.Core.C1IconTemplate)
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="SortDescendingIconTemplate"/> dependency property.
        /// </summary>
        public static DependencyProperty SortDescendingIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, C1.WPF.Core.C1IconTemplate>("SortDescendingIconTemplate"
            , default(C1.WPF.Core.C1IconTemplate)
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="SortIndeterminateIconTemplate"/> dependency property.
        /// </summary>
        public static DependencyProperty SortIndeterminateIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, C1.WPF.Core.C1IconTemplate>("SortIndeterminateIconTemplate"
            , default(C1.WPF.Core.C1IconTemplate)
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="SortIconPosition"/> dependency property.
        /// </summary>
        public static DependencyProperty SortIconPositionProperty =
            DependencyPropertyEx.Register<FlexGrid, GridSortIconPosition>("SortIconPosition"
            , GridSortIconPosition.Inline
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="GroupExpandedIconTemplate"/> dependency property.
        /// </summary>
        public static DependencyProperty GroupExpandedIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, C1.WPF.Core.C1IconTemplate>("GroupExpandedIconTemplate"
            , C1.WPF.Core.C1IconTemplate.ChevronDown
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="GroupCollapsedIconTemplate"/> dependency property.
        /// </summary>
        public static DependencyProperty GroupCollapsedIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, C1.WPF.Core.C1IconTemplate>("GroupCollapsedIconTemplate"
            , default(C1.WPF.Core.C1IconTemplate)
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="EditIconTemplate"/> dependency property.
        /// </summary>
        public static DependencyProperty EditIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, C1.WPF.Core.C1IconTemplate>("EditIconTemplate"
            , C1.WPF.Core.C1IconTemplate.Edit
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="NewRowIconTemplate"/> dependency property.
        /// </summary>
        public static DependencyProperty NewRowIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, C1.WPF.Core.C1IconTemplate>("NewRowIconTemplate"
            , C1.WPF.Core.C1IconTemplate.Asterisk
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="FilterIconTemplate"/> dependency property.
        /// </summary>
        public static DependencyProperty FilterIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, C1.WPF.Core.C1IconTemplate>("FilterIconTemplate"
            , C1.WPF.Core.C1IconTemplate.Funnel
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="ColumnOptionsIconTemplate"/> dependency property.
        /// </summary>
        public static DependencyProperty ColumnOptionsIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, C1.WPF.Core.C1IconTemplate>("ColumnOptionsIconTemplate"
            , C1.WPF.Core.C1IconTemplate.ThreeDotsHorizontal
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="SummaryIconTemplate"/> dependency property.
        /// </summary>
        public static DependencyProperty SummaryIconTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, C1.WPF.Core.C1IconTemplate>("SummaryIconTemplate"
            , C1.WPF.Core.C1IconTemplate.Function
            , (c, o, n) => { }
            , (c, o, n) => { c.Refresh(); });

        /// <summary>
        /// Identifies the <see cref="ShowSelectionMenu"/> dependency property.
        /// </summary>
        public static DependencyProperty ShowSelectionMenuProperty =
            DependencyPropertyEx.Register<FlexGrid, System.Boolean>("ShowSelectionMenu"
            , true
            , (c, o, n) => { }
            , (c, o, n) => { }); 
        #endregion

        //------------------------------------------------------------------------
        #region ** Dependency Properties
  
        /// <summary>
        /// Identifies the <see cref="AutomationEnabled"/> dependency property.
        /// </summary>
        public static DependencyProperty AutomationEnabledProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>("AutomationEnabled"
            , false
            , (c, o, n) => { }
            , (c, o, n) => { c.OnAutomationEnabledChanged(); });

        /// <summary>
        /// Identifies the <see cref="ClipboardCopyMode"/> dependency property.
        /// </summary>
        public static DependencyProperty ClipboardCopyModeProperty =
            DependencyPropertyEx.Register<FlexGrid, GridClipboardCopyMode>(nameof(ClipboardCopyMode)
            , GridClipboardCopyMode.Default
            , (c, o, n) => { }
            , (c, o, n) => { }); 

        /// <summary>
        /// Identifies the <see cref="ScrollTipTemplate"/> dependency property.
        /// </summary>
        public static DependencyProperty ScrollTipTemplateProperty =
            DependencyPropertyEx.Register<FlexGrid, DataTemplate>(nameof(ScrollTipTemplate)
            , null
            , (c, o, n) => { }
            , (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="ShowDesignTimeData"/> dependency property.
        /// </summary>
        public static DependencyProperty ShowDesignTimeDataProperty =
            DependencyPropertyEx.Register<FlexGrid, bool>(nameof(ShowDesignTimeData)
            , true
            , (c, o, n) => { }
            , (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="SelectedItem"/> dependency property.
        /// </summary>
        public static DependencyProperty SelectedItemProperty =
            DependencyPropertyEx.Register<FlexGrid, object>(nameof(SelectedItem)
            , null
            , null
            , (c, o, n) => { c.OnSelectedItemChanged(); }
            , null
            , true);

        /// <summary>
        /// Identifies the <see cref="SelectedIndex"/> dependency property.
        /// </summary>
        public static DependencyProperty SelectedIndexProperty =
            DependencyPropertyEx.Register<FlexGrid, int>(nameof(SelectedIndex)
            , -1
            , null
            , (c, o, n) => { c.OnSelectedIndexChanged(); }
            , null
            , true); 
        #endregion
    }
}
