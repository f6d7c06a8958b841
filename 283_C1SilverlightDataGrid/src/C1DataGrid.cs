using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

namespace C1.Silverlight.DataGrid
{
  /// <summary>
  /// Represents an editable grid control that enables you to display and edit data.
  /// </summary>
  [TemplateVisualState(GroupName = "LoadingStates", Name = "Ready")]
  [TemplateVisualState(GroupName = "LoadingStates", Name = "Loading")]
  [TemplateVisualState(GroupName = "CommonStates", Name = "MouseOver")]
  [TemplateVisualState(GroupName = "CommonStates", Name = "Disabled")]
  [TemplateVisualState(GroupName = "CommonStates", Name = "Normal")]
  [TemplatePart(Name = "RowsHeader", Type = typeof(DataGridRowsHeaderPanel))]
  [TemplatePart(Name = "ColumnsHeader", Type = typeof(DataGridColumnsHeaderPanel))]
  [TemplatePart(Name = "Body", Type = typeof(DataGridRowsPanel))]
  [TemplatePart(Name = "VerticalScrollBar", Type = typeof(ScrollBar))]
  [TemplatePart(Name = "HorizontalScrollBar", Type = typeof(ScrollBar))]
  [TemplatePart(Name = "Root", Type = typeof(Grid))]
  [TemplatePart(Name = "Grouping", Type = typeof(DataGridGroupingPresenter))]
  [TemplatePart(Name = "TopLeftCorner", Type = typeof(Button))]
  [TemplatePart(Name = "Popup", Type = typeof(Popup))]

  [StyleTypedProperty(Property = "RowStyle", StyleTargetType = typeof(DataGridRowPresenter))]
  [StyleTypedProperty(Property = "NewRowStyle", StyleTargetType = typeof(DataGridNewRowPresenter))]
  [StyleTypedProperty(Property = "RowHeaderStyle", StyleTargetType = typeof(DataGridRowHeaderPresenter))]
  [StyleTypedProperty(Property = "NewRowHeaderStyle", StyleTargetType = typeof(DataGridNewRowHeaderPresenter))]
  [StyleTypedProperty(Property = "FocusStyle", StyleTargetType = typeof(DataGridFocusPresenter))]
  [StyleTypedProperty(Property = "SellaRex", StyleTargetType = typeof(DataGridCellPresenter))]
  [StyleTypedProperty(Property = "ColumnHeaderStyle", StyleTargetType = typeof(DataGridColumnHeaderPresenter))]
  [StyleTypedProperty(Property = "GroupColumnHeaderStyle", StyleTargetType = typeof(DataGridGroupColumnHeaderPresenter))]
  [StyleTypedProperty(Property = "DragSourceColumnStyle", StyleTargetType = typeof(ContentControl))]
  [StyleTypedProperty(Property = "DropIndicatorStyle", StyleTargetType = typeof(ContentControl))]
  [StyleTypedProperty(Property = "DragOverColumnStyle", StyleTargetType = typeof(ContentControl))]
  [StyleTypedProperty(Property = "FilterStyle", StyleTargetType = typeof(DataGridFilter))]
  [StyleTypedProperty(Property = "GroupingPanelStyle", StyleTargetType = typeof(DataGridGroupingPresenter))]
  [StyleTypedProperty(Property = "GroupRowStyle", StyleTargetType = typeof(DataGridGroupRowPresenter))]
  [StyleTypedProperty(Property = "GroupRowHeaderStyle", StyleTargetType = typeof(DataGridRowHeaderPresenter))]
  [StyleTypedProperty(Property = "VerticalFreezingSeparatorStyle", StyleTargetType = typeof(DataGridVerticalFreezingSeparatorPresenter))]
  [StyleTypedProperty(Property = "LoadingIndicatorStyle", StyleTargetType = typeof(C1ProgressIndicator))]
  [StyleTypedProperty(Property = "ScrollBarStyle", StyleTargetType = typeof(ScrollBar))]

  public partial class C1DataGrid : Control, ISupportInitialize, INotifyPropertyChanged
  {
    // Internal companion to the public ShowGroupingPanel property. It is kept off the public
    // surface, so it can change without affecting callers outside the assembly. It is registered
    // under the name "ActualShowGroupingPanel", and bindings in templates resolve it by that
    // string, so the name passed to Register must stay in step with the field name. The default is
    // false, the same as the defaults for ShowGroupingPanel and CanUserGroup, so a new grid
    // reports the panel as not shown until something sets this value. No change callback is
    // registered, so assigning it runs no code in this class. Its effect reaches the visual tree
    // only through bindings or code that reads it explicitly.
    internal static readonly DependencyProperty ActualShowGroupingPanelProperty =
    DependencyProperty.Register("ActualShowGroupingPanel", typeof(bool), typeof(C1DataGrid), new PropertyMetadata(false));


    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.AutoGenerateColumns"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty AutoGenerateColumnsProperty =
      DependencyProperty.Register("AutoGenerateColumns", typeof(bool), typeof(C1DataGrid),
      new PropertyMetadata(true, OnAutoGenerateColumnsPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.ItemsSource"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ItemsSourceProperty =
      DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(C1DataGrid),
      new PropertyMetadata(OnItemsSourcePropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.CanUserReorderColumns"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CanUserReorderColumnsProperty =
      DependencyProperty.Register("CanUserReorderColumns", typeof(bool), typeof(C1DataGrid),
      new PropertyMetadata(true, OnCanUserReorderColumnsPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.CanUserResizeColumns"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CanUserResizeColumnsProperty =
      DependencyProperty.Register("CanUserResizeColumns", typeof(bool), typeof(C1DataGrid),
      new PropertyMetadata(true, OnCanUserResizeColumnsPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.CanUserResizeRows"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CanUserResizeRowsProperty =
      DependencyProperty.Register("CanUserResizeRows", typeof(bool), typeof(C1DataGrid),
      new PropertyMetadata(true, OnCanUserResizeRowsPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.CanUserFilter"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CanUserFilterProperty =
      DependencyProperty.Register("CanUserFilter", typeof(bool), typeof(C1DataGrid),
      new PropertyMetadata(true, OnCanUserFilterPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.CanUserSort"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CanUserSortProperty =
      DependencyProperty.Register("CanUserSort", typeof(bool), typeof(C1DataGrid),
      new PropertyMetadata(true, OnCanUserSortPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.CanUserGroup"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CanUserGroupProperty =
      DependencyProperty.Register("CanUserGroup", typeof(bool), typeof(C1DataGrid),
      new PropertyMetadata(false, OnCanUserGroupPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.CanUserAddRows"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CanUserAddRowsProperty =
      DependencyProperty.Register("CanUserAddRows", typeof(bool), typeof(C1DataGrid),
      new PropertyMetadata(true, OnCanUserAddRowsPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.CanUserEditRows"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CanUserEditRowsProperty =
      DependencyProperty.Register("CanUserEditRows", typeof(bool), typeof(C1DataGrid),
      new PropertyMetadata(true, OnCanUserEditRowsPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.CanUserRemoveRows"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CanUserRemoveRowsProperty =
      DependencyProperty.Register("CanUserRemoveRows", typeof(bool), typeof(C1DataGrid),
      new PropertyMetadata(true));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.CanUserToggleDetails"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CanUserToggleDetailsProperty =
      DependencyProperty.Register("CanUserToggleDetails", typeof(bool), typeof(C1DataGrid),
      new PropertyMetadata(true));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.CanUserFreezeColumns"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CanUserFreezeColumnsProperty =
      DependencyProperty.Register("CanUserFreezeColumns", typeof(DataGridColumnFreezing), typeof(C1DataGrid),
      new PropertyMetadata(DataGridColumnFreezing.None, OnCanUserFreezeColumnsPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.IsReadOnly"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsReadOnlyProperty =
      DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(C1DataGrid),
      new PropertyMetadata(false, OnIsReadOnlyPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.HeadersVisibility"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty HeadersVisibilityProperty =
      DependencyProperty.Register("HeadersVisibility", typeof(DataGridHeadersVisibility), typeof(C1DataGrid),
      new PropertyMetadata(DataGridHeadersVisibility.All, OnHeadersVisibilityPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.GridLinesVisibility"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty GridLinesVisibilityProperty =
      DependencyProperty.Register("GridLinesVisibility", typeof(DataGridGridLinesVisibility), typeof(C1DataGrid),
      new PropertyMetadata(DataGridGridLinesVisibility.Vertical, OnGridLinesVisibilityPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.NewRowVisibility"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty NewRowVisibilityProperty =
      DependencyProperty.Register("NewRowVisibility", typeof(DataGridNewRowVisibility), typeof(C1DataGrid),
      new PropertyMetadata(DataGridNewRowVisibility.Bottom, OnNewRowVisibilityPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.ShowFluidMouseOver"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ShowFluidMouseOverProperty =
      DependencyProperty.Register("ShowFluidMouseOver", typeof(bool), typeof(C1DataGrid),
      new PropertyMetadata(OnShowFluidMouseOverPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.ShowValidationIndicators"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ShowValidationIndicatorsProperty =
      DependencyProperty.Register("ShowValidationIndicators", typeof(bool), typeof(C1DataGrid),
      new PropertyMetadata(true, OnShowValidationIndicatorsPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.ShowVerticalFreezingSeparator"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ShowVerticalFreezingSeparatorProperty =
      DependencyProperty.Register("ShowVerticalFreezingSeparator", typeof(DataGridColumnFreezing), typeof(C1DataGrid),
      new PropertyMetadata(DataGridColumnFreezing.None, OnShowVerticalFreezingSeparatorPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.ShowGroupingPanel"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ShowGroupingPanelProperty =
      DependencyProperty.Register("ShowGroupingPanel", typeof(bool), typeof(C1DataGrid),
      new PropertyMetadata(false, OnShowGroupingPanelPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.VerticalScrollBarVisibility"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
      DependencyProperty.Register("VerticalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(C1DataGrid),
      new PropertyMetadata(ScrollBarVisibility.Auto, OnVerticalScrollBarVisibilityPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.HorizontalScrollBarVisibility"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
      DependencyProperty.Register("HorizontalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(C1DataGrid),
      new PropertyMetadata(ScrollBarVisibility.Auto, OnHorizontalScrollBarVisibilityPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.ColumnWidth"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ColumnWidthProperty =
      DependencyProperty.Register("ColumnWidth", typeof(DataGridLength), typeof(C1DataGrid),
      new PropertyMetadata(new DataGridLength(1.0, DataGridUnitType.AutoStar), OnColumnWidthPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.MinColumnWidth"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MinColumnWidthProperty =
      DependencyProperty.Register("MinColumnWidth", typeof(double), typeof(C1DataGrid),
      new PropertyMetadata(15.0, OnMinColumnWidthPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.MaxColumnWidth"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MaxColumnWidthProperty =
      DependencyProperty.Register("MaxColumnWidth", typeof(double), typeof(C1DataGrid),
      new PropertyMetadata(double.PositiveInfinity, OnMaxColumnWidthPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.IndentWidth"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IndentWidthProperty =
      DependencyProperty.Register("IndentWidth", typeof(double), typeof(C1DataGrid),
      new PropertyMetadata(22.0, OnIndentWidthPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.LeadingColumnWidth"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty LeadingColumnWidthProperty =
      DependencyProperty.Register("LeadingColumnWidth", typeof(DataGridLength), typeof(C1DataGrid),
      new PropertyMetadata(DataGridLength.Auto, OnLeadingColumnWidthPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.ColumnHeaderHeight"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ColumnHeaderHeightProperty =
      DependencyProperty.Register("ColumnHeaderHeight", typeof(double), typeof(C1DataGrid),
      new PropertyMetadata(24.0, OnColumnHeaderHeightPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.RowHeight"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty RowHeightProperty =
      DependencyProperty.Register("RowHeight", typeof(DataGridLength), typeof(C1DataGrid),
      new PropertyMetadata(new DataGridLength(25.0), OnRowHeightPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.GroupRowHeight"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty GroupRowHeightProperty =
      DependencyProperty.Register("GroupRowHeight", typeof(DataGridLength), typeof(C1DataGrid),
      new PropertyMetadata(new DataGridLength(24.0), OnGroupRowHeightPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.GroupRowPosition"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty GroupRowPositionProperty =
      DependencyProperty.Register("GroupRowPosition", typeof(DataGridGroupRowPosition), typeof(C1DataGrid),
      new PropertyMetadata(DataGridGroupRowPosition.AboveData, OnGroupRowPositionPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.MinRowHeight"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MinRowHeightProperty =
      DependencyProperty.Register("MinRowHeight", typeof(double), typeof(C1DataGrid),
      new PropertyMetadata(5.0, OnMinRowHeightPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.MaxRowHeight"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MaxRowHeightProperty =
      DependencyProperty.Register("MaxRowHeight", typeof(double), typeof(C1DataGrid),
      new PropertyMetadata(double.PositiveInfinity, OnMaxRowHeightPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.RowHeaderWidth"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty RowHeaderWidthProperty =
      DependencyProperty.Register("RowHeaderWidth", typeof(double), typeof(C1DataGrid),
      new PropertyMetadata(24.0, OnRowHeaderWidthPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.VerticalFreezingSeparatorWidth"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty VerticalFreezingSeparatorWidthProperty =
      DependencyProperty.Register("VerticalFreezingSeparatorWidth", typeof(double), typeof(C1DataGrid),
      new PropertyMetadata(5.0, OnVerticalFreezingSeparatorWidthPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.FrozenColumnCount"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FrozenColumnCountProperty =
      DependencyProperty.Register("FrozenColumnCount", typeof(int), typeof(C1DataGrid),
      new PropertyMetadata(0, OnFrozenColumnCountPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.FrozenTopRowsCount"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FrozenTopRowsCountProperty =
      DependencyProperty.Register("FrozenTopRowsCount", typeof(int), typeof(C1DataGrid),
      new PropertyMetadata(0, OnFrozenTopRowsCountPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.FrozenBottomRowsCount"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FrozenBottomRowsCountProperty =
      DependencyProperty.Register("FrozenBottomRowsCount", typeof(int), typeof(C1DataGrid),
      new PropertyMetadata(0, OnFrozenBottomRowsCountPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.SelectionMode"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectionModeProperty =
      DependencyProperty.Register("SelectionMode", typeof(DataGridSelectionMode), typeof(C1DataGrid),
      new PropertyMetadata(DataGridSelectionMode.MultiRow, OnSelectionModePropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.SelectedIndex"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectedIndexProperty =
      DependencyProperty.Register("SelectedIndex", typeof(int), typeof(C1DataGrid),
      new PropertyMetadata(-1, OnSelectedIndexPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.SelectedItem"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectedItemProperty =
      DependencyProperty.Register("SelectedItem", typeof(object), typeof(C1DataGrid),
      new PropertyMetadata(OnSelectedItemPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.RowDetailsTemplate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty RowDetailsTemplateProperty =
      DependencyProperty.Register("RowDetailsTemplate", typeof(DataTemplate), typeof(C1DataGrid),
      null);

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.RowDetailsVisibilityMode"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty RowDetailsVisibilityModeProperty =
      DependencyProperty.Register("RowDetailsVisibilityMode", typeof(DataGridRowDetailsVisibilityMode), typeof(C1DataGrid),
      new PropertyMetadata(DataGridRowDetailsVisibilityMode.Collapsed));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.IsLoading"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsLoadingProperty =
      DependencyProperty.Register("IsLoading", typeof(bool), typeof(C1DataGrid),
      new PropertyMetadata(OnIsLoadingPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.BodyRect"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty BodyRectProperty =
      DependencyProperty.Register("BodyRect", typeof(Rect), typeof(C1DataGrid),
      null);

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.CurrentColumn"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CurrentColumnProperty =
      DependencyProperty.Register("CurrentColumn", typeof(DataGridColumn), typeof(C1DataGrid),
      new PropertyMetadata(OnCurrentColumnPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.CurrentRow"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CurrentRowProperty =
      DependencyProperty.Register("CurrentRow", typeof(DataGridRow), typeof(C1DataGrid),
      new PropertyMetadata(OnCurrentRowPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.ColumnHeaderClickAction"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ColumnHeaderClickActionProperty =
      DependencyProperty.Register("ColumnHeaderClickAction", typeof(DataGridColumnHeaderClickAction), typeof(C1DataGrid),
      new PropertyMetadata(DataGridColumnHeaderClickAction.Sort));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.ColumnHeaderOptionsVisibility"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ColumnHeaderOptionsVisibilityProperty =
      DependencyProperty.Register("ColumnHeaderOptionsVisibility", typeof(DataGridOptionsVisibility), typeof(C1DataGrid),
      new PropertyMetadata(DataGridOptionsVisibility.OnMouseOver));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.VerticalScrollStep"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty VerticalScrollStepProperty =
      DependencyProperty.Register("VerticalScrollStep", typeof(DataGridScrollStep), typeof(C1DataGrid),
      new PropertyMetadata(DataGridScrollStep.Discrete));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.ScrollPreviewRowTemplate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ScrollPreviewRowTemplateProperty =
      DependencyProperty.Register("ScrollPreviewRowTemplate", typeof(DataTemplate), typeof(C1DataGrid),
      null);

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.ScrollMode"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ScrollModeProperty =
      DependencyProperty.Register("ScrollMode", typeof(DataGridScrollMode), typeof(C1DataGrid),
      null);

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.FiltersCombination"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FiltersCombinationProperty =
      DependencyProperty.Register("FiltersCombination", typeof(DataGridFilterCombination), typeof(C1DataGrid),
      new PropertyMetadata(DataGridFilterCombination.And));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.RowStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty RowStyleProperty =
      DependencyProperty.Register("RowStyle", typeof(Style), typeof(C1DataGrid),
      null);

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.NewRowStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty NewRowStyleProperty =
      DependencyProperty.Register("NewRowStyle", typeof(Style), typeof(C1DataGrid),
      new PropertyMetadata(OnNewRowStylePropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.RowHeaderStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty RowHeaderStyleProperty =
      DependencyProperty.Register("RowHeaderStyle", typeof(Style), typeof(C1DataGrid),
      new PropertyMetadata(OnRowHeaderStylePropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.NewRowHeaderStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty NewRowHeaderStyleProperty =
      DependencyProperty.Register("NewRowHeaderStyle", typeof(Style), typeof(C1DataGrid),
      new PropertyMetadata(OnNewRowHeaderStylePropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.FocusStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FocusStyleProperty =
      DependencyProperty.Register("FocusStyle", typeof(Style), typeof(C1DataGrid),
      new PropertyMetadata(OnFocusStylePropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.SellaRex"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SellaRexProperty =
      DependencyProperty.Register("SellaRex", typeof(Style), typeof(C1DataGrid),
      new PropertyMetadata(OnSellaRexPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.ColumnHeaderStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ColumnHeaderStyleProperty =
      DependencyProperty.Register("ColumnHeaderStyle", typeof(Style), typeof(C1DataGrid),
      new PropertyMetadata(OnColumnHeaderStylePropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.GroupColumnHeaderStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty GroupColumnHeaderStyleProperty =
      DependencyProperty.Register("GroupColumnHeaderStyle", typeof(Style), typeof(C1DataGrid),
      new PropertyMetadata(OnGroupColumnHeaderStylePropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.DragSourceColumnStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DragSourceColumnStyleProperty =
      DependencyProperty.Register("DragSourceColumnStyle", typeof(Style), typeof(C1DataGrid),
      new PropertyMetadata(OnDragSourceColumnStylePropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.DropIndicatorStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DropIndicatorStyleProperty =
      DependencyProperty.Register("DropIndicatorStyle", typeof(Style), typeof(C1DataGrid),
      new PropertyMetadata(OnDropIndicatorStylePropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.DragOverColumnStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DragOverColumnStyleProperty =
      DependencyProperty.Register("DragOverColumnStyle", typeof(Style), typeof(C1DataGrid),
      new PropertyMetadata(OnDragOverColumnStylePropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.FilterStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FilterStyleProperty =
      DependencyProperty.Register("FilterStyle", typeof(Style), typeof(C1DataGrid),
      new PropertyMetadata(OnFilterStylePropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.LoadingIndicatorStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty LoadingIndicatorStyleProperty =
      DependencyProperty.Register("LoadingIndicatorStyle", typeof(Style), typeof(C1DataGrid),
      null);

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.GroupRowStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty GroupRowStyleProperty =
      DependencyProperty.Register("GroupRowStyle", typeof(Style), typeof(C1DataGrid),
      new PropertyMetadata(OnGroupRowStylePropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.GroupRowHeaderStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty GroupRowHeaderStyleProperty =
      DependencyProperty.Register("GroupRowHeaderStyle", typeof(Style), typeof(C1DataGrid),
      new PropertyMetadata(OnGroupRowHeaderStylePropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.VerticalFreezingSeparatorStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty VerticalFreezingSeparatorStyleProperty =
      DependencyProperty.Register("VerticalFreezingSeparatorStyle", typeof(Style), typeof(C1DataGrid),
      new PropertyMetadata(OnVerticalFreezingSeparatorStylePropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.ScrollBarStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ScrollBarStyleProperty =
      DependencyProperty.Register("ScrollBarStyle", typeof(Style), typeof(C1DataGrid),
      null);

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.RowBackground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty RowBackgroundProperty =
      DependencyProperty.Register("RowBackground", typeof(Brush), typeof(C1DataGrid),
      new PropertyMetadata(OnRowBackgroundPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.RowForeground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty RowForegroundProperty =
      DependencyProperty.Register("RowForeground", typeof(Brush), typeof(C1DataGrid),
      new PropertyMetadata(OnRowForegroundPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.AlternatingRowBackground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty AlternatingRowBackgroundProperty =
      DependencyProperty.Register("AlternatingRowBackground", typeof(Brush), typeof(C1DataGrid),
      new PropertyMetadata(OnAlternatingRowBackgroundPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.AlternatingRowForeground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty AlternatingRowForegroundProperty =
      DependencyProperty.Register("AlternatingRowForeground", typeof(Brush), typeof(C1DataGrid),
      new PropertyMetadata(OnAlternatingRowForegroundPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.HorizontalGridLinesBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty HorizontalGridLinesBrushProperty =
      DependencyProperty.Register("HorizontalGridLinesBrush", typeof(Brush), typeof(C1DataGrid),
      new PropertyMetadata(OnHorizontalGridLinesBrushPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.VerticalGridLinesBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty VerticalGridLinesBrushProperty =
      DependencyProperty.Register("VerticalGridLinesBrush", typeof(Brush), typeof(C1DataGrid),
      new PropertyMetadata(OnVerticalGridLinesBrushPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.HeaderBackground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty HeaderBackgroundProperty =
      DependencyProperty.Register("HeaderBackground", typeof(Brush), typeof(C1DataGrid),
      new PropertyMetadata(OnHeaderBackgroundPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.HeaderForeground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty HeaderForegroundProperty =
      DependencyProperty.Register("HeaderForeground", typeof(Brush), typeof(C1DataGrid),
      new PropertyMetadata(OnHeaderForegroundPropertyChanged));

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.GroupingPanelBackground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty GroupingPanelBackgroundProperty =
      DependencyProperty.Register("GroupingPanelBackground", typeof(Brush), typeof(C1DataGrid),
      null);

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.GroupingPanelForeground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty GroupingPanelForegroundProperty =
      DependencyProperty.Register("GroupingPanelForeground", typeof(Brush), typeof(C1DataGrid),
      null);

    /// <summary>
    ///	Identifies the <see cref="C1DataGrid.GroupingPanelStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty GroupingPanelStyleProperty =
      DependencyProperty.Register("GroupingPanelStyle", typeof(Style), typeof(C1DataGrid),
      null);

    /// <summary>
    /// Identifies the <see cref="C1DataGrid.ClipboardCopyMode"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ClipboardCopyModeProperty =
        DependencyProperty.Register("ClipboardCopyMode", typeof(DataGridClipboardMode), typeof(C1DataGrid),
            new PropertyMetadata(DataGridClipboardMode.ExcludeHeader));

    /// <summary>
    /// Identifies the <see cref="C1DataGrid.ClipboardPasteMode"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ClipboardPasteModeProperty =
        DependencyProperty.Register("ClipboardPasteMode", typeof(DataGridClipboardMode), typeof(C1DataGrid),
            new PropertyMetadata(DataGridClipboardMode.ExcludeHeader));

    /// <summary>
    /// Identifies the <see cref="C1DataGrid.CanUserSelectByDragging"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CanUserSelectByDraggingProperty =
        DependencyProperty.Register("CanUserSelectByDragging", typeof(bool), typeof(C1DataGrid),
            new PropertyMetadata(true, OnCanUserSelectByDraggingPropertyChanged));

    /// <summary>
    ///    Identifies the <see cref="C1DataGrid.IsMouseOver"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsMouseOverProperty =
        DependencyProperty.Register("IsMouseOver", typeof(bool), typeof(C1DataGrid),
            new PropertyMetadata(OnIsMouseOverPropertyChanged));

    // Internal flag that sits beside the public IsMouseOver property, and like IsMouseOver it
    // registers a change callback. Because a callback is attached, every assignment that actually
    // changes the value runs OnForceMouseOverPropertyChanged. Assigning the value it already holds
    // raises no callback, so code that toggles this flag cannot rely on a repeated set to refresh
    // anything. The property is internal, so only code in this assembly can set it, and it stays
    // apart from the public mouse-over state that callers can observe. The name string passed to
    // Register must match the field name for bindings and style setters to locate it.
    internal static readonly DependencyProperty ForceMouseOverProperty =
        DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(C1DataGrid),
            new PropertyMetadata(OnForceMouseOverPropertyChanged));

    /// <summary>
    ///    Identifies the <see cref="C1DataGrid.MouseOverBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MouseOverBrushProperty =
        DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1DataGrid),
            null);

    /// <summary>
    ///    Identifies the <see cref="C1DataGrid.PressedBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PressedBrushProperty =
        DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1DataGrid),
            null);

    /// <summary>
    ///    Identifies the <see cref="C1DataGrid.SelectedBackground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectedBackgroundProperty =
        DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(C1DataGrid),
            null);

    /// <summary>
    ///    Identifies the <see cref="C1DataGrid.ValidationBackground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ValidationBackgroundProperty =
        DependencyProperty.Register("ValidationBackground", typeof(Brush), typeof(C1DataGrid),
            null);

    /// <summary>
    ///    Identifies the <see cref="C1DataGrid.ValidationForeground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ValidationForegroundProperty =
        DependencyProperty.Register("ValidationForeground", typeof(Brush), typeof(C1DataGrid),
            null);
  }
}
