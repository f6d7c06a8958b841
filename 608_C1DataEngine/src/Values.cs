using System;
using System.Linq;

namespace C1.DataEngine
{
  /// <summary>
  /// Represents values with nulls indexable by OIDs.
  /// </summary>
  /// <remarks>
  /// When used with null OIDs array, all values are treated as non-null and Count is equal to column.Count.
  /// </remarks>
  public partial class Values
  {
    /// <summary>
    /// Get column name.
    /// </summary>
    public string Name { get; private set; }
    /// <summary>
    /// Is nulls supported
    /// </summary>
    public bool AllowNull { get; private set; }
    /// <summary>
    /// Null value.
    /// </summary>
    public object NullValue { get; private set; }
    /// <summary>
    /// Get value type.
    /// </summary>
    public Type Type { get; private set; }
    /// <summary>
    /// Pointer to read values.
    /// </summary>
    public unsafe byte* Pointer { get; private set; }
    /// <summary>
    /// Number of values in column.
    /// </summary>
    public long Count { get; private set; }

    /// <summary>
    /// Wraps the column's read pointer directly, so the values stay valid only while the column's
    /// memory stays mapped and open.
    /// </summary>
    internal unsafe Values(ColumnImpl col)
      : this(col.Name, col.AllowNull, col.NullValue, col.Type, col.PtrRead, col.Count) { }

    /// <summary>
    /// Only stores what it is given; count is the number of values and sets no bound on the
    /// pointer.
    /// </summary>
    internal unsafe Values(string name, bool allowNull, object nullValue, Type type, byte* ptr, long count)
    {
      Name = name;
      AllowNull = allowNull;
      NullValue = nullValue;
      Type = type;
      Pointer = ptr;
      Count = count;
    }
  }
}
