/*
 * Turns a row filter into a column of matching row numbers (oids). Exec first runs the base
 * Filter, which writes one byte per row into a temporary column, and meanwhile counts the passing
 * rows in _cnt through the ApplyValues overrides. It then copies the position of every byte equal
 * to 1 into a long column and records that column in Meta for reuse. ApplyAnd intersects two such
 * sorted oid columns, and Parse rebuilds a filter from its text properties.
 */
namespace C1.DataEngine
{
    using System;
    using System.Text.RegularExpressions;
    using System.Linq;
    using System.Collections.Generic;

    class Filter2 : Filter
    {

        public Filter2(ColumnImpl column) : base(column) {Name = "FilterOids";}
        public Filter2() {Name = "FilterOids";}

        public ColumnImpl OidsColumn { get { return _oidsColumn; } }
        unsafe public override ColumnImpl Exec(Range range = null, ColumnImpl filterOids=null)
        {
            // deterine range limits
            _range = range ?? new Range(0, _column[0].Count - 1);
            // A result that Meta already holds is reused when it has a file or at least one row,
            // and the scan is skipped.
            ColumnImpl res = Meta.PrepareOperation(this);
            if (res != null)
            {
                if (!string.IsNullOrEmpty(res.Filename) || res.Count > 0)
                {
                    _oidsColumn = res;
                    return res;
                }
            }
            // The incoming filterOids argument is discarded, so the base filter runs over the
            // whole range.
            filterOids = null;
            // Name is "Filter" only while base.Exec runs, so that GetResultColumn and the base
            // operation use the plain filter behaviour. It goes back to "FilterOids" right after.
            Name = "Filter";
            ColumnImpl btv = base.Exec(range, filterOids);
            Name = "FilterOids";
            var resName = string.IsNullOrEmpty(_oidsColumnName) ? ColumnImpl.GenerateName(GetResultTable(), null) : _oidsColumnName;
            // The capacity of _cnt * 8 bytes relies on _cnt having been counted by the ApplyValues
            // overrides during base.Exec. This is why the base pass must come first.
            var result = ColumnImpl.Get(Meta, resName, typeof(long), null, _cnt * 8, null);
            result.BeginWrite();
            btv.BeginRead();
            var src = btv.PtrRead;
            var end = btv.PtrRead + btv.Count;
            var dst = (long*)result.PtrRead;
            // Each byte equal to 1 yields its absolute row number, which is its offset in the
            // range plus StartPosition. With StartPosition 100 and bytes 0,1,1, the oids are 101
            // and 102, in ascending order.
            for (var s = src; s < end && !_ct.IsCancellationRequested; ++s)
                if (*s == 1)
                    *dst++ = s - src + _range.StartPosition;
            // The row count is the number of bytes written divided by the 8 bytes of a long.
            result.Count = ((long)dst - (long)result.PtrRead) / 8;
            btv.EndRead();
            // After a cancellation the partial output is dropped by reporting zero rows.
            if (_ct.IsCancellationRequested)
                result.Count = 0;
            result.EndWrite();

            _oidsColumn = result;
            Meta.Add((IOperation)this);
            return result;
        }

        /// <summary>
        /// Intersects this filter's oids with another oid column by a single merge pass, which
        /// requires both columns to be sorted ascending. For [2,5,9] and [5,7,9] the result is
        /// [5,9].
        /// </summary>
        unsafe public ColumnImpl ApplyAnd(ColumnImpl oids)
        {
            ColumnImpl res = null;
            List<string> source = null;
            var colInfo1 = _oidsColumn.Info;
            var colInfo2 = oids.Info;
            if (colInfo1 != null && colInfo2 != null)
            {
                source = new List<string>(colInfo1.OperationColumns);
                source.AddRange(colInfo2.OperationColumns);
                // When both columns carry operation info, a result already recorded under the
                // combined source columns and joined properties is returned as is.
                res = Meta.Find("FilterOids", source.ToArray(), string.Format("{0}, {1}", colInfo1.OperationProperties, colInfo2.OperationProperties));
                if (res != null)
                    return res;
            }

            res = ColumnImpl.Get(Meta, ColumnImpl.GenerateName(GetResultTable(), null), _oidsColumn.DisplayType, null, _oidsColumn.Capacity, _oidsColumn.Source);
            res.BeginWrite();
            _oidsColumn.BeginRead();
            oids.BeginRead();
            var dst = (long*)res.PtrRead;
            var dat = (long*)_oidsColumn.PtrRead;
            var rowOids = (long*)oids.PtrRead;
            var end = (long*)(_oidsColumn.PtrRead + _oidsColumn.Count * 8);
            var endRowOids = (long*)(oids.PtrRead + oids.Count * 8);
            // Whichever side holds the smaller value advances, and equal values are copied once
            // with both sides advancing. The loop stops when either column is used up or the work
            // is cancelled.
            while (dat < end && rowOids < endRowOids && !_ct.IsCancellationRequested)
            {
                if (*dat == *rowOids)
                {
                    *dst++ = *dat;
                    ++dat;
                    ++rowOids;
                }
                else if (*dat > *rowOids)
                {
                    ++rowOids;
                }
                else
                {
                    ++dat;
                }
            }
            res.Count = ((long)dst - (long)res.PtrRead) / 8;
            oids.EndRead();
            _oidsColumn.EndRead();
            res.EndWrite();
            // The result is recorded under the same key used by the lookup above, and only when
            // both columns had operation info.
            if (source != null)
                Meta.Add(res, "FilterOids", source.ToArray(), string.Format("{0}, {1}",colInfo1.OperationProperties, colInfo2.OperationProperties), "");
            return res;
        }

        /// <summary>
        /// Reads at most buf.Length values starting at offset, clipped to what remains. With Count
        /// 10, offset 8 and a buffer of 4, two values are read.
        /// </summary>
        static void readBuf(ColumnImpl oids, long offset, long[] buf)
        {
            var readed = (int)Math.Min(buf.Length, oids.Count - offset);
            oids.ReadArray(offset, buf, readed);
        }
        public override string GetResultColumn()
        {
            // During the base pass Name is "Filter", so the base result column is reported.
            // Otherwise the oid column's full name is reported, or null before Exec has run.
            if (Name != "FilterOids")
                return base.GetResultColumn();
            if (_oidsColumn == null)
                return null;
            return _oidsColumn.FullName;
        }
        /////////////////////////////////////////////////////////////////////////////////////////////////////
        /// Converting text representation of the filter into the normal filter
        /////////////////////////////////////////////////////////////////////////////////
        static Regex regex = new Regex(@"(.*,\s)?(.*):\s(((None|Equals|NotEquals|GreaterThan|LessThan|GreaterThanOrEqualTo|" +
                                        @"LessThanOrEqualTo|Contains|DoesNotContain|BeginsWith|EndsWith|" +
                                        @"YearToDate|MonthToDate|QuarterToDate|WeekToDate)\s\{([^}]+)\})" +
                                        @"(\s(and|or)\s((None|Equals|NotEquals|GreaterThan|LessThan|GreaterThanOrEqualTo|" +
                                        @"LessThanOrEqualTo|Contains|DoesNotContain|BeginsWith|EndsWith|" +
                                        @"YearToDate|MonthToDate|QuarterToDate|WeekToDate)\s\{([^}]+)\}))?)?");
        /// <summary>
        /// Reads text of the form "[prefix, ]column: Operator {value}[ and|or Operator {value}]".
        /// For "T.Amount: GreaterThan {100} and LessThan {500}", the column is T.Amount, Condition1
        /// is GreaterThan with "100", AndConditions is true and Condition2 is LessThan with "500".
        /// Null or empty text gives null, and so does text the pattern does not match.
        /// </summary>
        static public Filter2 Parse(Metadata meta, string properties)
        {
            if (string.IsNullOrEmpty(properties))
                return null;

            Filter2 filter = null;
            var match = regex.Match(properties);
            // The pattern has 11 capture groups, so Groups.Count is 12 and d is 1. Column,
            // operator and value then come from groups 2, 5 and 6.
            int d = match.Groups.Count==11?0:1;
            if (match.Success && match.Groups.Count > 0 &&
                    match.Groups[1 + d].Success && match.Groups[4 + d].Success) 
            {
                var column = meta.FindByFullname(match.Groups[1 + d].Value);
                filter = new Filter2(column);
                if (match.Groups.Count > (5 + d) && match.Groups[4 + d].Success && match.Groups[5 + d].Success)
                {
                    // The operator text is converted to ConditionOperator by name, and the value
                    // is parsed against the column found above.
                    filter.Condition1.Operator = (ConditionOperator)Enum.Parse(typeof(ConditionOperator), match.Groups[4+d].Value);
                    filter.Condition1.Parameter = Utils.ParseValue(match.Groups[5 + d].Value, column);
                    if (match.Groups.Count > (6 + d) && match.Groups[7 + d].Success)
                    {
                        // The and/or word is compared case-insensitively. When it is absent,
                        // AndConditions keeps its prior value.
                        filter.AndConditions = string.Compare("and", match.Groups[7+d].Value, true) == 0;
                    }
                    // The second condition is set only when both its operator and its value were
                    // captured.
                    if (match.Groups.Count > (10 + d) && match.Groups[9 + d].Success && match.Groups[10 + d].Success)
                    {
                        filter.Condition2.Operator = (ConditionOperator)Enum.Parse(typeof(ConditionOperator), match.Groups[9 + d].Value);
                        filter.Condition2.Parameter = Utils.ParseValue(match.Groups[10 + d].Value, column);
                    }
                }
            }
            return filter;
        }

        /// <summary>
        /// After the base filter fills res, every byte equal to 1 adds to _cnt, which Exec uses to
        /// size the oid column. The overloads below do the same for the other element types.
        /// </summary>
        unsafe internal override void ApplyValues(long* values, byte* res, long count)
        {
            base.ApplyValues(values, res, count);
            for (int i = 0; i < count && !_ct.IsCancellationRequested; ++i)
                if (res[i] == 1) _cnt++;
        }
        unsafe internal override void ApplyValues(int* values, byte* res, long count)
        { base.ApplyValues(values, res, count); for (int i = 0; i < count && !_ct.IsCancellationRequested; ++i) if (res[i] == 1) _cnt++; }
        unsafe internal override void ApplyValues(short* values, byte* res, long count)
        { base.ApplyValues(values, res, count); for (int i = 0; i < count && !_ct.IsCancellationRequested; ++i) if (res[i] == 1) _cnt++; }
        unsafe internal override void ApplyValues(sbyte* values, byte* res, long count)
        { base.ApplyValues(values, res, count);  for (int i = 0; i < count && !_ct.IsCancellationRequested; ++i) if (res[i] == 1) _cnt++; }
        unsafe internal override void ApplyValues(byte* values, byte* res, long count)
        { base.ApplyValues(values, res, count);  for (int i = 0; i < count && !_ct.IsCancellationRequested; ++i) if (res[i] == 1) _cnt++; }
        unsafe internal override void ApplyValues(char* values, byte* res, long count)
        { base.ApplyValues(values, res, count); for (int i = 0; i < count && !_ct.IsCancellationRequested; ++i) if (res[i] == 1) _cnt++; }
        unsafe internal override void ApplyValues(double* values, byte* res, long count)
        { base.ApplyValues(values, res, count); for (int i = 0; i < count && !_ct.IsCancellationRequested; ++i) if (res[i] == 1) _cnt++; }
        unsafe internal override void ApplyValues(float* values, byte* res, long count)
        { base.ApplyValues(values, res, count); for (int i = 0; i < count && !_ct.IsCancellationRequested; ++i) if (res[i] == 1) _cnt++; }
        unsafe internal override void ApplyValues(decimal* values, byte* res, long count)
        { base.ApplyValues(values, res, count); for (int i = 0; i < count && !_ct.IsCancellationRequested; ++i) if (res[i] == 1) _cnt++; }
    }
}
