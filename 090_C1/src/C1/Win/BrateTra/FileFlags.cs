namespace C1.Win.BrateTra
{
    /// <summary>
    /// Specifies the flags used while storing a grid to a file.
    /// </summary>
    [System.Flags]
    public enum FileFlags
    {
        /// <summary>
        /// No special storing.
        /// </summary>
        None = 0,
        /// <summary>
        /// Data in fixed cells are included.
        /// </summary>
        IncludeFixedCells = 1,
        /// <summary>
        /// Only visible rows and columns are stored.
        /// </summary>
        VisibleOnly = 2,
        /// <summary>
        /// Only selected rows are stored.
        /// </summary>
        SelectedRowsOnly = 4,
        /// <summary>
        /// The same data as displayed are stored.
        /// </summary>
        AsDisplayed = 8,
        /// <summary>
        /// Save merged cells.
        /// </summary>
        SaveMergedRanges = 0x10,
        /// <summary>
        /// Load merged cells.
        /// </summary>
        LoadMergedRanges = 32,
        /// <summary>
        /// Include merged cells.
        /// </summary>
        IncludeMergedRanges = SaveMergedRanges | LoadMergedRanges,
        /// <summary>
        /// Do not freeze rows and columns.
        /// </summary>
        NoFreezing = 64,
        /// <summary>
        /// Use OpenXml file format when possible.
        /// </summary>
        OpenXml = 128,
        /// <summary>
        /// Exported data are grouped by level.
        /// </summary>
        Outline = 256,
        /// <summary>
        /// Exclude empty rows.
        /// </summary>
        ExcludeEmptyRows = 512,
        /// <summary>
        /// Only data in selected ranges are exported.
        /// </summary>
        SelectedRangesOnly = 1024,
        /// <summary>
        /// Export and import only the grid data, without data related to row/column size, position, visibility, merged ranges, frozen rows etc.
        /// </summary>
        DataOnly = 2048,
        /// <summary>
        /// Load data from the file or save data to the file so that in control columns correspond to file rows and vice versa, while column names and row values are transposed.
        /// </summary>
        LoadAsTransposed = 4096,
    }
}
