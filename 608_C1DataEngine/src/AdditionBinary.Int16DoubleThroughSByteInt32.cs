namespace C1.DataEngine
{
    using System.Reflection;

    /// <summary>
    /// Element-wise addition overloads, one for each input pair and result type. Each call writes
    /// rows 0 to count-1 of res and leaves later entries untouched. count must not exceed the
    /// length of any of the three arrays, or indexing throws IndexOutOfRangeException.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class AdditionBinary : BinaryOperation
    { 
        /// <summary>
        /// The short widens to double and the double sum is cast back. The fraction is dropped
        /// toward zero, so 3 + 1.9 gives 4 and 3 + -4.9 gives -1. In an unchecked context, a sum
        /// outside short range, NaN or infinity gives an unspecified value.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, short[] res, int count)
        {
            // When _allowNull is false the plain loop below runs, and marker values are added like
            // any other number.
            if (_allowNull)
            {
                // The flags and markers are read once before the loop, so a change to the columns
                // during the loop is not seen.
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                // A column without nulls gets a marker of 0. It is never compared, because ac1
                // guards the test, so a real 0 in that column is not taken for null.
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                // A NaN marker never matches any row, because NaN == NaN is false.
                double null2 = ac2 ? _columns[1].NullValue.doubleValue : 0;
                // The null written out is the result column's own marker, already in res's type,
                // not a conversion of an input marker.
                short resultNull = _resultColumn.NullValue.shortValue;

                // _cancelled is checked before every row. After a cancel, rows from that index up
                // to count keep whatever res held before.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // One null input makes the row null. Because of short-circuiting, col2[i] is
                    // not examined once col1[i] has matched.
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (short)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                // This path has the same arithmetic without the marker tests.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (short)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// Same truncation toward zero as the short overload: 3 + 1.9 gives 4. In an unchecked
        /// context, a sum outside -128..127 gives an unspecified value.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                double null2 = ac2 ? _columns[1].NullValue.doubleValue : 0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (sbyte)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (sbyte)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// The fraction is dropped toward zero, so -0.5 gives 0. A sum of -1.5 truncates to -1,
        /// which is outside 0..255 and unspecified in an unchecked context.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                double null2 = ac2 ? _columns[1].NullValue.doubleValue : 0;
                byte resultNull = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (byte)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (byte)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// The truncated sum becomes the UTF-16 code unit with that number: 60 + 5.0 gives 'A'.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                double null2 = ac2 ? _columns[1].NullValue.doubleValue : 0;
                char resultNull = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (char)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (char)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// The short converts to double exactly, so the result is the ordinary double sum, and the
        /// cast changes nothing.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                double null2 = ac2 ? _columns[1].NullValue.doubleValue : 0;
                double resultNull = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (double)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (double)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// The sum is done in double and rounded once to float. A magnitude beyond float range
        /// becomes infinity.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                double null2 = ac2 ? _columns[1].NullValue.doubleValue : 0;
                float resultNull = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (float)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (float)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// The explicit double-to-decimal conversion throws OverflowException for NaN, infinity or
        /// a value beyond decimal range. Rows already written stay written.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                double null2 = ac2 ? _columns[1].NullValue.doubleValue : 0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (decimal)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (decimal)(col1[i]  +  col2[i] );
            }
        }



        /// <summary>
        /// The short widens to float and the sum is done in float, with 24 bits of precision. 1 +
        /// 16777216f gives 16777216, not 16777217. The fraction is then dropped toward zero: 5 +
        /// 2.7f gives 7.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                // A float marker is compared after the short row value widens exactly to float. A
                // NaN marker never matches.
                float null2 = ac2 ? _columns[1].NullValue.floatValue : 0;
                long resultNull = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (long)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (long)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// Float sum truncated toward zero. In an unchecked context, a sum outside int range or NaN
        /// gives an unspecified value.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                float null2 = ac2 ? _columns[1].NullValue.floatValue : 0;
                int resultNull = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (int)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (int)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// Float sum truncated toward zero: -3 + 0.5f is -2.5 and gives -2. Outside short range the
        /// value is unspecified.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                float null2 = ac2 ? _columns[1].NullValue.floatValue : 0;
                short resultNull = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (short)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (short)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// Float sum truncated toward zero. Outside -128..127 the value is unspecified in an
        /// unchecked context.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                float null2 = ac2 ? _columns[1].NullValue.floatValue : 0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (sbyte)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (sbyte)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// Float sum truncated toward zero, so results between -1 and 1 give 0. Below that, or
        /// above 255, the value is unspecified.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                float null2 = ac2 ? _columns[1].NullValue.floatValue : 0;
                byte resultNull = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (byte)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (byte)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// The truncated float sum becomes the code unit with that number: 64 + 1.5f gives 'A'.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                float null2 = ac2 ? _columns[1].NullValue.floatValue : 0;
                char resultNull = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (char)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (char)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// The sum is computed in float and only then widened. 1 + 0.1f is stored as about
        /// 1.1000000238, not 1.1.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                float null2 = ac2 ? _columns[1].NullValue.floatValue : 0;
                double resultNull = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] =  col1[i]  +  col2[i];
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  col1[i]  +  col2[i] ;
            }
        }


        /// <summary>
        /// The short widens exactly to float, so this is the plain float sum.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                float null2 = ac2 ? _columns[1].NullValue.floatValue : 0;
                float resultNull = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (float)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (float)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// The float-to-decimal conversion throws OverflowException for NaN, infinity or a value
        /// beyond decimal range.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                float null2 = ac2 ? _columns[1].NullValue.floatValue : 0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (decimal)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (decimal)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// The sum is taken in decimal and then truncated toward zero, so 10 + 2.9m gives 12. A sum
        /// outside the long range throws OverflowException whether or not the context is checked.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                // A column without nulls gets decimal.Zero as its marker. It is never compared,
                // because ac2 guards the test.
                decimal null2 = ac2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                long resultNull = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Decimal equality compares value, not scale, so a marker of 1m also matches a
                    // row holding 1.0m.
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] =  (long)(col1[i] + col2[i]);
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (long)(col1[i] + col2[i]);
            }
        }


        /// <summary>
        /// The sum is taken in decimal and then truncated toward zero; a sum outside the int range
        /// throws OverflowException.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                decimal null2 = ac2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                int resultNull = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] =  (int)(col1[i] + col2[i]);
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (int)(col1[i] + col2[i]);
            }
        }


        /// <summary>
        /// The int sum of two shorts can leave short range. In an unchecked context 30000 + 30000m
        /// gives 60000, which wraps to -5536.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                decimal null2 = ac2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                short resultNull = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (short)(col1[i]  +  (short)col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (short)(col1[i]  +   (short)col2[i] );
            }
        }


        /// <summary>
        /// The int sum keeps its low 8 bits in an unchecked context: 100 + 100m gives 200, stored
        /// as -56.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                decimal null2 = ac2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (sbyte)(col1[i]  +  (short)col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (sbyte)(col1[i]  +   (short)col2[i] );
            }
        }


        /// <summary>
        /// The int sum keeps its low 8 bits in an unchecked context: -1 + 0m is stored as 255.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                decimal null2 = ac2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                byte resultNull = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (byte)(col1[i]  +  (short)col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (byte)(col1[i]  +   (short)col2[i] );
            }
        }


        internal override void Op(short[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                decimal null2 = ac2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                char resultNull = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (char)(col1[i]  +  (short)col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (char)(col1[i]  +   (short)col2[i] );
            }
        }


        /// <summary>
        /// The sum is taken in decimal, so the fraction of col2 is kept, and then converted to
        /// double.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                decimal null2 = ac2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                double resultNull = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] =  (double)(col1[i] + col2[i]);
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (double)(col1[i] + col2[i]);
            }
        }


        /// <summary>
        /// The sum is taken in decimal, so the fraction of col2 is kept, and then rounded to float.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                decimal null2 = ac2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                float resultNull = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] =  (float)(col1[i] + col2[i]);
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (float)(col1[i] + col2[i]);
            }
        }


        /// <summary>
        /// The sum is taken in decimal, so the fraction of col2 is kept: 1 + 0.5m gives 1.5.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                short null1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                decimal null2 = ac2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                decimal resultNull = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (decimal)(col1[i] + col2[i]);
            }
        }



        /// <summary>
        /// The sbyte widens to long. In an unchecked context long.MaxValue + 1 wraps to
        /// long.MinValue.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                sbyte null1 = ac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long null2 = ac2 ? _columns[1].NullValue.longValue : (long)0;
                long resultNull = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = col1[i]  +  col2[i] ;
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  col1[i]  +  col2[i] ;
            }
        }


        /// <summary>
        /// The long sum keeps its low 32 bits in an unchecked context: 0 + 2147483648 gives
        /// -2147483648.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                sbyte null1 = ac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long null2 = ac2 ? _columns[1].NullValue.longValue : (long)0;
                int resultNull = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (int)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (int)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// The long sum keeps its low 16 bits: 0 + 40000 gives -25536.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                sbyte null1 = ac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long null2 = ac2 ? _columns[1].NullValue.longValue : (long)0;
                short resultNull = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (short)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (short)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// The long sum keeps its low 8 bits: 3 + 127 gives 130, stored as -126.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                sbyte null1 = ac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long null2 = ac2 ? _columns[1].NullValue.longValue : (long)0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (sbyte)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (sbyte)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// The long sum keeps its low 8 bits: 0 + 256 gives 0, and -1 + 0 gives 255.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                sbyte null1 = ac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long null2 = ac2 ? _columns[1].NullValue.longValue : (long)0;
                byte resultNull = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (byte)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (byte)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// The low 16 bits of the long sum form the code unit: 0 + 65601 gives 'A'.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                sbyte null1 = ac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long null2 = ac2 ? _columns[1].NullValue.longValue : (long)0;
                char resultNull = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (char)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (char)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// A long sum converts to double exactly only up to 2^53 in magnitude. 1 + 9007199254740992
        /// is stored as 9007199254740992.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                sbyte null1 = ac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long null2 = ac2 ? _columns[1].NullValue.longValue : (long)0;
                double resultNull = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] =  col1[i]  +  col2[i] ;
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  col1[i]  +  col2[i] ;
            }
        }


        /// <summary>
        /// A long sum converts to float exactly only up to 2^24 in magnitude. 1 + 16777216 is
        /// stored as 16777216.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                sbyte null1 = ac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long null2 = ac2 ? _columns[1].NullValue.longValue : (long)0;
                float resultNull = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] =  col1[i]  +  col2[i] ;
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  col1[i]  +  col2[i] ;
            }
        }


        /// <summary>
        /// Every long fits decimal exactly, so only a wrap of the long sum itself can change the
        /// value.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                sbyte null1 = ac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long null2 = ac2 ? _columns[1].NullValue.longValue : (long)0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (decimal)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (decimal)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// Both operands are int, so the sum is done in int and wraps before it is widened. 1 +
        /// int.MaxValue gives -2147483648, not 2147483648.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                sbyte null1 = ac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int null2 = ac2 ? _columns[1].NullValue.intValue : (int)0;
                long resultNull = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = col1[i]  +  col2[i] ;
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  col1[i]  +  col2[i] ;
            }
        }


        /// <summary>
        /// The sum is done in int and wraps in an unchecked context: 1 + 2147483647 gives
        /// -2147483648.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                sbyte null1 = ac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int null2 = ac2 ? _columns[1].NullValue.intValue : (int)0;
                int resultNull = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] =  col1[i]  +  col2[i] ;
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  col1[i]  +  col2[i] ;
            }
        }


        /// <summary>
        /// The int sum keeps its low 16 bits: 0 + 40000 gives -25536.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                sbyte null1 = ac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int null2 = ac2 ? _columns[1].NullValue.intValue : (int)0;
                short resultNull = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (short)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (short)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// The int sum keeps its low 8 bits: 127 + 3 gives -126.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                sbyte null1 = ac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int null2 = ac2 ? _columns[1].NullValue.intValue : (int)0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (sbyte)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (sbyte)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// The int sum keeps its low 8 bits: -1 + 0 gives 255, and 0 + 256 gives 0.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                sbyte null1 = ac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int null2 = ac2 ? _columns[1].NullValue.intValue : (int)0;
                byte resultNull = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (byte)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (byte)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// The low 16 bits of the int sum form the code unit: 5 + 60 gives 'A'.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                sbyte null1 = ac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int null2 = ac2 ? _columns[1].NullValue.intValue : (int)0;
                char resultNull = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (char)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (char)(col1[i]  +  col2[i] );
            }
        }


        /// <summary>
        /// The int sum wraps first if it overflows. Every int converts to double exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                sbyte null1 = ac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int null2 = ac2 ? _columns[1].NullValue.intValue : (int)0;
                double resultNull = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] =  col1[i]  +  col2[i] ;
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  col1[i]  +  col2[i] ;
            }
        }


        /// <summary>
        /// An int sum above 2^24 in magnitude rounds to the nearest float: 1 + 16777216 gives
        /// 16777216.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                sbyte null1 = ac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int null2 = ac2 ? _columns[1].NullValue.intValue : (int)0;
                float resultNull = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] =  col1[i]  +  col2[i] ;
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  col1[i]  +  col2[i] ;
            }
        }


        /// <summary>
        /// The int sum wraps first if it overflows, then converts to decimal exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool ac1 = _columns[0].AllowNull;
                bool ac2 = _columns[1].AllowNull;
                sbyte null1 = ac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int null2 = ac2 ? _columns[1].NullValue.intValue : (int)0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((ac1 && null1 == col1[i]) || (ac2 && null2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (decimal)(col1[i]  +  col2[i] );
                }
            }
            else
            {  
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] =  (decimal)(col1[i]  +  col2[i] );
            }
        }

        }
    }
