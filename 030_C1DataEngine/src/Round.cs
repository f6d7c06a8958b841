/*
 * Rounds numeric column values to a set number of decimal places, with halves rounded away from
 * zero, as an operation that reads one column and writes another. The constructors turn the
 * precision into a scale step. Each Op overload walks count input elements through a raw pointer
 * and writes the rounded value, converted to the output element type, into the same index of the
 * result pointer. Precision 0 takes a shorter branch that only adds or subtracts one half and
 * truncates. Other precisions divide by the scale, round, and multiply back. GetProperties writes
 * the precision as "precisionParam: N" text, and Deserialize parses that same form from column
 * metadata to rebuild the operation.
 */
using System;
using System.Text.RegularExpressions;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// One source column goes in and one result column comes out, as passed to the base
	/// constructor. Initialize sets the rounding state once, and after that the Op overloads only
	/// read it. The static regex is shared by all instances and is used only by Deserialize.
	/// </summary>
	[DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class Round : UnaryOperation
	{
		/// <summary>
		/// Group 1 optionally matches any earlier properties ending in a comma and whitespace.
		/// Group 2 captures an optionally negative integer after "precisionParam: ". For "x: 1,
		/// precisionParam: -2", group 2 is "-2". The pattern is not anchored, so any text after the
		/// number is ignored.
		/// </summary>
		static Regex regex = new Regex(@"(.*,\s)?precisionParam:\s(-?\d+)");

		#region Constructors
		/// <summary>
		/// Precision as given, kept so GetProperties can write it back out; the rounding loops read
		/// only _level and _mid.
		/// </summary>
		private int _precision;
		/// <summary>
		/// Scale step: 0 for precision 0, which selects the shorter loops, otherwise 10 to the
		/// power of minus precision, so 2 gives about 0.01 and -1 gives 10. Both constructors call
		/// Initialize, so the -1 start value is replaced before any Op can run.
		/// </summary>
		double _level = -1;
		/// <summary>
		/// Half step, added to non-negative values and subtracted from negative ones before the
		/// long cast truncates toward zero; this gives half-away-from-zero rounding.
		/// </summary>
		double _mid = 0.5;

		/// <summary>
		/// Passes the column objects to the base constructor, then derives the rounding state from
		/// the precision.
		/// </summary>
		public Round(Column column, Column resultColumn, int precision)
			: base(column, resultColumn)
		{
			Initialize(precision);
		}
		/// <summary>
		/// Same as the column-object constructor, but the columns are named by string; Deserialize
		/// uses this form with names taken from stored metadata.
		/// </summary>
		public Round(string column, string resultColumn, int precision)
			: base(column, resultColumn)
		{
			Initialize(precision);
		}
		/// <summary>
		/// Sets the operation name and both precision fields. It must run before any Op call,
		/// because every loop branches on _level.
		/// </summary>
		void Initialize(int precision)
		{
			// The name embeds the precision, for example "rnd2" or "rnd-1", so operations with
			// different precisions get different names.
			_name = "rnd" + precision;
			_precision = precision;
			// Precision 0 gets level 0 rather than 10^0 = 1, so the Op overloads can skip the
			// divide and multiply. Positive precisions give fractional levels, and negative ones
			// round to tens, hundreds and so on.
			if (precision == 0)
				_level = 0;
			else
				_level = Math.Pow(10, -1.0 * precision);
		}
		#endregion

		#region Method Overrides

		/// <summary>
		/// Appends "precisionParam: N" to the base class's property text, in exactly the form the
		/// regex in Deserialize looks for.
		/// </summary>
		public override string GetProperties()
		{
			var props = base.GetProperties();
			// A non-empty base string gets a ", " separator, which matches the optional prefix
			// group of the regex; null or empty becomes "". For base text "a: 1" and precision 2,
			// the result is "a: 1, precisionParam: 2".
			if (!string.IsNullOrEmpty(props))
				props += ", ";
			else
				props = "";

			return props + "precisionParam: " + _precision;
		}

        /// <summary>
        /// Rebuilds a Round from column metadata, returning null when the property text has no
        /// precisionParam entry. The source column is the first entry of info.OperationColumns, and
        /// the result column is info.FullName.
        /// </summary>
        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            Match m = regex.Match(info.OperationProperties);
            Round round = null;
            // A precision is read only when the match succeeded and group 2 captured the number.
            if (m.Success && m.Groups.Count == 3 && m.Groups[2].Success)
            {
                int precision;
                // The regex already limits group 2 to digits with an optional minus sign, so
                // parsing fails only when the number is outside the int range; the precision then
                // falls back to 0.
                precision = int.TryParse(m.Groups[2].Value, out precision) ? precision : 0;
                return new Round(info.OperationColumns[0], info.FullName, precision);
            }
            // round is still null here, so text without a precision yields null rather than an
            // exception.
            return round;
        }
		#endregion


		/// <summary>
		/// Long to long. At precision 0, value + 0.5 turns the long into a double, and truncation
		/// gives back the same whole number, so integer inputs change only on the scaled branch. A
		/// count of 0 or less writes nothing.
		/// </summary>
		unsafe internal override void Op(long* values, long* res, long count)
		{
			// The precision test is made once per call rather than once per element, so each loop
			// holds only its own arithmetic.
			if (_level == 0)
			{
				for (long i = 0; i < count; i++)
				{
					long value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (long i = 0; i < count; i++)
				{
					long value = values[i];
					// At precision -1 the level is 10: 987 / 10 = 98.7, plus 0.5 is 99.2,
					// truncated to 99, times 10 is 990.0, then cast to 990.
					if (value >= 0)
						res[i] = (long)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (long)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Long to int: same rounding, with the final value narrowed by an int cast. At precision
		/// -2, 1250 becomes 12.5 + 0.5 = 13, so 1300.
		/// </summary>
		unsafe internal override void Op(long* values, int* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					long value = values[i];
					if (value >= 0)
						res[i] = (int)(long)(value + _mid);
					else
						res[i] = (int)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					long value = values[i];
					if (value >= 0)
						res[i] = (int)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (int)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Long to short: -1234 at precision -2 gives -12.34 - 0.5 = -12.84, truncated toward zero
		/// to -12, times 100 is -1200.
		/// </summary>
		unsafe internal override void Op(long* values, short* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					long value = values[i];
					if (value >= 0)
						res[i] = (short)(long)(value + _mid);
					else
						res[i] = (short)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					long value = values[i];
					if (value >= 0)
						res[i] = (short)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (short)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Long to byte: 47 at precision -1 gives 4.7 + 0.5 = 5.2, truncated to 5, so 50 goes into
		/// the byte slot.
		/// </summary>
		unsafe internal override void Op(long* values, byte* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					long value = values[i];
					if (value >= 0)
						res[i] = (byte)(long)(value + _mid);
					else
						res[i] = (byte)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					long value = values[i];
					if (value >= 0)
						res[i] = (byte)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (byte)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Long to char: the rounded number is stored as a char code. 65 at precision -1 gives 6.5
		/// + 0.5 = 7, times 10, so code 70.
		/// </summary>
		unsafe internal override void Op(long* values, char* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					long value = values[i];
					if (value >= 0)
						res[i] = (char)(long)(value + _mid);
					else
						res[i] = (char)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					long value = values[i];
					if (value >= 0)
						res[i] = (char)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (char)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Long to double: in the precision-0 branch the truncated long is widened to double on
		/// assignment. At precision -3, 4500 gives 4.5 + 0.5 = 5, so 5000.0.
		/// </summary>
		unsafe internal override void Op(long* values, double* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					long value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					long value = values[i];
					if (value >= 0)
						res[i] = (double)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (double)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Long to float: -15 at precision -1 gives -1.5 - 0.5 = -2, times 10, so -20; the half
		/// goes away from zero.
		/// </summary>
		unsafe internal override void Op(long* values, float* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					long value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					long value = values[i];
					if (value >= 0)
						res[i] = (float)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (float)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Long to decimal: the value arrives by an implicit long conversion at precision 0 and by
		/// an explicit cast otherwise. 149 at precision -2 gives 1.49 + 0.5 = 1.99, truncated to 1,
		/// so 100.
		/// </summary>
		unsafe internal override void Op(long* values, decimal* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					long value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					long value = values[i];
					if (value >= 0)
						res[i] = (decimal)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (decimal)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Int to long: dividing by the double level promotes the int. -35 at precision -1 gives
		/// -3.5 - 0.5 = -4, so -40.
		/// </summary>
		unsafe internal override void Op(int* values, long* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					int value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					int value = values[i];
					if (value >= 0)
						res[i] = (long)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (long)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Int to int: at precision 0, 17 + 0.5 = 17.5 truncates back to 17. At precision -1, 17 /
		/// 10 = 1.7, plus 0.5 is 2.2, so 20.
		/// </summary>
		unsafe internal override void Op(int* values, int* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					int value = values[i];
					if (value >= 0)
						res[i] = (int)(long)(value + _mid);
					else
						res[i] = (int)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					int value = values[i];
					if (value >= 0)
						res[i] = (int)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (int)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Int to short: a positive precision leaves whole numbers as they are. 7 / 0.1 is about
		/// 70, plus 0.5 truncates to 70, and times 0.1 is about 7, which the short cast keeps as 7.
		/// </summary>
		unsafe internal override void Op(int* values, short* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					int value = values[i];
					if (value >= 0)
						res[i] = (short)(long)(value + _mid);
					else
						res[i] = (short)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					int value = values[i];
					if (value >= 0)
						res[i] = (short)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (short)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Int to byte: 249 at precision -1 gives 24.9 + 0.5 = 25.4, truncated to 25, so 250.
		/// </summary>
		unsafe internal override void Op(int* values, byte* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					int value = values[i];
					if (value >= 0)
						res[i] = (byte)(long)(value + _mid);
					else
						res[i] = (byte)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					int value = values[i];
					if (value >= 0)
						res[i] = (byte)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (byte)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Int to char: the result is written as a char code. At precision -2, 449 gives 4.49 + 0.5
		/// = 4.99, truncated to 4, so 400.
		/// </summary>
		unsafe internal override void Op(int* values, char* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					int value = values[i];
					if (value >= 0)
						res[i] = (char)(long)(value + _mid);
					else
						res[i] = (char)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					int value = values[i];
					if (value >= 0)
						res[i] = (char)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (char)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Int to double: at precision 0 the int comes back as itself, stored as a double. At
		/// precision -1, 5 gives 0.5 + 0.5 = 1, so 10.0.
		/// </summary>
		unsafe internal override void Op(int* values, double* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					int value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					int value = values[i];
					if (value >= 0)
						res[i] = (double)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (double)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Int to float: -44 at precision -1 gives -4.4 - 0.5 = -4.9, truncated toward zero to -4,
		/// so -40.
		/// </summary>
		unsafe internal override void Op(int* values, float* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					int value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					int value = values[i];
					if (value >= 0)
						res[i] = (float)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (float)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Int to decimal: 2500 at precision -3 gives 2.5 + 0.5 = 3, so 3000, which reaches decimal
		/// through the double product.
		/// </summary>
		unsafe internal override void Op(int* values, decimal* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					int value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					int value = values[i];
					if (value >= 0)
						res[i] = (decimal)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (decimal)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Short to long: the short is promoted before the sign test and the division. -5 at
		/// precision -1 gives -0.5 - 0.5 = -1, so -10.
		/// </summary>
		unsafe internal override void Op(short* values, long* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					short value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					short value = values[i];
					if (value >= 0)
						res[i] = (long)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (long)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Short to int: 300 at precision -2 gives 3 + 0.5 = 3.5, truncated to 3, so 300 comes back
		/// unchanged.
		/// </summary>
		unsafe internal override void Op(short* values, int* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					short value = values[i];
					if (value >= 0)
						res[i] = (int)(long)(value + _mid);
					else
						res[i] = (int)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					short value = values[i];
					if (value >= 0)
						res[i] = (int)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (int)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Short to short: precision 0 returns the input. At precision -1, 1995 gives 199.5 + 0.5 =
		/// 200, so 2000.
		/// </summary>
		unsafe internal override void Op(short* values, short* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					short value = values[i];
					if (value >= 0)
						res[i] = (short)(long)(value + _mid);
					else
						res[i] = (short)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					short value = values[i];
					if (value >= 0)
						res[i] = (short)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (short)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Short to byte: 96 at precision -1 gives 9.6 + 0.5 = 10.1, truncated to 10, so 100.
		/// </summary>
		unsafe internal override void Op(short* values, byte* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					short value = values[i];
					if (value >= 0)
						res[i] = (byte)(long)(value + _mid);
					else
						res[i] = (byte)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					short value = values[i];
					if (value >= 0)
						res[i] = (byte)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (byte)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Short to char: 12 at precision -1 gives 1.2 + 0.5 = 1.7, truncated to 1, so code 10.
		/// </summary>
		unsafe internal override void Op(short* values, char* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					short value = values[i];
					if (value >= 0)
						res[i] = (char)(long)(value + _mid);
					else
						res[i] = (char)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					short value = values[i];
					if (value >= 0)
						res[i] = (char)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (char)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Short to double: -150 at precision -2 gives -1.5 - 0.5 = -2, so -200.0.
		/// </summary>
		unsafe internal override void Op(short* values, double* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					short value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					short value = values[i];
					if (value >= 0)
						res[i] = (double)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (double)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Short to float: 251 at precision -1 gives 25.1 + 0.5 = 25.6, truncated to 25, so 250.
		/// </summary>
		unsafe internal override void Op(short* values, float* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					short value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					short value = values[i];
					if (value >= 0)
						res[i] = (float)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (float)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Short to decimal: -7 at precision 0 gives -7.5, which truncates toward zero back to -7,
		/// so whole inputs pass through unchanged.
		/// </summary>
		unsafe internal override void Op(short* values, decimal* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					short value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					short value = values[i];
					if (value >= 0)
						res[i] = (decimal)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (decimal)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Byte to long: 200 at precision -2 gives 2 + 0.5 = 2.5, truncated to 2, so 200.
		/// </summary>
		unsafe internal override void Op(byte* values, long* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					byte value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					byte value = values[i];
					if (value >= 0)
						res[i] = (long)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (long)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Byte to int: 255 at precision -1 gives 25.5 + 0.5 = 26, times 10 is 260, which fits the
		/// int result.
		/// </summary>
		unsafe internal override void Op(byte* values, int* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					byte value = values[i];
					if (value >= 0)
						res[i] = (int)(long)(value + _mid);
					else
						res[i] = (int)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					byte value = values[i];
					if (value >= 0)
						res[i] = (int)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (int)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Byte to short: 35 at precision -1 gives 3.5 + 0.5 = 4, so 40; the half step rounds up.
		/// </summary>
		unsafe internal override void Op(byte* values, short* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					byte value = values[i];
					if (value >= 0)
						res[i] = (short)(long)(value + _mid);
					else
						res[i] = (short)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					byte value = values[i];
					if (value >= 0)
						res[i] = (short)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (short)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Byte to byte: precision 0 returns the byte itself. At precision -1, 14 gives 1.4 + 0.5 =
		/// 1.9, truncated to 1, so 10.
		/// </summary>
		unsafe internal override void Op(byte* values, byte* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					byte value = values[i];
					if (value >= 0)
						res[i] = (byte)(long)(value + _mid);
					else
						res[i] = (byte)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					byte value = values[i];
					if (value >= 0)
						res[i] = (byte)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (byte)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Byte to char: 99 at precision -1 gives 9.9 + 0.5 = 10.4, truncated to 10, so code 100.
		/// </summary>
		unsafe internal override void Op(byte* values, char* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					byte value = values[i];
					if (value >= 0)
						res[i] = (char)(long)(value + _mid);
					else
						res[i] = (char)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					byte value = values[i];
					if (value >= 0)
						res[i] = (char)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (char)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Byte to double: 51 at precision -2 gives 0.51 + 0.5 = 1.01, truncated to 1, so 100.0.
		/// </summary>
		unsafe internal override void Op(byte* values, double* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					byte value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					byte value = values[i];
					if (value >= 0)
						res[i] = (double)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (double)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Byte to float: 8 at precision -1 gives 0.8 + 0.5 = 1.3, truncated to 1, so 10.
		/// </summary>
		unsafe internal override void Op(byte* values, float* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					byte value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					byte value = values[i];
					if (value >= 0)
						res[i] = (float)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (float)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Byte to decimal: 4 at precision -1 gives 0.4 + 0.5 = 0.9, truncated to 0, so the result
		/// is 0.
		/// </summary>
		unsafe internal override void Op(byte* values, decimal* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					byte value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					byte value = values[i];
					if (value >= 0)
						res[i] = (decimal)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (decimal)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Char to long: the char's numeric code is the number rounded. Code 66 at precision -1
		/// gives 6.6 + 0.5 = 7.1, truncated to 7, so 70.
		/// </summary>
		unsafe internal override void Op(char* values, long* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					char value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					char value = values[i];
					if (value >= 0)
						res[i] = (long)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (long)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Char to int: code 125 at precision -1 gives 12.5 + 0.5 = 13, so 130.
		/// </summary>
		unsafe internal override void Op(char* values, int* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					char value = values[i];
					if (value >= 0)
						res[i] = (int)(long)(value + _mid);
					else
						res[i] = (int)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					char value = values[i];
					if (value >= 0)
						res[i] = (int)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (int)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Char to short: precision 0 copies the code, since 48 + 0.5 = 48.5 truncates back to 48.
		/// </summary>
		unsafe internal override void Op(char* values, short* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					char value = values[i];
					if (value >= 0)
						res[i] = (short)(long)(value + _mid);
					else
						res[i] = (short)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					char value = values[i];
					if (value >= 0)
						res[i] = (short)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (short)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Char to byte: code 97 at precision -1 gives 9.7 + 0.5 = 10.2, truncated to 10, so 100.
		/// </summary>
		unsafe internal override void Op(char* values, byte* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					char value = values[i];
					if (value >= 0)
						res[i] = (byte)(long)(value + _mid);
					else
						res[i] = (byte)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					char value = values[i];
					if (value >= 0)
						res[i] = (byte)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (byte)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Char to char: at precision -1, code 73 gives 7.3 + 0.5 = 7.8, truncated to 7, so code
		/// 70. Precision 0 leaves each code as it is.
		/// </summary>
		unsafe internal override void Op(char* values, char* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					char value = values[i];
					if (value >= 0)
						res[i] = (char)(long)(value + _mid);
					else
						res[i] = (char)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					char value = values[i];
					if (value >= 0)
						res[i] = (char)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (char)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Char to double: code 250 at precision -2 gives 2.5 + 0.5 = 3, so 300.0.
		/// </summary>
		unsafe internal override void Op(char* values, double* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					char value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					char value = values[i];
					if (value >= 0)
						res[i] = (double)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (double)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Char to float: code 32 at precision -1 gives 3.2 + 0.5 = 3.7, truncated to 3, so 30.
		/// </summary>
		unsafe internal override void Op(char* values, float* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					char value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					char value = values[i];
					if (value >= 0)
						res[i] = (float)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (float)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Char to decimal: code 1000 at precision -3 gives 1 + 0.5 = 1.5, truncated to 1, so 1000.
		/// </summary>
		unsafe internal override void Op(char* values, decimal* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					char value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					char value = values[i];
					if (value >= 0)
						res[i] = (decimal)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (decimal)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Double to long: precision 0 rounds halves away from zero. 2.5 + 0.5 = 3 gives 3, -2.5 -
		/// 0.5 = -3 gives -3, and 2.49 + 0.5 = 2.99 truncates to 2.
		/// </summary>
		unsafe internal override void Op(double* values, long* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					double value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					double value = values[i];
					// At precision 2, 3.14159 / 0.01 is about 314.159; plus 0.5 truncates to 314,
					// times 0.01 is about 3.14, and the long cast then keeps 3.
					if (value >= 0)
						res[i] = (long)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (long)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Double to int: a fractional digit survives only until the int cast. At precision 1, 2.46
		/// gives about 24.6 + 0.5, truncated to 25, which is about 2.5, then 2.
		/// </summary>
		unsafe internal override void Op(double* values, int* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					double value = values[i];
					if (value >= 0)
						res[i] = (int)(long)(value + _mid);
					else
						res[i] = (int)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					double value = values[i];
					if (value >= 0)
						res[i] = (int)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (int)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Double to short: -7.5 at precision 0 gives -8. At precision -1, -75.0 gives -7.5 - 0.5 =
		/// -8, so -80.
		/// </summary>
		unsafe internal override void Op(double* values, short* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					double value = values[i];
					if (value >= 0)
						res[i] = (short)(long)(value + _mid);
					else
						res[i] = (short)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					double value = values[i];
					if (value >= 0)
						res[i] = (short)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (short)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Double to byte: at precision 0, 0.49 gives 0.99, truncated to 0, while 0.5 gives 1.
		/// </summary>
		unsafe internal override void Op(double* values, byte* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					double value = values[i];
					if (value >= 0)
						res[i] = (byte)(long)(value + _mid);
					else
						res[i] = (byte)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					double value = values[i];
					if (value >= 0)
						res[i] = (byte)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (byte)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Double to char: 64.7 at precision 0 gives 65.2, truncated to 65, stored as code 65.
		/// </summary>
		unsafe internal override void Op(double* values, char* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					double value = values[i];
					if (value >= 0)
						res[i] = (char)(long)(value + _mid);
					else
						res[i] = (char)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					double value = values[i];
					if (value >= 0)
						res[i] = (char)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (char)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Double to double: at precision 2, -1.236 / 0.01 is about -123.6; minus 0.5 is about
		/// -124.1, truncated to -124, times 0.01 is about -1.24.
		/// </summary>
		unsafe internal override void Op(double* values, double* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					double value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					double value = values[i];
					if (value >= 0)
						res[i] = (double)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (double)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Double to float: the double result is narrowed to float. At precision 3, 0.12345 gives
		/// about 123.45 + 0.5, truncated to 123, so about 0.123.
		/// </summary>
		unsafe internal override void Op(double* values, float* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					double value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					double value = values[i];
					if (value >= 0)
						res[i] = (float)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (float)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Double to decimal: at precision 0, 9.5 becomes 10 and -9.5 becomes -10 before the long
		/// converts to decimal.
		/// </summary>
		unsafe internal override void Op(double* values, decimal* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					double value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					double value = values[i];
					if (value >= 0)
						res[i] = (decimal)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (decimal)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Float to long: the float is widened to double, because _mid and _level are doubles. At
		/// precision 0, 3.5f gives 4 and -3.5f gives -4.
		/// </summary>
		unsafe internal override void Op(float* values, long* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					float value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					float value = values[i];
					if (value >= 0)
						res[i] = (long)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (long)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Float to int: 1.76f at precision 1 gives about 17.6 + 0.5 = 18.1, truncated to 18, which
		/// is about 1.8, then 1 as an int.
		/// </summary>
		unsafe internal override void Op(float* values, int* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					float value = values[i];
					if (value >= 0)
						res[i] = (int)(long)(value + _mid);
					else
						res[i] = (int)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					float value = values[i];
					if (value >= 0)
						res[i] = (int)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (int)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Float to short: at precision 0, -0.5f gives -1.0, stored as -1, and 0.4f gives 0.9,
		/// stored as 0.
		/// </summary>
		unsafe internal override void Op(float* values, short* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					float value = values[i];
					if (value >= 0)
						res[i] = (short)(long)(value + _mid);
					else
						res[i] = (short)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					float value = values[i];
					if (value >= 0)
						res[i] = (short)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (short)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Float to byte: 12.5f at precision -1 gives 1.25 + 0.5 = 1.75, truncated to 1, so 10.
		/// </summary>
		unsafe internal override void Op(float* values, byte* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					float value = values[i];
					if (value >= 0)
						res[i] = (byte)(long)(value + _mid);
					else
						res[i] = (byte)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					float value = values[i];
					if (value >= 0)
						res[i] = (byte)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (byte)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Float to char: 97.6f at precision 0 gives about 98.1, truncated to 98, stored as code
		/// 98.
		/// </summary>
		unsafe internal override void Op(float* values, char* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					float value = values[i];
					if (value >= 0)
						res[i] = (char)(long)(value + _mid);
					else
						res[i] = (char)(long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					float value = values[i];
					if (value >= 0)
						res[i] = (char)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (char)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Float to double: at precision 1, 2.34f widens to about 2.34, giving about 23.4 + 0.5 =
		/// 23.9, truncated to 23, so about 2.3.
		/// </summary>
		unsafe internal override void Op(float* values, double* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					float value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					float value = values[i];
					if (value >= 0)
						res[i] = (double)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (double)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Float to float: 45f at precision -1 gives 4.5 + 0.5 = 5, so 50. The arithmetic runs in
		/// double before the cast back to float.
		/// </summary>
		unsafe internal override void Op(float* values, float* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					float value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					float value = values[i];
					if (value >= 0)
						res[i] = (float)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (float)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Float to decimal: -2.5f at precision 0 gives -3.0, truncated to -3, stored as decimal
		/// -3.
		/// </summary>
		unsafe internal override void Op(float* values, decimal* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					float value = values[i];
					if (value >= 0)
						res[i] = (long)(value + _mid);
					else
						res[i] = (long)(value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					float value = values[i];
					if (value >= 0)
						res[i] = (decimal)(((long)((value / _level) + _mid)) * _level);
					else
						res[i] = (decimal)(((long)((value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Decimal to long: C# has no arithmetic mixing decimal with the double fields, so each
		/// value is cast to double first. At precision 0, 7.5m gives 8 and -7.5m gives -8.
		/// </summary>
		unsafe internal override void Op(decimal* values, long* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					decimal value = values[i];
					if (value >= 0)
						res[i] = (long)((double)value + _mid);
					else
						res[i] = (long)((double)value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					decimal value = values[i];
					if (value >= 0)
						res[i] = (long)(((long)(((double)value / _level) + _mid)) * _level);
					else
						res[i] = (long)(((long)(((double)value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Decimal to int: 2.678m at precision 2 gives about 267.8 + 0.5 = 268.3, truncated to 268,
		/// which is about 2.68, then 2 as an int.
		/// </summary>
		unsafe internal override void Op(decimal* values, int* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					decimal value = values[i];
					if (value >= 0)
						res[i] = (int)(long)((double)value + _mid);
					else
						res[i] = (int)(long)((double)value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					decimal value = values[i];
					if (value >= 0)
						res[i] = (int)(((long)(((double)value / _level) + _mid)) * _level);
					else
						res[i] = (int)(((long)(((double)value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Decimal to short: -12.34m at precision 0 gives -12.84, truncated toward zero to -12.
		/// </summary>
		unsafe internal override void Op(decimal* values, short* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					decimal value = values[i];
					if (value >= 0)
						res[i] = (short)(long)((double)value + _mid);
					else
						res[i] = (short)(long)((double)value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					decimal value = values[i];
					if (value >= 0)
						res[i] = (short)(((long)(((double)value / _level) + _mid)) * _level);
					else
						res[i] = (short)(((long)(((double)value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Decimal to byte: at precision 0, 0.5m gives 1.0, so 1, while 0.49m gives 0.99, so 0.
		/// </summary>
		unsafe internal override void Op(decimal* values, byte* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					decimal value = values[i];
					if (value >= 0)
						res[i] = (byte)(long)((double)value + _mid);
					else
						res[i] = (byte)(long)((double)value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					decimal value = values[i];
					if (value >= 0)
						res[i] = (byte)(((long)(((double)value / _level) + _mid)) * _level);
					else
						res[i] = (byte)(((long)(((double)value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Decimal to char: 65.4m at precision 0 gives 65.9, truncated to 65, written as code 65.
		/// </summary>
		unsafe internal override void Op(decimal* values, char* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					decimal value = values[i];
					if (value >= 0)
						res[i] = (char)(long)((double)value + _mid);
					else
						res[i] = (char)(long)((double)value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					decimal value = values[i];
					if (value >= 0)
						res[i] = (char)(((long)(((double)value / _level) + _mid)) * _level);
					else
						res[i] = (char)(((long)(((double)value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Decimal to double: 1234.5m at precision -1 gives 123.45 + 0.5 = 123.95, truncated to
		/// 123, so 1230.0.
		/// </summary>
		unsafe internal override void Op(decimal* values, double* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					decimal value = values[i];
					if (value >= 0)
						res[i] = (long)((double)value + _mid);
					else
						res[i] = (long)((double)value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					decimal value = values[i];
					if (value >= 0)
						res[i] = (double)(((long)(((double)value / _level) + _mid)) * _level);
					else
						res[i] = (double)(((long)(((double)value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Decimal to float: -0.37m at precision 1 gives about -3.7 - 0.5 = -4.2, truncated toward
		/// zero to -4, so about -0.4.
		/// </summary>
		unsafe internal override void Op(decimal* values, float* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					decimal value = values[i];
					if (value >= 0)
						res[i] = (long)((double)value + _mid);
					else
						res[i] = (long)((double)value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					decimal value = values[i];
					if (value >= 0)
						res[i] = (float)(((long)(((double)value / _level) + _mid)) * _level);
					else
						res[i] = (float)(((long)(((double)value / _level) - _mid)) * _level);
				}
			}
		}

		/// <summary>
		/// Decimal to decimal: the value goes through double and back. At precision 2, 19.994m
		/// gives about 1999.4 + 0.5 = 1999.9, truncated to 1999, times 0.01, so about 19.99.
		/// </summary>
		unsafe internal override void Op(decimal* values, decimal* res, long count)
		{
			if (_level == 0)
			{
				for (int i = 0; i < count; i++)
				{
					decimal value = values[i];
					if (value >= 0)
						res[i] = (decimal)(long)((double)value + _mid);
					else
						res[i] = (decimal)(long)((double)value - _mid);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					decimal value = values[i];
					if (value >= 0)
						res[i] = (decimal)(((long)(((double)value / _level) + _mid)) * _level);
					else
						res[i] = (decimal)(((long)(((double)value / _level) - _mid)) * _level);
				}
			}
		}
	}
}
