using System.Reflection;
namespace C1.DataEngine
{
    /// <summary>
    /// Divides the first column by the second, row by row. Each Op overload handles one combination
    /// of input element types and result element type. C# promotion of the two inputs decides how
    /// the quotient is computed. The cast to the result type is applied afterwards, so the result
    /// type never changes the quotient itself, only how it is stored.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class DivBinary : BinaryOperation
    {
        #region Op when check NullValue
        /// <summary>
        /// Divides a byte column by an sbyte column into an sbyte column. Both inputs promote to
        /// int, so the quotient truncates toward zero. In an unchecked context it is then wrapped
        /// into sbyte range: 200 / -3 = -66 is kept, but 200 / 1 = 200 is stored as -56.
        /// </summary>
        internal unsafe override void Op(byte[] col1, sbyte[] col2, sbyte[] res, int count)
        {

            // When _allowNull is off, marker values are divided like any other value and no row
            // receives the result column's marker.
            if (_allowNull)
            {
                // Each column's flag and marker are read once, before the loop. A column that does
                // not allow nulls gets a placeholder of 0. That placeholder is never compared,
                // because the flag short-circuits the test, so a real 0 in that column is still
                // divided.
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                sbyte nullCol2 = (allowNull2 ? this._columns[1].NullValue.sbyteValue : ((sbyte)0));
                // The result marker is read through the accessor matching the element type of res,
                // so it can be stored without conversion.
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                int i = 0;
                while (i < count)
                {
                    // Cancellation is checked once per row, before that row is written. On cancel,
                    // rows from i onward keep whatever res already held.
                    if (_cancelled) return;
                    // Element access goes through raw pointers with no bounds checks, so count
                    // must not exceed the length of col1, col2 or res. All three arrays are pinned
                    // again on every row.
                    fixed (sbyte* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (sbyte* lcol2 = col2)
                        {
                            // The null test runs before the division. A row whose divisor is the
                            // second column's null marker, even when that marker is 0, therefore
                            // gets the result marker instead of throwing.
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                // Skips the division and jumps to the increment, so each row is
                                // visited exactly once whether or not it is null.
                                goto LLL;
                            }
                            // This is integer division. A 0 in col2 on a non-null row throws
                            // DivideByZeroException and leaves rows before i already written.
                            lres[i] = ((sbyte)(((byte)lcol1[i]) / ((sbyte)lcol2[i])));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    // Ends the method just as the return does in the null-aware branch. Rows from
                    // i onward are left untouched.
                    if (_cancelled) break;
                    fixed (sbyte* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (sbyte* lcol2 = col2)
                        {
                            // Nothing is tested for null here, so a 0 divisor in any row throws
                            // DivideByZeroException.
                            lres[i] = ((sbyte)(((byte)lcol1[i]) / ((sbyte)lcol2[i])));
                        }

                }

            }

            }

        /// <summary>
        /// Divides a byte column by an sbyte column into a byte column. The int quotient is wrapped
        /// into byte range in an unchecked context, so 200 / -3 = -66 is stored as 190.
        /// </summary>
        internal unsafe override void Op(byte[] col1, sbyte[] col2, byte[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                sbyte nullCol2 = (allowNull2 ? this._columns[1].NullValue.sbyteValue : ((sbyte)0));
                byte nullResult = _resultColumn.NullValue.byteValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (byte* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (sbyte* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            // A negative divisor gives a negative int quotient, which wraps: -66
                            // becomes 190, -1 becomes 255.
                            lres[i] = ((byte)(((byte)lcol1[i]) / ((sbyte)lcol2[i])));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (byte* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (sbyte* lcol2 = col2)
                        {
                            lres[i] = ((byte)(((byte)lcol1[i]) / ((sbyte)lcol2[i])));
                        }

                }

            }

            }

        /// <summary>
        /// Divides a byte column by an sbyte column into a char column. The int quotient becomes
        /// the char with that code, and negative quotients wrap: 200 / -3 = -66 is stored as the
        /// char with code 65470.
        /// </summary>
        internal unsafe override void Op(byte[] col1, sbyte[] col2, char[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                sbyte nullCol2 = (allowNull2 ? this._columns[1].NullValue.sbyteValue : ((sbyte)0));
                char nullResult = _resultColumn.NullValue.charValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (char* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (sbyte* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = (char)(((byte)lcol1[i]) / ((sbyte)lcol2[i]));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (char* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (sbyte* lcol2 = col2)
                        {
                            lres[i] = (char)(((byte)lcol1[i]) / ((sbyte)lcol2[i]));
                        }


                }

            }

            }

        /// <summary>
        /// Divides a byte column by an sbyte column into a double column. The division is still
        /// done in int before the result widens, so 7 / 2 stores 3.0, not 3.5. A 0 divisor throws
        /// rather than giving infinity.
        /// </summary>
        internal unsafe override void Op(byte[] col1, sbyte[] col2, double[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                sbyte nullCol2 = (allowNull2 ? this._columns[1].NullValue.sbyteValue : ((sbyte)0));
                double nullResult = _resultColumn.NullValue.doubleValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (double* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (sbyte* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            // The integer quotient converts to double exactly, since it lies in
                            // -255..255.
                            lres[i] = ((byte)lcol1[i]) / ((sbyte)lcol2[i]);
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (double* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (sbyte* lcol2 = col2)
                        {
                            lres[i] = ((byte)lcol1[i]) / ((sbyte)lcol2[i]);
                        }

                }

            }

            }

        /// <summary>
        /// Divides a byte column by an sbyte column into a float column. The quotient is an int, so
        /// 7 / 2 stores 3f and 7 / -2 stores -3f.
        /// </summary>
        internal unsafe override void Op(byte[] col1, sbyte[] col2, float[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                sbyte nullCol2 = (allowNull2 ? this._columns[1].NullValue.sbyteValue : ((sbyte)0));
                float nullResult = _resultColumn.NullValue.floatValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (float* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (sbyte* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((byte)lcol1[i]) / ((sbyte)lcol2[i]);
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (float* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (sbyte* lcol2 = col2)
                        {
                            lres[i] = ((byte)lcol1[i]) / ((sbyte)lcol2[i]);
                        }

                }

            }

            }

        /// <summary>
        /// Divides a byte column by an sbyte column into a decimal column. The fraction is already
        /// lost in the int division, so 7 / 2 stores 3m, not 3.5m.
        /// </summary>
        internal unsafe override void Op(byte[] col1, sbyte[] col2, decimal[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                sbyte nullCol2 = (allowNull2 ? this._columns[1].NullValue.sbyteValue : ((sbyte)0));
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (decimal* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (sbyte* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((decimal)(((byte)lcol1[i]) / ((sbyte)lcol2[i])));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (decimal* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (sbyte* lcol2 = col2)
                        {
                            lres[i] = ((decimal)(((byte)lcol1[i]) / ((sbyte)lcol2[i])));
                        }

                }

            }

            }

        /// <summary>
        /// Divides two byte columns into a long column. Both inputs promote to int, so the quotient
        /// always lies in 0..255 and widens to long without loss. A 0 divisor on a non-null row
        /// throws DivideByZeroException.
        /// </summary>
        internal unsafe override void Op(byte[] col1, byte[] col2, long[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                // The second column is byte here, so its marker is read through byteValue and
                // compared as a byte.
                byte nullCol2 = (allowNull2 ? this._columns[1].NullValue.byteValue : ((byte)0));
                long nullResult = _resultColumn.NullValue.longValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (long* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (byte* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((byte)lcol1[i]) / ((byte)lcol2[i]);
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (long* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (byte* lcol2 = col2)
                        {
                            lres[i] = ((byte)lcol1[i]) / ((byte)lcol2[i]);
                        }

                }

            }

            }

        /// <summary>
        /// Divides two byte columns into an int column. The quotient lies in 0..255, so it is
        /// stored unchanged: 255 / 2 = 127.
        /// </summary>
        internal unsafe override void Op(byte[] col1, byte[] col2, int[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                byte nullCol2 = (allowNull2 ? this._columns[1].NullValue.byteValue : ((byte)0));
                int nullResult = _resultColumn.NullValue.intValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (int* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (byte* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((byte)lcol1[i]) / ((byte)lcol2[i]);
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (int* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (byte* lcol2 = col2)
                        {
                            lres[i] = ((byte)lcol1[i]) / ((byte)lcol2[i]);
                        }

                }

            }

            }

        /// <summary>
        /// Divides two byte columns into a short column. A byte quotient lies in 0..255 and always
        /// fits in short.
        /// </summary>
        internal unsafe override void Op(byte[] col1, byte[] col2, short[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                byte nullCol2 = (allowNull2 ? this._columns[1].NullValue.byteValue : ((byte)0));
                short nullResult = _resultColumn.NullValue.shortValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (short* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (byte* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((short)(((byte)lcol1[i]) / ((byte)lcol2[i])));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (short* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (byte* lcol2 = col2)
                        {
                            lres[i] = ((short)(((byte)lcol1[i]) / ((byte)lcol2[i])));
                        }

                }

            }

            }

        /// <summary>
        /// Divides two byte columns into an sbyte column. Quotients above 127 wrap in an unchecked
        /// context: 255 / 2 = 127 is kept, but 200 / 1 = 200 is stored as -56.
        /// </summary>
        internal unsafe override void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                byte nullCol2 = (allowNull2 ? this._columns[1].NullValue.byteValue : ((byte)0));
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (sbyte* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (byte* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((sbyte)(((byte)lcol1[i]) / ((byte)lcol2[i])));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (sbyte* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (byte* lcol2 = col2)
                        {
                            lres[i] = ((sbyte)(((byte)lcol1[i]) / ((byte)lcol2[i])));
                        }

                }

            }

            }

        /// <summary>
        /// Divides two byte columns into a byte column. The quotient never exceeds the dividend, so
        /// it always fits in byte with no wrapping.
        /// </summary>
        internal unsafe override void Op(byte[] col1, byte[] col2, byte[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                byte nullCol2 = (allowNull2 ? this._columns[1].NullValue.byteValue : ((byte)0));
                byte nullResult = _resultColumn.NullValue.byteValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (byte* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (byte* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((byte)(((byte)lcol1[i]) / ((byte)lcol2[i])));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (byte* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (byte* lcol2 = col2)
                        {
                            lres[i] = ((byte)(((byte)lcol1[i]) / ((byte)lcol2[i])));
                        }

                }

            }

            }

        /// <summary>
        /// Divides two byte columns into a char column. The quotient, 0..255, becomes the char with
        /// that code: 130 / 2 is stored as the char with code 65.
        /// </summary>
        internal unsafe override void Op(byte[] col1, byte[] col2, char[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                byte nullCol2 = (allowNull2 ? this._columns[1].NullValue.byteValue : ((byte)0));
                char nullResult = _resultColumn.NullValue.charValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (char* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (byte* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            // The quotient is never negative here, so the char conversion never
                            // wraps.
                            lres[i] = (char)(((byte)lcol1[i]) / ((byte)lcol2[i]));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (char* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (byte* lcol2 = col2)
                        {
                            lres[i] = (char)(((byte)lcol1[i]) / ((byte)lcol2[i]));
                        }
                }

            }

            }

        /// <summary>
        /// Divides two byte columns into a double column. This is integer division, so 1 / 2 stores
        /// 0.0 and 7 / 2 stores 3.0.
        /// </summary>
        internal unsafe override void Op(byte[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                byte nullCol2 = (allowNull2 ? this._columns[1].NullValue.byteValue : ((byte)0));
                double nullResult = _resultColumn.NullValue.doubleValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (double* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (byte* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            // The quotient is truncated before it is converted to double, so no
                            // fractional part ever reaches the result.
                            lres[i] = ((byte)lcol1[i]) / ((byte)lcol2[i]);
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (double* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (byte* lcol2 = col2)
                        {
                            lres[i] = ((byte)lcol1[i]) / ((byte)lcol2[i]);
                        }

                }

            }

            }

        /// <summary>
        /// Divides two byte columns into a float column. The integer quotient is stored as float,
        /// so 7 / 2 gives 3f.
        /// </summary>
        internal unsafe override void Op(byte[] col1, byte[] col2, float[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                byte nullCol2 = (allowNull2 ? this._columns[1].NullValue.byteValue : ((byte)0));
                float nullResult = _resultColumn.NullValue.floatValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (float* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (byte* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((byte)lcol1[i]) / ((byte)lcol2[i]);
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (float* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (byte* lcol2 = col2)
                        {
                            lres[i] = ((byte)lcol1[i]) / ((byte)lcol2[i]);
                        }

                }

            }

            }

        /// <summary>
        /// Divides two byte columns into a decimal column. The quotient is truncated in int first,
        /// so 7 / 2 stores 3m.
        /// </summary>
        internal unsafe override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                byte nullCol2 = (allowNull2 ? this._columns[1].NullValue.byteValue : ((byte)0));
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (decimal* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (byte* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((decimal)(((byte)lcol1[i]) / ((byte)lcol2[i])));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (decimal* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (byte* lcol2 = col2)
                        {
                            lres[i] = ((decimal)(((byte)lcol1[i]) / ((byte)lcol2[i])));
                        }
                }
            }

            }

        /// <summary>
        /// Divides a byte column by a char column into a long column. The char promotes to int as
        /// an unsigned value in 0..65535, so the quotient is never negative and lies in 0..255. A
        /// char divisor of code 0 on a non-null row throws DivideByZeroException.
        /// </summary>
        internal unsafe override void Op(byte[] col1, char[] col2, long[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                // The second column holds chars, so its marker is read as a char and compared with
                // each char element by code.
                char nullCol2 = (allowNull2 ? this._columns[1].NullValue.charValue : ((char)0));
                long nullResult = _resultColumn.NullValue.longValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (long* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (char* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            // Any divisor above 255 gives 0, for example 200 / 300 = 0.
                            lres[i] = ((byte)lcol1[i]) / ((char)lcol2[i]);
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (long* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (char* lcol2 = col2)
                        {
                            lres[i] = ((byte)lcol1[i]) / ((char)lcol2[i]);
                        }

                }

            }

            }

        /// <summary>
        /// Divides a byte column by a char column into an int column. The quotient lies in 0..255
        /// and is stored unchanged.
        /// </summary>
        internal unsafe override void Op(byte[] col1, char[] col2, int[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                char nullCol2 = (allowNull2 ? this._columns[1].NullValue.charValue : ((char)0));
                int nullResult = _resultColumn.NullValue.intValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (int* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (char* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((byte)lcol1[i]) / ((char)lcol2[i]);
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (int* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (char* lcol2 = col2)
                        {
                            lres[i] = ((byte)lcol1[i]) / ((char)lcol2[i]);
                        }

                }

            }

            }

        /// <summary>
        /// Divides a byte column by a char column into a short column. The quotient, 0..255, always
        /// fits in short.
        /// </summary>
        internal unsafe override void Op(byte[] col1, char[] col2, short[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                char nullCol2 = (allowNull2 ? this._columns[1].NullValue.charValue : ((char)0));
                short nullResult = _resultColumn.NullValue.shortValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (short* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (char* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((short)(((byte)lcol1[i]) / ((char)lcol2[i])));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (short* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (char* lcol2 = col2)
                        {
                            lres[i] = ((short)(((byte)lcol1[i]) / ((char)lcol2[i])));
                        }

                }

            }

        }

        /// <summary>
        /// Divides a byte column by a char column into an sbyte column. Quotients above 127 wrap in
        /// an unchecked context: 200 / 1 is stored as -56.
        /// </summary>
        internal unsafe override void Op(byte[] col1, char[] col2, sbyte[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                char nullCol2 = (allowNull2 ? this._columns[1].NullValue.charValue : ((char)0));
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (sbyte* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (char* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((sbyte)(((byte)lcol1[i]) / ((char)lcol2[i])));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (sbyte* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (char* lcol2 = col2)
                        {
                            lres[i] = ((sbyte)(((byte)lcol1[i]) / ((char)lcol2[i])));
                        }

                }

            }

        }

        /// <summary>
        /// Divides a byte column by a char column into a byte column. The quotient never exceeds
        /// the dividend, so it always fits.
        /// </summary>
        internal unsafe override void Op(byte[] col1, char[] col2, byte[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                char nullCol2 = (allowNull2 ? this._columns[1].NullValue.charValue : ((char)0));
                byte nullResult = _resultColumn.NullValue.byteValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (byte* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (char* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((byte)(((byte)lcol1[i]) / ((char)lcol2[i])));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (byte* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (char* lcol2 = col2)
                        {
                            lres[i] = ((byte)(((byte)lcol1[i]) / ((char)lcol2[i])));
                        }

                }

            }

        }

        /// <summary>
        /// Divides a byte column by a char column into a char column. The quotient is a code in
        /// 0..255 and is stored as that char.
        /// </summary>
        internal unsafe override void Op(byte[] col1, char[] col2, char[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                char nullCol2 = (allowNull2 ? this._columns[1].NullValue.charValue : ((char)0));
                char nullResult = _resultColumn.NullValue.charValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (char* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (char* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = (char)(((byte)lcol1[i]) / ((char)lcol2[i]));

                        };
                    LLL:
                    i++;
                }
            } else
            {

                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (char* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (char* lcol2 = col2)
                        {
                            lres[i] = (char)(((byte)lcol1[i]) / ((char)lcol2[i]));

                        }
                }

            }

        }

        /// <summary>
        /// Divides a byte column by a char column into a double column. The division is done in
        /// int, so 7 / 2 stores 3.0.
        /// </summary>
        internal unsafe override void Op(byte[] col1, char[] col2, double[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                char nullCol2 = (allowNull2 ? this._columns[1].NullValue.charValue : ((char)0));
                double nullResult = _resultColumn.NullValue.doubleValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (double* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (char* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((byte)lcol1[i]) / ((char)lcol2[i]);
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (double* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (char* lcol2 = col2)
                        {
                            lres[i] = ((byte)lcol1[i]) / ((char)lcol2[i]);
                        }

                }

            }

            }

        /// <summary>
        /// Divides a byte column by a char column into a float column. The quotient is truncated
        /// before conversion, so 7 / 2 stores 3f.
        /// </summary>
        internal unsafe override void Op(byte[] col1, char[] col2, float[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                char nullCol2 = (allowNull2 ? this._columns[1].NullValue.charValue : ((char)0));
                float nullResult = _resultColumn.NullValue.floatValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (float* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (char* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((byte)lcol1[i]) / ((char)lcol2[i]);
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (float* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (char* lcol2 = col2)
                        {
                            lres[i] = ((byte)lcol1[i]) / ((char)lcol2[i]);
                        }

                }

            }

            }

        /// <summary>
        /// Divides a byte column by a char column into a decimal column. The quotient is truncated
        /// in int first, so 7 / 2 stores 3m.
        /// </summary>
        internal unsafe override void Op(byte[] col1, char[] col2, decimal[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                char nullCol2 = (allowNull2 ? this._columns[1].NullValue.charValue : ((char)0));
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (decimal* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (char* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((decimal)(((byte)lcol1[i]) / ((char)lcol2[i])));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (decimal* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (char* lcol2 = col2)
                        {
                            lres[i] = ((decimal)(((byte)lcol1[i]) / ((char)lcol2[i])));
                        }

                }

            }

            }

        /// <summary>
        /// Divides a byte column by a double column into a long column. The byte converts to
        /// double, so the division is done in floating point. A 0.0 divisor gives infinity or NaN
        /// rather than throwing. The cast to long then drops the fraction toward zero: 7 / 2.0 =
        /// 3.5 stores 3, and 200 / -3.0 ≈ -66.67 stores -66.
        /// </summary>
        internal unsafe override void Op(byte[] col1, double[] col2, long[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                // The second column's marker is a double compared with == against each element.
                // Only an exactly equal value marks the row as null.
                double nullCol2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : ((double)0));
                long nullResult = _resultColumn.NullValue.longValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (long* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (double* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            // The cast is applied after the floating-point division, so the
                            // fraction survives the division itself and is dropped only here.
                            lres[i] = ((long)(((byte)lcol1[i]) / lcol2[i]));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (long* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (double* lcol2 = col2)
                        {
                            lres[i] = ((long)(((byte)lcol1[i]) / lcol2[i]));
                        }

                }

            }

            }

        /// <summary>
        /// Divides a byte column by a double column into an int column. The floating-point quotient
        /// is truncated toward zero: 7 / 2.0 stores 3, and 1 / 0.5 stores 2.
        /// </summary>
        internal unsafe override void Op(byte[] col1, double[] col2, int[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                double nullCol2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : ((double)0));
                int nullResult = _resultColumn.NullValue.intValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (int* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (double* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((int)(((byte)lcol1[i]) / lcol2[i]));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (int* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (double* lcol2 = col2)
                        {
                            lres[i] = ((int)(((byte)lcol1[i]) / lcol2[i]));
                        }

                }

            }

            }

        /// <summary>
        /// Divides a byte column by a double column into a short column. The quotient is truncated
        /// toward zero: 255 / 0.1 = 2550 stores 2550.
        /// </summary>
        internal unsafe override void Op(byte[] col1, double[] col2, short[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                double nullCol2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : ((double)0));
                short nullResult = _resultColumn.NullValue.shortValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (short* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (double* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((short)(((byte)lcol1[i]) / lcol2[i]));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (short* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (double* lcol2 = col2)
                        {
                            lres[i] = ((short)(((byte)lcol1[i]) / lcol2[i]));
                        }

                }

            }

            }

        /// <summary>
        /// Divides a byte column by a double column into an sbyte column. The quotient is truncated
        /// toward zero: 7 / 2.0 stores 3, and 100 / -3.0 ≈ -33.3 stores -33.
        /// </summary>
        internal unsafe override void Op(byte[] col1, double[] col2, sbyte[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                double nullCol2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : ((double)0));
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (sbyte* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (double* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((sbyte)(((byte)lcol1[i]) / lcol2[i]));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (sbyte* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (double* lcol2 = col2)
                        {
                            lres[i] = ((sbyte)(((byte)lcol1[i]) / lcol2[i]));
                        }

                }

            }

            }

        /// <summary>
        /// Divides a byte column by a double column into a byte column. The quotient is truncated
        /// toward zero: 7 / 2.0 stores 3, and 255 / 1.5 = 170 stores 170.
        /// </summary>
        internal unsafe override void Op(byte[] col1, double[] col2, byte[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                double nullCol2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : ((double)0));
                byte nullResult = _resultColumn.NullValue.byteValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (byte* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (double* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((byte)(((byte)lcol1[i]) / lcol2[i]));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (byte* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (double* lcol2 = col2)
                        {
                            lres[i] = ((byte)(((byte)lcol1[i]) / lcol2[i]));
                        }

                }

            }

            }

        /// <summary>
        /// Divides a byte column by a double column into a char column. The quotient is truncated
        /// to ushort first, and that code is then stored as a char: 7 / 2.0 gives the char with
        /// code 3.
        /// </summary>
        internal unsafe override void Op(byte[] col1, double[] col2, char[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                double nullCol2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : ((double)0));
                char nullResult = _resultColumn.NullValue.charValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (char* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (double* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            // The conversion goes through ushort because char and ushort share the
                            // same 0..65535 range.
                            lres[i] = (char)(ushort)(((byte)lcol1[i]) / lcol2[i]);
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (char* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (double* lcol2 = col2)
                        {
                            lres[i] = (char)(ushort)(((byte)lcol1[i]) / lcol2[i]);
                        }

                }

            }

        }

        /// <summary>
        /// Divides a byte column by a double column into a double column. This overload keeps the
        /// exact floating-point quotient: 7 / 2.0 stores 3.5. A 0.0 divisor stores positive
        /// infinity for a positive dividend and NaN for 0 / 0.0.
        /// </summary>
        internal unsafe override void Op(byte[] col1, double[] col2, double[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                double nullCol2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : ((double)0));
                double nullResult = _resultColumn.NullValue.doubleValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (double* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (double* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            // The quotient is already a double, so the cast does not change its
                            // value.
                            lres[i] = ((double)(((byte)lcol1[i]) / lcol2[i]));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (double* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (double* lcol2 = col2)
                        {
                            lres[i] = ((double)(((byte)lcol1[i]) / lcol2[i]));
                        }

                }

            }

            }

        /// <summary>
        /// Divides a byte column by a double column into a float column. The quotient is computed
        /// in double and then rounded to float precision: 1 / 3.0 is stored as the nearest float to
        /// 0.3333333333333333.
        /// </summary>
        internal unsafe override void Op(byte[] col1, double[] col2, float[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                double nullCol2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : ((double)0));
                float nullResult = _resultColumn.NullValue.floatValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (float* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (double* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            // Rounding to float happens only after the division, so the
                            // intermediate value keeps double precision.
                            lres[i] = ((float)(((byte)lcol1[i]) / lcol2[i]));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (float* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (double* lcol2 = col2)
                        {
                            lres[i] = ((float)(((byte)lcol1[i]) / lcol2[i]));
                        }

                }

            }

            }

        /// <summary>
        /// Divides a byte column by a double column into a decimal column. The conversion from
        /// double to decimal throws OverflowException for NaN or infinity. A 0.0 divisor on a
        /// non-null row therefore throws here, where the double overload would store infinity.
        /// </summary>
        internal unsafe override void Op(byte[] col1, double[] col2, decimal[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                double nullCol2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : ((double)0));
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (decimal* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (double* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            // A finite quotient converts normally: 7 / 2.0 stores 3.5m.
                            lres[i] = ((decimal)(((byte)lcol1[i]) / lcol2[i]));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (decimal* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (double* lcol2 = col2)
                        {
                            lres[i] = ((decimal)(((byte)lcol1[i]) / lcol2[i]));
                        }

                }

            }

            }

        /// <summary>
        /// Divides a byte column by a float column into a long column. The byte converts exactly to
        /// float and the division is done in float. A 0 divisor gives infinity or NaN rather than
        /// throwing. The cast drops the fraction toward zero: 7 / 2f stores 3.
        /// </summary>
        internal unsafe override void Op(byte[] col1, float[] col2, long[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                // The second column's marker is a float compared with == against each float
                // element.
                float nullCol2 = (allowNull2 ? this._columns[1].NullValue.floatValue : ((float)0));
                long nullResult = _resultColumn.NullValue.longValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (long* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (float* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((long)(((byte)lcol1[i]) / lcol2[i]));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (long* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (float* lcol2 = col2)
                        {
                            lres[i] = ((long)(((byte)lcol1[i]) / lcol2[i]));
                        }

                }

            }

            }

        /// <summary>
        /// Divides a byte column by a float column into an int column. The float quotient is
        /// truncated toward zero: 7 / 2f stores 3, and 10 / -4f = -2.5 stores -2.
        /// </summary>
        internal unsafe override void Op(byte[] col1, float[] col2, int[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                byte nullCol1 = (allowNull1 ? this._columns[0].NullValue.byteValue : ((byte)0));
                float nullCol2 = (allowNull2 ? this._columns[1].NullValue.floatValue : ((float)0));
                int nullResult = _resultColumn.NullValue.intValue;
                int i = 0;
                while (i < count)
                {
                    if (_cancelled) return;
                    fixed (int* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (float* lcol2 = col2)
                        {
                            if ((allowNull1 && nullCol1 == lcol1[i]) || (allowNull2 && nullCol2 == lcol2[i]))
                            {
                                lres[i] = nullResult;
                                goto LLL;
                            }
                            lres[i] = ((int)(((byte)lcol1[i]) / lcol2[i]));
                        };
                    LLL:
                    i++;
                }
            } else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    fixed (int* lres = res)
                    fixed (byte* lcol1 = col1)
                        fixed (float* lcol2 = col2)
                        {
                            lres[i] = ((int)(((byte)lcol1[i]) / lcol2[i]));
                        }

                }

            }

            }
        #endregion

    }}
