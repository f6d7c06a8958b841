/*
 * Turns a column filter into a list of matching row positions (oids) instead of a per-row
 * pass/fail mask. Exec reuses an oids column from Meta when one is available; otherwise it runs
 * the base filter, whose Op overrides count passing rows into _cnt. It then sizes an Int64 column
 * from that count and copies out the position of each mask byte equal to 1. ApplyAnd intersects
 * two such ascending position lists, and Parse rebuilds a filter from its property string. Exec
 * must run before ApplyAnd, OidsColumn or GetResultColumn return anything, since they read
 * _oidsColumn.
 */
using SmartAssembly.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace C1.DataEngine
{
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal class Filter2 : Filter
  {
    /// <summary>
    /// Number of rows that passed, summed by the Op overrides during base.Exec and used to size the
    /// oids column.
    /// </summary>
    long _cnt;
    ColumnImpl _oidsColumn;
    /// <summary>
    /// When empty, Exec generates a column name from the result table instead.
    /// </summary>
    string _oidsColumnName;
    /// <summary>
    /// Captures the column name, a first operator with its {value}, and an optional and/or with a
    /// second operator and value, e.g. "T.Price: GreaterThan {10} and LessThan {20}".
    /// </summary>
    private static Regex regex = new Regex(
@"(.*,\s)?(.*):\s(((None|Equals|NotEquals|GreaterThan|LessThan|GreaterThanOrEqualTo|LessThanOrEqualTo|Contains|DoesNotContain|BeginsWith|EndsWith|YearToDate|MonthToDate|QuarterToDate|WeekToDate)\s\{([^}]+)\})(\s(and|or)\s((None|Equals|NotEquals|GreaterThan|LessThan|GreaterThanOrEqualTo|LessThanOrEqualTo|Contains|DoesNotContain|BeginsWith|EndsWith|YearToDate|MonthToDate|QuarterToDate|WeekToDate)\s\{([^}]+)\}))?)?");
    public Filter2(ColumnImpl column) : base(column)
    {
      _cnt = 0;
      _oidsColumn = null;
      _oidsColumnName = null;
      _name = "FilterOids";
    }
    public Filter2() : base()
    {
      _cnt = 0;
      _oidsColumn = null;
      _oidsColumnName = null;
      _name = "FilterOids";
    }
    public ColumnImpl OidsColumn
    {
      get { return _oidsColumn; }
    }
    public override ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
    {
      // Without a range the whole first column is filtered, rows 0 to Count-1.
      _range = range ?? new Range(0, _columns[0].Count - 1);
      ColumnImpl oidsColumn = Meta.PrepareOperation(this);
      // A prepared column counts as usable only if it is backed by a file or already holds rows;
      // an empty one is rebuilt below.
      if (oidsColumn != null && (!string.IsNullOrEmpty(oidsColumn.Filename) || oidsColumn.Count > 0))
      {
        _oidsColumn = oidsColumn;
        return oidsColumn;
      }

      filterOids = null; ;
      // _name is "Filter" only while base.Exec runs and is restored right after, so
      // GetResultColumn reports the oids column once Exec has finished.
      _name = "Filter";
      var col = base.Exec(range, filterOids);
      _name = "FilterOids";

      var oidsName = string.IsNullOrEmpty(_oidsColumnName) ? ColumnImpl.GenerateName(GetResultTable()) : _oidsColumnName;
      // Capacity is _cnt * 8 bytes, one Int64 per passing row.
      oidsColumn = ColumnImpl.Get(Meta, oidsName, typeof(Int64), null, _cnt * 8);
      oidsColumn.BeginWrite();
      col.BeginRead();
      unsafe
      {
        byte* pr1 = col.PtrRead;
        // The mask holds one byte per row, so the byte count equals the row count.
        byte* pr1end = col.PtrRead + col.Count;
        long* pw1 = (long*)oidsColumn.PtrRead;
        long s = _range.StartPosition;
        for (byte* bp = pr1; bp < pr1end && !_cancelled; bp++)
        {
          if (*bp == 1)
            *pw1++ = (bp - pr1) + s;
        }
        oidsColumn.Count = (pw1 - (long*)oidsColumn.PtrRead);
      }
      col.EndRead();
      if (_cancelled)
        oidsColumn.Count = 0;
      oidsColumn.EndWrite();
      _oidsColumn = oidsColumn;
      Meta.Add(this);
      return oidsColumn;
    }
    /// <summary>
    /// Intersects this filter's oids with another ascending oids column by a merge walk, e.g. 2,5,9
    /// and 5,7,9 give 5,9. Results are looked up in Meta and stored there only when both columns
    /// carry operation info.
    /// </summary>
    public unsafe ColumnImpl ApplyAnd(ColumnImpl oids)
    {
      ColumnImpl rc = null;
      var parms = _oidsColumn.Info;
      var parms2 = oids.Info;
      List<string> cols = null;
      if (parms != null && parms2 != null)
      {
        cols = new List<string>(parms.OperationColumns);
        cols.AddRange(parms2.OperationColumns);
        // The lookup key joins both operand column lists and both property strings with ", ".
        rc = Meta.Find("FilterOids", cols.ToArray(), string.Format("{0}, {1}", parms.OperationProperties, parms2.OperationProperties));
        if (rc != null)
          return rc;

      }

      // The first column's capacity is enough, since an intersection is never longer than either
      // input.
      rc = ColumnImpl.Get(Meta, ColumnImpl.GenerateName(GetResultTable()), _oidsColumn.DisplayType, null, _oidsColumn.Capacity, _oidsColumn.Source);
      rc.BeginWrite();
      _oidsColumn.BeginRead();
      oids.BeginRead();
      long* pw = (long*)rc.PtrRead;
      long* r1 = (long*)_oidsColumn.PtrRead;
      long* r2 = (long*)oids.PtrRead;
      long* r1end = (long*)_oidsColumn.PtrRead + _oidsColumn.Count;
      long* r2end = (long*)oids.PtrRead + oids.Count;
      while (r1 < r1end && r2 < r2end && !_cancelled)
      {
        if (*r1 == *r2)
        {
          *pw++ = *r1;
          r1++; r2++;
        }
        else if (*r1 > *r2)
          r2++;
        else
          r1++;
      }
      rc.Count = (pw - (long*)rc.PtrRead);
      oids.EndRead();
      _oidsColumn.EndRead();
      rc.EndWrite();
      // A cancelled intersection is returned but not added to Meta.
      if (cols != null && !_cancelled)
        Meta.Add(rc, "FilterOids", cols.ToArray(), string.Format("{0}, {1}", parms.OperationProperties, parms2.OperationProperties), "");
      return rc;
    }
    private static void readBuf(ColumnImpl oids, long offset, long[] buf)
    {
      // Reads at most buf.Length values, fewer near the end of the column.
      int n = (int)Math.Min((long)buf.Length, oids.Count - offset);
      oids.ReadArray(offset, buf, n);
    }
    public override string GetResultColumn()
    {
      // Returns null if Exec has not yet produced an oids column.
      return _name == "FilterOids" ? _oidsColumn == null ? null : _oidsColumn.FullName : base.GetResultColumn();
    }
    public static Filter2 Parse(Metadata meta, string properties)
    {
      if (string.IsNullOrEmpty(properties))
        return null;
      Filter2 f = null;
      Match m = regex.Match(properties);
      // This pattern has 12 groups including group 0, so operStart is 1 and groups 2, 5, 6, 8, 10
      // and 11 give the column, first operator, first value, and/or, second operator and second
      // value.
      int operStart = (m.Groups.Count == 11) ? 0 : 1;
      if (m.Success && m.Groups.Count > 0 && m.Groups[1 + operStart].Success && m.Groups[4 + operStart].Success)
      {
        var c1 = meta.FindByFullname(m.Groups[1 + operStart].Value);
        f = new Filter2(c1);
        if (m.Groups.Count > 5 + operStart && m.Groups[4 + operStart].Success && m.Groups[5 + operStart].Success)
        {
          f.Condition1.Operator = (ConditionOperator)Enum.Parse(typeof(ConditionOperator), m.Groups[4 + operStart].Value);
          // Values are parsed against the column c1 found by name.
          f.Condition1.Parameter = Utils.ParseValue(m.Groups[5 + operStart].Value, c1);
          if (m.Groups.Count > 6 + operStart && m.Groups[7 + operStart].Success)
            f.AndConditions = string.Compare("and", m.Groups[7 + operStart].Value, true) == 0;
          if (m.Groups.Count > 10 + operStart && m.Groups[9 + operStart].Success && m.Groups[10 + operStart].Success)
          {
            f.Condition2.Operator = (ConditionOperator)Enum.Parse(typeof(ConditionOperator), m.Groups[9 + operStart].Value);
            f.Condition2.Parameter = Utils.ParseValue(m.Groups[10 + operStart].Value, c1);
          }
        }
      }
      return f;
    }
    /// <summary>
    /// Each overload lets the base fill the pass mask for one batch, then adds that batch's passing
    /// rows to _cnt.
    /// </summary>
    internal override unsafe void Op(long* values, byte* res, Int64 count)
    {
      base.Op(values, res, count);
      for (int i = 0; i < count && !_cancelled; i++)
        if (res[i] == 1)
          _cnt++;
    }
    internal override unsafe void Op(int* values, byte* res, Int64 count)
    {
      base.Op(values, res, count);
      for (int i = 0; i < count && !_cancelled; i++)
        if (res[i] == 1)
          _cnt++;
    }
    internal override unsafe void Op(short* values, byte* res, Int64 count)
    {
      base.Op(values, res, count);
      for (int i = 0; i < count && !_cancelled; i++)
        if (res[i] == 1)
          _cnt++;
    }
    internal override unsafe void Op(sbyte* values, byte* res, Int64 count)
    {
      base.Op(values, res, count);
      for (int i = 0; i < count && !_cancelled; i++)
        if (res[i] == 1)
          _cnt++;
    }
    internal override unsafe void Op(byte* values, byte* res, Int64 count)
    {
      base.Op(values, res, count);
      for (int i = 0; i < count && !_cancelled; i++)
        if (res[i] == 1)
          _cnt++;
    }
    internal override unsafe void Op(char* values, byte* res, Int64 count)
    {
      base.Op(values, res, count);
      for (int i = 0; i < count && !_cancelled; i++)
        if (res[i] == 1)
          _cnt++;
    }
    internal override unsafe void Op(double* values, byte* res, Int64 count)
    {
      base.Op(values, res, count);
      for (int i = 0; i < count && !_cancelled; i++)
        if (res[i] == 1)
          _cnt++;
    }
    internal override unsafe void Op(float* values, byte* res, Int64 count)
    {
      base.Op(values, res, count);
      for (int i = 0; i < count && !_cancelled; i++)
        if (res[i] == 1)
          _cnt++;
    }
    /// <summary>
    /// Counting stops when cancelled; Exec's scan also stops and sets the result Count to 0.
    /// </summary>
    internal override unsafe void Op(decimal* values, byte* res, Int64 count)
    {
      base.Op(values, res, count);
      for (int i = 0; i < count && !_cancelled; i++)
        if (res[i] == 1)
          _cnt++;
    }
  }
}
