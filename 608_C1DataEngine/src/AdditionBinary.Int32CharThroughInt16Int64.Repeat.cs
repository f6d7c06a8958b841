/*
 * Adds two typed columns element by element into a result column, with one Op overload for each
 * combination of operand and result types here: int with char, double, float or decimal, and short
 * with long. Every overload walks indices 0 to count-1 and checks Interrupted before each element,
 * so a stop request ends the loop early. When the inherited _anyNulls flag is set, any element
 * whose operand equals that argument's NullValue sentinel gets the result column's NullValue
 * instead of a sum. Only arguments whose AllowNull is true are compared. Otherwise a second loop
 * adds with no comparisons. The sum is formed in the operands' promoted type, then converted
 * implicitly or by cast to the result element type, so narrow results lose fractions or range.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Relies on _anyNulls, _args, _res and Interrupted from BinaryOperation. Each override fills
    /// res in place and returns nothing, so res, col1 and col2 must each hold at least count
    /// elements or indexing throws IndexOutOfRangeException; a count of zero or less writes
    /// nothing.
    /// </summary>
    internal class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// Operator promotion turns the char into its UTF-16 code unit as an int, so the add is
        /// integer arithmetic and then widens to double: 65 plus 'A' (code 65) gives 130.0.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, double[] res, int count)
        {
            if (_anyNulls)
            {
                // AllowNull decides whether a side is compared at all; when it is false the &&
                // short-circuits, so the placeholder 0 or '\0' below is never compared and only
                // gives the local a value.
                bool check1     = _args[0].AllowNull;
                bool check2     = _args[1].AllowNull;
                int  value1     = check1 ? _args[0].NullValue.I : 0;
                char value2     = check2 ? _args[1].NullValue.C : '\0';
                // Read once before the loop, so each null row costs a single store of this
                // sentinel.
                double resValue = _res.NullValue.D;

                for (int i = 0; i < count; i++)
                {
                    // On break, the res entries from i onward keep whatever they held before the
                    // call.
                    if (Interrupted) { break; }

                    // Either side matching its sentinel is enough, so null propagates from both
                    // operands. The test is exact equality on the raw value, so a real value equal
                    // to the sentinel is treated as null too.
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // The int result converts implicitly to double, exactly for every int,
                        // since double holds all 32-bit integers.
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
            else
            {
                // With _anyNulls false no sentinel is read or compared, so every element in range
                // is summed.
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Same int sum as the double overload, but the implicit int-to-float conversion keeps 24
        /// bits of precision, so sums above 16777216 in magnitude may round: 16777216 plus a char
        /// of code 1 gives 16777217, stored as 16777216f.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, float[] res, int count)
        {
            if (_anyNulls)
            {
                bool check1     = _args[0].AllowNull;
                bool check2     = _args[1].AllowNull;
                int  value1     = check1 ? _args[0].NullValue.I : 0;
                // The char sentinel is compared by code unit, so only that exact character counts
                // as null.
                char value2     = check2 ? _args[1].NullValue.C : '\0';
                float resValue  = _res.NullValue.F;

                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// The add is done in int before widening, so its range is int's; the int result then
        /// converts to decimal with no loss, because decimal holds every int exactly.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, decimal[] res, int count)
        {
            if (_anyNulls)
            {
                bool    check1     = _args[0].AllowNull;
                bool    check2     = _args[1].AllowNull;
                int     value1     = check1 ? _args[0].NullValue.I : 0;
                char    value2     = check2 ? _args[1].NullValue.C : '\0';
                decimal resValue   = _res.NullValue.M;

                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// The int converts to double and the sum is a double; the cast to long truncates toward
        /// zero, so 3 + 2.7 gives 5 and 3 + (-4.5), which is -1.5, gives -1.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, long[] res, int count)
        {
            if (_anyNulls)
            {
                bool check1     = _args[0].AllowNull;
                bool check2     = _args[1].AllowNull;
                int  value1     = check1 ? _args[0].NullValue.I : 0;
                // The double sentinel is matched with exact ==, no tolerance; 0.0 and -0.0 compare
                // equal, so a zero sentinel also matches negative zero.
                double value2   = check2 ? _args[1].NullValue.D : 0d;
                // Written into res unchanged for null rows; it is not derived from the operands.
                long resValue   = _res.NullValue.L; 

                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (long)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The cast truncates toward zero: 10 + 0.99 gives 10, and -10 + 0.5, which is -9.5, gives
        /// -9.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, int[] res, int count)
        {
            if (_anyNulls)
            {
                bool check1     = _args[0].AllowNull;
                bool check2     = _args[1].AllowNull;
                int  value1     = check1 ? _args[0].NullValue.I : 0;
                double value2   = check2 ? _args[1].NullValue.D : 0d;
                int resValue    = _res.NullValue.I;

                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is cast straight to short, dropping the fraction: 300 + 0.6 gives 300.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, short[] res, int count)
        {
            if (_anyNulls)
            {
                bool check1     = _args[0].AllowNull;
                bool check2     = _args[1].AllowNull;
                int  value1     = check1 ? _args[0].NullValue.I : 0;
                double value2   = check2 ? _args[1].NullValue.D : 0d;
                short resValue  = _res.NullValue.S;

                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// 100 + (-3.5) is 96.5 in double, and the cast to sbyte gives 96.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_anyNulls)
            {
                bool check1      = _args[0].AllowNull;
                bool check2      = _args[1].AllowNull;
                int  value1      = check1 ? _args[0].NullValue.I : 0;
                double value2    = check2 ? _args[1].NullValue.D : 0d;
                sbyte  resValue  = _res.NullValue.SB;

                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// 200 + 0.9 gives 200.9 in double, cast to 200.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, byte[] res, int count)
        {
             if (_anyNulls)
            {
                bool check1    = _args[0].AllowNull;
                bool check2    = _args[1].AllowNull;
                int  value1    = check1 ? _args[0].NullValue.I : 0;
                double value2  = check2 ? _args[1].NullValue.D : 0d;
                byte resValue  = _res.NullValue.B;

                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum becomes a char code unit after truncation: 60 + 5.9 gives 65.9, cast to
        /// 65, which is 'A'.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, char[] res, int count)
        {
            if (_anyNulls)
            {
               bool check1     = _args[0].AllowNull;
               bool check2     = _args[1].AllowNull;
               int  value1     = check1 ? _args[0].NullValue.I : 0;
               double value2   = check2 ? _args[1].NullValue.D : 0d;
               char resValue   = _res.NullValue.C; 

                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The int widens to double exactly, so the only rounding is in the double add itself; the
        /// (double) cast matches the sum's type and changes nothing.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, double[] res, int count)
        {
             if (_anyNulls)
            {
               bool check1      = _args[0].AllowNull;
               bool check2      = _args[1].AllowNull;
               int  value1      = check1 ? _args[0].NullValue.I : 0;
               double value2    = check2 ? _args[1].NullValue.D : 0d;
               double resValue  = _res.NullValue.D; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }
      
        /// <summary>
        /// The sum is computed in double and then rounded to float: 1 + 0.1 gives the double 1.1,
        /// and the cast stores the nearest float to it.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, float[] res, int count)
        {
             if (_anyNulls)
            {
               bool check1      = _args[0].AllowNull;
               bool check2      = _args[1].AllowNull;
               int  value1      = check1 ? _args[0].NullValue.I : 0;
               double value2    = check2 ? _args[1].NullValue.D : 0d;
               float resValue   = _res.NullValue.F; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The sum is formed in double and only then converted to decimal, so double rounding
        /// carries over: 1 + 0.1 becomes the decimal nearest the double 1.1. Converting a double
        /// that is NaN, infinite or outside decimal's range throws OverflowException, which leaves
        /// earlier res entries already written.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, decimal[] res, int count)
        {
            {
                if (_anyNulls)
                {
                   bool check1       = _args[0].AllowNull;
                   bool check2       = _args[1].AllowNull;
                   int  value1       = check1 ? _args[0].NullValue.I : 0;
                   double value2     = check2 ? _args[1].NullValue.D : 0d;
                   decimal resValue  = _res.NullValue.M; 
        
                    for (int i = 0; i < count; i++)
                    {
                        if (Interrupted) { break; }
                        if ((check1 && value1 == col1[i]) ||
                            (check2 && value2 == col2[i]))
                        {
                            res[i] = resValue;
                        }
                        else
                        {
                            res[i] = (decimal)(col1[i] + col2[i]);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (Interrupted) { break; }
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// int + float is float arithmetic: the int converts to float first, so ints above 16777216
        /// in magnitude may lose low bits before the add. The cast to long then truncates toward
        /// zero, so 7 + 1.5f gives 8.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, long[] res, int count)
        {
             if (_anyNulls)
            {
               bool check1     = _args[0].AllowNull;
               bool check2     = _args[1].AllowNull;
               int  value1     = check1 ? _args[0].NullValue.I : 0;
               // The float sentinel is compared as a float with exact ==, so 0f and -0f both match
               // a zero sentinel.
               float value2    = check2 ? _args[1].NullValue.F : 0f;
               long resValue   = _res.NullValue.L; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (long)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// 7 + (-1.5f) gives 5.5f, truncated toward zero to 5.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, int[] res, int count)
        {
            if (_anyNulls)
            {
               bool check1      = _args[0].AllowNull;
               bool check2      = _args[1].AllowNull;
               int  value1      = check1 ? _args[0].NullValue.I : 0;
               float value2     = check2 ? _args[1].NullValue.F : 0f;
               int resValue     = _res.NullValue.I; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The float sum is cast to short, dropping the fraction: 1000 + 0.25f gives 1000.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, short[] res, int count)
        {
            if (_anyNulls)
            {
               bool check1       = _args[0].AllowNull;
               bool check2       = _args[1].AllowNull;
               int  value1       = check1 ? _args[0].NullValue.I : 0;
               float value2      = check2 ? _args[1].NullValue.F : 0f;
               short resValue    = _res.NullValue.S; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// -5 + 0.75f is -4.25f, truncated toward zero to -4.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_anyNulls)
            {
               bool check1       = _args[0].AllowNull;
               bool check2       = _args[1].AllowNull;
               int  value1       = check1 ? _args[0].NullValue.I : 0;
               float value2      = check2 ? _args[1].NullValue.F : 0f;
               sbyte resValue    = _res.NullValue.SB; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// 10 + 2.5f gives 12.5f, cast to 12.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, byte[] res, int count)
        {
             if (_anyNulls)
            {
               bool check1     = _args[0].AllowNull;
               bool check2     = _args[1].AllowNull;
               int  value1     = check1 ? _args[0].NullValue.I : 0;
               float value2    = check2 ? _args[1].NullValue.F : 0f;
               byte resValue   = _res.NullValue.B; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The float sum becomes a char code unit after truncation: 97 + 0.5f gives 97.5f, cast to
        /// 97, which is 'a'.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, char[] res, int count)
        {
            if (_anyNulls)
            {
               bool check1     = _args[0].AllowNull;
               bool check2     = _args[1].AllowNull;
               int  value1     = check1 ? _args[0].NullValue.I : 0;
               float value2    = check2 ? _args[1].NullValue.F : 0f;
               char resValue   = _res.NullValue.C; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The sum is a float, so it carries float precision even though res is double; widening to
        /// double is exact, so 1 + 0.1f stores the widened float 1.1f, not the double 1.1.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, double[] res, int count)
        {
            if (_anyNulls)
            {
               bool check1      = _args[0].AllowNull;
               bool check2      = _args[1].AllowNull;
               int  value1      = check1 ? _args[0].NullValue.I : 0;
               float value2     = check2 ? _args[1].NullValue.F : 0f;
               double resValue  = _res.NullValue.D; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // This branch converts implicitly while the other branch casts; both
                        // perform the same float-to-double widening.
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The (float) cast matches the type of int + float already, so the stored value is the
        /// float sum.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, float[] res, int count)
        {
             if (_anyNulls)
            {
               bool check1      = _args[0].AllowNull;
               bool check2      = _args[1].AllowNull;
               int  value1      = check1 ? _args[0].NullValue.I : 0;
               float value2     = check2 ? _args[1].NullValue.F : 0f;
               float resValue   = _res.NullValue.F; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The float sum converts to decimal; NaN, infinities or magnitudes beyond decimal's range
        /// throw OverflowException, ending the call partway.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, decimal[] res, int count)
        {
            {
                if (_anyNulls)
                {
                  bool check1      = _args[0].AllowNull;
                  bool check2      = _args[1].AllowNull;
                  int  value1      = check1 ? _args[0].NullValue.I : 0;
                  float value2     = check2 ? _args[1].NullValue.F : 0f;
                  decimal resValue = _res.NullValue.M; 
        
                    for (int i = 0; i < count; i++)
                    {
                        if (Interrupted) { break; }
                        if ((check1 && value1 == col1[i]) ||
                            (check2 && value2 == col2[i]))
                        {
                            res[i] = resValue;
                        }
                        else
                        {
                            res[i] = (decimal)(col1[i] + col2[i]);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (Interrupted) { break; }
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// col2 is cast to int before the add, which truncates its fraction toward zero and throws
        /// OverflowException for decimals outside int range, such as 3000000000m. The int sum then
        /// widens to long, so 5 + 2.9m gives 5 + 2 = 7.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, long[] res, int count)
        {
            if (_anyNulls)
            {
               bool check1     = _args[0].AllowNull;
               bool check2     = _args[1].AllowNull;
               int  value1     = check1 ? _args[0].NullValue.I : 0;
               // The decimal sentinel is compared by numeric value, so 1.0m and 1m both match a
               // sentinel of 1.
               decimal value2  = check2 ? _args[1].NullValue.M : 0m;
               long resValue   = _res.NullValue.L; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = col1[i] + (int)col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                     if (Interrupted) { break; }
                     res[i] = col1[i] + (int)col2[i];
                }
            }
        }

        /// <summary>
        /// The same truncation applies to negatives: -5 + (int)(-2.9m) is -5 + -2 = -7.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, int[] res, int count)
        {
             if (_anyNulls)
            {
               bool check1     = _args[0].AllowNull;
               bool check2     = _args[1].AllowNull;
               int  value1     = check1 ? _args[0].NullValue.I : 0;
               decimal value2  = check2 ? _args[1].NullValue.M : 0m;
               int resValue    = _res.NullValue.I; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = col1[i] + (int)col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = col1[i] + (int)col2[i];
                }
            }
        }

        /// <summary>
        /// (int)col2 truncates, then the int sum is cast to short; in an unchecked context values
        /// outside short range keep only their low 16 bits, so 65536 + 1m gives 65537, stored as 1.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, short[] res, int count)
        {
        if (_anyNulls)
            {
               bool check1      = _args[0].AllowNull;
               bool check2      = _args[1].AllowNull;
               int  value1      = check1 ? _args[0].NullValue.I : 0;
               decimal value2   = check2 ? _args[1].NullValue.M : 0m;
               short resValue   = _res.NullValue.S; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + (int)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (short)(col1[i] + (int)col2[i]);
                }
            }
        }

        /// <summary>
        /// 10 + 3.7m becomes 10 + 3 = 13 before the cast to sbyte.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, sbyte[] res, int count)
        {
             if (_anyNulls)
            {
               bool check1      = _args[0].AllowNull;
               bool check2      = _args[1].AllowNull;
               int  value1      = check1 ? _args[0].NullValue.I : 0;
               decimal value2   = check2 ? _args[1].NullValue.M : 0m;
               sbyte resValue   = _res.NullValue.SB; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + (int)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (sbyte)(col1[i] + (int)col2[i]);
                }
            }
        }

        /// <summary>
        /// In an unchecked context the cast to byte keeps the low 8 bits: 250 + 10m gives 260,
        /// stored as 4.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, byte[] res, int count)
        {
             if (_anyNulls)
            {
               bool check1     = _args[0].AllowNull;
               bool check2     = _args[1].AllowNull;
               int  value1     = check1 ? _args[0].NullValue.I : 0;
               decimal value2  = check2 ? _args[1].NullValue.M : 0m;
               byte resValue   = _res.NullValue.B; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + (int)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (byte)(col1[i] + (int)col2[i]);
                }
            }
        }

        /// <summary>
        /// 65 + 1.9m becomes 65 + 1 = 66, stored as 'B'.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, char[] res, int count)
        {
              if (_anyNulls)
            {
               bool check1       = _args[0].AllowNull;
               bool check2       = _args[1].AllowNull;
               int  value1       = check1 ? _args[0].NullValue.I : 0;
               decimal value2    = check2 ? _args[1].NullValue.M : 0m;
               char resValue     = _res.NullValue.C; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + (int)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (char)(col1[i] + (int)col2[i]);
                }
            }
        }

        /// <summary>
        /// The fraction of col2 is removed before the add, so each computed result is a whole
        /// number: 1 + 2.5m gives 3.0, unlike the decimal-result overload.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, double[] res, int count)
        {
            if (_anyNulls)
            {
               bool check1      = _args[0].AllowNull;
               bool check2      = _args[1].AllowNull;
               int  value1      = check1 ? _args[0].NullValue.I : 0;
               decimal value2   = check2 ? _args[1].NullValue.M : 0m;
               double resValue  = _res.NullValue.D; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = col1[i] + (int)col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = col1[i] + (int)col2[i];
                }
            }
        }

        /// <summary>
        /// The same truncated int sum converts implicitly to float, so sums beyond 16777216 in
        /// magnitude can round to a nearby float.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, float[] res, int count)
        {
             if (_anyNulls)
            {
               bool check1      = _args[0].AllowNull;
               bool check2      = _args[1].AllowNull;
               int  value1      = check1 ? _args[0].NullValue.I : 0;
               decimal value2   = check2 ? _args[1].NullValue.M : 0m;
               float resValue   = _res.NullValue.F; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = col1[i] + (int)col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = col1[i] + (int)col2[i];
                }
            }
        }

        /// <summary>
        /// The int operand widens to decimal and the add happens in decimal. For example, 1 + 2.5m
        /// gives 3.5m.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_anyNulls)
            {
               bool check1      = _args[0].AllowNull;
               bool check2      = _args[1].AllowNull;
               int  value1      = check1 ? _args[0].NullValue.I : 0;
               decimal value2   = check2 ? _args[1].NullValue.M : 0m;
               decimal resValue = _res.NullValue.M; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // Decimal addition throws OverflowException rather than wrapping when the
                        // sum passes decimal's range; with an int on the left this can happen only
                        // when col2 lies near decimal.MaxValue or decimal.MinValue.
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// The short widens to long, so the sum is long arithmetic and needs no cast: -3 + 10L
        /// gives 7.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, long[] res, int count)
        {
             if (_anyNulls)
            {
               bool check1     = _args[0].AllowNull;
               bool check2     = _args[1].AllowNull;
               // The short sentinel is compared against col1 after both sides are promoted to int,
               // which preserves their values.
               short value1    = check1 ? _args[0].NullValue.S : (short)0;
               long value2     = check2 ? _args[1].NullValue.L : 0L;
               long resValue   = _res.NullValue.L; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// The long sum is narrowed to int; in an unchecked context only the low 32 bits remain: 1
        /// + 4294967297L is 4294967298, stored as 2.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, int[] res, int count)
        {
            if (_anyNulls)
            {
               bool check1     = _args[0].AllowNull;
               bool check2     = _args[1].AllowNull;
               short value1    = check1 ? _args[0].NullValue.S : (short)0;
               long value2     = check2 ? _args[1].NullValue.L : 0L;
               int resValue    = _res.NullValue.I; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// In an unchecked context the long sum keeps its low 16 bits when cast to short: 1 +
        /// 65536L gives 65537, stored as 1.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, short[] res, int count)
        {
        if (_anyNulls)
            {
               bool check1      = _args[0].AllowNull;
               bool check2      = _args[1].AllowNull;
               short value1     = check1 ? _args[0].NullValue.S : (short)0;
               long value2      = check2 ? _args[1].NullValue.L : 0L;
               short resValue   = _res.NullValue.S; 
    
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    if ((check1 && value1 == col1[i]) ||
                        (check2 && value2 == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (Interrupted) { break; }
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }
    }
}
