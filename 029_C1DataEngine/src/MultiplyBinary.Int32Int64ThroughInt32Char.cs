/*
 * Multiplies an int column element by element with a second column of long, int, short, sbyte,
 * byte or char values, and writes each product into a result array of a given numeric type, with
 * one overload per pairing of second-operand type and result type. Every overload follows the same
 * path. When _allowNull is set, it reads each input column's AllowNull flag and NullValue sentinel
 * from _columns[0] and _columns[1], and the result sentinel from _resultColumn, then writes that
 * result sentinel wherever either input holds its sentinel. Otherwise it multiplies every position
 * without checks. The fields are only read here, and writes land only in res[0] through res[count
 * - 1]. Whether the product is formed in int or long arithmetic, and how it is then converted to
 * the result type, decides the wrapping and rounding traced at each overload.
 */
using System.Reflection;
using System.Data.OleDb;
using System.Data.SqlClient;
using Microsoft.CSharp;
using System.Security.Cryptography;

namespace C1.DataEngine
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class MultiplyBinary : BinaryOperation
	{
		/// <summary>
		/// Multiplies int by long in long arithmetic, then keeps the low 16 bits as a char code, so
		/// 70000 * 1 gives 70000 and is stored as 4464 (70000 - 65536).
		/// </summary>
		internal override void Op(int[] col1, long[] col2, char[] res, int count)
		{
			// _allowNull alone selects the sentinel-aware loop; when it is false, values equal to
			// a column's sentinel are multiplied like any other number.
			if (_allowNull)
			{
				// The per-column flags are read once before the loop, so each element pays only
				// for the comparisons of columns that can hold nulls.
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				// When a column cannot hold nulls, its sentinel is set to 0 only as a placeholder;
				// the short-circuit && in the loop keeps it from ever being compared, so a real 0
				// in that column is still multiplied.
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				long invalid2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				// The result sentinel is read in this branch even when neither input column allows
				// nulls, since only _allowNull gates the branch.
				char invalidRes = _resultColumn.NullValue.charValue;
				// Only indices 0 to count - 1 are touched; a count of 0 or less writes nothing,
				// and any of the three arrays shorter than count throws IndexOutOfRangeException.
				for (int i = 0; i < count; i++)
				{
					// A null in either operand makes the whole result null: if the first column's
					// sentinel were -1, then col1[i] = -1 with col2[i] = 5 stores the result
					// sentinel instead of -5.
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				// Same product and same conversion as the null-aware branch, with no sentinel
				// comparisons.
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The long product converts implicitly to double, which is exact only up to 2^53 in
		/// magnitude: 1 * 9007199254740993 is stored as 9007199254740992.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				long invalid2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				double invalidRes = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The long product converts implicitly to float, which has a 24-bit significand, so 1 *
		/// 16777217 is stored as 16777216.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				long invalid2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				float invalidRes = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The long product is cast to decimal, which holds every long exactly, so the cast itself
		/// never rounds; any wrapping can only happen in the long multiply, under the default
		/// unchecked context.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				long invalid2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				decimal invalidRes = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Both operands are int, so the multiply is done in int and the result is then widened to
		/// long; for example, 40000 * 3 gives 120000L.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int invalid2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				long invalidRes = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// int * int is stored as int; in the default unchecked context an out-of-range product
		/// wraps, so 100000 * 100000 gives 1410065408.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int invalid2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				int invalidRes = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The int product is cast to short, keeping its low 16 bits as a signed value: 200 * 200 =
		/// 40000 is stored as -25536.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int invalid2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				short invalidRes = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The cast to sbyte keeps the low 8 bits as a signed value: 10 * 20 = 200 becomes -56.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int invalid2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				sbyte invalidRes = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The cast to byte keeps the low 8 bits: 20 * 15 = 300 becomes 44, and -1 * 1 becomes 255.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int invalid2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				byte invalidRes = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The cast to char keeps the low 16 bits as an unsigned code: -1 * 1 = -1 is stored as
		/// 65535.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int invalid2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				char invalidRes = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The int product is computed first and then converted to double; every int fits exactly
		/// in a double, so the conversion itself never rounds.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int invalid2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				double invalidRes = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The int product converts implicitly to float, which rounds beyond 24 bits: 16777217 * 1
		/// becomes 16777216, while 3 * 5592406 = 16777218 stays exact because it is even.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int invalid2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				float invalidRes = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// Explicit cast from the int product to decimal; every int is exact in decimal, so the
		/// stored value equals the int result with zero scale.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				int invalid2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				decimal invalidRes = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The short second operand is promoted to int, and the int product is widened to long:
		/// 70000 * (short)-2 gives -140000L.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short invalid2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				long invalidRes = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					// Both invalid2 and col2[i] are short and are promoted to int for ==, so the
					// match is exact on the short value.
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// int * short gives an int that is stored unchanged; a col2 value from -32768 to 32767
		/// scales col1 with no narrowing step.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short invalid2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				int invalidRes = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The int product is cast back to short: 1000 * (short)100 = 100000 is stored as -31072.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short invalid2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				short invalidRes = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The cast to sbyte keeps the low 8 bits: 50 * (short)3 = 150 is stored as -106.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short invalid2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				sbyte invalidRes = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The cast to byte keeps the low 8 bits: 64 * (short)5 = 320 is stored as 64.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short invalid2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				byte invalidRes = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The cast to char keeps the low 16 bits unsigned: 1000 * (short)-1 = -1000 becomes 64536.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short invalid2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				char invalidRes = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Negative shorts keep their sign through promotion, so 7 * (short)-3 stores -21.0.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short invalid2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				double invalidRes = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The int product converts to float. Between 2^24 and 2^25 the float spacing is 2, so
		/// 3000000 * (short)7 = 21000000 is exact, but an odd product such as 21000001 would round
		/// to 21000000.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short invalid2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				float invalidRes = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The decimal result comes from the int product, so stored values are whole numbers; for
		/// example, -5 * (short)4 gives -20m.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				short invalid2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				decimal invalidRes = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The sbyte second operand (-128 to 127) is promoted to int, and the int product is
		/// widened to long: 1000 * (sbyte)-128 gives -128000L.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				sbyte invalid2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long invalidRes = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// int * sbyte is stored as an int: 2 * (sbyte)-128 gives -256.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				sbyte invalid2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int invalidRes = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The cast to short keeps the low 16 bits: 300 * (sbyte)127 = 38100 becomes -27436.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				sbyte invalid2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short invalidRes = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The cast to sbyte keeps the low 8 bits: 2 * (sbyte)-100 = -200 becomes 56.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				sbyte invalid2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte invalidRes = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The cast to byte keeps the low 8 bits, so negative products come out large: -3 *
		/// (sbyte)2 = -6 becomes 250.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				sbyte invalid2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte invalidRes = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The cast to char maps negative products onto the top of the range: 1 * (sbyte)-5 = -5
		/// becomes 65531.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				sbyte invalid2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char invalidRes = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The sbyte is promoted and the int product is converted to double: 1000 * (sbyte)-128
		/// gives -128000.0.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				sbyte invalid2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double invalidRes = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The int product is converted to float and is exact while its magnitude is at most 2^24:
		/// 131072 * (sbyte)127 = 16646144 is stored unchanged.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				sbyte invalid2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float invalidRes = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The cast to decimal comes from the int product: 20000000 * (sbyte)100 = 2000000000 still
		/// fits in int and is stored as 2000000000m.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				sbyte invalid2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal invalidRes = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The byte second operand (0 to 255) is promoted to int and is never negative, so the sign
		/// follows col1: -4 * (byte)255 = -1020, widened to long.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				byte invalid2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				long invalidRes = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// int * byte is stored as an int: 8388608 * (byte)255 = 2139095040 stays below
		/// int.MaxValue.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				byte invalid2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				int invalidRes = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The cast to short keeps the low 16 bits signed: 256 * (byte)200 = 51200 becomes -14336.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				byte invalid2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				short invalidRes = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The cast to sbyte reads the low 8 bits as signed, so even 1 * (byte)255 = 255 becomes
		/// -1.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				byte invalid2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte invalidRes = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The cast to byte keeps the low 8 bits: 2 * (byte)200 = 400 becomes 144.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				byte invalid2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				byte invalidRes = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The cast to char keeps the low 16 bits: 300 * (byte)255 = 76500 becomes 10964.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				byte invalid2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				char invalidRes = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The int product is converted to double exactly: -2 * (byte)255 gives -510.0.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				byte invalid2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				double invalidRes = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The int product is converted to float: 65793 * (byte)255 = 16777215, which float still
		/// holds exactly because it is below 2^24.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				byte invalid2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				float invalidRes = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The cast to decimal comes from the int product: 4 * (byte)25 = 100 is stored as 100m
		/// with zero scale.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				byte invalid2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				decimal invalidRes = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The char second operand is promoted to its numeric code (0 to 65535) and multiplied in
		/// int, then widened to long: 3 * (char)40000 gives 120000L.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				char invalid2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				long invalidRes = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// int * char is stored as an int, and char promotes without sign: -1 * (char)65535 gives
		/// -65535.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				char invalid2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				int invalidRes = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The cast to short reads the low 16 bits as signed: 1 * (char)65535 = 65535 becomes -1.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				char invalid2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				short invalidRes = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The cast to sbyte keeps the low 8 bits signed: 3 * (char)43 = 129 becomes -127.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				int invalid1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				char invalid2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				sbyte invalidRes = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && invalid1 == col1[i]) || (allowNull2 && invalid2 == col2[i]))
						res[i] = invalidRes;
					else res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}
	}
}
