/*
 * Multiplies two decimal columns element by element over the first count positions and writes each
 * product, converted by an explicit cast, into a result array of one of eight element types. Each
 * overload picks one of two loops by _bCheckOverflow. The flagged loop treats a row as null when
 * either input equals that side's sentinel (read only if AllowNull is set) and writes a NullValue
 * member of g instead. The other loop multiplies every row with no null test. Both loops stop once
 * _abort is seen, leaving later result slots unchanged.
 */
using System;

namespace C1.DataEngine
{
	#region MultiplyBinary class

	internal class MultiplyBinary : BinaryOperation
	{
		/// <summary>
		/// Decimal multiplication throws OverflowException when the product leaves the decimal
		/// range, and the cast to Int32 also throws if the product is outside the int range. Either
		/// way the loop ends early.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
		{
			if (_bCheckOverflow)
			{
				var col1HasAllowNull = (f[0]).AllowNull;
				var col2HasAllowNull = (f[1]).AllowNull;

				// When AllowNull is off, the 0 placed here is never compared, because the && in
				// the row test short-circuits first.
				var col1Null = col1HasAllowNull ? f[0].NullValue.i : 0;
				var col2Null = col2HasAllowNull ? f[1].NullValue.i : 0;
				var nullVal = this.g.NullValue.b;
				//result
				for (int i = 0; i < count; i++)
				{
					// On abort, positions i through count-1 keep whatever res already held.
					if (_abort)
					{
						return;
					}
					// && binds tighter than ||, so this reads (side 1 nullable and equal) or (side
					// 2 nullable and equal). A real product that happens to equal the sentinel is
					// still reported as null.
					if (col1HasAllowNull && col1Null == col1[i]
					|| col2HasAllowNull && col2Null == col2[i])
					{
						res[i] = nullVal;
					}
					else
					{
						// The cast truncates toward zero. For example, 1.5m * 3m = 4.5m is stored
						// as 4, and -4.5m becomes -4.
						res[i] = (Int32)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				// This path ignores AllowNull, so sentinel inputs are multiplied like ordinary
				// values.
				for (int i = 0; i < count && !_abort; i++)
				{
					res[i] = (Int32)(col1[i] * col2[i]);
				}
			}
		}
		internal override void Op(decimal[] col1, decimal[] col2, Int16[] res, int count)
		{
			if (_bCheckOverflow)
			{
				var col1HasAllowNull = (f[0]).AllowNull;
				var col2HasAllowNull = (f[1]).AllowNull;

				var col1Null = col1HasAllowNull ? f[0].NullValue.i : 0;
				var col2Null = col2HasAllowNull ? f[1].NullValue.i : 0;
				// Only the result-side null member changes between overloads. The input sentinels
				// are always read from NullValue.i.
				var nullVal = this.g.NullValue.c;
				//result
				for (int i = 0; i < count; i++)
				{
					if (_abort)
					{
						return;
					}
					if (col1HasAllowNull && col1Null == col1[i]
					|| col2HasAllowNull && col2Null == col2[i])
					{
						res[i] = nullVal;
					}
					else
					{
						res[i] = (Int16)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_abort; i++)
				{
					res[i] = (Int16)(col1[i] * col2[i]);
				}
			}
		}
		internal override void Op(decimal[] col1, decimal[] col2, SByte[] res, int count)
		{
			if (_bCheckOverflow)
			{
				var col1HasAllowNull = (f[0]).AllowNull;
				var col2HasAllowNull = (f[1]).AllowNull;

				var col1Null = col1HasAllowNull ? f[0].NullValue.i : 0;
				var col2Null = col2HasAllowNull ? f[1].NullValue.i : 0;
				var nullVal = this.g.NullValue.d;
				//result
				for (int i = 0; i < count; i++)
				{
					if (_abort)
					{
						return;
					}
					if (col1HasAllowNull && col1Null == col1[i]
					|| col2HasAllowNull && col2Null == col2[i])
					{
						res[i] = nullVal;
					}
					else
					{
						// SByte only holds -128..127, so a product such as 20m * 10m = 200m makes
						// this cast throw OverflowException.
						res[i] = (SByte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_abort; i++)
				{
					res[i] = (SByte)(col1[i] * col2[i]);
				}
			}
		}
		internal override void Op(decimal[] col1, decimal[] col2, Byte[] res, int count)
		{
			if (_bCheckOverflow)
			{
				var col1HasAllowNull = (f[0]).AllowNull;
				var col2HasAllowNull = (f[1]).AllowNull;

				var col1Null = col1HasAllowNull ? f[0].NullValue.i : 0;
				var col2Null = col2HasAllowNull ? f[1].NullValue.i : 0;
				var nullVal = this.g.NullValue.e;
				//result
				for (int i = 0; i < count; i++)
				{
					if (_abort)
					{
						return;
					}
					if (col1HasAllowNull && col1Null == col1[i]
					|| col2HasAllowNull && col2Null == col2[i])
					{
						res[i] = nullVal;
					}
					else
					{
						// A negative product, such as -1m * 2m, is outside the Byte range and
						// makes this cast throw.
						res[i] = (Byte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_abort; i++)
				{
					res[i] = (Byte)(col1[i] * col2[i]);
				}
			}
		}
		internal override void Op(decimal[] col1, decimal[] col2, Char[] res, int count)
		{
			if (_bCheckOverflow)
			{
				var col1HasAllowNull = (f[0]).AllowNull;
				var col2HasAllowNull = (f[1]).AllowNull;

				var col1Null = col1HasAllowNull ? f[0].NullValue.i : 0;
				var col2Null = col2HasAllowNull ? f[1].NullValue.i : 0;
				var nullVal = this.g.NullValue.f;
				//result
				for (int i = 0; i < count; i++)
				{
					if (_abort)
					{
						return;
					}
					if (col1HasAllowNull && col1Null == col1[i]
					|| col2HasAllowNull && col2Null == col2[i])
					{
						res[i] = nullVal;
					}
					else
					{
						// The product becomes a UTF-16 code unit. For example, 32.5m * 2m = 65m is
						// stored as 'A'. Fractions are dropped, and values outside 0..65535 throw.
						res[i] = (Char)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_abort; i++)
				{
					res[i] = (Char)(col1[i] * col2[i]);
				}
			}
		}
		internal override void Op(decimal[] col1, decimal[] col2, Double[] res, int count)
		{
			if (_bCheckOverflow)
			{
				var col1HasAllowNull = (f[0]).AllowNull;
				var col2HasAllowNull = (f[1]).AllowNull;

				var col1Null = col1HasAllowNull ? f[0].NullValue.i : 0;
				var col2Null = col2HasAllowNull ? f[1].NullValue.i : 0;
				var nullVal = this.g.NullValue.g;
				//result
				for (int i = 0; i < count; i++)
				{
					if (_abort)
					{
						return;
					}
					if (col1HasAllowNull && col1Null == col1[i]
					|| col2HasAllowNull && col2Null == col2[i])
					{
						res[i] = nullVal;
					}
					else
					{
						// Converting to Double never throws, but it can round because double
						// carries fewer significant digits than decimal.
						res[i] = (Double)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_abort; i++)
				{
					res[i] = (Double)(col1[i] * col2[i]);
				}
			}
		}
		internal override void Op(decimal[] col1, decimal[] col2, Single[] res, int count)
		{
			if (_bCheckOverflow)
			{
				var col1HasAllowNull = (f[0]).AllowNull;
				var col2HasAllowNull = (f[1]).AllowNull;

				var col1Null = col1HasAllowNull ? f[0].NullValue.i : 0;
				var col2Null = col2HasAllowNull ? f[1].NullValue.i : 0;
				var nullVal = this.g.NullValue.h;
				//result
				for (int i = 0; i < count; i++)
				{
					if (_abort)
					{
						return;
					}
					if (col1HasAllowNull && col1Null == col1[i]
					|| col2HasAllowNull && col2Null == col2[i])
					{
						res[i] = nullVal;
					}
					else
					{
						// Single keeps about seven significant digits, so 1234567.89m * 1m is
						// stored rounded.
						res[i] = (Single)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_abort; i++)
				{
					res[i] = (Single)(col1[i] * col2[i]);
				}
			}
		}
		internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_bCheckOverflow)
			{
				var col1HasAllowNull = (f[0]).AllowNull;
				var col2HasAllowNull = (f[1]).AllowNull;

				var col1Null = col1HasAllowNull ? f[0].NullValue.i : 0;
				var col2Null = col2HasAllowNull ? f[1].NullValue.i : 0;
				var nullVal = this.g.NullValue.i;
				//result
				for (int i = 0; i < count; i++)
				{
					if (_abort)
					{
						return;
					}
					if (col1HasAllowNull && col1Null == col1[i]
					|| col2HasAllowNull && col2Null == col2[i])
					{
						res[i] = nullVal;
					}
					else
					{
						// Here the cast changes nothing; only the decimal multiplication itself
						// can throw.
						res[i] = (Decimal)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_abort; i++)
				{
					res[i] = (Decimal)(col1[i] * col2[i]);
				}
			}
		}
	}

	#endregion
}
