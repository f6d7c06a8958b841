/*
 * Multiplies a short column element by element with a long, int, short or sbyte column, and writes
 * each product into a result array of a numeric or char type picked by the overload. Each Op
 * overload walks indices 0 to count-1, multiplies after C#'s normal numeric promotion, and casts
 * the product to the result element type. When allowNull is set, each overload reads the null
 * flags and sentinel values of both inputs from fi[0] and fi[1], and the result sentinel from fr,
 * once before its loop. A row whose input equals that column's sentinel then gets the result
 * sentinel instead of a product. Every loop checks dtor before each element and stops as soon as
 * it is true, so later result entries keep whatever they held.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Each member overrides a typed Op from BinaryOperation; overload resolution on the three
	/// array types picks the method, so the result array's type alone decides which conversion the
	/// product goes through.
	/// </summary>
	internal class MultiplyBinary : BinaryOperation
	{
		#region short * long
		/// <summary>
		/// col1[i] is promoted to long, so the multiplication is 64-bit. In the default unchecked
		/// context, the sbyte cast keeps only the low 8 bits: 300 * 2 = 600 becomes 88, and 100 * 2
		/// = 200 becomes -56.
		/// </summary>
		internal override void Op (short[] col1, long[] col2, sbyte[] res, int count)
		{
			// allowNull gates the whole sentinel path. When it is false, no value is treated as
			// null, so a row that happens to equal a sentinel is multiplied like any other.
			if (allowNull)
			{
				// The flags and sentinels are read once rather than per row. A column that does
				// not allow nulls gets a sentinel of 0 that is never compared, because its false
				// flag short-circuits the test, so a real zero is still multiplied.
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				long i64nv2 = nc2 ? fi[1].NullValue.Int64Value  : (long)0;
				sbyte i8nvr = fr.NullValue.SByteValue;
				// count must not exceed any of the three array lengths, or indexing throws
				// IndexOutOfRangeException; a count of 0 or less writes nothing.
				for (int i = 0; i < count && !dtor; i++)
				{
					// && binds tighter than ||, so this reads (nc1 && match1) || (nc2 && match2).
					// Either input equal to its own column's sentinel makes the row null, whatever
					// the other input holds.
					if (nc1 && i16nv1 == col1[i] || nc2 && i64nv2 == col2[i])
						res[i] = i8nvr;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				// With allowNull off the loop does no comparisons at all; every row below count is
				// multiplied and converted.
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Same path as the sbyte overload, but the low byte is read as unsigned: 600 becomes 88,
		/// and -1 * 1 = -1 becomes 255.
		/// </summary>
		internal override void Op (short[] col1, long[] col2, byte[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				long i64nv2 = nc2 ? fi[1].NullValue.Int64Value  : (long)0;
				// The null result comes from fr, not from either input, so a null row gets the
				// result type's own sentinel. Each overload reads the accessor that matches its
				// res element type.
				byte byenvr = fr.NullValue.ByteValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i64nv2 == col2[i])
						res[i] = byenvr;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// The char cast keeps the low 16 bits of the 64-bit product as an unsigned code unit:
		/// 20000 * 4 = 80000 becomes 14464, and -1 * 1 becomes 65535.
		/// </summary>
		internal override void Op (short[] col1, long[] col2, char[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				long i64nv2 = nc2 ? fi[1].NullValue.Int64Value  : (long)0;
				char chnvr = fr.NullValue.CharValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i64nv2 == col2[i])
						res[i] = chnvr;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// The product is formed as a long before conversion, so a result beyond the long range
		/// wraps first in the default unchecked context. Magnitudes above 2^53 can also round when
		/// converted to double.
		/// </summary>
		internal override void Op (short[] col1, long[] col2, double[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				long i64nv2 = nc2 ? fi[1].NullValue.Int64Value  : (long)0;
				double dblnvr = fr.NullValue.DoubleValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i64nv2 == col2[i])
						res[i] = dblnvr;
					else
						res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (double)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// float has 24 significand bits, so long products above 16,777,216 in magnitude may round:
		/// 1 * 16,777,217 is stored as 16,777,216.
		/// </summary>
		internal override void Op (short[] col1, long[] col2, float[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				long i64nv2 = nc2 ? fi[1].NullValue.Int64Value  : (long)0;
				float fltnvr = fr.NullValue.SingleValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i64nv2 == col2[i])
						res[i] = fltnvr;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Converting a long to decimal is exact, so the stored value differs from the true product
		/// only if the long multiplication itself overflowed.
		/// </summary>
		internal override void Op (short[] col1, long[] col2, decimal[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				long i64nv2 = nc2 ? fi[1].NullValue.Int64Value  : (long)0;
				decimal decnvr = fr.NullValue.DecimalValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i64nv2 == col2[i])
						res[i] = decnvr;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}
		#endregion
		#region short * int
		/// <summary>
		/// Both operands multiply as int, and the int product is widened to long only afterwards.
		/// In the default unchecked context 32767 * 100000 = 3,276,700,000 wraps to -1,018,267,296
		/// before it is stored.
		/// </summary>
		internal override void Op (short[] col1, int[] col2, long[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				int i32nv2 = nc2 ? fi[1].NullValue.Int32Value  : (int)0;
				long i64nvr = fr.NullValue.Int64Value;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i32nv2 == col2[i])
						res[i] = i64nvr;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// The int product already matches the res element type, so no cast is written;
		/// out-of-range products wrap exactly as in the long overload.
		/// </summary>
		internal override void Op (short[] col1, int[] col2, int[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				int i32nv2 = nc2 ? fi[1].NullValue.Int32Value  : (int)0;
				int i32nvr = fr.NullValue.Int32Value;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i32nv2 == col2[i])
						res[i] = i32nvr;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// The short cast keeps the low 16 bits of the int product: 300 * 300 = 90000 becomes
		/// 24464.
		/// </summary>
		internal override void Op (short[] col1, int[] col2, short[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				int i32nv2 = nc2 ? fi[1].NullValue.Int32Value  : (int)0;
				short i16nvr = fr.NullValue.Int16Value;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i32nv2 == col2[i])
						res[i] = i16nvr;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// The sbyte cast keeps the low 8 bits, read as signed: 3 * 50 = 150 becomes -106.
		/// </summary>
		internal override void Op (short[] col1, int[] col2, sbyte[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				int i32nv2 = nc2 ? fi[1].NullValue.Int32Value  : (int)0;
				sbyte i8nvr = fr.NullValue.SByteValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i32nv2 == col2[i])
						res[i] = i8nvr;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// The byte cast keeps the low 8 bits, read as unsigned: 16 * 20 = 320 becomes 64, and -2 *
		/// 1 becomes 254.
		/// </summary>
		internal override void Op (short[] col1, int[] col2, byte[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				int i32nv2 = nc2 ? fi[1].NullValue.Int32Value  : (int)0;
				byte byenvr = fr.NullValue.ByteValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i32nv2 == col2[i])
						res[i] = byenvr;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// The char cast keeps the low 16 bits as a UTF-16 code unit: 5 * 13 = 65 becomes 'A', and
		/// 256 * 256 = 65536 becomes code 0.
		/// </summary>
		internal override void Op (short[] col1, int[] col2, char[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				int i32nv2 = nc2 ? fi[1].NullValue.Int32Value  : (int)0;
				char chnvr = fr.NullValue.CharValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i32nv2 == col2[i])
						res[i] = chnvr;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Every int converts to double exactly, so the stored value differs from the true product
		/// only when the int multiplication overflows.
		/// </summary>
		internal override void Op (short[] col1, int[] col2, double[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				int i32nv2 = nc2 ? fi[1].NullValue.Int32Value  : (int)0;
				double dblnvr = fr.NullValue.DoubleValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i32nv2 == col2[i])
						res[i] = dblnvr;
					else
						res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (double)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// int products above 2^24 in magnitude may round in float: 4097 * 4097 = 16,785,409 is
		/// stored as 16,785,408.
		/// </summary>
		internal override void Op (short[] col1, int[] col2, float[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				int i32nv2 = nc2 ? fi[1].NullValue.Int32Value  : (int)0;
				float fltnvr = fr.NullValue.SingleValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i32nv2 == col2[i])
						res[i] = fltnvr;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// The conversion to decimal happens after the int multiplication, so decimal's wider range
		/// gives no extra room against int overflow.
		/// </summary>
		internal override void Op (short[] col1, int[] col2, decimal[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				int i32nv2 = nc2 ? fi[1].NullValue.Int32Value  : (int)0;
				decimal decnvr = fr.NullValue.DecimalValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i32nv2 == col2[i])
						res[i] = decnvr;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}
		#endregion
		#region short * short
		/// <summary>
		/// Both shorts promote to int, and the largest-magnitude product, (-32768) * (-32768) =
		/// 1,073,741,824, still fits in int, so the long and int results here are always exact.
		/// </summary>
		internal override void Op (short[] col1, short[] col2, long[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				short i16nv2 = nc2 ? fi[1].NullValue.Int16Value  : (short)0;
				long i64nvr = fr.NullValue.Int64Value;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i16nv2 == col2[i])
						res[i] = i64nvr;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		internal override void Op (short[] col1, short[] col2, int[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				short i16nv2 = nc2 ? fi[1].NullValue.Int16Value  : (short)0;
				// The result sentinel is read through Int32Value to match res; the two input
				// sentinels are both shorts, compared against shorts.
				int i32nvr = fr.NullValue.Int32Value;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i16nv2 == col2[i])
						res[i] = i32nvr;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Products beyond the short range lose their high bits: 200 * 200 = 40000 becomes -25536.
		/// </summary>
		internal override void Op (short[] col1, short[] col2, short[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				short i16nv2 = nc2 ? fi[1].NullValue.Int16Value  : (short)0;
				short i16nvr = fr.NullValue.Int16Value;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i16nv2 == col2[i])
						res[i] = i16nvr;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// The sbyte cast keeps the low byte: 16 * 16 = 256 becomes 0, and 11 * 12 = 132 becomes
		/// -124.
		/// </summary>
		internal override void Op (short[] col1, short[] col2, sbyte[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				short i16nv2 = nc2 ? fi[1].NullValue.Int16Value  : (short)0;
				sbyte i8nvr = fr.NullValue.SByteValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i16nv2 == col2[i])
						res[i] = i8nvr;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// The byte cast keeps the low byte unsigned: 15 * 17 = 255 stays 255, 16 * 16 = 256
		/// becomes 0, and -3 * 5 = -15 becomes 241.
		/// </summary>
		internal override void Op (short[] col1, short[] col2, byte[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				short i16nv2 = nc2 ? fi[1].NullValue.Int16Value  : (short)0;
				byte byenvr = fr.NullValue.ByteValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i16nv2 == col2[i])
						res[i] = byenvr;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Negative products wrap into the upper code units: -1 * 1 = -1 becomes code 65535.
		/// </summary>
		internal override void Op (short[] col1, short[] col2, char[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				short i16nv2 = nc2 ? fi[1].NullValue.Int16Value  : (short)0;
				char chnvr = fr.NullValue.CharValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i16nv2 == col2[i])
						res[i] = chnvr;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// The int product is exact, and every int fits a double exactly, so this result is always
		/// the true product.
		/// </summary>
		internal override void Op (short[] col1, short[] col2, double[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				short i16nv2 = nc2 ? fi[1].NullValue.Int16Value  : (short)0;
				double dblnvr = fr.NullValue.DoubleValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i16nv2 == col2[i])
						res[i] = dblnvr;
					else
						res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (double)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// float cannot hold every product of two shorts: 32767 * 32767 = 1,073,676,289 lies where
		/// float values are 64 apart and is stored as 1,073,676,288.
		/// </summary>
		internal override void Op (short[] col1, short[] col2, float[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				short i16nv2 = nc2 ? fi[1].NullValue.Int16Value  : (short)0;
				float fltnvr = fr.NullValue.SingleValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i16nv2 == col2[i])
						res[i] = fltnvr;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Both the int product and its decimal conversion are exact for all short pairs.
		/// </summary>
		internal override void Op (short[] col1, short[] col2, decimal[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				short i16nv2 = nc2 ? fi[1].NullValue.Int16Value  : (short)0;
				decimal decnvr = fr.NullValue.DecimalValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i16nv2 == col2[i])
						res[i] = decnvr;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}
		#endregion
		#region short * sbyte
		/// <summary>
		/// The sbyte also promotes to int, and the extreme product (-32768) * (-128) = 4,194,304
		/// stays below 2^24. So the long, int, double, float and decimal results of short * sbyte
		/// are always exact.
		/// </summary>
		internal override void Op (short[] col1, sbyte[] col2, long[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				sbyte i8nv2 = nc2 ? fi[1].NullValue.SByteValue  : (sbyte)0;
				long i64nvr = fr.NullValue.Int64Value;
				for (int i = 0; i < count && !dtor; i++)
				{
					// When col1[i] already matches its sentinel, the col2 test is skipped, and a
					// row where both inputs are null still yields a single result sentinel.
					if (nc1 && i16nv1 == col1[i] || nc2 && i8nv2 == col2[i])
						res[i] = i64nvr;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// No cast is needed here, and no short * sbyte product can exceed the int range.
		/// </summary>
		internal override void Op (short[] col1, sbyte[] col2, int[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				sbyte i8nv2 = nc2 ? fi[1].NullValue.SByteValue  : (sbyte)0;
				int i32nvr = fr.NullValue.Int32Value;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i8nv2 == col2[i])
						res[i] = i32nvr;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Only products beyond the short range change: 300 * 100 = 30000 is kept, while 300 * 120
		/// = 36000 becomes -29536.
		/// </summary>
		internal override void Op (short[] col1, sbyte[] col2, short[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				sbyte i8nv2 = nc2 ? fi[1].NullValue.SByteValue  : (sbyte)0;
				short i16nvr = fr.NullValue.Int16Value;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i8nv2 == col2[i])
						res[i] = i16nvr;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// The sbyte cast wraps at 128: -128 * 1 stays -128, but 128 * 1 = 128 becomes -128.
		/// </summary>
		internal override void Op (short[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				sbyte i8nv2 = nc2 ? fi[1].NullValue.SByteValue  : (sbyte)0;
				sbyte i8nvr = fr.NullValue.SByteValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i8nv2 == col2[i])
						res[i] = i8nvr;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Negative products come out as large unsigned bytes: -1 * -1 = 1 stays 1, and 100 * -1 =
		/// -100 becomes 156.
		/// </summary>
		internal override void Op (short[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				sbyte i8nv2 = nc2 ? fi[1].NullValue.SByteValue  : (sbyte)0;
				byte byenvr = fr.NullValue.ByteValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i8nv2 == col2[i])
						res[i] = byenvr;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Small positive products map straight to code units, so 10 * 10 = 100 becomes 'd'; -2 * 3
		/// = -6 becomes 65530.
		/// </summary>
		internal override void Op (short[] col1, sbyte[] col2, char[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				sbyte i8nv2 = nc2 ? fi[1].NullValue.SByteValue  : (sbyte)0;
				char chnvr = fr.NullValue.CharValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i8nv2 == col2[i])
						res[i] = chnvr;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// The int product converts to double with no rounding.
		/// </summary>
		internal override void Op (short[] col1, sbyte[] col2, double[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				sbyte i8nv2 = nc2 ? fi[1].NullValue.SByteValue  : (sbyte)0;
				double dblnvr = fr.NullValue.DoubleValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i8nv2 == col2[i])
						res[i] = dblnvr;
					else
						res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (double)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// No short * sbyte product exceeds 2^24 in magnitude, so float stores every one exactly.
		/// </summary>
		internal override void Op (short[] col1, sbyte[] col2, float[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				sbyte i8nv2 = nc2 ? fi[1].NullValue.SByteValue  : (sbyte)0;
				float fltnvr = fr.NullValue.SingleValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i8nv2 == col2[i])
						res[i] = fltnvr;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// The decimal result is exact; null rows still take fr's decimal sentinel.
		/// </summary>
		internal override void Op (short[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (allowNull)
			{
				bool nc1 = fi[0].AllowNull;
				bool nc2 = fi[1].AllowNull;
				short i16nv1 = nc1 ? fi[0].NullValue.Int16Value : (short)0;
				sbyte i8nv2 = nc2 ? fi[1].NullValue.SByteValue  : (sbyte)0;
				decimal decnvr = fr.NullValue.DecimalValue;
				for (int i = 0; i < count && !dtor; i++)
				{
					if (nc1 && i16nv1 == col1[i] || nc2 && i8nv2 == col2[i])
						res[i] = decnvr;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !dtor; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}
		#endregion
	}
}
