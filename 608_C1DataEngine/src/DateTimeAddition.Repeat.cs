/*
 * Adds a count of date/time parts, read row by row from a second column, to the tick values in a
 * first column and writes the resulting ticks to a result array. Each Op overload handles one
 * numeric type for the count column, and all share one shape. Parts ordered after Month step by a
 * fixed tick amount from TicksPerPart. Month and any part before it go through
 * DateTimePart.AddMonths with a month multiplier. When _allowNull is set, a row whose input equals
 * its column's null sentinel gets the result column's null sentinel instead of a sum.
 */
using System;
using C1.DataEngine;

namespace C1.DataEngine
{
	#region DateTimeOperation.DateTimeAddition

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class DateTimeAddition : DateTimeOperation
	{
		/// <summary>
		/// Column-bound form: Op reads _columns[0] as the start ticks and _columns[1] as the
		/// counts, in that order.
		/// </summary>
		public DateTimeAddition(ColumnImpl column1, ColumnImpl column2, DateTimeOperation.Parts part, String resultColumn)
			: base(column1, column2, part, resultColumn)
		{
			_name = "DateTimeAddition";
		}

		/// <summary>
		/// Part-only form; Op still reads _columns and _resultColumn whenever _allowNull is true,
		/// so those must be usable by the time Op runs.
		/// </summary>
		public DateTimeAddition(DateTimeOperation.Parts part)
			: base(part)
		{
			_name = "DateTimeAddition";
		}

		/// <summary>
		/// Only the first count elements are processed, so col1, col2 and res must each hold at
		/// least count entries.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, long[] res, int count)
		{
			// The part enum's order picks the method: parts after Month have a constant tick
			// length, while months and years vary in length and need calendar arithmetic.
			if (_part > DateTimeOperation.Parts.Month)
			{
				// Example: with col1[i] = 1000 and col2[i] = 3, the row becomes 1000 + 3 * tpp; a
				// negative count subtracts.
				long tpp = TicksPerPart[(int)_part];
				// The null-aware path is taken only when the operation allows nulls; otherwise
				// every row is summed, sentinel values included.
				if (_allowNull)
				{
					bool a1 = _columns[0].AllowNull;
					bool a2 = _columns[1].AllowNull;
					// A column without nulls gets 0 here, but the a1/a2 guard in the test below
					// keeps that 0 from ever matching a real value of 0.
					long slnk = a1 ? _columns[0].NullValue.longValue : 0;
					long srnk = a2 ? _columns[1].NullValue.longValue : 0;
					long snk = _resultColumn.NullValue.longValue;
					// The loop checks _cancelled before every row, so cancelling stops it early
					// and leaves the remaining res entries as they were.
					for (int i = 0; i < count && !_cancelled; i++)
					{
						// A null on either side makes the row null; the sum is not computed for
						// that row.
						if ((a1 && slnk == col1[i]) || (a2 && srnk == col2[i]))
							res[i] = snk;
						else
							res[i] = col1[i] + tpp * col2[i];
					}
				}
				else
				{
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = col1[i] + tpp * col2[i];
				}
			}
			else
			{
				// Month gives a multiplier of 1; any other part at or below Month gives 12.
				// Example: a count of 2 adds 2 months for Month and 24 months otherwise.
				int months = _part == DateTimeOperation.Parts.Month ? 1 : 12;
				if (_allowNull)
				{
					bool a1 = _columns[0].AllowNull;
					bool a2 = _columns[1].AllowNull;
					long slnk = a1 ? _columns[0].NullValue.longValue : 0;
					long srnk = a2 ? _columns[1].NullValue.longValue : 0;
					long snk = _resultColumn.NullValue.longValue;
					for (int i = 0; i < count && !_cancelled; i++)
					{
						// Same null rule as the tick branch: either input matching its sentinel
						// yields the result sentinel.
						if ((a1 && slnk == col1[i]) || (a2 && srnk == col2[i]))
							res[i] = snk;
						else
							res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * months);
					}
				}
				else
				{
					// The long count is cast to int before multiplying, so only its low 32 bits
					// reach AddMonths.
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * months);
				}
			}
		}
        /// <summary>
        /// Same logic as the long overload; the int count is widened to long in the tick product,
        /// so no cast is needed.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, long[] res, int count)
		{
			if (_part > DateTimeOperation.Parts.Month)
			{
				long tpp = TicksPerPart[(int)_part];
				if (_allowNull)
				{
					bool a1 = _columns[0].AllowNull;
					bool a2 = _columns[1].AllowNull;
					long slnk = a1 ? _columns[0].NullValue.longValue : 0;
					// The count column's sentinel is read as an int so the comparison uses the
					// column's own type.
					int srnk = a2 ? _columns[1].NullValue.intValue : 0;
					long snk = _resultColumn.NullValue.longValue;
					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((a1 && slnk == col1[i]) || (a2 && srnk == col2[i]))
							res[i] = snk;
						else
							res[i] = col1[i] + tpp * col2[i];
					}
				}
				else
				{
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = col1[i] + tpp * col2[i];
				}
			}
			else
			{
				int months = _part == DateTimeOperation.Parts.Month ? 1 : 12;
				if (_allowNull)
				{
					bool a1 = _columns[0].AllowNull;
					bool a2 = _columns[1].AllowNull;
					long slnk = a1 ? _columns[0].NullValue.longValue : 0;
					int srnk = a2 ? _columns[1].NullValue.intValue : 0;
					long snk = _resultColumn.NullValue.longValue;
					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((a1 && slnk == col1[i]) || (a2 && srnk == col2[i]))
							res[i] = snk;
						else
							res[i] = DateTimePart.AddMonths(col1[i], col2[i] * months);
					}
				}
				else
				{
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = DateTimePart.AddMonths(col1[i], col2[i] * months);
				}
			}
		}
		/// <summary>
		/// Same logic for 16-bit counts, which are widened before multiplying.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, long[] res, int count)
		{
			if (_part > DateTimeOperation.Parts.Month)
			{
				long tpp = TicksPerPart[(int)_part];
				if (_allowNull)
				{
					bool a1 = _columns[0].AllowNull;
					bool a2 = _columns[1].AllowNull;
					long slnk = a1 ? _columns[0].NullValue.longValue : 0;
					// The (short)0 keeps both branches of the conditional the same type, since a
					// plain 0 literal is an int.
					short srnk = a2 ? _columns[1].NullValue.shortValue : (short)0;
					long snk = _resultColumn.NullValue.longValue;
					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((a1 && slnk == col1[i]) || (a2 && srnk == col2[i]))
							res[i] = snk;
						else
							res[i] = col1[i] + tpp * col2[i];
					}
				}
				else
				{
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = col1[i] + tpp * col2[i];
				}
			}
			else
			{
				int months = _part == DateTimeOperation.Parts.Month ? 1 : 12;
				if (_allowNull)
				{
					bool a1 = _columns[0].AllowNull;
					bool a2 = _columns[1].AllowNull;
					long slnk = a1 ? _columns[0].NullValue.longValue : 0;
					short srnk = a2 ? _columns[1].NullValue.shortValue : (short)0;
					long snk = _resultColumn.NullValue.longValue;
					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((a1 && slnk == col1[i]) || (a2 && srnk == col2[i]))
							res[i] = snk;
						else
							res[i] = DateTimePart.AddMonths(col1[i], col2[i] * months);
					}
				}
				else
				{
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = DateTimePart.AddMonths(col1[i], col2[i] * months);
				}
			}
		}
		/// <summary>
		/// Same logic for signed 8-bit counts, so a count can be negative and move the date
		/// backwards.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_part > DateTimeOperation.Parts.Month)
			{
				long tpp = TicksPerPart[(int)_part];
				if (_allowNull)
				{
					bool a1 = _columns[0].AllowNull;
					bool a2 = _columns[1].AllowNull;
					long slnk = a1 ? _columns[0].NullValue.longValue : 0;
					// The sentinel is held as an sbyte and compared directly with each sbyte
					// count.
					sbyte srnk = a2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
					long snk = _resultColumn.NullValue.longValue;
					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((a1 && slnk == col1[i]) || (a2 && srnk == col2[i]))
							res[i] = snk;
						else
							res[i] = col1[i] + tpp * col2[i];
					}
				}
				else
				{
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = col1[i] + tpp * col2[i];
				}
			}
			else
			{
				int months = _part == DateTimeOperation.Parts.Month ? 1 : 12;
				if (_allowNull)
				{
					bool a1 = _columns[0].AllowNull;
					bool a2 = _columns[1].AllowNull;
					long slnk = a1 ? _columns[0].NullValue.longValue : 0;
					sbyte srnk = a2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
					long snk = _resultColumn.NullValue.longValue;
					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((a1 && slnk == col1[i]) || (a2 && srnk == col2[i]))
							res[i] = snk;
						else
							res[i] = DateTimePart.AddMonths(col1[i], col2[i] * months);
					}
				}
				else
				{
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = DateTimePart.AddMonths(col1[i], col2[i] * months);
				}
			}
		}
		/// <summary>
		/// Same logic for unsigned 8-bit counts, which can only be 0 to 255, so this overload only
		/// moves dates forward.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, long[] res, int count)
		{
			if (_part > DateTimeOperation.Parts.Month)
			{
				long tpp = TicksPerPart[(int)_part];
				if (_allowNull)
				{
					bool a1 = _columns[0].AllowNull;
					bool a2 = _columns[1].AllowNull;
					long slnk = a1 ? _columns[0].NullValue.longValue : 0;
					byte srnk = a2 ? _columns[1].NullValue.byteValue : (byte)0;
					long snk = _resultColumn.NullValue.longValue;
					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((a1 && slnk == col1[i]) || (a2 && srnk == col2[i]))
							res[i] = snk;
						else
							res[i] = col1[i] + tpp * col2[i];
					}
				}
				else
				{
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = col1[i] + tpp * col2[i];
				}
			}
			else
			{
				int months = _part == DateTimeOperation.Parts.Month ? 1 : 12;
				if (_allowNull)
				{
					bool a1 = _columns[0].AllowNull;
					bool a2 = _columns[1].AllowNull;
					long slnk = a1 ? _columns[0].NullValue.longValue : 0;
					byte srnk = a2 ? _columns[1].NullValue.byteValue : (byte)0;
					long snk = _resultColumn.NullValue.longValue;
					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((a1 && slnk == col1[i]) || (a2 && srnk == col2[i]))
							res[i] = snk;
						else
							res[i] = DateTimePart.AddMonths(col1[i], col2[i] * months);
					}
				}
				else
				{
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = DateTimePart.AddMonths(col1[i], col2[i] * months);
				}
			}
		}
		internal override void Op(long[] col1, char[] col2, long[] res, int count)
		{
			if (_part > DateTimeOperation.Parts.Month)
			{
				long tpp = TicksPerPart[(int)_part];
				if (_allowNull)
				{
					bool a1 = _columns[0].AllowNull;
					bool a2 = _columns[1].AllowNull;
					long slnk = a1 ? _columns[0].NullValue.longValue : 0;
					// '\0' is only the placeholder used when the count column has no nulls; the a2
					// guard keeps it from matching.
					char srnk = a2 ? _columns[1].NullValue.charValue : '\0';
					long snk = _resultColumn.NullValue.longValue;
					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((a1 && slnk == col1[i]) || (a2 && srnk == col2[i]))
							res[i] = snk;
						else
							res[i] = col1[i] + tpp * col2[i];
					}
				}
				else
				{
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = col1[i] + tpp * col2[i];
				}
			}
			else
			{
				int months = _part == DateTimeOperation.Parts.Month ? 1 : 12;
				if (_allowNull)
				{
					bool a1 = _columns[0].AllowNull;
					bool a2 = _columns[1].AllowNull;
					long slnk = a1 ? _columns[0].NullValue.longValue : 0;
					char srnk = a2 ? _columns[1].NullValue.charValue : '\0';
					long snk = _resultColumn.NullValue.longValue;
					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((a1 && slnk == col1[i]) || (a2 && srnk == col2[i]))
							res[i] = snk;
						else
							res[i] = DateTimePart.AddMonths(col1[i], col2[i] * months);
					}
				}
				else
				{
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = DateTimePart.AddMonths(col1[i], col2[i] * months);
				}
			}
		}
		/// <summary>
		/// Fractional counts are allowed in the tick branch: the product is kept in double and only
		/// the final sum is truncated to long.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, long[] res, int count)
		{
			if (_part > DateTimeOperation.Parts.Month)
			{
				long tpp = TicksPerPart[(int)_part];
				if (_allowNull)
				{
					bool a1 = _columns[0].AllowNull;
					bool a2 = _columns[1].AllowNull;
					long slnk = a1 ? _columns[0].NullValue.longValue : 0;
					double srnk = a2 ? _columns[1].NullValue.doubleValue : 0;
					long snk = _resultColumn.NullValue.longValue;
					for (int i = 0; i < count && !_cancelled; i++)
					{
						// Example: a count of 1.5 adds one and a half parts' worth of ticks,
						// rounded toward zero after the whole sum is formed in double.
						if ((a1 && slnk == col1[i]) || (a2 && srnk == col2[i]))
							res[i] = snk;
						else
							res[i] = (long)(col1[i] + tpp * col2[i]);
					}
				}
				else
				{
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = (long)(col1[i] + tpp * col2[i]);
				}
			}
			else
			{
				// In the month branch a fractional count is truncated before multiplying: 1.7
				// becomes 1, which is 12 months for a non-Month part.
				int months = _part == DateTimeOperation.Parts.Month ? 1 : 12;
				if (_allowNull)
				{
					bool a1 = _columns[0].AllowNull;
					bool a2 = _columns[1].AllowNull;
					long slnk = a1 ? _columns[0].NullValue.longValue : 0;
					double srnk = a2 ? _columns[1].NullValue.doubleValue : 0;
					long snk = _resultColumn.NullValue.longValue;
					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((a1 && slnk == col1[i]) || (a2 && srnk == col2[i]))
							res[i] = snk;
						else
							res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * months);
					}
				}
				else
				{
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * months);
				}
			}
		}
		/// <summary>
		/// Same as the double overload; the float count is widened to double for the step.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, long[] res, int count)
		{
			// Unlike the double overload, only the product is converted to long and then added to
			// col1[i] as a long.
			if (_part > DateTimeOperation.Parts.Month)
			{
				long tpp = TicksPerPart[(int)_part];
				if (_allowNull)
				{
					bool a1 = _columns[0].AllowNull;
					bool a2 = _columns[1].AllowNull;
					long slnk = a1 ? _columns[0].NullValue.longValue : 0;
					float srnk = a2 ? _columns[1].NullValue.floatValue : 0;
					long snk = _resultColumn.NullValue.longValue;
					for (int i = 0; i < count && !_cancelled; i++)
					{
						// Adding in long keeps col1[i] exact, because the start ticks never pass
						// through a floating-point value.
						if ((a1 && slnk == col1[i]) || (a2 && srnk == col2[i]))
							res[i] = snk;
						else
							res[i] = col1[i] + (long)(tpp * (double)col2[i]);
					}
				}
				else
				{
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = col1[i] + (long)(tpp * (double)col2[i]);
				}
			}
			else
			{
				int months = _part == DateTimeOperation.Parts.Month ? 1 : 12;
				if (_allowNull)
				{
					bool a1 = _columns[0].AllowNull;
					bool a2 = _columns[1].AllowNull;
					long slnk = a1 ? _columns[0].NullValue.longValue : 0;
					float srnk = a2 ? _columns[1].NullValue.floatValue : 0;
					long snk = _resultColumn.NullValue.longValue;
					for (int i = 0; i < count && !_cancelled; i++)
					{
						// Month arithmetic truncates the float count toward zero, so -0.9 becomes
						// 0 and leaves the date unchanged.
						if ((a1 && slnk == col1[i]) || (a2 && srnk == col2[i]))
							res[i] = snk;
						else
							res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * months);
					}
				}
				else
				{
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * months);
				}
			}
		}
		/// <summary>
		/// Decimal counts keep the whole sum in decimal arithmetic, so fractional parts scale by
		/// tpp exactly before the final cast.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
		{
			if (_part > DateTimeOperation.Parts.Month)
			{
				long tpp = TicksPerPart[(int)_part];
				if (_allowNull)
				{
					bool a1 = _columns[0].AllowNull;
					bool a2 = _columns[1].AllowNull;
					long slnk = a1 ? _columns[0].NullValue.longValue : 0;
					decimal srnk = a2 ? _columns[1].NullValue.decimalValue : 0;
					long snk = _resultColumn.NullValue.longValue;
					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((a1 && slnk == col1[i]) || (a2 && srnk == col2[i]))
							res[i] = snk;
						else
							res[i] = (long)(col1[i] + tpp * col2[i]);
					}
				}
				else
				{
					// The cast to long truncates any fractional ticks remaining after the decimal
					// sum.
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = (long)(col1[i] + tpp * col2[i]);
				}
			}
			else
			{
				// As with the other floating types, a fractional count is truncated to int before
				// the month multiplier is applied.
				int months = _part == DateTimeOperation.Parts.Month ? 1 : 12;
				if (_allowNull)
				{
					bool a1 = _columns[0].AllowNull;
					bool a2 = _columns[1].AllowNull;
					long slnk = a1 ? _columns[0].NullValue.longValue : 0;
					decimal srnk = a2 ? _columns[1].NullValue.decimalValue : 0;
					long snk = _resultColumn.NullValue.longValue;
					for (int i = 0; i < count && !_cancelled; i++)
					{
						// The decimal sentinel is compared with decimal equality, so trailing
						// zeros in the scale do not stop a match.
						if ((a1 && slnk == col1[i]) || (a2 && srnk == col2[i]))
							res[i] = snk;
						else
							res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * months);
					}
				}
				else
				{
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * months);
				}
			}
		}
	}
	#endregion DateTimeOperation.DateTimeAddition
}
