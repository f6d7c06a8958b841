using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// The reflection attribute and the one below keep this type's name and members as written, so
	/// anything that finds the per-type Op overloads by name keeps working.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
	[DoNotObfuscateType]
#endif
	internal partial class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Float dividend, decimal divisor, decimal result. The remainder is taken in float: the
		/// divisor is narrowed to float, and only the float remainder is widened back to decimal.
		/// For example, 7.5f and 2m give 7.5f % 2f = 1.5f, stored as 1.5m. Decimal digits beyond
		/// float precision are lost before the division.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, decimal[] col2, decimal[] res, int count)
		{
			// When the operation allows nulls, each row is checked against the input null markers
			// before computing. The other branch skips every marker comparison.
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				// If a column does not allow nulls, its marker is left at zero. The short-circuit
				// on n1 or n2 means that zero is never compared, so a real zero in the data is not
				// taken as null.
				float nv1 = n1 ? _columns[0].NullValue.floatValue : 0.0f;
				decimal nv2 = n2 ? _columns[1].NullValue.decimalValue : 0;
				// The result marker is read once here, so every null row gets the same value.
				decimal nres = _resultColumn.NullValue.decimalValue;
				// The loop checks cancellation before each row. When it stops early, rows from
				// that point up to count keep whatever res already held.
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (decimal)(col1[i] % (float)(col2[i]));
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] % (float)(col2[i]));
		}
#endif

		/// <summary>
		/// Decimal dividend, long divisor, long result. The divisor is widened to decimal, so the
		/// remainder is exact and takes the dividend's sign. For example, -7.5m % 2 = -1.5m. The
		/// cast to long then truncates toward zero, giving -1.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, long[] col2, long[] res, int count)
		{
			// Same null rule as the float overload: a row is null if either input equals its own
			// column's marker, tested only for columns that allow nulls.
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				// These zero defaults are placeholders. They are only compared when n1 or n2 is
				// true.
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				long nv2 = n2 ? _columns[1].NullValue.longValue : 0;
				long nres = _resultColumn.NullValue.longValue;
				// Unlike the non-null branch, this loop tests null markers first, so marker rows
				// never reach the modulo or the narrowing cast.
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (long)(col1[i] % (decimal)(col2[i]));
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (long)(col1[i] % (decimal)(col2[i])), i++)
					;
		}
#endif
		/// <summary>
		/// Decimal by long into int. An explicit conversion from decimal to an integral type throws
		/// OverflowException when the value does not fit, whether or not checked arithmetic is on.
		/// A remainder outside int's range stops the loop with an exception, and earlier rows stay
		/// written.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				// The first column's marker is compared as decimal and the second as long. Each
				// column is compared against its own marker type.
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				long nv2 = n2 ? _columns[1].NullValue.longValue : 0;
				int nres = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (int)(col1[i] % (decimal)(col2[i]));
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (int)(col1[i] % (decimal)(col2[i])), i++)
					;
		}
#endif
		/// <summary>
		/// Decimal by long into short. The remainder's magnitude is below the divisor's, so it fits
		/// in short when the divisor is small. For example, 40000.5m % 3 = 1.5m, which becomes 1.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				long nv2 = n2 ? _columns[1].NullValue.longValue : 0;
				short nres = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (short)(col1[i] % (decimal)(col2[i]));
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (short)(col1[i] % (decimal)(col2[i])), i++)
					;
		}
#endif
		/// <summary>
		/// Decimal by long into sbyte. A negative dividend can give a negative remainder, and sbyte
		/// keeps that sign. For example, -10m % 4 = -2m, which becomes -2.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				long nv2 = n2 ? _columns[1].NullValue.longValue : 0;
				sbyte nres = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (sbyte)(col1[i] % (decimal)(col2[i]));
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (sbyte)(col1[i] % (decimal)(col2[i])), i++)
					;
		}
#endif
		/// <summary>
		/// Decimal by long into byte. A negative remainder does not fit in byte, so the decimal
		/// conversion throws OverflowException for that row.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				long nv2 = n2 ? _columns[1].NullValue.longValue : 0;
				byte nres = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (byte)(col1[i] % (decimal)(col2[i]));
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (byte)(col1[i] % (decimal)(col2[i])), i++)
					;
		}
#endif
		/// <summary>
		/// Decimal by long into char. The remainder is converted to a UTF-16 code unit, so the
		/// truncated value must lie in 0 to 65535 or the decimal conversion throws.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				long nv2 = n2 ? _columns[1].NullValue.longValue : 0;
				char nres = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (char)(col1[i] % (decimal)(col2[i]));
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (char)(col1[i] % (decimal)(col2[i])), i++)
					;
		}
#endif
		/// <summary>
		/// Decimal by long into double. The exact decimal remainder is rounded to the nearest
		/// double. For example, 10.1m % 3 = 1.1m, stored as the double closest to 1.1.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				long nv2 = n2 ? _columns[1].NullValue.longValue : 0;
				double nres = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (double)(col1[i] % (decimal)(col2[i]));
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (double)(col1[i] % (decimal)(col2[i])), i++)
					;
		}
#endif
		/// <summary>
		/// Decimal by long into float. This follows the double overload but rounds to float
		/// precision.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				long nv2 = n2 ? _columns[1].NullValue.longValue : 0;
				float nres = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (float)(col1[i] % (decimal)(col2[i]));
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (float)(col1[i] % (decimal)(col2[i])), i++)
					;
		}
#endif
		/// <summary>
		/// Decimal by long into decimal. The cast on the result has no effect, so the remainder
		/// keeps its full decimal scale. For example, 5.25m % 2 = 1.25m.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				long nv2 = n2 ? _columns[1].NullValue.longValue : 0;
				decimal nres = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (decimal)(col1[i] % (decimal)(col2[i]));
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (decimal)(col1[i] % (decimal)(col2[i])), i++)
					;
		}
#endif
		/// <summary>
		/// From here on the divisor is int. It is widened to decimal implicitly, so the arithmetic
		/// matches the long-divisor overloads, and only the marker type changes.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				// The int marker is compared against raw int cells, before any widening.
				int nv2 = n2 ? _columns[1].NullValue.intValue : 0;
				long nres = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (long)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (long)(col1[i] % col2[i]), i++)
					;
		}
#endif
		/// <summary>
		/// Decimal by int into int. For example, 17.9m % 5 = 2.9m, which truncates to 2.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				int nv2 = n2 ? _columns[1].NullValue.intValue : 0;
				int nres = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (int)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (int)(col1[i] % col2[i]), i++)
					;
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				int nv2 = n2 ? _columns[1].NullValue.intValue : 0;
				short nres = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (short)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (short)(col1[i] % col2[i]), i++)
					;
		}
#endif
		/// <summary>
		/// Decimal by int into sbyte. Results outside -128 to 127 throw when converted from
		/// decimal.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				int nv2 = n2 ? _columns[1].NullValue.intValue : 0;
				sbyte nres = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (sbyte)(col1[i] % col2[i]), i++)
					;
		}
#endif
		/// <summary>
		/// Decimal by int into byte. Negative or larger-than-255 remainders throw
		/// OverflowException.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				int nv2 = n2 ? _columns[1].NullValue.intValue : 0;
				byte nres = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (byte)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (byte)(col1[i] % col2[i]), i++)
					;
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				int nv2 = n2 ? _columns[1].NullValue.intValue : 0;
				char nres = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (char)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (char)(col1[i] % col2[i]), i++)
					;
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				int nv2 = n2 ? _columns[1].NullValue.intValue : 0;
				double nres = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (double)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (double)(col1[i] % col2[i]), i++)
					;
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				int nv2 = n2 ? _columns[1].NullValue.intValue : 0;
				float nres = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (float)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (float)(col1[i] % col2[i]), i++)
					;
		}
#endif
		/// <summary>
		/// Decimal by int into decimal. The remainder is exact, keeps the dividend's sign and has
		/// no narrowing.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				int nv2 = n2 ? _columns[1].NullValue.intValue : 0;
				decimal nres = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (decimal)(col1[i] % col2[i]), i++)
					;
		}
#endif
		/// <summary>
		/// Short divisor. It is widened to decimal implicitly, and the rules match the int-divisor
		/// overloads.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				// The cast on the literal zero is needed so both arms of the conditional have type
				// short.
				short nv2 = n2 ? _columns[1].NullValue.shortValue : (short)0;
				long nres = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (long)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (long)(col1[i] % col2[i]), i++)
					;
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				short nv2 = n2 ? _columns[1].NullValue.shortValue : (short)0;
				int nres = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (int)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (int)(col1[i] % col2[i]), i++)
					;
		}
#endif
		/// <summary>
		/// Decimal by short into short. The remainder's magnitude is below the divisor's, so
		/// |remainder| &lt; 32768. After truncation it always fits in short, unless an exception
		/// stops the row first.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				short nv2 = n2 ? _columns[1].NullValue.shortValue : (short)0;
				short nres = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (short)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (short)(col1[i] % col2[i]), i++)
					;
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				short nv2 = n2 ? _columns[1].NullValue.shortValue : (short)0;
				sbyte nres = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (sbyte)(col1[i] % col2[i]), i++)
					;
		}
#endif
		/// <summary>
		/// Decimal by short into byte. This only succeeds for rows whose truncated remainder is
		/// between 0 and 255.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				short nv2 = n2 ? _columns[1].NullValue.shortValue : (short)0;
				byte nres = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (byte)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (byte)(col1[i] % col2[i]), i++)
					;
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				short nv2 = n2 ? _columns[1].NullValue.shortValue : (short)0;
				char nres = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (char)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (char)(col1[i] % col2[i]), i++)
					;
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				short nv2 = n2 ? _columns[1].NullValue.shortValue : (short)0;
				double nres = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (double)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (double)(col1[i] % col2[i]), i++)
					;
		}
#endif
		internal override void Op(decimal[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				short nv2 = n2 ? _columns[1].NullValue.shortValue : (short)0;
				float nres = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (float)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (float)(col1[i] % col2[i]), i++)
					;
		}
		internal override void Op(decimal[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				short nv2 = n2 ? _columns[1].NullValue.shortValue : (short)0;
				decimal nres = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (decimal)(col1[i] % col2[i]), i++)
					;
		}
		/// <summary>
		/// Sbyte divisor. Its marker is compared as sbyte, and the cast on the zero default keeps
		/// the conditional's type sbyte.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte nv2 = n2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long nres = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (long)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (long)(col1[i] % col2[i]), i++)
					;
		}
		internal override void Op(decimal[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte nv2 = n2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int nres = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (int)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (int)(col1[i] % col2[i]), i++)
					;
		}
		internal override void Op(decimal[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte nv2 = n2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short nres = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (short)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (short)(col1[i] % col2[i]), i++)
					;
		}
		/// <summary>
		/// Decimal by sbyte into sbyte. The divisor's magnitude is at most 128, so a truncated
		/// remainder always lies within -127 to 127 and fits in sbyte.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte nv2 = n2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte nres = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (sbyte)(col1[i] % col2[i]), i++)
					;
		}
		/// <summary>
		/// Decimal by sbyte into byte. Negative remainders, which come from negative dividends,
		/// throw on conversion.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte nv2 = n2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte nres = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (byte)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (byte)(col1[i] % col2[i]), i++)
					;
		}
		/// <summary>
		/// Decimal by sbyte into char. Only non-negative remainders convert. For example, 300.7m %
		/// 100 = 0.7m, which becomes char 0.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte nv2 = n2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char nres = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (char)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (char)(col1[i] % col2[i]), i++)
					;
		}
		internal override void Op(decimal[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte nv2 = n2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double nres = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (double)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (double)(col1[i] % col2[i]), i++)
					;
		}
		internal override void Op(decimal[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte nv2 = n2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float nres = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (float)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (float)(col1[i] % col2[i]), i++)
					;
		}
		internal override void Op(decimal[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte nv2 = n2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal nres = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (decimal)(col1[i] % col2[i]), i++)
					;
		}
		/// <summary>
		/// Byte divisor. Its marker is compared as byte, and since byte is unsigned, the divisor in
		/// a computed row is never negative.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				byte nv2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
				long nres = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (long)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (long)(col1[i] % col2[i]), i++)
					;
		}
		/// <summary>
		/// Decimal by byte into int. The sign still follows the dividend. For example, -9m % 4 =
		/// -1m, which becomes -1.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				byte nv2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
				int nres = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (int)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (int)(col1[i] % col2[i]), i++)
					;
		}
		/// <summary>
		/// Decimal by byte into short. The divisor is at most 255, so the truncated remainder fits
		/// in short.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				byte nv2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
				short nres = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (short)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (short)(col1[i] % col2[i]), i++)
					;
		}
		/// <summary>
		/// Decimal by byte into sbyte. The remainder can reach 254 in magnitude, so values beyond
		/// -128 to 127 throw on conversion.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;
				decimal nv1 = n1 ? _columns[0].NullValue.decimalValue : 0;
				byte nv2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte nres = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((n1 && (nv1 == col1[i])) || (n2 && (nv2 == col2[i])))
						res[i] = nres;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; res[i] = (sbyte)(col1[i] % col2[i]), i++)
					;
		}
	}
}
