namespace C1.WPF.Grid
{
    /// <summary>
    /// Specifies options for copying grid cells content to the clipboard.
    /// </summary>
    [System.Flags]
    public enum GridClipboardCopyMode
    {
        /// <summary>
        /// The data will be copied according to <see cref="FlexGrid.AllowCopy"/> and <see cref="FlexGrid.AllowMerging"/> properties.
        /// </summary>
        Default = 1 << 0,

        /// <summary>
        /// No data will be copied to the clipboard.
        /// </summary>
        None = 0,

        /// <summary>
        /// The data will be copied from the grid cells without any headers.
        /// </summary>
        DataOnly = 1 << 1,

        /// <summary>
        /// The data will be copied from the grid cells including row headers.
        /// </summary>
        DataAndRowHeaders = 1 << 1 | 1 << 3,

        /// <summary>
        /// The data will be copied from the grid cells including column headers (only visible columns).
        /// </summary>
        DataAndColumnHeaders = 1 << 1 | 1 << 2,

        /// <summary>
        /// The data will be copied from the grid cells including all headers.
        /// </summary>
        DataAndAllHeaders = DataAndRowHeaders | DataAndColumnHeaders,


        /// <summary>
        /// Obsolete. Use <see cref="DataOnly"/> instead.
        /// </summary>
        [System.Obsolete("Use DataOnly instead", true)]
        ExcludeHeader = DataOnly,

        /// <summary>
        /// Obsolete. Use <see cref="DataAndRowHeaders"/> instead.
        /// </summary>
        [System.Obsolete("Use DataAndRowHeaders instead", true)]
        IncludeRowHeaders = DataAndRowHeaders,

        /// <summary>
        /// Obsolete. Use <see cref="DataAndColumnHeaders"/> instead.
        /// </summary>
        [System.Obsolete("Use DataAndColumnHeaders instead", true)]
        IncludeColumnHeaders = DataAndColumnHeaders,

        /// <summary>
        /// Obsolete. Use <see cref="DataAndAllHeaders"/> instead.
        /// </summary>
        [System.Obsolete("Use DataAndAllHeaders instead", true)]
        IncludeAllHeaders = DataAndAllHeaders
    }

    /// <summary>
    /// Specifies header position in the header panel.
    /// </summary>
    public enum GridColumnHeaderPanelPosition
    {
        /// <summary>
        /// The header is located on the left or center (depends on caption position).
        /// </summary>
        Title = 0,

        /// <summary>
        /// The header is located next to the <see cref="Title"/> position and has sorting 
        /// buttons.
        /// </summary>
        Sort = 1,

        /// <summary>
        /// The header has a number of dropdown buttons defined by outlines.
        /// </summary>
        Outlines = 2,

        /// <summary>
        /// The header has a dropdown buttons defined by option preview or drop-down option..
        /// </summary>
        Options = 3
    }

    /// <summary>
    /// Specifies where GroupRow summaries will be displayed.
    /// </summary>
    public enum GridGroupSummariesPosition
    {
        /// <summary>
        /// The summary row is displayed at GroupRow. 
        /// </summary>
        Group,

        /// <summary>
        /// The summary row is displayed at the bottom of the group.
        /// </summary>
        Bottom,

        /// <summary>
        /// Group summaries feature is disabled.
        /// </summary>
        None
    }


    /// <summary>
    /// Specifies which information is highlighted when a mouse pointer hovers over the FlexGrid.
    /// </summary>
    public enum GridMouseOverMode
    {
        /// <summary>
        /// Highlighting is disabled.
        /// </summary>
        None,

        /// <summary>
        /// The grid selection is hightlighted.
        /// </summary>
        Selection,

        /// <summary>
        /// Command cell is highlighted.
        /// </summary>
        Cell,

        /// <summary>
        /// The whole row is highlighted.
        /// </summary>
        Row,

        /// <summary>
        /// The whole column is highlighted.
        /// </summary>
        Column
    }

    /// <summary>
    /// Identifies row/column type.
    /// </summary>
    public enum GridRowColType
    {
        /// <summary>
        /// Header.
        /// </summary>
        Header,

        /// <summary>
        /// Data cells.
        /// </summary>
        Cell,

        /// <summary>
        /// Footer (summary) row.
        /// </summary>
        Footer
    }


    /// <summary>
    /// Indicates how to treat tree expanding.
    /// </summary>
    [System.Flags]
    public enum GridTreeExpandMode
    {
        /// <summary>
        /// Tree nodes export on demand. The plus/minus signs are displayed along binding mode.
        /// </summary>
        OnDemand = 0,

        /// <summary>
        /// Tree nodes are initially collapsed.
        /// </summary>
        Collapsed = 1,

        /// <summary>
        /// Tree nodes are initially expanded.
        /// </summary>
        Expanded = 3,
    }

    /// <summary>
    /// Indicates how to indent tree nodes.
    /// </summary>
    public enum GridTreeIndentMode
    {
        /// <summary>
        /// Tree exports indentation combined with the toggle button.
        /// </summary>
        ToggleCells,

        /// <summary>
        /// Tree exports indentation over all cells.
        /// </summary>
        AllCells,
    }

    /// <summary>
    /// Identifies node display mode.
    /// </summary>
    public enum GridTreeLine
    {
        /// <summary>
        /// A part of the tree -  vertical line.
        /// </summary>
        Vertical = 0,

        /// <summary>
        /// Non part (white space).
        /// </summary>
        None = 1,

        /// <summary>
        /// A part of the tree - north-east elbow.
        /// </summary>
        NorthEastElbow = 2,

        /// <summary>
        /// A part of the tree - tee.
        /// </summary>
        Tee = 3,

        /// <summary>
        /// A part of the tree - horizontal line.
        /// </summary>
        Horizontal = 4,

        /// <summary>
        /// A part of the tree - west-south elbow.
        /// </summary>
        WeastSouthElbow = 5,

        /// <summary>
        /// A part of the tree - half horizontal line.
        /// </summary>
        HalfHorizontal = 6,

        /// <summary>
        /// A part of the tree - half vertical line.
        /// </summary>
        HalfVertical = 7
    }

    /// <summary>
    /// Identifies tree line display mode.
    /// </summary>
    public enum GridTreeLinesMode
    {
        /// <summary>
        /// No lines are displayed.
        /// </summary>
        None = 0,

        /// <summary>
        /// Vertical lines are displayed. Tee and L-shape nodes are displayed as line.
        /// </summary>
        Vertical = 1,

        /// <summary>
        /// The lines are displayed with elbows.
        /// </summary>
        Connected = 2
    }



    /// <summary>
    /// Specifies customization options for validation of cells.
    /// </summary>
    [System.Flags]
    public enum GridValidationIndicator
    {
        /// <summary>
        /// No indication.
        /// </summary>
        None = 0,

        /// <summary>
        /// The cell is distinguished with a red color dotted underline.
        /// </summary>
        Underline = 1 << 0,

        /// <summary>
        /// The cell is distinguished with a red triangle in the top right corner.
        /// </summary>
        Triangle = 1 << 1,

        /// <summary>
        /// The cell is distinguished with a red color border line.
        /// </summary>
        Border = 1 << 2,
    }
}
