namespace C1.DataEngine
{
  using System;
#if UWP
#else
#endif
  using System.Text.RegularExpressions;

  internal partial class DateTimePart
    : ColumnOperation2
  {
    static readonly Regex regex = new Regex(@"(.*,\s)?partParam:\s(Year|Month|Day|DayOfYear|DayOfWeek|Hour|Minute|Second|Millisecond)$");

    /// <summary>
    /// The DateTimepart Constructor
    /// </summary>
    /// <param name="column">original column</param>
    /// <param name="resultColumn">result column name</param>
    /// <param name="part">DateTimeParts</param>
    public DateTimePart(ColumnImpl column, string resultColumn, DateTimeParts part)
      : base(column, resultColumn)
    {
      this.Name = "DateTimePart";
      this._part = part;
    }

    /// <summary>
    /// Constructor for deserialize
    /// </summary>
    /// <param name="part"></param>
    public DateTimePart(DateTimeParts part)
    {
      this.Name = "DateTimePart";
      this._part = part;
    }

    /// <summary>
    /// Gets the Result DisplayType
    /// </summary>
    /// <returns>Operation result type</returns>
    public override Type GetResultDisplayType()
    {
      return typeof(long);
    }

    /// <summary>
    /// Gets Property string of this operation.
    /// </summary>
    /// <returns></returns>
    public override string GetProperties()
    {
      string prNew = base.GetProperties();
      if (!string.IsNullOrEmpty(prNew))
      {
        prNew += ", ";
      }
      else
      {
        prNew = "";
      }

      return string.Format("{0}partParam: {1}", prNew, this._part);
    }

    public static IOperation Deserialize(C1.DataEngine.Metadata.ColumnInfo info)
    {
      Match match = regex.Match(info.OperationProperties);
      DateTimePart result = null;
      if (match.Success && match.Groups.Count == 3 && match.Groups[2].Success)
      {
        DateTimeParts part = (DateTimeParts)Enum.Parse(typeof(DateTimeParts), match.Groups[2].Value);
        result = new DateTimePart(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, part);
      }

      return result;
    }
  }
}
