namespace C1.WPF.DataGrid
{
    /// <summary>
    /// Specifies how the grid contents can be dragged.
    /// </summary>
    public enum DataGridScrollMode
    {
        /// <summary>
        /// When thumb tracking, the grid scrolls its contents to the tracking position.
        /// </summary>
        RealTime,
        /// <summary>
        /// When thumb tracking, the grid updates the position of the scroll box, but doesn't scroll
        /// its contents.
        /// </summary>
        Deferred
    }

    /// <summary>
    /// Specifies how the C1DataGridDateTimeColumn creates a cell editing element.
    /// </summary>
    public enum DataGridDateTimeColumnEditMode
    {
        /// <summary>
        /// Corresponds to the DateEditor control with Kind set to DateTime.
        /// </summary>
        Date,
        /// <summary>
        /// Corresponds to the TimeEditor control with Kind set to DateTime. The DateTime portion of
        /// underlying values is ignored.
        /// </summary>
        Time,
        /// <summary>
        /// Corresponds to the DateTimeEditor control.
        /// </summary>
        DateTime,
        /// <summary>
        /// The CreateElementOverride function is overridden in a derived class to substitute a custom editing
        /// element.
        /// </summary>
        Custom
    }

    /// <summary>
    /// Specifies the way row index header is rendered.
    /// </summary>
    public enum C1RowIndexHeaderMode
    {
        /// <summary>
        /// Row index from 1 to n.
        /// </summary>
        RowIndex = 0,

        /// <summary>
        /// Row index of data item in underlying collection.
        /// </summary>
        DataIndex = 1
    }

    /// <summary>
    /// Parts of the DataGridView that can be copied to the clipboard.
    /// </summary>
    [System.Flags]
    public enum DataGridClipboardMode
    {
        /// <summary>
        /// No value.
        /// </summary>
        None = 0,
        /// <summary>
        /// Copies only the cells without header.
        /// </summary>
        ExcludeHeader = 0x01,
        /// <summary>
        /// Copies a combination of three kinds of header rows.
        /// </summary>
        IncludeAllHeaders = 0x01 | 0x02 | 0x04,
        /// <summary>
        /// Copies the cells with column header.
        /// </summary>
        IncludeColumnHeaders = 0x01 | 0x02,
        /// <summary>
        /// Copies the cells with row header.
        /// </summary>
        IncludeRowHeaders = 0x01 | 0x04
    }

    /// <summary>
    /// Values that specify the state of specified position relatively to the frozen columns of grid.
    /// </summary>
    internal enum RelativePositionType
    {
        /// <summary>
        /// Members take implicit values 0 to 5 in declaration order, so inserting or reordering
        /// members changes their numbers for any code that compares them.
        /// </summary>
        BeforeFirstFrozen,

        FirstFrozen,

        ScrollingArea,
        EmptyZone,
        LastFrozen,
        AfterLastFrozen
    }

    /// <summary>
    /// Specifies where to display the new row within the DataGrid.
    /// </summary>
    public enum DataGridNewRowVisibility
    {
        /// <summary>
        /// The new row appears at the top.
        /// </summary>
        Top,
        /// <summary>
        /// The new row appears at the bottom.
        /// </summary>
        Bottom
    }

    /// <summary>
    /// Defines values that describe how the row details panel is displayed.
    /// </summary>
    public enum DataGridRowDetailsVisibilityMode
    {
        /// <summary>
        /// The row detail panel is only visible when the row is selected.
        /// </summary>
        VisibleWhenSelected = 0,
        /// <summary>
        /// Indicates that the row detail panel is always visible.
        /// </summary>
        Visible = 1,
        /// <summary>
        /// Indicates that the row detail panel is never visible.
        /// </summary>
        Collapsed = 2
    }

    /// <summary>
    /// Describes possible position of summary rows within group rows.
    /// </summary>
    public enum DataGridGroupRowPosition
    {
        /// <summary>
        /// Specifies summaries to be displayed in group header. This won't add summary row at all.
        /// </summary>
        AboveData = 0,
        /// <summary>
        /// Specifies summaries to be displayed after group child rows.
        /// </summary>
        BelowData = 1
    }

    /// <summary>
    /// Set and get the scale mode for print output.
    /// </summary>
    public enum ScaleMode
    {
        /// <summary>
        /// Set or get the print scale display at 100%.
        /// </summary>
        ActualSize,
        /// <summary>
        /// Displays an entire page within the width of the printout area.
        /// </summary>
        PageWidth,
        /// <summary>
        /// Displays an entire page within the printout area.
        /// </summary>
        SinglePage
    }

    /// <summary>
    /// Defines values that indicates the sorting state of a column.
    /// </summary>
    public enum DataGridSortDirection
    {
        /// <summary>
        /// Column is not sorted.
        /// </summary>
        None = 0,
        /// <summary>
        /// Column is sorted by ascending order.
        /// </summary>
        Ascending = 1,
        /// <summary>
        /// Column is sorted by descending order.
        /// </summary>
        Descending = 2
    }

    /// <summary>
    /// Determines the filter operation for column filtering.
    /// </summary>
    public enum DataGridFilterOperation
    {
        /// <summary>
        /// A texts have the filter operation Contains when specified string is a substring of its value.
        /// </summary>
        Contains = 0,
        /// <summary>
        /// The filter applies to the object when an equality between object value and filter value is true.
        /// </summary>
        Equal = 1,
        /// <summary>
        /// The filter applies to the object when the value of object is greater than the value of the specified filter.
        /// </summary>
        GreaterThan = 2,
        /// <summary>
        /// The filter value applies to the object when the value of object is greater than or equal to the value of 
        /// the specified filter.
        /// </summary>
        GreaterThanOrEqual = 3,
        /// <summary>
        /// The filter applies to the object when its value is empty.
        /// </summary>
        IsEmpty = 4,
        /// <summary>
        /// The filter applies to the object when its value is not empty.
        /// </summary>
        IsNotEmpty = 5,
        /// <summary>
        /// The filter applies to the object when its value is one of the specified values.
        /// </summary>
        IsOneOf = 6,
        /// <summary>
        /// The filter value passed to object when the value of object is less than the value of 
        /// the specified filter.
        /// </summary>
        LessThan = 7,
        /// <summary>
        /// The filter value is passed to object when the value of object is less than or equal to the value of 
        /// the specified filter.
        /// </summary>
        LessThanOrEqual = 8,
        /// <summary>
        /// The filter value is passed by object when an equality between object value and 
        /// filter value is false.
        /// </summary>
        NotEqual = 9,
        /// <summary>
        /// Texts have the filter operation StartWith when the text starts with specified string.
        /// </summary>
        StartsWith = 10,
        /// <summary>
        /// Texts have the filter operation EndsWith when the text ends with specified string.
        /// </summary>
        EndsWith = 11,

        /// <summary>
        /// When specified value as filter, all data will be shown.
        /// And it can be used just for the filter.
        /// </summary>
        All = 12,
        /// <summary>
        /// When specified value as filter, all data will be hidden.
        /// And it can be used just for the filter.
        /// </summary>
        None = 13,
        /// <summary>
        /// When specified value as filter, some data will be hidden or shown.
        /// And it can be used just for the filter.
        /// </summary>
        Some = 14
    }

    /// <summary>
    /// Determines the filter type for column filtering.
    /// </summary>
    public enum DataGridFilterType
    {
        /// <summary>
        /// The filter of check box type.
        /// </summary>
        CheckBox = 0,

        /// <summary>
        /// [Obsolete]Use <see cref="DataGridFilterType.MultiValue"/> instead.
        /// </summary>
        [System.Obsolete("Use MultiValue instead.", true)]
        ComboBox = 1,

        /// <summary>
        /// The filter of multi value type.
        /// </summary>
        MultiValue = 2,

        /// <summary>
        /// The filter of date time type.
        /// </summary>
        DateTime = 3,

        /// <summary>
        /// [Obsolete]This field is not longer used.
        /// </summary>
        [System.Obsolete("This field is not longer used.", true)]
        Image = 4,

        /// <summary>
        /// The filter of numeric type.
        /// </summary>
        Numeric = 5,

        /// <summary>
        /// The filter of text type.
        /// </summary>
        Text = 6,

        /// <summary>
        /// This field can be use for a custom editor.
        /// </summary>
        Other = 7
    }

    /// <summary>
    /// Specifies how the column filter value is combined with the next value
    /// </summary>
    public enum DataGridFilterCombination
    {
        /// <summary>
        /// There are no additional checks. The current filter value is tested for agreement with the object.
        /// </summary>
        None = 0,

        /// <summary>
        /// Checks the additional condition. The current value of filter is tested for agreement with the object 
        /// and the value of next filter is tested for agreement with the object. 
        /// </summary>
        And = 1,

        /// <summary>
        /// Checks opposite the additional condition. The current value of filter or the value of next filter 
        /// is tested for agreement with the object.
        /// </summary>
        Or = 2
    }

    /// <summary>
    /// Represents the conditions about which rows get shown, that we specify in the C1DataGrid.
    /// </summary>
    [System.Flags]
    public enum DataGridHeadersVisibility
    {
        /// <summary>
        /// With the C1DataGrid's Columns we specify with this enumeration which header is shown.
        /// </summary>
        Column = 0x01,

        /// <summary>
        /// With the C1DataGrid's Rows we specify with this enumeration which header is shown.
        /// </summary>
        Row = 0x02,

        /// <summary>
        /// Both kind of rows, column header and row header, are shown.
        /// </summary>
        All = 0x01 | 0x02,

        /// <summary>
        /// There are no rows shown in the C1DataGrid.
        /// </summary>
        None = 0
    }

    /// <summary>
    /// Represents the conditions about which DataGrid gridline appears on the user interface.
    /// </summary>
    public enum DataGridGridLinesVisibility
    {
        /// <summary>
        /// All gridlines appear on the user interface.
        /// </summary>
        All = 3,
        /// <summary>
        /// Only Horizontal gridlines appear on the user interface.
        /// </summary>
        Horizontal = 1,
        /// <summary>
        /// Only Vertical gridlines appear on the user interface.
        /// </summary>
        Vertical = 2,
        /// <summary>
        /// No gridlines visible.
        /// </summary>
        None = 0
    }

    /// <summary>
    /// Defines how column width is calculated
    /// </summary>
    public enum DataGridUnitType
    {
        /// <summary>
        /// Automatically calculated according to row cell sizes
        /// </summary>
        Auto,

        /// <summary>
        /// Defines a specific width in device-independent pixels.
        /// </summary>
        Pixel,

        /// <summary>
        /// Defines proportional width
        /// </summary>
        Star,

        /// <summary>
        /// Width depends on both Star and Auto. Column with Star width will be grown up if column with Auto width becomes larger.
        /// </summary>
        AutoStar
    }

    /// <summary>
    /// Specifies whether columns should freeze at the left.
    /// </summary>
    public enum DataGridColumnFreezing
    {
        /// <summary>
        /// No freezing
        /// </summary>
        None,

        /// <summary>
        /// Freeze columns at the left.
        /// </summary>
        Left
    }

    /// <summary>
    /// Indicates when a filter control is visible to search for and remove groups with particular data from a list.
    /// </summary>
    public enum DataGridOptionsVisibility
    {
        /// <summary>
        /// The filter row controls are always displayed.
        /// </summary>
        Visible = 0,
        /// <summary>
        /// The filter row controls are displayed only when the mouse cursor hovers over the DataGridView control.
        /// </summary>
        OnMouseOver = 1
    }

    /// <summary>
    /// Used to calculate how far the Command.GridScrollOnePage command scrolls in the DataGridView.
    /// </summary>
    public enum DataGridScrollStepUnitType
    {
        /// <summary>
        /// The Page command scrolls one window size of the DataGridView.
        /// </summary>
        Discrete,
        /// <summary>
        /// The Page command scrolls the content in the block's direction by the PageScrollStep.
        /// </summary>
        Pixel
    }

    /// <summary>
    /// Specifies the selection behavior for a DataGridView.
    /// </summary>
    public enum DataGridSelectionMode
    {
        /// <summary>
        /// Cells cannot be selected by user action.
        /// </summary>
        None,

        /// <summary>
        /// Users can select only one cell as part of the grid's selection.
        /// </summary>
        SingleCell,

        /// <summary>
        /// Users can select only one row.
        /// </summary>
        SingleRow,

        /// <summary>
        /// Users can select only one column.
        /// </summary>
        SingleColumn,

        /// <summary>
        /// Users can select the cells only one boxed range.
        /// </summary>
        SingleRange,

        /// <summary>
        /// Users can select all the rows in the grid.
        /// </summary>
        MultiRow,

        /// <summary>
        /// Users can select all the columns in the grid.
        /// </summary>
        MultiColumn,

        /// <summary>
        /// Users can select the cells multiple boxed ranges.
        /// </summary>
        MultiRange
    }

    /// <summary>
    /// Defines values that describe DataGridView behavior when they click a column header.
    /// </summary>
    public enum DataGridColumnHeaderClickAction
    {
        /// <summary>
        /// Indicates that when clicked the column will be sorted including reserve order.
        /// </summary>
        Sort,
        /// <summary>
        /// Indicates that when clicked the column will be selected.
        /// </summary>
        Select
    }

    /// <summary>
    /// Defines the state of rows of DataGrid.
    /// </summary>
    public enum DataGridRowType
    {
        /// <summary>
        /// Row is of undefined type
        /// </summary>
        Undefined,

        /// <summary>
        /// Row is of 'item' type
        /// </summary>
        Item,

        /// <summary>
        /// Row is of 'new' type
        /// </summary>
        New,

        /// <summary>
        /// Row is of 'group' type
        /// </summary>
        Group,

        /// <summary>
        /// Row is of 'top' type
        /// </summary>
        Top,

        /// <summary>
        /// Row is of 'bottom' type
        /// </summary>
        Bottom
    }

    /// <summary>
    /// Defines how currently selected cell will survive its refresh.
    /// </summary>
    internal enum RecyclingModes
    {
        /// <summary>
        /// Refresh all content of the selected cell
        /// </summary>
        Disabled,
        /// <summary>
        /// Keep previously present child elements so no new element will be added on refresh
        /// </summary>
        KeepRemovedChildren,
        /// <summary>
        /// Remove all existing child elements so new elements will be added on refresh
        /// </summary>
        RemoveChildren
    }
}
