using System;

namespace C1.Win.BrateTra {
  /// <summary>
  /// Defines control behavior when joining cells.
  /// </summary>
  public enum AllowMergingEnum {
    /// <summary>
    /// Doesn't allow merging cells.
    /// </summary>
    None,
    /// <summary>
    /// Allows adjacent cells to be merged freely.
    /// </summary>
    Free,
    /// <summary>
    /// Allows cells to be merged only vertically, not horizontally.
    /// </summary>
    RestrictRows,
    /// <summary>
    /// Allows cells to be merged only horizontally, not vertically.
    /// </summary>
    RestrictCols,
    /// <summary>
    /// Allows cells to be merged only within the fixed area, but not with non-fixed cells.
    /// </summary>
    RestrictAll,
    /// <summary>
    /// Merges fixed cells only.
    /// </summary>
    FixedOnly,
    /// <summary>
    /// Merges cells with identical contents and allows the contents to spill over adjacent empty cells regardless
    /// of whether these cells are bordered.
    /// </summary>
    Spill,
    /// <summary>
    /// Merges detail cells within the same node.
    /// </summary>
    Nodes,
    /// <summary>
    /// Merging is determined by custom code.
    /// </summary>
    Custom,
    /// <summary>
    /// Default merging behavior.
    /// </summary>
    Default
  }

  /// <summary>
  /// Defines control behavior when sorting the rows based on the values in columns.
  /// </summary>
  public enum AllowSortingEnum {
    /// <summary>
    /// Users cannot sort columns.
    /// </summary>
    None,
    /// <summary>
    /// Users can sort the grid by a single column.
    /// </summary>
    SingleColumn,
    /// <summary>
    /// Users can sort the grid by multiple columns.
    /// </summary>
    MultiColumn
  }

  /// <summary>
  /// Defines control behavior when the user starts typing to search inside the grid.
  /// </summary>
  public enum AutoSearchEnum {
    /// <summary>
    /// Don't allow search as you type.
    /// </summary>
    None,
    /// <summary>
    /// Search from the topmost row.
    /// </summary>
    FromTop,
    /// <summary>
    /// Search from the current cell to the bottom of the grid.
    /// </summary>
    FromCursor
  }

  /// <summary>
  /// Defines auto-resize options.
  /// </summary>
  [Flags()]
  public enum AutoSizeFlags {
    /// <summary>
    /// No auto-resize options are used.
    /// </summary>
    None = 0,
    /// <summary>
    /// Uses the same size for all cells when resizing columns or rows. The grid can shrink the widest or tallest rows
    /// or columns to make them the same as other columns or rows.
    /// </summary>
    SameSize = 0x01,
    /// <summary>
    /// Ignore hidden rows or columns.
    /// </summary>
    IgnoreHidden = 0x02,
    /// <summary>
    /// Ignore merged cells when automatically resizing rows or columns.
    /// </summary>
    IgnoreMerged = 0x04

  }
}
