/*
 * Computes element-wise differences between two column arrays. The first operand is always a byte
 * column and the second is an int, short, sbyte, byte, char or double column, with results written
 * to a long, int, short, sbyte, byte, char, double, float or decimal array. Every Op overload
 * follows one pattern. When the inherited _allowNull flag is set, it reads the null sentinels of
 * _columns[0], _columns[1] and _resultColumn once, then for each of the first count rows either
 * copies the result sentinel or stores the difference; otherwise it subtracts every row without
 * checks. Integer operands are widened to int and subtracted there, double operands are subtracted
 * in double, and the difference is then converted to the result element type.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Subtraction over column arrays: each override stores col1[i] - col2[i] into res[i] for rows
	/// 0..count-1, so all three arrays need at least count elements. On the null-aware path it
	/// dereferences _columns[0], _columns[1] and _resultColumn, so these must be set before any Op
	/// call made with _allowNull on.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class SubtractBinary : BinaryOperation
	{
		#region ** internal methods

		/// <summary>
		/// byte minus int into decimal: the int subtraction runs first and its result is then
		/// converted to decimal, e.g. 200 - 50 = 150 becomes 150m.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, decimal[] res, int count)
		{
			// When _allowNull is false the sentinel properties are never read and every row is
			// treated as a value.
			if (this._allowNull)
			{
				// Each column's AllowNull is read once before the loop, so a column without nulls
				// is never compared against its sentinel.
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				// For a column that disallows nulls the sentinel is left as 0, but the && in the
				// row test short-circuits, so a real 0 in that column is still subtracted rather
				// than treated as null.
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				// The result sentinel is read unconditionally on this path, even when neither
				// input column allows nulls.
				decimal nullValue3 = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					// A row is null if either operand equals its own column's sentinel; e.g. with
					// a col1 sentinel of 255, col1[i] = 255 writes nullValue3 whatever col2[i]
					// holds, and no subtraction happens for that row.
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						// Widening both operands to int before subtracting gives a signed
						// difference although col1 is unsigned, e.g. 10 - 40 = -30.
						res[i] = (decimal)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				// Fast path with no sentinel checks; with count 0 neither loop runs and res is
				// left unchanged.
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// byte minus short into long: the int difference ranges from 0 - 32767 = -32767 to 255 -
		/// (-32768) = 33023 and converts to long without loss.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				// Only this result sentinel is written for null rows; the input sentinels are used
				// solely for comparison.
				long nullValue3 = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (long)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// byte minus short into int: the int difference is already the result type, so every
		/// byte/short pair is represented exactly.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				int nullValue3 = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					// The sentinel test runs before the subtraction, so a null row never receives
					// a computed value.
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (int)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// byte minus short narrowed to short: differences above 32767 wrap in the default
		/// unchecked context, e.g. 255 - (-32768) = 33023 is stored as -32513.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				short nullValue3 = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (short)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// Narrowing to sbyte keeps the low 8 bits of the int difference in the default unchecked
		/// context: 100 - (-50) = 150 is stored as -106, while 5 - 20 = -15 is stored unchanged.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				sbyte nullValue3 = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (sbyte)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// byte result: the int difference is cut to its low 8 bits in the default unchecked
		/// context, so 3 - 5 = -2 is stored as 254 and 255 - (-32768) = 33023 as 255.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				byte nullValue3 = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (byte)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// char result: the int difference becomes a UTF-16 code unit, e.g. 100 - 35 = 65 becomes
		/// 'A', while a negative difference such as -2 becomes U+FFFE in the default unchecked
		/// context.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				char nullValue3 = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (char)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// byte minus short into double: every int difference is represented exactly, e.g. 7 - 10 =
		/// -3 becomes -3.0.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				double nullValue3 = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (double)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (double)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// float result: the largest magnitude here, 33023, is far below 2^24, so the int
		/// difference converts to float exactly.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				float nullValue3 = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (float)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// decimal result from the int difference, exact for all byte/short pairs, e.g. 0 - 32767 =
		/// -32767m.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				decimal nullValue3 = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (decimal)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// byte minus sbyte into long: subtracting a negative sbyte adds its magnitude, e.g. 10 -
		/// (-5) = 15, and the full range -127..383 fits.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long nullValue3 = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (long)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// int result holds every difference from -127 to 383 exactly.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int nullValue3 = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (int)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// short result: the range -127..383 fits in short, so no sbyte operand causes wrapping.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short nullValue3 = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (short)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// sbyte result wraps outside -128..127 in the default unchecked context: 200 - 0 = 200 is
		/// stored as -56, while 0 - 127 = -127 is kept.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte nullValue3 = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (sbyte)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// byte result takes the low 8 bits of the difference: 10 - (-5) = 15 stays 15, while 1 - 2
		/// = -1 becomes 255 in the default unchecked context.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte nullValue3 = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (byte)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// char result: nonnegative differences map straight to code units, e.g. 60 - (-5) = 65
		/// gives 'A'; negative ones wrap to high code units, -1 becoming U+FFFF.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char nullValue3 = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (char)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// double result is exact for the whole -127..383 range.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double nullValue3 = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (double)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (double)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// float result is exact as well, since every difference is a small integer.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float nullValue3 = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (float)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// decimal result, e.g. 0 - (-128) = 128m.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal nullValue3 = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (decimal)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// byte minus byte into long: the int subtraction yields -255..255, so 5 - 9 stores -4.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				long nullValue3 = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (long)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// int result keeps the signed difference, e.g. 0 - 255 = -255.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				int nullValue3 = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (int)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// short result holds the full -255..255 range without wrapping.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				short nullValue3 = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (short)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// sbyte result wraps outside -128..127 in the default unchecked context: 200 - 50 = 150
		/// becomes -106, and 0 - 255 = -255 becomes 1.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte nullValue3 = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (sbyte)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// byte minus byte into byte: the difference is computed in int and reduced modulo 256 in
		/// the default unchecked context, so 5 - 9 = -4 is stored as 252 and 9 - 5 as 4.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				byte nullValue3 = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (byte)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// char result: 165 - 100 = 65 gives 'A'; a negative difference such as -4 becomes U+FFFC
		/// in the default unchecked context.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				char nullValue3 = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (char)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// double result, exact for -255..255.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				double nullValue3 = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (double)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (double)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// float result, exact for -255..255.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				float nullValue3 = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (float)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// decimal result, e.g. 255 - 0 = 255m.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				decimal nullValue3 = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (decimal)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// byte minus char: the char operand is widened to its UTF-16 code unit value, so 100 - 'A'
		/// is 100 - 65 = 35, stored here as 35L; differences range from -65535 to 255.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				// The char sentinel is compared with col2[i] by code unit value.
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				long nullValue3 = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (long)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// int result: e.g. 0 - U+FFFF = -65535 fits exactly.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				int nullValue3 = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (int)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// short result wraps beyond -32768 in the default unchecked context: 0 - 40000 = -40000
		/// becomes 25536.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				short nullValue3 = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (short)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// sbyte result keeps the low 8 bits: 100 - 'A' = 35 and 0 - 'A' = -65 are kept, while 0 -
		/// 200 = -200 becomes 56.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				sbyte nullValue3 = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (sbyte)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// byte result: 100 - 'A' = 35 is kept; 60 - 'A' = -5 is stored as 251 in the default
		/// unchecked context.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				byte nullValue3 = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (byte)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// char result: 0 - 'A' = -65 wraps to U+FFBF in the default unchecked context; nonnegative
		/// differences keep their value.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				char nullValue3 = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (char)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// double result, exact for -65535..255.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				double nullValue3 = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (double)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (double)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// float result: 65535 is below 2^24, so every difference converts to float exactly.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				float nullValue3 = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (float)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// decimal result, e.g. 200 - 'd' (code unit 100) = 100m.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				decimal nullValue3 = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (decimal)((int)col1[i] - (int)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)((int)col1[i] - (int)col2[i]);
				}
			}
		}

		/// <summary>
		/// byte minus double: col1 is widened to int and promoted to double, so the subtraction
		/// runs in double and the conversion to long truncates toward zero, e.g. 10 - 2.7 = 7.3
		/// becomes 7 and 2 - 2.5 = -0.5 becomes 0.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				// The double sentinel is matched with ==, so only an equal value marks the row
				// null; a sentinel of -1.0 does not match -1.0000001.
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double)0;
				long nullValue3 = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						// Fractional parts are dropped by the long conversion after the
						// full-precision double subtraction, not before it.
						res[i] = (long)((int)col1[i] - (double)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)((int)col1[i] - (double)col2[i]);
				}
			}
		}

		/// <summary>
		/// int result truncates toward zero: 5 - 0.9 = 4.1 gives 4, and 0 - 3.9 = -3.9 gives -3.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double)0;
				int nullValue3 = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					// A match on either sentinel skips the double subtraction entirely for that
					// row.
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (int)((int)col1[i] - (double)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)((int)col1[i] - (double)col2[i]);
				}
			}
		}

		/// <summary>
		/// short result: the double difference is truncated toward zero, e.g. 100 - 0.25 = 99.75
		/// gives 99.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double)0;
				short nullValue3 = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (short)((int)col1[i] - (double)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)((int)col1[i] - (double)col2[i]);
				}
			}
		}

		/// <summary>
		/// sbyte result: 50 - 7.5 = 42.5 is truncated to 42.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double)0;
				sbyte nullValue3 = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (sbyte)((int)col1[i] - (double)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)((int)col1[i] - (double)col2[i]);
				}
			}
		}

		/// <summary>
		/// byte result: 255 - 0.5 = 254.5 is truncated to 254.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double)0;
				byte nullValue3 = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (byte)((int)col1[i] - (double)col2[i]);
					}
				}

			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)((int)col1[i] - (double)col2[i]);
				}
			}
		}

		/// <summary>
		/// char result: 100 - 34.6 = 65.4 truncates to 65, stored as 'A'.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double)0;
				char nullValue3 = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 &&  nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValue3;
					}
					else
					{
						res[i] = (char)((int)col1[i] - (double)col2[i]);
					}
				}

			}
			else
			{
				// Same double subtraction and truncating char conversion as the null-aware path,
				// applied to all count rows without sentinel checks.
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)((int)col1[i] - (double)col2[i]);
				}
			}
		}

		#endregion
	}
}
