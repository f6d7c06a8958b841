/*
 * Adds an amount from a second column to each date-time value in the first column, which is stored
 * as a long, and writes the sums to a long result array. There is one Op overload for each element
 * type of the amount. Inside each Op, _part picks the path. Parts at index 2 and up add
 * TicksPerPart[_part] times the amount to the raw long. Lower parts go through
 * DateTimePart.AddMonths, where Month takes the amount as months and any other part multiplies it
 * by 12. When _allowNull is set, a row whose operand matches its column's NullValue gets the
 * result column's NullValue instead of a sum.
 */
using System.Reflection;

using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	#region DateTimezation

	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class DateTimeAddition : DateTimeOperation
	{
		/// <summary>
		/// Passes both source columns, the time part that sets the unit of the amount and the
		/// result column name straight to DateTimeOperation.
		/// </summary>
		public DateTimeAddition(ColumnImpl column1, ColumnImpl column2, Parts part, string resultColumn)
			: base(column1, column2, part, resultColumn)
		{
			this._name = "DateTimeAddition";
		}

		/// <summary>
		/// Takes only the part and sets no columns itself. Op reads _columns and _resultColumn on
		/// the null-aware path, so those must be in place before Op runs with _allowNull set.
		/// </summary>
		public DateTimeAddition(Parts part)
			: base(part)
		{
			this._name = "DateTimeAddition";
		}

		/// <summary>
		/// Handles a long amount. col1, col2 and res must each hold at least count entries. Row i
		/// of res depends only on row i of the inputs, so a count of 0 writes nothing.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, long[] res, int count)
		{
			// Parts at index 2 and up use a fixed tick step from TicksPerPart, so the result is
			// col1 + step * amount; an amount of 3 adds three steps. Lower parts go through
			// DateTimePart.AddMonths instead.
			if ((int)this._part >= 2)
			{
				// Read once per call rather than per row, since _part does not change inside the
				// loops.
				var timeInPart = DateTimeOperation.TicksPerPart[(int)this._part];

				if (this._allowNull)
				{
					var allowNull1 = this._columns[0].AllowNull;
					var allowNull2 = this._columns[1].AllowNull;
					// The 0 placeholders are never compared, because the allowNull1 and allowNull2
					// tests short-circuit before a sentinel is read.
					var nullValue1 = allowNull1 ? this._columns[0].NullValue.longValue : 0;
					var nullValue2 = allowNull2 ? this._columns[1].NullValue.longValue : 0;
					// A null operand on either side makes the row take the result column's own
					// sentinel, so nulls carry through instead of being added as numbers.
					var nullValueRes = this._resultColumn.NullValue.longValue;
					for (var i = 0; i < count; i++)
					{
						if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = nullValueRes;
						}
						else
						{
							// A negative amount moves the value back; col2[i] = -2 subtracts two
							// steps of timeInPart.
							res[i] = col1[i] + timeInPart * col2[i];
						}
					}
				}
				else
				{
					// Without null handling every row is computed, including rows that happen to
					// hold a sentinel value.
					for (var i = 0; i < count; i++)
					{
						res[i] = col1[i] + timeInPart * col2[i];
					}
				}
			}
			else
			{
				// Month passes the amount through as months; any other part in this branch counts
				// in units of 12 months, so an amount of 3 becomes AddMonths(value, 36).
				var mult = (this._part == DateTimeOperation.Parts.Month) ? 1 : 12;
				if (this._allowNull)
				{
					var allowNull1 = this._columns[0].AllowNull;
					var allowNull2 = this._columns[1].AllowNull;
					var nullValue1 = allowNull1 ? this._columns[0].NullValue.longValue : 0;
					var nullValue2 = allowNull2 ? this._columns[1].NullValue.longValue : 0;
					var nullValueRes = this._resultColumn.NullValue.longValue;
					for (var i = 0; i < count; i++)
					{
						if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = nullValueRes;
						}
						else
						{
							// The long amount is cast to int first, so the multiplication by mult
							// is int arithmetic.
							res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * mult);
						}
					}
				}
				else
				{
					for (var i = 0; i < count; i++)
					{
						res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * mult);
					}
				}
			}
		}

		/// <summary>
		/// Same two paths for an int amount, which needs no cast before AddMonths.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, long[] res, int count)
		{
			if ((int)this._part >= 2)
			{
				var timeInPart = DateTimeOperation.TicksPerPart[(int)this._part];

				if (this._allowNull)
				{
					var allowNull1 = this._columns[0].AllowNull;
					var allowNull2 = this._columns[1].AllowNull;
					var nullValue1 = allowNull1 ? this._columns[0].NullValue.longValue : 0;
					var nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
					var nullValueRes = this._resultColumn.NullValue.longValue;
					for (var i = 0; i < count; i++)
					{
						if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = nullValueRes;
						}
						else
						{
							res[i] = col1[i] + timeInPart * col2[i];
						}
					}
				}
				else
				{
					for (var i = 0; i < count; i++)
					{
						res[i] = col1[i] + timeInPart * col2[i];
					}
				}
			}
			else
			{
				var mult = (this._part == DateTimeOperation.Parts.Month) ? 1 : 12;
				if (this._allowNull)
				{
					var allowNull1 = this._columns[0].AllowNull;
					var allowNull2 = this._columns[1].AllowNull;
					var nullValue1 = allowNull1 ? this._columns[0].NullValue.longValue : 0;
					var nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
					var nullValueRes = this._resultColumn.NullValue.longValue;
					for (var i = 0; i < count; i++)
					{
						if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = nullValueRes;
						}
						else
						{
							// With Month, col2[i] = -1 gives AddMonths(col1[i], -1); with the
							// other part it gives AddMonths(col1[i], -12).
							res[i] = DateTimePart.AddMonths(col1[i], col2[i] * mult);
						}
					}
				}
				else
				{
					for (var i = 0; i < count; i++)
					{
						res[i] = DateTimePart.AddMonths(col1[i], col2[i] * mult);
					}
				}
			}
		}

		/// <summary>
		/// Handles a short amount, which C# promotes to int before the multiplication by mult, so
		/// no cast is written for AddMonths.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, long[] res, int count)
		{
			if ((int)this._part >= 2)
			{
				var timeInPart = DateTimeOperation.TicksPerPart[(int)this._part];

				if (this._allowNull)
				{
					var allowNull1 = this._columns[0].AllowNull;
					var allowNull2 = this._columns[1].AllowNull;
					var nullValue1 = allowNull1 ? this._columns[0].NullValue.longValue : 0;
					var nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
					var nullValueRes = this._resultColumn.NullValue.longValue;
					for (var i = 0; i < count; i++)
					{
						if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = nullValueRes;
						}
						else
						{
							res[i] = col1[i] + timeInPart * col2[i];
						}
					}
				}
				else
				{
					for (var i = 0; i < count; i++)
					{
						res[i] = col1[i] + timeInPart * col2[i];
					}
				}
			}
			else
			{
				var mult = (this._part == DateTimeOperation.Parts.Month) ? 1 : 12;
				if (this._allowNull)
				{
					var allowNull1 = this._columns[0].AllowNull;
					var allowNull2 = this._columns[1].AllowNull;
					var nullValue1 = allowNull1 ? this._columns[0].NullValue.longValue : 0;
					var nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
					var nullValueRes = this._resultColumn.NullValue.longValue;
					for (var i = 0; i < count; i++)
					{
						if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = nullValueRes;
						}
						else
						{
							res[i] = DateTimePart.AddMonths(col1[i], col2[i] * mult);
						}
					}
				}
				else
				{
					for (var i = 0; i < count; i++)
					{
						res[i] = DateTimePart.AddMonths(col1[i], col2[i] * mult);
					}
				}
			}
		}

		/// <summary>
		/// Handles an sbyte amount; negative values move the date backwards, just as in the wider
		/// overloads.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, long[] res, int count)
		{
			if ((int)this._part >= 2) 
			{
				var timeInPart = DateTimeOperation.TicksPerPart[(int)this._part];

				if (this._allowNull)
				{
					var allowNull1 = this._columns[0].AllowNull;
					var allowNull2 = this._columns[1].AllowNull;
					var nullValue1 = allowNull1 ? this._columns[0].NullValue.longValue : 0;
					var nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
					var nullValueRes = this._resultColumn.NullValue.longValue;
					for (var i = 0; i < count; i++)
					{
						if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = nullValueRes;
						}
						else
						{
							res[i] = col1[i] + timeInPart * col2[i];
						}
					}
				}
				else
				{
					for (var i = 0; i < count; i++)
					{
						res[i] = col1[i] + timeInPart * col2[i];
					}
				}
			}
			else
			{
				var mult = (this._part == DateTimeOperation.Parts.Month) ? 1 : 12;
				if (this._allowNull)
				{
					var allowNull1 = this._columns[0].AllowNull;
					var allowNull2 = this._columns[1].AllowNull;
					var nullValue1 = allowNull1 ? this._columns[0].NullValue.longValue : 0;
					var nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
					var nullValueRes = this._resultColumn.NullValue.longValue;
					for (var i = 0; i < count; i++)
					{
						if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = nullValueRes;
						}
						else
						{
							res[i] = DateTimePart.AddMonths(col1[i], col2[i] * mult);
						}
					}
				}
				else
				{
					for (var i = 0; i < count; i++)
					{
						res[i] = DateTimePart.AddMonths(col1[i], col2[i] * mult);
					}
				}
			}
		}

		/// <summary>
		/// Handles a byte amount from 0 to 255; on the tick path an amount of 0 leaves col1[i]
		/// unchanged.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, long[] res, int count)
		{
			if ((int)this._part >= 2) 
			{
				var timeInPart = DateTimeOperation.TicksPerPart[(int)this._part];

				if (this._allowNull)
				{
					var allowNull1 = this._columns[0].AllowNull;
					var allowNull2 = this._columns[1].AllowNull;
					var nullValue1 = allowNull1 ? this._columns[0].NullValue.longValue : 0;
					var nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
					var nullValueRes = this._resultColumn.NullValue.longValue;
					for (var i = 0; i < count; i++)
					{
						if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = nullValueRes;
						}
						else
						{
							res[i] = col1[i] + timeInPart * col2[i];
						}
					}
				}
				else
				{
					for (var i = 0; i < count; i++)
					{
						res[i] = col1[i] + timeInPart * col2[i];
					}
				}
			}
			else
			{
				var mult = (this._part == DateTimeOperation.Parts.Month) ? 1 : 12;
				if (this._allowNull)
				{
					var allowNull1 = this._columns[0].AllowNull;
					var allowNull2 = this._columns[1].AllowNull;
					var nullValue1 = allowNull1 ? this._columns[0].NullValue.longValue : 0;
					var nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
					var nullValueRes = this._resultColumn.NullValue.longValue;
					for (var i = 0; i < count; i++)
					{
						if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = nullValueRes;
						}
						else
						{
							res[i] = DateTimePart.AddMonths(col1[i], col2[i] * mult);
						}
					}
				}
				else
				{
					for (var i = 0; i < count; i++)
					{
						res[i] = DateTimePart.AddMonths(col1[i], col2[i] * mult);
					}
				}
			}
		}

		internal override void Op(long[] col1, char[] col2, long[] res, int count)
		{
			if ((int)this._part >= 2) 
			{
				var timeInPart = DateTimeOperation.TicksPerPart[(int)this._part];

				if (this._allowNull)
				{
					var allowNull1 = this._columns[0].AllowNull;
					var allowNull2 = this._columns[1].AllowNull;
					var nullValue1 = allowNull1 ? this._columns[0].NullValue.longValue : 0;
					var nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
					var nullValueRes = this._resultColumn.NullValue.longValue;
					for (var i = 0; i < count; i++)
					{
						if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = nullValueRes;
						}
						else
						{
							res[i] = col1[i] + timeInPart * col2[i];
						}
					}
				}
				else
				{
					for (var i = 0; i < count; i++)
					{
						res[i] = col1[i] + timeInPart * col2[i];
					}
				}
			}
			else
			{
				var mult = (this._part == DateTimeOperation.Parts.Month) ? 1 : 12;
				if (this._allowNull)
				{
					var allowNull1 = this._columns[0].AllowNull;
					var allowNull2 = this._columns[1].AllowNull;
					var nullValue1 = allowNull1 ? this._columns[0].NullValue.longValue : 0;
					var nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
					var nullValueRes = this._resultColumn.NullValue.longValue;
					for (var i = 0; i < count; i++)
					{
						if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = nullValueRes;
						}
						else
						{
							res[i] = DateTimePart.AddMonths(col1[i], col2[i] * mult);
						}
					}
				}
				else
				{
					for (var i = 0; i < count; i++)
					{
						res[i] = DateTimePart.AddMonths(col1[i], col2[i] * mult);
					}
				}
			}
		}

		/// <summary>
		/// Handles a double amount, so fractional steps are possible on the tick path.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, long[] res, int count)
		{
			if ((int)this._part >= 2)
			{
				var timeInPart = DateTimeOperation.TicksPerPart[(int)this._part];

				if (this._allowNull)
				{
					var allowNull1 = this._columns[0].AllowNull;
					var allowNull2 = this._columns[1].AllowNull;
					var nullValue1 = allowNull1 ? this._columns[0].NullValue.longValue : 0;
					var nullValue2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0;
					var nullValueRes = this._resultColumn.NullValue.longValue;
					for (var i = 0; i < count; i++)
					{
						if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = nullValueRes;
						}
						else
						{
							// The whole sum is evaluated in double and then truncated toward zero
							// to long. The float overload below converts only the step instead.
							res[i] = (long)(col1[i] + timeInPart * col2[i]);
						}
					}
				}
				else
				{
					for (var i = 0; i < count; i++)
					{
						res[i] = (long)(col1[i] + timeInPart * col2[i]);
					}
				}
			}
			else
			{
				var mult = (this._part == DateTimeOperation.Parts.Month) ? 1 : 12;
				if (this._allowNull)
				{
					var allowNull1 = this._columns[0].AllowNull;
					var allowNull2 = this._columns[1].AllowNull;
					var nullValue1 = allowNull1 ? this._columns[0].NullValue.longValue : 0;
					var nullValue2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0;
					var nullValueRes = this._resultColumn.NullValue.longValue;
					for (var i = 0; i < count; i++)
					{
						if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = nullValueRes;
						}
						else
						{
							// On the month path the amount is truncated toward zero before
							// scaling, so 2.7 becomes 2 and -1.5 becomes -1, as months or as units
							// of 12.
							res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * mult);
						}
					}
				}
				else
				{
					for (var i = 0; i < count; i++)
					{
						res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * mult);
					}
				}
			}
		}

		/// <summary>
		/// Handles a float amount. It differs from the double overload only in where the tick path
		/// converts to long.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, long[] res, int count)
		{
			if ((int)this._part >= 2) 
			{
				var timeInPart = DateTimeOperation.TicksPerPart[(int)this._part];

				if (this._allowNull)
				{
					var allowNull1 = this._columns[0].AllowNull;
					var allowNull2 = this._columns[1].AllowNull;
					var nullValue1 = allowNull1 ? this._columns[0].NullValue.longValue : 0;
					var nullValue2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0;
					var nullValueRes = this._resultColumn.NullValue.longValue;
					for (var i = 0; i < count; i++)
					{
						if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = nullValueRes;
						}
						else
						{
							// The float amount is widened to double for the step, which is added to
							// the date as a long, so the date keeps its full precision.
							res[i] = col1[i] + (long)(timeInPart * (double)col2[i]);
						}
					}
				}
				else
				{
					for (var i = 0; i < count; i++)
					{
						res[i] = col1[i] + (long)(timeInPart * (double)col2[i]);
					}
				}
			}
			else
			{
				var mult = (this._part == DateTimeOperation.Parts.Month) ? 1 : 12;
				if (this._allowNull)
				{
					var allowNull1 = this._columns[0].AllowNull;
					var allowNull2 = this._columns[1].AllowNull;
					var nullValue1 = allowNull1 ? this._columns[0].NullValue.longValue : 0;
					var nullValue2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0;
					var nullValueRes = this._resultColumn.NullValue.longValue;
					for (var i = 0; i < count; i++)
					{
						if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = nullValueRes;
						}
						else
						{
							// Float amounts are truncated toward zero to int, as in the double
							// overload, before they are multiplied by mult.
							res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * mult);
						}
					}
				}
				else
				{
					for (var i = 0; i < count; i++)
					{
						res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * mult);
					}
				}
			}
		}

		/// <summary>
		/// Handles a decimal amount. The tick step is converted to decimal, so the sum is exact in
		/// decimal until the final cast.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
		{
			if ((int)this._part >= 2)
			{
				var timeInPart = DateTimeOperation.TicksPerPart[(int)this._part];

				if (this._allowNull)
				{
					var allowNull1 = this._columns[0].AllowNull;
					var allowNull2 = this._columns[1].AllowNull;
					var nullValue1 = allowNull1 ? this._columns[0].NullValue.longValue : 0;
					var nullValue2 = allowNull2 ? this._columns[1].NullValue.decimalValue : 0;
					var nullValueRes = this._resultColumn.NullValue.longValue;
					for (var i = 0; i < count; i++)
					{
						if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = nullValueRes;
						}
						else
						{
							// The decimal-to-long cast truncates toward zero and throws
							// OverflowException if the sum falls outside the long range.
							res[i] = (long)(col1[i] + timeInPart * col2[i]);
						}
					}
				}
				else
				{
					for (var i = 0; i < count; i++)
					{
						res[i] = (long)(col1[i] + timeInPart * col2[i]);
					}
				}
			}
			else
			{
				var mult = (this._part == DateTimeOperation.Parts.Month) ? 1 : 12;
				if (this._allowNull)
				{
					var allowNull1 = this._columns[0].AllowNull;
					var allowNull2 = this._columns[1].AllowNull;
					var nullValue1 = allowNull1 ? this._columns[0].NullValue.longValue : 0;
					var nullValue2 = allowNull2 ? this._columns[1].NullValue.decimalValue : 0;
					var nullValueRes = this._resultColumn.NullValue.longValue;
					for (var i = 0; i < count; i++)
					{
						if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						{
							res[i] = nullValueRes;
						}
						else
						{
							// The int cast on a decimal truncates toward zero and throws
							// OverflowException for amounts outside the int range.
							res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * mult);
						}
					}
				}
				else
				{
					for (var i = 0; i < count; i++)
					{
						res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * mult);
					}
				}
			}
		}
	}
	#endregion
}
