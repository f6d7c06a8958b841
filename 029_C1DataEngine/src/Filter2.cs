/*
 * Runs a column filter and turns its per-row byte mask into a column of matching row positions
 * stored as longs. Results are looked up in and registered with the column metadata, so a repeated
 * filter can be returned from cache. ApplyAnd intersects two such position lists, and Parse
 * rebuilds a filter from its stored properties text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Metadata;

namespace C1.DataEngine
{
	internal class Filter2 : Filter
	{
		/// <summary>
		/// Matches an optional prefix ending in a comma and space, then "name: Operator {value}",
		/// optionally followed by " and " or " or " and a second "Operator {value}".
		/// </summary>
		static Regex regex = new Regex(@"(.*,\s)?(.*):\s(((None|Equals|NotEquals|GreaterThan|LessThan|GreaterThanOrEqualTo|LessThanOrEqualTo|Contains|DoesNotContain|BeginsWith|EndsWith)\s\{([^}]+)\})(\s(and|or)\s((None|Equals|NotEquals|GreaterThan|LessThan|GreaterThanOrEqualTo|LessThanOrEqualTo|Contains|DoesNotContain|BeginsWith|EndsWith)\s\{([^}]+)\}))?)?");

		public Filter2(ColumnImpl column)
			: base(column)
		{
			_name = "FilterOids";
		}

		public Filter2()
		{
			_name = "FilterOids";
		}

		public ColumnImpl OidsColumn
		{
			get { return _oidsColumn; }
		}

		public override unsafe ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
		{
			// Without a range the whole first column is covered, from 0 to Count - 1.
			_range = range != null ? range : new Range(0, _columns[0].Count - 1);

			// A cached oid column for the same operation is returned as is, skipping the scan.
			ColumnImpl oidsColumn = Meta.PrepareOperation(this);
			if (oidsColumn != null)
			{
				_oidsColumn = oidsColumn;
				return oidsColumn;
			}

			filterOids = null;
			// The name is switched to "Filter" only while the base filter runs, so GetResultColumn
			// and the base logic see a plain filter and return the byte mask column.
			_name = "Filter";
			ColumnImpl res = base.Exec(range, filterOids);
			_name = "FilterOids";

			string resultName = !string.IsNullOrEmpty(_oidsColumnName) ? _oidsColumnName : ColumnImpl.GenerateName(GetResultTable());

			// Capacity comes from _cnt, which the Op overrides raise for every mask byte equal to
			// 1.
			ColumnImpl oidsColumn2 = ColumnImpl.Get(Meta, resultName, typeof(long), null, _cnt * sizeof(long), null);

			oidsColumn2.BeginWrite();
			res.BeginRead();

			byte* ptr = res.PtrRead;
			byte* endptr = res.PtrRead + res.Count;

			long* ress = (long*)oidsColumn2.PtrRead;
			// Each set byte becomes its row position: with range start 10 and mask 0,1,1,0 the
			// column receives 11 and 12, in ascending order.
			for (byte* p = ptr; p < endptr; p++)
			{
				if (*p == 1)
					*ress++ = ((long)p - (long)ptr) + _range.StartPosition;
			}
			// The count is the number of longs written, taken from how far the write pointer
			// advanced.
			oidsColumn2.Count = (((long)ress) - ((long)oidsColumn2.PtrRead)) / sizeof(long);

			res.EndRead();
			oidsColumn2.EndWrite();

			_oidsColumn = oidsColumn2;

			Meta.Add((IOperation)this);

			return oidsColumn2;
		}

		public unsafe ColumnImpl ApplyAnd(ColumnImpl oids)
		{
			ColumnImpl oidsColumn3 = null;

			List<string> dependencies = null;
			Metadata.ColumnInfo info1 = _oidsColumn.Info;
			Metadata.ColumnInfo info2 = oids.Info;
			if (info1 != null && info2 != null)
			{
				dependencies = new List<string>(info1.OperationColumns);
				dependencies.AddRange(info2.OperationColumns);
				// The cache key joins both inputs' dependency columns and properties, matching the
				// key used by Meta.Add below.
				oidsColumn3 = Meta.Find("FilterOids", dependencies.ToArray(), string.Format("{0}, {1}", info1.OperationProperties, info2.OperationProperties));
				if (oidsColumn3 != null)
					return oidsColumn3;
			}

			oidsColumn3 = ColumnImpl.Get(Meta, ColumnImpl.GenerateName(GetResultTable()), _oidsColumn.DisplayType, null, _oidsColumn.Capacity, _oidsColumn.Source);
			oidsColumn3.BeginWrite();
			_oidsColumn.BeginRead();
			oids.BeginRead();

			long* intPtr1 = (long*)oidsColumn3.PtrRead;
			long* intPtr2 = (long*)_oidsColumn.PtrRead;
			long* intPtr3 = (long*)oids.PtrRead;
			long* lp1 = (long*)((long)_oidsColumn.PtrRead + _oidsColumn.Count * 8);
			long* lp2 = (long*)((long)oids.PtrRead + oids.Count * 8);
			// Merge walk over two ascending position lists, advancing whichever side holds the
			// smaller value and keeping values present in both; for 2,5,7 and 5,6,7 the result is
			// 5,7.
			while (intPtr2 < lp1 && intPtr3 < lp2)
			{
				if (*intPtr2 == *intPtr3)
				{
					*intPtr1++ = *intPtr2;
					intPtr2++;
					intPtr3++;
					continue;
				}
				if (*intPtr2 > *intPtr3)
					intPtr3++;
				else
					intPtr2++;
			}
			oidsColumn3.Count = (((long)intPtr1) - ((long)oidsColumn3.PtrRead)) / 8;

			oids.EndRead();
			_oidsColumn.EndRead();
			oidsColumn3.EndWrite();

			// The result is registered for reuse only when both inputs carried metadata.
			if (dependencies != null)
			{
				Meta.Add(oidsColumn3, "FilterOids", dependencies.ToArray(), string.Format("{0}, {1}", info1.OperationProperties, info2.OperationProperties), "");
			}

			return oidsColumn3;
		}

		static unsafe void readBuf(ColumnImpl oids, long offset, long[] buf)
		{
			// Reads at most the values remaining after offset, so the final chunk may leave part
			// of buf unfilled.
			int m = (int)Math.Min(buf.Length, oids.Count - offset);
			oids.ReadArray(offset, buf, m);
		}

		public override string GetResultColumn()
		{
			// During the base filter run the name is "Filter", so the base result column is
			// reported instead.
			if (_name != "FilterOids")
				return base.GetResultColumn();

			if (_oidsColumn == null)
				return null;
			return _oidsColumn.FullName;
		}

		public static Filter2 Parse(Metadata.Metadata meta, string properties)
		{
			if (string.IsNullOrEmpty(properties))
				return null;

			Filter2 res = null;
			Match match = regex.Match(properties);
			// This pattern has eleven capture groups plus group 0, so iGroup is 1: group 2 is the
			// column name, 5 and 6 the first operator and value, 8 the and/or word, 10 and 11 the
			// second condition.
			bool hasGroup1 = match.Groups.Count == 11;
			int iGroup = hasGroup1 ? 0 : 1;

			if (match.Success && match.Groups.Count > 0 && match.Groups[1 + iGroup].Success && match.Groups[4 + iGroup].Success)
			{
				ColumnImpl col = meta.FindByFullname(match.Groups[1 + iGroup].Value);
				res = new Filter2(col);

				if (match.Groups.Count > 5 + iGroup && match.Groups[4 + iGroup].Success && match.Groups[5 + iGroup].Success)
				{
					// Enum.Parse throws when the operator text is not a ConditionOperator member.
					res.Condition1.Operator = (ConditionOperator)Enum.Parse(typeof(ConditionOperator), match.Groups[4 + iGroup].Value);
					res.Condition1.Parameter = Utils.ParseValue(match.Groups[5 + iGroup].Value, col);
					if (match.Groups.Count > 6 + iGroup && match.Groups[7 + iGroup].Success)
						res.AndConditions = string.Compare("and", match.Groups[7 + iGroup].Value, true) == 0;

					if (match.Groups.Count > 10 + iGroup && match.Groups[9 + iGroup].Success && match.Groups[10 + iGroup].Success)
					{
						res.Condition2.Operator = (ConditionOperator)Enum.Parse(typeof(ConditionOperator), match.Groups[9 + iGroup].Value);
						res.Condition2.Parameter = Utils.ParseValue(match.Groups[10 + iGroup].Value, col);
					}
				}
			}
			return res;
		}

		internal override unsafe void Op(long* values, byte* res, long count)
		{
			// The base operation writes the mask; counting its set bytes here accumulates _cnt,
			// which Exec uses to size the oid column.
			base.Op(values, res, count);

			for (int i = 0; i < count; i++)
			{
				if (*(res + i) == 1)
					_cnt++;
			}
		}

		internal override unsafe void Op(int* values, byte* res, long count)
		{
			base.Op(values, res, count);

			for (int i = 0; i < count; i++)
			{
				if (*(res + i) == 1)
					_cnt++;
			}
		}

		internal override unsafe void Op(short* values, byte* res, long count)
		{
			base.Op(values, res, count);

			for (int i = 0; i < count; i++)
			{
				if (*(res + i) == 1)
					_cnt++;
			}
		}

		internal override unsafe void Op(sbyte* values, byte* res, long count)
		{
			base.Op(values, res, count);

			for (int i = 0; i < count; i++)
			{
				if (*(res + i) == 1)
					_cnt++;
			}
		}

		internal override unsafe void Op(byte* values, byte* res, long count)
		{
			base.Op(values, res, count);

			for (int i = 0; i < count; i++)
			{
				if (*(res + i) == 1)
					_cnt++;
			}
		}

		internal override unsafe void Op(char* values, byte* res, long count)
		{
			base.Op(values, res, count);

			for (int i = 0; i < count; i++)
			{
				if (*(res + i) == 1)
					_cnt++;
			}
		}

		internal override unsafe void Op(double* values, byte* res, long count)
		{
			base.Op(values, res, count);

			for (int i = 0; i < count; i++)
			{
				if (*(res + i) == 1)
					_cnt++;
			}
		}

		internal override unsafe void Op(float* values, byte* res, long count)
		{
			base.Op(values, res, count);

			for (int i = 0; i < count; i++)
			{
				if (*(res + i) == 1)
					_cnt++;
			}
		}

		internal override unsafe void Op(decimal* values, byte* res, long count)
		{
			base.Op(values, res, count);

			for (int i = 0; i < count; i++)
			{
				if (*(res + i) == 1)
					_cnt++;
			}
		}
	}
}
