// The WPF FlexGrid's members that its generated half (169's FlexGrid.g.cs) and the joined UWP logic (040's FlexGrid,
// rows, columns, panels) call and no part holds, written from those callers: the properties of the registered
// dependency properties, their change handlers (each puts the new value where the grid reads it and refreshes the
// cells or the layout that show it), and the UWP GridBase's members over C1GridControl (counts, ranges, values,
// selection, the notifications of row and column changes to the cell factory).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using C1.DataCollection;
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    public partial class FlexGrid
    {
        #region properties of the dependency properties (FlexGrid.g.cs)

        public new GridSelectionMode SelectionMode
        {
            get { return (GridSelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        public new GridMouseOverMode MouseOverMode
        {
            get { return (GridMouseOverMode)GetValue(MouseOverModeProperty); }
            set { SetValue(MouseOverModeProperty, value); }
        }

        public System.String ChildItemsPath
        {
            get { return (System.String)GetValue(ChildItemsPathProperty); }
            set { SetValue(ChildItemsPathProperty, value); }
        }

        public System.Double MinColumnWidth
        {
            get { return (System.Double)GetValue(MinColumnWidthProperty); }
            set { SetValue(MinColumnWidthProperty, value); }
        }

        public System.Double MaxColumnWidth
        {
            get { return (System.Double)GetValue(MaxColumnWidthProperty); }
            set { SetValue(MaxColumnWidthProperty, value); }
        }

        public System.Double MinRowHeight
        {
            get { return (System.Double)GetValue(MinRowHeightProperty); }
            set { SetValue(MinRowHeightProperty, value); }
        }

        public System.Double MaxRowHeight
        {
            get { return (System.Double)GetValue(MaxRowHeightProperty); }
            set { SetValue(MaxRowHeightProperty, value); }
        }

        public System.Windows.GridLength DefaultColumnWidth
        {
            get { return (System.Windows.GridLength)GetValue(DefaultColumnWidthProperty); }
            set { SetValue(DefaultColumnWidthProperty, value); }
        }

        public System.Windows.GridLength DefaultRowHeight
        {
            get { return (System.Windows.GridLength)GetValue(DefaultRowHeightProperty); }
            set { SetValue(DefaultRowHeightProperty, value); }
        }

        public System.Windows.GridLength DefaultColumnHeaderRowHeight
        {
            get { return (System.Windows.GridLength)GetValue(DefaultColumnHeaderRowHeightProperty); }
            set { SetValue(DefaultColumnHeaderRowHeightProperty, value); }
        }

        public System.Windows.GridLength DefaultRowHeaderColumnWidth
        {
            get { return (System.Windows.GridLength)GetValue(DefaultRowHeaderColumnWidthProperty); }
            set { SetValue(DefaultRowHeaderColumnWidthProperty, value); }
        }

        public GridHeadersVisibility HeadersVisibility
        {
            get { return (GridHeadersVisibility)GetValue(HeadersVisibilityProperty); }
            set { SetValue(HeadersVisibilityProperty, value); }
        }

        public GridLinesVisibility ColumnHeaderGridLinesVisibility
        {
            get { return (GridLinesVisibility)GetValue(ColumnHeaderGridLinesVisibilityProperty); }
            set { SetValue(ColumnHeaderGridLinesVisibilityProperty, value); }
        }

        public GridLinesVisibility ColumnFooterGridLinesVisibility
        {
            get { return (GridLinesVisibility)GetValue(ColumnFooterGridLinesVisibilityProperty); }
            set { SetValue(ColumnFooterGridLinesVisibilityProperty, value); }
        }

        public GridLinesVisibility RowHeaderGridLinesVisibility
        {
            get { return (GridLinesVisibility)GetValue(RowHeaderGridLinesVisibilityProperty); }
            set { SetValue(RowHeaderGridLinesVisibilityProperty, value); }
        }

        public GridLinesVisibility TopLeftHeaderGridLinesVisibility
        {
            get { return (GridLinesVisibility)GetValue(TopLeftHeaderGridLinesVisibilityProperty); }
            set { SetValue(TopLeftHeaderGridLinesVisibilityProperty, value); }
        }

        public GridLinesVisibility BottomLeftHeaderGridLinesVisibility
        {
            get { return (GridLinesVisibility)GetValue(BottomLeftHeaderGridLinesVisibilityProperty); }
            set { SetValue(BottomLeftHeaderGridLinesVisibilityProperty, value); }
        }

        public Brush ColumnHeaderGridLinesBrush
        {
            get { return (Brush)GetValue(ColumnHeaderGridLinesBrushProperty); }
            set { SetValue(ColumnHeaderGridLinesBrushProperty, value); }
        }

        public Brush ColumnFooterGridLinesBrush
        {
            get { return (Brush)GetValue(ColumnFooterGridLinesBrushProperty); }
            set { SetValue(ColumnFooterGridLinesBrushProperty, value); }
        }

        public Brush RowHeaderGridLinesBrush
        {
            get { return (Brush)GetValue(RowHeaderGridLinesBrushProperty); }
            set { SetValue(RowHeaderGridLinesBrushProperty, value); }
        }

        public Brush TopLeftHeaderGridLinesBrush
        {
            get { return (Brush)GetValue(TopLeftHeaderGridLinesBrushProperty); }
            set { SetValue(TopLeftHeaderGridLinesBrushProperty, value); }
        }

        public Brush BottomLeftHeaderGridLinesBrush
        {
            get { return (Brush)GetValue(BottomLeftHeaderGridLinesBrushProperty); }
            set { SetValue(BottomLeftHeaderGridLinesBrushProperty, value); }
        }

        public System.Windows.Style ColumnHeaderStyle
        {
            get { return (System.Windows.Style)GetValue(ColumnHeaderStyleProperty); }
            set { SetValue(ColumnHeaderStyleProperty, value); }
        }

        public System.Windows.Style ColumnFooterStyle
        {
            get { return (System.Windows.Style)GetValue(ColumnFooterStyleProperty); }
            set { SetValue(ColumnFooterStyleProperty, value); }
        }

        public System.Windows.Style RowHeaderStyle
        {
            get { return (System.Windows.Style)GetValue(RowHeaderStyleProperty); }
            set { SetValue(RowHeaderStyleProperty, value); }
        }

        public System.Windows.Style TopLeftHeaderStyle
        {
            get { return (System.Windows.Style)GetValue(TopLeftHeaderStyleProperty); }
            set { SetValue(TopLeftHeaderStyleProperty, value); }
        }

        public System.Windows.Style BottomLeftHeaderStyle
        {
            get { return (System.Windows.Style)GetValue(BottomLeftHeaderStyleProperty); }
            set { SetValue(BottomLeftHeaderStyleProperty, value); }
        }

        public System.Windows.Style ColumnHeaderSelectedStyle
        {
            get { return (System.Windows.Style)GetValue(ColumnHeaderSelectedStyleProperty); }
            set { SetValue(ColumnHeaderSelectedStyleProperty, value); }
        }

        public System.Windows.Style ColumnFooterSelectedStyle
        {
            get { return (System.Windows.Style)GetValue(ColumnFooterSelectedStyleProperty); }
            set { SetValue(ColumnFooterSelectedStyleProperty, value); }
        }

        public System.Windows.Style RowHeaderSelectedStyle
        {
            get { return (System.Windows.Style)GetValue(RowHeaderSelectedStyleProperty); }
            set { SetValue(RowHeaderSelectedStyleProperty, value); }
        }

        public System.Windows.Style PopupStyle
        {
            get { return (System.Windows.Style)GetValue(PopupStyleProperty); }
            set { SetValue(PopupStyleProperty, value); }
        }

        public GridAllowResizing AllowResizing
        {
            get { return (GridAllowResizing)GetValue(AllowResizingProperty); }
            set { SetValue(AllowResizingProperty, value); }
        }

        public GridAllowDragging AllowDragging
        {
            get { return (GridAllowDragging)GetValue(AllowDraggingProperty); }
            set { SetValue(AllowDraggingProperty, value); }
        }

        public GridAllowMerging AllowMerging
        {
            get { return (GridAllowMerging)GetValue(AllowMergingProperty); }
            set { SetValue(AllowMergingProperty, value); }
        }

        public GridAutoSizeMode AutoSizeMode
        {
            get { return (GridAutoSizeMode)GetValue(AutoSizeModeProperty); }
            set { SetValue(AutoSizeModeProperty, value); }
        }

        public int FrozenRows
        {
            get { return (int)GetValue(FrozenRowsProperty); }
            set { SetValue(FrozenRowsProperty, value); }
        }

        public int FrozenBottomRows
        {
            get { return (int)GetValue(FrozenBottomRowsProperty); }
            set { SetValue(FrozenBottomRowsProperty, value); }
        }

        public int FrozenColumns
        {
            get { return (int)GetValue(FrozenColumnsProperty); }
            set { SetValue(FrozenColumnsProperty, value); }
        }

        public int FrozenRightColumns
        {
            get { return (int)GetValue(FrozenRightColumnsProperty); }
            set { SetValue(FrozenRightColumnsProperty, value); }
        }

        public GridColumnOptionsMenuVisibility? ColumnOptionsMenuVisibility
        {
            get { return (GridColumnOptionsMenuVisibility?)GetValue(ColumnOptionsMenuVisibilityProperty); }
            set { SetValue(ColumnOptionsMenuVisibilityProperty, value); }
        }

        public System.Boolean IsReadOnly
        {
            get { return (System.Boolean)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public System.Boolean AllowFiltering
        {
            get { return (System.Boolean)GetValue(AllowFilteringProperty); }
            set { SetValue(AllowFilteringProperty, value); }
        }

        public System.Boolean AllowGrouping
        {
            get { return (System.Boolean)GetValue(AllowGroupingProperty); }
            set { SetValue(AllowGroupingProperty, value); }
        }

        public bool AllowDeleting
        {
            get { return (bool)GetValue(AllowDeletingProperty); }
            set { SetValue(AllowDeletingProperty, value); }
        }

        public System.Boolean ShowFilter
        {
            get { return (System.Boolean)GetValue(ShowFilterProperty); }
            set { SetValue(ShowFilterProperty, value); }
        }

        public int TreeColumnIndex
        {
            get { return (int)GetValue(TreeColumnIndexProperty); }
            set { SetValue(TreeColumnIndexProperty, value); }
        }

        public GridTreeExpandMode TreeExpandMode
        {
            get { return (GridTreeExpandMode)GetValue(TreeExpandModeProperty); }
            set { SetValue(TreeExpandModeProperty, value); }
        }

        public GridTreeLinesMode TreeLinesMode
        {
            get { return (GridTreeLinesMode)GetValue(TreeLinesModeProperty); }
            set { SetValue(TreeLinesModeProperty, value); }
        }

        public GridTreeIndentMode TreeIndentMode
        {
            get { return (GridTreeIndentMode)GetValue(TreeIndentModeProperty); }
            set { SetValue(TreeIndentModeProperty, value); }
        }

        public Brush TreeLinesBrush
        {
            get { return (Brush)GetValue(TreeLinesBrushProperty); }
            set { SetValue(TreeLinesBrushProperty, value); }
        }

        public double TreeLinesThickness
        {
            get { return (double)GetValue(TreeLinesThicknessProperty); }
            set { SetValue(TreeLinesThicknessProperty, value); }
        }

        public double TreeLinesRadiusX
        {
            get { return (double)GetValue(TreeLinesRadiusXProperty); }
            set { SetValue(TreeLinesRadiusXProperty, value); }
        }

        public double TreeLinesRadiusY
        {
            get { return (double)GetValue(TreeLinesRadiusYProperty); }
            set { SetValue(TreeLinesRadiusYProperty, value); }
        }

        public System.Collections.Generic.IEnumerable<double> TreeLinesDashArray
        {
            get { return (System.Collections.Generic.IEnumerable<double>)GetValue(TreeLinesDashArrayProperty); }
            set { SetValue(TreeLinesDashArrayProperty, value); }
        }

        public Brush RowBackground
        {
            get { return (Brush)GetValue(RowBackgroundProperty); }
            set { SetValue(RowBackgroundProperty, value); }
        }

        public Brush RowForeground
        {
            get { return (Brush)GetValue(RowForegroundProperty); }
            set { SetValue(RowForegroundProperty, value); }
        }

        public Brush ColumnHeaderBackground
        {
            get { return (Brush)GetValue(ColumnHeaderBackgroundProperty); }
            set { SetValue(ColumnHeaderBackgroundProperty, value); }
        }

        public Brush ColumnHeaderForeground
        {
            get { return (Brush)GetValue(ColumnHeaderForegroundProperty); }
            set { SetValue(ColumnHeaderForegroundProperty, value); }
        }

        public double ColumnHeaderFontSize
        {
            get { return (double)GetValue(ColumnHeaderFontSizeProperty); }
            set { SetValue(ColumnHeaderFontSizeProperty, value); }
        }

        public FontFamily ColumnHeaderFontFamily
        {
            get { return (FontFamily)GetValue(ColumnHeaderFontFamilyProperty); }
            set { SetValue(ColumnHeaderFontFamilyProperty, value); }
        }

        public FontWeight ColumnHeaderFontWeight
        {
            get { return (FontWeight)GetValue(ColumnHeaderFontWeightProperty); }
            set { SetValue(ColumnHeaderFontWeightProperty, value); }
        }

        public FontStyle ColumnHeaderFontStyle
        {
            get { return (FontStyle)GetValue(ColumnHeaderFontStyleProperty); }
            set { SetValue(ColumnHeaderFontStyleProperty, value); }
        }

        public Brush ColumnFooterBackground
        {
            get { return (Brush)GetValue(ColumnFooterBackgroundProperty); }
            set { SetValue(ColumnFooterBackgroundProperty, value); }
        }

        public Brush ColumnFooterForeground
        {
            get { return (Brush)GetValue(ColumnFooterForegroundProperty); }
            set { SetValue(ColumnFooterForegroundProperty, value); }
        }

        public double ColumnFooterFontSize
        {
            get { return (double)GetValue(ColumnFooterFontSizeProperty); }
            set { SetValue(ColumnFooterFontSizeProperty, value); }
        }

        public FontFamily ColumnFooterFontFamily
        {
            get { return (FontFamily)GetValue(ColumnFooterFontFamilyProperty); }
            set { SetValue(ColumnFooterFontFamilyProperty, value); }
        }

        public FontWeight ColumnFooterFontWeight
        {
            get { return (FontWeight)GetValue(ColumnFooterFontWeightProperty); }
            set { SetValue(ColumnFooterFontWeightProperty, value); }
        }

        public FontStyle ColumnFooterFontStyle
        {
            get { return (FontStyle)GetValue(ColumnFooterFontStyleProperty); }
            set { SetValue(ColumnFooterFontStyleProperty, value); }
        }

        public Brush RowHeaderBackground
        {
            get { return (Brush)GetValue(RowHeaderBackgroundProperty); }
            set { SetValue(RowHeaderBackgroundProperty, value); }
        }

        public Brush RowHeaderForeground
        {
            get { return (Brush)GetValue(RowHeaderForegroundProperty); }
            set { SetValue(RowHeaderForegroundProperty, value); }
        }

        public double RowHeaderFontSize
        {
            get { return (double)GetValue(RowHeaderFontSizeProperty); }
            set { SetValue(RowHeaderFontSizeProperty, value); }
        }

        public FontFamily RowHeaderFontFamily
        {
            get { return (FontFamily)GetValue(RowHeaderFontFamilyProperty); }
            set { SetValue(RowHeaderFontFamilyProperty, value); }
        }

        public FontWeight RowHeaderFontWeight
        {
            get { return (FontWeight)GetValue(RowHeaderFontWeightProperty); }
            set { SetValue(RowHeaderFontWeightProperty, value); }
        }

        public FontStyle RowHeaderFontStyle
        {
            get { return (FontStyle)GetValue(RowHeaderFontStyleProperty); }
            set { SetValue(RowHeaderFontStyleProperty, value); }
        }

        public Brush TopLeftHeaderBackground
        {
            get { return (Brush)GetValue(TopLeftHeaderBackgroundProperty); }
            set { SetValue(TopLeftHeaderBackgroundProperty, value); }
        }

        public Brush TopLeftHeaderForeground
        {
            get { return (Brush)GetValue(TopLeftHeaderForegroundProperty); }
            set { SetValue(TopLeftHeaderForegroundProperty, value); }
        }

        public Brush BottomLeftHeaderBackground
        {
            get { return (Brush)GetValue(BottomLeftHeaderBackgroundProperty); }
            set { SetValue(BottomLeftHeaderBackgroundProperty, value); }
        }

        public Brush BottomLeftHeaderForeground
        {
            get { return (Brush)GetValue(BottomLeftHeaderForegroundProperty); }
            set { SetValue(BottomLeftHeaderForegroundProperty, value); }
        }

        public Brush SelectionBackground
        {
            get { return (Brush)GetValue(SelectionBackgroundProperty); }
            set { SetValue(SelectionBackgroundProperty, value); }
        }

        public Brush SelectionForeground
        {
            get { return (Brush)GetValue(SelectionForegroundProperty); }
            set { SetValue(SelectionForegroundProperty, value); }
        }

        public Brush CursorBackground
        {
            get { return (Brush)GetValue(CursorBackgroundProperty); }
            set { SetValue(CursorBackgroundProperty, value); }
        }

        public Brush CursorForeground
        {
            get { return (Brush)GetValue(CursorForegroundProperty); }
            set { SetValue(CursorForegroundProperty, value); }
        }

        public Brush EditorBackground
        {
            get { return (Brush)GetValue(EditorBackgroundProperty); }
            set { SetValue(EditorBackgroundProperty, value); }
        }

        public Brush EditorForeground
        {
            get { return (Brush)GetValue(EditorForegroundProperty); }
            set { SetValue(EditorForegroundProperty, value); }
        }

        public Brush RowHeaderSelectedBackground
        {
            get { return (Brush)GetValue(RowHeaderSelectedBackgroundProperty); }
            set { SetValue(RowHeaderSelectedBackgroundProperty, value); }
        }

        public Brush ColumnHeaderSelectedBackground
        {
            get { return (Brush)GetValue(ColumnHeaderSelectedBackgroundProperty); }
            set { SetValue(ColumnHeaderSelectedBackgroundProperty, value); }
        }

        public Brush ColumnFooterSelectedBackground
        {
            get { return (Brush)GetValue(ColumnFooterSelectedBackgroundProperty); }
            set { SetValue(ColumnFooterSelectedBackgroundProperty, value); }
        }

        public Brush RowHeaderSelectedForeground
        {
            get { return (Brush)GetValue(RowHeaderSelectedForegroundProperty); }
            set { SetValue(RowHeaderSelectedForegroundProperty, value); }
        }

        public Brush ColumnHeaderSelectedForeground
        {
            get { return (Brush)GetValue(ColumnHeaderSelectedForegroundProperty); }
            set { SetValue(ColumnHeaderSelectedForegroundProperty, value); }
        }

        public Brush ColumnFooterSelectedForeground
        {
            get { return (Brush)GetValue(ColumnFooterSelectedForegroundProperty); }
            set { SetValue(ColumnFooterSelectedForegroundProperty, value); }
        }

        public System.Windows.Style RowStyle
        {
            get { return (System.Windows.Style)GetValue(RowStyleProperty); }
            set { SetValue(RowStyleProperty, value); }
        }

        public System.Windows.Style AlternatingRowStyle
        {
            get { return (System.Windows.Style)GetValue(AlternatingRowStyleProperty); }
            set { SetValue(AlternatingRowStyleProperty, value); }
        }

        public System.Windows.Style GroupRowStyle
        {
            get { return (System.Windows.Style)GetValue(GroupRowStyleProperty); }
            set { SetValue(GroupRowStyleProperty, value); }
        }

        public System.Windows.Style NewRowStyle
        {
            get { return (System.Windows.Style)GetValue(NewRowStyleProperty); }
            set { SetValue(NewRowStyleProperty, value); }
        }

        public bool ShowErrors
        {
            get { return (bool)GetValue(ShowErrorsProperty); }
            set { SetValue(ShowErrorsProperty, value); }
        }

        public Style ErrorStyle
        {
            get { return (Style)GetValue(ErrorStyleProperty); }
            set { SetValue(ErrorStyleProperty, value); }
        }

        public Style RowErrorStyle
        {
            get { return (Style)GetValue(RowErrorStyleProperty); }
            set { SetValue(RowErrorStyleProperty, value); }
        }

        public Style RowHeaderErrorStyle
        {
            get { return (Style)GetValue(RowHeaderErrorStyleProperty); }
            set { SetValue(RowHeaderErrorStyleProperty, value); }
        }

        public C1.WPF.Core.C1IconTemplate ErrorIconTemplate
        {
            get { return (C1.WPF.Core.C1IconTemplate)GetValue(ErrorIconTemplateProperty); }
            set { SetValue(ErrorIconTemplateProperty, value); }
        }

        public System.Windows.Style ErrorToolTipStyle
        {
            get { return (System.Windows.Style)GetValue(ErrorToolTipStyleProperty); }
            set { SetValue(ErrorToolTipStyleProperty, value); }
        }

        public double GroupRowFontSize
        {
            get { return (double)GetValue(GroupRowFontSizeProperty); }
            set { SetValue(GroupRowFontSizeProperty, value); }
        }

        public FontFamily GroupRowFontFamily
        {
            get { return (FontFamily)GetValue(GroupRowFontFamilyProperty); }
            set { SetValue(GroupRowFontFamilyProperty, value); }
        }

        public FontWeight GroupRowFontWeight
        {
            get { return (FontWeight)GetValue(GroupRowFontWeightProperty); }
            set { SetValue(GroupRowFontWeightProperty, value); }
        }

        public FontStyle GroupRowFontStyle
        {
            get { return (FontStyle)GetValue(GroupRowFontStyleProperty); }
            set { SetValue(GroupRowFontStyleProperty, value); }
        }

        public GridGroupSummariesPosition GroupSummariesPosition
        {
            get { return (GridGroupSummariesPosition)GetValue(GroupSummariesPositionProperty); }
            set { SetValue(GroupSummariesPositionProperty, value); }
        }

        public C1.WPF.Core.C1IconTemplate SortAscendingIconTemplate
        {
            get { return (C1.WPF.Core.C1IconTemplate)GetValue(SortAscendingIconTemplateProperty); }
            set { SetValue(SortAscendingIconTemplateProperty, value); }
        }

        public C1.WPF.Core.C1IconTemplate SortDescendingIconTemplate
        {
            get { return (C1.WPF.Core.C1IconTemplate)GetValue(SortDescendingIconTemplateProperty); }
            set { SetValue(SortDescendingIconTemplateProperty, value); }
        }

        public C1.WPF.Core.C1IconTemplate SortIndeterminateIconTemplate
        {
            get { return (C1.WPF.Core.C1IconTemplate)GetValue(SortIndeterminateIconTemplateProperty); }
            set { SetValue(SortIndeterminateIconTemplateProperty, value); }
        }

        public GridSortIconPosition SortIconPosition
        {
            get { return (GridSortIconPosition)GetValue(SortIconPositionProperty); }
            set { SetValue(SortIconPositionProperty, value); }
        }

        public C1.WPF.Core.C1IconTemplate GroupExpandedIconTemplate
        {
            get { return (C1.WPF.Core.C1IconTemplate)GetValue(GroupExpandedIconTemplateProperty); }
            set { SetValue(GroupExpandedIconTemplateProperty, value); }
        }

        public C1.WPF.Core.C1IconTemplate GroupCollapsedIconTemplate
        {
            get { return (C1.WPF.Core.C1IconTemplate)GetValue(GroupCollapsedIconTemplateProperty); }
            set { SetValue(GroupCollapsedIconTemplateProperty, value); }
        }

        public C1.WPF.Core.C1IconTemplate EditIconTemplate
        {
            get { return (C1.WPF.Core.C1IconTemplate)GetValue(EditIconTemplateProperty); }
            set { SetValue(EditIconTemplateProperty, value); }
        }

        public C1.WPF.Core.C1IconTemplate NewRowIconTemplate
        {
            get { return (C1.WPF.Core.C1IconTemplate)GetValue(NewRowIconTemplateProperty); }
            set { SetValue(NewRowIconTemplateProperty, value); }
        }

        public C1.WPF.Core.C1IconTemplate FilterIconTemplate
        {
            get { return (C1.WPF.Core.C1IconTemplate)GetValue(FilterIconTemplateProperty); }
            set { SetValue(FilterIconTemplateProperty, value); }
        }

        public C1.WPF.Core.C1IconTemplate ColumnOptionsIconTemplate
        {
            get { return (C1.WPF.Core.C1IconTemplate)GetValue(ColumnOptionsIconTemplateProperty); }
            set { SetValue(ColumnOptionsIconTemplateProperty, value); }
        }

        public C1.WPF.Core.C1IconTemplate SummaryIconTemplate
        {
            get { return (C1.WPF.Core.C1IconTemplate)GetValue(SummaryIconTemplateProperty); }
            set { SetValue(SummaryIconTemplateProperty, value); }
        }

        public System.Boolean ShowSelectionMenu
        {
            get { return (System.Boolean)GetValue(ShowSelectionMenuProperty); }
            set { SetValue(ShowSelectionMenuProperty, value); }
        }

        public bool AutomationEnabled
        {
            get { return (bool)GetValue(AutomationEnabledProperty); }
            set { SetValue(AutomationEnabledProperty, value); }
        }

        public GridClipboardCopyMode ClipboardCopyMode
        {
            get { return (GridClipboardCopyMode)GetValue(ClipboardCopyModeProperty); }
            set { SetValue(ClipboardCopyModeProperty, value); }
        }

        public DataTemplate ScrollTipTemplate
        {
            get { return (DataTemplate)GetValue(ScrollTipTemplateProperty); }
            set { SetValue(ScrollTipTemplateProperty, value); }
        }

        public bool ShowDesignTimeData
        {
            get { return (bool)GetValue(ShowDesignTimeDataProperty); }
            set { SetValue(ShowDesignTimeDataProperty, value); }
        }

        public object SelectedItem
        {
            get { return (object)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        #endregion

        #region change handlers

        /// <summary>
        /// Rebinds the cells that are shown, so a changed brush, style or font reaches them.
        /// </summary>
        internal void InvalidateAllCells() => Refresh();

        private void OnAlternatingRowBackgroundChanged() => InvalidateAllCells();
        private void OnAlternatingRowForegroundChanged() => InvalidateAllCells();
        private void OnAlternatingRowStyleChanged() => InvalidateAllCells();
        private void OnAutoSizeModeChanged() => InvalidateAllCells();
        private void OnBottomLeftHeaderBackgroundChanged() => InvalidateAllCells();
        private void OnBottomLeftHeaderForegroundChanged() => InvalidateAllCells();
        private void OnBottomLeftHeaderStyleChanged() => InvalidateAllCells();
        private void OnColumnFooterBackgroundChanged() => InvalidateAllCells();
        private void OnColumnFooterFontChanged() => InvalidateAllCells();
        private void OnColumnFooterForegroundChanged() => InvalidateAllCells();
        private void OnColumnFooterSelectedBackgroundChanged() => InvalidateAllCells();
        private void OnColumnFooterSelectedForegroundChanged() => InvalidateAllCells();
        private void OnColumnFooterSelectedStyleChanged() => InvalidateAllCells();
        private void OnColumnFooterStyleChanged() => InvalidateAllCells();
        private void OnColumnHeaderBackgroundChanged() => InvalidateAllCells();
        private void OnColumnHeaderFontChanged() => InvalidateAllCells();
        private void OnColumnHeaderForegroundChanged() => InvalidateAllCells();
        private void OnColumnHeaderSelectedBackgroundChanged() => InvalidateAllCells();
        private void OnColumnHeaderSelectedForegroundChanged() => InvalidateAllCells();
        private void OnColumnHeaderSelectedStyleChanged() => InvalidateAllCells();
        private void OnColumnHeaderStyleChanged() => InvalidateAllCells();
        private void OnColumnOptionsMenuVisibilityChanged() => InvalidateAllCells();
        private void OnCursorBackgroundChanged() => InvalidateAllCells();
        private void OnCursorForegroundChanged() => InvalidateAllCells();
        private void OnErrorStyleChanged() => InvalidateAllCells();
        private void OnGroupRowBackgroundChanged() => InvalidateAllCells();
        private void OnGroupRowForegroundChanged() => InvalidateAllCells();
        private void OnGroupRowStyleChanged() => InvalidateAllCells();
        private void OnNewRowBackgroundChanged() => InvalidateAllCells();
        private void OnNewRowForegroundChanged() => InvalidateAllCells();
        private void OnNewRowStyleChanged() => InvalidateAllCells();
        private void OnRowBackgroundChanged() => InvalidateAllCells();
        private void OnRowErrorStyleChanged() => InvalidateAllCells();
        private void OnRowForegroundChanged() => InvalidateAllCells();
        private void OnRowHeaderBackgroundChanged() => InvalidateAllCells();
        private void OnRowHeaderErrorStyleChanged() => InvalidateAllCells();
        private void OnRowHeaderFontChanged() => InvalidateAllCells();
        private void OnRowHeaderForegroundChanged() => InvalidateAllCells();
        private void OnRowHeaderSelectedBackgroundChanged() => InvalidateAllCells();
        private void OnRowHeaderSelectedForegroundChanged() => InvalidateAllCells();
        private void OnRowHeaderSelectedStyleChanged() => InvalidateAllCells();
        private void OnRowHeaderStyleChanged() => InvalidateAllCells();
        private void OnRowStyleChanged() => InvalidateAllCells();
        private void OnSelectionBackgroundChanged() => InvalidateAllCells();
        private void OnSelectionForegroundChanged() => InvalidateAllCells();
        private void OnTopLeftHeaderBackgroundChanged() => InvalidateAllCells();
        private void OnTopLeftHeaderForegroundChanged() => InvalidateAllCells();
        private void OnTopLeftHeaderStyleChanged() => InvalidateAllCells();
        private void OnTreeExpandModeChanged() => InvalidateAllCells();
        private void OnGroupSummariesPositionChanged() => InvalidateAllCells();

        private void OnAutomationEnabledChanged()
        {
            // the automation peers (Automation/*.cs) are not built: nothing listens
        }

        private void OnSelectionModeChanged() => base.SelectionMode = SelectionMode;

        private void OnAllowMergingChanged()
        {
            ActualAllowMerging = AllowMerging;
            InvalidateAllCells();
        }

        private void OnMinColumnWidthChanged()
        {
            ActualMinColumnWidth = MinColumnWidth;
            InvalidateColumns();
        }

        private void OnMaxColumnWidthChanged() => InvalidateColumns();

        private void OnMinRowHeightChanged()
        {
            ActualMinRowHeight = MinRowHeight;
            InvalidateRows();
        }

        private void OnMaxRowHeightChanged() => InvalidateRows();

        private void OnDefaultColumnWidthChanged() => InvalidateColumns();

        private void OnDefaultRowHeightChanged() => InvalidateRows();

        private void OnDefaultColumnHeaderRowHeightChanged() => InvalidateRows();

        private void OnDefaultRowHeaderColumnWidthChanged() => InvalidateColumns();

        private void OnDefaultGroupRowHeightChanged()
        {
            ActualDefaultGroupRowHeight = DefaultGroupRowHeight;
            InvalidateRows();
        }

        private void OnTreeIndentChanged()
        {
            ActualTreeIndent = TreeIndent;
            InvalidateAllCells();
        }

        private void OnTreeColumnIndexChanged(int oldValue, int newValue)
        {
            ActualTreeColumnIndex = newValue;
            InvalidateAllCells();
        }

        private void OnTreeLinesModeChanged()
        {
            ActualTreeLinesMode = TreeLinesMode;
            InvalidateAllCells();
        }

        private void OnTreeIndentModeChanged()
        {
            ActualTreeIndentMode = TreeIndentMode;
            InvalidateAllCells();
        }

        private void OnHeadersVisibilityChanging()
        {
            // the header rows and columns leave the cell factory's counts: they go out as a reset
            CellFactory?.OnRowsChanging(GridControlAdapterNotifyChange.CreateResetChange());
            CellFactory?.OnColumnsChanging(GridControlAdapterNotifyChange.CreateResetChange());
        }

        private void OnHeadersVisibilityChanged()
        {
            CellFactory?.OnRowsChanged(GridControlAdapterNotifyChange.CreateResetChange());
            CellFactory?.OnColumnsChanged(GridControlAdapterNotifyChange.CreateResetChange());
        }

        private void OnFrozenRowsChanged() => InvalidateRows();

        private void OnFrozenBottomRowsChanged() => InvalidateRows();

        private void OnFrozenColumnsChanged() => InvalidateColumns();

        private void OnFrozenRightColumnsChanged() => InvalidateColumns();

        private void OnGroupRowPositionChanged() => GenerateRows();

        private void OnChildItemsPathChanged() => GenerateRows();

        private void OnAutoGenerateColumnsChanged() => OnAutoGenerateColumnsChanged(!AutoGenerateColumns, AutoGenerateColumns);

        private void OnSelectedIndexChanged()
        {
            if (SelectedIndex >= 0 && SelectedIndex < Rows.Count && Columns.Count > 0)
                Select(new GridCellRange(SelectedIndex, 0, SelectedIndex, Columns.Count - 1), true);
        }

        private void OnSelectedItemChanged()
        {
            var row = Rows.OfType<GridBoundRow>().FirstOrDefault(r => Equals(r.DataItem, SelectedItem));
            if (row != null && SelectedIndex != row.Index)
                SelectedIndex = row.Index;
        }

        /// <summary>
        /// A group header format names only the group's name, value, level and count (GROUP_HEADER_REGEX).
        /// </summary>
        private static bool OnValidateGroupHeaderFormat(string format) => format == null || GROUP_HEADER_REGEX.IsMatch(format);

        /// <summary>A corner radius of the tree lines is a number of zero or more.</summary>
        private static bool OnValidateTreeLinesRadius(double radius) => radius >= 0 && !double.IsInfinity(radius);

        /// <summary>The column sizes are read again from the columns.</summary>
        private void InvalidateColumns() => CellFactory?.OnColumnsChanged(GridControlAdapterNotifyChange.CreateResetChange());

        /// <summary>The row sizes are read again from the rows.</summary>
        private void InvalidateRows() => CellFactory?.OnRowsChanged(GridControlAdapterNotifyChange.CreateResetChange());

        #endregion

        #region the UWP GridBase's members, over C1GridControl

        internal double ActualMaxColumnWidth => MaxColumnWidth;

        internal double ActualMaxRowHeight => MaxRowHeight;

        internal GridLength ActualDefaultRowHeight => DefaultRowHeight;

        internal GridLength ActualDefaultColumnWidth => DefaultColumnWidth;

        internal double ActualGridLinesWidth => GridLinesWidth;

        internal Brush ActualForeground => Foreground;

        /// <summary>
        /// The cells' range of the open editor (none when no cell is edited).
        /// </summary>
        internal GridCellRange CellsEditorRange => ActiveEditor == null || EditorRange == null ? null : CellFactory.ConvertToPanelRange(EditorRange).Item2;

        /// <summary>
        /// Selects a range of cells.
        /// </summary>
        public void Select(GridCellRange range, bool scrollIntoView, bool hideSelectionAdorners = false)
            => Select(CellFactory.ConvertToGlobalRange(GridCellType.Cell, range), scrollIntoView, hideSelectionAdorners);

        /// <summary>
        /// Selects the cell at a row and column of the cells.
        /// </summary>
        public void Select(int row, int column, bool scrollIntoView = true, bool hideSelectionAdorners = false)
            => Select(new GridCellRange(row, column), scrollIntoView, hideSelectionAdorners);

        /// <summary>
        /// Redraws a range of one kind of cells (all cells without a kind).
        /// </summary>
        public void Refresh(GridCellType? cellType, GridCellRange range)
        {
            if (cellType == null || range == null || CellFactory == null)
                Refresh();
            else
                Refresh(CellFactory.ConvertToGlobalRange(cellType.Value, range));
        }

        /// <summary>
        /// A range of cells grown by the merged ranges it touches, in its cells' coordinates.
        /// </summary>
        internal Tuple<GridCellType?, GridCellRange> ExpandToMergedRanges(GridCellType cellType, GridCellRange range)
        {
            var merged = CellFactory.GetMergedRange(CellFactory.ConvertToGlobalRange(cellType, range));
            var (type, local) = CellFactory.ConvertToPanelRange(merged);
            return Tuple.Create(type, local);
        }

        /// <summary>
        /// Opens the editor of a cell.
        /// </summary>
        public Task<bool> StartEditingAsync(int row, int col, bool fullEdit = true)
            => Task.FromResult(StartEditing(CellFactory.ConvertToGlobalRange(GridCellType.Cell, new GridCellRange(row, col)), fullEdit));

        internal GridRowEditingState GetRowEditingState(int row)
            => CellsEditorRange != null && CellsEditorRange.ContainsRow(row) ? GridRowEditingState.Editing : GridRowEditingState.Normal;

        private int GlobalRow(bool isHeader, int index) => isHeader ? index : CellFactory.ColumnHeaderRowsCount + index;

        private int GlobalColumn(bool isHeader, int index) => isHeader ? index : CellFactory.RowHeaderColumnsCount + index;

        /// <summary>
        /// Whether changes of these rows or columns reach the control: hidden headers are none of its rows or columns.
        /// </summary>
        private bool Notifies(bool isHeader, bool rows)
            => CellFactory != null && (!isHeader || (rows ? CellFactory.ColumnHeaderRowsCount : CellFactory.RowHeaderColumnsCount) > 0);

        private void ColumnsChanging(bool isHeader, GridControlAdapterNotifyChange change)
        {
            if (Notifies(isHeader, false))
                CellFactory.OnColumnsChanging(change);
        }

        private void ColumnsChanged(bool isHeader, GridControlAdapterNotifyChange change)
        {
            if (Notifies(isHeader, false))
                CellFactory.OnColumnsChanged(change);
        }

        private void RowsChanging(bool isHeader, GridControlAdapterNotifyChange change)
        {
            if (Notifies(isHeader, true))
                CellFactory.OnRowsChanging(change);
        }

        private void RowsChanged(bool isHeader, GridControlAdapterNotifyChange change)
        {
            if (Notifies(isHeader, true))
                CellFactory.OnRowsChanged(change);
        }

        internal void BeforeAddingColumns(bool isHeader, int startingIndex, int count)
            => ColumnsChanging(isHeader, GridControlAdapterNotifyChange.CreateAddChange(GlobalColumn(isHeader, startingIndex), count, false));

        internal void AfterAddingColumns(bool isHeader, int startingIndex, int count)
            => ColumnsChanged(isHeader, GridControlAdapterNotifyChange.CreateAddChange(GlobalColumn(isHeader, startingIndex), count, false));

        internal void BeforeMovingColumns(bool isHeader, int oldStartingIndex, int newStartingIndex, int count)
            => ColumnsChanging(isHeader, GridControlAdapterNotifyChange.CreateMoveChange(GlobalColumn(isHeader, oldStartingIndex), GlobalColumn(isHeader, newStartingIndex), count, false));

        internal void AfterMovingColumns(bool isHeader, int oldIndex, int newIndex, int count)
            => ColumnsChanged(isHeader, GridControlAdapterNotifyChange.CreateMoveChange(GlobalColumn(isHeader, oldIndex), GlobalColumn(isHeader, newIndex), count, false));

        internal void BeforeRemovingColumns(bool isHeader, int oldStartingIndex, int count)
            => ColumnsChanging(isHeader, GridControlAdapterNotifyChange.CreateRemoveChange(GlobalColumn(isHeader, oldStartingIndex), count, false));

        internal void AfterRemovingColumns(bool isHeader, int oldStartingIndex, int count)
            => ColumnsChanged(isHeader, GridControlAdapterNotifyChange.CreateRemoveChange(GlobalColumn(isHeader, oldStartingIndex), count, false));

        internal void BeforeReplacingColumns(bool isHeader, int oldIndex, int newIndex, int count)
            => ColumnsChanging(isHeader, GridControlAdapterNotifyChange.CreateReplaceChange(GlobalColumn(isHeader, oldIndex), count, count));

        internal void AfterReplacingColumns(bool isHeader, int startingIndex, int count)
            => ColumnsChanged(isHeader, GridControlAdapterNotifyChange.CreateReplaceChange(GlobalColumn(isHeader, startingIndex), count, count));

        internal void BeforeResetingColumns(bool isHeader) => ColumnsChanging(isHeader, GridControlAdapterNotifyChange.CreateResetChange());

        internal void AfterResetingColumns(bool isHeader) => ColumnsChanged(isHeader, GridControlAdapterNotifyChange.CreateResetChange());

        internal void BeforeAddingRows(bool isHeader, int startingIndex, int count)
            => RowsChanging(isHeader, GridControlAdapterNotifyChange.CreateAddChange(GlobalRow(isHeader, startingIndex), count, false));

        internal void AfterAddingRows(bool isHeader, int startingIndex, int count)
            => RowsChanged(isHeader, GridControlAdapterNotifyChange.CreateAddChange(GlobalRow(isHeader, startingIndex), count, false));

        internal void BeforeMovingRows(bool isHeader, int oldStartingIndex, int newStartingIndex, int count)
            => RowsChanging(isHeader, GridControlAdapterNotifyChange.CreateMoveChange(GlobalRow(isHeader, oldStartingIndex), GlobalRow(isHeader, newStartingIndex), count, false));

        internal void AfterMovingRows(bool isHeader, int oldIndex, int newIndex, int count)
            => RowsChanged(isHeader, GridControlAdapterNotifyChange.CreateMoveChange(GlobalRow(isHeader, oldIndex), GlobalRow(isHeader, newIndex), count, false));

        internal void BeforeRemovingRows(bool isHeader, int oldStartingIndex, int count)
            => RowsChanging(isHeader, GridControlAdapterNotifyChange.CreateRemoveChange(GlobalRow(isHeader, oldStartingIndex), count, false));

        internal void AfterRemovingRows(bool isHeader, int oldStartingIndex, int count)
            => RowsChanged(isHeader, GridControlAdapterNotifyChange.CreateRemoveChange(GlobalRow(isHeader, oldStartingIndex), count, false));

        internal void BeforeReplacingRows(bool isHeader, int oldIndex, int newIndex, int count)
            => RowsChanging(isHeader, GridControlAdapterNotifyChange.CreateReplaceChange(GlobalRow(isHeader, oldIndex), count, count));

        internal void AfterReplacingRows(bool isHeader, int startingIndex, int count)
            => RowsChanged(isHeader, GridControlAdapterNotifyChange.CreateReplaceChange(GlobalRow(isHeader, startingIndex), count, count));

        internal void BeforeResetingRows(bool isHeader) => RowsChanging(isHeader, GridControlAdapterNotifyChange.CreateResetChange());

        internal void AfterResetingRows(bool isHeader) => RowsChanged(isHeader, GridControlAdapterNotifyChange.CreateResetChange());

        internal void AfterChangingColumnsVisibility(bool isHeader, int startingIndex, int count, bool isVisible)
            => ColumnsChanged(isHeader, GridControlAdapterNotifyChange.CreateVisibilityChange(GlobalColumn(isHeader, startingIndex), count, isVisible, false));

        internal void AfterChangingRowsVisibility(bool isHeader, int startingIndex, int count, bool isVisible)
            => RowsChanged(isHeader, GridControlAdapterNotifyChange.CreateVisibilityChange(GlobalRow(isHeader, startingIndex), count, isVisible, false));

        internal void AfterChangingColumnWidth(bool isHeader, int index)
            => ColumnsChanged(isHeader, GridControlAdapterNotifyChange.CreateDimensionChange(GlobalColumn(isHeader, index)));

        internal void AfterChangingRowHeight(bool isHeader, int index)
            => RowsChanged(isHeader, GridControlAdapterNotifyChange.CreateDimensionChange(GlobalRow(isHeader, index)));

        #endregion

        #region cursor

        /// <summary>
        /// Raises CursorChanged with the cursor's cells; a column that edits on selection opens the cell's editor.
        /// </summary>
        protected internal override void OnCursorChanged(GridControlRangeEventArgs e)
        {
            base.OnCursorChanged(e);
            var (cellType, range) = CellFactory.ConvertToPanelRange(e.CellRange);
            if (cellType == null)
                return;
            CursorChanged?.Invoke(this, new GridCellRangeEventArgs(false, cellType.Value, range));
            if (cellType == GridCellType.Cell && range.Column < Columns.Count && Columns[range.Column] is Column column && column.EditOnSelection)
                StartEditing(e.CellRange, false);
        }

        #endregion

        #region taps

        /// <summary>
        /// A tap raises CellTapped with the cells tapped; on a column header it sorts the items by the column (the UWP
        /// grid's header tap: ascending first, then the other way; a source shown through its WPF view is sorted in that
        /// view), elsewhere the grid control moves the cursor and selects.
        /// </summary>
        protected internal override async void OnCellTapped(GridControlTapEventArgs e)
        {
            var (cellType, range) = CellFactory.ConvertToPanelRange(e.CellRange);
            if (cellType != null)
            {
                var args = new GridInputEventArgs(true, cellType.Value, range, e.Event);
                CellTapped?.Invoke(this, args);
                if (args.Cancel)
                    return;
            }
            if (cellType != GridCellType.ColumnHeader)
            {
                base.OnCellTapped(e);
                return;
            }
            var column = Columns[range.Column2];
            var sortPath = column.ActualSortMemberPath;
            if (!column.ActualAllowSorting || CollectionView == null)
                return;
            if (CollectionView is C1.WPF.DataCollection.C1CollectionViewDataCollection)
            {
                // the items are shown through the source's own WPF view: the sort goes there, where the program sees it
                var view = CollectionViewSource.GetDefaultView(ItemsSource);
                if (view == null || !view.CanSort)
                    return;
                var ascending = view.SortDescriptions.Any(sd => sd.PropertyName == sortPath && sd.Direction == System.ComponentModel.ListSortDirection.Ascending);
                using (view.DeferRefresh())
                {
                    view.SortDescriptions.Clear();
                    view.SortDescriptions.Add(new System.ComponentModel.SortDescription(sortPath,
                        ascending ? System.ComponentModel.ListSortDirection.Descending : System.ComponentModel.ListSortDirection.Ascending));
                }
                Refresh(GridCellType.ColumnHeader, null);
                return;
            }
            if (!CollectionView.CanSort(sortPath))
                return;
            var currentSort = CollectionView.GetSortDescriptions().FirstOrDefault(sd => sd.SortPath == sortPath);
            var direction = currentSort == null || currentSort.Direction == SortDirection.Descending ? SortDirection.Ascending : SortDirection.Descending;
            try
            {
                await CollectionView.SortAsync(new SortDescription(sortPath, direction));
                Refresh(GridCellType.ColumnHeader, null);
            }
            catch
            {
                // a source that refuses the sort stays as it is
            }
        }

        #endregion
    }
}
