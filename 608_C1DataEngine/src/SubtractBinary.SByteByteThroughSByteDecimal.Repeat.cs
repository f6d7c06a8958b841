/*
 * Computes col1[i] - col2[i] element by element, where the first column holds signed bytes and the
 * second holds byte, char, double, float or decimal values, and writes each difference into a
 * result array of a chosen numeric or char type. Every Op method follows the same path. If
 * _allowNull is set, it reads the AllowNull flags and null sentinels of both input columns and the
 * result column's sentinel once, then loops. In that loop it writes the result sentinel where a
 * nullable input holds its sentinel, and the difference otherwise. If _allowNull is not set, a
 * plain loop writes only differences. Both loops stop early once the shared _cancelled flag is
 * seen, and the operand and result types decide whether the stored difference is exact, truncated,
 * wrapped or checked.
 */
using C1.DataEngine.Columns;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Subtraction on top of BinaryOperation, where _columns[0] pairs with col1 (the minuend),
	/// _columns[1] pairs with col2 (the subtrahend), and _resultColumn supplies the sentinel
	/// written into res. Each method indexes col1, col2 and res up to count - 1. If any of them is
	/// shorter, an IndexOutOfRangeException is thrown partway through, and the rows already
	/// processed stay written.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class SubtractBinary : BinaryOperation
	{
		/// <summary>
		/// Both operands promote to int, so the difference lies between -128 - 255 = -383 and 127 -
		/// 0 = 127, and every value in that range converts to double exactly.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, double[] res, int count)
		{
			// When _allowNull is false, no sentinel check is made, so a value equal to a column's
			// null sentinel is subtracted like any other number.
			if (_allowNull)
			{
				// The per-column flags are read even inside the null-aware branch because only a
				// column that allows null has a meaningful sentinel.
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				// When a column does not allow null, its sentinel falls back to 0, but the && in
				// the test below short-circuits on the false flag, so a real 0 in that column is
				// never taken for null.
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.byteValue : 0;
				// The result sentinel is read once before the loop and copied unchanged into every
				// null row.
				var rr = _resultColumn.NullValue.doubleValue;
				// _cancelled is checked before each element. On cancellation the method returns
				// quietly and leaves res[i] and later entries as they were.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A null in either operand makes the row null. For example, with a col1
					// sentinel of -128 and col1[i] = -128, res[i] gets rr whatever col2[i] holds.
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = col1[i] - col2[i];
				}
				// The return keeps the plain loop below from overwriting the sentinels just
				// written.
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = col1[i] - col2[i];
		}

		/// <summary>
		/// The int difference, from -383 to 127, is well inside the range float holds exactly, so
		/// no rounding happens.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.byteValue : 0;
				var rr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = col1[i] - col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = col1[i] - col2[i];
		}

		/// <summary>
		/// The int difference converts implicitly and exactly to decimal, so no OverflowException
		/// is possible here.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.byteValue : 0;
				var rr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = col1[i] - col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = col1[i] - col2[i];
		}

		/// <summary>
		/// The char operand promotes to its UTF-16 code unit (0 to 65535), so the int difference
		/// ranges from -128 - 65535 = -65663 to 127, and it fits long and int without loss.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				// The (char)0 keeps the conditional, and so nv2, typed as char. The comparison
				// with col2[i] is then a plain char comparison.
				var nv2 = b2 ? _columns[1].NullValue.charValue : (char)0;
				var rr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = col1[i] - col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = col1[i] - col2[i];
		}

		internal override void Op(sbyte[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.charValue : (char)0;
				var rr = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = col1[i] - col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = col1[i] - col2[i];
		}

		/// <summary>
		/// The int difference is narrowed to short. In an unchecked context, an out-of-range
		/// difference wraps: -128 - 65535 = -65663 is stored as -127, while 10 - 'A' (65) = -55 is
		/// stored as -55.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.charValue : (char)0;
				var rr = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (short)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The narrowing to sbyte wraps in an unchecked context: 0 - 130 = -130 is stored as 126,
		/// and 0 - 'A' = -65 fits unchanged.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.charValue : (char)0;
				var rr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (sbyte)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The narrowing to byte wraps in an unchecked context: -1 - 'A' = -66 is stored as 256 -
		/// 66 = 190.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.charValue : (char)0;
				var rr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (byte)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The narrowing to char wraps modulo 65536 in an unchecked context: -1 - 'A' = -66 is
		/// stored as code unit 65470.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.charValue : (char)0;
				var rr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (char)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (char)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The int difference, from -65663 to 127, converts to double exactly.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.charValue : (char)0;
				var rr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = col1[i] - col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = col1[i] - col2[i];
		}

		internal override void Op(sbyte[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.charValue : (char)0;
				var rr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = col1[i] - col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = col1[i] - col2[i];
		}

		/// <summary>
		/// The int difference converts implicitly and exactly to decimal.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.charValue : (char)0;
				var rr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = col1[i] - col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = col1[i] - col2[i];
		}

		/// <summary>
		/// The sbyte operand promotes to double, and the explicit cast then truncates the
		/// difference toward zero. For example, 5 - 2.5 = 2.5 is stored as 2, and -1 - 0.5 = -1.5
		/// is stored as -1.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				// The sentinel test uses ==, so NaN values in col2 never count as the sentinel,
				// because NaN compares unequal to everything, itself included.
				var nv2 = b2 ? _columns[1].NullValue.doubleValue : 0;
				var rr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (long)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The double difference is truncated toward zero to int. For example, 3 - 0.25 = 2.75 is
		/// stored as 2.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.doubleValue : 0;
				var rr = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (int)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The fractional part of the double difference is dropped before the value is stored as
		/// short.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.doubleValue : 0;
				var rr = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (short)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The double difference is truncated toward zero before it is stored as sbyte. For
		/// example, 10 - 2.9 = 7.1 is stored as 7.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.doubleValue : 0;
				var rr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (sbyte)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The conversion from double to byte also drops the fraction. For example, 100 - 0.5 =
		/// 99.5 is stored as 99.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.doubleValue : 0;
				var rr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (byte)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The truncated difference becomes a char code unit. For example, 100 - 35.5 = 64.5 is
		/// stored as code unit 64.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.doubleValue : 0;
				var rr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (char)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (char)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The difference is already double, so the cast changes nothing, and NaN or infinity in
		/// col2 passes straight through to res.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.doubleValue : 0;
				var rr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (double)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (double)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The difference is computed in double precision and then rounded to the nearest float.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.doubleValue : 0;
				var rr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (float)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The explicit conversion from double to decimal throws OverflowException for NaN,
		/// infinity or magnitudes beyond decimal's range. When that happens, the loop stops with
		/// earlier rows already written.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.doubleValue : 0;
				var rr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (decimal)(col1[i] - col2[i]);
		}

		/// <summary>
		/// Here the sbyte operand promotes to float, not double, so the difference is computed in
		/// float precision before it is truncated toward zero into long.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				// As with double, a NaN in col2 never equals the float sentinel, so such rows take
				// the subtraction path.
				var nv2 = b2 ? _columns[1].NullValue.floatValue : 0;
				var rr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (long)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The float difference is truncated toward zero to int. For example, 7 - 1.5f = 5.5f is
		/// stored as 5.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.floatValue : 0;
				var rr = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (int)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The float difference loses its fraction before it is stored as short.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.floatValue : 0;
				var rr = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (short)(col1[i] - col2[i]);
		}

		internal override void Op(sbyte[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.floatValue : 0;
				var rr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (sbyte)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The conversion from float to byte drops the fraction. For example, 20 - 0.75f = 19.25f
		/// is stored as 19.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.floatValue : 0;
				var rr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (byte)(col1[i] - col2[i]);
		}

		internal override void Op(sbyte[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.floatValue : 0;
				var rr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (char)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (char)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The difference is computed in float and only then widened, so its float rounding error
		/// carries over. For example, 0 - 0.1f is stored as -0.100000001490116..., not -0.1.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.floatValue : 0;
				var rr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (double)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (double)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The difference is already float, so the cast changes nothing.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.floatValue : 0;
				var rr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (float)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The conversion from float to decimal throws OverflowException for NaN, infinity or
		/// values beyond decimal's range, and rows already processed remain written.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.floatValue : 0;
				var rr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (decimal)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The subtraction is done in decimal, and the difference is truncated toward zero when it
		/// is stored. The conversion to long throws OverflowException only when the difference lies
		/// outside the long range. For example, 10 - 2.9m = 7.1m is stored as 7.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				// Decimal equality ignores scale, so a stored 1.00m matches a sentinel of 1m.
				var nv2 = b2 ? _columns[1].NullValue.decimalValue : 0m;
				var rr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A row that equals neither sentinel goes through the checked decimal-to-long
					// conversion described above.
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (long)(col1[i] - col2[i]);
		}

		/// <summary>
		/// This has the same conversion rule as the long overload: the decimal difference is
		/// truncated, not rounded, when it is stored.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, int[] res, int count)
		{
			// The null-aware path applies the same two-step conversion as the plain loop, so
			// sentinel rows never reach the conversion at all.
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.decimalValue : 0m;
				var rr = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (int)(long)(col1[i] - col2[i]);
				}
				return;
			}
			// The decimal is truncated to long, and only a difference beyond the long range
			// throws. The narrowing from long to int then wraps in an unchecked context. For
			// example, 0 - (-3000000000m) is stored as -1294967296.
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (int)(long)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The decimal difference is first truncated to long, which throws OverflowException only
		/// beyond the long range. It is then narrowed to short, which wraps in an unchecked
		/// context. For example, -100 - 40000m = -40100 is stored as 25436.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.decimalValue : 0m;
				var rr = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (short)(long)(col1[i] - col2[i]);
				}
				return;
			}
			// The same two-step conversion applies here, so a fractional difference such as 1 -
			// 0.5m = 0.5 is stored as 0.
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (short)(long)(col1[i] - col2[i]);
		}

		/// <summary>
		/// The subtraction is done in decimal and the difference is truncated to long. The result
		/// is then narrowed to sbyte, which wraps in an unchecked context. For
		/// example, -100 - 100 = -200 is stored as 56.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;
				var nv1 = b1 ? _columns[0].NullValue.sbyteValue : 0;
				var nv2 = b2 ? _columns[1].NullValue.decimalValue : 0m;
				var rr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The decimal sentinel test compares values regardless of scale, exactly as in
					// the long overload.
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
						res[i] = rr;
					else
						res[i] = (sbyte)(long)(col1[i] - col2[i]);
				}
				return;
			}
			// The truncation to long happens before the wrap to sbyte, so 1 - 0.5m = 0.5 is stored
			// as 0.
			for (int i = 0; i < count && !_cancelled; i++)
				res[i] = (sbyte)(long)(col1[i] - col2[i]);
		}
	}
}
