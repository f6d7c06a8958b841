namespace C1.Web.Wijmo.ExportService.Grid.Models
{
  /// <summary>
  /// Represents a column info.
  /// </summary>
  public class ColInfo
  {
    /// <summary>
    /// Gets or sets the format string.
    /// </summary>
    /// <value>
    /// The format string.
    /// </value>
    public string FormatString { get; set; }

    /// <summary>
    /// Gets or sets the data type.
    /// </summary>
    /// <value>
    /// The data type.
    /// </value>
    public DataType DataType { get; set; }

    /// <summary>
    /// Gets or sets the type.
    /// </summary>
    /// <value>
    /// The type.
    /// </value>
    public ColType Type { get; set; }

    /// <summary>
    /// Gets or sets the data type qualifier.
    /// </summary>
    /// <value>
    /// The data type qualifier.
    /// </value>
    public string DataTypeQualifier { get; set; }

    /// <summary>
    /// Clones this specified ColInfo instance.
    /// </summary>
    /// <param name="that">An instance of <see cref="ColInfo"/></param>
    /// <returns></returns>
    public static ColInfo Clone(ColInfo that)
    {
      // Returns null for null. Otherwise it copies all four properties by assignment, so Clone
      // must be extended whenever a property is added.
      if (that != null)
      {
        return new ColInfo() { DataTypeQualifier = that.DataTypeQualifier, DataType = that.DataType, FormatString = that.FormatString, Type = that.Type };
      }
      return null;
    }
  }
}
