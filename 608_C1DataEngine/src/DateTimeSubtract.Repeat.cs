/*
 * Subtracts a per-row count of date/time parts from a column of long date values and writes the
 * shifted values to a result array. For day-sized and smaller parts, each overload scales the
 * second column by the matching TicksPerPart entry and subtracts it. For months and years it calls
 * DateTimePart.AddMonths with a negated month count instead. Every overload has the same shape and
 * differs only in the element type of the second column and how that type is converted. When nulls
 * are allowed, a sentinel in either input gives the result column's sentinel. Each loop stops
 * early once the shared _cancelled flag is set.
 */
using System.Reflection;

namespace C1.DataEngine
{
	/// <summary>
	/// Holds no state of its own: the part, the columns, the null flag and the cancel flag all come
	/// from DateTimeOperation, and each Op overload reads them on every call.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class DateTimeSubtract : DateTimeOperation
	{
		#region Constructors

		/// <summary>
		/// Binds both input columns, the part to subtract and the result column name through the
		/// base class, then sets the operation name.
		/// </summary>
		public DateTimeSubtract(ColumnImpl column1, ColumnImpl column2, Parts part, string resultColumn)
			: base(column1, column2, part, resultColumn)
		{
			// name
			_name = "DateTimeSubtract";
		}

		/// <summary>
		/// Takes only the part; unlike the other constructor it passes no columns or result name to
		/// the base.
		/// </summary>
		public DateTimeSubtract(Parts part)
			: base(part)
		{
			_name = "DateTimeSubtract";
		}

		#endregion

		#region Operation

		/// <summary>
		/// Subtracts col2[i] units of _part from col1[i] for the first count rows. res must hold at
		/// least count items. Rows left unvisited after cancellation keep whatever res already
		/// held.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, long[] res, int count)
		{
			// Parts at or above Day have a fixed length, so a single multiply-and-subtract works.
			// Any part below Day goes to the calendar branch.
			if (_part >= Parts.Day)
			{
				// Example: with col2[i] = 3, res[i] = col1[i] - 3 * factor. The product is in long
				// arithmetic, so a very large col2 value wraps and is not caught.
				long factor = TicksPerPart[(int)_part];

				if (_allowNull)
				{
					// handle null values
					var alwaysNull1 = _columns[0].AllowNull;
					// A column's sentinel is read only if that column allows nulls. Otherwise the
					// sentinel stays 0, but the AllowNull test in the loop keeps that 0 from ever
					// matching.
					var alwaysNull2 = _columns[1].AllowNull;
					var value1 = alwaysNull1 ? _columns[0].NullValue.longValue : 0;
					var value2 = alwaysNull2 ? _columns[1].NullValue.longValue : 0;
					// A null row is written as the result column's own sentinel, not as either
					// input's.
					var newNull = _resultColumn.NullValue.longValue;

					for (int i = 0; i < count && !_cancelled; i++)
					{
						// If either input row equals its column's sentinel, the result row is null
						// and no arithmetic is done for that row.
						if ((alwaysNull1 && value1 == col1[i]) || (alwaysNull2 && value2 == col2[i]))
							res[i] = newNull;
						else res[i] = (col1[i] - factor * col2[i]);
					}
				}
				else
				{
					// normal operation
					for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - factor * col2[i]);
				}
			}
			else
			{
				// need to handle month/year in a different fashion
				int part = (_part == Parts.Month) ? 1 : 12;

				// Month and year have no fixed tick length, so the count is turned into months: 1
				// per unit for Month, 12 for every other part below Day. Example: Year with
				// col2[i] = 2 calls AddMonths(col1[i], -24).
				if (_allowNull)
				{
					// handle null values
					var alwaysNull1 = _columns[0].AllowNull;
					var alwaysNull2 = _columns[1].AllowNull;
					var value1 = alwaysNull1 ? _columns[0].NullValue.longValue : 0;
					var value2 = alwaysNull2 ? _columns[1].NullValue.longValue : 0;
					var newNull = _resultColumn.NullValue.longValue;

					for (int i = 0; i < count && !_cancelled; i++)
					{
						// The long count is cast to int before negation, so only its low 32 bits
						// reach AddMonths.
						if ((alwaysNull1 && value1 == col1[i]) || (alwaysNull2 && value2 == col2[i]))
							res[i] = newNull;
						else res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i] * part);
					}
				}
				else
				{
					// normal operation
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i] * part);
				}
			}
		}

		/// <summary>
		/// Same calculation as the long overload, but with an int count column. In the day branch
		/// the int is widened to long before the multiply.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, long[] res, int count)
		{
			if (_part >= Parts.Day)
			{
				long factor = TicksPerPart[(int)_part];

				if (_allowNull)
				{
					// handle null values
					var alwaysNull1 = _columns[0].AllowNull;
					var alwaysNull2 = _columns[1].AllowNull;
					var value1 = alwaysNull1 ? _columns[0].NullValue.longValue : 0;
					// The sentinel is read as an int so that it compares directly with the int
					// elements of col2.
					var value2 = alwaysNull2 ? _columns[1].NullValue.intValue : 0;
					var newNull = _resultColumn.NullValue.longValue;

					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((alwaysNull1 && value1 == col1[i]) || (alwaysNull2 && value2 == col2[i]))
							res[i] = newNull;
						else res[i] = (col1[i] - factor * col2[i]);
					}
				}
				else
				{
					// normal operation
					for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - factor * col2[i]);
				}
			}
			else
			{
				// need to handle month/year in a different fashion
				int part = (_part == Parts.Month) ? 1 : 12;

				if (_allowNull)
				{
					// handle null values
					var alwaysNull1 = _columns[0].AllowNull;
					var alwaysNull2 = _columns[1].AllowNull;
					var value1 = alwaysNull1 ? _columns[0].NullValue.longValue : 0;
					var value2 = alwaysNull2 ? _columns[1].NullValue.intValue : 0;
					var newNull = _resultColumn.NullValue.longValue;

					for (int i = 0; i < count && !_cancelled; i++)
					{
						// The month count -col2[i] * part is computed in int arithmetic and passed
						// to AddMonths unchanged.
						if ((alwaysNull1 && value1 == col1[i]) || (alwaysNull2 && value2 == col2[i]))
							res[i] = newNull;
						else res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * part);
					}
				}
				else
				{
					// normal operation
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * part);
				}
			}
		}

		/// <summary>
		/// Same as the int overload for short counts. C# promotes each short to int before negating
		/// or multiplying it.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, long[] res, int count)
		{
			if (_part >= Parts.Day)
			{
				long factor = TicksPerPart[(int)_part];

				if (_allowNull)
				{
					// handle null values
					var alwaysNull1 = _columns[0].AllowNull;
					var alwaysNull2 = _columns[1].AllowNull;
					var value1 = alwaysNull1 ? _columns[0].NullValue.longValue : 0;
					// If the column does not allow nulls, default(short) stands in for the
					// sentinel and is never matched.
					var value2 = alwaysNull2 ? _columns[1].NullValue.shortValue : default(short);
					var newNull = _resultColumn.NullValue.longValue;

					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((alwaysNull1 && value1 == col1[i]) || (alwaysNull2 && value2 == col2[i]))
							res[i] = newNull;
						else res[i] = (col1[i] - factor * col2[i]);
					}
				}
				else
				{
					// normal operation
					for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - factor * col2[i]);
				}
			}
			else
			{
				// need to handle month/year in a different fashion
				int part = (_part == Parts.Month) ? 1 : 12;

				if (_allowNull)
				{
					// handle null values
					var alwaysNull1 = _columns[0].AllowNull;
					var alwaysNull2 = _columns[1].AllowNull;
					var value1 = alwaysNull1 ? _columns[0].NullValue.longValue : 0;
					var value2 = alwaysNull2 ? _columns[1].NullValue.shortValue : default(short);
					var newNull = _resultColumn.NullValue.longValue;

					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((alwaysNull1 && value1 == col1[i]) || (alwaysNull2 && value2 == col2[i]))
							res[i] = newNull;
						else res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * part);
					}
				}
				else
				{
					// normal operation
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * part);
				}
			}
		}

		/// <summary>
		/// Same calculation for signed byte counts. Negative counts work: col2[i] = -1 moves the
		/// date forward by one part.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_part >= Parts.Day)
			{
				long factor = TicksPerPart[(int)_part];

				if (_allowNull)
				{
					// handle null values
					var alwaysNull1 = _columns[0].AllowNull;
					var alwaysNull2 = _columns[1].AllowNull;
					var value1 = alwaysNull1 ? _columns[0].NullValue.longValue : 0;
					// The sentinel is read as sbyte to match col2's element type.
					var value2 = alwaysNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
					var newNull = _resultColumn.NullValue.longValue;

					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((alwaysNull1 && value1 == col1[i]) || (alwaysNull2 && value2 == col2[i]))
							res[i] = newNull;
						else res[i] = (col1[i] - factor * col2[i]);
					}
				}
				else
				{
					// normal operation
					for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - factor * col2[i]);
				}
			}
			else
			{
				// need to handle month/year in a different fashion
				int part = (_part == Parts.Month) ? 1 : 12;

				if (_allowNull)
				{
					// handle null values
					var alwaysNull1 = _columns[0].AllowNull;
					var alwaysNull2 = _columns[1].AllowNull;
					var value1 = alwaysNull1 ? _columns[0].NullValue.longValue : 0;
					var value2 = alwaysNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
					var newNull = _resultColumn.NullValue.longValue;

					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((alwaysNull1 && value1 == col1[i]) || (alwaysNull2 && value2 == col2[i]))
							res[i] = newNull;
						else res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * part);
					}
				}
				else
				{
					// normal operation
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * part);
				}
			}
		}

		/// <summary>
		/// Same calculation for byte counts. Since a byte is never negative, this overload can only
		/// move dates backward or leave them as they are.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, long[] res, int count)
		{
			if (_part >= Parts.Day)
			{
				long factor = TicksPerPart[(int)_part];

				if (_allowNull)
				{
					// handle null values
					var alwaysNull1 = _columns[0].AllowNull;
					var alwaysNull2 = _columns[1].AllowNull;
					var value1 = alwaysNull1 ? _columns[0].NullValue.longValue : 0;
					// The sentinel is read as byte to match col2's element type.
					var value2 = alwaysNull2 ? _columns[1].NullValue.byteValue : default(byte);
					var newNull = _resultColumn.NullValue.longValue;

					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((alwaysNull1 && value1 == col1[i]) || (alwaysNull2 && value2 == col2[i]))
							res[i] = newNull;
						else res[i] = (col1[i] - factor * col2[i]);
					}
				}
				else
				{
					// normal operation
					for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - factor * col2[i]);
				}
			}
			else
			{
				// need to handle month/year in a different fashion
				int part = (_part == Parts.Month) ? 1 : 12;

				if (_allowNull)
				{
					// handle null values
					var alwaysNull1 = _columns[0].AllowNull;
					var alwaysNull2 = _columns[1].AllowNull;
					var value1 = alwaysNull1 ? _columns[0].NullValue.longValue : 0;
					var value2 = alwaysNull2 ? _columns[1].NullValue.byteValue : default(byte);
					var newNull = _resultColumn.NullValue.longValue;

					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((alwaysNull1 && value1 == col1[i]) || (alwaysNull2 && value2 == col2[i]))
							res[i] = newNull;
						else res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * part);
					}
				}
				else
				{
					// normal operation
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * part);
				}
			}
		}

		/// <summary>
		/// Treats each char's numeric code as the count. C# promotes char to int, so both branches
		/// use that code value.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, long[] res, int count)
		{
			if (_part >= Parts.Day)
			{
				long factor = TicksPerPart[(int)_part];

				if (_allowNull)
				{
					// handle null values
					var alwaysNull1 = _columns[0].AllowNull;
					var alwaysNull2 = _columns[1].AllowNull;
					var value1 = alwaysNull1 ? _columns[0].NullValue.longValue : 0;
					// The sentinel is read as a char so the comparison works on code values.
					var value2 = alwaysNull2 ? _columns[1].NullValue.charValue : default(char);
					var newNull = _resultColumn.NullValue.longValue;

					for (int i = 0; i < count && !_cancelled; i++)
					{
						// For example, a char with code 2 and part Day subtracts 2 * factor from
						// col1[i].
						if ((alwaysNull1 && value1 == col1[i]) || (alwaysNull2 && value2 == col2[i]))
							res[i] = newNull;
						else res[i] = (col1[i] - factor * col2[i]);
					}
				}
				else
				{
					// normal operation
					for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - factor * col2[i]);
				}
			}
			else
			{
				// need to handle month/year in a different fashion
				int part = (_part == Parts.Month) ? 1 : 12;

				if (_allowNull)
				{
					// handle null values
					var alwaysNull1 = _columns[0].AllowNull;
					var alwaysNull2 = _columns[1].AllowNull;
					var value1 = alwaysNull1 ? _columns[0].NullValue.longValue : 0;
					var value2 = alwaysNull2 ? _columns[1].NullValue.charValue : default(char);
					var newNull = _resultColumn.NullValue.longValue;

					for (int i = 0; i < count && !_cancelled; i++)
					{
						if ((alwaysNull1 && value1 == col1[i]) || (alwaysNull2 && value2 == col2[i]))
							res[i] = newNull;
						else res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * part);
					}
				}
				else
				{
					// normal operation
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * part);
				}
			}
		}

		/// <summary>
		/// With double counts, the day-sized branch keeps fractions: col2[i] = 1.5 subtracts 1.5 *
		/// factor. The calendar branch does not.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, long[] res, int count)
		{
			if (_part >= Parts.Day)
			{
				long factor = TicksPerPart[(int)_part];

				if (_allowNull)
				{
					// handle null values
					var alwaysNull1 = _columns[0].AllowNull;
					var alwaysNull2 = _columns[1].AllowNull;
					var value1 = alwaysNull1 ? _columns[0].NullValue.longValue : 0;
					// The sentinel is compared with == as a double, so a row counts as null only
					// when it matches the sentinel exactly.
					var value2 = alwaysNull2 ? _columns[1].NullValue.doubleValue : 0;
					var newNull = _resultColumn.NullValue.longValue;

					for (int i = 0; i < count && !_cancelled; i++)
					{
						// col1[i] is converted to double before the subtraction, and the
						// difference is cast back to long in an unchecked context.
						if ((alwaysNull1 && value1 == col1[i]) || (alwaysNull2 && value2 == col2[i]))
							res[i] = newNull;
						else res[i] = unchecked((long)(col1[i] - factor * col2[i]));
					}
				}
				else
				{
					// normal operation
					for (int i = 0; i < count && !_cancelled; i++) res[i] = unchecked((long)(col1[i] - factor * col2[i]));
				}
			}
			else
			{
				// need to handle month/year in a different fashion
				int part = (_part == Parts.Month) ? 1 : 12;

				if (_allowNull)
				{
					// handle null values
					var alwaysNull1 = _columns[0].AllowNull;
					var alwaysNull2 = _columns[1].AllowNull;
					var value1 = alwaysNull1 ? _columns[0].NullValue.longValue : 0;
					var value2 = alwaysNull2 ? _columns[1].NullValue.doubleValue : 0;
					var newNull = _resultColumn.NullValue.longValue;

					for (int i = 0; i < count && !_cancelled; i++)
					{
						// The (int) cast truncates toward zero, so a count of 2.7 moves the date
						// back by 2 months for Month, or 24 months for Year.
						if ((alwaysNull1 && value1 == col1[i]) || (alwaysNull2 && value2 == col2[i]))
							res[i] = newNull;
						else res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i] * part);
					}
				}
				else
				{
					// normal operation
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i] * part);
				}
			}
		}

		/// <summary>
		/// Same as the double overload for float counts. Each float is widened to double before it
		/// is multiplied by the factor.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, long[] res, int count)
		{
			if (_part >= Parts.Day)
			{
				long factor = TicksPerPart[(int)_part];

				if (_allowNull)
				{
					// handle null values
					var alwaysNull1 = _columns[0].AllowNull;
					var alwaysNull2 = _columns[1].AllowNull;
					var value1 = alwaysNull1 ? _columns[0].NullValue.longValue : 0;
					var value2 = alwaysNull2 ? _columns[1].NullValue.floatValue : 0;
					var newNull = _resultColumn.NullValue.longValue;

					for (int i = 0; i < count && !_cancelled; i++)
					{
						// Casting col2[i] to double first makes the whole expression use double
						// arithmetic instead of float. For example, 0.5 subtracts half of factor.
						if ((alwaysNull1 && value1 == col1[i]) || (alwaysNull2 && value2 == col2[i]))
							res[i] = newNull;
						else res[i] = unchecked((long)(col1[i] - factor * (double)col2[i]));
					}
				}
				else
				{
					// normal operation
					for (int i = 0; i < count && !_cancelled; i++) res[i] = unchecked((long)(col1[i] - factor * (double)col2[i]));
				}
			}
			else
			{
				// need to handle month/year in a different fashion
				int part = (_part == Parts.Month) ? 1 : 12;

				if (_allowNull)
				{
					// handle null values
					var alwaysNull1 = _columns[0].AllowNull;
					var alwaysNull2 = _columns[1].AllowNull;
					var value1 = alwaysNull1 ? _columns[0].NullValue.longValue : 0;
					var value2 = alwaysNull2 ? _columns[1].NullValue.floatValue : 0;
					var newNull = _resultColumn.NullValue.longValue;

					for (int i = 0; i < count && !_cancelled; i++)
					{
						// As in the double overload, the float count is truncated to int before it
						// is scaled to months.
						if ((alwaysNull1 && value1 == col1[i]) || (alwaysNull2 && value2 == col2[i]))
							res[i] = newNull;
						else res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i] * part);
					}
				}
				else
				{
					// normal operation
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i] * part);
				}
			}
		}

		/// <summary>
		/// With decimal counts, the day-sized branch computes factor * col2[i] and the subtraction
		/// in decimal, then converts the result to long.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
		{
			if (_part >= Parts.Day)
			{
				long factor = TicksPerPart[(int)_part];

				if (_allowNull)
				{
					// handle null values
					var alwaysNull1 = _columns[0].AllowNull;
					var alwaysNull2 = _columns[1].AllowNull;
					var value1 = alwaysNull1 ? _columns[0].NullValue.longValue : 0;
					// decimal.Zero fills the sentinel slot when the second column does not allow
					// nulls; the AllowNull test keeps it from matching.
					var value2 = alwaysNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
					var newNull = _resultColumn.NullValue.longValue;

					for (int i = 0; i < count && !_cancelled; i++)
					{
						// For example, col2[i] = 0.25 subtracts a quarter of factor before the
						// result is converted to long.
						if ((alwaysNull1 && value1 == col1[i]) || (alwaysNull2 && value2 == col2[i]))
							res[i] = newNull;
						else res[i] = unchecked((long)(col1[i] - factor * col2[i]));
					}
				}
				else
				{
					// normal operation
					for (int i = 0; i < count && !_cancelled; i++) res[i] = unchecked((long)(col1[i] - factor * col2[i]));
				}
			}
			else
			{
				// need to handle month/year in a different fashion
				int part = (_part == Parts.Month) ? 1 : 12;

				if (_allowNull)
				{
					// handle null values
					var alwaysNull1 = _columns[0].AllowNull;
					var alwaysNull2 = _columns[1].AllowNull;
					var value1 = alwaysNull1 ? _columns[0].NullValue.longValue : 0;
					var value2 = alwaysNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
					var newNull = _resultColumn.NullValue.longValue;

					for (int i = 0; i < count && !_cancelled; i++)
					{
						// The explicit (int) conversion drops the decimal's fraction, so 1.9 years
						// becomes 12 months, not 22.
						if ((alwaysNull1 && value1 == col1[i]) || (alwaysNull2 && value2 == col2[i]))
							res[i] = newNull;
						else res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i] * part);
					}
				}
				else
				{
					// normal operation
					for (int i = 0; i < count && !_cancelled; i++)
						res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i] * part);
				}
			}
		}

		#endregion
	}
}
