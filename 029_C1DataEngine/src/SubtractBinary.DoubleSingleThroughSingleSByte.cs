/*
 * Computes element-wise differences col1[i] - col2[i] for a double left column against float or
 * decimal, and for a float left column against long, int, short or sbyte. The result goes into a
 * typed array of integral, floating, decimal or char elements. Each Op overload runs one of two
 * loops. If the inherited _allowNull flag is clear, it subtracts at every index. If the flag is
 * set, it first reads per-column sentinels from _columns[0], _columns[1] and _resultColumn, then
 * writes the result sentinel wherever an input equals its own sentinel. Overloads share no mutable
 * state, write only into res, and differ only in the conversions C# applies around the
 * subtraction.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Subtraction operator whose Op overrides are chosen by the element types of the two inputs
    /// and the result. None of the overloads changes _allowNull, _columns or _resultColumn; they
    /// only read them. Those members therefore have to be set before Op is called, and repeated
    /// calls with the same settings treat nulls the same way.
    /// </summary>
    [DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class SubtractBinary:BinaryOperation
	{
		#region Double implementation

		#region Double and Float


		#region Double and Floatimplementation

		/// <summary>
		/// Subtracts a float column from a double column into double. C# widens the float exactly
		/// to double before subtracting, so 10.5 - 0.25f gives exactly 10.25, and no rounding
		/// occurs beyond what double itself introduces.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, double[] res, int count)
		{
			#region Operation implementation
			// The nullable branch is taken only when _allowNull is set. Otherwise the else loop
			// computes every one of the count entries and never consults any sentinel.
			if(this._allowNull)
			{
				// Flags are read once before the loop. _columns[0] describes col1 and _columns[1]
				// describes col2, matching the argument order.
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				// A column that disallows nulls gets a zero placeholder. The loop never compares
				// against that placeholder, because && short-circuits on the false flag, so a
				// genuine 0 in such a column is still subtracted.
				Double col1Nul = col1HasNull?this._columns[0].NullValue.doubleValue:0d;
				float col2Nul = col2HasNull?this._columns[1].NullValue.floatValue:0;
				Double resNul = this._resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count; ++i)
				{
					// A row is null if either operand exactly equals its own column's sentinel.
					// Because && binds tighter than ||, each flag guards only its own comparison.
					// Example: with col1's sentinel at -1 and a row of (-1, 3f), res[i] receives
					// resNul instead of -4.
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				// Indices run from 0 to count-1, so a count of zero or less writes nothing. If an
				// array is shorter than count, an IndexOutOfRangeException is thrown partway
				// through, after earlier entries have already been written.
				for(int i = 0; i < count; ++i)
				{
					res[i] = col1[i] - col2[i];
				}
			}
#endregion
		}

		#endregion

		#region Double and Floatimplementation

		/// <summary>
		/// The double difference is rounded to the nearest float. Differences beyond float's range
		/// become positive or negative infinity instead of throwing; for example, 1e300 - 1f stores
		/// +Infinity.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, float[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				Double col1Nul = col1HasNull?this._columns[0].NullValue.doubleValue:0d;
				float col2Nul = col2HasNull?this._columns[1].NullValue.floatValue:0;
				// The result sentinel is read as a float to match res, and it is stored exactly as
				// read, without passing through the double-to-float rounding used for computed
				// rows.
				float resNul = this._resultColumn.NullValue.floatValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (float)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Double and Floatimplementation

		/// <summary>
		/// The double difference is converted to decimal. That conversion keeps at most 15
		/// significant digits. It throws OverflowException when the difference is NaN, infinite or
		/// outside decimal's range, which stops the loop with earlier res entries already filled.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				Double col1Nul = col1HasNull?this._columns[0].NullValue.doubleValue:0d;
				float col2Nul = col2HasNull?this._columns[1].NullValue.floatValue:0;
				Decimal resNul = this._resultColumn.NullValue.decimalValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					// Example: 2.5 - 0.5f is 2.0 in double and is stored as 2m.
					res[i] = (decimal)(double)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (decimal)(double)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#endregion

		#region Double and Decimal


		#region Double and Decimalimplementation

		/// <summary>
		/// Each decimal operand is converted to double before subtracting, so its digits are
		/// limited to double precision; 0.1m, for instance, becomes the double nearest 0.1. The
		/// difference is then truncated toward zero into long: 7.9 - 2.5m gives 5.4 and stores 5,
		/// and -5.4 stores -5.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				Double col1Nul = col1HasNull?this._columns[0].NullValue.doubleValue:0d;
				// new Decimal() is decimal zero and, like the other placeholders, is compared only
				// when col2's flag is set. Decimal equality compares numeric value, so a sentinel
				// of 1.0m also matches a stored 1.00m.
				Decimal col2Nul = col2HasNull?this._columns[1].NullValue.decimalValue:new Decimal();
				Int64 resNul = this._resultColumn.NullValue.longValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					// Unless overflow checking is enabled for the build, a double-to-long cast of
					// a difference that is NaN or whose truncation falls outside long's range
					// yields an unspecified value rather than an exception.
					res[i] = (long)(col1[i] - (double)(double)col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (long)(col1[i] - (double)(double)col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Double and Decimalimplementation

		/// <summary>
		/// Uses the same decimal-to-double path as the long overload, but truncates into int. The
		/// truncated difference must fit in int's range; for example, 3e9 - 0m does not, so it has
		/// no defined int result.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				Double col1Nul = col1HasNull?this._columns[0].NullValue.doubleValue:0d;
				Decimal col2Nul = col2HasNull?this._columns[1].NullValue.decimalValue:new Decimal();
				Int32 resNul = this._resultColumn.NullValue.intValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (int)(col1[i] - (double)(double)col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (int)(col1[i] - (double)(double)col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Double and Decimalimplementation

		/// <summary>
		/// Truncates into short, so only truncated differences from -32768 to 32767 map to a
		/// defined value; 40000.0 - 0m falls outside.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, short[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				Double col1Nul = col1HasNull?this._columns[0].NullValue.doubleValue:0d;
				Decimal col2Nul = col2HasNull?this._columns[1].NullValue.decimalValue:new Decimal();
				Int16 resNul = this._resultColumn.NullValue.shortValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (short)(col1[i] - (double)(double)col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (short)(col1[i] - (double)(double)col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Double and Decimalimplementation

		/// <summary>
		/// Truncates into sbyte, whose range is -128 to 127. Example: 100.7 - (-27.5m) gives 128.2,
		/// which truncates to 128, one past the maximum, so it has no defined sbyte value.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, sbyte[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				Double col1Nul = col1HasNull?this._columns[0].NullValue.doubleValue:0d;
				Decimal col2Nul = col2HasNull?this._columns[1].NullValue.decimalValue:new Decimal();
				SByte resNul = this._resultColumn.NullValue.sbyteValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (sbyte)(col1[i] - (double)(double)col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (sbyte)(col1[i] - (double)(double)col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Double and Decimalimplementation

		/// <summary>
		/// Truncates into byte, whose range is 0 to 255. A difference of -0.6 truncates to 0 and
		/// stores 0, while -1.2 truncates to -1, which lies outside byte's range.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, byte[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				Double col1Nul = col1HasNull?this._columns[0].NullValue.doubleValue:0d;
				Decimal col2Nul = col2HasNull?this._columns[1].NullValue.decimalValue:new Decimal();
				Byte resNul = this._resultColumn.NullValue.byteValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (byte)(col1[i] - (double)(double)col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (byte)(col1[i] - (double)(double)col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Double and Decimalimplementation

		/// <summary>
		/// Narrows through ushort, and the 16-bit value then becomes a UTF-16 code unit. Example:
		/// 100.5 - 35m = 65.5, which truncates to 65 and stores 'A'. Only truncated values from 0
		/// to 65535 are defined.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, char[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				Double col1Nul = col1HasNull?this._columns[0].NullValue.doubleValue:0d;
				Decimal col2Nul = col2HasNull?this._columns[1].NullValue.decimalValue:new Decimal();
				// Null rows receive this char sentinel directly, without the ushort step used for
				// computed rows.
				Char resNul = this._resultColumn.NullValue.charValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (char)(ushort)(col1[i] - (double)(double)col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (char)(ushort)(col1[i] - (double)(double)col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Double and Decimalimplementation

		/// <summary>
		/// The difference is already a double, so it is stored unchanged. The only rounding is in
		/// converting col2[i] from decimal to double; for example, 1.0 - 0.3m subtracts the double
		/// nearest 0.3 from 1.0.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, double[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				Double col1Nul = col1HasNull?this._columns[0].NullValue.doubleValue:0d;
				Decimal col2Nul = col2HasNull?this._columns[1].NullValue.decimalValue:new Decimal();
				Double resNul = this._resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (double)(col1[i] - (double)(double)col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (double)(col1[i] - (double)(double)col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Double and Decimalimplementation

		/// <summary>
		/// Two roundings occur: first col2[i] to double, then the double difference to float.
		/// Differences beyond float's range become infinities.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, float[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				Double col1Nul = col1HasNull?this._columns[0].NullValue.doubleValue:0d;
				Decimal col2Nul = col2HasNull?this._columns[1].NullValue.decimalValue:new Decimal();
				float resNul = this._resultColumn.NullValue.floatValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (float)(col1[i] - (double)(double)col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (float)(col1[i] - (double)(double)col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Double and Decimalimplementation

		/// <summary>
		/// Both col2 and res are decimal, yet the value makes a round trip through double. col2[i]
		/// is converted to double, the subtraction happens in double, and the result is converted
		/// back keeping at most 15 significant digits. Example: 1.0 - 0.1m stores 0.9. A NaN,
		/// infinite or out-of-range difference throws OverflowException.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				Double col1Nul = col1HasNull?this._columns[0].NullValue.doubleValue:0d;
				Decimal col2Nul = col2HasNull?this._columns[1].NullValue.decimalValue:new Decimal();
				Decimal resNul = this._resultColumn.NullValue.decimalValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (decimal)(double)(col1[i] - (double)(double)col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (decimal)(double)(col1[i] - (double)(double)col2[i]);
				}
			}
#endregion
		}

		#endregion

		#endregion

		#endregion

		#region Float implementation

		#region Float and Int64


		#region Float and Int64implementation

		/// <summary>
		/// For float minus long, C# converts the long to float, so both the operand and the
		/// difference carry float's 24-bit significand before being truncated into long. Example:
		/// 0f - 16777217L converts 16777217 to 16777216f and stores -16777216.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, long[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				// Sentinel comparisons happen in each column's own type, before any promotion. A
				// long sentinel is therefore matched exactly, even when the subtraction itself
				// would round it.
				Int64 col2Nul = col2HasNull?this._columns[1].NullValue.longValue:0;
				Int64 resNul = this._resultColumn.NullValue.longValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (long)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int64implementation

		/// <summary>
		/// Truncates the float difference into int. A difference whose truncation falls outside
		/// int's range, such as 3e9f - 0L, has no defined int value in an unchecked conversion.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, int[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int64 col2Nul = col2HasNull?this._columns[1].NullValue.longValue:0;
				Int32 resNul = this._resultColumn.NullValue.intValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int64implementation

		/// <summary>
		/// Truncates into short. Example: 12.9f - 20L = -7.1, which truncates toward zero and
		/// stores -7.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, short[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int64 col2Nul = col2HasNull?this._columns[1].NullValue.longValue:0;
				Int16 resNul = this._resultColumn.NullValue.shortValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int64implementation

		/// <summary>
		/// Truncates into sbyte, so only truncated differences from -128 to 127 give a defined
		/// result.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, sbyte[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int64 col2Nul = col2HasNull?this._columns[1].NullValue.longValue:0;
				SByte resNul = this._resultColumn.NullValue.sbyteValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int64implementation

		/// <summary>
		/// Truncates into byte. Differences that truncate below 0 or above 255 have no defined byte
		/// value; 300.2f - 40L = 260.2 is one such case.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, byte[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int64 col2Nul = col2HasNull?this._columns[1].NullValue.longValue:0;
				Byte resNul = this._resultColumn.NullValue.byteValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int64implementation

		/// <summary>
		/// Narrows through ushort into a char code unit. Example: 66.0f - 1L = 65, which stores
		/// 'A'.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, char[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int64 col2Nul = col2HasNull?this._columns[1].NullValue.longValue:0;
				Char resNul = this._resultColumn.NullValue.charValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int64implementation

		/// <summary>
		/// The subtraction still runs in float, and only its result is widened to double, so res
		/// holds float precision. Example: 0.1f - 0L stores 0.100000001490116..., not 0.1.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, double[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int64 col2Nul = col2HasNull?this._columns[1].NullValue.longValue:0;
				Double resNul = this._resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = col1[i] - col2[i];
				}
			}
#endregion
		}

		#endregion

		#region Float and Int64implementation

		/// <summary>
		/// The float difference is stored as computed; the only roundings are in converting col2[i]
		/// to float and in the float subtraction itself.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, float[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int64 col2Nul = col2HasNull?this._columns[1].NullValue.longValue:0;
				float resNul = this._resultColumn.NullValue.floatValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (float)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int64implementation

		/// <summary>
		/// The (decimal) conversion of a float keeps at most 7 significant digits; for example,
		/// 1234.5678f - 0L stores 1234.568m. It throws OverflowException for NaN, infinities or
		/// values beyond decimal's range.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, decimal[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int64 col2Nul = col2HasNull?this._columns[1].NullValue.longValue:0;
				Decimal resNul = this._resultColumn.NullValue.decimalValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (decimal)(float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (decimal)(float)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#endregion

		#region Float and Int32


		#region Float and Int32implementation

		/// <summary>
		/// The int operand is converted to float. Magnitudes above 16777216 may not be exact;
		/// 16777217, for example, becomes 16777216f. The float difference is then truncated toward
		/// zero into long.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, long[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int32 col2Nul = col2HasNull?this._columns[1].NullValue.intValue:0;
				Int64 resNul = this._resultColumn.NullValue.longValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (long)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int32implementation

		/// <summary>
		/// Even though col2 and res are both int, the trip through float can change large values.
		/// Example: 0f - 2147483647 computes -2147483648f, because 2147483647 rounds to 2^31, and
		/// stores -2147483648.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, int[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int32 col2Nul = col2HasNull?this._columns[1].NullValue.intValue:0;
				Int32 resNul = this._resultColumn.NullValue.intValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int32implementation

		/// <summary>
		/// Truncates the float difference into short; truncated values outside -32768 to 32767 have
		/// no defined result.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, short[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int32 col2Nul = col2HasNull?this._columns[1].NullValue.intValue:0;
				Int16 resNul = this._resultColumn.NullValue.shortValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int32implementation

		/// <summary>
		/// Truncates into sbyte. Example: 5.5f - 10 = -4.5, which truncates toward zero and stores
		/// -4.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, sbyte[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int32 col2Nul = col2HasNull?this._columns[1].NullValue.intValue:0;
				SByte resNul = this._resultColumn.NullValue.sbyteValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int32implementation

		/// <summary>
		/// Truncates into byte. Example: 10.9f - 3 = 7.9, which stores 7. A difference that
		/// truncates to a negative number has no defined byte value.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, byte[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int32 col2Nul = col2HasNull?this._columns[1].NullValue.intValue:0;
				Byte resNul = this._resultColumn.NullValue.byteValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int32implementation

		/// <summary>
		/// Narrows through ushort into a char code unit. Example: 70.9f - 5 = 65.9, which truncates
		/// to 65 and stores 'A'.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, char[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int32 col2Nul = col2HasNull?this._columns[1].NullValue.intValue:0;
				Char resNul = this._resultColumn.NullValue.charValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int32implementation

		/// <summary>
		/// The float difference is widened to double after the subtraction, so the stored value has
		/// only float precision.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, double[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int32 col2Nul = col2HasNull?this._columns[1].NullValue.intValue:0;
				Double resNul = this._resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = col1[i] - col2[i];
				}
			}
#endregion
		}

		#endregion

		#region Float and Int32implementation

		/// <summary>
		/// The int operand is rounded to float when its magnitude exceeds 16777216. The difference
		/// is then stored without further conversion.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, float[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int32 col2Nul = col2HasNull?this._columns[1].NullValue.intValue:0;
				float resNul = this._resultColumn.NullValue.floatValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (float)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int32implementation

		/// <summary>
		/// Converts the float difference to decimal, keeping at most 7 significant digits. NaN,
		/// infinite or out-of-range differences throw OverflowException.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, decimal[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int32 col2Nul = col2HasNull?this._columns[1].NullValue.intValue:0;
				Decimal resNul = this._resultColumn.NullValue.decimalValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (decimal)(float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (decimal)(float)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#endregion

		#region Float and Int16


		#region Float and Int16implementation

		/// <summary>
		/// Every short converts to float exactly, so rounding comes only from col1[i] and the float
		/// subtraction. Example: 2.75f - 5 = -2.25, which truncates to -2.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, long[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int16 col2Nul = col2HasNull?this._columns[1].NullValue.shortValue:(Int16)0;
				Int64 resNul = this._resultColumn.NullValue.longValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (long)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int16implementation

		/// <summary>
		/// Truncates the float difference into int. A difference whose truncation falls outside
		/// int's range has no defined value.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, int[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int16 col2Nul = col2HasNull?this._columns[1].NullValue.shortValue:(Int16)0;
				Int32 resNul = this._resultColumn.NullValue.intValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int16implementation

		/// <summary>
		/// Input and result are both short, but the subtraction runs in float. Example: 1.5f -
		/// (-32768) = 32769.5 truncates to 32769, which is outside short's range and has no defined
		/// result.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, short[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int16 col2Nul = col2HasNull?this._columns[1].NullValue.shortValue:(Int16)0;
				Int16 resNul = this._resultColumn.NullValue.shortValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int16implementation

		/// <summary>
		/// Truncates into sbyte, so only truncated differences from -128 to 127 give a defined
		/// result.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, sbyte[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int16 col2Nul = col2HasNull?this._columns[1].NullValue.shortValue:(Int16)0;
				SByte resNul = this._resultColumn.NullValue.sbyteValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int16implementation

		/// <summary>
		/// Truncates into byte, so only truncated differences from 0 to 255 give a defined result.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, byte[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int16 col2Nul = col2HasNull?this._columns[1].NullValue.shortValue:(Int16)0;
				Byte resNul = this._resultColumn.NullValue.byteValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int16implementation

		/// <summary>
		/// Narrows through ushort into a char code unit. Truncated values must lie between 0 and
		/// 65535.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, char[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int16 col2Nul = col2HasNull?this._columns[1].NullValue.shortValue:(Int16)0;
				Char resNul = this._resultColumn.NullValue.charValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int16implementation

		/// <summary>
		/// The subtraction runs in float, and only its result is widened to double.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, double[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int16 col2Nul = col2HasNull?this._columns[1].NullValue.shortValue:(Int16)0;
				Double resNul = this._resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = col1[i] - col2[i];
				}
			}
#endregion
		}

		#endregion

		#region Float and Int16implementation

		/// <summary>
		/// The float difference is stored as computed, because short operands convert to float
		/// exactly.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, float[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int16 col2Nul = col2HasNull?this._columns[1].NullValue.shortValue:(Int16)0;
				float resNul = this._resultColumn.NullValue.floatValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (float)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and Int16implementation

		/// <summary>
		/// Converts the float difference to decimal, keeping at most 7 significant digits. NaN or
		/// infinite differences throw OverflowException.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, decimal[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				Int16 col2Nul = col2HasNull?this._columns[1].NullValue.shortValue:(Int16)0;
				Decimal resNul = this._resultColumn.NullValue.decimalValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (decimal)(float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (decimal)(float)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#endregion

		#region Float and SByte


		#region Float and SByteimplementation

		/// <summary>
		/// sbyte operands convert to float exactly. The float difference is truncated toward zero
		/// into long; for example, -0.5f - 3 = -3.5 stores -3.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, long[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				// The sbyte placeholder is zero and is only compared when col2's flag is set.
				// Sentinel matching compares sbyte with sbyte before any promotion to float.
				SByte col2Nul = col2HasNull?this._columns[1].NullValue.sbyteValue:(SByte)0;
				Int64 resNul = this._resultColumn.NullValue.longValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (long)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and SByteimplementation

		/// <summary>
		/// Truncates the float difference into int. The sbyte operand adds no rounding of its own.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, int[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				SByte col2Nul = col2HasNull?this._columns[1].NullValue.sbyteValue:(SByte)0;
				Int32 resNul = this._resultColumn.NullValue.intValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#region Float and SByteimplementation

		/// <summary>
		/// Truncates into short. Example: 200.25f - (-100) = 300.25, which stores 300; truncated
		/// values outside -32768 to 32767 have no defined result.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, short[] res, int count)
		{
			#region Operation implementation
			if(this._allowNull)
			{
				bool col1HasNull = this._columns[0].AllowNull;
				bool col2HasNull = this._columns[1].AllowNull;
				float col1Nul = col1HasNull?this._columns[0].NullValue.floatValue:0f;
				SByte col2Nul = col2HasNull?this._columns[1].NullValue.sbyteValue:(SByte)0;
				Int16 resNul = this._resultColumn.NullValue.shortValue;
				for(int i = 0; i < count; ++i)
				{
					if(col1HasNull && col1Nul == col1[i] || col2HasNull && col2Nul == col2[i])
					{
						res[i] = resNul;
						continue;
					}
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count; ++i)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
#endregion
		}

		#endregion

		#endregion

		#endregion
	}
}
