/*
 * Adds two column buffers element by element and writes the sums into a result buffer. The first
 * operand is always short and the second is int, short, sbyte, byte or char, and the result
 * buffer's element type selects the overload. Each Op overload processes indices 0 through count -
 * 1 and leaves later result slots untouched. When _allowNull is set, a row whose operand equals
 * its column's NullValue sentinel, in a column whose AllowNull is true, receives the result
 * column's NullValue instead of a sum. Those sentinels come from _columns[0], _columns[1] and
 * _resultColumn, which are expected to describe col1, col2 and res.
 */
#nullable enable

using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine;

/// <summary>
/// Declares no fields of its own. The null-aware path of every overload reads _allowNull, _columns
/// and _resultColumn from BinaryOperation, so those must describe the operands and the result
/// before an Op call with nulls enabled.
/// </summary>
[Obfuscation(ApplyToMembers = true, Exclude = true)]
[DoNotObfuscateType]
internal class AdditionBinary : BinaryOperation
{
	/// <summary>
	/// Short plus int into a short result. Both operands promote to int, so the sum is computed in
	/// int and the cast keeps its low 16 bits: 30000 + 10000 = 40000 is stored as -25536.
	/// </summary>
	internal override void Op(short[] col1, int[] col2, short[] res, int count)
	{
		// Tested once per call rather than once per row, so a call with nulls disabled runs a loop
		// with no sentinel comparisons at all.
		if (_allowNull)
		{
			// Per-column flags are read once before the loop. Only an operand whose column has
			// AllowNull true is ever compared with its sentinel.
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			// When the column is not nullable this is set to 0 but never used. The allowNull guard
			// in the loop short-circuits before the comparison, so a genuine 0 in col1 is still
			// summed.
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			int intValue = (allowNull2 ? _columns[1].NullValue.intValue : 0);
			// The result sentinel is written for every null row. Its value comes from the result
			// column, not from either input column.
			short shortValue2 = _resultColumn.NullValue.shortValue;
			for (int i = 0; i < count; i++)
			{
				// Either operand being null makes the row null. The || short-circuits, so col2[i]
				// is not compared once col1[i] has matched. With a first-column sentinel of -1,
				// col1[i] = -1 and col2[i] = 5 yield the result sentinel, not 4.
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && intValue == col2[i]))
				{
					res[i] = shortValue2;
				}
				else
				{
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			// Every index from 0 to count - 1 is summed. A count of 0 leaves res unchanged, and an
			// array shorter than count throws IndexOutOfRangeException at the first missing index.
			for (int j = 0; j < count; j++)
			{
				// Same arithmetic as the null-aware branch, without any per-row flag tests.
				res[j] = (short)(col1[j] + col2[j]);
			}
		}
	}

	/// <summary>
	/// Sbyte result. The int sum is narrowed to 8 bits, so 100 + 50 = 150 is stored as -106.
	/// </summary>
	internal override void Op(short[] col1, int[] col2, sbyte[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			int intValue = (allowNull2 ? _columns[1].NullValue.intValue : 0);
			sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && intValue == col2[i]))
				{
					res[i] = sbyteValue;
				}
				else
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (sbyte)(col1[j] + col2[j]);
			}
		}
	}

	/// <summary>
	/// Byte result. The narrowing drops the sign, so -1 + 0 is stored as 255, and 200 + 100 = 300
	/// is stored as 44.
	/// </summary>
	internal override void Op(short[] col1, int[] col2, byte[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			int intValue = (allowNull2 ? _columns[1].NullValue.intValue : 0);
			byte byteValue = _resultColumn.NullValue.byteValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && intValue == col2[i]))
				{
					res[i] = byteValue;
				}
				else
				{
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (byte)(col1[j] + col2[j]);
			}
		}
	}

	internal override void Op(short[] col1, int[] col2, char[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			int intValue = (allowNull2 ? _columns[1].NullValue.intValue : 0);
			char charValue = _resultColumn.NullValue.charValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && intValue == col2[i]))
				{
					res[i] = charValue;
				}
				else
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)(col1[j] + col2[j]);
			}
		}
	}

	/// <summary>
	/// Double result. No cast is written because the int sum widens implicitly and every int is
	/// exact in a double, so 300 + 70000 stores 70300.0.
	/// </summary>
	internal override void Op(short[] col1, int[] col2, double[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			int intValue = (allowNull2 ? _columns[1].NullValue.intValue : 0);
			double doubleValue = _resultColumn.NullValue.doubleValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && intValue == col2[i]))
				{
					res[i] = doubleValue;
				}
				else
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}
	}

	/// <summary>
	/// Float result. The int sum converts implicitly, and sums beyond 16,777,216 in magnitude may
	/// round: 16,777,217 is stored as 16,777,216.
	/// </summary>
	internal override void Op(short[] col1, int[] col2, float[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			int intValue = (allowNull2 ? _columns[1].NullValue.intValue : 0);
			float floatValue = _resultColumn.NullValue.floatValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && intValue == col2[i]))
				{
					res[i] = floatValue;
				}
				else
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}
	}

	/// <summary>
	/// Decimal result. The addition runs in int and only the finished sum is converted. This
	/// differs from the overloads with a narrower second operand, which convert each operand to
	/// decimal first.
	/// </summary>
	internal override void Op(short[] col1, int[] col2, decimal[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			int intValue = (allowNull2 ? _columns[1].NullValue.intValue : 0);
			decimal decimalValue = _resultColumn.NullValue.decimalValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && intValue == col2[i]))
				{
					res[i] = decimalValue;
				}
				else
				{
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)(col1[j] + col2[j]);
			}
		}
	}

	/// <summary>
	/// Short plus short into long. The int sum ranges from -65536 to 65534 and widens exactly, so
	/// no value is lost or wrapped.
	/// </summary>
	internal override void Op(short[] col1, short[] col2, long[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			// The second column's sentinel is now a short and is compared against col2 elements of
			// the same type.
			short shortValue2 = (allowNull2 ? _columns[1].NullValue.shortValue : ((short)0));
			long longValue = _resultColumn.NullValue.longValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && shortValue2 == col2[i]))
				{
					res[i] = longValue;
				}
				else
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}
	}

	/// <summary>
	/// Int result of two shorts. The sum always fits: 32767 + 32767 = 65534 is stored unchanged.
	/// </summary>
	internal override void Op(short[] col1, short[] col2, int[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			short shortValue2 = (allowNull2 ? _columns[1].NullValue.shortValue : ((short)0));
			int intValue = _resultColumn.NullValue.intValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && shortValue2 == col2[i]))
				{
					res[i] = intValue;
				}
				else
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}
	}

	/// <summary>
	/// Short result of two shorts. Sums past the type's range wrap: 32767 + 1 = 32768 is stored as
	/// -32768.
	/// </summary>
	internal override void Op(short[] col1, short[] col2, short[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			short shortValue2 = (allowNull2 ? _columns[1].NullValue.shortValue : ((short)0));
			short shortValue3 = _resultColumn.NullValue.shortValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && shortValue2 == col2[i]))
				{
					res[i] = shortValue3;
				}
				else
				{
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (short)(col1[j] + col2[j]);
			}
		}
	}

	/// <summary>
	/// Sbyte result. Only the low 8 bits of the sum remain, so 200 + 0 is stored as -56.
	/// </summary>
	internal override void Op(short[] col1, short[] col2, sbyte[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			short shortValue2 = (allowNull2 ? _columns[1].NullValue.shortValue : ((short)0));
			sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && shortValue2 == col2[i]))
				{
					res[i] = sbyteValue;
				}
				else
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (sbyte)(col1[j] + col2[j]);
			}
		}
	}

	/// <summary>
	/// Byte result. 256 + 1 = 257 is stored as 1. Null rows get the result column's byte sentinel
	/// instead.
	/// </summary>
	internal override void Op(short[] col1, short[] col2, byte[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			short shortValue2 = (allowNull2 ? _columns[1].NullValue.shortValue : ((short)0));
			byte byteValue = _resultColumn.NullValue.byteValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && shortValue2 == col2[i]))
				{
					res[i] = byteValue;
				}
				else
				{
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (byte)(col1[j] + col2[j]);
			}
		}
	}

	internal override void Op(short[] col1, short[] col2, char[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			short shortValue2 = (allowNull2 ? _columns[1].NullValue.shortValue : ((short)0));
			char charValue = _resultColumn.NullValue.charValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && shortValue2 == col2[i]))
				{
					res[i] = charValue;
				}
				else
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)(col1[j] + col2[j]);
			}
		}
	}

	/// <summary>
	/// Double result of two shorts. The int sum converts implicitly and exactly: -32768 + -32768
	/// gives -65536.0.
	/// </summary>
	internal override void Op(short[] col1, short[] col2, double[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			short shortValue2 = (allowNull2 ? _columns[1].NullValue.shortValue : ((short)0));
			double doubleValue = _resultColumn.NullValue.doubleValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && shortValue2 == col2[i]))
				{
					res[i] = doubleValue;
				}
				else
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}
	}

	/// <summary>
	/// Float result of two shorts. Every possible sum lies within plus or minus 65536, well inside
	/// the range float holds exactly, so no rounding occurs.
	/// </summary>
	internal override void Op(short[] col1, short[] col2, float[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			short shortValue2 = (allowNull2 ? _columns[1].NullValue.shortValue : ((short)0));
			float floatValue = _resultColumn.NullValue.floatValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && shortValue2 == col2[i]))
				{
					res[i] = floatValue;
				}
				else
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}
	}

	/// <summary>
	/// Decimal result of two shorts. Sentinel handling matches the other overloads.
	/// </summary>
	internal override void Op(short[] col1, short[] col2, decimal[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			short shortValue2 = (allowNull2 ? _columns[1].NullValue.shortValue : ((short)0));
			decimal decimalValue = _resultColumn.NullValue.decimalValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && shortValue2 == col2[i]))
				{
					res[i] = decimalValue;
				}
				else
				{
					// Each operand converts to decimal before adding, so decimal arithmetic
					// performs the sum. The value equals the int sum because two shorts cannot
					// leave int range.
					res[i] = (decimal)col1[i] + (decimal)col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)col1[j] + (decimal)col2[j];
			}
		}
	}

	/// <summary>
	/// Short plus sbyte into long. The sbyte promotes with its sign, so -32768 + -128 = -32896
	/// widens exactly.
	/// </summary>
	internal override void Op(short[] col1, sbyte[] col2, long[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			// The sbyte sentinel is compared with col2[i] after both promote to int. A sentinel of
			// -1 therefore matches an element of -1 and nothing else.
			sbyte sbyteValue = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
			long longValue = _resultColumn.NullValue.longValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && sbyteValue == col2[i]))
				{
					res[i] = longValue;
				}
				else
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}
	}

	/// <summary>
	/// Int result. Short plus sbyte spans -32896 to 32894, which int always holds.
	/// </summary>
	internal override void Op(short[] col1, sbyte[] col2, int[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			sbyte sbyteValue = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
			int intValue = _resultColumn.NullValue.intValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && sbyteValue == col2[i]))
				{
					res[i] = intValue;
				}
				else
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}
	}

	/// <summary>
	/// Short result. Positive sums still wrap, as 32767 + 1 becomes -32768, and negative sbyte
	/// values can pull the sum below the range: -32768 + -1 is stored as 32767.
	/// </summary>
	internal override void Op(short[] col1, sbyte[] col2, short[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			sbyte sbyteValue = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
			short shortValue2 = _resultColumn.NullValue.shortValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && sbyteValue == col2[i]))
				{
					res[i] = shortValue2;
				}
				else
				{
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (short)(col1[j] + col2[j]);
			}
		}
	}

	/// <summary>
	/// Sbyte result of short plus sbyte. 120 + 10 = 130 is stored as -126.
	/// </summary>
	internal override void Op(short[] col1, sbyte[] col2, sbyte[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			sbyte sbyteValue = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
			sbyte sbyteValue2 = _resultColumn.NullValue.sbyteValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && sbyteValue == col2[i]))
				{
					res[i] = sbyteValue2;
				}
				else
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (sbyte)(col1[j] + col2[j]);
			}
		}
	}

	/// <summary>
	/// Byte result. 0 + -1 is stored as 255, since the negative sbyte keeps its sign through
	/// promotion and only the narrowing discards it.
	/// </summary>
	internal override void Op(short[] col1, sbyte[] col2, byte[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			sbyte sbyteValue = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
			byte byteValue = _resultColumn.NullValue.byteValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && sbyteValue == col2[i]))
				{
					res[i] = byteValue;
				}
				else
				{
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (byte)(col1[j] + col2[j]);
			}
		}
	}

	/// <summary>
	/// Char result. 97 + -32 gives 65, which is stored as 'A'.
	/// </summary>
	internal override void Op(short[] col1, sbyte[] col2, char[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			sbyte sbyteValue = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
			char charValue = _resultColumn.NullValue.charValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && sbyteValue == col2[i]))
				{
					res[i] = charValue;
				}
				else
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)(col1[j] + col2[j]);
			}
		}
	}

	/// <summary>
	/// Double result. The int sum converts exactly, and null rows take the result column's double
	/// sentinel.
	/// </summary>
	internal override void Op(short[] col1, sbyte[] col2, double[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			sbyte sbyteValue = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
			double doubleValue = _resultColumn.NullValue.doubleValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && sbyteValue == col2[i]))
				{
					res[i] = doubleValue;
				}
				else
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}
	}

	/// <summary>
	/// Float result. Short plus sbyte stays within plus or minus 32896, which is exact in float.
	/// </summary>
	internal override void Op(short[] col1, sbyte[] col2, float[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			sbyte sbyteValue = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
			float floatValue = _resultColumn.NullValue.floatValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && sbyteValue == col2[i]))
				{
					res[i] = floatValue;
				}
				else
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}
	}

	/// <summary>
	/// Decimal result. Each operand converts separately, so -5 + 3 becomes -2m through decimal
	/// addition.
	/// </summary>
	internal override void Op(short[] col1, sbyte[] col2, decimal[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			sbyte sbyteValue = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
			decimal decimalValue = _resultColumn.NullValue.decimalValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && sbyteValue == col2[i]))
				{
					res[i] = decimalValue;
				}
				else
				{
					res[i] = (decimal)col1[i] + (decimal)col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)col1[j] + (decimal)col2[j];
			}
		}
	}

	/// <summary>
	/// Short plus byte into long. The byte promotes as an unsigned value, so 255 contributes +255,
	/// never -1.
	/// </summary>
	internal override void Op(short[] col1, byte[] col2, long[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			// Byte sentinel, compared against col2 only when the second column allows null. A
			// sentinel of 255 matches only elements equal to 255.
			byte byteValue = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
			long longValue = _resultColumn.NullValue.longValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && byteValue == col2[i]))
				{
					res[i] = longValue;
				}
				else
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}
	}

	/// <summary>
	/// Int result. Sums run from -32768 + 0 up to 32767 + 255 = 33022, and all of them are
	/// representable.
	/// </summary>
	internal override void Op(short[] col1, byte[] col2, int[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			byte byteValue = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
			int intValue = _resultColumn.NullValue.intValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && byteValue == col2[i]))
				{
					res[i] = intValue;
				}
				else
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}
	}

	/// <summary>
	/// Short result. 32767 + 255 = 33022 wraps to -32514.
	/// </summary>
	internal override void Op(short[] col1, byte[] col2, short[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			byte byteValue = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
			short shortValue2 = _resultColumn.NullValue.shortValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && byteValue == col2[i]))
				{
					res[i] = shortValue2;
				}
				else
				{
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (short)(col1[j] + col2[j]);
			}
		}
	}

	/// <summary>
	/// Sbyte result. 0 + 200 is stored as -56 because the narrowing treats bit 7 as the sign.
	/// </summary>
	internal override void Op(short[] col1, byte[] col2, sbyte[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			byte byteValue = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
			sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && byteValue == col2[i]))
				{
					res[i] = sbyteValue;
				}
				else
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (sbyte)(col1[j] + col2[j]);
			}
		}
	}

	/// <summary>
	/// Byte result. -1 + 255 = 254 stays 254, while -300 + 0 keeps its low 8 bits and is stored as
	/// 212.
	/// </summary>
	internal override void Op(short[] col1, byte[] col2, byte[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			byte byteValue = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
			byte byteValue2 = _resultColumn.NullValue.byteValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && byteValue == col2[i]))
				{
					res[i] = byteValue2;
				}
				else
				{
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (byte)(col1[j] + col2[j]);
			}
		}
	}

	/// <summary>
	/// Char result. 48 + 9 = 57 stores the digit '9'.
	/// </summary>
	internal override void Op(short[] col1, byte[] col2, char[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			byte byteValue = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
			char charValue = _resultColumn.NullValue.charValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && byteValue == col2[i]))
				{
					res[i] = charValue;
				}
				else
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)(col1[j] + col2[j]);
			}
		}
	}

	/// <summary>
	/// Double result of short plus byte. The int sum converts without loss.
	/// </summary>
	internal override void Op(short[] col1, byte[] col2, double[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			byte byteValue = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
			double doubleValue = _resultColumn.NullValue.doubleValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && byteValue == col2[i]))
				{
					res[i] = doubleValue;
				}
				else
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}
	}

	/// <summary>
	/// Float result. The largest magnitude, 33022, is exact in float.
	/// </summary>
	internal override void Op(short[] col1, byte[] col2, float[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			byte byteValue = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
			float floatValue = _resultColumn.NullValue.floatValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && byteValue == col2[i]))
				{
					res[i] = floatValue;
				}
				else
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}
	}

	/// <summary>
	/// Decimal result. The short and the byte each convert to decimal before the addition.
	/// </summary>
	internal override void Op(short[] col1, byte[] col2, decimal[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			byte byteValue = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
			decimal decimalValue = _resultColumn.NullValue.decimalValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && byteValue == col2[i]))
				{
					res[i] = decimalValue;
				}
				else
				{
					res[i] = (decimal)col1[i] + (decimal)col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)col1[j] + (decimal)col2[j];
			}
		}
	}

	internal override void Op(short[] col1, char[] col2, long[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			// The char sentinel falls back to '\0' when unused. Like the numeric fallbacks it is
			// never compared, because allowNull2 guards it.
			char charValue = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
			long longValue = _resultColumn.NullValue.longValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && charValue == col2[i]))
				{
					res[i] = longValue;
				}
				else
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}
	}

	/// <summary>
	/// Int result. Sums span -32768 to 32767 + 65535 = 98302, which int holds.
	/// </summary>
	internal override void Op(short[] col1, char[] col2, int[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			char charValue = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
			int intValue = _resultColumn.NullValue.intValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && charValue == col2[i]))
				{
					res[i] = intValue;
				}
				else
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}
	}

	internal override void Op(short[] col1, char[] col2, short[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			char charValue = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
			short shortValue2 = _resultColumn.NullValue.shortValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && charValue == col2[i]))
				{
					res[i] = shortValue2;
				}
				else
				{
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (short)(col1[j] + col2[j]);
			}
		}
	}

	/// <summary>
	/// Sbyte result. 0 + 'A' gives 65 and is stored as 65, while a char of code 233 gives -23.
	/// </summary>
	internal override void Op(short[] col1, char[] col2, sbyte[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			char charValue = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
			sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && charValue == col2[i]))
				{
					res[i] = sbyteValue;
				}
				else
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (sbyte)(col1[j] + col2[j]);
			}
		}
	}

	/// <summary>
	/// Byte result. 1 + 'A' = 66 is stored as 66, while 0 plus a char of code 256 is stored as 0.
	/// </summary>
	internal override void Op(short[] col1, char[] col2, byte[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			char charValue = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
			byte byteValue = _resultColumn.NullValue.byteValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && charValue == col2[i]))
				{
					res[i] = byteValue;
				}
				else
				{
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (byte)(col1[j] + col2[j]);
			}
		}
	}

	internal override void Op(short[] col1, char[] col2, char[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			char charValue = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
			char charValue2 = _resultColumn.NullValue.charValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && charValue == col2[i]))
				{
					res[i] = charValue2;
				}
				else
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)(col1[j] + col2[j]);
			}
		}
	}

	/// <summary>
	/// Double result. Sums range from -32768 up to 98302 and convert exactly.
	/// </summary>
	internal override void Op(short[] col1, char[] col2, double[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			char charValue = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
			double doubleValue = _resultColumn.NullValue.doubleValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && charValue == col2[i]))
				{
					res[i] = doubleValue;
				}
				else
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}
	}

	/// <summary>
	/// Float result. 98302 is below 16,777,216, so every sum is exact.
	/// </summary>
	internal override void Op(short[] col1, char[] col2, float[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			char charValue = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
			float floatValue = _resultColumn.NullValue.floatValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && charValue == col2[i]))
				{
					res[i] = floatValue;
				}
				else
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}
	}

	internal override void Op(short[] col1, char[] col2, decimal[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			short shortValue = (allowNull ? _columns[0].NullValue.shortValue : ((short)0));
			char charValue = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
			decimal decimalValue = _resultColumn.NullValue.decimalValue;
			for (int i = 0; i < count; i++)
			{
				if ((allowNull && shortValue == col1[i]) || (allowNull2 && charValue == col2[i]))
				{
					res[i] = decimalValue;
				}
				else
				{
					res[i] = (decimal)col1[i] + (decimal)col2[i];
				}
			}
		}
		else
		{
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)col1[j] + (decimal)col2[j];
			}
		}
	}
}
