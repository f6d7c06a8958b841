/*
 * Rounds the values of one input column into an output buffer whose element type may differ from
 * the input's, with halves rounded away from zero. Initialize sets the precision once, and from it
 * _level and the range limits. Each Op overload then runs one of three loops: whole-number
 * rounding when _level is zero, scale up by _level then truncate and divide back for positive
 * precision, or divide by _level then truncate and multiply back for negative precision. Each loop
 * copies the result column's null sentinel wherever the input holds the input column's sentinel,
 * and stops as soon as _cancelled is set. GetProperties writes the precision as text, and
 * Deserialize reads it back with the regex to rebuild an instance.
 */
using System;
using System.Text.RegularExpressions;

namespace C1.DataEngine
{
	using static C1.DataEngine.Metadata;

	/// <summary>
	/// Unary operation that rounds its one source column to _precision decimal places, or to tens,
	/// hundreds and so on when the precision is negative. It writes into a result column whose
	/// element type may differ from the source's. An instance comes from either constructor or from
	/// Deserialize, and in each case Initialize derives _level and the range limits before any Op
	/// call reads them.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class Round : UnaryOperation
	{
		/// <summary>
		/// Matches the text GetProperties produces: an optional prefix ending in a comma and
		/// whitespace, then the parameter label, whitespace and a signed integer captured as group
		/// 2. The pattern is not anchored, so it finds the parameter anywhere in the string.
		/// </summary>
		private static readonly Regex regex = new Regex("(.*,\\s)?precisionParam:\\s(-?\\d+)");

		/// <summary>
		/// Ten raised to the absolute precision, or 0 when the precision is 0. The -1 default never
		/// lasts, because both constructors call Initialize.
		/// </summary>
		private long _level = -1L;
		/// <summary>
		/// The half added to non-negative values and subtracted from negative ones just before a
		/// truncating cast. Nothing shown changes it from 0.5.
		/// </summary>
		private double _mid = 0.5;
		/// <summary>
		/// Bounds past which double and decimal values skip the scaled arithmetic and go to
		/// Math.Round instead. They keep the full long range unless the precision is positive.
		/// </summary>
		private long _roundLimitMax = long.MaxValue;
		private long _roundLimitMin = long.MinValue;
		/// <summary>
		/// Kept as given, sign included. It selects the positive or negative scaling branch, is
		/// passed to Math.Round in the fallback arms, and is written out by GetProperties.
		/// </summary>
		private int _precision;

		/// <summary>
		/// Binds the operation to a source column and a result column name, then derives all
		/// precision-dependent state from precision.
		/// </summary>
		public Round(ColumnImpl column, string resultColumn, int precision)
			: base(column, resultColumn)
		{
			Initialize(precision);
		}

		/// <summary>
		/// Passes no columns to the base constructor, but Initialize still runs, so _name, _level
		/// and the limits are set here as well.
		/// </summary>
		public Round(int precision)
			: base()
		{
			Initialize(precision);
		}

		/// <summary>
		/// Derives every precision-dependent field. Precision 3 gives _name "rnd3", _level 1000 and
		/// limits of plus and minus 9223372036854775. Precision -2 gives "rnd-2" and _level 100,
		/// with the limits left at the full long range. Precision 0 gives _level 0.
		/// </summary>
		private void Initialize(int precision)
		{
			_name = "rnd" + precision;
			_precision = precision;
			// A zero _level is the flag every Op overload tests to pick whole-number rounding
			// instead of scaling. Any nonzero precision, positive or negative, produces a nonzero
			// power of ten.
			if (precision == 0)
				_level = 0L;
			else
				_level = (long)Math.Pow(10.0, Math.Abs((double)precision));

			// Only a positive precision multiplies values by _level, so only then do the limits
			// shrink: long.MaxValue divided by _level keeps that product inside the long range for
			// values strictly between the limits.
			if (precision > 0)
			{
				_roundLimitMax = long.MaxValue / _level;
				// The lower limit is the negated upper limit, so the accepted range is symmetric
				// about zero.
				_roundLimitMin = -_roundLimitMax;
			}
		}

		/// <summary>
		/// Appends the precision to the base class's property text so Deserialize can find it
		/// again. A base text of "a" yields "a, precisionParam: 2"; a null or empty base text
		/// yields "precisionParam: 2" alone.
		/// </summary>
		public override string GetProperties()
		{
			string prefix = base.GetProperties();
			if (!string.IsNullOrEmpty(prefix))
				prefix += ", ";
			else
				prefix = "";
			return prefix + "precisionParam: " + _precision;
		}

		/// <summary>
		/// Rebuilds a Round from stored column metadata. The regex pulls the precision out of
		/// OperationProperties, the first entry of OperationColumns names the source column, and
		/// FullName becomes the result column name. Returns null when the text holds no precision
		/// parameter.
		/// </summary>
		public static IOperation Deserialize(Metadata.ColumnInfo info)
		{
			var match = regex.Match(info.OperationProperties);
			Round round = null;
			if (match.Success && match.Groups.Count == 3 && match.Groups[2].Success)
			{
				// When parsing fails, for example on a number too large for int such as
				// 99999999999, precision keeps its default of 0 and the rebuilt operation rounds
				// to whole numbers.
				int.TryParse(match.Groups[2].Value, out int precision);
				round = new Round(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, precision);
			}
			return round;
		}

		/// <summary>
		/// Rounds long values into a long buffer; res[j] receives the result for values[j] for each
		/// of the count elements. For whole-number input, zero or positive precision returns the
		/// value itself as long as value times _level fits in a long: at precision 2, 7 becomes
		/// 700.5, truncates to 700, then gives 7.0 and 7. Negative precision is what changes data:
		/// at precision -1, 45 becomes 4.5 + 0.5 = 5 and then 50, and 44 becomes 4.9, then 4 and
		/// 40.
		/// </summary>
		internal unsafe override void Op(long* values, long* res, long count)
		{
			// Sentinels are compared only when both the operation and the source column allow
			// nulls. Otherwise the sentinels stay zero and the short-circuit in the loop skips the
			// test, so a real zero is rounded like any other value.
			bool hasNull = _allowNull && _columns[0].AllowNull;
			long nullValueIn = hasNull ? _columns[0].NullValue.longValue : 0L;
			// Null rows receive the result column's sentinel, not the input's, so the output keeps
			// its own null encoding even when the two columns differ in type.
			long nullValueOut = hasNull ? _resultColumn.NullValue.longValue : 0L;
			// Adding the half before a cast that truncates toward zero rounds halves away from
			// zero. For example, 2.5 becomes 3.0 and then 3, while -2.5 has the half subtracted in
			// the negative arm, giving -3.0 and -3.
			double mid = _mid;
			// _level is zero only for precision 0, so this branch rounds to whole numbers with no
			// scaling at all.
			if (_level == 0L)
			{
				// _cancelled is tested before every element. Once it is set the loop ends, and the
				// remaining entries of res keep whatever they held before.
				for (int j = 0; j < count && !_cancelled; j++)
				{
					long value;
					// The null test comes first so a sentinel is copied across instead of being
					// rounded into a value that would no longer read as null.
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				// Positive precision scales up by _level, truncates, and scales back down. Here
				// value * _level is long arithmetic, and adding the double half turns it into a
				// double before the truncating cast.
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						long value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
						{
							// At precision 2, -7 scales to -700; subtracting the half gives
							// -700.5, which truncates toward zero to -700, so -7 comes back
							// unchanged.
							res[j] = (long)((long)((double)(long)(value * _level - mid)) / (double)_level);
						}
					}
				}
				else
				{
					// The divisor is a double so value / divider is a floating division. 1234 /
					// 100 in integer arithmetic would give 12 and lose the fraction that decides
					// the rounding, while 12.34 keeps it.
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						long value;
						// At precision -2, 1250 becomes 12.5 + 0.5 = 13.0, truncates to 13 and is
						// multiplied back to 1300; 1249 gives 12.99, then 12 and 1200.
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)((long)(value / divider + mid)) * _level;
						else
							res[j] = (long)((long)(value / divider - mid)) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Same three loops as the long-to-long overload, but each result is narrowed to int by a
		/// final cast, and nothing clamps a rounded value to the int range. The null sentinel
		/// written is the result column's intValue. At precision -3, 123456 becomes 123.456 + 0.5 =
		/// 123.956, truncated to 123 and multiplied back to 123000.
		/// </summary>
		internal unsafe override void Op(long* values, int* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			long nullValueIn = hasNull ? _columns[0].NullValue.longValue : 0L;
			int nullValueOut = hasNull ? _resultColumn.NullValue.intValue : 0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					long value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (int)(long)(value + mid);
					else
						res[j] = (int)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						long value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (int)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (int)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					// In this loop the truncated quotient is multiplied by _level as a long, and
					// only that product is narrowed to int.
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						long value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (int)((long)(value / divider + mid) * _level);
						else
							res[j] = (int)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Narrows each rounded result to short. At precision -2, 1250 becomes 12.5 + 0.5 = 13 and
		/// is written as 1300, while -1250 has the half subtracted, giving -13.0, -13 and -1300.
		/// </summary>
		internal unsafe override void Op(long* values, short* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			long nullValueIn = hasNull ? _columns[0].NullValue.longValue : 0L;
			short nullValueOut = hasNull ? _resultColumn.NullValue.shortValue : (short)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					long value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (short)(long)(value + mid);
					else
						res[j] = (short)(long)(value - mid);
				}
			}
			else
			{
				// In this branch the final division yields a double, and the short cast truncates
				// it toward zero.
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						long value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (short)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (short)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						long value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (short)((long)(value / divider + mid) * _level);
						else
							res[j] = (short)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Writes sbyte results, so only rounded values from -128 to 127 keep their value through
		/// the final cast. At precision -1, -75 becomes -7.5 - 0.5 = -8 and then -80. At precision
		/// 0, -75 stays -75 because -75.5 truncates toward zero.
		/// </summary>
		internal unsafe override void Op(long* values, sbyte* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			long nullValueIn = hasNull ? _columns[0].NullValue.longValue : 0L;
			sbyte nullValueOut = hasNull ? _resultColumn.NullValue.sbyteValue : (sbyte)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					long value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (sbyte)(long)(value + mid);
					else
						res[j] = (sbyte)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						long value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (sbyte)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (sbyte)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						long value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (sbyte)((long)(value / divider + mid) * _level);
						else
							res[j] = (sbyte)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Writes byte results. Negative inputs still go through the subtracting arm and are
		/// narrowed by the byte cast afterward, with no clamping in the code. At precision -1, 254
		/// becomes 25.4 + 0.5 = 25.9, truncated to 25 and multiplied back to 250.
		/// </summary>
		internal unsafe override void Op(long* values, byte* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			long nullValueIn = hasNull ? _columns[0].NullValue.longValue : 0L;
			byte nullValueOut = hasNull ? _resultColumn.NullValue.byteValue : (byte)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					long value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (byte)(long)(value + mid);
					else
						res[j] = (byte)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						long value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (byte)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (byte)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						long value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (byte)((long)(value / divider + mid) * _level);
						else
							res[j] = (byte)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Stores each rounded number as the numeric code of a char. At precision -1, 65 becomes
		/// 6.5 + 0.5 = 7 and then 70, so code 70 is written. The null sentinel written is the
		/// result column's charValue.
		/// </summary>
		internal unsafe override void Op(long* values, char* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			long nullValueIn = hasNull ? _columns[0].NullValue.longValue : 0L;
			char nullValueOut = hasNull ? _resultColumn.NullValue.charValue : '\0';
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					long value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (char)(long)(value + mid);
					else
						res[j] = (char)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						long value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (char)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (char)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						long value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (char)((long)(value / divider + mid) * _level);
						else
							res[j] = (char)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Writes doubles, but the zero- and negative-precision loops build a long first and let it
		/// convert implicitly, so those results are always whole numbers. At precision -1, 15
		/// becomes 1.5 + 0.5 = 2, then 20 and 20.0. The positive branch stores the double quotient
		/// directly, which for long input is the input itself.
		/// </summary>
		internal unsafe override void Op(long* values, double* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			long nullValueIn = hasNull ? _columns[0].NullValue.longValue : 0L;
			double nullValueOut = hasNull ? _resultColumn.NullValue.doubleValue : 0.0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					long value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				// For long input the quotient here is a whole number, because the truncated long
				// was a multiple of _level: 42 at precision 1 gives 420.5, then 420 and 42.0.
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						long value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (double)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (double)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						long value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Float version of the long-to-double overload. A long result converts implicitly to
		/// float, so a long with more significant digits than a float holds is stored as the
		/// nearest float. At precision -2, 350 becomes 3.5 + 0.5 = 4, then 400 and 400f.
		/// </summary>
		internal unsafe override void Op(long* values, float* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			long nullValueIn = hasNull ? _columns[0].NullValue.longValue : 0L;
			float nullValueOut = hasNull ? _resultColumn.NullValue.floatValue : 0f;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					long value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						long value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (float)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (float)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						long value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Writes decimals. The whole-number paths cast the rounded long to decimal, which keeps
		/// its exact value. At precision -2, 149 becomes 1.49 + 0.5 = 1.99, truncated to 1 and
		/// multiplied back to 100, stored as 100m; 150 gives 2.0, then 200m.
		/// </summary>
		internal unsafe override void Op(long* values, decimal* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			long nullValueIn = hasNull ? _columns[0].NullValue.longValue : 0L;
			decimal nullValueOut = hasNull ? _resultColumn.NullValue.decimalValue : 0m;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					long value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (decimal)(long)(value + mid);
					else
						res[j] = (decimal)(long)(value - mid);
				}
			}
			else
			{
				// The positive branch passes through a double quotient before the decimal cast;
				// for long input that quotient is the whole input, so 12 at precision 1 comes back
				// as 12m.
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						long value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (decimal)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (decimal)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						long value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (decimal)((long)(value / divider + mid) * _level);
						else
							res[j] = (decimal)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Widens int input to long output. value * _level mixes int and long, so the scaling
		/// multiplication is done in long. At precision -1, 35 becomes 3.5 + 0.5 = 4 and then 40,
		/// and -35 becomes -4.0, -4 and -40.
		/// </summary>
		internal unsafe override void Op(int* values, long* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			int nullValueIn = hasNull ? _columns[0].NullValue.intValue : 0;
			long nullValueOut = hasNull ? _resultColumn.NullValue.longValue : 0L;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					int value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				// With int input and positive precision, the long product is a multiple of _level,
				// so the half is always cut off again and the input comes back unchanged: 9 at
				// precision 1 gives 90.5, 90 and 9.
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						int value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (long)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						int value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Int in and int out; results are computed as long or double and cast back to int. At
		/// precision -2, 2049 becomes 20.49 + 0.5 = 20.99, truncated to 20, then 2000; 2050 gives
		/// 20.5 + 0.5 = 21 and 2100.
		/// </summary>
		internal unsafe override void Op(int* values, int* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			int nullValueIn = hasNull ? _columns[0].NullValue.intValue : 0;
			int nullValueOut = hasNull ? _resultColumn.NullValue.intValue : 0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					int value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (int)(long)(value + mid);
					else
						res[j] = (int)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						int value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (int)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (int)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					// The quotient is taken in double so the two decimal places that decide the
					// rounding survive: 2049 / 100.0 is 20.49 rather than the integer 20.
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						int value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (int)((long)(value / divider + mid) * _level);
						else
							res[j] = (int)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Narrows to short after rounding. The null test compares against the input column's
		/// intValue and writes the result column's shortValue. At precision -1, 12345 becomes
		/// 1234.5 + 0.5 = 1235, then 12350.
		/// </summary>
		internal unsafe override void Op(int* values, short* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			int nullValueIn = hasNull ? _columns[0].NullValue.intValue : 0;
			short nullValueOut = hasNull ? _resultColumn.NullValue.shortValue : (short)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					int value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (short)(long)(value + mid);
					else
						res[j] = (short)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						int value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (short)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (short)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						int value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (short)((long)(value / divider + mid) * _level);
						else
							res[j] = (short)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Narrows to sbyte. At precision 0 the half is added and cut off again, so 100 stays 100.
		/// At precision -1, 95 becomes 9.5 + 0.5 = 10 and then 100, which still fits sbyte.
		/// </summary>
		internal unsafe override void Op(int* values, sbyte* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			int nullValueIn = hasNull ? _columns[0].NullValue.intValue : 0;
			sbyte nullValueOut = hasNull ? _resultColumn.NullValue.sbyteValue : (sbyte)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					int value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (sbyte)(long)(value + mid);
					else
						res[j] = (sbyte)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						int value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (sbyte)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (sbyte)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						int value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (sbyte)((long)(value / divider + mid) * _level);
						else
							res[j] = (sbyte)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Narrows to byte. At precision -1, 205 becomes 20.5 + 0.5 = 21 and then 210; 204 gives
		/// 20.4 + 0.5 = 20.9, truncated to 20, then 200.
		/// </summary>
		internal unsafe override void Op(int* values, byte* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			int nullValueIn = hasNull ? _columns[0].NullValue.intValue : 0;
			byte nullValueOut = hasNull ? _resultColumn.NullValue.byteValue : (byte)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					int value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (byte)(long)(value + mid);
					else
						res[j] = (byte)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						int value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (byte)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (byte)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						int value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (byte)((long)(value / divider + mid) * _level);
						else
							res[j] = (byte)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Writes the rounded number as a char code. At precision -2, 150 becomes 1.5 + 0.5 = 2,
		/// then 200. The null sentinel written is the result column's charValue.
		/// </summary>
		internal unsafe override void Op(int* values, char* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			int nullValueIn = hasNull ? _columns[0].NullValue.intValue : 0;
			char nullValueOut = hasNull ? _resultColumn.NullValue.charValue : '\0';
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					int value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (char)(long)(value + mid);
					else
						res[j] = (char)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						int value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (char)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (char)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						int value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (char)((long)(value / divider + mid) * _level);
						else
							res[j] = (char)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Writes doubles. Zero and negative precision store an implicitly converted long. Positive
		/// precision stores the double quotient, so 42 at precision 1 goes 420 + 0.5 = 420.5,
		/// truncates to 420, then gives 42.0.
		/// </summary>
		internal unsafe override void Op(int* values, double* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			int nullValueIn = hasNull ? _columns[0].NullValue.intValue : 0;
			double nullValueOut = hasNull ? _resultColumn.NullValue.doubleValue : 0.0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					int value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						int value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (double)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (double)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						int value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Float version of the int-to-double overload; the long built by the zero- and
		/// negative-precision loops converts implicitly to float. At precision -1, -25 becomes -2.5
		/// - 0.5 = -3, then -30 and -30f.
		/// </summary>
		internal unsafe override void Op(int* values, float* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			int nullValueIn = hasNull ? _columns[0].NullValue.intValue : 0;
			float nullValueOut = hasNull ? _resultColumn.NullValue.floatValue : 0f;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					int value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						int value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (float)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (float)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						int value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Decimal results from int input. Every path ends in a cast of a long or a double to
		/// decimal, and a long converts exactly. At precision -3, 2500 becomes 2.5 + 0.5 = 3, then
		/// 3000m.
		/// </summary>
		internal unsafe override void Op(int* values, decimal* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			int nullValueIn = hasNull ? _columns[0].NullValue.intValue : 0;
			decimal nullValueOut = hasNull ? _resultColumn.NullValue.decimalValue : 0m;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					int value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (decimal)(long)(value + mid);
					else
						res[j] = (decimal)(long)(value - mid);
				}
			}
			else
			{
				// The outer cast converts the double quotient to decimal. For int input at
				// precision 2 that quotient is the input value: 9 becomes 900.5 before truncation,
				// then 900, then 9m.
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						int value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (decimal)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (decimal)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						int value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (decimal)((long)(value / divider + mid) * _level);
						else
							res[j] = (decimal)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Short input widened to long output; the sentinel comparison uses the input column's
		/// shortValue. At precision -2, -150 becomes -1.5 - 0.5 = -2, then -200.
		/// </summary>
		internal unsafe override void Op(short* values, long* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			short nullValueIn = hasNull ? _columns[0].NullValue.shortValue : (short)0;
			long nullValueOut = hasNull ? _resultColumn.NullValue.longValue : 0L;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					short value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						short value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (long)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						short value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Short in, int out. At precision -1, 7 becomes 0.7 + 0.5 = 1.2, truncated to 1, then 10;
		/// 4 gives 0.4 + 0.5 = 0.9, truncated to 0, so small values round to zero.
		/// </summary>
		internal unsafe override void Op(short* values, int* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			short nullValueIn = hasNull ? _columns[0].NullValue.shortValue : (short)0;
			int nullValueOut = hasNull ? _resultColumn.NullValue.intValue : 0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					short value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (int)(long)(value + mid);
					else
						res[j] = (int)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						short value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (int)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (int)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						short value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (int)((long)(value / divider + mid) * _level);
						else
							res[j] = (int)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Short in and short out. The short value and the long _level multiply as long in the
		/// positive branch, so 300 at precision 3 becomes 300000 + 0.5 before truncation and
		/// returns to 300 after dividing by 1000.
		/// </summary>
		internal unsafe override void Op(short* values, short* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			short nullValueIn = hasNull ? _columns[0].NullValue.shortValue : (short)0;
			short nullValueOut = hasNull ? _resultColumn.NullValue.shortValue : (short)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					short value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (short)(long)(value + mid);
					else
						res[j] = (short)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						short value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (short)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (short)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					// At precision -1, -26 becomes -2.6 - 0.5 = -3.1, truncated toward zero to -3,
					// then -30.
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						short value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (short)((long)(value / divider + mid) * _level);
						else
							res[j] = (short)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Narrows to sbyte. At precision -1, 64 becomes 6.4 + 0.5 = 6.9, truncated to 6, then 60;
		/// at precision 0, 64 comes back as 64.
		/// </summary>
		internal unsafe override void Op(short* values, sbyte* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			short nullValueIn = hasNull ? _columns[0].NullValue.shortValue : (short)0;
			sbyte nullValueOut = hasNull ? _resultColumn.NullValue.sbyteValue : (sbyte)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					short value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (sbyte)(long)(value + mid);
					else
						res[j] = (sbyte)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						short value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (sbyte)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (sbyte)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						short value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (sbyte)((long)(value / divider + mid) * _level);
						else
							res[j] = (sbyte)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Narrows to byte after rounding. At precision -2, 149 becomes 1.49 + 0.5 = 1.99,
		/// truncated to 1, then 100; negative shorts take the subtracting arm before the byte cast.
		/// </summary>
		internal unsafe override void Op(short* values, byte* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			short nullValueIn = hasNull ? _columns[0].NullValue.shortValue : (short)0;
			byte nullValueOut = hasNull ? _resultColumn.NullValue.byteValue : (byte)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					short value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (byte)(long)(value + mid);
					else
						res[j] = (byte)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						short value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (byte)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (byte)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						short value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (byte)((long)(value / divider + mid) * _level);
						else
							res[j] = (byte)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Char codes from short input; negative shorts take the subtracting arm before the char
		/// cast. Precision 0 leaves whole numbers as they are, so 97 becomes 97.5 before truncation
		/// and is stored as code 97.
		/// </summary>
		internal unsafe override void Op(short* values, char* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			short nullValueIn = hasNull ? _columns[0].NullValue.shortValue : (short)0;
			char nullValueOut = hasNull ? _resultColumn.NullValue.charValue : '\0';
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					short value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (char)(long)(value + mid);
					else
						res[j] = (char)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						short value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (char)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (char)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						short value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (char)((long)(value / divider + mid) * _level);
						else
							res[j] = (char)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Doubles from short input. At precision -3, 1500 becomes 1.5 + 0.5 = 2, then 2000 and
		/// 2000.0. At precision 0 the truncated long is stored, so 1500 stays 1500.0.
		/// </summary>
		internal unsafe override void Op(short* values, double* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			short nullValueIn = hasNull ? _columns[0].NullValue.shortValue : (short)0;
			double nullValueOut = hasNull ? _resultColumn.NullValue.doubleValue : 0.0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					short value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						short value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (double)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (double)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						short value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Floats from short input. At precision -1, -14 becomes -1.4 - 0.5 = -1.9, truncated
		/// toward zero to -1, then -10f.
		/// </summary>
		internal unsafe override void Op(short* values, float* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			short nullValueIn = hasNull ? _columns[0].NullValue.shortValue : (short)0;
			float nullValueOut = hasNull ? _resultColumn.NullValue.floatValue : 0f;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					short value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						short value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (float)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (float)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						short value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Decimals from short input. At precision -1, 5 becomes 0.5 + 0.5 = 1.0, truncated to 1,
		/// then 10m, so a lone half at the rounding digit grows in magnitude.
		/// </summary>
		internal unsafe override void Op(short* values, decimal* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			short nullValueIn = hasNull ? _columns[0].NullValue.shortValue : (short)0;
			decimal nullValueOut = hasNull ? _resultColumn.NullValue.decimalValue : 0m;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					short value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (decimal)(long)(value + mid);
					else
						res[j] = (decimal)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						short value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (decimal)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (decimal)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						short value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (decimal)((long)(value / divider + mid) * _level);
						else
							res[j] = (decimal)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Sbyte input to long output; sentinels come from sbyteValue and longValue. At precision
		/// -1, -5 becomes -0.5 - 0.5 = -1 and then -10, the negative mirror of 5 becoming 10.
		/// </summary>
		internal unsafe override void Op(sbyte* values, long* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			sbyte nullValueIn = hasNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
			long nullValueOut = hasNull ? _resultColumn.NullValue.longValue : 0L;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					sbyte value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						sbyte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (long)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						sbyte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Sbyte in, int out. At precision -2, 127 becomes 1.27 + 0.5 = 1.77, truncated to 1, then
		/// 100; -127 gives -1.77, -1 and -100.
		/// </summary>
		internal unsafe override void Op(sbyte* values, int* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			sbyte nullValueIn = hasNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
			int nullValueOut = hasNull ? _resultColumn.NullValue.intValue : 0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					sbyte value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (int)(long)(value + mid);
					else
						res[j] = (int)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						sbyte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (int)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (int)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						sbyte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (int)((long)(value / divider + mid) * _level);
						else
							res[j] = (int)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Sbyte in, short out. At precision -1, -16 becomes -1.6 - 0.5 = -2.1, truncated to -2 and
		/// multiplied back to -20.
		/// </summary>
		internal unsafe override void Op(sbyte* values, short* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			sbyte nullValueIn = hasNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
			short nullValueOut = hasNull ? _resultColumn.NullValue.shortValue : (short)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					sbyte value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (short)(long)(value + mid);
					else
						res[j] = (short)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						sbyte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (short)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (short)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						sbyte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (short)((long)(value / divider + mid) * _level);
						else
							res[j] = (short)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Sbyte in and sbyte out. At precision -1, -44 becomes -4.4 - 0.5 = -4.9, truncated toward
		/// zero to -4, then -40; precision 0 or above returns each value as it was.
		/// </summary>
		internal unsafe override void Op(sbyte* values, sbyte* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			sbyte nullValueIn = hasNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
			sbyte nullValueOut = hasNull ? _resultColumn.NullValue.sbyteValue : (sbyte)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					sbyte value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (sbyte)(long)(value + mid);
					else
						res[j] = (sbyte)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						sbyte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (sbyte)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (sbyte)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					// The divisor is hoisted out of the loop as a double; with it, 45 at precision
					// -1 becomes 4.5 rather than the integer quotient 4.
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						sbyte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (sbyte)((long)(value / divider + mid) * _level);
						else
							res[j] = (sbyte)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Byte results from sbyte input. Negative inputs go through the subtracting arm and then
		/// the byte cast. At precision -1, 45 becomes 4.5 + 0.5 = 5, then 50.
		/// </summary>
		internal unsafe override void Op(sbyte* values, byte* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			sbyte nullValueIn = hasNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
			byte nullValueOut = hasNull ? _resultColumn.NullValue.byteValue : (byte)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					sbyte value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (byte)(long)(value + mid);
					else
						res[j] = (byte)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						sbyte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (byte)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (byte)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						sbyte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (byte)((long)(value / divider + mid) * _level);
						else
							res[j] = (byte)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Char codes from sbyte input. At precision 0, 65 becomes 65.5 before truncation and is
		/// stored as code 65; negative values take the subtracting arm before the char cast.
		/// </summary>
		internal unsafe override void Op(sbyte* values, char* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			sbyte nullValueIn = hasNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
			char nullValueOut = hasNull ? _resultColumn.NullValue.charValue : '\0';
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					sbyte value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (char)(long)(value + mid);
					else
						res[j] = (char)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						sbyte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (char)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (char)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						sbyte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (char)((long)(value / divider + mid) * _level);
						else
							res[j] = (char)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Doubles from sbyte input. At precision -1, 99 becomes 9.9 + 0.5 = 10.4, truncated to 10,
		/// then 100 and 100.0.
		/// </summary>
		internal unsafe override void Op(sbyte* values, double* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			sbyte nullValueIn = hasNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
			double nullValueOut = hasNull ? _resultColumn.NullValue.doubleValue : 0.0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					sbyte value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						sbyte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (double)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (double)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						sbyte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Floats from sbyte input. At precision -2, -50 becomes -0.5 - 0.5 = -1, then -100 and
		/// -100f.
		/// </summary>
		internal unsafe override void Op(sbyte* values, float* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			sbyte nullValueIn = hasNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
			float nullValueOut = hasNull ? _resultColumn.NullValue.floatValue : 0f;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					sbyte value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						sbyte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (float)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (float)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						sbyte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Decimals from sbyte input. At precision -1, 14 becomes 1.4 + 0.5 = 1.9, truncated to 1,
		/// then 10m.
		/// </summary>
		internal unsafe override void Op(sbyte* values, decimal* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			sbyte nullValueIn = hasNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
			decimal nullValueOut = hasNull ? _resultColumn.NullValue.decimalValue : 0m;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					sbyte value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (decimal)(long)(value + mid);
					else
						res[j] = (decimal)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						sbyte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (decimal)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (decimal)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						sbyte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (decimal)((long)(value / divider + mid) * _level);
						else
							res[j] = (decimal)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Byte input is unsigned, so the value &gt;= 0 test always holds and only the adding arm
		/// runs. In the positive-precision loop the byte is widened to long before the
		/// multiplication by _level. At precision -1, 255 becomes 25.5 + 0.5 = 26, then 260 as a
		/// long.
		/// </summary>
		internal unsafe override void Op(byte* values, long* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			byte nullValueIn = hasNull ? _columns[0].NullValue.byteValue : (byte)0;
			long nullValueOut = hasNull ? _resultColumn.NullValue.longValue : 0L;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					byte value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						byte value;
						// The explicit widening makes the scaling a long multiplication: at
						// precision 2, 200 becomes 20000 + 0.5, truncates to 20000 and divides
						// back to 200.
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)((long)((double)(long)((long)value * _level + mid)) / (double)_level);
						else
							res[j] = (long)((long)((double)(long)((long)value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						byte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Byte in, int out; only the adding arm runs. At precision -2, 250 becomes 2.5 + 0.5 = 3,
		/// then 300, which fits int.
		/// </summary>
		internal unsafe override void Op(byte* values, int* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			byte nullValueIn = hasNull ? _columns[0].NullValue.byteValue : (byte)0;
			int nullValueOut = hasNull ? _resultColumn.NullValue.intValue : 0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					byte value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (int)(long)(value + mid);
					else
						res[j] = (int)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						byte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (int)((long)((double)(long)((long)value * _level + mid)) / (double)_level);
						else
							res[j] = (int)((long)((double)(long)((long)value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						byte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (int)((long)(value / divider + mid) * _level);
						else
							res[j] = (int)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Byte in, short out. At precision -1, 199 becomes 19.9 + 0.5 = 20.4, truncated to 20,
		/// then 200.
		/// </summary>
		internal unsafe override void Op(byte* values, short* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			byte nullValueIn = hasNull ? _columns[0].NullValue.byteValue : (byte)0;
			short nullValueOut = hasNull ? _resultColumn.NullValue.shortValue : (short)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					byte value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (short)(long)(value + mid);
					else
						res[j] = (short)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						byte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (short)((long)((double)(long)((long)value * _level + mid)) / (double)_level);
						else
							res[j] = (short)((long)((double)(long)((long)value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						byte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (short)((long)(value / divider + mid) * _level);
						else
							res[j] = (short)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Byte in, sbyte out. At precision -1, 94 becomes 9.4 + 0.5 = 9.9, truncated to 9, then
		/// 90; the sbyte cast narrows results without clamping.
		/// </summary>
		internal unsafe override void Op(byte* values, sbyte* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			byte nullValueIn = hasNull ? _columns[0].NullValue.byteValue : (byte)0;
			sbyte nullValueOut = hasNull ? _resultColumn.NullValue.sbyteValue : (sbyte)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					byte value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (sbyte)(long)(value + mid);
					else
						res[j] = (sbyte)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						byte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (sbyte)((long)((double)(long)((long)value * _level + mid)) / (double)_level);
						else
							res[j] = (sbyte)((long)((double)(long)((long)value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						byte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (sbyte)((long)(value / divider + mid) * _level);
						else
							res[j] = (sbyte)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Byte in and byte out. At precision -1, 149 becomes 14.9 + 0.5 = 15.4, truncated to 15,
		/// then 150. At precision 2, 7 becomes 700.5, truncates to 700 and returns as 7.
		/// </summary>
		internal unsafe override void Op(byte* values, byte* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			byte nullValueIn = hasNull ? _columns[0].NullValue.byteValue : (byte)0;
			byte nullValueOut = hasNull ? _resultColumn.NullValue.byteValue : (byte)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					byte value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (byte)(long)(value + mid);
					else
						res[j] = (byte)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						byte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (byte)((long)((double)(long)((long)value * _level + mid)) / (double)_level);
						else
							res[j] = (byte)((long)((double)(long)((long)value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						byte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (byte)((long)(value / divider + mid) * _level);
						else
							res[j] = (byte)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Byte in, char code out. At precision -1, 66 becomes 6.6 + 0.5 = 7.1, truncated to 7,
		/// then code 70.
		/// </summary>
		internal unsafe override void Op(byte* values, char* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			byte nullValueIn = hasNull ? _columns[0].NullValue.byteValue : (byte)0;
			char nullValueOut = hasNull ? _resultColumn.NullValue.charValue : '\0';
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					byte value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (char)(long)(value + mid);
					else
						res[j] = (char)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						byte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (char)((long)((double)(long)((long)value * _level + mid)) / (double)_level);
						else
							res[j] = (char)((long)((double)(long)((long)value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						byte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (char)((long)(value / divider + mid) * _level);
						else
							res[j] = (char)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Byte in, double out. At precision -2, 50 becomes 0.5 + 0.5 = 1.0, truncated to 1, then
		/// 100 and 100.0.
		/// </summary>
		internal unsafe override void Op(byte* values, double* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			byte nullValueIn = hasNull ? _columns[0].NullValue.byteValue : (byte)0;
			double nullValueOut = hasNull ? _resultColumn.NullValue.doubleValue : 0.0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					byte value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						byte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (double)((long)((double)(long)((long)value * _level + mid)) / (double)_level);
						else
							res[j] = (double)((long)((double)(long)((long)value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						byte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Byte in, float out. At precision -1, 4 becomes 0.4 + 0.5 = 0.9, truncated to 0, so the
		/// result is 0f.
		/// </summary>
		internal unsafe override void Op(byte* values, float* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			byte nullValueIn = hasNull ? _columns[0].NullValue.byteValue : (byte)0;
			float nullValueOut = hasNull ? _resultColumn.NullValue.floatValue : 0f;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					byte value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						byte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (float)((long)((double)(long)((long)value * _level + mid)) / (double)_level);
						else
							res[j] = (float)((long)((double)(long)((long)value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						byte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Byte in, decimal out. At precision 1, 12 becomes 120.5, truncates to 120, divides back
		/// to 12.0 and is stored as 12m.
		/// </summary>
		internal unsafe override void Op(byte* values, decimal* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			byte nullValueIn = hasNull ? _columns[0].NullValue.byteValue : (byte)0;
			decimal nullValueOut = hasNull ? _resultColumn.NullValue.decimalValue : 0m;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					byte value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (decimal)(long)(value + mid);
					else
						res[j] = (decimal)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						byte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (decimal)((long)((double)(long)((long)value * _level + mid)) / (double)_level);
						else
							res[j] = (decimal)((long)((double)(long)((long)value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						byte value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (decimal)((long)(value / divider + mid) * _level);
						else
							res[j] = (decimal)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Char input is read by its numeric code and, like byte, is never negative, so the
		/// subtracting arm does not run. At precision -1, code 65 becomes 6.5 + 0.5 = 7, then 70 as
		/// a long.
		/// </summary>
		internal unsafe override void Op(char* values, long* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			char nullValueIn = hasNull ? _columns[0].NullValue.charValue : '\0';
			long nullValueOut = hasNull ? _resultColumn.NullValue.longValue : 0L;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					char value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						char value;
						// The char is widened to long before scaling, so a code of 1000 at
						// precision 3 becomes 1000000 + 0.5, truncates and divides back to 1000.
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)((long)((double)(long)((long)value * _level + mid)) / (double)_level);
						else
							res[j] = (long)((long)((double)(long)((long)value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						char value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Char code in, int out. At precision -2, code 1234 becomes 12.34 + 0.5 = 12.84, truncated
		/// to 12, then 1200.
		/// </summary>
		internal unsafe override void Op(char* values, int* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			char nullValueIn = hasNull ? _columns[0].NullValue.charValue : '\0';
			int nullValueOut = hasNull ? _resultColumn.NullValue.intValue : 0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					char value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (int)(long)(value + mid);
					else
						res[j] = (int)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						char value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (int)((long)((double)(long)((long)value * _level + mid)) / (double)_level);
						else
							res[j] = (int)((long)((double)(long)((long)value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						char value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (int)((long)(value / divider + mid) * _level);
						else
							res[j] = (int)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Char code in, short out. At precision -1, 97 becomes 9.7 + 0.5 = 10.2, truncated to 10,
		/// then 100.
		/// </summary>
		internal unsafe override void Op(char* values, short* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			char nullValueIn = hasNull ? _columns[0].NullValue.charValue : '\0';
			short nullValueOut = hasNull ? _resultColumn.NullValue.shortValue : (short)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					char value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (short)(long)(value + mid);
					else
						res[j] = (short)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						char value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (short)((long)((double)(long)((long)value * _level + mid)) / (double)_level);
						else
							res[j] = (short)((long)((double)(long)((long)value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						char value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (short)((long)(value / divider + mid) * _level);
						else
							res[j] = (short)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Char code in, sbyte out. At precision -1, 48 becomes 4.8 + 0.5 = 5.3, truncated to 5,
		/// then 50.
		/// </summary>
		internal unsafe override void Op(char* values, sbyte* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			char nullValueIn = hasNull ? _columns[0].NullValue.charValue : '\0';
			sbyte nullValueOut = hasNull ? _resultColumn.NullValue.sbyteValue : (sbyte)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					char value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (sbyte)(long)(value + mid);
					else
						res[j] = (sbyte)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						char value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (sbyte)((long)((double)(long)((long)value * _level + mid)) / (double)_level);
						else
							res[j] = (sbyte)((long)((double)(long)((long)value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						char value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (sbyte)((long)(value / divider + mid) * _level);
						else
							res[j] = (sbyte)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Char code in, byte out. At precision -1, 90 becomes 9.0 + 0.5 = 9.5, truncated to 9,
		/// then 90.
		/// </summary>
		internal unsafe override void Op(char* values, byte* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			char nullValueIn = hasNull ? _columns[0].NullValue.charValue : '\0';
			byte nullValueOut = hasNull ? _resultColumn.NullValue.byteValue : (byte)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					char value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (byte)(long)(value + mid);
					else
						res[j] = (byte)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						char value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (byte)((long)((double)(long)((long)value * _level + mid)) / (double)_level);
						else
							res[j] = (byte)((long)((double)(long)((long)value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						char value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (byte)((long)(value / divider + mid) * _level);
						else
							res[j] = (byte)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Char codes in and out. Precision 0 and above return each code unchanged; precision -1
		/// turns code 65 into 6.5 + 0.5 = 7, then code 70.
		/// </summary>
		internal unsafe override void Op(char* values, char* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			char nullValueIn = hasNull ? _columns[0].NullValue.charValue : '\0';
			char nullValueOut = hasNull ? _resultColumn.NullValue.charValue : '\0';
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					char value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (char)(long)(value + mid);
					else
						res[j] = (char)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						char value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (char)((long)((double)(long)((long)value * _level + mid)) / (double)_level);
						else
							res[j] = (char)((long)((double)(long)((long)value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						char value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (char)((long)(value / divider + mid) * _level);
						else
							res[j] = (char)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Char code in, double out. At precision -3, 4500 becomes 4.5 + 0.5 = 5, then 5000 and
		/// 5000.0.
		/// </summary>
		internal unsafe override void Op(char* values, double* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			char nullValueIn = hasNull ? _columns[0].NullValue.charValue : '\0';
			double nullValueOut = hasNull ? _resultColumn.NullValue.doubleValue : 0.0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					char value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						char value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (double)((long)((double)(long)((long)value * _level + mid)) / (double)_level);
						else
							res[j] = (double)((long)((double)(long)((long)value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						char value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Char code in, float out. At precision -1, 32 becomes 3.2 + 0.5 = 3.7, truncated to 3,
		/// then 30f.
		/// </summary>
		internal unsafe override void Op(char* values, float* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			char nullValueIn = hasNull ? _columns[0].NullValue.charValue : '\0';
			float nullValueOut = hasNull ? _resultColumn.NullValue.floatValue : 0f;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					char value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						char value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (float)((long)((double)(long)((long)value * _level + mid)) / (double)_level);
						else
							res[j] = (float)((long)((double)(long)((long)value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						char value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Char code in, decimal out. At precision -2, 255 becomes 2.55 + 0.5 = 3.05, truncated to
		/// 3, then 300m.
		/// </summary>
		internal unsafe override void Op(char* values, decimal* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			char nullValueIn = hasNull ? _columns[0].NullValue.charValue : '\0';
			decimal nullValueOut = hasNull ? _resultColumn.NullValue.decimalValue : 0m;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					char value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (decimal)(long)(value + mid);
					else
						res[j] = (decimal)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						char value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (decimal)((long)((double)(long)((long)value * _level + mid)) / (double)_level);
						else
							res[j] = (decimal)((long)((double)(long)((long)value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						char value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (decimal)((long)(value / divider + mid) * _level);
						else
							res[j] = (decimal)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Double input to long output. Unlike the integer overloads, the zero- and
		/// positive-precision loops first test the value against _roundLimitMax and _roundLimitMin,
		/// and send values on or past them to Math.Round with _precision digits. This keeps value *
		/// _level inside the long range; at precision 3 the limit is 9223372036854775. Inside the
		/// limits, 1.125 at precision 2 gives 112.5 + 0.5 = 113, then 1.13, and finally 1 after the
		/// long cast.
		/// </summary>
		internal unsafe override void Op(double* values, long* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			double nullValueIn = hasNull ? _columns[0].NullValue.doubleValue : 0.0;
			long nullValueOut = hasNull ? _resultColumn.NullValue.longValue : 0L;
			double mid = _mid;

			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					double value;
					// The limit test is written with negated comparisons, so NaN, for which every
					// comparison is false, also lands in the Math.Round arm. That arm uses
					// Math.Round's default midpoint rule, to even, not the away-from-zero rule of
					// the other arms, and for double it accepts only 0 to 15 digits.
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if (!((value = values[j]) < _roundLimitMax) || !(value > _roundLimitMin))
						res[j] = (long)Math.Round(value, _precision);
					else if (value >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				// At precision 1, 2.25 scales to 22.5, gains the half to 23.0, truncates to 23 and
				// divides back to 2.3; the outer long cast then keeps 2.
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						double value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if (!((value = values[j]) < _roundLimitMax) || !(value > _roundLimitMin))
							res[j] = (long)Math.Round(value, _precision);
						else if (value >= 0)
							res[j] = (long)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (long)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					// Negative precision has no limit check. At precision -1, 25.0 becomes 2.5 +
					// 0.5 = 3, then 30, and -25.0 becomes -30.
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						double value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)((long)(value / divider + mid)) * _level;
						else
							res[j] = (long)((long)(value / divider - mid)) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Double in, int out, with the same limit test as the long overload; the Math.Round arm
		/// and the scaled arms both end in an int cast. At precision 1, 7.25 gives 72.5 + 0.5 = 73,
		/// then 7.3 and finally 7.
		/// </summary>
		internal unsafe override void Op(double* values, int* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			double nullValueIn = hasNull ? _columns[0].NullValue.doubleValue : 0.0;
			int nullValueOut = hasNull ? _resultColumn.NullValue.intValue : 0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					double value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if (!((value = values[j]) < _roundLimitMax) || !(value > _roundLimitMin))
						res[j] = (int)Math.Round(value, _precision);
					else if (value >= 0)
						res[j] = (int)(long)(value + mid);
					else
						res[j] = (int)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						double value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if (!((value = values[j]) < _roundLimitMax) || !(value > _roundLimitMin))
							res[j] = (int)Math.Round(value, _precision);
						else if (value >= 0)
							res[j] = (int)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (int)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						double value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (int)((long)(value / divider + mid) * _level);
						else
							res[j] = (int)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Double in, short out. At precision -2, -250.0 becomes -2.5 - 0.5 = -3, then -300; at
		/// precision 0, 12.5 becomes 13.0 and 13.
		/// </summary>
		internal unsafe override void Op(double* values, short* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			double nullValueIn = hasNull ? _columns[0].NullValue.doubleValue : 0.0;
			short nullValueOut = hasNull ? _resultColumn.NullValue.shortValue : (short)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					double value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if (!((value = values[j]) < _roundLimitMax) || !(value > _roundLimitMin))
						res[j] = (short)Math.Round(value, _precision);
					else if (value >= 0)
						res[j] = (short)(long)(value + mid);
					else
						res[j] = (short)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						double value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if (!((value = values[j]) < _roundLimitMax) || !(value > _roundLimitMin))
							res[j] = (short)Math.Round(value, _precision);
						else if (value >= 0)
							res[j] = (short)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (short)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						double value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (short)((long)(value / divider + mid) * _level);
						else
							res[j] = (short)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Double in, sbyte out. At precision 0, -0.5 becomes -1.0 and -1, while 0.49 becomes 0.99
		/// and truncates to 0.
		/// </summary>
		internal unsafe override void Op(double* values, sbyte* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			double nullValueIn = hasNull ? _columns[0].NullValue.doubleValue : 0.0;
			sbyte nullValueOut = hasNull ? _resultColumn.NullValue.sbyteValue : (sbyte)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					double value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if (!((value = values[j]) < _roundLimitMax) || !(value > _roundLimitMin))
						res[j] = (sbyte)Math.Round(value, _precision);
					else if (value >= 0)
						res[j] = (sbyte)(long)(value + mid);
					else
						res[j] = (sbyte)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						double value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if (!((value = values[j]) < _roundLimitMax) || !(value > _roundLimitMin))
							res[j] = (sbyte)Math.Round(value, _precision);
						else if (value >= 0)
							res[j] = (sbyte)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (sbyte)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						double value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (sbyte)((long)(value / divider + mid) * _level);
						else
							res[j] = (sbyte)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Double in, byte out. At precision 0, 254.5 becomes 255.0 and 255; values past the limits
		/// go through Math.Round before the byte cast.
		/// </summary>
		internal unsafe override void Op(double* values, byte* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			double nullValueIn = hasNull ? _columns[0].NullValue.doubleValue : 0.0;
			byte nullValueOut = hasNull ? _resultColumn.NullValue.byteValue : (byte)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					double value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if (!((value = values[j]) < _roundLimitMax) || !(value > _roundLimitMin))
						res[j] = (byte)Math.Round(value, _precision);
					else if (value >= 0)
						res[j] = (byte)(long)(value + mid);
					else
						res[j] = (byte)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						double value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if (!((value = values[j]) < _roundLimitMax) || !(value > _roundLimitMin))
							res[j] = (byte)Math.Round(value, _precision);
						else if (value >= 0)
							res[j] = (byte)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (byte)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						double value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (byte)((long)(value / divider + mid) * _level);
						else
							res[j] = (byte)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Double in, char code out. At precision 0, 64.5 becomes 65.0 and is stored as code 65.
		/// </summary>
		internal unsafe override void Op(double* values, char* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			double nullValueIn = hasNull ? _columns[0].NullValue.doubleValue : 0.0;
			char nullValueOut = hasNull ? _resultColumn.NullValue.charValue : '\0';
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					double value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if (!((value = values[j]) < _roundLimitMax) || !(value > _roundLimitMin))
						res[j] = (char)Math.Round(value, _precision);
					else if (value >= 0)
						res[j] = (char)(long)(value + mid);
					else
						res[j] = (char)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						double value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if (!((value = values[j]) < _roundLimitMax) || !(value > _roundLimitMin))
							res[j] = (char)Math.Round(value, _precision);
						else if (value >= 0)
							res[j] = (char)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (char)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						double value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (char)((long)(value / divider + mid) * _level);
						else
							res[j] = (char)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Double in and double out, the case where positive precision keeps fractional digits:
		/// 1.125 at precision 2 gives the double nearest 1.13, and -1.125 gives the double nearest
		/// -1.13. At precision 0 a long is stored back as a double, so 2.5 becomes 3.0. NaN and
		/// values past the limits take Math.Round(value, _precision) with no cast, so NaN stays
		/// NaN.
		/// </summary>
		internal unsafe override void Op(double* values, double* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			double nullValueIn = hasNull ? _columns[0].NullValue.doubleValue : 0.0;
			double nullValueOut = hasNull ? _resultColumn.NullValue.doubleValue : 0.0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					double value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if (!((value = values[j]) < _roundLimitMax) || !(value > _roundLimitMin))
						res[j] = Math.Round(value, _precision);
					else if (value >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						double value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if (!((value = values[j]) < _roundLimitMax) || !(value > _roundLimitMin))
							res[j] = Math.Round(value, _precision);
						else if (value >= 0)
							res[j] = (double)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (double)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					// Negative precision returns a multiple of _level: at precision -1, 44.9
					// becomes 4.49 + 0.5 = 4.99, truncated to 4, then 40.0.
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						double value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Double in, float out. At precision 2, 1.125 gives the double nearest 1.13, stored as the
		/// nearest float; the fallback arm narrows Math.Round's double the same way.
		/// </summary>
		internal unsafe override void Op(double* values, float* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			double nullValueIn = hasNull ? _columns[0].NullValue.doubleValue : 0.0;
			float nullValueOut = hasNull ? _resultColumn.NullValue.floatValue : 0f;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					double value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if (!((value = values[j]) < _roundLimitMax) || !(value > _roundLimitMin))
						res[j] = (float)Math.Round(value, _precision);
					else if (value >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						double value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if (!((value = values[j]) < _roundLimitMax) || !(value > _roundLimitMin))
							res[j] = (float)Math.Round(value, _precision);
						else if (value >= 0)
							res[j] = (float)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (float)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					double divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						double value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Double in, decimal out. At precision 1, 2.25 gives 2.3 as a double before the decimal
		/// cast; the fallback converts Math.Round's double result to decimal.
		/// </summary>
		internal unsafe override void Op(double* values, decimal* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			double nullValueIn = hasNull ? _columns[0].NullValue.doubleValue : 0.0;
			decimal nullValueOut = hasNull ? _resultColumn.NullValue.decimalValue : 0m;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					double value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if (!((value = values[j]) < _roundLimitMax) || !(value > _roundLimitMin))
						res[j] = (decimal)Math.Round(value, _precision);
					else if (value >= 0)
						res[j] = (decimal)(long)(value + mid);
					else
						res[j] = (decimal)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						double value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if (!((value = values[j]) < _roundLimitMax) || !(value > _roundLimitMin))
							res[j] = (decimal)Math.Round(value, _precision);
						else if (value >= 0)
							res[j] = (decimal)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (decimal)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						double value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (decimal)((long)(value / divider + mid) * _level);
						else
							res[j] = (decimal)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Float input to long output. The float overloads have no limit check, so every non-null
		/// value takes the scaling path. In the positive branch value * _level is float arithmetic,
		/// because long converts implicitly to float, and only adding the double half moves it to
		/// double. So 0.75f at precision 1 gives 7.5f, 8.0, 8, 0.8, and finally 0 after the long
		/// cast.
		/// </summary>
		internal unsafe override void Op(float* values, long* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			float nullValueIn = hasNull ? _columns[0].NullValue.floatValue : 0f;
			long nullValueOut = hasNull ? _resultColumn.NullValue.longValue : 0L;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					float value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						float value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (long)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					// At precision -1, 35f becomes 3.5 + 0.5 = 4, then 40; the float is widened to
					// double for the division.
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						float value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Float in, int out. At precision 0, -1.5f becomes -2.0 and -2, while 1.49f becomes 1.99
		/// and truncates to 1.
		/// </summary>
		internal unsafe override void Op(float* values, int* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			float nullValueIn = hasNull ? _columns[0].NullValue.floatValue : 0f;
			int nullValueOut = hasNull ? _resultColumn.NullValue.intValue : 0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					float value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (int)(long)(value + mid);
					else
						res[j] = (int)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						float value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (int)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (int)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						float value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (int)((long)(value / divider + mid) * _level);
						else
							res[j] = (int)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Float in, short out. At precision -1, 45f becomes 4.5 + 0.5 = 5, then 50.
		/// </summary>
		internal unsafe override void Op(float* values, short* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			float nullValueIn = hasNull ? _columns[0].NullValue.floatValue : 0f;
			short nullValueOut = hasNull ? _resultColumn.NullValue.shortValue : (short)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					float value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (short)(long)(value + mid);
					else
						res[j] = (short)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						float value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (short)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (short)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						float value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (short)((long)(value / divider + mid) * _level);
						else
							res[j] = (short)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Float in, sbyte out. At precision 0, 2.5f becomes 3.0 and 3, and -2.5f becomes -3.
		/// </summary>
		internal unsafe override void Op(float* values, sbyte* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			float nullValueIn = hasNull ? _columns[0].NullValue.floatValue : 0f;
			sbyte nullValueOut = hasNull ? _resultColumn.NullValue.sbyteValue : (sbyte)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					float value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (sbyte)(long)(value + mid);
					else
						res[j] = (sbyte)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						float value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (sbyte)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (sbyte)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						float value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (sbyte)((long)(value / divider + mid) * _level);
						else
							res[j] = (sbyte)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Float in, byte out. At precision 1, 2.25f times 10 gives 22.5f in float arithmetic, the
		/// half makes it 23.0, and it truncates to 23, divides to 2.3, and the byte cast keeps 2.
		/// </summary>
		internal unsafe override void Op(float* values, byte* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			float nullValueIn = hasNull ? _columns[0].NullValue.floatValue : 0f;
			byte nullValueOut = hasNull ? _resultColumn.NullValue.byteValue : (byte)0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					float value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (byte)(long)(value + mid);
					else
						res[j] = (byte)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						float value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (byte)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (byte)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						float value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (byte)((long)(value / divider + mid) * _level);
						else
							res[j] = (byte)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Float in, char code out. At precision 0, 97.5f becomes 98.0 and is stored as code 98.
		/// </summary>
		internal unsafe override void Op(float* values, char* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			float nullValueIn = hasNull ? _columns[0].NullValue.floatValue : 0f;
			char nullValueOut = hasNull ? _resultColumn.NullValue.charValue : '\0';
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					float value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (char)(long)(value + mid);
					else
						res[j] = (char)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						float value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (char)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (char)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						float value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (char)((long)(value / divider + mid) * _level);
						else
							res[j] = (char)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Float in, double out. At precision 1, 0.25f scales to 2.5f, gains the half to 3.0,
		/// truncates to 3 and is stored as the double nearest 0.3.
		/// </summary>
		internal unsafe override void Op(float* values, double* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			float nullValueIn = hasNull ? _columns[0].NullValue.floatValue : 0f;
			double nullValueOut = hasNull ? _resultColumn.NullValue.doubleValue : 0.0;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					float value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						float value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (double)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (double)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						float value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Float in and float out. At precision 1, 0.75f gives the double quotient 0.8, which the
		/// cast stores as the nearest float; precision 0 stores a long converted to float.
		/// </summary>
		internal unsafe override void Op(float* values, float* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			float nullValueIn = hasNull ? _columns[0].NullValue.floatValue : 0f;
			float nullValueOut = hasNull ? _resultColumn.NullValue.floatValue : 0f;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					float value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						float value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (float)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (float)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						float value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Float in, decimal out. At precision 2, 0.125f scales to 12.5f, gains the half to 13.0,
		/// truncates to 13, and the double quotient near 0.13 is converted to decimal.
		/// </summary>
		internal unsafe override void Op(float* values, decimal* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			float nullValueIn = hasNull ? _columns[0].NullValue.floatValue : 0f;
			decimal nullValueOut = hasNull ? _resultColumn.NullValue.decimalValue : 0m;
			double mid = _mid;
			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					float value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= 0)
						res[j] = (decimal)(long)(value + mid);
					else
						res[j] = (decimal)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						float value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (decimal)((long)((double)(long)(value * _level + mid)) / (double)_level);
						else
							res[j] = (decimal)((long)((double)(long)(value * _level - mid)) / (double)_level);
					}
				}
				else
				{
					var divider = (double)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						float value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (decimal)((long)(value / divider + mid) * _level);
						else
							res[j] = (decimal)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Decimal input to long output, computed in decimal throughout, so scaled values are
		/// exact. Values at or past _roundLimitMax or _roundLimitMin take Math.Round(value,
		/// _precision), which for decimal rounds halves to even by default and accepts 0 to 28
		/// digits. Inside the limits, 1.005m at precision 2 gives 100.5m + 0.5m = 101, then 1.01m,
		/// and finally 1 after the long cast.
		/// </summary>
		internal unsafe override void Op(decimal* values, long* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			decimal nullValueIn = hasNull ? _columns[0].NullValue.decimalValue : 0m;
			long nullValueOut = hasNull ? _resultColumn.NullValue.longValue : 0L;
			// C# has no implicit conversion between double and decimal, so the half is converted
			// once to 0.5m before the loops.
			decimal mid = (decimal)_mid;

			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					decimal value;
					// The single | evaluates both comparisons every time, with the same result as
					// ||. The long limits convert implicitly to decimal for the comparison.
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= _roundLimitMax | value <= _roundLimitMin)
						res[j] = (long)Math.Round(value, _precision);
					else if (value >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						decimal value;
						// At precision 2 the limit is 92233720368547758, so any decimal below it
						// in magnitude scales by 100 without passing the long range in the cast.
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= _roundLimitMax | value <= _roundLimitMin)
							res[j] = (long)Math.Round(value, _precision);
						else if (value >= 0)
							res[j] = (long)((decimal)(long)(value * _level + mid) / (decimal)_level);
						else
							res[j] = (long)((decimal)(long)(value * _level - mid) / (decimal)_level);
					}
				}
				else
				{
					// The divisor is decimal so the quotient stays exact: at precision -2, 250m
					// becomes 2.5m + 0.5m = 3.0m, truncated to 3 and multiplied back to 300.
					var divider = (decimal)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						decimal value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)((long)(value / divider + mid)) * _level;
						else
							res[j] = (long)((long)(value / divider - mid)) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Decimal in, int out. At precision 1, 2.25m gives 22.5m + 0.5m = 23, then 2.3m, and
		/// finally 2 after the int cast.
		/// </summary>
		internal unsafe override void Op(decimal* values, int* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			decimal nullValueIn = hasNull ? _columns[0].NullValue.decimalValue : 0m;
			int nullValueOut = hasNull ? _resultColumn.NullValue.intValue : 0;
			decimal mid = (decimal)_mid;

			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					decimal value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= _roundLimitMax | value <= _roundLimitMin)
						res[j] = (int)Math.Round(value, _precision);
					else if (value >= 0)
						res[j] = (int)(long)(value + mid);
					else
						res[j] = (int)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						decimal value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= _roundLimitMax | value <= _roundLimitMin)
							res[j] = (int)Math.Round(value, _precision);
						else if (value >= 0)
							res[j] = (int)((decimal)(long)(value * _level + mid) / (decimal)_level);
						else
							res[j] = (int)((decimal)(long)(value * _level - mid) / (decimal)_level);
					}
				}
				else
				{
					decimal divider = (decimal)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						decimal value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (int)((long)(value / divider + mid) * _level);
						else
							res[j] = (int)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Decimal in, short out. At precision -1, 35m becomes 3.5m + 0.5m = 4.0m, truncated to 4,
		/// then 40.
		/// </summary>
		internal unsafe override void Op(decimal* values, short* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			decimal nullValueIn = hasNull ? _columns[0].NullValue.decimalValue : 0m;
			short nullValueOut = hasNull ? _resultColumn.NullValue.shortValue : (short)0;
			decimal mid = (decimal)_mid;

			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					decimal value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= _roundLimitMax | value <= _roundLimitMin)
						res[j] = (short)Math.Round(value, _precision);
					else if (value >= 0)
						res[j] = (short)(long)(value + mid);
					else
						res[j] = (short)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						decimal value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= _roundLimitMax | value <= _roundLimitMin)
							res[j] = (short)Math.Round(value, _precision);
						else if (value >= 0)
							res[j] = (short)((decimal)(long)(value * _level + mid) / (decimal)_level);
						else
							res[j] = (short)((decimal)(long)(value * _level - mid) / (decimal)_level);
					}
				}
				else
				{
					decimal divider = (decimal)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						decimal value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (short)((long)(value / divider + mid) * _level);
						else
							res[j] = (short)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Decimal in, sbyte out. At precision 0, -2.5m becomes -3.0m and -3, while -2.49m becomes
		/// -2.99m and truncates to -2.
		/// </summary>
		internal unsafe override void Op(decimal* values, sbyte* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			decimal nullValueIn = hasNull ? _columns[0].NullValue.decimalValue : 0m;
			sbyte nullValueOut = hasNull ? _resultColumn.NullValue.sbyteValue : (sbyte)0;
			decimal mid = (decimal)_mid;

			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					decimal value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= _roundLimitMax | value <= _roundLimitMin)
						res[j] = (sbyte)Math.Round(value, _precision);
					else if (value >= 0)
						res[j] = (sbyte)(long)(value + mid);
					else
						res[j] = (sbyte)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						decimal value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= _roundLimitMax | value <= _roundLimitMin)
							res[j] = (sbyte)Math.Round(value, _precision);
						else if (value >= 0)
							res[j] = (sbyte)((decimal)(long)(value * _level + mid) / (decimal)_level);
						else
							res[j] = (sbyte)((decimal)(long)(value * _level - mid) / (decimal)_level);
					}
				}
				else
				{
					decimal divider = (decimal)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						decimal value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (sbyte)((long)(value / divider + mid) * _level);
						else
							res[j] = (sbyte)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Decimal in, byte out. At precision 0, 12.49m becomes 12.99m and truncates to 12, while
		/// 12.5m becomes 13.
		/// </summary>
		internal unsafe override void Op(decimal* values, byte* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			decimal nullValueIn = hasNull ? _columns[0].NullValue.decimalValue : 0m;
			byte nullValueOut = hasNull ? _resultColumn.NullValue.byteValue : (byte)0;
			decimal mid = (decimal)_mid;

			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					decimal value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= _roundLimitMax | value <= _roundLimitMin)
						res[j] = (byte)Math.Round(value, _precision);
					else if (value >= 0)
						res[j] = (byte)(long)(value + mid);
					else
						res[j] = (byte)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						decimal value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= _roundLimitMax | value <= _roundLimitMin)
							res[j] = (byte)Math.Round(value, _precision);
						else if (value >= 0)
							res[j] = (byte)((decimal)(long)(value * _level + mid) / (decimal)_level);
						else
							res[j] = (byte)((decimal)(long)(value * _level - mid) / (decimal)_level);
					}
				}
				else
				{
					decimal divider = (decimal)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						decimal value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (byte)((long)(value / divider + mid) * _level);
						else
							res[j] = (byte)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Decimal in, char code out. At precision 0, 65.5m becomes 66.0m and is stored as code 66.
		/// </summary>
		internal unsafe override void Op(decimal* values, char* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			decimal nullValueIn = hasNull ? _columns[0].NullValue.decimalValue : 0m;
			char nullValueOut = hasNull ? _resultColumn.NullValue.charValue : '\0';
			decimal mid = (decimal)_mid;

			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					decimal value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= _roundLimitMax | value <= _roundLimitMin)
						res[j] = (char)Math.Round(value, _precision);
					else if (value >= 0)
						res[j] = (char)(long)(value + mid);
					else
						res[j] = (char)(long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						decimal value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= _roundLimitMax | value <= _roundLimitMin)
							res[j] = (char)Math.Round(value, _precision);
						else if (value >= 0)
							res[j] = (char)((decimal)(long)(value * _level + mid) / (decimal)_level);
						else
							res[j] = (char)((decimal)(long)(value * _level - mid) / (decimal)_level);
					}
				}
				else
				{
					decimal divider = (decimal)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						decimal value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (char)((long)(value / divider + mid) * _level);
						else
							res[j] = (char)((long)(value / divider - mid) * _level);
					}
				}
			}
		}

		/// <summary>
		/// Decimal in, double out. At precision 2, 0.125m gives 12.5m + 0.5m = 13, then 0.13m,
		/// converted to the nearest double; the fallback converts Math.Round's decimal to double.
		/// </summary>
		internal unsafe override void Op(decimal* values, double* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			decimal nullValueIn = hasNull ? _columns[0].NullValue.decimalValue : 0m;
			double nullValueOut = hasNull ? _resultColumn.NullValue.doubleValue : 0.0;
			decimal mid = (decimal)_mid;

			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					decimal value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= _roundLimitMax | value <= _roundLimitMin)
						res[j] = (double)Math.Round(value, _precision);
					else if (value >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						decimal value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= _roundLimitMax | value <= _roundLimitMin)
							res[j] = (double)Math.Round(value, _precision);
						else if (value >= 0)
							res[j] = (double)((decimal)(long)(value * _level + mid) / (decimal)_level);
						else
							res[j] = (double)((decimal)(long)(value * _level - mid) / (decimal)_level);
					}
				}
				else
				{
					decimal divider = (decimal)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						decimal value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Decimal in, float out. At precision -1, 15m becomes 1.5m + 0.5m = 2, then 20 and 20f.
		/// </summary>
		internal unsafe override void Op(decimal* values, float* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			decimal nullValueIn = hasNull ? _columns[0].NullValue.decimalValue : 0m;
			float nullValueOut = hasNull ? _resultColumn.NullValue.floatValue : 0f;
			decimal mid = (decimal)_mid;

			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					decimal value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= _roundLimitMax | value <= _roundLimitMin)
						res[j] = (float)Math.Round(value, _precision);
					else if (value >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						decimal value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= _roundLimitMax | value <= _roundLimitMin)
							res[j] = (float)Math.Round(value, _precision);
						else if (value >= 0)
							res[j] = (float)((decimal)(long)(value * _level + mid) / (decimal)_level);
						else
							res[j] = (float)((decimal)(long)(value * _level - mid) / (decimal)_level);
					}
				}
				else
				{
					decimal divider = (decimal)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						decimal value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (long)(value / divider + mid) * _level;
						else
							res[j] = (long)(value / divider - mid) * _level;
					}
				}
			}
		}

		/// <summary>
		/// Decimal in and decimal out. At precision 2, 1.005m gives 1.01m because the long 101 is
		/// divided as a decimal by 100. Values past the limits keep their full decimal magnitude,
		/// because Math.Round returns a decimal here with no narrowing cast.
		/// </summary>
		internal unsafe override void Op(decimal* values, decimal* res, long count)
		{
			bool hasNull = _allowNull && _columns[0].AllowNull;
			decimal nullValueIn = hasNull ? _columns[0].NullValue.decimalValue : 0m;
			decimal nullValueOut = hasNull ? _resultColumn.NullValue.decimalValue : 0m;
			decimal mid = (decimal)_mid;

			if (_level == 0L)
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					decimal value;
					if (hasNull && nullValueIn == values[j])
						res[j] = nullValueOut;
					else if ((value = values[j]) >= _roundLimitMax | value <= _roundLimitMin)
						res[j] = Math.Round(value, _precision);
					else if (value >= 0)
						res[j] = (long)(value + mid);
					else
						res[j] = (long)(value - mid);
				}
			}
			else
			{
				if (_precision > 0)
				{
					for (int j = 0; j < count && !_cancelled; j++)
					{
						decimal value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= _roundLimitMax | value <= _roundLimitMin)
							res[j] = Math.Round(value, _precision);
						else if (value >= 0)
							res[j] = (decimal)(long)(value * _level + mid) / (decimal)_level;
						else
							res[j] = (decimal)(long)(value * _level - mid) / (decimal)_level;
					}
				}
				else
				{
					// At precision -2, 149m becomes 1.49m + 0.5m = 1.99m, truncated to 1, then 100
					// and 100m.
					var divider = (decimal)_level;
					for (int j = 0; j < count && !_cancelled; j++)
					{
						decimal value;
						if (hasNull && nullValueIn == values[j])
							res[j] = nullValueOut;
						else if ((value = values[j]) >= 0)
							res[j] = (decimal)((long)(value / divider + mid) * _level);
						else
							res[j] = (decimal)((long)(value / divider - mid) * _level);
					}
				}
			}
		}
	}
}
