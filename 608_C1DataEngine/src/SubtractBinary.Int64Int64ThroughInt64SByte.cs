namespace C1.DataEngine {
    [global::System.Reflection.ObfuscationAttribute(Exclude=true, ApplyToMembers=true)]
#if REPEATED_MEMBER
    [global::SmartAssembly.Attributes.DoNotObfuscateType()]
#endif
    internal partial class SubtractBinary : BinaryOperation {
        /// <summary>
        /// The operand order matters: the result is column1 minus column2, so swapping the
        /// arguments flips the sign of every result.
        /// </summary>
        public SubtractBinary(ColumnImpl column1, ColumnImpl column2, string resultColumn) : base(column1, column2, resultColumn) {
            _name = "SubtractBinary";
        }

        /// <summary>
        /// This sets the same _name as the three-argument constructor, so an instance reports the
        /// same name whichever way it was built.
        /// </summary>
        public SubtractBinary() {
            _name = "SubtractBinary";
        }

        /// <summary>
        /// The caller must pass col1, col2 and res with at least count elements, or the loop throws
        /// IndexOutOfRangeException. A count of zero or less writes nothing. Rows at index count
        /// and beyond are never touched.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, long[] res, int count) {
            // When _allowNull is false, marker values are not checked at all. A marker in an input
            // is then subtracted like any other number.
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                // When a column does not allow nulls, its marker falls back to default(long), but
                // the allowNull1 guard in the loop keeps that 0 from ever matching. Without the
                // guard, every genuine zero in col1 would turn into a null result.
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
                // The markers are read once before the loop rather than once per row. The result
                // marker is read through the field that matches the result array type.
                var resNull = _resultColumn.NullValue.longValue;

                // Cancellation is checked before each row. After a cancel, res keeps whatever it
                // held from the stopped row onward, and the method returns without any sign that
                // it stopped early.
                for (int i = 0; i < count && !_cancelled; i++) {
                    // A null in either operand makes the whole result null. Each side is matched
                    // only against its own column's marker, and only when that column allows
                    // nulls.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    // The subtraction is done in long. In the default unchecked context an
                    // overflow wraps: long.MinValue - 1 gives long.MaxValue.
                    res[i] = col1[i] - col2[i];
                }
                return;
            }

            // This loop has the same arithmetic as the null-aware branch, without the per-row
            // marker test.
            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The difference is computed in long, then narrowed to int.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, int[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
                var resNull = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    // Narrowing keeps the low 32 bits: 3,000,000,000 - 0 stores -1,294,967,296.
                    // Values in the int range pass through unchanged.
                    res[i] = (int)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (int)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The difference is computed in long, then narrowed to short.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, short[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
                var resNull = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    // Narrowing keeps the low 16 bits: 40,000 - 0 stores -25,536.
                    res[i] = (short)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (short)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The difference is computed in long, then narrowed to sbyte.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, sbyte[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
                var resNull = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    // Narrowing keeps the low 8 bits as a signed value: 200 - 0 stores -56.
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The difference is computed in long, then narrowed to byte.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, byte[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
                var resNull = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    // Narrowing keeps the low 8 bits as an unsigned value: 300 - 0 stores 44, and
                    // 0 - 1 stores 255.
                    res[i] = (byte)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (byte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The difference is stored as a UTF-16 code unit.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, char[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
                var resNull = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (char)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (char)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The subtraction happens in long first, and only the difference is converted to double.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, double[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
                var resNull = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    // The long-to-double conversion is implicit. Differences above 2^53 can round:
                    // 9,007,199,254,740,993 becomes 9,007,199,254,740,992.
                    res[i] = col1[i] - col2[i];
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// As in the double overload, the difference is computed in long before conversion.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, float[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
                var resNull = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    // The implicit long-to-float conversion keeps about 24 bits of precision: a
                    // difference of 16,777,217 is stored as 16,777,216.
                    res[i] = col1[i] - col2[i];
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// Decimal holds any long exactly, but the subtraction still runs in long first.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, decimal[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
                var resNull = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    // Because the cast applies to the long difference, an overflow has already
                    // wrapped before conversion. long.MinValue - 1 stores
                    // 9,223,372,036,854,775,807, not -9,223,372,036,854,775,809.
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (decimal)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// This is the int second-operand group. Each col2 value is widened to long before
        /// subtracting, so the difference itself cannot overflow: 5 - int.MinValue gives
        /// 2,147,483,653.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, long[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                // The marker for an int column is read as intValue, so it is compared at the
                // column's own width. Reading the long field here would compare against a
                // different slot of NullValue.
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
                var resNull = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    // This is the only overload in the int group that stores the widened
                    // difference without narrowing.
                    res[i] = col1[i] - col2[i];
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// A result that fits in long can still lose high bits here: 2,147,483,647 - (-1) stores
        /// int.MinValue.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, int[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
                var resNull = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (int)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (int)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The cast narrows to the low 16 bits, as in the long/long short overload.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, short[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
                var resNull = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (short)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (short)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The cast narrows to the low 8 bits, as in the long/long sbyte overload.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, sbyte[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
                var resNull = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The cast narrows to the low 8 bits, as in the long/long byte overload.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, byte[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
                var resNull = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (byte)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (byte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The cast narrows to the low 16 bits, as in the long/long char overload.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, char[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
                var resNull = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (char)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (char)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Precision is lost only when the long difference exceeds 2^53 in magnitude.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, double[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
                var resNull = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// Precision is lost once the long difference exceeds 2^24 in magnitude.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, float[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
                var resNull = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The decimal result is exact unless the long difference has already wrapped.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, decimal[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
                var resNull = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (decimal)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// This is the short second-operand group. col2 is widened to long before subtracting, and
        /// its marker is compared as a short.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, long[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                // default(short) stands in for a column without nulls, and it is never consulted
                // because allowNull2 is false in that case.
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
                var resNull = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The cast to int keeps the low 32 bits of the long difference.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, int[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
                var resNull = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (int)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (int)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Both the short column and the short result use 16 bits, yet the difference can leave
        /// that range: 0 - (-32,768) is 32,768 and stores -32,768.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, short[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
                var resNull = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (short)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (short)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The cast keeps the low 8 bits of the difference.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, sbyte[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
                var resNull = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// A negative difference stores 256 plus its low byte, so -1 becomes 255.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, byte[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
                var resNull = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (byte)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (byte)(col1[i] - col2[i]);
            }
        }
        internal override void Op(long[] col1, short[] col2, char[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
                var resNull = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (char)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (char)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Any long difference up to 2^53 in magnitude converts exactly.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, double[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
                var resNull = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// Precision is lost once the long difference exceeds 2^24 in magnitude.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, float[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
                var resNull = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The result is exact when the long subtraction has not wrapped.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, decimal[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : default(short);
                var resNull = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (decimal)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// This is the sbyte second-operand group. col2 is widened to long before subtracting, and
        /// its marker is compared as an sbyte.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, long[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                // Only values between -128 and 127 can match this marker, because col2 holds sbyte
                // values.
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var resNull = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The cast to int keeps the low 32 bits of the long difference.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, int[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var resNull = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (int)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (int)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The cast to short keeps the low 16 bits of the long difference.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, short[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var resNull = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (short)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (short)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// With an sbyte column and an sbyte result, the difference can still leave -128..127: 127
        /// - (-1) is 128 and stores -128.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, sbyte[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var resNull = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The cast keeps the low 8 bits, so a negative difference such as -1 stores 255.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, byte[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var resNull = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (byte)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (byte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The cast keeps the low 16 bits of the difference.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, char[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var resNull = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (char)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (char)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Any long difference up to 2^53 in magnitude converts exactly.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, double[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var resNull = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// Precision is lost once the long difference exceeds 2^24 in magnitude.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, float[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var resNull = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The result is exact when the long subtraction has not wrapped.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, decimal[] res, int count) {
            if (_allowNull) {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var resNull = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++) {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
                return;
            }

            for (int i = 0; i < count && !_cancelled; i++) {
                res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
    }

}
