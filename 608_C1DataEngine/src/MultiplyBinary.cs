/*
 * Multiplies two columns element by element, with the left operand always a long array and the
 * right operand and result in several integer, floating-point, decimal or char element types, one
 * Op overload per combination. Each overload walks the first count positions, stops early once
 * _calc reports cancellation, and, when _nullCheckingEnabled is set, writes the result column's
 * null sentinel wherever either input holds its own column's sentinel. The sentinels come from
 * _left[0], _left[1] and _right, which the first constructor hands to the base class together with
 * the result column name. Every product is formed in long arithmetic and only then converted to
 * the result element type, so overflow and truncation follow long rules first.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Every Op overload here has the same two-branch loop and differs only in element types and in
    /// which typed field of NullValue it reads, so any change to null or cancellation handling has
    /// to be repeated in each overload to keep them consistent.
    /// </summary>
    internal class MultiplyBinary : BinaryOperation
    {
        #region ** ctor

        /// <summary>
        /// Hands both operand columns and the result column name to BinaryOperation; the Op
        /// overloads later read AllowNull and NullValue from _left[0] for col1 and _left[1] for
        /// col2, and the result sentinel from _right.
        /// </summary>
        public MultiplyBinary(ColumnImpl column1, ColumnImpl column2, string resultColumn)
            : base(column1, column2, resultColumn)
        {
            // Both constructors set the same _name, so an instance built either way identifies
            // itself identically.
            _name = "MultiplyBinary";
        }

        /// <summary>
        /// Builds the operation without columns, leaving column setup to the base class's
        /// parameterless constructor; the null-checking branch of every Op reads _left and _right,
        /// so they must refer to columns before Op runs with null checking on.
        /// </summary>
        public MultiplyBinary()
        {
            _name = "MultiplyBinary";
        }

        #endregion

        #region implementation of expression operation

        /// <summary>
        /// Long times long into a long result; in the default unchecked context an overflowing
        /// product wraps, e.g. long.MaxValue * 2 gives -2. Positions at or beyond count, and every
        /// position after a cancellation, are left as they were in res.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, long[] res, int count)
        {
            // With null checking off, the else loop multiplies every position, so an input value
            // that happens to equal a sentinel is multiplied like any other number.
            if (_nullCheckingEnabled)
            {
                // AllowNull and the sentinels are read once before the loop rather than per
                // element; _left[0] describes col1 and _left[1] describes col2.
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                // When a column does not allow nulls its sentinel is set to 0 only as a
                // placeholder; the allowNull test in the loop short-circuits first, so a genuine 0
                // in that column is still multiplied.
                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                long nullvalue2 = (allowNull2) ? _left[1].NullValue.Int64Value : 0;
                // The result sentinel is read even when neither input allows nulls; it is only
                // written when an input matched its own sentinel.
                long nullvalueresult = _right.NullValue.Int64Value;

                for (var i = 0; i < count; i++)
                {
                    // Cancellation is polled before each element; after the break, res[i] and
                    // every later position keep whatever the array held before the call, so a
                    // cancelled result is only partly filled.
                    if (_calc.IsCancellationRequested)
                        break;

                    // A row counts as null if either operand equals its column's sentinel, e.g. if
                    // col1's sentinel were -1, col1[i] = -1 and col2[i] = 5 would write the result
                    // sentinel instead of -5. A real value equal to the sentinel cannot be told
                    // apart from null here.
                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        // continue skips the multiplication, so a null row never receives a
                        // computed value.
                        continue;
                    }

                    // Non-null rows get the plain product, e.g. 6 * 7 gives 42, exactly as the
                    // else loop would compute it.
                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                // Same product as the null-checking loop but without sentinel tests, so null rows
                // come out as products of the sentinel values.
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// Long times long into an int result; the (int) cast keeps the low 32 bits of the long
        /// product, e.g. 3000000000 * 1 becomes -1294967296.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, int[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                long nullvalue2 = (allowNull2) ? _left[1].NullValue.Int64Value : 0;
                // The result sentinel is read as Int32Value to match the int result array, while
                // both inputs are still compared as longs.
                int nullvalueresult = _right.NullValue.Int32Value;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    // The multiplication finishes in long first, so a product that overflows 64
                    // bits has already wrapped before truncation to 32 bits.
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (int)(col1[i] * col2[i]);
                }
            }            
        }

        /// <summary>
        /// Short result; the (short) cast keeps the low 16 bits, e.g. 200 * 200 = 40000 becomes
        /// -25536.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, short[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                long nullvalue2 = (allowNull2) ? _left[1].NullValue.Int64Value : 0;
                // Int16Value supplies the sentinel in the result's own width, so a null row stores
                // it without any cast.
                short nullvalueresult = _right.NullValue.Int16Value;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }
 
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Sbyte result; the cast keeps the low 8 bits as a signed value, e.g. 10 * 20 = 200
        /// becomes -56.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                long nullvalue2 = (allowNull2) ? _left[1].NullValue.Int64Value : 0;
                // The result sentinel is read as SByteValue, the typed field matching the sbyte
                // result array.
                sbyte nullvalueresult = _right.NullValue.SByteValue;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }            
        }

        /// <summary>
        /// Byte result; the cast keeps the low 8 bits as an unsigned value, e.g. 300 * 1 becomes 44
        /// and -1 * 1 becomes 255.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, byte[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                long nullvalue2 = (allowNull2) ? _left[1].NullValue.Int64Value : 0;
                // u8 is the field of NullValue read for byte results, mirroring the typed reads in
                // the other overloads.
                byte nullvalueresult = _right.NullValue.u8;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }            
        }

        internal override void Op(long[] col1, long[] col2, char[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                long nullvalue2 = (allowNull2) ? _left[1].NullValue.Int64Value : 0;
                // The char sentinel is read from the c field and stored unchanged in null rows.
                char nullvalueresult = _right.NullValue.c;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (char)(col1[i] * col2[i]);
                }
            }            
        }
        
        /// <summary>
        /// Double result; the product is a long before its implicit conversion to double, so
        /// overflow wraps at 64 bits first, e.g. 3037000500 * 3037000500 lies just above 2^63 and
        /// lands as a large negative number. Exact products above 2^53 may also round in the
        /// conversion.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, double[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                long nullvalue2 = (allowNull2) ? _left[1].NullValue.Int64Value : 0;
                // The double sentinel comes from the d field; the inputs are still compared
                // against long sentinels.
                double nullvalueresult = _right.NullValue.d;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    // The long product converts implicitly to double here, with no explicit cast
                    // needed.
                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// Float result; float holds 24 significant bits, so products above 2^24 = 16777216 may
        /// round, e.g. 16777217 * 1 is stored as 16777216. Overflow still wraps in long before the
        /// conversion.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, float[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                long nullvalue2 = (allowNull2) ? _left[1].NullValue.Int64Value : 0;
                // The float sentinel comes from the f field of the result column's NullValue.
                float nullvalueresult = _right.NullValue.f;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = col1[i] * col2[i];
                }
            }            
        }

        /// <summary>
        /// Decimal result; long converts to decimal exactly, but because the multiplication is done
        /// in long, an overflowing product wraps before conversion instead of using decimal's wider
        /// range.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, decimal[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                long nullvalue2 = (allowNull2) ? _left[1].NullValue.Int64Value : 0;
                // The decimal sentinel comes from the dc field and is written as is for null rows.
                decimal nullvalueresult = _right.NullValue.dc;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = col1[i] * col2[i];
                }
            }        
        }

        /// <summary>
        /// Long times int; col2's elements widen to long before multiplying, so col1[i] = 2 and
        /// col2[i] = int.MaxValue gives 4294967294 with no 32-bit overflow.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, long[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                // The int sentinel is compared with col2's int elements directly; 0 is only a
                // placeholder when col2 does not allow nulls.
                int nullvalue2 = (allowNull2) ? _left[1].NullValue.Int32Value : 0;
                long nullvalueresult = _right.NullValue.Int64Value;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// Although col2 and res are both int, the product is computed in long and then truncated,
        /// e.g. 65536 * 65536 = 4294967296 becomes 0.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, int[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                int nullvalue2 = (allowNull2) ? _left[1].NullValue.Int32Value : 0;
                // The result sentinel is an Int32Value and is unrelated to col2's own int
                // sentinel; the two may differ.
                int nullvalueresult = _right.NullValue.Int32Value;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (int)(col1[i] * col2[i]);
                }
            }            
        }

        /// <summary>
        /// Short result from long and int; e.g. 181 * 181 = 32761 fits unchanged, while 256 * 256 =
        /// 65536 truncates to 0.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, short[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                int nullvalue2 = (allowNull2) ? _left[1].NullValue.Int32Value : 0;
                short nullvalueresult = _right.NullValue.Int16Value;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (short)(col1[i] * col2[i]);
                }
            }            
        }

        /// <summary>
        /// Sbyte result from long and int; e.g. 16 * 8 = 128 is one past sbyte's range and becomes
        /// -128.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0 ;
                int nullvalue2 = (allowNull2) ? _left[1].NullValue.Int32Value : 0;
                sbyte nullvalueresult = _right.NullValue.SByteValue;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                // Without null checks every position up to count, or up to cancellation, gets the
                // truncated product.
                for ( var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (sbyte)(col1[i] * col2[i]);                
                }
            }            
        }

        /// <summary>
        /// Byte result from long and int; e.g. 15 * 17 = 255 stays 255, while 16 * 16 = 256 becomes
        /// 0.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, byte[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0 ;
                int nullvalue2 = (allowNull2) ? _left[1].NullValue.Int32Value : 0;
                byte nullvalueresult = _right.NullValue.u8;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }            
        }

        /// <summary>
        /// Char result from long and int; e.g. 256 * 256 = 65536 wraps to '\0' because only the low
        /// 16 bits survive.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, char[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                int nullvalue2 = (allowNull2) ? _left[1].NullValue.Int32Value : 0;
                char nullvalueresult = _right.NullValue.c;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (char)(col1[i] * col2[i]);
                }
            }            
        }

        /// <summary>
        /// Double result from long and int; the int operand widens to long, the long product then
        /// converts to double, with the same 2^53 rounding limit.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, double[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                int nullvalue2 = (allowNull2) ? _left[1].NullValue.Int32Value : 0;
                double nullvalueresult = _right.NullValue.d;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = col1[i] * col2[i];
                }
            }        
        }

        /// <summary>
        /// Float result from long and int; the long product is rounded to float's 24-bit precision
        /// on assignment.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, float[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                int nullvalue2 = (allowNull2) ? _left[1].NullValue.Int32Value : 0;
                float nullvalueresult = _right.NullValue.f;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = col1[i] * col2[i];
                }
            }           
        }

        /// <summary>
        /// Decimal result from long and int; the explicit (decimal) cast does the same exact
        /// conversion as the implicit one in the long-by-long overload, and overflow still wraps in
        /// long beforehand.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, decimal[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                int nullvalue2 = (allowNull2) ? _left[1].NullValue.Int32Value : 0;
                decimal nullvalueresult = _right.NullValue.dc;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }            
        }

        /// <summary>
        /// Long times short; short elements widen to long, e.g. col1[i] = 100000 and col2[i] = -2
        /// gives -200000.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, long[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                // The short sentinel is compared with col2's short elements; (short)0 is only a
                // placeholder for a column without nulls.
                short nullvalue2 = (allowNull2) ? _left[1].NullValue.Int16Value : (short)0;
                long nullvalueresult = _right.NullValue.Int64Value;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = col1[i] * col2[i];
                }
            }            
        }

        /// <summary>
        /// Int result from long and short; the product is truncated to its low 32 bits, e.g.
        /// 3000000 * 1000 = 3000000000 becomes -1294967296.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, int[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                short nullvalue2 = (allowNull2) ? _left[1].NullValue.Int16Value : (short)0;
                int nullvalueresult = _right.NullValue.Int32Value;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                // Plain loop: each position up to count gets the truncated product unless
                // cancellation stops it first.
                for ( var i = 0; i < count; i++ )
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (int)(col1[i] * col2[i]);                    
                }
            }           
        }

        /// <summary>
        /// Short result from long and short; e.g. 1000 * 100 = 100000 becomes -31072 after keeping
        /// the low 16 bits.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, short[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                short nullvalue2 = (allowNull2) ? _left[1].NullValue.Int16Value : (short)0;
                short nullvalueresult = _right.NullValue.Int16Value;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Sbyte result from long and short; e.g. 64 * 3 = 192 becomes -64.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                short nullvalue2 = (allowNull2) ? _left[1].NullValue.Int16Value : (short)0;
                sbyte nullvalueresult = _right.NullValue.SByteValue;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }            
        }

        /// <summary>
        /// Byte result from long and short; negative products wrap too, e.g. -2 * 3 = -6 becomes
        /// 250.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, byte[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                short nullvalue2 = (allowNull2) ? _left[1].NullValue.Int16Value : (short)0;
                byte nullvalueresult = _right.NullValue.u8;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }            
        }

        internal override void Op(long[] col1, short[] col2, char[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                short nullvalue2 = (allowNull2) ? _left[1].NullValue.Int16Value : (short)0;
                char nullvalueresult = _right.NullValue.c;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (char)(col1[i] * col2[i]);
                }
            }            
        }

        /// <summary>
        /// Double result from long and short; the short operand widens to long and the long product
        /// converts to double.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, double[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                short nullvalue2 = (allowNull2) ? _left[1].NullValue.Int16Value : (short)0;
                double nullvalueresult = _right.NullValue.d;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = col1[i] * col2[i];
                }
            }            
        }

        /// <summary>
        /// Float result from long and short; values are exact up to 16777216 in magnitude and may
        /// round above it.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, float[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                short nullvalue2 = (allowNull2) ? _left[1].NullValue.Int16Value : (short)0;
                float nullvalueresult = _right.NullValue.f;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = col1[i] * col2[i];
                }
            }            
        }

        /// <summary>
        /// Decimal result from long and short; the long product converts exactly, after any 64-bit
        /// wrap has already happened.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, decimal[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                short nullvalue2 = (allowNull2) ? _left[1].NullValue.Int16Value : (short)0;
                decimal nullvalueresult = _right.NullValue.dc;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }            
        }

        /// <summary>
        /// Long times sbyte; sbyte elements range from -128 to 127 and widen to long, e.g. 1000 *
        /// -128 gives -128000.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                // The sbyte sentinel is compared with col2's sbyte elements; (sbyte)0 is only a
                // placeholder for a column without nulls.
                sbyte nullvalue2 = (allowNull2) ? _left[1].NullValue.SByteValue : (sbyte)0;
                long nullvalueresult = _right.NullValue.Int64Value;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = col1[i] * col2[i];
                }
            }            
        }

        /// <summary>
        /// Int result from long and sbyte; the long product keeps only its low 32 bits, e.g.
        /// 20000000 * 127 = 2540000000 becomes -1754967296.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                sbyte nullvalue2 = (allowNull2) ? _left[1].NullValue.SByteValue : (sbyte)0;
                int nullvalueresult = _right.NullValue.Int32Value;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (int)(col1[i] * col2[i]);
                }
            }            
        }

        /// <summary>
        /// Short result from long and sbyte; e.g. 300 * 127 = 38100 becomes -27436.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                sbyte nullvalue2 = (allowNull2) ? _left[1].NullValue.SByteValue : (sbyte)0;
                short nullvalueresult = _right.NullValue.Int16Value;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (short)(col1[i] * col2[i]);
                }
            }            
        }

        
        /// <summary>
        /// Sbyte result from long and sbyte; e.g. 3 * -50 = -150 becomes 106.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                sbyte nullvalue2 = (allowNull2) ? _left[1].NullValue.SByteValue : (sbyte)0;
                // Both col2's sentinel and the result sentinel are SByteValue but are read from
                // different columns, so they may differ.
                sbyte nullvalueresult = _right.NullValue.SByteValue;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }            
        }

        /// <summary>
        /// Byte result from long and sbyte; e.g. 2 * -1 = -2 becomes 254.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                sbyte nullvalue2 = (allowNull2) ? _left[1].NullValue.SByteValue : (sbyte)0;
                byte nullvalueresult = _right.NullValue.u8;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }            
        }

        internal override void Op(long[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_nullCheckingEnabled)
            {
                bool allowNull1 = _left[0].AllowNull;
                bool allowNull2 = _left[1].AllowNull;

                long nullvalue1 = (allowNull1) ? _left[0].NullValue.Int64Value : 0;
                sbyte nullvalue2 = (allowNull2) ? _left[1].NullValue.SByteValue : (sbyte)0;
                char nullvalueresult = _right.NullValue.c;

                for (var i = 0; i < count; i++)
                {
                    if (_calc.IsCancellationRequested)
                        break;

                    // As in the other overloads, a match on either input's sentinel writes the
                    // char sentinel and skips the product.
                    if ((allowNull1 && nullvalue1 == col1[i]) || (allowNull2 && nullvalue2 == col2[i]))
                    {
                        res[i] = nullvalueresult;
                        continue;
                    }

                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    // The plain loop polls cancellation per element here too, so a cancelled run
                    // leaves the remaining chars in res untouched.
                    if (_calc.IsCancellationRequested)
                        break;

                    res[i] = (char)(col1[i] * col2[i]);
                }
            }            
        }

        #endregion
    }
}
