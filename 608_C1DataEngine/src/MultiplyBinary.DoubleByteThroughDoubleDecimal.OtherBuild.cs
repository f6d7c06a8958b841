/*
 * Multiplies a double array element by element with a second array of byte, char, double, float or
 * decimal values, and writes each product into a result array whose type depends on the overload.
 * Every overload has the same two paths. When _hasNulls is set, it reads the AllowNull flags and
 * null sentinels from _cs and the result sentinel from _c once, before the loop. It then writes
 * that result sentinel wherever either operand equals its sentinel. Otherwise it multiplies every
 * element directly. Both paths check _cancel before each element, so a cancelled run leaves the
 * rest of the result array untouched.
 */
using System;

namespace C1.DataEngine
{
	#region binary
	/// <summary>
	/// Each overload is selected by the three element types (left operand, right operand, result).
	/// The fields _hasNulls, _cancel, _cs and _c are not declared in this class, so they come from
	/// BinaryArrayOperation.
	/// </summary>
	internal class MultiplyBinary : BinaryArrayOperation
	{
		#region double

		#region Combine(double, byte, byte)
		/// <summary>
		/// Writes col1[i] * col2[i] as a byte for indexes 0 through count-1. All three arrays must
		/// hold at least count elements, or the indexing throws IndexOutOfRangeException. A count
		/// of zero or less writes nothing. The byte is promoted to double before multiplying, so
		/// 2.5 * 3 gives 7.5, and the cast truncates that toward zero to 7.
		/// </summary>
		internal override void Combine(double[] col1, byte[] col2, byte[] res, int count)
		{
			// When _hasNulls is false no element is treated as null, so the else branch skips the
			// per-element sentinel test entirely.
			if (_hasNulls)
			{
				// The flags and sentinels are read once here rather than on every element, which
				// keeps the loop body to array reads, comparisons and one multiply.
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				// When an operand does not allow nulls, its sentinel is set to zero only so the
				// variable has a value. The && in the loop test stops at the false flag, so a real
				// zero in that column is never taken for null.
				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				byte arg1 = test1 ? _cs[1].NullValue.ByteValue : (byte)0;
				byte nullValue = _c.NullValue.ByteValue;

				// The loop reads _cancel again before each element and stops as soon as it is set;
				// res[i] and every later entry keep whatever they held before the call.
				for (var i = 0; i < count && !_cancel; ++i)
				{
					// An element is null when either operand equals its own sentinel exactly. The
					// result then gets _c's sentinel instead of a product, so a null in either
					// input carries through to the output.
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				// Same truncating multiply as the null-aware branch, with no sentinel comparison.
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}
		#endregion // Combine(double, byte, byte)

		#region Combine(double, byte, char)
		/// <summary>
		/// Same as the byte overload, but the truncated product becomes a UTF-16 code unit: 32.0 *
		/// 2 gives 64, which is stored as '@'.
		/// </summary>
		internal override void Combine(double[] col1, byte[] col2, char[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				byte arg1 = test1 ? _cs[1].NullValue.ByteValue : (byte)0;
				// The result sentinel is read as CharValue to match the char result array.
				char nullValue = _c.NullValue.CharValue;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}
		#endregion // Combine(double, byte, char)

		#region Combine(double, byte, double)
		/// <summary>
		/// Keeps the full double product with no narrowing; byte 200 times 0.5 gives exactly 100.0.
		/// </summary>
		internal override void Combine(double[] col1, byte[] col2, double[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				byte arg1 = test1 ? _cs[1].NullValue.ByteValue : (byte)0;
				double nullValue = _c.NullValue.DoubleValue;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					// Sentinels are compared with ==, so a double sentinel matches only elements
					// whose value is exactly equal, not merely close.
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = col1[i] * col2[i];
			}
		}
		#endregion // Combine(double, byte, double)

		#region Combine(double, byte, float)
		/// <summary>
		/// Narrowing the double product to float rounds to the nearest float rather than
		/// truncating, so 0.1 * 3 is stored as the float nearest to 0.30000000000000004.
		/// </summary>
		internal override void Combine(double[] col1, byte[] col2, float[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				byte arg1 = test1 ? _cs[1].NullValue.ByteValue : (byte)0;
				float nullValue = _c.NullValue.SingleValue;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (float)(col1[i] * col2[i]);
			}
		}
		#endregion // Combine(double, byte, float)

		#region Combine(double, byte, decimal)
		/// <summary>
		/// Converts each double product to decimal. That conversion throws OverflowException when
		/// the product is NaN, infinite or outside decimal's range of about ±7.9e28, so one such
		/// element ends the whole call.
		/// </summary>
		internal override void Combine(double[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				byte arg1 = test1 ? _cs[1].NullValue.ByteValue : (byte)0;
				decimal nullValue = _c.NullValue.DecimalValue;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
					{
						// If this throws, earlier entries of res already hold their results and
						// later entries are left unwritten.
						res[i] = checked((decimal)(col1[i] * col2[i]));
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
				{
					// Same throwing conversion as the null-aware branch, applied to every element.
					res[i] = checked((decimal)(col1[i] * col2[i]));
				}
			}
		}
		#endregion // Combine(double, byte, decimal)

		#region Combine(double, char, long)
		/// <summary>
		/// The char operand is promoted to its numeric code as a double: 'A' (65) times 1.5 gives
		/// 97.5, and the cast to long truncates it to 97.
		/// </summary>
		internal override void Combine(double[] col1, char[] col2, long[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				// The char sentinel is compared against raw char codes, so only that exact code
				// counts as null.
				char arg1 = test1 ? _cs[1].NullValue.CharValue : (char)0;
				long nullValue = _c.NullValue.Long;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (long)(col1[i] * col2[i]);
			}
		}
		#endregion // Combine(double, char, long)

		#region ApplyBlock(double, char, int)
		/// <summary>
		/// Same null and cancel handling as the overloads above, under the name ApplyBlock. 'B'
		/// (66) times -0.5 gives -33.0, which is stored as -33.
		/// </summary>
		internal override void ApplyBlock(double[] col1, char[] col2, int[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				char arg1 = test1 ? _cs[1].NullValue.CharValue : (char)0;
				int nullValue = _c.NullValue.Int;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (int)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, char, int)

		#region ApplyBlock(double, char, short)
		/// <summary>
		/// Narrows to short after truncation: 'd' (100) times 3.25 gives 325.0, stored as 325.
		/// </summary>
		internal override void ApplyBlock(double[] col1, char[] col2, short[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				char arg1 = test1 ? _cs[1].NullValue.CharValue : (char)0;
				short nullValue = _c.NullValue.Short;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, char, short)

		#region ApplyBlock(double, char, sbyte)
		/// <summary>
		/// Narrows to sbyte: '2' (50) times 2.4 gives 120.0, stored as 120, inside the -128 to 127
		/// range.
		/// </summary>
		internal override void ApplyBlock(double[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				char arg1 = test1 ? _cs[1].NullValue.CharValue : (char)0;
				sbyte nullValue = _c.NullValue.SByte;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, char, sbyte)

		#region ApplyBlock(double, char, byte)
		/// <summary>
		/// Truncates to byte: 65 ('A') times 2.9 gives 188.5, stored as 188.
		/// </summary>
		internal override void ApplyBlock(double[] col1, char[] col2, byte[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				char arg1 = test1 ? _cs[1].NullValue.CharValue : (char)0;
				byte nullValue = _c.NullValue.ByteValue;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, char, byte)

		#region ApplyBlock(double, char, char)
		/// <summary>
		/// Both the second operand and the result are chars: 'a' (97) times 0.5 gives 48.5,
		/// truncated to 48, which is '0'.
		/// </summary>
		internal override void ApplyBlock(double[] col1, char[] col2, char[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				char arg1 = test1 ? _cs[1].NullValue.CharValue : (char)0;
				char nullValue = _c.NullValue.CharValue;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, char, char)

		#region ApplyBlock(double, char, double)
		/// <summary>
		/// Stores the double product unchanged, so a char code times a fraction keeps its
		/// fractional part: 'A' (65) times 0.5 gives 32.5.
		/// </summary>
		internal override void ApplyBlock(double[] col1, char[] col2, double[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				char arg1 = test1 ? _cs[1].NullValue.CharValue : (char)0;
				double nullValue = _c.NullValue.DoubleValue;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = col1[i] * col2[i];
			}
		}
		#endregion // ApplyBlock(double, char, double)

		#region ApplyBlock(double, char, float)
		/// <summary>
		/// The product is formed in double and then rounded once to float.
		/// </summary>
		internal override void ApplyBlock(double[] col1, char[] col2, float[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				char arg1 = test1 ? _cs[1].NullValue.CharValue : (char)0;
				float nullValue = _c.NullValue.SingleValue;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (float)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, char, float)

		#region ApplyBlock(double, char, decimal)
		/// <summary>
		/// Uses the same throwing decimal conversion: 'A' (65) times 1e30 is beyond decimal's
		/// range, so the call ends with OverflowException.
		/// </summary>
		internal override void ApplyBlock(double[] col1, char[] col2, decimal[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				char arg1 = test1 ? _cs[1].NullValue.CharValue : (char)0;
				decimal nullValue = _c.NullValue.DecimalValue;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
					{
						// Entries written before a throw stay in res.
						res[i] = checked((decimal)(col1[i] * col2[i]));
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
				{
					res[i] = checked((decimal)(col1[i] * col2[i]));
				}
			}
		}
		#endregion // ApplyBlock(double, char, decimal)

		#region ApplyBlock(double, double, long)
		/// <summary>
		/// Both operands are double, and the long cast truncates toward zero: -2.5 * 3 gives -7.5,
		/// stored as -7, not -8.
		/// </summary>
		internal override void ApplyBlock(double[] col1, double[] col2, long[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				// Both sentinels are doubles, so each null test is a double-to-double equality.
				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				double arg1 = test1 ? _cs[1].NullValue.DoubleValue : 0;
				long nullValue = _c.NullValue.Long;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (long)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, double, long)

		#region ApplyBlock(double, double, int)
		/// <summary>
		/// Truncates to int: 1.5 * 1.5 gives 2.25, stored as 2.
		/// </summary>
		internal override void ApplyBlock(double[] col1, double[] col2, int[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				double arg1 = test1 ? _cs[1].NullValue.DoubleValue : 0;
				int nullValue = _c.NullValue.Int;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (int)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, double, int)

		#region ApplyBlock(double, double, short)
		/// <summary>
		/// Truncation toward zero means small negative products become zero: -0.9 * 1.0 gives -0.9,
		/// stored as 0.
		/// </summary>
		internal override void ApplyBlock(double[] col1, double[] col2, short[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				double arg1 = test1 ? _cs[1].NullValue.DoubleValue : 0;
				short nullValue = _c.NullValue.Short;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, double, short)

		#region ApplyBlock(double, double, sbyte)
		/// <summary>
		/// Narrows to sbyte: 7.0 * 9.0 gives 63.
		/// </summary>
		internal override void ApplyBlock(double[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				double arg1 = test1 ? _cs[1].NullValue.DoubleValue : 0;
				sbyte nullValue = _c.NullValue.SByte;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, double, sbyte)

		#region ApplyBlock(double, double, byte)
		/// <summary>
		/// Products below one truncate to zero: 0.5 * 0.5 gives 0.25, stored as 0.
		/// </summary>
		internal override void ApplyBlock(double[] col1, double[] col2, byte[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				double arg1 = test1 ? _cs[1].NullValue.DoubleValue : 0;
				byte nullValue = _c.NullValue.ByteValue;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, double, byte)

		#region ApplyBlock(double, double, char)
		/// <summary>
		/// The truncated product is taken as a character code: 8.0 * 8.5 gives 68.0, stored as 'D'.
		/// </summary>
		internal override void ApplyBlock(double[] col1, double[] col2, char[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				double arg1 = test1 ? _cs[1].NullValue.DoubleValue : 0;
				char nullValue = _c.NullValue.CharValue;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, double, char)

		#region ApplyBlock(double, double, double)
		/// <summary>
		/// A plain double multiply with no conversion on either side of the product.
		/// </summary>
		internal override void ApplyBlock(double[] col1, double[] col2, double[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				double arg1 = test1 ? _cs[1].NullValue.DoubleValue : 0;
				double nullValue = _c.NullValue.DoubleValue;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = col1[i] * col2[i];
			}
		}
		#endregion // ApplyBlock(double, double, double)

		#region ApplyBlock(double, double, float)
		/// <summary>
		/// The double product is rounded to the nearest float when stored.
		/// </summary>
		internal override void ApplyBlock(double[] col1, double[] col2, float[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				double arg1 = test1 ? _cs[1].NullValue.DoubleValue : 0;
				float nullValue = _c.NullValue.SingleValue;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (float)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, double, float)

		#region ApplyBlock(double, double, decimal)
		/// <summary>
		/// Large products fail the decimal conversion: 1e20 * 1e20 gives 1e40, which is above
		/// decimal's range and throws OverflowException.
		/// </summary>
		internal override void ApplyBlock(double[] col1, double[] col2, decimal[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				double arg1 = test1 ? _cs[1].NullValue.DoubleValue : 0;
				decimal nullValue = _c.NullValue.DecimalValue;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
					{
						res[i] = checked((decimal)(col1[i] * col2[i]));
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
				{
					res[i] = checked((decimal)(col1[i] * col2[i]));
				}
			}
		}
		#endregion // ApplyBlock(double, double, decimal)

		#region ApplyBlock(double, float, long)
		/// <summary>
		/// The float operand is promoted to double with its float rounding already in it. 0.1f
		/// becomes 0.100000001490116…, times 10.0 is just above 1, and the result is stored as 1.
		/// </summary>
		internal override void ApplyBlock(double[] col1, float[] col2, long[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				// The float sentinel is compared with the float column values before any
				// promotion, while arg0 stays a double.
				float arg1 = test1 ? _cs[1].NullValue.SingleValue : 0;
				long nullValue = _c.NullValue.Long;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (long)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, float, long)

		#region ApplyBlock(double, float, int)
		/// <summary>
		/// Truncates to int: 3.0 * 2.5f gives 7.5, stored as 7.
		/// </summary>
		internal override void ApplyBlock(double[] col1, float[] col2, int[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				float arg1 = test1 ? _cs[1].NullValue.SingleValue : 0;
				int nullValue = _c.NullValue.Int;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (int)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, float, int)

		#region ApplyBlock(double, float, short)
		/// <summary>
		/// Same truncating conversion, narrowed to short.
		/// </summary>
		internal override void ApplyBlock(double[] col1, float[] col2, short[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				float arg1 = test1 ? _cs[1].NullValue.SingleValue : 0;
				short nullValue = _c.NullValue.Short;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, float, short)

		#region ApplyBlock(double, float, sbyte)
		/// <summary>
		/// Same truncating conversion, narrowed to sbyte.
		/// </summary>
		internal override void ApplyBlock(double[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				float arg1 = test1 ? _cs[1].NullValue.SingleValue : 0;
				sbyte nullValue = _c.NullValue.SByte;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, float, sbyte)

		#region ApplyBlock(double, float, byte)
		/// <summary>
		/// Same truncating conversion, narrowed to byte.
		/// </summary>
		internal override void ApplyBlock(double[] col1, float[] col2, byte[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				float arg1 = test1 ? _cs[1].NullValue.SingleValue : 0;
				byte nullValue = _c.NullValue.ByteValue;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, float, byte)

		#region ApplyBlock(double, float, char)
		/// <summary>
		/// Same truncating conversion, with the result taken as a char code.
		/// </summary>
		internal override void ApplyBlock(double[] col1, float[] col2, char[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				float arg1 = test1 ? _cs[1].NullValue.SingleValue : 0;
				char nullValue = _c.NullValue.CharValue;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, float, char)

		#region ApplyBlock(double, float, double)
		/// <summary>
		/// The result shows the float operand's promoted value: 0.1f * 1.0 gives
		/// 0.10000000149011612, not 0.1.
		/// </summary>
		internal override void ApplyBlock(double[] col1, float[] col2, double[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				float arg1 = test1 ? _cs[1].NullValue.SingleValue : 0;
				double nullValue = _c.NullValue.DoubleValue;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = col1[i] * col2[i];
			}
		}
		#endregion // ApplyBlock(double, float, double)

		#region ApplyBlock(double, float, float)
		/// <summary>
		/// The product is computed in double and then rounded to float, so a float input does not
		/// make the multiply itself single precision.
		/// </summary>
		internal override void ApplyBlock(double[] col1, float[] col2, float[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				float arg1 = test1 ? _cs[1].NullValue.SingleValue : 0;
				float nullValue = _c.NullValue.SingleValue;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (float)(col1[i] * col2[i]);
			}
		}
		#endregion // ApplyBlock(double, float, float)

		#region ApplyBlock(double, float, decimal)
		/// <summary>
		/// Uses the same throwing double-to-decimal conversion as the other decimal-result
		/// overloads.
		/// </summary>
		internal override void ApplyBlock(double[] col1, float[] col2, decimal[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				float arg1 = test1 ? _cs[1].NullValue.SingleValue : 0;
				decimal nullValue = _c.NullValue.DecimalValue;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
					{
						res[i] = checked((decimal)(col1[i] * col2[i]));
					}
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancel; ++i)
				{
					res[i] = checked((decimal)(col1[i] * col2[i]));
				}
			}
		}
		#endregion // ApplyBlock(double, float, decimal)

		#region ApplyBlock(double, decimal, long)
		/// <summary>
		/// The decimal operand is cast to double before multiplying, because C# defines no operator
		/// for double times decimal. Digits beyond double precision can be lost: 0.1m becomes the
		/// double nearest 0.1.
		/// </summary>
		internal override void ApplyBlock(double[] col1, decimal[] col2, long[] res, int count)
		{
			if (_hasNulls)
			{
				bool test0 = _cs[0].AllowNull;
				bool test1 = _cs[1].AllowNull;

				double arg0 = test0 ? _cs[0].NullValue.DoubleValue : 0;
				// decimal.Zero plays the same placeholder role as the zeros in the other
				// overloads. The null test compares decimal to decimal, before any conversion to
				// double.
				decimal arg1 = test1 ? _cs[1].NullValue.DecimalValue : decimal.Zero;
				long nullValue = _c.NullValue.Long;

				for (var i = 0; i < count && !_cancel; ++i)
				{
					if ((test0 && arg0 == col1[i]) || (test1 && arg1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] * (double)col2[i]);
				}
			}
			else
			{
				// Same decimal-to-double conversion and truncation to long as the null-aware
				// branch, without the sentinel test.
				for (var i = 0; i < count && !_cancel; ++i)
					res[i] = (long)(col1[i] * (double)col2[i]);
			}
		}
		#endregion // ApplyBlock(double, decimal, long)
		#endregion // double
	}
	#endregion // binary
}
