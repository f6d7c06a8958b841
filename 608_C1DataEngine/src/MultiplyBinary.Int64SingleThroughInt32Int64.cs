using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Element-wise multiply kernels. Each Op overload handles one combination of left, right and
	/// result element types, and all of them share one shape. When _allowNull is set, the loop
	/// checks every row against the null markers. Otherwise a plain loop runs that never reads the
	/// markers, so a value that happens to equal a marker is multiplied like any other number.
	/// </summary>
#if REPEATED_MEMBER
	[Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
#endif
	partial class MultiplyBinary : BinaryOperation
	{
		#region special functions

		/// <summary>
		/// The long * byte product is computed in long and converted to float on store. Float keeps
		/// 24 bits of mantissa, so 16777217 * 1 stores 16777216.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(long[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				// The allow-null flags and the markers are read once, before the loop, not once
				// per row. When a column does not allow nulls, its marker is only a 0 placeholder.
				// The a1/a2 test short-circuits before the comparison, so a real 0 in that column
				// is never taken for null.
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				byte b2 = a2 ? _columns[1].NullValue.byteValue : (byte)0;
				// The result marker comes from the result column in its own element type and is
				// independent of the input markers.
				float resnull = _resultColumn.NullValue.floatValue;
				// Cancellation is checked before every row. Once it is set, the loop stops, and
				// rows from that point up to count keep whatever res held before. All three arrays
				// must hold at least count elements. A count of 0 or less writes nothing.
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					// A row counts as null when either input equals its own column's marker. That
					// row then receives the result column's marker instead of a computed product.
					// The left test runs first, so the right column is not compared when the left
					// one already matched.
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (col1[i] * col2[i]);
		}
#endif
		/// <summary>
		/// The byte is promoted to long, and the product is formed in long before it is converted
		/// to decimal. The result range is therefore that of long: 3 * 200 gives 600L, which is
		/// stored as 600m.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(long[] col1, byte[] col2, System.Decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				byte b2 = a2 ? _columns[1].NullValue.byteValue : (byte)0;
				decimal resnull = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (System.Decimal)((long)(col1[i]) * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (System.Decimal)((long)(col1[i]) * col2[i]);
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(long[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				char b2 = a2 ? _columns[1].NullValue.charValue : (char)0;
				long resnull = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (col1[i] * (long)col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (col1[i] * (long)col2[i]);
		}
#endif
		/// <summary>
		/// The char is widened to int and then, together with the long operand, to long. The
		/// product is computed in long, and the cast to int keeps its low 32 bits.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(long[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				char b2 = a2 ? _columns[1].NullValue.charValue : (char)0;
				int resnull = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (int)(col1[i] * (int)col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (int)(col1[i] * (int)col2[i]);
		}
#endif
		/// <summary>
		/// The char is widened to long, and the cast keeps only the low 16 bits of the long product
		/// when overflow checking is off. For example, 200 * (char)200 = 40000 stores -25536.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(long[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				char b2 = a2 ? _columns[1].NullValue.charValue : (char)0;
				short resnull = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (short)(col1[i] * (long)col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (short)(col1[i] * (long)col2[i]);
		}
#endif
		/// <summary>
		/// The cast keeps only the low 8 bits of the long product when overflow checking is off:
		/// 200 * (char)1 = 200 stores -56.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(long[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				char b2 = a2 ? _columns[1].NullValue.charValue : (char)0;
				sbyte resnull = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (sbyte)(col1[i] * (long)col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (sbyte)(col1[i] * (long)col2[i]);
		}
#endif
		/// <summary>
		/// The cast keeps only the low 8 bits of the long product when overflow checking is off:
		/// 300 * (char)1 = 300 stores 44.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(long[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				char b2 = a2 ? _columns[1].NullValue.charValue : (char)0;
				byte resnull = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (byte)(col1[i] * (long)col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (byte)(col1[i] * (long)col2[i]);
		}
#endif
		/// <summary>
		/// The inner (char) cast leaves the operand unchanged, so the product is still formed in
		/// long. Only its low 16 bits survive the outer cast: 70000 * (char)1 stores the char with
		/// code 4464.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(long[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				char b2 = a2 ? _columns[1].NullValue.charValue : (char)0;
				char resnull = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (char)(col1[i] * (char)col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (char)(col1[i] * (char)col2[i]);
		}
#endif
		/// <summary>
		/// The product is computed in long and converted to double on store. It stays exact while
		/// its magnitude is within 2^53.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(long[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				char b2 = a2 ? _columns[1].NullValue.charValue : (char)0;
				double resnull = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (col1[i] * (long)col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (col1[i] * (long)col2[i]);
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(long[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				char b2 = a2 ? _columns[1].NullValue.charValue : (char)0;
				float resnull = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (col1[i] * (long)col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (col1[i] * (long)col2[i]);
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(long[] col1, char[] col2, System.Decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				char b2 = a2 ? _columns[1].NullValue.charValue : (char)0;
				decimal resnull = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (System.Decimal)((long)(col1[i]) * (long)col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (System.Decimal)((long)(col1[i]) * (long)col2[i]);
		}
#endif
		/// <summary>
		/// The long is promoted to double, the product is computed in double, and the cast
		/// truncates it toward zero: 7 * 0.5 = 3.5 stores 3, and 7 * -0.5 stores -3.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(long[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				double b2 = a2 ? _columns[1].NullValue.doubleValue : (double)0;
				long resnull = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (long)(col1[i] * col2[i]);
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(long[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				double b2 = a2 ? _columns[1].NullValue.doubleValue : (double)0;
				int resnull = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (int)(col1[i] * col2[i]);
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(long[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				double b2 = a2 ? _columns[1].NullValue.doubleValue : (double)0;
				short resnull = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (short)(col1[i] * col2[i]);
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(long[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				double b2 = a2 ? _columns[1].NullValue.doubleValue : (double)0;
				sbyte resnull = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (sbyte)(col1[i] * col2[i]);
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(long[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				double b2 = a2 ? _columns[1].NullValue.doubleValue : (double)0;
				byte resnull = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (byte)(col1[i] * col2[i]);
		}
#endif
		/// <summary>
		/// The double product is truncated to ushort and then reinterpreted as char, since the two
		/// types share the same 16 bits: 2 * 32.7 = 65.4 stores the char with code 65.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(long[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				double b2 = a2 ? _columns[1].NullValue.doubleValue : (double)0;
				char resnull = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (char)(ushort)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (char)(ushort)(col1[i] * col2[i]);
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(long[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				double b2 = a2 ? _columns[1].NullValue.doubleValue : (double)0;
				double resnull = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (double)(col1[i] * col2[i]);
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(long[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				double b2 = a2 ? _columns[1].NullValue.doubleValue : (double)0;
				float resnull = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (float)(col1[i] * col2[i]);
		}
#endif
		/// <summary>
		/// The product is computed in double and then converted to decimal. That conversion throws
		/// OverflowException for NaN, infinity or magnitudes beyond decimal's range, which ends the
		/// loop and leaves later rows unwritten.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(long[] col1, double[] col2, System.Decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				double b2 = a2 ? _columns[1].NullValue.doubleValue : (double)0;
				decimal resnull = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (System.Decimal)((long)(col1[i]) * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (System.Decimal)((long)(col1[i]) * col2[i]);
		}
#endif
		/// <summary>
		/// The long operand is converted to float before multiplying, so a long above 2^24 loses
		/// low bits before the product exists: 16777217 * 1f gives 16777216f, which the cast then
		/// stores as 16777216. The cast to long truncates toward zero, so 3 * 0.5f = 1.5 stores 1.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(long[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				float b2 = a2 ? _columns[1].NullValue.floatValue : (float)0;
				long resnull = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (long)(col1[i] * col2[i]);
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(long[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				float b2 = a2 ? _columns[1].NullValue.floatValue : (float)0;
				int resnull = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (int)(col1[i] * col2[i]);
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(long[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				float b2 = a2 ? _columns[1].NullValue.floatValue : (float)0;
				short resnull = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (short)(col1[i] * col2[i]);
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(long[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				float b2 = a2 ? _columns[1].NullValue.floatValue : (float)0;
				sbyte resnull = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (sbyte)(col1[i] * col2[i]);
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(long[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				float b2 = a2 ? _columns[1].NullValue.floatValue : (float)0;
				byte resnull = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (byte)(col1[i] * col2[i]);
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(long[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				float b2 = a2 ? _columns[1].NullValue.floatValue : (float)0;
				char resnull = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (char)(ushort)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (char)(ushort)(col1[i] * col2[i]);
		}
#endif
		/// <summary>
		/// The long is converted to float and the product is computed in float before being widened
		/// to double. Widening adds no precision beyond what the float product already kept.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(long[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				float b2 = a2 ? _columns[1].NullValue.floatValue : (float)0;
				double resnull = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (double)(col1[i] * col2[i]);
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(long[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				float b2 = a2 ? _columns[1].NullValue.floatValue : (float)0;
				float resnull = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (float)(col1[i] * col2[i]);
		}
#endif
		/// <summary>
		/// The long is converted to float and the product is formed in float before the decimal
		/// conversion. NaN, infinity or values beyond decimal's range throw OverflowException,
		/// which ends the loop and leaves later rows unwritten.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, System.Decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				float b2 = a2 ? _columns[1].NullValue.floatValue : (float)0;
				decimal resnull = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (System.Decimal)((long)(col1[i]) * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (System.Decimal)((long)(col1[i]) * col2[i]);
		}
		/// <summary>
		/// Casting a decimal to long throws OverflowException when the value lies outside long's
		/// range, which ends the loop and leaves later rows unwritten. The multiplication itself is
		/// done in long arithmetic.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				decimal b2 = a2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				long resnull = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (long)(col1[i] * (long)col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (long)(col1[i] * (long)col2[i]);
		}
		internal override void Op(long[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				decimal b2 = a2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				int resnull = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (int)(col1[i] * (long)col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (int)(col1[i] * (long)col2[i]);
		}
		internal override void Op(long[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				decimal b2 = a2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				short resnull = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (short)(col1[i] * (long)col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (short)(col1[i] * (long)col2[i]);
		}
		internal override void Op(long[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				decimal b2 = a2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				sbyte resnull = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (sbyte)(col1[i] * (long)col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (sbyte)(col1[i] * (long)col2[i]);
		}
		internal override void Op(long[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				decimal b2 = a2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				byte resnull = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (byte)(col1[i] * (long)col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (byte)(col1[i] * (long)col2[i]);
		}
		internal override void Op(long[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				decimal b2 = a2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				char resnull = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (char)(col1[i] * (long)col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (char)(col1[i] * (long)col2[i]);
		}
		/// <summary>
		/// The product is formed in decimal, so the decimal's fraction is kept, and is converted to
		/// double when it is stored.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				decimal b2 = a2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				double resnull = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (double)(col1[i] * col2[i]);
		}
		/// <summary>
		/// The product is formed in decimal and converted to float only when stored. Float keeps 24
		/// bits of mantissa, so products above 2^24 may round: 16777217 * 1 stores 16777216.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				decimal b2 = a2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				float resnull = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (float)(col1[i] * col2[i]);
		}
		internal override void Op(long[] col1, decimal[] col2, System.Decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				long b1 = a1 ? _columns[0].NullValue.longValue : 0;
				decimal b2 = a2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				decimal resnull = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (System.Decimal)col1[i] * col2[i];
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (System.Decimal)col1[i] * col2[i];
		}
		/// <summary>
		/// The int is promoted to long, so the product is formed in long and the (long) cast
		/// changes nothing.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				int b1 = a1 ? _columns[0].NullValue.intValue : 0;
				long b2 = a2 ? _columns[1].NullValue.longValue : (long)0;
				long resnull = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (long)(col1[i] * col2[i]);
		}
		/// <summary>
		/// The int operand is promoted to long before multiplying, and the cast to int keeps the
		/// low 32 bits of the long product.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				int b1 = a1 ? _columns[0].NullValue.intValue : 0;
				long b2 = a2 ? _columns[1].NullValue.longValue : (long)0;
				int resnull = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (int)(col1[i] * col2[i]);
		}
		internal override void Op(int[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				int b1 = a1 ? _columns[0].NullValue.intValue : 0;
				long b2 = a2 ? _columns[1].NullValue.longValue : (long)0;
				short resnull = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (short)(col1[i] * col2[i]);
		}
		internal override void Op(int[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				int b1 = a1 ? _columns[0].NullValue.intValue : 0;
				long b2 = a2 ? _columns[1].NullValue.longValue : (long)0;
				sbyte resnull = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (sbyte)(col1[i] * col2[i]);
		}
		internal override void Op(int[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull, a2 = _columns[1].AllowNull;
				int b1 = a1 ? _columns[0].NullValue.intValue : 0;
				long b2 = a2 ? _columns[1].NullValue.longValue : (long)0;
				byte resnull = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((a1 && b1 == col1[i]) || (a2 && b2 == col2[i]))
						res[i] = resnull;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; ++i)
					res[i] = (byte)(col1[i] * col2[i]);
		}
		#endregion
	}
}
