/*
 * Computes row-by-row differences of a long column minus a byte, char, double or float column, and
 * writes each difference into a result array of one of several numeric or char types. Every
 * overload follows the same two-path pattern. When the operation-wide _allowNull flag is set, a
 * row whose operand equals its column's NullValue sentinel gets the result column's sentinel
 * instead of a difference; otherwise every row is subtracted with no checks. Both paths read
 * _columns[0] and _columns[1] for the operand columns and _resultColumn for the output sentinel,
 * and they poll _cancelled before each row. Narrowing to integer result types follows C#
 * conversion rules, so results do not fail on range except where a double difference is converted
 * to decimal.
 */
using System.Reflection;
using System.Linq.Expressions;

namespace C1.DataEngine
{
	/// <summary>
	/// Each Op override receives the first operand column as long[], the second as byte[], char[],
	/// double[] or float[], and a result array whose element type decides the final conversion.
	/// Indices 0 to count-1 of all three arrays are touched, so each array needs at least count
	/// elements or an IndexOutOfRangeException is thrown partway through; a count of zero writes
	/// nothing.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	/// <summary>
	/// Represents the subtraction operation.
	/// </summary>
	internal class SubtractBinary : BinaryOperation
	{
		/// <summary>
		/// The byte operand widens to long, so the difference is exact unless it leaves the long
		/// range, where the default unchecked arithmetic wraps: long.MinValue minus 1 gives
		/// long.MaxValue.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, long[] res, int count)
		{
			// _allowNull switches sentinel handling for the whole call; when it is false, no
			// column's sentinel is checked, even if that column reports AllowNull.
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				// When a column does not allow null, its sentinel is set to 0. The matching allow
				// flag is tested first in the row check, so this 0 is never compared and a real
				// zero operand is still subtracted.
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.byteValue : 0;
				// The result sentinel is read once before the loop and written whether the null
				// came from the first operand, the second, or both.
				var nvr = _resultColumn.NullValue.longValue;
				// Because _cancelled is tested before every row, a cancel raised during the pass
				// leaves res from the current index onward as it was.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Example: if the first column allows null with sentinel -1, a row (-1, 5)
					// yields nvr rather than -6, while a row (3, 5) yields -2.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = col1[i] - (long)col2[i];
				}
			}
			else
			{
				// With no sentinel checks, a value equal to a column's NullValue is subtracted
				// like any other number.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}
		/// <summary>
		/// The subtraction runs in long and the cast keeps only the low 32 bits in an unchecked
		/// context: 4294967296 minus 0 is stored as 0, and 2147483648 minus 0 as -2147483648.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.byteValue : 0;
				var nvr = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (int)(col1[i] - (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] - (long)col2[i]);
				}
			}
		}
		/// <summary>
		/// Only the low 16 bits survive the cast: 70000 minus 4 is 69996, stored as 4460 (69996 -
		/// 65536).
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.byteValue : 0;
				var nvr = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (short)(col1[i] - (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] - (long)col2[i]);
				}
			}
		}
		/// <summary>
		/// The sbyte cast keeps the low 8 bits, so 200 minus 0 is stored as -56.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.byteValue : 0;
				var nvr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (sbyte)(col1[i] - (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] - (long)col2[i]);
				}
			}
		}
		/// <summary>
		/// A difference outside 0 to 255 wraps: 5 minus 10 is -5, stored as 251, and 300 minus 10
		/// is 290, stored as 34.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.byteValue : 0;
				var nvr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (byte)(col1[i] - (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] - (long)col2[i]);
				}
			}
		}
		internal override void Op(long[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.byteValue : 0;
				var nvr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (char)(col1[i] - (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] - (long)col2[i]);
				}
			}
		}
		/// <summary>
		/// The difference is exact in long and is then widened to double, which holds integers
		/// exactly only up to 2^53 in magnitude, so larger results may round.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.byteValue : 0;
				var nvr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = col1[i] - (long)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - (long)col2[i];
				}
			}
		}
		/// <summary>
		/// Widening the long difference to float keeps about 24 bits of precision: a difference of
		/// 16777217 is stored as 16777216.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.byteValue : 0;
				var nvr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = col1[i] - (long)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - (long)col2[i];
				}
			}
		}
		/// <summary>
		/// decimal holds every long exactly, so the stored value equals the long difference; only
		/// wrapping of the long subtraction itself can distort it.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.byteValue : 0;
				var nvr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Each char operand widens to its UTF-16 code unit, so 100 minus 'A' (65) gives 35.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				// '\0' plays the role that 0 plays for numeric operands: it is a placeholder that
				// is never compared while the second column disallows null.
				var nv2 = allow2 ? _columns[1].NullValue.charValue : '\0';
				var nvr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = col1[i] - (long)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - (long)col2[i];
				}
			}
		}
		/// <summary>
		/// The char operand lies between 0 and 65535, so the difference leaves the int range only
		/// when col1 is near or beyond it, and then the low 32 bits are kept.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.charValue : '\0';
				var nvr = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (int)(col1[i] - (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] - (long)col2[i]);
				}
			}
		}
		internal override void Op(long[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.charValue : '\0';
				var nvr = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (short)(col1[i] - (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] - (long)col2[i]);
				}
			}
		}
		/// <summary>
		/// Only the low 8 bits survive: 1000 minus 'A' is 935, stored as -89.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.charValue : '\0';
				var nvr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (sbyte)(col1[i] - (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] - (long)col2[i]);
				}
			}
		}
		/// <summary>
		/// Negative differences wrap into 0 to 255: 64 minus 'A' is -1, stored as 255.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.charValue : '\0';
				var nvr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (byte)(col1[i] - (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] - (long)col2[i]);
				}
			}
		}
		/// <summary>
		/// The result char comes from the low 16 bits of the long difference: 97 minus 'A' (65) is
		/// 32, the space character.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.charValue : '\0';
				var nvr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (char)(col1[i] - (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] - (long)col2[i]);
				}
			}
		}
		/// <summary>
		/// The subtraction is exact in long and rounding can happen only once, when a result beyond
		/// 2^53 in magnitude is widened to double.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.charValue : '\0';
				var nvr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = col1[i] - (long)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - (long)col2[i];
				}
			}
		}
		/// <summary>
		/// The subtraction is exact in long, so the only rounding is the final conversion to float,
		/// which matters once the difference exceeds 2^24 in magnitude.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.charValue : '\0';
				var nvr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = col1[i] - (long)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - (long)col2[i];
				}
			}
		}
		/// <summary>
		/// The char widens to long, the subtraction happens in long, and decimal then holds the
		/// result exactly.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.charValue : '\0';
				var nvr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Here col1 converts to double before subtracting, so the cast to long truncates a double
		/// toward zero: 10 minus 2.7 is 7.3, stored as 7, and 10 minus 12.5 is -2.5, stored as -2.
		/// NaN or a difference outside the long range has no defined result in an unchecked
		/// context.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				// The double sentinel is compared with ==, so a second operand counts as null only
				// when it equals that value exactly.
				var nv2 = allow2 ? _columns[1].NullValue.doubleValue : 0;
				var nvr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The fraction is dropped toward zero before the value lands in int: 5 minus 0.9 is 4.1,
		/// stored as 4, and -5 minus 0.9 is -5.9, stored as -5.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.doubleValue : 0;
				var nvr = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The conversion goes straight from double to short, so a difference past the short range,
		/// such as 40000.5, has no value fixed by the language in an unchecked context.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.doubleValue : 0;
				var nvr = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Fractions are dropped toward zero: 3 minus 0.5 is 2.5, stored as 2. Only truncated
		/// values in -128 to 127 convert predictably.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.doubleValue : 0;
				var nvr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Only truncated differences in 0 to 255 convert predictably: 3 minus 3.5 is -0.5, which
		/// truncates to 0 and is stored as 0.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.doubleValue : 0;
				var nvr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The truncated difference becomes a UTF-16 code unit: 70 minus 4.9 is 65.1, stored as
		/// 'A'.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.doubleValue : 0;
				var nvr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// col1 converts to double before subtracting, so first operands beyond 2^53 can lose low
		/// digits: 9007199254740993 minus 0 is stored as 9007199254740992.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.doubleValue : 0;
				var nvr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (double)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The subtraction runs in double and only the result is narrowed to float, so a value like
		/// 1 minus 0.1 is rounded a second time to the nearest float.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.doubleValue : 0;
				var nvr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Converting the double difference to decimal throws OverflowException for NaN, infinity
		/// or magnitudes beyond decimal's range rather than wrapping. The exception ends the loop
		/// and leaves later rows unwritten.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.doubleValue : 0;
				var nvr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// For long minus float, C# converts col1 to float, so the difference carries only about 24
		/// bits of precision before it is truncated to long: 16777217 minus 0 can come out as
		/// 16777216.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				// The float sentinel is compared exactly against each float operand, while the
				// first operand is still checked against its own long sentinel.
				var nv2 = allow2 ? _columns[1].NullValue.floatValue : 0;
				var nvr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncation toward zero follows the float subtraction: 10 minus 0.25 is 9.75, stored as
		/// 9.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.floatValue : 0;
				var nvr = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// As in the double case, a truncated difference outside -32768 to 32767 has no value fixed
		/// by the language in an unchecked context.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.floatValue : 0;
				var nvr = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncation is toward zero, not downward: -2 minus 0.5 is -2.5, stored as -2.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.floatValue : 0;
				var nvr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Only truncated differences in 0 to 255 convert predictably: 200 minus 0.5 is 199.5,
		/// stored as 199.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.floatValue : 0;
				var nvr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The truncated value becomes a UTF-16 code unit: 66 minus 1.5 is 64.5, truncated to 64
		/// and stored as '@'.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.floatValue : 0;
				var nvr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The difference is formed from float operands and then widened, so widening does not
		/// restore the digits lost when col1 was converted to float.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.floatValue : 0;
				var nvr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}
		/// <summary>
		/// Both operands meet as float, so col1 values beyond 2^24 in magnitude can round before
		/// the subtraction, and the result keeps only float precision.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var allow1 = _columns[0].AllowNull;
				var allow2 = _columns[1].AllowNull;
				var nv1 = allow1 ? _columns[0].NullValue.longValue : 0;
				var nv2 = allow2 ? _columns[1].NullValue.floatValue : 0;
				var nvr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i]))
						res[i] = nvr;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)(col1[i] - col2[i]);
				}
			}
		}
	}
}
