namespace C1.Win.BrateTra {
  /// <summary>
  /// Specifies the standard cell styles defined in the <see cref="C1.Win.BrateTra.SellaRexCollection"/> collection.
  /// </summary>
  public enum SellaRexEnum {
    /// <summary>
    /// Normal, non-fixed cells. Changes to this style change the default style used for
    /// cells throughout the grid.
    /// </summary>
    Normal,
    /// <summary>
    /// Alternate cells in the cell range might have different formatting (style's name is "Alternate").
    /// </summary>
    Alternate,
    /// <summary>
    /// Fixed cells (style's name is "Fixed").
    /// </summary>
    Fixed,
    /// <summary>
    /// Cells highlighted based on the <b>HighlightRow</b> property (style's name is "Highlight").
    /// </summary>
    Highlight,
    /// <summary>
    /// The cell shown in a different format because it has focus (style's name is "Focus").
    /// </summary>
    Focus,
    /// <summary>
    /// The style used for cells being edited (style's name is "Editor").
    /// </summary>
    Editor,
    /// <summary>
    /// The style used for cells matching "Find" criteria, located with <b>AutoSearch</b> (style's name is "Search").
    /// </summary>
    Search,
    /// <summary>
    /// Frozen cells (style's name is "Frozen").
    /// </summary>
    Frozen,
    /// <summary>
    /// New row template cells (style's name is "NewRow").
    /// </summary>
    NewRow,
    /// <summary>
    /// Cells in the area of the grid without data (style's name is "EmptyArea").
    /// </summary>
    EmptyArea,

    /// <summary>
    /// Cells in a selected column header (style's name is "SelectedColumnHeader").
    /// </summary>
    SelectedColumnHeader,
    /// <summary>
    /// Cells in a selected row header (style's name is "SelectedRowHeader").
    /// </summary>
    SelectedRowHeader,
    /// <summary>
    /// Grand total row (style's name is "GrandTotal").
    /// </summary>
    GrandTotal,
    /// <summary>
    /// Subtotal nodes of outline level zero (style's name is "Subtotal0").
    /// </summary>
    Subtotal0,
    /// <summary>
    /// Subtotal nodes of outline level one (style's name is "Subtotal1").
    /// </summary>
    Subtotal1,
    /// <summary>
    /// Subtotal nodes of outline level two (style's name is "Subtotal2").
    /// </summary>
    Subtotal2,
    /// <summary>
    /// Subtotal nodes of outline level three (style's name is "Subtotal3").
    /// </summary>
    Subtotal3,
    /// <summary>
    /// Subtotal nodes of outline level four (style's name is "Subtotal4").
    /// </summary>
    Subtotal4,
    /// <summary>
    /// Subtotal nodes of outline level five (style's name is "Subtotal5").
    /// </summary>
    Subtotal5,
    /// <summary>
    /// Cells in the filter editor (style's name is "FilterEditor").
    /// </summary>
    FilterEditor,

    /// <summary>
    /// A custom style which the user can define for detail cells or fixed cells.
    /// </summary>
    FirstCustomStyle
  }

  /// <summary>
  /// Specifies the state of a checkbox cell.
  /// </summary>
  public enum CheckEnum {
    /// <summary>
    /// The cell has no checkbox. 
    /// </summary>
    None,
    /// <summary>
    /// The cell has a checked checkbox. 
    /// </summary>
    Checked,
    /// <summary>
    /// The cell has a unchecked checkbox. 
    /// </summary>
    Unchecked,
    /// <summary>
    /// The cell has a checkbox checked with gray. 
    /// </summary>
    Grayed,
    /// <summary>
    /// The cell has a three-state checkbox in the checked state. 
    /// </summary>
    TSChecked,
    /// <summary>
    /// The cell has a three-state checkbox in the unchecked state. 
    /// </summary>
    TSUnchecked,
    /// <summary>
    /// The cell has a three-state checkbox in the grayed state. 
    /// </summary>
    TSGrayed
  }
}
