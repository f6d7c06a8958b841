/*
 * Element-wise addition kernels that pair a left column of char values with a right column of
 * short, sbyte, byte, char, double or float values, with one Op overload for each combination of
 * right operand and result array type. Each overload fills res[0..count-1] with col1[i] + col2[i],
 * computed in the C# promoted type (int for the integral pairs, double or float for the floating
 * pairs) and then converted to the result element type. When the shared _allowNull flag is set,
 * null sentinels are read once from _columns[0], _columns[1] and _resultColumn. A row where either
 * input equals its column's sentinel gets the result column's sentinel instead of a sum. Every
 * loop checks the shared _cancelled flag before each element and stops at the first true value, so
 * later entries of res keep whatever they held.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	[Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	internal partial class AdditionBinary : BinaryOperation
	{
		/// <summary>
		/// Both operands are promoted to int before the addition, so the sum lies between -32768
		/// and 98302 and always fits. That int is then converted exactly to decimal. Example: 'A'
		/// (65) plus 100 gives 165m.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, decimal[] res, int count)
		{
			// _allowNull chooses between a null-aware loop and a plain loop. When it is false,
			// column sentinels are never consulted, and every row is added as an ordinary value,
			// even one that happens to equal a column's NullValue.
			if (_allowNull)
			{
				// Per-column flags decide which inputs can hold a null sentinel. A column that
				// disallows nulls is never compared, because the allowNull guard short-circuits
				// first. The '\0' or 0 fallback below therefore only fills the local and can't
				// produce a match.
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				short num = (allowNull2 ? _columns[1].NullValue.shortValue : ((short)0));
				// The result sentinel is read once before the loop, so every null row written by
				// this call gets the same value.
				decimal decimalValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					// Cancellation is polled before every element. Once it is set, the loop
					// breaks, and entries from index i onward are left exactly as they were before
					// the call.
					if (!_cancelled)
					{
						// A row counts as null when either input equals its own column's sentinel,
						// and || skips the right-hand test when the left one already matches.
						// Example: if the right column's sentinel were 0, the pair (65, 0) would
						// store the result sentinel rather than 65m.
						if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
						{
							res[i] = decimalValue;
						}
						else
						{
							res[i] = (decimal)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				// Plain loop with no sentinel checks. With count 0 no element is read or written.
				// A count larger than any of the three arrays throws IndexOutOfRangeException at
				// the first missing index, after the earlier entries have been written.
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (decimal)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The char and sbyte are promoted to int, giving a sum between -128 and 65662 that widens
		/// implicitly and exactly to long. Example: 'a' (97) plus -32 gives 65.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				sbyte b = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
				long longValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						// The sbyte sentinel and element are both promoted to int for the
						// comparison, so only an identical signed value matches.
						if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
						{
							res[i] = longValue;
						}
						else
						{
							res[i] = col1[i] + col2[i];
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = col1[j] + col2[j];
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The int sum is stored without conversion, because its range of -128 to 65662 always fits
		/// an int.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				sbyte b = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
				int intValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
						{
							res[i] = intValue;
						}
						else
						{
							res[i] = col1[i] + col2[i];
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = col1[j] + col2[j];
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The int sum is narrowed to short, and an unchecked cast keeps only the low 16 bits. 'A'
		/// (65) plus 10 stores 75, but a char of 40000 plus 0 would store 40000 - 65536 = -25536.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				sbyte b = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
				short shortValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
						{
							res[i] = shortValue;
						}
						else
						{
							res[i] = (short)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (short)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Narrowing to sbyte keeps only the low 8 bits in an unchecked cast. For example, 100 plus
		/// 27 stores 127, while 100 plus 28 (128) wraps to -128.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				sbyte b = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
				sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
						{
							res[i] = sbyteValue;
						}
						else
						{
							// Null rows never reach this cast, so a sentinel value is never
							// narrowed or added.
							res[i] = (sbyte)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (sbyte)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The int sum is reduced modulo 256 by an unchecked byte cast. 'A' (65) plus 10 stores 75,
		/// 250 plus 10 (260) stores 4, and '\0' plus -1 (-1) stores 255.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				sbyte b = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
				byte byteValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
						{
							res[i] = byteValue;
						}
						else
						{
							res[i] = (byte)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (byte)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		internal override void Op(char[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				sbyte b = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
				char charValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
						{
							res[i] = charValue;
						}
						else
						{
							res[i] = (char)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (char)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The int sum converts implicitly and exactly to double. Example: 'A' (65) plus -5 stores
		/// 60.0.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				sbyte b = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
				double doubleValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
						{
							res[i] = doubleValue;
						}
						else
						{
							res[i] = col1[i] + col2[i];
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = col1[j] + col2[j];
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The int sum, at most 65662 in magnitude, converts implicitly to float. Every integer up
		/// to 16777216 is exactly representable as a float, so no rounding occurs here.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				sbyte b = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
				float floatValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
						{
							res[i] = floatValue;
						}
						else
						{
							res[i] = col1[i] + col2[i];
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = col1[j] + col2[j];
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The int sum in the range -128..65662 converts exactly to decimal. Example: 'z' (122)
		/// plus 5 gives 127m.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				sbyte b = (allowNull2 ? _columns[1].NullValue.sbyteValue : ((sbyte)0));
				decimal decimalValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						// Both sentinels are tested before the addition, so a sentinel value never
						// becomes part of a sum.
						if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
						{
							res[i] = decimalValue;
						}
						else
						{
							res[i] = (decimal)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (decimal)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// char and byte both promote to int, giving a non-negative sum from 0 to 65790 that widens
		/// exactly to long. Example: 'A' (65) plus 255 gives 320.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				byte b = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
				long longValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						// The byte sentinel is compared after promotion to int, so it matches only
						// an element with the same unsigned value.
						if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
						{
							res[i] = longValue;
						}
						else
						{
							res[i] = col1[i] + col2[i];
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = col1[j] + col2[j];
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// This is the same non-negative int sum as the long overload, stored directly because
		/// 65790 fits an int.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				byte b = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
				int intValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
						{
							res[i] = intValue;
						}
						else
						{
							res[i] = col1[i] + col2[i];
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = col1[j] + col2[j];
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The sum is narrowed to short. Sums above 32767 wrap negative under an unchecked cast;
		/// for example, a char of 32767 plus 1 stores -32768.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				byte b = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
				short shortValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
						{
							res[i] = shortValue;
						}
						else
						{
							res[i] = (short)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (short)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Only the low 8 bits survive an unchecked narrowing. 'A' (65) plus 63 gives 128, which is
		/// stored as -128.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				byte b = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
				sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
						{
							res[i] = sbyteValue;
						}
						else
						{
							res[i] = (sbyte)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (sbyte)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The sum is narrowed to byte modulo 256 in an unchecked cast. 200 plus 100 (300) stores
		/// 44, and 'A' (65) plus 1 stores 66.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				byte b = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
				byte byteValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
						{
							res[i] = byteValue;
						}
						else
						{
							res[i] = (byte)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (byte)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		internal override void Op(char[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				byte b = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
				char charValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
						{
							res[i] = charValue;
						}
						else
						{
							res[i] = (char)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (char)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The non-negative int sum converts exactly to double. Example: 'A' (65) plus 200 stores
		/// 265.0.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				byte b = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
				double doubleValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
						{
							res[i] = doubleValue;
						}
						else
						{
							res[i] = col1[i] + col2[i];
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = col1[j] + col2[j];
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The largest possible sum, 65790, is well below float's exact-integer limit, so the
		/// conversion is exact.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				byte b = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
				float floatValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
						{
							res[i] = floatValue;
						}
						else
						{
							res[i] = col1[i] + col2[i];
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = col1[j] + col2[j];
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The int sum converts exactly to decimal. Example: '0' (48) plus 2 gives 50m.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				byte b = (allowNull2 ? _columns[1].NullValue.byteValue : ((byte)0));
				decimal decimalValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && b == col2[i]))
						{
							res[i] = decimalValue;
						}
						else
						{
							res[i] = (decimal)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (decimal)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Two chars add as int code-unit values, not as text concatenation. 'A' (65) plus 'B' (66)
		/// gives 131. The sum lies in 0..131070 and widens to long.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				char c2 = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
				long longValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						// Each column is compared against its own sentinel, c for the left and c2
						// for the right, so the two columns can mark nulls with different
						// characters.
						if ((allowNull && c == col1[i]) || (allowNull2 && c2 == col2[i]))
						{
							res[i] = longValue;
						}
						else
						{
							res[i] = col1[i] + col2[i];
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = col1[j] + col2[j];
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The int sum of two code units, at most 131070, is stored directly.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				char c2 = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
				int intValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && c2 == col2[i]))
						{
							res[i] = intValue;
						}
						else
						{
							res[i] = col1[i] + col2[i];
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = col1[j] + col2[j];
						continue;
					}
					break;
				}
			}
		}

		internal override void Op(char[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				char c2 = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
				short shortValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && c2 == col2[i]))
						{
							res[i] = shortValue;
						}
						else
						{
							res[i] = (short)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (short)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// 'A' plus 'B' (131) does not fit in sbyte, and an unchecked cast stores 131 - 256 = -125.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				char c2 = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
				sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && c2 == col2[i]))
						{
							res[i] = sbyteValue;
						}
						else
						{
							res[i] = (sbyte)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (sbyte)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// 'A' plus 'B' (131) fits, and 'z' (122) plus 'z' gives 244. Any sum past 255 keeps only
		/// its low byte.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				char c2 = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
				byte byteValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && c2 == col2[i]))
						{
							res[i] = byteValue;
						}
						else
						{
							res[i] = (byte)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (byte)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		internal override void Op(char[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				char c2 = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
				char charValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && c2 == col2[i]))
						{
							res[i] = charValue;
						}
						else
						{
							res[i] = (char)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (char)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The sum of two code units converts exactly to double. Example: 'a' (97) plus 'b' (98)
		/// stores 195.0.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				char c2 = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
				double doubleValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && c2 == col2[i]))
						{
							res[i] = doubleValue;
						}
						else
						{
							res[i] = col1[i] + col2[i];
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = col1[j] + col2[j];
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// At most 131070, the sum stays inside float's exact-integer range, so the conversion
		/// loses nothing.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				char c2 = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
				float floatValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && c2 == col2[i]))
						{
							res[i] = floatValue;
						}
						else
						{
							res[i] = col1[i] + col2[i];
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = col1[j] + col2[j];
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The int sum converts exactly to decimal. Example: 'A' plus 'A' gives 130m.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				char c2 = (allowNull2 ? _columns[1].NullValue.charValue : '\0');
				decimal decimalValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && c2 == col2[i]))
						{
							res[i] = decimalValue;
						}
						else
						{
							res[i] = (decimal)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (decimal)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The char is promoted to double, so the sum is a double. The explicit cast to long
		/// truncates toward zero: 'A' (65) plus 2.7 gives 67.7 and stores 67, and 65 plus -70.5
		/// gives -5.5 and stores -5.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				// The double sentinel is compared with ==, so it matches only an equal value. A
				// NaN sentinel would never match, since NaN compares unequal to everything, itself
				// included.
				double num = ((!allowNull2) ? 0.0 : _columns[1].NullValue.doubleValue);
				long longValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
						{
							res[i] = longValue;
						}
						else
						{
							res[i] = (long)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (long)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The double sum is truncated toward zero into int. For example, 'a' (97) plus 0.99 stores
		/// 97, and 'a' plus -0.99 stores 96.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				double num = ((!allowNull2) ? 0.0 : _columns[1].NullValue.doubleValue);
				int intValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
						{
							res[i] = intValue;
						}
						else
						{
							res[i] = (int)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (int)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The fraction is dropped by truncation, and the result is then held as a short. 'A' (65)
		/// plus 100.4 stores 165.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				double num = ((!allowNull2) ? 0.0 : _columns[1].NullValue.doubleValue);
				short shortValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
						{
							res[i] = shortValue;
						}
						else
						{
							res[i] = (short)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (short)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The double sum is truncated to an integer and converted to sbyte. 'A' (65) plus 10.9
		/// gives 75.9, which stores 75.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				double num = ((!allowNull2) ? 0.0 : _columns[1].NullValue.doubleValue);
				sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
						{
							res[i] = sbyteValue;
						}
						else
						{
							res[i] = (sbyte)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (sbyte)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Truncation toward zero comes before the byte conversion. 'A' (65) plus 10.6 gives 75.6,
		/// which stores 75.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				double num = ((!allowNull2) ? 0.0 : _columns[1].NullValue.doubleValue);
				byte byteValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
						{
							res[i] = byteValue;
						}
						else
						{
							res[i] = (byte)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (byte)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The double sum is converted to ushort, dropping the fraction, and that value is then
		/// taken as a char. 'A' (65) plus 1.9 gives 66.9, which is stored as 'B' (66).
		/// </summary>
		internal override void Op(char[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				double num = ((!allowNull2) ? 0.0 : _columns[1].NullValue.doubleValue);
				char charValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
						{
							res[i] = charValue;
						}
						else
						{
							res[i] = (char)(ushort)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (char)(ushort)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The char promotes exactly to double, so the stored value is the ordinary double sum. 'A'
		/// plus 0.5 stores 65.5.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				double num = ((!allowNull2) ? 0.0 : _columns[1].NullValue.doubleValue);
				double doubleValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
						{
							res[i] = doubleValue;
						}
						else
						{
							res[i] = (double)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (double)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The double sum is rounded to the nearest float, so digits beyond float precision are
		/// lost. For example, 65 plus 0.1 stores the float nearest 65.1.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				double num = ((!allowNull2) ? 0.0 : _columns[1].NullValue.doubleValue);
				float floatValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
						{
							res[i] = floatValue;
						}
						else
						{
							res[i] = (float)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (float)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The explicit double-to-decimal conversion throws OverflowException when the sum is NaN,
		/// infinity or too large for decimal. That exception leaves the loop with earlier entries
		/// already written. Null rows are filtered first, so a sentinel is never converted.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				double num = ((!allowNull2) ? 0.0 : _columns[1].NullValue.doubleValue);
				decimal decimalValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
						{
							res[i] = decimalValue;
						}
						else
						{
							// 'A' (65) plus 0.25 gives 65.25, which converts to 65.25m.
							res[i] = (decimal)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (decimal)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The char is promoted to float and the addition is typed float. The cast to long
		/// truncates toward zero, so 'A' (65) plus 0.75f gives 65.75f and stores 65.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				// The float sentinel falls back to 0f when the right column disallows nulls. As
				// with the other fallbacks, the allowNull2 guard keeps it from ever being
				// compared.
				float num = ((!allowNull2) ? 0f : _columns[1].NullValue.floatValue);
				long longValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
						{
							res[i] = longValue;
						}
						else
						{
							res[i] = (long)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (long)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The float sum is truncated toward zero into int. For example, 'a' (97) plus -0.5f gives
		/// 96.5f, which stores 96.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				float num = ((!allowNull2) ? 0f : _columns[1].NullValue.floatValue);
				int intValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
						{
							res[i] = intValue;
						}
						else
						{
							res[i] = (int)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (int)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The float sum is truncated and then held as a short. 'A' (65) plus 34.9f stores 99.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				float num = ((!allowNull2) ? 0f : _columns[1].NullValue.floatValue);
				short shortValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
						{
							res[i] = shortValue;
						}
						else
						{
							res[i] = (short)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (short)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Truncation comes first, then the conversion to sbyte. '0' (48) plus 1.5f gives 49.5f,
		/// which stores 49.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				float num = ((!allowNull2) ? 0f : _columns[1].NullValue.floatValue);
				sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
						{
							res[i] = sbyteValue;
						}
						else
						{
							res[i] = (sbyte)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (sbyte)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The fraction is dropped before the byte conversion. 'A' (65) plus 0.9f stores 65.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				float num = ((!allowNull2) ? 0f : _columns[1].NullValue.floatValue);
				byte byteValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
						{
							res[i] = byteValue;
						}
						else
						{
							res[i] = (byte)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (byte)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The float sum is converted to ushort, truncating the fraction, and that value is then
		/// taken as a char. 'a' (97) plus -32.5f gives 64.5f, which is stored as '@' (64).
		/// </summary>
		internal override void Op(char[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				float num = ((!allowNull2) ? 0f : _columns[1].NullValue.floatValue);
				char charValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
						{
							res[i] = charValue;
						}
						else
						{
							res[i] = (char)(ushort)(col1[i] + col2[i]);
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = (char)(ushort)(col1[j] + col2[j]);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The sum is typed float and is widened to double only after the addition. The stored
		/// value therefore reflects the float result, not a double-precision sum of the same
		/// inputs; 65 plus 0.5f stores exactly 65.5.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char c = (allowNull ? _columns[0].NullValue.charValue : '\0');
				float num = ((!allowNull2) ? 0f : _columns[1].NullValue.floatValue);
				double doubleValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (!_cancelled)
					{
						if ((allowNull && c == col1[i]) || (allowNull2 && num == col2[i]))
						{
							res[i] = doubleValue;
						}
						else
						{
							res[i] = col1[i] + col2[i];
						}
						continue;
					}
					break;
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					if (!_cancelled)
					{
						res[j] = col1[j] + col2[j];
						continue;
					}
					break;
				}
			}
		}
	}
}
