/*
 * Multiplies a column of sbyte values element by element with a second column of int, short,
 * sbyte, byte, char or double values, writing each product into a result array of a chosen numeric
 * type. Each Op overload handles one pairing of second operand type and result type; the overload
 * is picked by the static types of the three arrays passed in. When the inherited _allowNull flag
 * is set, each overload reads both input columns' AllowNull flags and sentinel NullValue entries,
 * plus the result column's sentinel, from the inherited _columns and _resultColumn. It then writes
 * the result sentinel for any row where either operand equals its column's sentinel, and the
 * product otherwise. Without _allowNull it runs a plain multiply loop, and in both paths only the
 * first count entries of res are written.
 */
namespace C1.DataEngine
{
	#region Arithmetic operations

	/// <summary>
	/// Represents the operation of multiplying two arrays together.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	class MultiplyBinary : BinaryOperation
	{
		/// <summary>
		/// sbyte times int into double. The sbyte operand is promoted to int and the product is
		/// formed in int arithmetic; only after that is it widened to double. For example, -3 *
		/// 1000 gives the int -3000, stored as -3000.0.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, double[] res, int count)
		{
			// The inherited _allowNull flag chooses between the sentinel-aware loop and the plain
			// loop. When it is false, no row is compared against a sentinel, so an input equal to
			// a column's NullValue is multiplied like any other value.
			if (this._allowNull)
			{
				// The per-column flags and sentinels are read once, before the loop, rather than
				// once per row. A column whose flag is false never has its rows compared, so the
				// zero placeholder in __null1 or __null2 cannot turn a genuine zero into a null.
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				// __res is the result column's own sentinel. It is written in place of a product,
				// so downstream readers see a null row in the result column's encoding.
				var __res = _resultColumn.NullValue.doubleValue;

				for (int y = 0; y < count; y++)
				{
					// A row is null when either operand matches its column's sentinel. The &&
					// short-circuits, so a column whose flag is false skips the compare entirely.
					// The sbyte and int sides are both compared as int, so a sentinel of -1
					// matches a stored -1 exactly.
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = col1[y] * col2[y];
					}
				}
			}
			else
			{
				// With count equal to 0 nothing is written. If any array is shorter than count,
				// the loop throws IndexOutOfRangeException at the first missing index, and the
				// rows before that index have already been written.
				for (int y = 0; y < count; y++)
				{
					res[y] = col1[y] * col2[y];
				}
			}
		}
		/// <summary>
		/// sbyte times int into float. The int product is converted to float, so products whose
		/// magnitude exceeds 2^24 (16,777,216) are rounded to the nearest representable float and
		/// are not kept exactly.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				var __res = _resultColumn.NullValue.floatValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = col1[y] * col2[y];
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = col1[y] * col2[y];
				}
			}
		}
		/// <summary>
		/// sbyte times int into decimal. The explicit cast converts the int product to decimal, and
		/// decimal represents every int value exactly. For example, 127 * -5 gives -635, stored as
		/// -635m.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				var __res = _resultColumn.NullValue.decimalValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (decimal)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (decimal)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times short into long. Both operands are promoted to int. The largest possible
		/// magnitude is -128 * -32768 = 4,194,304, which fits int, so the implicit widening to long
		/// loses nothing.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				// The (short)0 placeholder has the same type as shortValue, so var infers short
				// for __null2. The placeholder is never compared, because allowNull2 guards every
				// use of it.
				var __null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				var __res = _resultColumn.NullValue.longValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = col1[y] * col2[y];
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = col1[y] * col2[y];
				}
			}
		}
		/// <summary>
		/// sbyte times short into int. Every sbyte-by-short product fits int, as bounded above, so
		/// the product is stored with no conversion.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				var __res = _resultColumn.NullValue.intValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = col1[y] * col2[y];
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = col1[y] * col2[y];
				}
			}
		}
		/// <summary>
		/// sbyte times short into short. The explicit cast keeps the low 16 bits of the int product
		/// in an unchecked context. For example, 127 * 300 = 38,100 becomes 38,100 - 65,536 =
		/// -27,436.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				var __res = _resultColumn.NullValue.shortValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (short)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (short)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times short into sbyte. The cast keeps the low 8 bits of the product. For example,
		/// 20 * 10 = 200 becomes 200 - 256 = -56.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				var __res = _resultColumn.NullValue.sbyteValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (sbyte)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (sbyte)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times short into byte. The cast keeps the low 8 bits read as unsigned, so negative
		/// products wrap. For example, -2 * 3 = -6 becomes 250.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				var __res = _resultColumn.NullValue.byteValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (byte)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (byte)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times short into char. The cast keeps the low 16 bits as a UTF-16 code unit.
		/// Products from 0 to 65,535 keep their value, while -1 * 65 = -65 becomes code unit
		/// 65,471.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				var __res = _resultColumn.NullValue.charValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (char)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (char)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times short into double. Products are at most 4,194,304 in magnitude, and double
		/// represents every int exactly, so every stored value equals the exact product.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				var __res = _resultColumn.NullValue.doubleValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = col1[y] * col2[y];
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = col1[y] * col2[y];
				}
			}
		}
		/// <summary>
		/// sbyte times short into float. The product's magnitude stays below 2^24 (16,777,216), so
		/// the int-to-float conversion is exact for every pair of inputs.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				var __res = _resultColumn.NullValue.floatValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = col1[y] * col2[y];
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = col1[y] * col2[y];
				}
			}
		}
		/// <summary>
		/// sbyte times short into decimal. The int product converts to decimal without loss.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				var __res = _resultColumn.NullValue.decimalValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (decimal)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (decimal)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times sbyte into long. Both operands are promoted to int, and products range from
		/// -128 * 127 = -16,256 up to -128 * -128 = 16,384.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				// Each column has its own sentinel, even though both are sbyte. A row matches when
				// col1 equals the first column's sentinel or col2 equals the second column's
				// sentinel; the two sentinels are never swapped.
				var __null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				var __res = _resultColumn.NullValue.longValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = col1[y] * col2[y];
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = col1[y] * col2[y];
				}
			}
		}
		/// <summary>
		/// sbyte times sbyte into int. The int product is stored directly.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				var __res = _resultColumn.NullValue.intValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = col1[y] * col2[y];
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = col1[y] * col2[y];
				}
			}
		}
		/// <summary>
		/// sbyte times sbyte into short. The product range -16,256 to 16,384 fits short, so this
		/// cast never changes the value; for example, -128 * -128 = 16,384 is kept.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				var __res = _resultColumn.NullValue.shortValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (short)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (short)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times sbyte into sbyte. The cast keeps the low 8 bits, so 16 * 8 = 128 becomes
		/// -128, while 5 * -3 = -15 is kept.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				var __res = _resultColumn.NullValue.sbyteValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (sbyte)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (sbyte)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times sbyte into byte. The low 8 bits are read as unsigned: -1 * -1 = 1 stays 1,
		/// while -128 * 1 = -128 becomes 128.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				var __res = _resultColumn.NullValue.byteValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (byte)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (byte)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times sbyte into char. Non-negative products keep their value as a code unit,
		/// while a negative product wraps modulo 65,536; for example, -2 * 3 = -6 becomes 65,530.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				var __res = _resultColumn.NullValue.charValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (char)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (char)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times sbyte into double. Every product in -16,256 to 16,384 is exact in double.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				var __res = _resultColumn.NullValue.doubleValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = col1[y] * col2[y];
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = col1[y] * col2[y];
				}
			}
		}
		/// <summary>
		/// sbyte times sbyte into float. Products this small are exact in float.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				var __res = _resultColumn.NullValue.floatValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = col1[y] * col2[y];
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = col1[y] * col2[y];
				}
			}
		}
		/// <summary>
		/// sbyte times sbyte into decimal. The cast from the int product is exact.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				var __res = _resultColumn.NullValue.decimalValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (decimal)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (decimal)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times byte into long. Both operands are promoted to int, and products range from
		/// -128 * 255 = -32,640 to 127 * 255 = 32,385.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				// The byte sentinel is compared against the byte column, and the sbyte sentinel
				// against the sbyte column. Each side's type is fixed by the overload's parameter
				// types.
				var __null2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				var __res = _resultColumn.NullValue.longValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = col1[y] * col2[y];
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = col1[y] * col2[y];
				}
			}
		}
		/// <summary>
		/// sbyte times byte into int. The int product is stored directly.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				var __res = _resultColumn.NullValue.intValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = col1[y] * col2[y];
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = col1[y] * col2[y];
				}
			}
		}
		/// <summary>
		/// sbyte times byte into short. The product range -32,640 to 32,385 lies inside short, so
		/// the cast always preserves the value.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				var __res = _resultColumn.NullValue.shortValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (short)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (short)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times byte into sbyte. The cast keeps the low 8 bits: 2 * 200 = 400, and 400 mod
		/// 256 = 144, which reads as sbyte -112.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				var __res = _resultColumn.NullValue.sbyteValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (sbyte)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (sbyte)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times byte into byte. The cast keeps the low 8 bits: 3 * 100 = 300 becomes 44, and
		/// -1 * 5 = -5 becomes 251.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				var __res = _resultColumn.NullValue.byteValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (byte)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (byte)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times byte into char. A negative product wraps modulo 65,536; for example, -1 *
		/// 255 = -255 becomes code unit 65,281.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				var __res = _resultColumn.NullValue.charValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (char)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (char)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times byte into double. Every product is exact in double.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				var __res = _resultColumn.NullValue.doubleValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = col1[y] * col2[y];
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = col1[y] * col2[y];
				}
			}
		}
		/// <summary>
		/// sbyte times byte into float. Every product is exact in float, since its magnitude is far
		/// below 2^24.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				var __res = _resultColumn.NullValue.floatValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = col1[y] * col2[y];
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = col1[y] * col2[y];
				}
			}
		}
		/// <summary>
		/// sbyte times byte into decimal. The conversion from the int product is exact.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				var __res = _resultColumn.NullValue.decimalValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (decimal)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (decimal)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times char into long. The char operand is promoted to its UTF-16 code unit value,
		/// 0 to 65,535. For example, 2 * 'A' uses 65 and gives 130.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				// The (char)0 placeholder keeps __null2 typed as char. A char sentinel matches
				// only an identical code unit.
				var __null2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				var __res = _resultColumn.NullValue.longValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = col1[y] * col2[y];
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = col1[y] * col2[y];
				}
			}
		}
		/// <summary>
		/// sbyte times char into int. Products range from -128 * 65,535 = -8,388,480 to 127 *
		/// 65,535 = 8,322,945, which fits int.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				var __res = _resultColumn.NullValue.intValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = col1[y] * col2[y];
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = col1[y] * col2[y];
				}
			}
		}
		/// <summary>
		/// sbyte times char into short. The cast keeps the low 16 bits: 2 * 20,000 = 40,000 becomes
		/// -25,536.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				var __res = _resultColumn.NullValue.shortValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (short)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (short)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times char into sbyte. The cast keeps the low 8 bits: 1 * 'A' = 65 is kept, while
		/// 3 * 'A' = 195 becomes -61.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				var __res = _resultColumn.NullValue.sbyteValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (sbyte)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (sbyte)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times char into byte. The cast keeps the low 8 bits: 4 * 'A' = 260 becomes 4.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				var __res = _resultColumn.NullValue.byteValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (byte)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (byte)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times char into char. 1 * 'A' gives back 'A', while -1 * 'A' = -65 wraps to code
		/// unit 65,471.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				var __res = _resultColumn.NullValue.charValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (char)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (char)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times char into double. Products stay within about 8.4 million in magnitude, which
		/// double represents exactly.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				var __res = _resultColumn.NullValue.doubleValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = col1[y] * col2[y];
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = col1[y] * col2[y];
				}
			}
		}
		/// <summary>
		/// sbyte times char into float. The largest magnitude, 8,388,480, is below 2^24
		/// (16,777,216), so the conversion is exact.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				var __res = _resultColumn.NullValue.floatValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = col1[y] * col2[y];
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = col1[y] * col2[y];
				}
			}
		}
		/// <summary>
		/// sbyte times char into decimal. The conversion from the int product is exact.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				var __res = _resultColumn.NullValue.decimalValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (decimal)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (decimal)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times double into long. The sbyte is converted to double and the product is a
		/// double. The explicit cast truncates toward zero, so -2 * 1.75 = -3.5 becomes -3. In an
		/// unchecked context, a NaN or out-of-range product yields an unspecified long.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				// The double sentinel is matched by exact == equality, so a value that differs
				// from it by any rounding is treated as data. The (double)0 placeholder is never
				// compared unless allowNull2 is true.
				var __null2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double)0;
				var __res = _resultColumn.NullValue.longValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (long)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (long)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times double into int. The double product is truncated toward zero, so 3 * 2.9,
		/// about 8.7, becomes 8.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double)0;
				var __res = _resultColumn.NullValue.intValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (int)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (int)(col1[y] * col2[y]);
				}
			}
		}
		/// <summary>
		/// sbyte times double into short. The product is truncated toward zero: 10 * 0.55 is
		/// slightly above 5.5 in double and becomes 5. In an unchecked context, products outside
		/// the short range give an unspecified value.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = _columns[0].AllowNull;
				var allowNull2 = _columns[1].AllowNull;
				var __null1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var __null2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double)0;
				var __res = _resultColumn.NullValue.shortValue;

				for (int y = 0; y < count; y++)
				{
					if ((allowNull1 && __null1 == col1[y]) || (allowNull2 && __null2 == col2[y]))
					{
						res[y] = __res;
					}
					else
					{
						res[y] = (short)(col1[y] * col2[y]);
					}
				}
			}
			else
			{
				for (int y = 0; y < count; y++)
				{
					res[y] = (short)(col1[y] * col2[y]);
				}
			}
		}
	}
	#endregion
}
