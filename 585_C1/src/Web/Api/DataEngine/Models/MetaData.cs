/*
 * Describes a data source's fields and row count, built from either a raw-data or a cube metadata
 * dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.Web.Api.DataEngine.Models
{
  public class MetaData
  {
    /// <summary>
    /// -1 means the row count is unknown. Cube metadata never sets it, so it stays -1 there.
    /// </summary>
    private long _rowCount = -1;

    [DefaultValue(-1)]
    public long RowCount
    {
      get { return this._rowCount; }
      set { this._rowCount = value; }
    }

    public IList<Field> Fields { get; set; }

    /// <summary>
    /// Needs a "fields" list and a "rowCount" entry boxed as long. A missing key throws
    /// KeyNotFoundException, and a count boxed as another numeric type throws InvalidCastException.
    /// </summary>
    internal static MetaData ConvertFromRDMeta(Dictionary<string, object> metaData)
    {
      return new MetaData()
      {
        Fields = (metaData["fields"] as IList)
          .OfType<object>()
          .Select((oField) =>
          {
            return Field.ConvertFromRDField(oField);
          })
          .ToList(),
        RowCount = (long)metaData["rowCount"]
      };
    }

    internal static MetaData ConvertFromCubeMeta(Dictionary<string, object> metaData)
    {
      var fields = new List<Field>();
      foreach (var field in metaData["fields"] as IList)
      {
        fields.Add(Field.ConvertFromCubeField(field));
      }

      return new MetaData()
      {
        Fields = fields
      };
    }
  }
}
