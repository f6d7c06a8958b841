/*
 * Computes element-wise differences between a byte left column and a right column of sbyte, byte,
 * char, double or float, writing each result into an array of the requested type through
 * BinaryOperation's typed Op hooks. Every override has the same two paths. When _allowNull is set,
 * it reads each operand column's AllowNull flag and NullValue sentinel, plus the result column's
 * sentinel, once before looping, and writes that result sentinel for any row where an operand
 * matches its sentinel. Otherwise it subtracts directly. Both paths poll the shared _cancelled
 * flag per element and stop early, leaving later res entries unwritten.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

namespace C1.DataEngine;

[Obfuscation(Exclude = true, ApplyToMembers = true)]
[SmartAssembly.Attributes.DoNotObfuscateType]
internal class SubtractBinary : BinaryOperation
{
	/// <summary>
	/// Byte minus sbyte is computed in int, giving -127 to 383, and then narrowed to sbyte. In the
	/// default unchecked context, 200 - (-100) = 300 is stored as 44. Every overload indexes col1,
	/// col2 and res up to count, so all three must hold at least count elements.
	/// </summary>
	internal override void Op(byte[] col1, sbyte[] col2, sbyte[] res, int count)
	{
		// This is the null-aware path. Flags and sentinels are read once here, so the loop body
		// only compares and subtracts.
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			// When the left column does not allow nulls, the 0 placeholder is never compared,
			// because allowNull short-circuits the test. A real 0 in col1 therefore still yields a
			// difference.
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			sbyte nullValue2 = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
			// This is the result column's own null marker, written for a null row instead of
			// either input's sentinel.
			sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
			for (int i = 0; i < count; i++)
			{
				// Cancellation is checked before each row. From the stopping row onward, res keeps
				// whatever it already held.
				if (_cancelled)
				{
					break;
				}
				// A row is null if col1 equals the left sentinel under a nullable left column, or
				// col2 equals the right sentinel under a nullable right column. Example: with a
				// left sentinel of 0 and col1[i] = 0, sbyteValue is written whatever col2[i]
				// holds.
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((sbyte)(col1[i] - col2[i])) : sbyteValue);
			}
			return;
		}
		// With no null handling, every row up to count, or up to cancellation, gets the plain
		// difference with the same narrowing as above.
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (sbyte)(col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// The int difference is narrowed to byte, so 10 - 20 = -10 is stored as 246 in the default
	/// unchecked context.
	/// </summary>
	internal override void Op(byte[] col1, sbyte[] col2, byte[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			sbyte nullValue2 = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
			byte byteValue = _resultColumn.NullValue.byteValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((byte)(col1[i] - col2[i])) : byteValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (byte)(col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// The int difference becomes a char code unit, and negatives wrap. For example, 1 - 2 = -1
	/// stores 65535 when unchecked.
	/// </summary>
	internal override void Op(byte[] col1, sbyte[] col2, char[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			sbyte nullValue2 = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
			char charValue = _resultColumn.NullValue.charValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((char)(col1[i] - col2[i])) : charValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (char)(col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// Both operands are widened to double before subtracting, which is exact for these small
	/// integers. For example, 5 - (-3) gives 8.0.
	/// </summary>
	internal override void Op(byte[] col1, sbyte[] col2, double[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			sbyte nullValue2 = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
			double doubleValue = _resultColumn.NullValue.doubleValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((double)col1[i] - (double)col2[i]) : doubleValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (double)col1[j] - (double)col2[j];
		}
	}

	/// <summary>
	/// The subtraction runs in double and is then rounded to float. Every byte-minus-sbyte result
	/// from -127 to 383 is exactly representable in float, so nothing is lost.
	/// </summary>
	internal override void Op(byte[] col1, sbyte[] col2, float[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			sbyte nullValue2 = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
			float floatValue = _resultColumn.NullValue.floatValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((float)((double)col1[i] - (double)col2[i])) : floatValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (float)((double)col1[j] - (double)col2[j]);
		}
	}

	/// <summary>
	/// The int difference converts to decimal without loss, so 0 - 127 gives -127m.
	/// </summary>
	internal override void Op(byte[] col1, sbyte[] col2, decimal[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			sbyte nullValue2 = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
			decimal decimalValue = _resultColumn.NullValue.decimalValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((decimal)(col1[i] - col2[i])) : decimalValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (decimal)(col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// Byte minus byte is an int in -255 to 255 that widens implicitly to long, so no value
	/// changes. For example, 3 - 250 gives -247.
	/// </summary>
	internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			byte nullValue2 = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
			long longValue = _resultColumn.NullValue.longValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? (col1[i] - col2[i]) : longValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = col1[j] - col2[j];
		}
	}

	/// <summary>
	/// The int difference, from -255 to 255, is stored unchanged, with the int sentinel taken from
	/// the result column.
	/// </summary>
	internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			byte nullValue2 = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
			int intValue = _resultColumn.NullValue.intValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? (col1[i] - col2[i]) : intValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = col1[j] - col2[j];
		}
	}

	/// <summary>
	/// The range -255 to 255 fits in short, so the cast never alters a value. For example, 0 - 255
	/// stays -255.
	/// </summary>
	internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			byte nullValue2 = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
			short shortValue = _resultColumn.NullValue.shortValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((short)(col1[i] - col2[i])) : shortValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (short)(col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// Values outside -128 to 127 wrap when unchecked. For example, 0 - 255 = -255 is stored as 1,
	/// and 255 - 0 is stored as -1.
	/// </summary>
	internal override void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			byte nullValue2 = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
			sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((sbyte)(col1[i] - col2[i])) : sbyteValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (sbyte)(col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// Negative differences wrap modulo 256 when unchecked, so 1 - 2 stores 255.
	/// </summary>
	internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			byte nullValue2 = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
			byte byteValue = _resultColumn.NullValue.byteValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((byte)(col1[i] - col2[i])) : byteValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (byte)(col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// Negative differences wrap into high char codes. For example, 0 - 1 stores 65535 when
	/// unchecked.
	/// </summary>
	internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			byte nullValue2 = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
			char charValue = _resultColumn.NullValue.charValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((char)(col1[i] - col2[i])) : charValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (char)(col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// Exact double subtraction of two bytes, so results lie in -255.0 to 255.0.
	/// </summary>
	internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			byte nullValue2 = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
			double doubleValue = _resultColumn.NullValue.doubleValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((double)col1[i] - (double)col2[i]) : doubleValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (double)col1[j] - (double)col2[j];
		}
	}

	/// <summary>
	/// Float holds every integer from -255 to 255 exactly, so narrowing from double loses nothing
	/// here.
	/// </summary>
	internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			byte nullValue2 = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
			float floatValue = _resultColumn.NullValue.floatValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((float)((double)col1[i] - (double)col2[i])) : floatValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (float)((double)col1[j] - (double)col2[j]);
		}
	}

	/// <summary>
	/// The int difference of two bytes converts exactly to decimal.
	/// </summary>
	internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			byte nullValue2 = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
			decimal decimalValue = _resultColumn.NullValue.decimalValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((decimal)(col1[i] - col2[i])) : decimalValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (decimal)(col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// Byte minus char promotes both to int, giving -65535 to 255, which widens to long without
	/// loss. For example, 10 - 'A' (65) gives -55.
	/// </summary>
	internal override void Op(byte[] col1, char[] col2, long[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			char nullValue2 = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
			long longValue = _resultColumn.NullValue.longValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? (col1[i] - col2[i]) : longValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = col1[j] - col2[j];
		}
	}

	/// <summary>
	/// A char operand counts by its code unit value. The int difference is stored unchanged.
	/// </summary>
	internal override void Op(byte[] col1, char[] col2, int[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			char nullValue2 = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
			int intValue = _resultColumn.NullValue.intValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? (col1[i] - col2[i]) : intValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = col1[j] - col2[j];
		}
	}

	/// <summary>
	/// The range -65535 to 255 exceeds short. When unchecked only the low 16 bits are kept, so 0 -
	/// 65535 is stored as 1.
	/// </summary>
	internal override void Op(byte[] col1, char[] col2, short[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			char nullValue2 = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
			short shortValue = _resultColumn.NullValue.shortValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((short)(col1[i] - col2[i])) : shortValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (short)(col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// Only the low 8 bits survive when unchecked. For example, 0 - 'A' stays -65, but 0 minus a
	/// char of code 200 gives -200, stored as 56.
	/// </summary>
	internal override void Op(byte[] col1, char[] col2, sbyte[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			char nullValue2 = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
			sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((sbyte)(col1[i] - col2[i])) : sbyteValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (sbyte)(col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// Keeps the low 8 bits when unchecked. For example, 66 - 'A' gives 1, while 0 - 'A' = -65
	/// becomes 191.
	/// </summary>
	internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			char nullValue2 = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
			byte byteValue = _resultColumn.NullValue.byteValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((byte)(col1[i] - col2[i])) : byteValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (byte)(col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// The code-unit difference becomes a char. For example, 97 - ' ' (32) = 65 stores 'A', and
	/// negative results wrap to high codes.
	/// </summary>
	internal override void Op(byte[] col1, char[] col2, char[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			char nullValue2 = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
			char charValue = _resultColumn.NullValue.charValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((char)(col1[i] - col2[i])) : charValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (char)(col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// Both sides are widened to double, so every result in -65535 to 255 is exact.
	/// </summary>
	internal override void Op(byte[] col1, char[] col2, double[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			char nullValue2 = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
			double doubleValue = _resultColumn.NullValue.doubleValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((double)col1[i] - (double)col2[i]) : doubleValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (double)col1[j] - (double)col2[j];
		}
	}

	/// <summary>
	/// Float represents integers exactly up to 2^24, so the range -65535 to 255 survives the
	/// narrowing.
	/// </summary>
	internal override void Op(byte[] col1, char[] col2, float[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			char nullValue2 = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
			float floatValue = _resultColumn.NullValue.floatValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((float)((double)col1[i] - (double)col2[i])) : floatValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (float)((double)col1[j] - (double)col2[j]);
		}
	}

	/// <summary>
	/// The int code-unit difference converts exactly to decimal.
	/// </summary>
	internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			char nullValue2 = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
			decimal decimalValue = _resultColumn.NullValue.decimalValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((decimal)(col1[i] - col2[i])) : decimalValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (decimal)(col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// The subtraction runs in double and is truncated toward zero by the long cast. For example, 3
	/// - 0.5 = 2.5 gives 2, and 3 - 3.5 = -0.5 gives 0.
	/// </summary>
	internal override void Op(byte[] col1, double[] col2, long[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			double nullValue2 = (allowNull2 ? _columns[1].NullValue.doubleValue : 0.0);
			long longValue = _resultColumn.NullValue.longValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((long)((double)col1[i] - col2[i])) : longValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			// The intermediate long cast keeps the byte value unchanged, so this path produces the
			// same numbers as the null-aware one.
			res[j] = (long)((double)(long)col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// The double difference is truncated toward zero to int. For example, 10 - 2.75 = 7.25 stores
	/// 7.
	/// </summary>
	internal override void Op(byte[] col1, double[] col2, int[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			double nullValue2 = (allowNull2 ? _columns[1].NullValue.doubleValue : 0.0);
			int intValue = _resultColumn.NullValue.intValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				// Both branches of the conditional are double, so the int sentinel is widened and
				// cast back. This is exact because double represents every int.
				res[i] = (int)(((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((double)col1[i] - col2[i]) : ((double)intValue)));
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (int)((double)col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// The double difference is truncated toward zero before narrowing to short. For example, 1 -
	/// 1.9 = -0.9 stores 0.
	/// </summary>
	internal override void Op(byte[] col1, double[] col2, short[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			double nullValue2 = (allowNull2 ? _columns[1].NullValue.doubleValue : 0.0);
			short shortValue = _resultColumn.NullValue.shortValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				// The short sentinel passes through double and back unchanged, keeping both
				// conditional branches the same type.
				res[i] = (short)(((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((double)col1[i] - col2[i]) : ((double)shortValue)));
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (short)((double)col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// The double difference is truncated toward zero before narrowing to sbyte. For example, 100 -
	/// 0.5 = 99.5 stores 99.
	/// </summary>
	internal override void Op(byte[] col1, double[] col2, sbyte[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			double nullValue2 = (allowNull2 ? _columns[1].NullValue.doubleValue : 0.0);
			sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				// The (sbyte) cast on the sentinel leaves it as is. Only the widening to double
				// matters, so the conditional's branches match.
				res[i] = (sbyte)(((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((double)col1[i] - col2[i]) : ((double)(sbyte)sbyteValue)));
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (sbyte)((double)col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// The difference is truncated toward zero before the byte cast. For example, 7 - 2.5 = 4.5
	/// stores 4.
	/// </summary>
	internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			double nullValue2 = (allowNull2 ? _columns[1].NullValue.doubleValue : 0.0);
			byte byteValue = _resultColumn.NullValue.byteValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				// The (byte) casts on col1[i] and the sentinel keep their values. Each operand
				// then widens to double for the shared conditional.
				res[i] = (byte)(((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((double)(byte)col1[i] - col2[i]) : ((double)(byte)byteValue)));
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (byte)((double)(byte)col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// A computed difference is truncated before becoming a char. For example, 66 - 1.5 = 64.5
	/// stores '@' (64).
	/// </summary>
	internal override void Op(byte[] col1, double[] col2, char[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			double nullValue2 = (allowNull2 ? _columns[1].NullValue.doubleValue : 0.0);
			char charValue = _resultColumn.NullValue.charValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				// The char sentinel goes through ushort to double and back to char, so its code
				// unit is preserved.
				res[i] = (char)(((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((double)(byte)col1[i] - col2[i]) : ((double)(ushort)charValue)));
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (char)((double)(byte)col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// The byte widens implicitly to double, making this a plain double subtraction with no
	/// narrowing of the result.
	/// </summary>
	internal override void Op(byte[] col1, double[] col2, double[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			double nullValue2 = (allowNull2 ? _columns[1].NullValue.doubleValue : 0.0);
			double doubleValue = _resultColumn.NullValue.doubleValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((double)col1[i] - col2[i]) : doubleValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (double)col1[j] - col2[j];
		}
	}

	/// <summary>
	/// The result is computed in double and rounded to the nearest float, so a fractional right
	/// operand may lose precision. For example, 1 - 0.1 stores the float closest to 0.9.
	/// </summary>
	internal override void Op(byte[] col1, double[] col2, float[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			double nullValue2 = (allowNull2 ? _columns[1].NullValue.doubleValue : 0.0);
			float floatValue = _resultColumn.NullValue.floatValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = (float)(((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((double)col1[i] - col2[i]) : ((double)floatValue)));
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (float)((double)col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// Here col1[i] - col2[i] is a double. Its explicit conversion to decimal throws
	/// OverflowException for NaN, infinities or magnitudes beyond decimal's range, which would
	/// leave the method through that exception.
	/// </summary>
	internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			double nullValue2 = (allowNull2 ? _columns[1].NullValue.doubleValue : 0.0);
			decimal decimalValue = _resultColumn.NullValue.decimalValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((decimal)(col1[i] - col2[i])) : decimalValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (decimal)(col1[j] - col2[j]);
		}
	}

	/// <summary>
	/// The double difference is first rounded to float and only then truncated to long. For
	/// example, 200 - 0.25f = 199.75 gives 199.
	/// </summary>
	internal override void Op(byte[] col1, float[] col2, long[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			float nullValue2 = (allowNull2 ? _columns[1].NullValue.floatValue : 0f);
			long longValue = _resultColumn.NullValue.longValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				// The result column's long sentinel is used directly, since the conditional's
				// computed branch is already long after the float-then-long casts.
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((long)((float)((double)col1[i] - col2[i]))) : longValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (long)((float)((double)col1[j] - col2[j]));
		}
	}

	/// <summary>
	/// Uses the same float-then-truncate order for an int result. For example, 0 - 2.5f = -2.5
	/// stores -2, because truncation goes toward zero.
	/// </summary>
	internal override void Op(byte[] col1, float[] col2, int[] res, int count)
	{
		if (_allowNull)
		{
			bool allowNull = _columns[0].AllowNull;
			bool allowNull2 = _columns[1].AllowNull;
			byte nullValue1 = (allowNull ? _columns[0].NullValue.byteValue : ((byte)0));
			float nullValue2 = (allowNull2 ? _columns[1].NullValue.floatValue : 0f);
			int intValue = _resultColumn.NullValue.intValue;
			for (int i = 0; i < count; i++)
			{
				if (_cancelled)
				{
					break;
				}
				res[i] = ((!(allowNull && nullValue1 == col1[i]) && (!allowNull2 || !(nullValue2 == col2[i]))) ? ((int)((float)((double)col1[i] - col2[i]))) : intValue);
			}
			return;
		}
		for (int j = 0; j < count && !_cancelled; j++)
		{
			res[j] = (int)((float)((double)col1[j] - col2[j]));
		}
	}
}
