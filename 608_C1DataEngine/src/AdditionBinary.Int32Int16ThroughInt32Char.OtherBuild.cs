/*
 * Adds an Int32 column element by element to an Int16, SByte, Byte or Char column and writes each
 * sum into a result array of a chosen output type, with one overload per input/output type pair
 * shown here. Each overload walks the first count positions and checks the shared cancel flag
 * before every element, so cancelling leaves later result slots untouched. When the inherited
 * bothNull flag is set, each operand is compared against its parameter's null sentinel, and a
 * match on either side writes the output type's null sentinel instead of a sum. Narrow outputs
 * take the int sum through an explicit cast, wider ones through implicit conversion.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Binary Addition.
	/// </summary>
	internal class AdditionBinary : BinaryOperation
	{
		/// <summary>
		/// Sums Int32 and Int16 values into a 64-bit result. The short promotes to int, so the
		/// addition runs in 32 bits and is only widened to long afterward: in an unchecked context
		/// 2147483647 + 1 stores -2147483648, not 2147483648. All three arrays must hold at least
		/// count elements or indexing throws IndexOutOfRangeException; a count of zero or less
		/// writes nothing.
		/// </summary>
		internal override void Add(int[] col1, short[] col2, long[] res, int count)
		{
			// bothNull selects the sentinel-aware loop. The else branch tests nothing, so a
			// sentinel value arriving there is added like any ordinary number.
			if (bothNull)
			{
				// Flags and sentinels are read once before the loop, so a change to the parameters
				// while the loop runs has no effect on this call.
				var allownull1 = parameters[0].AllowNull;
				var allownull2 = parameters[1].AllowNull;
				// A side that does not allow nulls gets 0 here, but that 0 is never compared: the
				// && in the test below stops at the false flag, so a genuine 0 in the column is
				// still added.
				var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
				var nullValue2 = allownull2 == true ? parameters[1].NullValue.Int16Value : 0;

				// This output sentinel is what a null operand becomes; a real sum that happens to
				// equal it cannot be told apart from a null later.
				var result = outputResulttype.NullValue.LongValue;
				// Because cancel is tested before each element, a cancel request stops the loop
				// after the current element and res keeps its earlier contents from that index on.
				for (int i = 0; i < count && !cancel; i++)
				{
					// Null propagates from either side. With a first-column sentinel of -1,
					// col1[i] = -1 and col2[i] = 5 writes the output sentinel, not 4. Comparing
					// with true means only a true AllowNull turns the test on for that side.
					if ((allownull1 == true && nullValue1 == col1[i])
					 || (allownull2 == true && nullValue2 == col2[i]))
					{
						res[i] = result;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					} 
				}
			}
			else
			{
				// Path without null tests: only the cancel check runs per element besides the
				// addition.
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}

		/// <summary>
		/// Int32 output keeps the int type of the promoted addition, so no conversion is needed.
		/// Overflow wraps in an unchecked context: 2147483647 + 10 stores -2147483639.
		/// </summary>
		internal override void Add(int[] col1, short[] col2, int[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.Int16Value : 0;

                // Sentinel taken as Int32 to match the result array's element type.
                var result = outputResulttype.NullValue.Int32Value;
                for (int i = 0; i < count && !cancel; i++)
                {
                    // Either operand matching its sentinel makes the whole result null; both
                    // operands are not required to be null.
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }

		/// <summary>
		/// The (short) cast keeps the low 16 bits of the int sum in an unchecked context, so
		/// results outside -32768..32767 change sign or magnitude: 30000 + 10000 = 40000 is stored
		/// as -25536.
		/// </summary>
		internal override void Add(int[] col1, short[] col2, System.Int16[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.Int16Value : 0;

                // The Int16 sentinel is written as is, without any cast, because it already has
                // the result array's type.
                var result = outputResulttype.NullValue.Int16Value;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        // Addition happens first in int, then the cast narrows; casting only one
                        // operand would not change this, since short promotes to int anyway.
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

		/// <summary>
		/// The (sbyte) cast keeps the low 8 bits of the int sum, so only sums in -128..127 survive
		/// unchanged. In an unchecked context 100 + 100 = 200 is stored as -56.
		/// </summary>
		internal override void Add(int[] col1, short[] col2, System.SByte[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.Int16Value : 0;

                // The SByte sentinel is copied straight into res for null rows, so it never passes
                // through the narrowing cast.
                var result = outputResulttype.NullValue.SByteValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

		/// <summary>
		/// The (byte) cast keeps the low 8 bits, so only sums in 0..255 survive unchanged. In an
		/// unchecked context 250 + 10 = 260 is stored as 4, and -1 is stored as 255.
		/// </summary>
		internal override void Add(int[] col1, short[] col2, System.Byte[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.Int16Value : 0;

                var result = outputResulttype.NullValue.ByteValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    // Sentinel tests compare the raw column values, before any narrowing, so a sum
                    // that narrows to the output sentinel is not treated as null.
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

		/// <summary>
		/// The (char) cast turns the int sum into a UTF-16 code unit by keeping its low 16 bits: 60
		/// + 5 = 65 gives 'A', and in an unchecked context -1 gives U+FFFF.
		/// </summary>
		internal override void Add(int[] col1, short[] col2, System.Char[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.Int16Value : 0;

                // Null rows receive the Char sentinel of the output type rather than any converted
                // number.
                var result = outputResulttype.NullValue.CharValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

		/// <summary>
		/// Any int is exactly representable as a double, so the stored value equals the int sum;
		/// the 32-bit addition still wraps before conversion, so 2147483647 + 1 stores
		/// -2147483648.0.
		/// </summary>
		internal override void Add(int[] col1, short[] col2, double[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.Int16Value : 0;

                // Double sentinel read once; it is compared nowhere, only written.
                var result = outputResulttype.NullValue.DoubleValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }

		/// <summary>
		/// float keeps a 24-bit significand, so int sums beyond 16777216 in magnitude may round
		/// during the implicit conversion: 16777216 + 1 = 16777217 is stored as 16777216.
		/// </summary>
		internal override void Add(int[] col1, short[] col2, float[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.Int16Value : 0;

                var result = outputResulttype.NullValue.SingleValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        // Implicit int-to-float conversion; no cast is needed, but precision may
                        // drop for large sums.
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }

		/// <summary>
		/// The cast converts the already computed int sum, so decimal's wider range does not
		/// prevent the int addition from wrapping first; within int range the stored value is
		/// exact.
		/// </summary>
		internal override void Add(int[] col1, short[] col2, decimal[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.Int16Value : 0;

                var result = outputResulttype.NullValue.DecimalValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        // Cast placement matters: the parenthesised sum is evaluated in int before
                        // becoming decimal.
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }

		/// <summary>
		/// Int32 plus SByte into long. The sbyte promotes to int, so values -128..127 are added in
		/// 32 bits and then widened; in an unchecked context -2147483648 + (-1) stores 2147483647.
		/// </summary>
		internal override void Add(int[] col1, sbyte[] col2, long[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                // The SByte sentinel is compared against col2 entries of the same type, so only an
                // exact match in -128..127 counts as null.
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.SByteValue : 0;

                var result = outputResulttype.NullValue.LongValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }

		/// <summary>
		/// Int32 plus SByte into Int32; the promoted sum already has the result type. A negative
		/// col2 lowers the result: 10 + (-20) stores -10.
		/// </summary>
		internal override void Add(int[] col1, sbyte[] col2, int[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.SByteValue : 0;

                var result = outputResulttype.NullValue.Int32Value;
                for (int i = 0; i < count && !cancel; i++)
                {
                    // With both flags true, a row is null when either column equals its own
                    // sentinel; the two sentinels are independent values.
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }

		/// <summary>
		/// The (short) cast keeps the low 16 bits: 32767 + 1 = 32768 is stored as -32768 in an
		/// unchecked context, while 100 + (-50) stays 50.
		/// </summary>
		internal override void Add(int[] col1, sbyte[] col2, short[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.SByteValue : 0;

                // Int16 sentinel of the output type, written unchanged for null rows.
                var result = outputResulttype.NullValue.Int16Value;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

		/// <summary>
		/// Both inputs may be negative here, and only sums in -128..127 survive the (sbyte) cast
		/// unchanged. In an unchecked context 127 + 127 = 254 is stored as -2.
		/// </summary>
		internal override void Add(int[] col1, sbyte[] col2, System.SByte[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.SByteValue : 0;

                // The output SByte sentinel can have the same type as the second input's sentinel
                // yet be a different value; each is read from its own source.
                var result = outputResulttype.NullValue.SByteValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

		/// <summary>
		/// The (byte) cast keeps the low 8 bits, so a negative sum wraps: 0 + (-1) stores 255 and
		/// 255 + 1 stores 0 in an unchecked context.
		/// </summary>
		internal override void Add(int[] col1, sbyte[] col2, System.Byte[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.SByteValue : 0;

                var result = outputResulttype.NullValue.ByteValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    // A column that does not allow nulls is skipped by short-circuit, so its
                    // fallback value never matches anything.
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

		/// <summary>
		/// Sums are turned into UTF-16 code units by keeping the low 16 bits; 70 + (-5) = 65 gives
		/// 'A'.
		/// </summary>
		internal override void Add(int[] col1, sbyte[] col2, System.Char[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.SByteValue : 0;

                // Char sentinel of the output type, used only for rows whose inputs matched a
                // sentinel.
                var result = outputResulttype.NullValue.CharValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

		/// <summary>
		/// Int32 plus SByte into double: the int sum converts exactly, after any 32-bit wrap has
		/// already happened.
		/// </summary>
		internal override void Add(int[] col1, sbyte[] col2, double[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.SByteValue : 0;

                // Sentinel read as double because res holds doubles.
                var result = outputResulttype.NullValue.DoubleValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }

		/// <summary>
		/// Int32 plus SByte into float; sums beyond 16777216 in magnitude may round, e.g. -16777217
		/// + 0 is stored as -16777216.
		/// </summary>
		internal override void Add(int[] col1, sbyte[] col2, float[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.SByteValue : 0;

                // Single sentinel of the output type, written as is for null rows.
                var result = outputResulttype.NullValue.SingleValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }

		/// <summary>
		/// Int32 plus SByte into decimal. The int sum is exact within int range and converts
		/// exactly; the conversion does not undo a wrap in the preceding addition.
		/// </summary>
		internal override void Add(int[] col1, sbyte[] col2, decimal[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.SByteValue : 0;

                // Null rows get the decimal sentinel; other rows get the converted sum.
                var result = outputResulttype.NullValue.DecimalValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }

		/// <summary>
		/// Int32 plus Byte into long. Byte values are 0..255, so each result is at least col1[i]
		/// unless the 32-bit addition wraps; in an unchecked context 2147483647 + 255 stores
		/// -2147483394.
		/// </summary>
		internal override void Add(int[] col1, byte[] col2, long[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                // The Byte sentinel is compared against byte entries, so it can match only a value
                // in 0..255.
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.ByteValue : 0;

                var result = outputResulttype.NullValue.LongValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }

		/// <summary>
		/// Int32 plus Byte into Int32; no conversion after the promoted addition. For example 1000
		/// + 255 stores 1255.
		/// </summary>
		internal override void Add(int[] col1, byte[] col2, int[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.ByteValue : 0;

                var result = outputResulttype.NullValue.Int32Value;
                for (int i = 0; i < count && !cancel; i++)
                {
                    // Either side matching its sentinel nulls the row; a sentinel in the first
                    // column wins even if the byte is ordinary.
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }

		/// <summary>
		/// The (short) cast keeps the low 16 bits: 32700 + 100 = 32800 is stored as -32736 in an
		/// unchecked context.
		/// </summary>
		internal override void Add(int[] col1, byte[] col2, short[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.ByteValue : 0;

                // Int16 sentinel copied into null rows without conversion.
                var result = outputResulttype.NullValue.Int16Value;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

		/// <summary>
		/// The (sbyte) cast keeps the low 8 bits: 0 + 200 = 200 is stored as -56 in an unchecked
		/// context, though neither input is negative.
		/// </summary>
		internal override void Add(int[] col1, byte[] col2, System.SByte[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.ByteValue : 0;

                // SByte sentinel of the output type, read once before the loop.
                var result = outputResulttype.NullValue.SByteValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

		/// <summary>
		/// Byte plus Int32 narrowed back to byte: only sums in 0..255 survive unchanged, and 255 +
		/// 1 stores 0 in an unchecked context.
		/// </summary>
		internal override void Add(int[] col1, byte[] col2, System.Byte[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.ByteValue : 0;

                var result = outputResulttype.NullValue.ByteValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    // Tests the raw inputs, so a byte column's sentinel is matched before any
                    // addition or narrowing.
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

		/// <summary>
		/// The sum becomes a UTF-16 code unit from its low 16 bits: 32 + 33 = 65 gives 'A'.
		/// </summary>
		internal override void Add(int[] col1, byte[] col2, System.Char[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.ByteValue : 0;

                // Char sentinel of the output type for rows with a null input.
                var result = outputResulttype.NullValue.CharValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

		/// <summary>
		/// Int32 plus Byte into double; every int converts exactly, so the stored value is the int
		/// sum.
		/// </summary>
		internal override void Add(int[] col1, byte[] col2, double[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.ByteValue : 0;

                // Double sentinel written to null rows only.
                var result = outputResulttype.NullValue.DoubleValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }

		/// <summary>
		/// Int32 plus Byte into float; large sums may round, e.g. 16777215 + 2 = 16777217 is stored
		/// as 16777216.
		/// </summary>
		internal override void Add(int[] col1, byte[] col2, float[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.ByteValue : 0;

                // Single sentinel taken from the output type.
                var result = outputResulttype.NullValue.SingleValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }

		/// <summary>
		/// Int32 plus Byte into decimal; the int sum is converted exactly after the 32-bit
		/// addition.
		/// </summary>
		internal override void Add(int[] col1, byte[] col2, decimal[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.ByteValue : 0;

                // Decimal sentinel read once and written to null rows.
                var result = outputResulttype.NullValue.DecimalValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }

		/// <summary>
		/// Int32 plus Char into long. The char promotes to its code unit value 0..65535, so 'A'
		/// (65) + 10 stores 75; the addition is still 32-bit before widening.
		/// </summary>
		internal override void Add(int[] col1, char[] col2, long[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                // The char fallback is '\0' rather than 0 to match the char sentinel's type; as on
                // the first side it is never compared when nulls are off.
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.CharValue : '\0';

                var result = outputResulttype.NullValue.LongValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }

		/// <summary>
		/// Int32 plus Char into Int32: the code unit value is added, e.g. 100 + 'a' (97) stores
		/// 197.
		/// </summary>
		internal override void Add(int[] col1, char[] col2, int[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.CharValue : '\0';

                var result = outputResulttype.NullValue.Int32Value;
                for (int i = 0; i < count && !cancel; i++)
                {
                    // The char sentinel is compared as a char against col2 entries, so only the
                    // exact same code unit counts as null.
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }

		/// <summary>
		/// The (short) cast keeps the low 16 bits: 0 + U+FFFF (65535) is stored as -1 in an
		/// unchecked context.
		/// </summary>
		internal override void Add(int[] col1, char[] col2, short[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.CharValue : '\0';

                // Int16 sentinel written unchanged to null rows.
                var result = outputResulttype.NullValue.Int16Value;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

		/// <summary>
		/// The (sbyte) cast keeps the low 8 bits of int plus code unit: 0 + 'A' (65) stays 65,
		/// while 0 + U+00FF (255) becomes -1 in an unchecked context.
		/// </summary>
		internal override void Add(int[] col1, char[] col2, System.SByte[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.CharValue : '\0';

                // SByte sentinel of the output type, read once.
                var result = outputResulttype.NullValue.SByteValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

		/// <summary>
		/// The (byte) cast keeps the low 8 bits: 0 + U+0100 (256) is stored as 0 and 1 + 'A' (65)
		/// as 66.
		/// </summary>
		internal override void Add(int[] col1, char[] col2, System.Byte[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.CharValue : '\0';

                // Byte sentinel of the output type, used only for null rows.
                var result = outputResulttype.NullValue.ByteValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

		/// <summary>
		/// Adds an int offset to a code unit and narrows back to char: 'a' (97) + (-32) = 65 gives
		/// 'A', and in an unchecked context sums outside 0..65535 wrap into that range.
		/// </summary>
		internal override void Add(int[] col1, char[] col2, System.Char[] res, int count)
		{
            if (bothNull)
            {
                var allownull1 = parameters[0].AllowNull;
                var allownull2 = parameters[1].AllowNull;
                var nullValue1 = allownull1 == true ? parameters[0].NullValue.Int32Value : 0;
                var nullValue2 = allownull2 == true ? parameters[1].NullValue.CharValue : '\0';

                // Char sentinel of the output type; a real sum that equals it cannot be told apart
                // from a null row.
                var result = outputResulttype.NullValue.CharValue;
                for (int i = 0; i < count && !cancel; i++)
                {
                    if ((allownull1 == true && nullValue1 == col1[i])
                     || (allownull2 == true && nullValue2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }
	}
}
