/*
 * Adds two numeric columns row by row for a short first column and a long, int, short or sbyte
 * second column, and writes each sum into a result array of a chosen element type. Every overload
 * follows one pattern: it reads the shared _checkNull flag once to choose a loop with or without
 * null tests, and it checks the shared _stop flag before every row so a long run can end early.
 * With null tests on, Funcs[0] and Funcs[1] supply whether each operand allows nulls and its
 * marker value. A row whose operand holds that marker gets the DataEngine's null marker for the
 * result type instead of a sum. The overloads differ only in where the arithmetic is done and how
 * the sum is converted to the result type.
 */
namespace C1.DataEngine
{
    internal partial class AdditionBinary : BinaryArrayOperation
    {
        #region internal methods

        /// <summary>
        /// Adds a short column to a long column and stores each sum as sbyte in res for rows 0 to
        /// count-1. col1, col2 and res must each hold at least count elements, or indexing throws
        /// IndexOutOfRangeException. A count of zero or less writes nothing.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, sbyte[] res, int count)
        {
            // _checkNull is read once so the per-row loop does not test it. When it is false,
            // every row is added, even one holding an operand's null marker, and the result null
            // marker is never written.
            if (_checkNull)
            {
                // Funcs[0] describes col1 and Funcs[1] describes col2. AllowNull says whether that
                // operand can carry a null marker at all.
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                // Each marker is fetched once before the loop. When the operand can't be null, the
                // zero is only a placeholder: the isNull guard in the row test short-circuits
                // before the comparison, so a real 0 in the column is still added.
                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                long nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int64Value : 0;
                // Null rows take the engine-wide marker for the result type, not a marker from
                // either operand.
                sbyte nullResult = this.DataEngine.NullValue.SByteValue;

                // _stop is tested before every row. Once it becomes true the loop ends, and rows
                // from that point up to count keep whatever res held before the call.
                for (int row = 0; row < count && !_stop; row++)
                {
                    // && binds tighter than ||, so a row counts as null if col1 is nullable and
                    // matches its marker, or col2 is nullable and matches its marker. One null
                    // operand is enough.
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // The short is promoted and the addition runs in long, then the sum is
                        // narrowed. In the default unchecked context only the low 8 bits stay: 100
                        // + 200 = 300 becomes 44, and 100 + 30 = 130 becomes -126.
                        res[row] = (sbyte)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                // Without null tests, the same addition and cast apply to each row until count is
                // reached or _stop is set.
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (sbyte)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// Same walk as the sbyte overload, but the result is byte and null rows take the engine's
        /// ByteValue marker.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, byte[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                long nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int64Value : 0;
                byte nullResult = this.DataEngine.NullValue.ByteValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // The long sum is narrowed to its low 8 bits read as unsigned. 300 becomes
                        // 44, and short -1 plus long 0 gives -1, which becomes 255.
                        res[row] = (byte)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (byte)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// Same walk with a char result, so each sum is stored as a UTF-16 code unit rather than as
        /// the digits of the number. Null rows take CharValue.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, char[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                long nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int64Value : 0;
                char nullResult = this.DataEngine.NullValue.CharValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        res[row] = (char)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (char)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// Same walk with a double result, and null rows take DoubleValue. A NaN-like marker is not
        /// involved here: the marker is whatever the engine holds.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, double[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                long nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int64Value : 0;
                double nullResult = this.DataEngine.NullValue.DoubleValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // The addition is done in long and only the finished sum is converted. -3
                        // + 10 gives 7.0, and a sum larger than 2^53 in magnitude is rounded to
                        // the nearest double.
                        res[row] = (double)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (double)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// Same walk with a float result, and null rows take SingleValue.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, float[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                long nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int64Value : 0;
                float nullResult = this.DataEngine.NullValue.SingleValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // The long sum is converted to float, which holds whole numbers exactly
                        // only up to 2^24. 16777217 becomes 16777216.
                        res[row] = (float)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (float)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// Same walk with a decimal result, and null rows take DecimalValue.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, decimal[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                long nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int64Value : 0;
                decimal nullResult = this.DataEngine.NullValue.DecimalValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // decimal represents every long exactly, so the stored value equals the
                        // long sum. 7 + 5 gives 12m.
                        res[row] = (decimal)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (decimal)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// From here col2 is an int column. Its marker is read as Int32Value and compared int to
        /// int. This overload widens the result to long.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, long[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                int nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int32Value : 0;
                long nullResult = this.DataEngine.NullValue.Int64Value;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // Casting col1 to long before adding makes the addition itself run in
                        // long. 1 + 2147483647 stores 2147483648, with no wraparound.
                        res[row] = (long)col1[row] + col2[row];
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (long)col1[row] + col2[row];
                }
            }
        }
        
        /// <summary>
        /// short plus int with an int result. The result null marker comes from Int32Value.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, int[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                int nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int32Value : 0;
                int nullResult = this.DataEngine.NullValue.Int32Value;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // The short is promoted to int and the sum stays in int, so the (int) cast
                        // changes nothing. In the default unchecked context, 1 + 2147483647 wraps
                        // to -2147483648.
                        res[row] = (int)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (int)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus int with a short result. Null rows take Int16Value.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, short[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                int nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int32Value : 0;
                short nullResult = this.DataEngine.NullValue.Int16Value;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // The int sum is cut to its low 16 bits. 30000 + 10000 = 40000 becomes
                        // -25536.
                        res[row] = (short)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (short)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus int with an sbyte result. Null rows take SByteValue.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                int nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int32Value : 0;
                sbyte nullResult = this.DataEngine.NullValue.SByteValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // The int sum keeps only its low 8 bits as signed. 150 + 50 = 200 becomes
                        // -56.
                        res[row] = (sbyte)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (sbyte)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus int with a byte result. Null rows take ByteValue.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, byte[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                int nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int32Value : 0;
                byte nullResult = this.DataEngine.NullValue.ByteValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // The int sum keeps its low 8 bits as unsigned. -10 + 5 = -5 becomes 251.
                        res[row] = (byte)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (byte)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus int with a char result. Null rows take CharValue.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, char[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                int nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int32Value : 0;
                char nullResult = this.DataEngine.NullValue.CharValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        res[row] = (char)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (char)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus int with a double result. Null rows take DoubleValue.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, double[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                int nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int32Value : 0;
                double nullResult = this.DataEngine.NullValue.DoubleValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // The cast applies to col1 alone, so the addition runs in double. 32767 +
                        // 2147483647 gives 2147516414.0, and every short-plus-int sum is exact in
                        // double.
                        res[row] = (double)col1[row] + col2[row];
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (double)col1[row] + col2[row];
                }
            }
        }
        
        /// <summary>
        /// short plus int with a float result. Null rows take SingleValue.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, float[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                int nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int32Value : 0;
                float nullResult = this.DataEngine.NullValue.SingleValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // Here the cast wraps the whole sum, so the addition is done in int first
                        // and then converted. Float then rounds values above 2^24: 16777217
                        // becomes 16777216.
                        res[row] = (float)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (float)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus int with a decimal result. Null rows take DecimalValue.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, decimal[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                int nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int32Value : 0;
                decimal nullResult = this.DataEngine.NullValue.DecimalValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // Casting col1 to decimal makes the addition a decimal one. Each sum is
                        // exact, so -32768 + 100 gives -32668m.
                        res[row] = (decimal)col1[row] + col2[row];
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (decimal)col1[row] + col2[row];
                }
            }
        }
        
        /// <summary>
        /// From here both columns are short. Both markers are read as Int16Value. This overload
        /// stores a long result.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, long[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                short nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int16Value : (short)0;
                long nullResult = this.DataEngine.NullValue.Int64Value;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // Two shorts add in int, and the sum always lies in -65536 to 65534. That
                        // range fits, so widening to long after the addition gives the exact
                        // value.
                        res[row] = (long)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (long)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus short with an int result. Null rows take Int32Value.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, int[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                short nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int16Value : (short)0;
                int nullResult = this.DataEngine.NullValue.Int32Value;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // The int sum already lies in -65536 to 65534, so the cast is a no-op and
                        // no value wraps.
                        res[row] = (int)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (int)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus short with a short result. Null rows take Int16Value.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, short[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                short nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int16Value : (short)0;
                short nullResult = this.DataEngine.NullValue.Int16Value;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // The int sum is cut to 16 bits. 30000 + 30000 = 60000 becomes -5536.
                        res[row] = (short)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (short)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus short with an sbyte result. Null rows take SByteValue.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                short nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int16Value : (short)0;
                sbyte nullResult = this.DataEngine.NullValue.SByteValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // Only the low 8 bits stay as signed. 120 + 10 = 130 becomes -126.
                        res[row] = (sbyte)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (sbyte)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus short with a byte result. Null rows take ByteValue.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, byte[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                short nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int16Value : (short)0;
                byte nullResult = this.DataEngine.NullValue.ByteValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // Only the low 8 bits stay as unsigned. 256 + 1 = 257 becomes 1.
                        res[row] = (byte)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (byte)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus short with a char result. Null rows take CharValue.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, char[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                short nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int16Value : (short)0;
                char nullResult = this.DataEngine.NullValue.CharValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        res[row] = (char)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (char)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus short with a double result. Null rows take DoubleValue.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, double[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                short nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int16Value : (short)0;
                double nullResult = this.DataEngine.NullValue.DoubleValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // The int sum is exact, and every value from -65536 to 65534 converts to
                        // double without rounding.
                        res[row] = (double)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (double)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus short with a float result. Null rows take SingleValue.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, float[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                short nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int16Value : (short)0;
                float nullResult = this.DataEngine.NullValue.SingleValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // Sums stay far inside 2^24, so converting the int sum to float loses
                        // nothing. 32767 + 32767 gives 65534f.
                        res[row] = (float)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (float)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus short with a decimal result. Null rows take DecimalValue.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, decimal[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                short nullValue2 = isNull2 ? this.Funcs[1].NullValue.Int16Value : (short)0;
                decimal nullResult = this.DataEngine.NullValue.DecimalValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // The int sum converts to decimal exactly. -5 + 3 gives -2m.
                        res[row] = (decimal)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (decimal)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// From here col2 is an sbyte column, with its marker read as SByteValue. This overload
        /// stores a long result.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                // Both sides of the marker comparison are promoted to int. A column value matches
                // only when it equals the marker as a signed value.
                sbyte nullValue2 = isNull2 ? this.Funcs[1].NullValue.SByteValue : (sbyte)0;
                long nullResult = this.DataEngine.NullValue.Int64Value;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // short and sbyte add in int, giving a range of -32896 to 32894. That
                        // range widens to long exactly.
                        res[row] = (long)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (long)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus sbyte with an int result. Null rows take Int32Value.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                sbyte nullValue2 = isNull2 ? this.Funcs[1].NullValue.SByteValue : (sbyte)0;
                int nullResult = this.DataEngine.NullValue.Int32Value;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // The sum is already an int in -32896 to 32894, so the cast leaves it
                        // unchanged.
                        res[row] = (int)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (int)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus sbyte with a short result. Null rows take Int16Value.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                sbyte nullValue2 = isNull2 ? this.Funcs[1].NullValue.SByteValue : (sbyte)0;
                short nullResult = this.DataEngine.NullValue.Int16Value;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // The int sum is cut to 16 bits. 32767 + 1 = 32768 becomes -32768.
                        res[row] = (short)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (short)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus sbyte with an sbyte result. Null rows take SByteValue.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                sbyte nullValue2 = isNull2 ? this.Funcs[1].NullValue.SByteValue : (sbyte)0;
                sbyte nullResult = this.DataEngine.NullValue.SByteValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // Only the low 8 bits stay as signed. -100 + -100 = -200 becomes 56.
                        res[row] = (sbyte)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (sbyte)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus sbyte with a byte result. Null rows take ByteValue.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                sbyte nullValue2 = isNull2 ? this.Funcs[1].NullValue.SByteValue : (sbyte)0;
                byte nullResult = this.DataEngine.NullValue.ByteValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // Only the low 8 bits stay as unsigned. 250 + 10 = 260 becomes 4.
                        res[row] = (byte)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (byte)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus sbyte with a char result. Null rows take CharValue.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                sbyte nullValue2 = isNull2 ? this.Funcs[1].NullValue.SByteValue : (sbyte)0;
                char nullResult = this.DataEngine.NullValue.CharValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // The low 16 bits of the sum become the code unit. 65 + -1 = 64 gives '@'.
                        res[row] = (char)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (char)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus sbyte with a double result. Null rows take DoubleValue.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                sbyte nullValue2 = isNull2 ? this.Funcs[1].NullValue.SByteValue : (sbyte)0;
                double nullResult = this.DataEngine.NullValue.DoubleValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // The int sum is exact and converts to double without rounding. 100 + -28
                        // gives 72.0.
                        res[row] = (double)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (double)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus sbyte with a float result. Null rows take SingleValue.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                sbyte nullValue2 = isNull2 ? this.Funcs[1].NullValue.SByteValue : (sbyte)0;
                float nullResult = this.DataEngine.NullValue.SingleValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // Every possible sum lies well inside 2^24, so float holds it exactly.
                        // -32768 + -128 gives -32896f.
                        res[row] = (float)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (float)(col1[row] + col2[row]);
                }
            }
        }
        
        /// <summary>
        /// short plus sbyte with a decimal result. Null rows take DecimalValue.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_checkNull)
            {
                bool isNull1 = this.Funcs[0].AllowNull;
                bool isNull2 = this.Funcs[1].AllowNull;

                short nullValue1 = isNull1 ? this.Funcs[0].NullValue.Int16Value : (short)0;
                sbyte nullValue2 = isNull2 ? this.Funcs[1].NullValue.SByteValue : (sbyte)0;
                decimal nullResult = this.DataEngine.NullValue.DecimalValue;

                for (int row = 0; row < count && !_stop; row++)
                {
                    if (isNull1 && nullValue1 == col1[row] || isNull2 && nullValue2 == col2[row])
                    {
                         res[row] = nullResult;
                    }
                    else
                    {
                        // The int sum converts to decimal exactly. 10 + -3 gives 7m.
                        res[row] = (decimal)(col1[row] + col2[row]);
                    }
                }
            }
            else
            {
                // Without null tests, this loop also stops early when _stop is set, leaving later
                // rows of res untouched.
                for (int row = 0; row < count && !_stop; row++)
                {
                    res[row] = (decimal)(col1[row] + col2[row]);
                }
            }
        }
                
        #endregion internal methods
    }
}
