/*
 * Fills a result column with the element-wise difference of two typed input columns. There is one
 * overload for each combination of left operand, right operand and result type, covering char
 * minus double, float or decimal, and double minus long. When _diffLength is set, each overload
 * reads both inputs' null settings from _conversion and the result's null sentinel from _op. It
 * then writes that sentinel wherever either input holds its own sentinel; otherwise it subtracts
 * every position with no null test. Every loop checks _cancel before each element, and these
 * methods only read the shared fields, never write them.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Supplies the subtraction bodies for the ComputeDifference overloads of BinaryOperation; the
	/// caller owns all three arrays, and only res is written, at indices 0 to count-1.
	/// </summary>
	internal class SubtractBinary : BinaryOperation
	{
		/// <summary>
		/// The char is widened to double and the difference is truncated toward zero. For example,
		/// 'A' (65) minus 2.5 gives 62.5, stored as 62, and 'A' minus 70.5 gives -5.5, stored as
		/// -5. count must not exceed the length of any of the three arrays or indexing throws; a
		/// count of zero or less writes nothing.
		/// </summary>
		internal override void ComputeDifference(char[] col1, double[] col2, int[] res, int count)
		{
			// _diffLength selects the null-aware loop; when it is false, no input value is treated
			// as null and none of the sentinel fields are read.
			if (_diffLength)
			{
				// The flags and sentinels are read once before the loop, so a change to
				// _conversion or _op during the run does not affect it.
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				// A column that does not allow nulls gets a placeholder ('\0' or 0) that is never
				// compared, because && short-circuits on the false flag; a real '\0' in col1 is
				// then an ordinary value.
				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				double ac2 = checkNull2 ? _conversion[1].NullValue._double : 0;
				// rv is the result column's own null sentinel, which may differ from both input
				// sentinels; it is written as is, with no arithmetic.
				int rv = _op.NullValue._int;
				// Checking _cancel before each element lets a cancel take effect between elements;
				// entries from the stopping index on keep whatever res held before.
				for (int i = 0; i < count && !_cancel; ++i)
				{
					// Either operand matching its sentinel makes the output null, so a null on one
					// side wins over any value on the other. The test is exact equality: a col2
					// value of 1e-300 does not match a sentinel of 0.
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				// Same arithmetic as the null-aware branch but with no sentinel test, so a
				// sentinel value in an input is subtracted like any other number.
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The double difference is converted straight to short, so 'd' (100) minus 0.75 gives
		/// 99.25, stored as 99.
		/// </summary>
		internal override void ComputeDifference(char[] col1, double[] col2, short[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				double ac2 = checkNull2 ? _conversion[1].NullValue._double : 0;
				short rv = _op.NullValue._short;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The difference is truncated before it lands in the 8-bit slot, so 'B' (66) minus 60.9
		/// gives 5.1, stored as 5.
		/// </summary>
		internal override void ComputeDifference(char[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				double ac2 = checkNull2 ? _conversion[1].NullValue._double : 0;
				sbyte rv = _op.NullValue._sbyte;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Same path as the sbyte overload, with the byte sentinel; '0' (48) minus 47.5 gives 0.5,
		/// stored as 0.
		/// </summary>
		internal override void ComputeDifference(char[] col1, double[] col2, byte[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				double ac2 = checkNull2 ? _conversion[1].NullValue._double : 0;
				byte rv = _op.NullValue._byte;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (byte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The truncated difference becomes a character code, so 'z' (122) minus 25.0 gives 97,
		/// which is 'a'.
		/// </summary>
		internal override void ComputeDifference(char[] col1, double[] col2, char[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				double ac2 = checkNull2 ? _conversion[1].NullValue._double : 0;
				char rv = _op.NullValue._char;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (char)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// No cast is needed because char minus double is already double, so fractions survive: 'A'
		/// minus 0.25 stores 64.75.
		/// </summary>
		internal override void ComputeDifference(char[] col1, double[] col2, double[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				double ac2 = checkNull2 ? _conversion[1].NullValue._double : 0;
				double rv = _op.NullValue._double;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = col1[i] - col2[i];
			}
		}

		/// <summary>
		/// The subtraction runs in double and is rounded to the nearest float only at the store, so
		/// precision is lost in that one step.
		/// </summary>
		internal override void ComputeDifference(char[] col1, double[] col2, float[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				double ac2 = checkNull2 ? _conversion[1].NullValue._double : 0;
				float rv = _op.NullValue._float;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (float)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The explicit double-to-decimal conversion throws OverflowException when the difference
		/// is NaN, infinite or beyond decimal's range. That stops the loop mid-column, with earlier
		/// entries already written.
		/// </summary>
		internal override void ComputeDifference(char[] col1, double[] col2, decimal[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				double ac2 = checkNull2 ? _conversion[1].NullValue._double : 0;
				decimal rv = _op.NullValue._decimal;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (decimal)(col1[i] - col2[i]);
			}
		}
		

		/// <summary>
		/// The char is widened to float, not double, so the subtraction runs in single precision
		/// before the cast to long; 'A' minus 0.5f gives 64.5f, stored as 64.
		/// </summary>
		internal override void ComputeDifference(char[] col1, float[] col2, long[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				// The float sentinel is compared exactly with each col2 value, both as float.
				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				float ac2 = checkNull2 ? _conversion[1].NullValue._float : 0;
				long rv = _op.NullValue._long;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (long)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Truncation toward zero as in the other integer results: 'C' (67) minus 7.5f gives 59.5f,
		/// stored as 59.
		/// </summary>
		internal override void ComputeDifference(char[] col1, float[] col2, int[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				float ac2 = checkNull2 ? _conversion[1].NullValue._float : 0;
				int rv = _op.NullValue._int;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The sign is kept: 'C' (67) minus 70.25f gives -3.25f, stored as -3.
		/// </summary>
		internal override void ComputeDifference(char[] col1, float[] col2, short[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				float ac2 = checkNull2 ? _conversion[1].NullValue._float : 0;
				short rv = _op.NullValue._short;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// For example, '0' (48) minus 8.0f gives 40f, stored as 40.
		/// </summary>
		internal override void ComputeDifference(char[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				float ac2 = checkNull2 ? _conversion[1].NullValue._float : 0;
				sbyte rv = _op.NullValue._sbyte;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// For example, '0' (48) minus 47.5f gives 0.5f, stored as 0.
		/// </summary>
		internal override void ComputeDifference(char[] col1, float[] col2, byte[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				float ac2 = checkNull2 ? _conversion[1].NullValue._float : 0;
				byte rv = _op.NullValue._byte;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (byte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// For example, 'b' (98) minus 1.0f gives 97f, stored as 'a'.
		/// </summary>
		internal override void ComputeDifference(char[] col1, float[] col2, char[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				float ac2 = checkNull2 ? _conversion[1].NullValue._float : 0;
				char rv = _op.NullValue._char;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (char)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The difference is computed in float and only then widened, so it carries float rounding
		/// even though the output is double. For example, 'A' minus 0.1f stores about 64.9000015
		/// rather than 64.9; both branches give the same value.
		/// </summary>
		internal override void ComputeDifference(char[] col1, float[] col2, double[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				float ac2 = checkNull2 ? _conversion[1].NullValue._float : 0;
				double rv = _op.NullValue._double;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (double)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = col1[i] - col2[i];
			}
		}

		/// <summary>
		/// No widening happens at all, since char minus float is already float; the cast leaves the
		/// value unchanged.
		/// </summary>
		internal override void ComputeDifference(char[] col1, float[] col2, float[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				float ac2 = checkNull2 ? _conversion[1].NullValue._float : 0;
				float rv = _op.NullValue._float;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (float)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The float difference converts to decimal, which throws OverflowException for NaN,
		/// infinity or a value beyond decimal's range.
		/// </summary>
		internal override void ComputeDifference(char[] col1, float[] col2, decimal[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				float ac2 = checkNull2 ? _conversion[1].NullValue._float : 0;
				decimal rv = _op.NullValue._decimal;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (decimal)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The decimal is first cast to char, which drops its fraction, and the subtraction then
		/// runs on two ints. For example, 'A' (65) minus 2.9m becomes 65 - 2 = 63, not 62.1. A
		/// decimal whose whole part lies outside 0 to 65535 throws OverflowException in either
		/// checked or unchecked context.
		/// </summary>
		internal override void ComputeDifference(char[] col1, decimal[] col2, long[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				// The sentinel test uses decimal equality on the value before truncation, so 5.0m
				// matches a sentinel of 5m, but 2.9m does not match a sentinel of 2m.
				decimal ac2 = checkNull2 ? _conversion[1].NullValue._decimal : 0;
				long rv = _op.NullValue._long;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = col1[i] - (char)col2[i];
				}
			}
			else
			{
				// The int difference widens to long with no cast, and it can be negative: 'A' (65)
				// minus 100.4m gives 65 - 100 = -35.
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = col1[i] - (char)col2[i];
			}
		}

		/// <summary>
		/// Same integer path as the long overload; the int difference is stored directly.
		/// </summary>
		internal override void ComputeDifference(char[] col1, decimal[] col2, int[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				decimal ac2 = checkNull2 ? _conversion[1].NullValue._decimal : 0;
				int rv = _op.NullValue._int;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = col1[i] - (char)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = col1[i] - (char)col2[i];
			}
		}

		/// <summary>
		/// Same truncate-then-subtract order: 'x' (120) minus 20.7m gives 120 - 20 = 100.
		/// </summary>
		internal override void ComputeDifference(char[] col1, decimal[] col2, short[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				decimal ac2 = checkNull2 ? _conversion[1].NullValue._decimal : 0;
				short rv = _op.NullValue._short;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (short)(col1[i] - (char)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (short)(col1[i] - (char)col2[i]);
			}
		}

		/// <summary>
		/// For example, '2' (50) minus 8.99m gives 50 - 8 = 42.
		/// </summary>
		internal override void ComputeDifference(char[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				decimal ac2 = checkNull2 ? _conversion[1].NullValue._decimal : 0;
				sbyte rv = _op.NullValue._sbyte;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (sbyte)(col1[i] - (char)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (sbyte)(col1[i] - (char)col2[i]);
			}
		}

		/// <summary>
		/// The fraction is dropped before subtracting, so 'Z' (90) minus 0.5m gives 90 - 0 = 90.
		/// </summary>
		internal override void ComputeDifference(char[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				decimal ac2 = checkNull2 ? _conversion[1].NullValue._decimal : 0;
				byte rv = _op.NullValue._byte;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (byte)(col1[i] - (char)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (byte)(col1[i] - (char)col2[i]);
			}
		}

		/// <summary>
		/// For example, 'c' (99) minus 2.2m gives 99 - 2 = 97, which is 'a'.
		/// </summary>
		internal override void ComputeDifference(char[] col1, decimal[] col2, char[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				decimal ac2 = checkNull2 ? _conversion[1].NullValue._decimal : 0;
				char rv = _op.NullValue._char;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (char)(col1[i] - (char)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (char)(col1[i] - (char)col2[i]);
			}
		}

		/// <summary>
		/// Although res is double, col2's fraction is already gone before the subtraction: 'A'
		/// minus 0.75m stores 65.0.
		/// </summary>
		internal override void ComputeDifference(char[] col1, decimal[] col2, double[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				decimal ac2 = checkNull2 ? _conversion[1].NullValue._decimal : 0;
				double rv = _op.NullValue._double;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = col1[i] - (char)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = col1[i] - (char)col2[i];
			}
		}

		/// <summary>
		/// The int difference converts implicitly to float, so 'A' minus 0.75m stores 65.0f here
		/// too.
		/// </summary>
		internal override void ComputeDifference(char[] col1, decimal[] col2, float[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				decimal ac2 = checkNull2 ? _conversion[1].NullValue._decimal : 0;
				float rv = _op.NullValue._float;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = col1[i] - (char)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = col1[i] - (char)col2[i];
			}
		}

		/// <summary>
		/// The int-to-decimal conversion is exact, so the (char) cast on col2 is the only
		/// conversion that can throw.
		/// </summary>
		internal override void ComputeDifference(char[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				char ac1 = checkNull1 ? _conversion[0].NullValue._char : '\0';
				decimal ac2 = checkNull2 ? _conversion[1].NullValue._decimal : 0;
				decimal rv = _op.NullValue._decimal;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (decimal)(col1[i] - (char)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (decimal)(col1[i] - (char)col2[i]);
			}
		}

		/// <summary>
		/// The long is converted to double before subtracting, so a long beyond 2^53 in magnitude
		/// can lose its lowest bits. The double difference is then truncated: 10.7 minus 3 gives
		/// 7.7, stored as 7.
		/// </summary>
		internal override void ComputeDifference(double[] col1, long[] col2, long[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				// col1's sentinel is compared as double and col2's as long, each exactly against
				// its own column.
				double ac1 = checkNull1 ? _conversion[0].NullValue._double : 0;
				long ac2 = checkNull2 ? _conversion[1].NullValue._long : 0;
				long rv = _op.NullValue._long;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (long)(col1[i] - col2[i]);
			}
		}


		/// <summary>
		/// Truncation is toward zero, not down: -2.5 minus 1 gives -3.5, stored as -3.
		/// </summary>
		internal override void ComputeDifference(double[] col1, long[] col2, int[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				double ac1 = checkNull1 ? _conversion[0].NullValue._double : 0;
				long ac2 = checkNull2 ? _conversion[1].NullValue._long : 0;
				int rv = _op.NullValue._int;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}


		/// <summary>
		/// For example, 300.9 minus 1 gives 299.9, stored as 299.
		/// </summary>
		internal override void ComputeDifference(double[] col1, long[] col2, short[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				double ac1 = checkNull1 ? _conversion[0].NullValue._double : 0;
				long ac2 = checkNull2 ? _conversion[1].NullValue._long : 0;
				short rv = _op.NullValue._short;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// For example, 12.25 minus 2 gives 10.25, stored as 10.
		/// </summary>
		internal override void ComputeDifference(double[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				double ac1 = checkNull1 ? _conversion[0].NullValue._double : 0;
				long ac2 = checkNull2 ? _conversion[1].NullValue._long : 0;
				sbyte rv = _op.NullValue._sbyte;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}


		/// <summary>
		/// For example, 255.5 minus 5 gives 250.5, stored as 250.
		/// </summary>
		internal override void ComputeDifference(double[] col1, long[] col2, byte[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				double ac1 = checkNull1 ? _conversion[0].NullValue._double : 0;
				long ac2 = checkNull2 ? _conversion[1].NullValue._long : 0;
				byte rv = _op.NullValue._byte;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (byte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The truncated difference becomes a character code: 100.0 minus 3 gives 97, stored as
		/// 'a'.
		/// </summary>
		internal override void ComputeDifference(double[] col1, long[] col2, char[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				double ac1 = checkNull1 ? _conversion[0].NullValue._double : 0;
				long ac2 = checkNull2 ? _conversion[1].NullValue._long : 0;
				char rv = _op.NullValue._char;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (char)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The difference is already double, so the cast changes nothing: 10.5 minus 3 stores 7.5
		/// exactly.
		/// </summary>
		internal override void ComputeDifference(double[] col1, long[] col2, double[] res, int count)
		{
			if (_diffLength)
			{
				bool checkNull1 = _conversion[0].AllowNull;
				bool checkNull2 = _conversion[1].AllowNull;

				double ac1 = checkNull1 ? _conversion[0].NullValue._double : 0;
				long ac2 = checkNull2 ? _conversion[1].NullValue._long : 0;
				double rv = _op.NullValue._double;
				for (int i = 0; i < count && !_cancel; ++i)
				{
					if ((checkNull1 && ac1 == col1[i]) || (checkNull2 && ac2 == col2[i]))
						res[i] = rv;
					else
						res[i] = (double)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; ++i)
					res[i] = (double)(col1[i] - col2[i]);
			}
		}
	}
}
