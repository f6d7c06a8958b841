/*
 * Divides a single-precision column element-wise by a second column of Int16, SByte, Byte, Char or
 * Double values, writing each quotient into a result array of a chosen numeric or char type. Every
 * overload walks rows 0 to count-1 and reads the inherited Canceled flag before each row. When the
 * inherited UseMask is set, it also reads the null flag and null marker of Fields[0] (for col1)
 * and Fields[1] (for col2) once. A row where either operand equals its marker gets the result
 * type's marker from Global.NullValue instead of a quotient. The division runs in float arithmetic
 * except for the Double divisor, which runs in double.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Implements the binary division operator.
	/// </summary>
	internal class DivBinary : BinaryOperation
	{
		/// <summary>
		/// The divisor short is promoted to float, so the quotient is computed in single precision
		/// and only then widened to double: 1f/3 stores 0.3333333432674408, not the
		/// double-precision third.
		/// </summary>
		internal override void Divide(float[] col1, short[] col2, double[] res, int count)
		{
			// With UseMask set, rows holding a null marker are skipped and given the result
			// marker. Without it, every row is divided, including any marker values present in the
			// data.
			if (UseMask)
			{
				// Fields[0] describes col1 and Fields[1] describes col2. The flags and markers are
				// read once here rather than per row.
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				// When a field does not allow nulls, the fallback 0 is never compared, because &&
				// short-circuits first. A genuine 0 in the data is therefore not mistaken for
				// null.
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.Int16Value : (short)0;
				// The result marker comes from Global, not from either input field, so it is the
				// same for every operation writing this result type.
				var nvlRes = Global.NullValue.DoubleValue;

				// Canceled is read before each row. Rows from the cancellation point onward are
				// left with whatever res already held. A count of zero or less writes nothing, and
				// arrays shorter than count throw IndexOutOfRangeException.
				for (var i = 0; i < count && !Canceled; i++)
				{
					// The test is exact equality, and a null in either operand nulls the row. A
					// NaN marker in col1 could never match, since NaN never equals itself.
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					// A zero divisor does not throw in float arithmetic: 5f/0 gives +Infinity and
					// 0f/0 gives NaN, and these are stored as doubles.
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				// Same arithmetic as the masked branch, without the marker comparisons.
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = col1[i] / col2[i];
			}
		}
		/// <summary>
		/// The quotient is already a float here, so the cast changes nothing: 7f/(short)2 stores
		/// 3.5f.
		/// </summary>
		internal override void Divide(float[] col1, short[] col2, float[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.Int16Value : (short)0;
				var nvlRes = Global.NullValue.SingleValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Converting a float to decimal throws OverflowException when the quotient is NaN,
		/// infinite (for example a non-null zero divisor) or beyond decimal's range. That exception
		/// leaves the rows already written in place.
		/// </summary>
		internal override void Divide(float[] col1, short[] col2, decimal[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.Int16Value : (short)0;
				var nvlRes = Global.NullValue.DecimalValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					// For example, 1f/(short)4 gives 0.25f, which becomes 0.25m.
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Converting to long truncates the float quotient toward zero: 7f/2 = 3.5 becomes 3, and
		/// -7f/2 becomes -3. This code does no range clamping.
		/// </summary>
		internal override void Divide(float[] col1, sbyte[] col2, long[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				// The sbyte fallback (sbyte)0 keeps the conditional's type sbyte. As with col1, it
				// is never compared when nulls are not allowed.
				var nvl2 = allowNull2 ? Fields[1].NullValue.SByteValue : (sbyte)0;
				var nvlRes = Global.NullValue.Int64Value;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					// The sbyte divisor is promoted to float before dividing, so the quotient may
					// be negative when either operand is negative.
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Same truncation toward zero: 10f/(sbyte)-4 = -2.5 becomes -2.
		/// </summary>
		internal override void Divide(float[] col1, sbyte[] col2, int[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.SByteValue : (sbyte)0;
				var nvlRes = Global.NullValue.Int32Value;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Converts to short by truncating toward zero: 9f/(sbyte)2 = 4.5 becomes 4.
		/// </summary>
		internal override void Divide(float[] col1, sbyte[] col2, short[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.SByteValue : (sbyte)0;
				var nvlRes = Global.NullValue.Int16Value;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Converts to sbyte by truncating toward zero: 100f/(sbyte)-1 = -100 fits. Quotients
		/// outside -128..127 are not clamped by this code.
		/// </summary>
		internal override void Divide(float[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.SByteValue : (sbyte)0;
				var nvlRes = Global.NullValue.SByteValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// A negative divisor can yield a negative quotient, such as 6f/(sbyte)-3 = -2. That value
		/// lies outside byte's range, and no clamping is done here.
		/// </summary>
		internal override void Divide(float[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.SByteValue : (sbyte)0;
				var nvlRes = Global.NullValue.ByteValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The quotient is truncated to ushort and then read as a UTF-16 code unit: 130f/(sbyte)2 =
		/// 65 becomes 'A'.
		/// </summary>
		internal override void Divide(float[] col1, sbyte[] col2, char[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.SByteValue : (sbyte)0;
				// The char result marker is written for null rows, the same way as in the numeric
				// overloads.
				var nvlRes = Global.NullValue.CharValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (char)(ushort)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (char)(ushort)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The division is in single precision and then widened, as in the short-divisor double
		/// overload.
		/// </summary>
		internal override void Divide(float[] col1, sbyte[] col2, double[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.SByteValue : (sbyte)0;
				var nvlRes = Global.NullValue.DoubleValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = col1[i] / col2[i];
			}
		}
		/// <summary>
		/// The quotient is already a float, so no conversion happens: 1f/(sbyte)8 stores 0.125f.
		/// </summary>
		internal override void Divide(float[] col1, sbyte[] col2, float[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.SByteValue : (sbyte)0;
				var nvlRes = Global.NullValue.SingleValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Like the other decimal overloads, this throws OverflowException on a NaN or infinite
		/// quotient, which a zero divisor can produce.
		/// </summary>
		internal override void Divide(float[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.SByteValue : (sbyte)0;
				var nvlRes = Global.NullValue.DecimalValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// A byte divisor is never negative, so the sign of the quotient follows col1 alone. A zero
		/// divisor gives ±Infinity or NaN before the conversion.
		/// </summary>
		internal override void Divide(float[] col1, byte[] col2, long[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				// The fallback (byte)0 is only a placeholder and is not compared when Fields[1]
				// disallows nulls.
				var nvl2 = allowNull2 ? Fields[1].NullValue.ByteValue : (byte)0;
				var nvlRes = Global.NullValue.Int64Value;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Converts to int by truncating toward zero: 7.9f/(byte)1 becomes 7.
		/// </summary>
		internal override void Divide(float[] col1, byte[] col2, int[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.ByteValue : (byte)0;
				var nvlRes = Global.NullValue.Int32Value;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Converts to short by truncating toward zero: -9f/(byte)2 = -4.5 becomes -4.
		/// </summary>
		internal override void Divide(float[] col1, byte[] col2, short[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.ByteValue : (byte)0;
				var nvlRes = Global.NullValue.Int16Value;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Quotients above 127 do not fit sbyte: 255f/(byte)1 = 255 exceeds the range, and no
		/// clamping is done here.
		/// </summary>
		internal override void Divide(float[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.ByteValue : (byte)0;
				var nvlRes = Global.NullValue.SByteValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Converts to byte by truncating toward zero: 200f/(byte)3 = 66.666664 becomes 66.
		/// </summary>
		internal override void Divide(float[] col1, byte[] col2, byte[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.ByteValue : (byte)0;
				var nvlRes = Global.NullValue.ByteValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The quotient goes through ushort to a char code unit: 194f/(byte)2 = 97 becomes 'a'.
		/// </summary>
		internal override void Divide(float[] col1, byte[] col2, char[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.ByteValue : (byte)0;
				var nvlRes = Global.NullValue.CharValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (char)(ushort)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (char)(ushort)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The quotient is computed in float and then widened to double.
		/// </summary>
		internal override void Divide(float[] col1, byte[] col2, double[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.ByteValue : (byte)0;
				var nvlRes = Global.NullValue.DoubleValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = col1[i] / col2[i];
			}
		}
		/// <summary>
		/// Float in, float out: 3f/(byte)4 stores 0.75f.
		/// </summary>
		internal override void Divide(float[] col1, byte[] col2, float[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.ByteValue : (byte)0;
				var nvlRes = Global.NullValue.SingleValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Converting to decimal throws OverflowException on NaN or infinite quotients.
		/// </summary>
		internal override void Divide(float[] col1, byte[] col2, decimal[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.ByteValue : (byte)0;
				var nvlRes = Global.NullValue.DecimalValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The char divisor converts implicitly to float by its code unit: 130f/'A' (65) gives 2,
		/// stored as 2L.
		/// </summary>
		internal override void Divide(float[] col1, char[] col2, long[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				// The fallback '\0' is never compared when Fields[1] disallows nulls, so a real
				// '\0' in col2 is divided as code 0 and yields ±Infinity or NaN.
				var nvl2 = allowNull2 ? Fields[1].NullValue.CharValue : '\0';
				var nvlRes = Global.NullValue.Int64Value;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Converts to int by truncating toward zero: 200f/'d' (100) gives 2.
		/// </summary>
		internal override void Divide(float[] col1, char[] col2, int[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.CharValue : '\0';
				var nvlRes = Global.NullValue.Int32Value;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Converts to short by truncating toward zero the float quotient of col1 divided by the
		/// divisor's code unit.
		/// </summary>
		internal override void Divide(float[] col1, char[] col2, short[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.CharValue : '\0';
				var nvlRes = Global.NullValue.Int16Value;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Converts to sbyte by truncating toward zero: -130f/'A' (65) gives -2.
		/// </summary>
		internal override void Divide(float[] col1, char[] col2, sbyte[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.CharValue : '\0';
				var nvlRes = Global.NullValue.SByteValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Converts to byte by truncating toward zero: 195f/'A' (65) gives 3.
		/// </summary>
		internal override void Divide(float[] col1, char[] col2, byte[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.CharValue : '\0';
				var nvlRes = Global.NullValue.ByteValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Code-unit arithmetic: 97f/(char)1 = 97 becomes 'a'.
		/// </summary>
		internal override void Divide(float[] col1, char[] col2, char[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.CharValue : '\0';
				var nvlRes = Global.NullValue.CharValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (char)(ushort)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (char)(ushort)(col1[i] / col2[i]);
			}
		}
		internal override void Divide(float[] col1, char[] col2, double[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.CharValue : '\0';
				var nvlRes = Global.NullValue.DoubleValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = col1[i] / col2[i];
			}
		}
		/// <summary>
		/// Float result: 65f/'A' stores 1f.
		/// </summary>
		internal override void Divide(float[] col1, char[] col2, float[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.CharValue : '\0';
				var nvlRes = Global.NullValue.SingleValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Converting to decimal throws OverflowException on a NaN or infinite quotient, such as a
		/// non-null '\0' divisor.
		/// </summary>
		internal override void Divide(float[] col1, char[] col2, decimal[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.CharValue : '\0';
				var nvlRes = Global.NullValue.DecimalValue;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Unlike the other overloads, col1 is promoted to double here, so the division runs in
		/// double precision before truncation: 1f/3d is about 0.333, which becomes 0L.
		/// </summary>
		internal override void Divide(float[] col1, double[] col2, long[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				// The fallback 0d is never compared when Fields[1] disallows nulls.
				var nvl2 = allowNull2 ? Fields[1].NullValue.DoubleValue : 0d;
				var nvlRes = Global.NullValue.Int64Value;

				for (var i = 0; i < count && !Canceled; i++)
				{
					// The double marker is compared exactly, so a NaN marker would never match a
					// NaN in col2.
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Converts to int by truncating toward zero: 7.5f/2.5d = 3.0 becomes 3.
		/// </summary>
		internal override void Divide(float[] col1, double[] col2, int[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.DoubleValue : 0d;
				var nvlRes = Global.NullValue.Int32Value;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Converts to short by truncating toward zero the double quotient: -10f/4d = -2.5 becomes
		/// -2.
		/// </summary>
		internal override void Divide(float[] col1, double[] col2, short[] res, int count)
		{
			if (UseMask)
			{
				var allowNull1 = Fields[0].AllowNull;
				var allowNull2 = Fields[1].AllowNull;
				var nvl1 = allowNull1 ? Fields[0].NullValue.SingleValue : 0;
				var nvl2 = allowNull2 ? Fields[1].NullValue.DoubleValue : 0d;
				var nvlRes = Global.NullValue.Int16Value;

				for (var i = 0; i < count && !Canceled; i++)
				{
					if ((allowNull1 && nvl1 == col1[i]) || (allowNull2 && nvl2 == col2[i]))
					{
						res[i] = nvlRes;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !Canceled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}
	}
}
