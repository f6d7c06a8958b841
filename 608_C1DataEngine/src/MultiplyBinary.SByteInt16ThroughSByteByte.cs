#nullable enable


namespace C1.DataEngine
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class MultiplyBinary : BinaryOperation
    {
        #region Implementation
        /// <summary>
        /// Both the null-aware and the plain path apply the same conversion to each product. They
        /// differ only in whether marker rows are replaced.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, long[] col2, float[] res, int count)
        {
            // The per-column AllowNull flags are consulted only on this path. When _allowNull is
            // false, the else branch runs and no row is ever replaced by a marker.
            if (_allowNull)
            {
                // The flags and markers are read once, before the loop, so they stay fixed for the
                // whole call.
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                // The 0 fallback is never compared. The test below checks the AllowNull flag first
                // and short-circuits, so a 0 in a column that does not allow nulls is multiplied
                // like any other value.
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : (long)0;
                // The marker is read through the member that matches the res element type. Each
                // overload uses the one for its own result array, and changing the result type
                // means changing this member too.
                var resultNullValue = _resultColumn.NullValue.floatValue;

                // All three arrays are indexed from 0 to count - 1, so each must hold at least
                // count elements, or an IndexOutOfRangeException is thrown partway through. A
                // count of 0 or less writes nothing.
                for (int i = 0; i < count; i++)
                {
                    // Cancellation is checked before each row is written. After a break, res from
                    // index i up to count - 1 is not touched by this call and keeps whatever it
                    // held before.
                    if (_cancelled)
                        break;
                    
                    // && binds tighter than ||, so this reads as (col1 is a marker) or (col2 is a
                    // marker). Either side alone turns the whole row into the result marker,
                    // whatever the other operand holds. All marker comparisons run after promotion
                    // to int, so the sbyte, short and byte markers compare by numeric value.
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        // A marker row is not multiplied at all, so its inputs never reach the
                        // conversion below.
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // The long product is converted implicitly to float. Float's 24-bit
                        // significand holds every integer only up to 16,777,216, and larger values
                        // round to the nearest representable float: 1 * 16,777,217 is stored as
                        // 16,777,216.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                // Every row is multiplied here, including rows whose inputs hold a value that a
                // nullable column would use as its marker.
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = col1[i] * col2[i];
                }
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : (long)0;
                var resultNullValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Both operands are multiplied as long, and only the product is converted
                        // to decimal, so decimal's wider range does not help. For example, 100 *
                        // 100,000,000,000,000,000 wraps in long to -8,446,744,073,709,551,616
                        // before the conversion.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = col1[i] * col2[i];
                }
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : (int)0;
                var resultNullValue = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // The multiply runs in int, because sbyte promotes to int and col2 is int.
                        // Only the finished product is widened to long, so an out-of-range product
                        // has already wrapped: 100 * 30,000,000 stores -1,294,967,296, not
                        // 3,000,000,000.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = col1[i] * col2[i];
                }
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : (int)0;
                var resultNullValue = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // The product wraps at the int range: 100 * 30,000,000 gives
                        // -1,294,967,296.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = col1[i] * col2[i];
                }
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : (int)0;
                var resultNullValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // The cast keeps the low 16 bits of the int product: 100 * 1,000 = 100,000
                        // is stored as -31,072 (100,000 - 2 * 65,536). Int wraparound is also
                        // modulo a power of two, so the stored value is the low 16 bits of the
                        // exact product even when the int multiply itself overflowed. This holds
                        // in an unchecked context, which is the C# default. Under checked
                        // arithmetic the cast throws OverflowException instead.
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : (int)0;
                var resultNullValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // The low 8 bits are kept as a signed value: 16 * 10 = 160 is stored as
                        // -96.
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : (int)0;
                var resultNullValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // The low 8 bits are kept as an unsigned value, so negative products wrap
                        // into 0..255. -5 is stored as 251, and 300 as 44.
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : (int)0;
                var resultNullValue = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : (int)0;
                var resultNullValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Every int is exact in double, so the only loss is the int wraparound
                        // before the conversion. For example, 100 * 30,000,000 gives
                        // -1,294,967,296.0.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = col1[i] * col2[i];
                }
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : (int)0;
                var resultNullValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Two losses can stack here. The product first wraps at the int range,
                        // then rounds to float above 16,777,216. For example, 1 * 16,777,217 is
                        // stored as 16,777,216.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = col1[i] * col2[i];
                }
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : (int)0;
                var resultNullValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Decimal receives the int product after any wraparound, so 100 *
                        // 30,000,000 is stored as -1,294,967,296.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = col1[i] * col2[i];
                }
            }
        }
#endif

        /// <summary>
        /// An sbyte times a short is at most 128 * 32,768 = 4,194,304 in magnitude. So the int
        /// product in this group of overloads never wraps, and only results narrower than int can
        /// lose information.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                var resultNullValue = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        internal override void Op(sbyte[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                var resultNullValue = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        internal override void Op(sbyte[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                var resultNullValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Unlike the wider results, short can wrap for this pair. 100 * 1,000 =
                        // 100,000 is stored as -31,072.
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        internal override void Op(sbyte[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                var resultNullValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Keeps the low 8 bits as signed: 2 * 100 = 200 is stored as -56.
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        internal override void Op(sbyte[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                var resultNullValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Negative products wrap into 0..255: -2 * 3 = -6 is stored as 250.
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        internal override void Op(sbyte[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                var resultNullValue = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Negative products wrap to high code units: -6 is stored as 65,530.
                        // Non-negative products stay exact because they are below 65,536.
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }

        internal override void Op(sbyte[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                var resultNullValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        internal override void Op(sbyte[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                var resultNullValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // The product is at most 4,194,304 in magnitude, below 16,777,216, so the
                        // float result is exact.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        internal override void Op(sbyte[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                var resultNullValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// Two sbytes multiply to a value between -16,256 (-128 * 127) and 16,384 (-128 * -128).
        /// Every result type from short upward holds that range exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var resultNullValue = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        internal override void Op(sbyte[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var resultNullValue = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        internal override void Op(sbyte[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var resultNullValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // The cast never changes the value, because -16,256..16,384 lies inside
                        // the short range.
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        internal override void Op(sbyte[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var resultNullValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // The sbyte result wraps: 16 * 10 = 160 is stored as -96.
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        internal override void Op(sbyte[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var resultNullValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Values outside 0..255 wrap: 20 * 20 = 400 is stored as 144, and -1 as
                        // 255.
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        internal override void Op(sbyte[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var resultNullValue = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Negative products wrap to high code units, so -1 is stored as 65,535.
                        // Non-negative products up to 16,384 are stored unchanged.
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }

        internal override void Op(sbyte[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var resultNullValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        internal override void Op(sbyte[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var resultNullValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        internal override void Op(sbyte[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var resultNullValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// An sbyte times a byte lies between -32,640 (-128 * 255) and 32,385 (127 * 255), so int
        /// arithmetic never wraps for this pair.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                var resultNullValue = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        internal override void Op(sbyte[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                var resultNullValue = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        internal override void Op(sbyte[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                var resultNullValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // The cast never changes the value, because -32,640..32,385 fits in short.
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        internal override void Op(sbyte[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                var resultNullValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // The sbyte result wraps: 1 * 200 = 200 is stored as -56.
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        internal override void Op(sbyte[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                var resultNullValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Values outside 0..255 wrap: 2 * 200 = 400 is stored as 144, and -1 * 1
                        // as 255.
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        internal override void Op(sbyte[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull; var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0; var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                var resultNullValue = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Negative products wrap to high code units: -1 * 255 = -255 is stored as
                        // 65,281.
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        break;
                    
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }
        #endregion Implementation
    }
}
