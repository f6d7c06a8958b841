using System;
using System.Text.RegularExpressions;
using static C1.DataEngine.Metadata;


namespace C1.DataEngine
{
  internal partial class DateTimeOperation : BinaryOperation
  {
#if REPEATED_MEMBER
    public DateTimeOperation(ColumnImpl column1, ColumnImpl column2, Parts part, string resultColumn)
      : base(column1, column2, resultColumn)
    {
      _part = part;
    }
#endif

#if REPEATED_MEMBER
    public DateTimeOperation(Parts part)
    {
      _part = part;
    }
#endif

    /// <summary>
    /// Results are shown as dates whatever their stored type.
    /// </summary>
#if REPEATED_MEMBER
    public override Type GetResultDisplayType()
    {
      return typeof(DateTime);
    }
#endif

#if REPEATED_MEMBER
    public override string GetProperties()
    {
      string s = base.GetProperties();
      return string.Format("{0}partParam: {1}", string.IsNullOrEmpty(s) ? "" : s + ", ", _part);
    }
#endif

#if REPEATED_MEMBER
    public static IOperation Deserialize(ColumnInfo info)
    {
      var types = new[] { typeof(ColumnImpl), typeof(ColumnImpl), typeof(Parts), typeof(string) };
      // The saved part is read from the properties; one saved without it is taken as Day.
      Match m = Regex.Match(info.OperationProperties ?? "", @"(.*,\s)?partParam:\s(Year|Month|Day|Hour|Minute|Second|Millisecond)$");
      var args = new object[] { info.Meta.FindByFullname(info.OperationColumns[0]), info.Meta.FindByFullname(info.OperationColumns[1]), m.Success ? (Parts)Enum.Parse(typeof(Parts), m.Groups[2].Value) : Parts.Day, info.FullName };
      return Utils.GetOperation(info, types, args);
    }
#endif

    /// <summary>
    /// Ticks per part, where one tick is 100 ns: a day is 10000000*60*60*24 = 864000000000, and
    /// 10000 ticks is one millisecond. The first two entries are zero.
    /// </summary>
    internal static long[] TicksPerPart = new[]
      {
        0L,
        0,
        10000000L*60*60*24,
        10000000L*60*60,
        10000000L*60,
        10000000L,
        10000
      };
  }
}
