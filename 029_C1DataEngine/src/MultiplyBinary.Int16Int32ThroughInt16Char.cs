/*
 * Multiplies two columns element by element. The first column holds short values and the second
 * holds int, short, sbyte, byte or char values; each product goes into a result array of long,
 * int, short, sbyte, byte, char, double, float or decimal. Every Op overload follows one pattern.
 * When _allowNull is set, it reads the null sentinels of _columns[0], _columns[1] and
 * _resultColumn once, then writes the result sentinel for any row where either operand equals its
 * column's sentinel. Otherwise it multiplies every row with no checks. C# promotes both operands
 * to int before multiplying, so the result type only decides how that int product is converted.
 */
#region Using directives

using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Common;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

#endregion

namespace C1.DataEngine
{
	/// <summary>
	/// Contains only Op overloads. The state it uses (_allowNull, _columns and _resultColumn) is
	/// inherited and read at the start of each call, so it must describe the current operand and
	/// result columns before Op runs. Each overload writes res[0] through res[count - 1]. All three
	/// arrays need at least count elements, or indexing throws IndexOutOfRangeException. A count of
	/// zero or less leaves res untouched.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class MultiplyBinary : BinaryOperation
	{
		#region short

		#region short

		/// <summary>
		/// The short times int product is an int, and the cast keeps its low 16 bits in the default
		/// unchecked context. For example, 300 * 200 = 60000 is stored as -5536 (60000 - 65536).
		/// </summary>
		internal override void Op(short[] col1, int[] col2, short[] res, int count)
		{
			// Sentinel checks run only on this branch. When _allowNull is false, a value that
			// happens to equal a column's NullValue is multiplied like any other.
			if (_allowNull)
			{
				// A column may disallow nulls even when the operation allows them. The per-column
				// flags decide which sentinel comparisons happen in the loop.
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				// The 0 used for a non-nullable column is a placeholder. The loop tests allowNull1
				// first, and && short-circuits, so the placeholder is never compared with data.
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				// The result sentinel is read in the result array's element type. It is written as
				// is, with no multiplication, for every row flagged as null.
				short resultNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					// A row is null if either operand matches its sentinel, so one null operand is
					// enough to make the product null. The other operand's value is then ignored.
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				// This loop is the same as the null-aware loop without the comparisons, so its
				// products and truncation rules are identical.
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The int product keeps its low 8 bits as a signed value. For example, 10 * 20 = 200
		/// becomes -56 (200 - 256).
		/// </summary>
		internal override void Op(short[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Only the low 8 bits of the int product survive, read as unsigned. For example, -3 * 2 =
		/// -6 becomes 250.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				byte resultNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		internal override void Op(short[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				char resultNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The multiplication is done in int before the implicit conversion to double, so the
		/// stored value has int range. For example, 30000 * 100000 wraps in the default unchecked
		/// context to -1294967296 before it is converted.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				double resultNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					// The comparison for the second operand is an int compared with an int, so the
					// sentinel must match exactly, including sign.
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The int product converts to float implicitly. Values above 2^24 may be rounded; for
		/// example, a product of 16777217 is stored as 16777216f.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				float resultNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// Converting an int to decimal is exact, so the stored value equals the int product
		/// computed just before it.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				decimal resultNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		#endregion

		#region short

		/// <summary>
		/// Two shorts multiply in int. The largest magnitude is (-32768) * (-32768) = 1073741824,
		/// which fits in an int, so widening to long loses nothing.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				// Both sentinels here are shorts, read from the same field of each column's
				// NullValue because both operand arrays share the element type.
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				long resultNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The short times short product always fits in int, as shown for the long overload, so
		/// every result written here is exact.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				int resultNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The cast keeps the low 16 bits of the product. For example, 200 * 200 = 40000 is stored
		/// as -25536.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				short resultNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Only the low 8 bits remain, as a signed value. For example, 16 * 16 = 256 becomes 0.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The cast to byte keeps the low 8 bits. For example, 300 * 1 = 300 is stored as 44.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				byte resultNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// A negative product wraps to a high code unit. For example, -2 * 3 = -6 becomes 65530.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				char resultNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Every short times short product fits in int and converts to double exactly.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				double resultNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The product can reach 2^30, beyond float's 2^24 exact-integer range. For example, 4097 *
		/// 4097 = 16785409 rounds to 16785408f.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				float resultNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The product fits in int, and the conversion to decimal is exact.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				decimal resultNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		#endregion

		#region short

		/// <summary>
		/// Short times sbyte has magnitude at most 32768 * 128 = 4194304, so the int product and
		/// its widening to long are exact.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				// The sentinel of the sbyte column is read as sbyte. Comparing it with col2[i]
				// promotes both to int, so sign is kept.
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long resultNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// Every short times sbyte product fits in int (at most 4194304 in magnitude), so no value
		/// is truncated.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int resultNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The low 16 bits of the int product are kept. For example, 1000 * 100 = 100000 is stored
		/// as -31072.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short resultNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The cast to sbyte keeps the low 8 bits as signed. For example, 100 * 3 = 300 becomes 44.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// A negative product wraps into 0 to 255. For example, -5 * 1 = -5 becomes 251.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte resultNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// A negative product becomes a high code unit. For example, -100 * 1 = -100 becomes 65436.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char resultNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The int product converts to double exactly.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double resultNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The product's magnitude stays at or below 4194304, under 2^24, so the conversion to
		/// float is exact here.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float resultNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The int product converts to decimal exactly.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal resultNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		#endregion

		#region short

		/// <summary>
		/// Short times byte has magnitude at most 32768 * 255 = 8355840, so the product is exact in
		/// int and in long.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				// A byte column's sentinel lies in 0 to 255. Only a col2 value equal to it marks
				// the row null.
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				long resultNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The product always fits in int, so nothing is truncated here.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				int resultNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The cast keeps the low 16 bits. For example, 1000 * 255 = 255000 is stored as -7144.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				short resultNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Only the low 8 bits remain, as signed. For example, 3 * 50 = 150 becomes -106.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The cast keeps the low 8 bits. For example, 2 * 200 = 400 is stored as 144.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				byte resultNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// A negative product wraps to a high code unit. For example, -1 * 255 = -255 becomes
		/// 65281.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				char resultNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The int product converts to double exactly.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				double resultNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The product's magnitude is at most 8355840, below 2^24, so float holds it exactly.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				float resultNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The int product converts to decimal exactly.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				decimal resultNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		#endregion

		#region short

		/// <summary>
		/// The char operand acts as its unsigned code unit value, from 0 to 65535. The int product
		/// ranges from -2147450880 to 2147385345, so it fits before widening to long.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				// The char sentinel is compared with col2[i] as a code unit, so the match is exact
				// on the numeric value.
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				long resultNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// Even the extreme -32768 * 65535 = -2147450880 lies above int.MinValue, so every product
		/// fits.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				int resultNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The cast keeps the low 16 bits. For example, a code unit of 65 times 1000 gives 65000,
		/// stored as -536.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				short resultNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The cast keeps the low 8 bits as signed. For example, 2 times a code unit of 65 gives
		/// 130, stored as -126.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Only the low 8 bits remain. For example, a code unit of 100 times 3 gives 300, stored as
		/// 44.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				byte resultNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The cast keeps the low 16 bits as unsigned. For example, 2 times a code unit of 40000
		/// gives 80000, stored as 14464.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				char resultNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The int product converts to double exactly.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				double resultNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The product can exceed 2^24, so float may round. For example, 1001 * 65535 = 65600535 is
		/// stored as 65600536f.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				float resultNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The int product converts to decimal exactly.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				decimal resultNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resultNullValue;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				// This path adds no null checks, so a value equal to either sentinel is multiplied
				// as a plain number.
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		#endregion

		#endregion
	}
}
