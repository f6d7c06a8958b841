using System;

namespace C1.Win.BrateTra {
  /// <summary>
  /// Defines aggregate flags.
  /// </summary>
  [Flags()]
  public enum AggregateFlags {
    /// <summary>
    /// No flags are used.
    /// </summary>
    None = 0,
    /// <summary>
    /// Keep the new cells outside of the group node.
    /// </summary>
    ExcludeNodes = 0x01,
    /// <summary>
    /// Aggregate <b>DateTime</b> values in the new cells.
    /// </summary>
    AggregateDates = 0x02,
    /// <summary>
    /// Aggregate <b>Boolean</b> values in the new cells.
    /// </summary>
    AggregateBooleans = 0x04,
    /// <summary>
    /// Exclude hidden rows or columns from the aggregation.
    /// </summary>
    ExcludeHiddenCells = 0x08,
    /// <summary>
    /// Exclude hidden rows from the aggregation.
    /// </summary>
    ExcludeHiddenRows = 0x10,
    /// <summary>
    /// Exclude the cells of collapsed nodes from the aggregation.
    /// </summary>
    ExcludeCollapsedCells = 0x20
  }
  /// <summary>
  /// Defines control behavior when an entire row or column, or a contiguous block of cells, can be dragged with the mouse.
  /// </summary>
  public enum AllowDraggingEnum {
    /// <summary>
    /// Users cannot drag cells or cell blocks.
    /// </summary>
    None,
    /// <summary>
    /// Users can drag columns.
    /// </summary>
    Columns,
    /// <summary>
    /// Users can drag rows.
    /// </summary>
    Rows,
    /// <summary>
    /// Users can drag rows and columns.
    /// </summary>
    Both
  }
  /// <summary>
  /// Defines the filtering options the users will see.
  /// </summary>
  public enum AllowFiltering {
    /// <summary>
    /// Use the grid's <b>AllowFiltering</b> property to determine whether or not to show the filter editor.
    /// </summary>
    Default,
    /// <summary>
    /// Show only the "by value" editor.
    /// </summary>
    ByValue,
    /// <summary>
    /// Show the "by condition" and value editors.
    /// </summary>
    ByCondition,
    /// <summary>
    /// Show a custom editor.
    /// </summary>
    Custom,
    /// <summary>
    /// Don't show the filtering editor.
    /// </summary>
    None
  }
}
