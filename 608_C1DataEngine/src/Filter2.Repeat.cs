/*
 * Turns a row filter into a column of matching row indexes and intersects two such index columns.
 * Exec first checks Meta for a cached result; otherwise it runs the base filter to get one byte
 * per row, while the Op overrides count the hits. That count sizes a long column, and the row
 * positions of the set bytes are copied into it. ApplyAnd merges two ascending index columns, and
 * Parse rebuilds a filter from its properties string through the static regex.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace C1.DataEngine
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class Filter2 : Filter
	{
		public Filter2(ColumnImpl column) : base(column)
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
			// With no range given, the whole first column is scanned, from 0 to Count - 1.
			_range = range ?? new Range(0, _columns[0].Count - 1);

			// check if previously filtered
			ColumnImpl oidsColumn = Meta.PrepareOperation(this);
			// look for previous operation
			if (oidsColumn != null)
			{
				// reuse a file that was generated before
				if (!string.IsNullOrEmpty(oidsColumn.Filename) || oidsColumn.Count > 0)
				{
					_oidsColumn = oidsColumn;
					return oidsColumn;
				}
			}
			// Any caller-supplied index column is dropped, so the base pass always scans every row
			// of the range.
			filterOids = null;
			// While the name is "Filter", GetResultColumn defers to the base class, so the base
			// pass acts as a plain filter; "FilterOids" is restored right after.
			_name = "Filter";
			ColumnImpl booleanResultsColumn = base.Exec(range, filterOids);
			_name = "FilterOids";
			// create column
			string newColumnName = string.IsNullOrEmpty(_oidsColumnName) ? ColumnImpl.GenerateName(GetResultTable()) : _oidsColumnName;
			// The capacity is _cnt * 8 bytes, one long per hit counted by the Op overrides during
			// the base pass.
			ColumnImpl newColumn = ColumnImpl.Get(
				Meta,
				newColumnName,
				typeof(long),
				null,
				(_cnt) * 8,
				null);
			newColumn.BeginWrite();
			booleanResultsColumn.BeginRead();
			// copy indices
			byte* bptr = (byte*)booleanResultsColumn.PtrRead;
			byte* endb = (byte*)booleanResultsColumn.PtrRead + booleanResultsColumn.Count;
			long* result = (long*)newColumn.PtrRead;

			// Each byte equal to 1 writes its row position, offset by the range start. For
			// example, start 100 and bytes [0,1,1] give 101 and 102, so the output stays in
			// ascending order.
			for (byte* b = bptr; b < endb && !_cancelled; b++)
			{
				if (*b == 1)
				{
					*result++ = (long)(b - bptr + _range.StartPosition);
				}
			}
			// The count comes from how far the write pointer moved, divided by the 8-byte size of
			// a long.
			newColumn.Count = ((long)result - (long)newColumn.PtrRead) / 8;
			booleanResultsColumn.EndRead();
			if (_cancelled)
			{
				// A cancelled run keeps the column but empties it.
				newColumn.Count = 0;
			}
			newColumn.EndWrite();
			_oidsColumn = newColumn;
			// Registering the operation lets a later Exec with the same settings find it through
			// PrepareOperation.
			Meta.Add(this);
			return newColumn;
		}

		/// <summary>
		/// Intersects this filter's indexes with another ascending index column. For example,
		/// [2,5,9] and [5,7,9] give [5,9].
		/// </summary>
		public unsafe ColumnImpl ApplyAnd(ColumnImpl oids)
		{
			ColumnImpl newColumn = null;
			List<string> ops = null;

			var info = _oidsColumn.Info;
			var oinfo = oids.Info;

			if (info != null && oinfo != null)
			{
				// The cache key joins both operands' columns and their properties separated by ",
				// ", so the same pair can be reused later.
				ops = new List<string>(info.OperationColumns);
				ops.AddRange(oinfo.OperationColumns);
				newColumn = Meta.Find(
					"FilterOids",
					ops.ToArray(),
					string.Format("{0}, {1}", info.OperationProperties, oinfo.OperationProperties));

				if (newColumn != null)
				{
					return newColumn;
				}
			}

			// create column
			newColumn = ColumnImpl.Get(
				Meta,
				ColumnImpl.GenerateName(GetResultTable()),
				_oidsColumn.DisplayType,
				null,
				_oidsColumn.Capacity,
				_oidsColumn.Source);
			newColumn.BeginWrite();
			_oidsColumn.BeginRead();
			oids.BeginRead();

			// copy indices
			long* result = (long*)newColumn.PtrRead;
			long* aptr = (long*)_oidsColumn.PtrRead;
			long* bptr = (long*)oids.PtrRead;
			long* enda = (long*)((byte*)_oidsColumn.PtrRead + _oidsColumn.Count * 8);
			long* endb = (long*)((byte*)oids.PtrRead + oids.Count * 8);

			// This is a merge step: the pointer holding the smaller value advances, and on equal
			// values both advance, so each matching pair is written once. It depends on both
			// inputs being sorted ascending.
			while (aptr < enda && bptr < endb && !_cancelled)
			{
				if (*aptr == *bptr)
				{
					*result++ = *aptr++;
					bptr++;
				}
				else if (*aptr > *bptr)
				{
					// b is smaller goto next b
					bptr++;
				}
				else
				{// a is smaller goto next a
					aptr++;
				}
			}

			newColumn.Count = ((long)result - (long)newColumn.PtrRead) / 8;
			oids.EndRead();
			_oidsColumn.EndRead();
			newColumn.EndWrite();

			// The result is cached only when both inputs had operation info to build a key from.
			if (ops != null)
			{
				Meta.Add(
					newColumn,
					"FilterOids",
					ops.ToArray(),
					string.Format("{0}, {1}", info.OperationProperties, oinfo.OperationProperties),
					"");
			}

			return newColumn;
		}

		static void readBuf(ColumnImpl oids, long offset, long[] buf)
		{
			// This reads at most buf.Length values from offset, clamped to the values left in the
			// column.
			int cnt = (int)Math.Min(buf.Length, (oids.Count - offset));
			oids.ReadArray(offset, buf, cnt);
		}

		public override string GetResultColumn()
		{
			// During the inner base pass of Exec, the plain filter result column is reported.
			if (_name != "FilterOids")
			{
				return base.GetResultColumn();
			}

			if (_oidsColumn == null)
			{
				return null;
			}

			return _oidsColumn.FullName;
		}

		/// <summary>
		/// Parses a string returned by Properties back to a Filter2.
		/// </summary>
		public static Filter2 Parse(Metadata meta, string properties)
		{
			if (string.IsNullOrEmpty(properties))
			{
				return null;
			}
			Filter2 result = null;
			var match = regex.Match(properties);
			// The shown regex yields 12 groups, counting group 0, so matchIndex is 1. That skips
			// the optional leading prefix group, making 2 the column, 5 and 6 the first operator
			// and value, 8 the and/or word, and 10 and 11 the second condition.
			int matchIndex = match.Groups.Count == 11 ? 0 : 1; // <version 5 does not have a columns specifier
			if (match.Success && match.Groups.Count > 0 && match.Groups[1 + matchIndex].Success && match.Groups[4 + matchIndex].Success)
			{
				ColumnImpl col = meta.FindByFullname(match.Groups[1 + matchIndex].Value);
				result = new Filter2(col);
				if (
					match.Groups.Count > 5 + matchIndex &&
					match.Groups[4 + matchIndex].Success &&
					match.Groups[5 + matchIndex].Success)
				{
					result.Condition1.Operator = (ConditionOperator)Enum.Parse(typeof(ConditionOperator), match.Groups[4 + matchIndex].Value);
					result.Condition1.Parameter = Utils.ParseValue(match.Groups[5 + matchIndex].Value, col);
					if (match.Groups.Count > 6 + matchIndex && match.Groups[7 + matchIndex].Success)
					{
						// The "and" check ignores case; any other captured word sets AndConditions
						// to false.
						result.AndConditions = string.Compare("and", match.Groups[7 + matchIndex].Value, true) == 0;
					}
					if (
						match.Groups.Count > 10 + matchIndex &&
						match.Groups[9 + matchIndex].Success &&
						match.Groups[10 + matchIndex].Success)
					{
						result.Condition2.Operator = (ConditionOperator)Enum.Parse(typeof(ConditionOperator), match.Groups[9 + matchIndex].Value);
						result.Condition2.Parameter = Utils.ParseValue(match.Groups[10 + matchIndex].Value, col);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Base Op fills one result byte per value, and each byte equal to 1 is added to _cnt,
		/// which Exec uses to size its output. The other overloads repeat this for their element
		/// types.
		/// </summary>
		internal override unsafe void Op(long* values, byte* res, long count)
		{
			base.Op(values, res, count);
			for (int i = 0; i < count && !_cancelled; i++)
			{
				if (res[i] == 1)
				{
					_cnt++;
				}
			}
		}

		internal override unsafe void Op(int* values, byte* res, long count)
		{
			base.Op(values, res, count);
			for (int i = 0; i < count && !_cancelled; i++)
			{
				if (res[i] == 1)
				{
					_cnt++;
				}
			}
		}

		internal override unsafe void Op(short* values, byte* res, long count)
		{
			base.Op(values, res, count);
			for (int i = 0; i < count && !_cancelled; i++)
			{
				if (res[i] == 1)
				{
					_cnt++;
				}
			}
		}

		internal override unsafe void Op(sbyte* values, byte* res, long count)
		{
			base.Op(values, res, count);
			for (int i = 0; i < count && !_cancelled; i++)
			{
				if (res[i] == 1)
				{
					_cnt++;
				}
			}
		}

		internal override unsafe void Op(byte* values, byte* res, long count)
		{
			base.Op(values, res, count);
			for (int i = 0; i < count && !_cancelled; i++)
			{
				if (res[i] == 1)
				{
					_cnt++;
				}
			}
		}

		internal override unsafe void Op(char* values, byte* res, long count)
		{
			base.Op(values, res, count);
			for (int i = 0; i < count && !_cancelled; i++)
			{
				if (res[i] == 1)
				{
					_cnt++;
				}
			}
		}

		internal override unsafe void Op(double* values, byte* res, long count)
		{
			base.Op(values, res, count);
			for (int i = 0; i < count && !_cancelled; i++)
			{
				if (res[i] == 1)
				{
					_cnt++;
				}
			}
		}

		internal override unsafe void Op(float* values, byte* res, long count)
		{
			base.Op(values, res, count);
			for (int i = 0; i < count && !_cancelled; i++)
			{
				if (res[i] == 1)
				{
					_cnt++;
				}
			}
		}

		internal override unsafe void Op(decimal* values, byte* res, long count)
		{
			base.Op(values, res, count);
			for (int i = 0; i < count && !_cancelled; i++)
			{
				if (res[i] == 1)
				{
					_cnt++;
				}
			}
		}
		/// <summary>
		/// The pattern is an optional prefix, the column name, a colon, and then an optional
		/// "Operator {value}" that may be followed by "and" or "or" and a second condition. A value
		/// cannot contain a closing brace.
		/// </summary>
		static Regex regex = new Regex(@"(.*,\s)?(.*):\s(((None|Equals|NotEquals|GreaterThan|LessThan|GreaterThanOrEqualTo|LessThanOrEqualTo|Contains|DoesNotContain|BeginsWith|EndsWith)\s\{([^}]+)\})(\s(and|or)\s((None|Equals|NotEquals|GreaterThan|LessThan|GreaterThanOrEqualTo|LessThanOrEqualTo|Contains|DoesNotContain|BeginsWith|EndsWith)\s\{([^}]+)\}))?)?");
	}
}
