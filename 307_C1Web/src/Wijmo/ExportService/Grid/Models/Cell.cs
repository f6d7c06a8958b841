using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace C1.Web.Wijmo.ExportService.Grid.Models
{
  /// <summary>
  /// Represents a cell.
  /// </summary>
  public class Cell
  {
    /// <summary>
    /// Initializes a new instance of <see cref="Cell"/>.
    /// </summary>
    public Cell()
    {
      // -1 marks an index that has not been assigned yet; spans default to a single cell.
      ColIndex = -1;
      RowIndex = -1;
      DataRowIndex = -1;
      ColSpan = 1;
      RowSpan = 1;
    }

    /// <summary>
    /// Gets or sets the style of this cell.
    /// </summary>
    public Style Style { get; set; }

    /// <summary>
    /// Gets or sets the col span.
    /// </summary>
    /// <value>
    /// The col span.
    /// </value>
    public int ColSpan { get; set; }

    /// <summary>
    /// Gets or sets the row span.
    /// </summary>
    /// <value>
    /// The row span.
    /// </value>
    public int RowSpan { get; set; }

    /// <summary>
    /// Gets or sets the text of this cell.
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    /// Gets or sets the value of this cell.
    /// </summary>
    public object Value { get; set; }

    /// <summary>
    /// Gets or sets the column index of this cell.
    /// </summary>
    public int ColIndex { get; set; }

    /// <summary>
    /// Gets or sets the column information.
    /// </summary>
    /// <value>
    /// The column information.
    /// </value>
    [JsonIgnore]
    internal ColInfo ColInfo { get; set; }

    #region internal            

    /// <summary>
    /// Gets or sets the width of cell.
    /// </summary>
    [JsonIgnore]
    internal float Width { get; set; }

    /// <summary>
    /// Layout values filled in during export and excluded from JSON.
    /// </summary>
    [JsonIgnore]
    internal float Height { get; set; }

    [JsonIgnore]
    internal int DataRowIndex { get; set; }

    [JsonIgnore]
    internal int RowIndex { get; set; }

    [JsonIgnore]
    internal float Offset { get; set; }

    /// <summary>
    /// Returns null for null. Style and ColInfo are copied through their own Clone methods, and
    /// Value is assigned rather than cloned. DataRowIndex and Height are not copied, so the clone
    /// has DataRowIndex -1 and Height 0.
    /// </summary>
    internal static Cell Clone(Cell that)
    {
      if (that != null)
      {
        return new Cell() { Style = Style.Clone(that.Style), ColIndex = that.ColIndex, ColSpan = that.ColSpan, RowIndex = that.RowIndex, RowSpan = that.RowSpan, ColInfo = ColInfo.Clone(that.ColInfo), Text = that.Text, Value = that.Value, Width = that.Width, Offset = that.Offset };
      }
      return null;
    }
    #endregion
  }
}
