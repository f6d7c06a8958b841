/*
 * Reduces each group of a column, delivered as a run of blocks, to the first value it meets, or,
 * when nulls are allowed, to the first entry that differs from the column's null value.
 * InitAccumulator must run before a group's first block because it clears _groupAccumCount. Every
 * overload reads that one counter to decide whether to seed acc and whether to scan. Each
 * Accumulate call takes a block together with the acc returned by the previous call. Once a value
 * is fixed, later calls only hand that acc back, so each result has to be fed into the next call.
 * Nulls skipped before a value is fixed are added to _curGroupNullsCount, and _cancelled ends a
 * scan early.
 */
namespace C1.DataEngine
{
        /// <summary>
        /// Group operation that reduces each group to a value taken from its leading entries. There
        /// is an Accumulate overload for every pair of result type and column storage type. Each of
        /// the nine result types (long, int, short, sbyte, byte, char, double, float, decimal) is
        /// paired with the same nine storage types, in both an array and a pointer form. Every
        /// overload follows one pattern: seed acc while _groupAccumCount is 0, then, if nulls are
        /// allowed and no value was taken yet, count and skip entries equal to the column's null
        /// value and return the next entry converted to the result type.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)][SmartAssembly.Attributes.DoNotObfuscateType]
        internal partial class First : GroupOperation
        {
            /// <summary>
            /// Passes the source column, the grouping column and the result column name to the base
            /// class, then labels the operation. _allowNull, _column, _cancelled and the two
            /// counters that Accumulate reads are not assigned here.
            /// </summary>
            public First(ColumnImpl column, IColumn groupBy, string resultColumn) : base(column, groupBy, resultColumn)
            {
                // Both constructors set the same label, so an instance reports the same name
                // whichever constructor built it.
                _name = "First";
            }
            /// <summary>
            /// Sets only the name. Nothing here assigns _column, yet every Accumulate overload
            /// reads _column.NullValue whenever nulls are allowed and no value is fixed yet.
            /// </summary>
            public First()
            {
                _name = "First";
            }
            /// <summary>
            /// Starts a group for the long result type. Zeroing _groupAccumCount makes the next
            /// Accumulate call seed acc from its block, so the 0 put into acc remains the result
            /// only for a group that never gets an Accumulate call. The counter is shared by all
            /// nine result types, and this method does not touch _curGroupNullsCount.
            /// </summary>
            internal override void InitAccumulator(out long acc)
            {
                _groupAccumCount = 0;
                acc = 0;
            }
            /// <summary>
            /// In the array form the block runs from values[offset] to values[offset + count - 1].
            /// Example with nulls allowed and a null value of -999: a first call on [-999, -999]
            /// seeds acc = -999, counts two nulls and returns -999 with the counter still 0. A
            /// second call on [-999, 7, 8] seeds again, counts one more null and returns 7. A third
            /// call takes the else branch and returns the 7 it was given.
            /// </summary>
            internal override long Accumulate(long acc, long[] values, int offset, int count)
            {
                // Seeding happens before the null test, so acc briefly holds the block's first
                // entry even when that entry is a null. The scan below then either returns a later
                // entry or leaves this one in place.
                if (this._groupAccumCount == 0) acc = values[offset];
                // When nulls are not allowed, the first element is already the answer, so no scan
                // is needed; nor once an earlier call has found the group's first non-null value.
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    // Fetched once per scanning call rather than once per element. The comparison
                    // runs in the storage type, so whether an entry counts as null never depends
                    // on the result type.
                    long nullValue = this._column.NullValue.longValue;
                    // The index is a long while offset and count are int, so offset + i is
                    // evaluated as a long. _cancelled is tested before each element, and a
                    // cancelled scan leaves the counter at 0.
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        // _groupAccumCount first rises when a non-null value is found. After a
                        // block that is entirely null it is still 0, so the next call seeds acc
                        // again from its own first element.
                        this._groupAccumCount++;
                        // With nulls allowed, the first call that meets a non-null entry returns
                        // it, converted to the result type. Later calls for the same group skip
                        // the scan and keep it.
                        return values[offset + i];
                    }
                }
                else
                {
                    // Counts the call so that every later call for this group skips the seeding
                    // step. acc then keeps the group's very first element, or with nulls allowed
                    // its first non-null value, and the block is never scanned.
                    this._groupAccumCount++;
                }

                // Reached in four cases: nulls are not allowed, the group already holds its first
                // non-null value, the block held only nulls, or the scan was cancelled. acc comes
                // back as seeded or as passed in.
                return acc;
            }
            /// <summary>
            /// Pointer form with no offset: values already points at the block's first element, and
            /// count is an element count. The rules match the array overload, and because result
            /// and storage types are both long, the returned entry is the stored value unchanged.
            /// </summary>
            internal unsafe override long Accumulate(long acc, long* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    // end is one past the last element, computed in bytes: 5 longs put end 40
                    // bytes on, the same address as values + 5. With count 0 the loop body never
                    // runs, although *values has already been read to seed acc.
                    long* end = (long*)((byte*)(values) + count * sizeof(long));
                    long nullValue = this._column.NullValue.longValue;
                    // Advancing values moves only this method's copy of the pointer. The caller's
                    // pointer and the data it points to are left as they were.
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Widening int to long is exact, so the first non-null int comes back with the same
            /// value, for example -5 stays -5. Nulls are matched against the int null value before
            /// any widening.
            /// </summary>
            internal override long Accumulate(long acc, int[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    int nullValue = this._column.NullValue.intValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Pointer twin of the int array overload. end lies count * 4 bytes past the start, so
            /// a block of 3 ints ends 12 bytes on. The returned int widens to long without loss.
            /// </summary>
            internal unsafe override long Accumulate(long acc, int* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    int* end = (int*)((byte*)(values) + count * sizeof(int));
                    int nullValue = this._column.NullValue.intValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Short entries widen to long exactly. With a null value of -1 compared as a short, -1
            /// entries are skipped and a following 300 is returned as 300. Once a value is fixed,
            /// later blocks are not read at all.
            /// </summary>
            internal override long Accumulate(long acc, short[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    short nullValue = this._column.NullValue.shortValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// A short takes two bytes, so end is count * 2 bytes past the start; 4 entries span 8
            /// bytes. Seeding reads *values before count is looked at.
            /// </summary>
            internal unsafe override long Accumulate(long acc, short* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    short* end = (short*)((byte*)(values) + count * sizeof(short));
                    short nullValue = this._column.NullValue.shortValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Signed bytes widen with their sign, so -128 is returned as -128, not 128. The null
            /// test compares sbyte with sbyte and is exact.
            /// </summary>
            internal override long Accumulate(long acc, sbyte[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    sbyte nullValue = this._column.NullValue.sbyteValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// For one-byte elements the byte arithmetic for end equals plain element arithmetic:
            /// count 10 puts end 10 bytes on. Nulls after the first non-null are never counted,
            /// because the scan stops there and later calls skip it.
            /// </summary>
            internal unsafe override long Accumulate(long acc, sbyte* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    sbyte* end = (sbyte*)((byte*)(values) + count * sizeof(sbyte));
                    sbyte nullValue = this._column.NullValue.sbyteValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Unsigned bytes widen to long without sign extension, so 200 comes back as 200. Once
            /// a value is fixed, _groupAccumCount grows by one per call through the else branch, so
            /// it counts calls, not rows.
            /// </summary>
            internal override long Accumulate(long acc, byte[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    byte nullValue = this._column.NullValue.byteValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// For byte storage the casts around end change nothing. A block made entirely of the
            /// null byte leaves the counter at 0, so the next block seeds acc again from its own
            /// first byte.
            /// </summary>
            internal unsafe override long Accumulate(long acc, byte* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    byte* end = (byte*)((byte*)(values) + count * sizeof(byte));
                    byte nullValue = this._column.NullValue.byteValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// A char entry widens to its UTF-16 code unit value, so 'A' is returned as 65. Null
            /// detection compares chars, so only the exact null code unit is skipped.
            /// </summary>
            internal override long Accumulate(long acc, char[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    char nullValue = this._column.NullValue.charValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// end advances two bytes per char, so a block of 6 chars ends 12 bytes on. The first
            /// non-null char is returned as its numeric code, for example 'z' as 122.
            /// </summary>
            internal unsafe override long Accumulate(long acc, char* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    char* end = (char*)((byte*)(values) + count * sizeof(char));
                    char nullValue = this._column.NullValue.charValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// The double is truncated toward zero: 7.9 becomes 7 and -7.9 becomes -7. In an
            /// unchecked context a NaN, or a value beyond long's range, converts to an unspecified
            /// long. The null test runs on the double itself, so 7.2 and 7.9 are both non-null and
            /// both convert to 7.
            /// </summary>
            internal override long Accumulate(long acc, double[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (long)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    double nullValue = this._column.NullValue.doubleValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (long)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Pointer form over eight-byte doubles. Null detection uses ==, so a NaN entry never
            /// equals the null value, and 0.0 and -0.0 compare equal. A non-null 3.99 is returned
            /// as 3.
            /// </summary>
            internal unsafe override long Accumulate(long acc, double* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (long)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    double* end = (double*)((byte*)(values) + count * sizeof(double));
                    double nullValue = this._column.NullValue.doubleValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (long)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// A float is truncated toward zero: 2.5f gives 2 and -0.5f gives 0. The comparison
            /// with the float null value comes before the cast, so with a null value of -1f an
            /// entry of -1.5f is not skipped, even though it converts to -1.
            /// </summary>
            internal override long Accumulate(long acc, float[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (long)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    float nullValue = this._column.NullValue.floatValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (long)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// For floats end is count * 4 bytes on. Both the seed and the return truncate, so
            /// 9.99f yields 9 whether the group's value comes from seeding or from the scan.
            /// </summary>
            internal unsafe override long Accumulate(long acc, float* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (long)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    float* end = (float*)((byte*)(values) + count * sizeof(float));
                    float nullValue = this._column.NullValue.floatValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (long)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Decimal to long truncates toward zero, so 12.75m gives 12. A decimal outside long's
            /// range throws OverflowException whether or not the context is checked, and this can
            /// happen at the seeding step even when the first entry is a null.
            /// </summary>
            internal override long Accumulate(long acc, decimal[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (long)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    decimal nullValue = this._column.NullValue.decimalValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (long)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Decimals take 16 bytes each, so a block of 2 ends 32 bytes on. Decimal == ignores
            /// trailing zeros, so with a null value of 1m both 1.0m and 1.00m are skipped as nulls.
            /// </summary>
            internal unsafe override long Accumulate(long acc, decimal* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (long)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    decimal* end = (decimal*)((byte*)(values) + count * sizeof(decimal));
                    decimal nullValue = this._column.NullValue.decimalValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (long)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Starts a group for the int result type in the same way: the counter drops to 0 so
            /// that the first block seeds acc. A group that gets no block keeps the 0 set here.
            /// </summary>
            internal override void InitAccumulator(out int acc)
            {
                _groupAccumCount = 0;
                acc = 0;
            }
            /// <summary>
            /// Long to int keeps the low 32 bits in an unchecked context: 4294967297 becomes 1 and
            /// 2147483648 becomes -2147483648. The null test still runs on the full long, so only
            /// entries equal to the 64-bit null value are skipped.
            /// </summary>
            internal override int Accumulate(int acc, long[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (int)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    long nullValue = this._column.NullValue.longValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (int)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Pointer form of the long-to-int case; end is count * 8 bytes on. The cut applies to
            /// the seed and to the returned value alike, so 4294967306 (2^32 + 10) comes back as
            /// 10.
            /// </summary>
            internal unsafe override int Accumulate(int acc, long* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (int)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    long* end = (long*)((byte*)(values) + count * sizeof(long));
                    long nullValue = this._column.NullValue.longValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (int)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Result and storage types are both int, so the entry is returned as stored. Without
            /// nulls allowed, the group's answer is the first int of its first block, however many
            /// blocks follow.
            /// </summary>
            internal override int Accumulate(int acc, int[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    int nullValue = this._column.NullValue.intValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// end is count * 4 bytes on. Example with a null value of -1: the block [-1, -1, 42]
            /// counts two nulls, returns 42 and leaves _groupAccumCount at 1.
            /// </summary>
            internal unsafe override int Accumulate(int acc, int* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    int* end = (int*)((byte*)(values) + count * sizeof(int));
                    int nullValue = this._column.NullValue.intValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Short widens to int exactly, so -32768 stays -32768. The scan returns at the first
            /// non-null, so a block costs only as many comparisons as it has leading nulls, plus
            /// one.
            /// </summary>
            internal override int Accumulate(int acc, short[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    short nullValue = this._column.NullValue.shortValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Two bytes per short, so count 8 spans 16 bytes. _groupAccumCount is tested twice,
            /// once to seed and once to decide on scanning, and neither test changes it.
            /// </summary>
            internal unsafe override int Accumulate(int acc, short* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    short* end = (short*)((byte*)(values) + count * sizeof(short));
                    short nullValue = this._column.NullValue.shortValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Widening keeps the sign, so sbyte -1 returns as int -1. The comparison is sbyte with
            /// sbyte, so a null value of -1 skips exactly those entries.
            /// </summary>
            internal override int Accumulate(int acc, sbyte[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    sbyte nullValue = this._column.NullValue.sbyteValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// end is count bytes on. If _cancelled is already set when this runs, the loop exits
            /// before looking at any entry, nothing is counted, and the seeded first sbyte is
            /// returned.
            /// </summary>
            internal unsafe override int Accumulate(int acc, sbyte* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    sbyte* end = (sbyte*)((byte*)(values) + count * sizeof(sbyte));
                    sbyte nullValue = this._column.NullValue.sbyteValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Byte widens to int with no sign, so 255 stays 255. When nulls are not allowed the
            /// else branch runs on every call: the first call seeds and sets the counter to 1, and
            /// the second sets it to 2 and returns acc unchanged.
            /// </summary>
            internal override int Accumulate(int acc, byte[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    byte nullValue = this._column.NullValue.byteValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Nothing is narrowed here, so every byte value from 0 to 255 reaches the int result
            /// intact. An all-null block adds count to _curGroupNullsCount and changes nothing
            /// else.
            /// </summary>
            internal unsafe override int Accumulate(int acc, byte* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    byte* end = (byte*)((byte*)(values) + count * sizeof(byte));
                    byte nullValue = this._column.NullValue.byteValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// The char's code unit becomes the int, so '0' gives 48, not 0. The comparison against
            /// the char null value happens first.
            /// </summary>
            internal override int Accumulate(int acc, char[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    char nullValue = this._column.NullValue.charValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Two bytes per char for end. With a null value of ' ', the block [' ', 'x'] counts
            /// one null and returns 120.
            /// </summary>
            internal unsafe override int Accumulate(int acc, char* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    char* end = (char*)((byte*)(values) + count * sizeof(char));
                    char nullValue = this._column.NullValue.charValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Double to int truncates toward zero, so 5.99 gives 5. Outside int's range, or for
            /// NaN, the unchecked result is unspecified. With a null value of -1.0, an entry of
            /// -1.5 is still returned as -1, since matching uses the double.
            /// </summary>
            internal override int Accumulate(int acc, double[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (int)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    double nullValue = this._column.NullValue.doubleValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (int)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// end is count * 8 bytes on. The seed and the scanned return are cast the same way, so
            /// a group whose first entry is -0.9 reports 0.
            /// </summary>
            internal unsafe override int Accumulate(int acc, double* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (int)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    double* end = (double*)((byte*)(values) + count * sizeof(double));
                    double nullValue = this._column.NullValue.doubleValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (int)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Float to int truncates, so 3.7f gives 3. The float null value is compared with float
            /// entries directly, with no widening on either side.
            /// </summary>
            internal override int Accumulate(int acc, float[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (int)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    float nullValue = this._column.NullValue.floatValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (int)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Four bytes per float for end. With nulls not allowed the first float becomes the
            /// group's value after the cast; for a NaN entry, the conversion to int in an unchecked
            /// context gives an unspecified value.
            /// </summary>
            internal unsafe override int Accumulate(int acc, float* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (int)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    float* end = (float*)((byte*)(values) + count * sizeof(float));
                    float nullValue = this._column.NullValue.floatValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (int)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Decimal to int truncates, so 99.9m gives 99, and any decimal beyond int's range
            /// throws OverflowException in either context. Seeding converts before the null test,
            /// so a null entry outside int's range throws as well.
            /// </summary>
            internal override int Accumulate(int acc, decimal[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (int)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    decimal nullValue = this._column.NullValue.decimalValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (int)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Sixteen bytes per decimal for end. The int conversion drops the fraction only after
            /// the null check, so with a null value of 2m an entry of 2.5m is not skipped and comes
            /// back as 2.
            /// </summary>
            internal unsafe override int Accumulate(int acc, decimal* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (int)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    decimal* end = (decimal*)((byte*)(values) + count * sizeof(decimal));
                    decimal nullValue = this._column.NullValue.decimalValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (int)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Starts a group for the short result type by resetting the shared counter. If a new
            /// group starts without this call, the counter stays above 0 and every later call
            /// returns the acc it is given instead of seeding from the new group.
            /// </summary>
            internal override void InitAccumulator(out short acc)
            {
                _groupAccumCount = 0;
                acc = 0;
            }
            /// <summary>
            /// Long to short keeps the low 16 bits: 65537 becomes 1 and 40000 becomes -25536. The
            /// null test uses the full long, so 65537 is not treated as null when the null value is
            /// 1.
            /// </summary>
            internal override short Accumulate(short acc, long[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (short)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    long nullValue = this._column.NullValue.longValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (short)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Pointer form; end is count * 8 bytes on. The narrowing cast applies at both the seed
            /// and the return, so the block [70000] yields 4464.
            /// </summary>
            internal unsafe override short Accumulate(short acc, long* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (short)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    long* end = (long*)((byte*)(values) + count * sizeof(long));
                    long nullValue = this._column.NullValue.longValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (short)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Int to short keeps the low 16 bits: 70000 gives 4464 and 32768 gives -32768. Nulls
            /// are identified as ints before that cut.
            /// </summary>
            internal override short Accumulate(short acc, int[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (short)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    int nullValue = this._column.NullValue.intValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (short)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Four bytes per int for end. For an all-null block this returns the seed, which is
            /// the null value cast to short, and the counter stays 0 so the next block seeds again.
            /// </summary>
            internal unsafe override short Accumulate(short acc, int* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (short)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    int* end = (int*)((byte*)(values) + count * sizeof(int));
                    int nullValue = this._column.NullValue.intValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (short)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// No conversion takes place; the stored short is returned as it is. offset and count
            /// select a slice of the array, so one array can hold several consecutive blocks.
            /// </summary>
            internal override short Accumulate(short acc, short[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    short nullValue = this._column.NullValue.shortValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// end is count * 2 bytes on. With nulls allowed, the return inside the loop fixes the
            /// group's value and raises the counter to 1 in a single step.
            /// </summary>
            internal unsafe override short Accumulate(short acc, short* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    short* end = (short*)((byte*)(values) + count * sizeof(short));
                    short nullValue = this._column.NullValue.shortValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// An sbyte widens to short with its sign, so -100 stays -100. The null test is exact
            /// because it runs on sbyte values.
            /// </summary>
            internal override short Accumulate(short acc, sbyte[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    sbyte nullValue = this._column.NullValue.sbyteValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// One byte per element for end. A cancel during the scan returns the seed, possibly a
            /// converted null value, and leaves the counter at 0, so a later call can still seed
            /// afresh.
            /// </summary>
            internal unsafe override short Accumulate(short acc, sbyte* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    sbyte* end = (sbyte*)((byte*)(values) + count * sizeof(sbyte));
                    sbyte nullValue = this._column.NullValue.sbyteValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Byte widens to short without sign, so 250 stays 250; every byte value fits in a
            /// short.
            /// </summary>
            internal override short Accumulate(short acc, byte[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    byte nullValue = this._column.NullValue.byteValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// With count 1 the block is just the seeded byte. If that byte is the null value, one
            /// null is counted and the null byte, converted, is returned.
            /// </summary>
            internal unsafe override short Accumulate(short acc, byte* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    byte* end = (byte*)((byte*)(values) + count * sizeof(byte));
                    byte nullValue = this._column.NullValue.byteValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Char to short reinterprets the 16-bit code unit: 'A' gives 65 and code unit 40000
            /// gives -25536. The null test runs on the char, before that reinterpretation.
            /// </summary>
            internal override short Accumulate(short acc, char[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (short)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    char nullValue = this._column.NullValue.charValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (short)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            internal unsafe override short Accumulate(short acc, char* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (short)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    char* end = (char*)((byte*)(values) + count * sizeof(char));
                    char nullValue = this._column.NullValue.charValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (short)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Double to short truncates toward zero, so 12.8 gives 12. For NaN, or for values
            /// outside short's range, the unchecked result is unspecified.
            /// </summary>
            internal override short Accumulate(short acc, double[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (short)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    double nullValue = this._column.NullValue.doubleValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (short)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Eight bytes per double for end. Both the seed and the scanned return truncate, so
            /// -3.2 yields -3.
            /// </summary>
            internal unsafe override short Accumulate(short acc, double* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (short)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    double* end = (double*)((byte*)(values) + count * sizeof(double));
                    double nullValue = this._column.NullValue.doubleValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (short)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Float to short truncates, so 1.99f gives 1. The comparison is float against float,
            /// so truncation plays no part in null detection.
            /// </summary>
            internal override short Accumulate(short acc, float[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (short)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    float nullValue = this._column.NullValue.floatValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (short)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Four bytes per float for end. When _allowNull is false the scan is skipped, so the
            /// null value is never read and this call leaves _curGroupNullsCount alone.
            /// </summary>
            internal unsafe override short Accumulate(short acc, float* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (short)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    float* end = (float*)((byte*)(values) + count * sizeof(float));
                    float nullValue = this._column.NullValue.floatValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (short)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Decimal to short truncates, so -7.5m gives -7, and it throws OverflowException for
            /// values outside -32768 to 32767 in either context.
            /// </summary>
            internal override short Accumulate(short acc, decimal[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (short)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    decimal nullValue = this._column.NullValue.decimalValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (short)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Sixteen bytes per decimal for end. The OverflowException can come from the seeding
            /// step as well, because the first element is converted before any null test.
            /// </summary>
            internal unsafe override short Accumulate(short acc, decimal* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (short)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    decimal* end = (decimal*)((byte*)(values) + count * sizeof(decimal));
                    decimal nullValue = this._column.NullValue.decimalValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (short)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Starts a group for the sbyte result type by resetting the shared counter. The 0 put
            /// into acc is replaced by the first block's seed.
            /// </summary>
            internal override void InitAccumulator(out sbyte acc)
            {
                _groupAccumCount = 0;
                acc = 0;
            }
            /// <summary>
            /// Long to sbyte keeps the low 8 bits: 300 becomes 44 and 200 becomes -56. Only an
            /// exact 64-bit match with the null value is skipped.
            /// </summary>
            internal override sbyte Accumulate(sbyte acc, long[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (sbyte)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    long nullValue = this._column.NullValue.longValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (sbyte)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// end is count * 8 bytes on. The block [256] yields 0 once cast, although 256 itself
            /// is not null.
            /// </summary>
            internal unsafe override sbyte Accumulate(sbyte acc, long* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (sbyte)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    long* end = (long*)((byte*)(values) + count * sizeof(long));
                    long nullValue = this._column.NullValue.longValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (sbyte)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Int to sbyte keeps the low 8 bits, so 129 becomes -127 and 44 stays 44. The null
            /// comparison uses the whole int.
            /// </summary>
            internal override sbyte Accumulate(sbyte acc, int[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (sbyte)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    int nullValue = this._column.NullValue.intValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (sbyte)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Pointer form over four-byte ints. Seeding and the scanned return narrow the same
            /// way, so a group fixed by either path has the same value.
            /// </summary>
            internal unsafe override sbyte Accumulate(sbyte acc, int* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (sbyte)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    int* end = (int*)((byte*)(values) + count * sizeof(int));
                    int nullValue = this._column.NullValue.intValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (sbyte)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Short to sbyte keeps the low 8 bits: 300 gives 44 and -129 gives 127. The short null
            /// value is matched before the cut.
            /// </summary>
            internal override sbyte Accumulate(sbyte acc, short[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (sbyte)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    short nullValue = this._column.NullValue.shortValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (sbyte)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Two bytes per short for end. After the first non-null is found, later calls skip
            /// both the seed and the scan and return acc as passed.
            /// </summary>
            internal unsafe override sbyte Accumulate(sbyte acc, short* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (sbyte)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    short* end = (short*)((byte*)(values) + count * sizeof(short));
                    short nullValue = this._column.NullValue.shortValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (sbyte)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Result and storage types are both sbyte, so the entry is returned as stored. Only
            /// offset and count decide which part of the array this call sees.
            /// </summary>
            internal override sbyte Accumulate(sbyte acc, sbyte[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    sbyte nullValue = this._column.NullValue.sbyteValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// One byte per element, so end is count bytes on. Each leading null adds one to
            /// _curGroupNullsCount, and the first non-null ends the call.
            /// </summary>
            internal unsafe override sbyte Accumulate(sbyte acc, sbyte* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    sbyte* end = (sbyte*)((byte*)(values) + count * sizeof(sbyte));
                    sbyte nullValue = this._column.NullValue.sbyteValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Byte to sbyte reinterprets the bits: 200 becomes -56, while 0 to 127 keep their
            /// values. The byte null value is compared before that change.
            /// </summary>
            internal override sbyte Accumulate(sbyte acc, byte[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (sbyte)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    byte nullValue = this._column.NullValue.byteValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (sbyte)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// end is count bytes on. A byte of 255 in the block is returned as -1.
            /// </summary>
            internal unsafe override sbyte Accumulate(sbyte acc, byte* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (sbyte)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    byte* end = (byte*)((byte*)(values) + count * sizeof(byte));
                    byte nullValue = this._column.NullValue.byteValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (sbyte)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Char to sbyte keeps the low 8 bits of the code unit: 'A' (65) stays 65, code unit
            /// 321 also gives 65, and 200 gives -56. Null detection compares whole chars.
            /// </summary>
            internal override sbyte Accumulate(sbyte acc, char[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (sbyte)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    char nullValue = this._column.NullValue.charValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (sbyte)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Two bytes per char for end. Two different chars can therefore yield the same sbyte,
            /// but only the exact null char is skipped.
            /// </summary>
            internal unsafe override sbyte Accumulate(sbyte acc, char* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (sbyte)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    char* end = (char*)((byte*)(values) + count * sizeof(char));
                    char nullValue = this._column.NullValue.charValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (sbyte)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Double to sbyte truncates toward zero, so 100.7 gives 100. NaN, and values outside
            /// -128 to 127, give an unspecified sbyte in an unchecked context.
            /// </summary>
            internal override sbyte Accumulate(sbyte acc, double[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (sbyte)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    double nullValue = this._column.NullValue.doubleValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (sbyte)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Eight bytes per double for end. Since == decides nullness, a NaN null value would
            /// not match any entry, and a NaN entry is never counted as null.
            /// </summary>
            internal unsafe override sbyte Accumulate(sbyte acc, double* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (sbyte)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    double* end = (double*)((byte*)(values) + count * sizeof(double));
                    double nullValue = this._column.NullValue.doubleValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (sbyte)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Float to sbyte truncates, so -5.5f gives -5. The float comparison happens first, so
            /// a value that truncates onto the null value is still returned.
            /// </summary>
            internal override sbyte Accumulate(sbyte acc, float[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (sbyte)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    float nullValue = this._column.NullValue.floatValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (sbyte)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Four bytes per float for end. When nulls are not allowed the first float of the
            /// first block, cast, is the group's value.
            /// </summary>
            internal unsafe override sbyte Accumulate(sbyte acc, float* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (sbyte)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    float* end = (float*)((byte*)(values) + count * sizeof(float));
                    float nullValue = this._column.NullValue.floatValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (sbyte)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Decimal to sbyte truncates, so 127.9m gives 127, and it throws OverflowException
            /// outside -128 to 127 in either context, including at the seeding step.
            /// </summary>
            internal override sbyte Accumulate(sbyte acc, decimal[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (sbyte)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    decimal nullValue = this._column.NullValue.decimalValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (sbyte)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Sixteen bytes per decimal for end. Decimal == treats 0.50m and 0.5m as equal, so
            /// either form of a value matching the null value is skipped.
            /// </summary>
            internal unsafe override sbyte Accumulate(sbyte acc, decimal* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (sbyte)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    decimal* end = (decimal*)((byte*)(values) + count * sizeof(decimal));
                    decimal nullValue = this._column.NullValue.decimalValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (sbyte)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Starts a group for the byte result type by resetting the shared counter, so the
            /// first block seeds acc over the 0 set here.
            /// </summary>
            internal override void InitAccumulator(out byte acc)
            {
                _groupAccumCount = 0;
                acc = 0;
            }
            /// <summary>
            /// Long to byte keeps the low 8 bits: -1 becomes 255, 256 becomes 0 and 300 becomes 44.
            /// The null test uses the full long.
            /// </summary>
            internal override byte Accumulate(byte acc, long[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (byte)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    long nullValue = this._column.NullValue.longValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (byte)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Eight bytes per long for end. Seed and return narrow alike, so the first entry -2
            /// gives 254 by either path.
            /// </summary>
            internal unsafe override byte Accumulate(byte acc, long* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (byte)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    long* end = (long*)((byte*)(values) + count * sizeof(long));
                    long nullValue = this._column.NullValue.longValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (byte)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Int to byte keeps the low 8 bits, so 511 gives 255 and -256 gives 0. Ints equal to
            /// the null value are skipped before that cut.
            /// </summary>
            internal override byte Accumulate(byte acc, int[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (byte)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    int nullValue = this._column.NullValue.intValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (byte)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Four bytes per int for end. If every entry is null, the call returns the seed, which
            /// is the null int cut to its low byte.
            /// </summary>
            internal unsafe override byte Accumulate(byte acc, int* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (byte)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    int* end = (int*)((byte*)(values) + count * sizeof(int));
                    int nullValue = this._column.NullValue.intValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (byte)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Short to byte keeps the low 8 bits: -2 gives 254 and 258 gives 2. Null detection
            /// compares shorts.
            /// </summary>
            internal override byte Accumulate(byte acc, short[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (byte)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    short nullValue = this._column.NullValue.shortValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (byte)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Two bytes per short for end. With nulls allowed and a value already fixed, the else
            /// branch only raises the counter; the pointer is never read.
            /// </summary>
            internal unsafe override byte Accumulate(byte acc, short* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (byte)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    short* end = (short*)((byte*)(values) + count * sizeof(short));
                    short nullValue = this._column.NullValue.shortValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (byte)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Sbyte to byte reinterprets the bits: -56 becomes 200 and -1 becomes 255. The sbyte
            /// null value is compared first.
            /// </summary>
            internal override byte Accumulate(byte acc, sbyte[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (byte)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    sbyte nullValue = this._column.NullValue.sbyteValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (byte)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// One byte per element for end. A cancel part-way through returns the seed and leaves
            /// the counter at 0.
            /// </summary>
            internal unsafe override byte Accumulate(byte acc, sbyte* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (byte)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    sbyte* end = (sbyte*)((byte*)(values) + count * sizeof(sbyte));
                    sbyte nullValue = this._column.NullValue.sbyteValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (byte)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Result and storage types are both byte, so the entry returns unchanged. In the array
            /// form, offset selects where this call's block starts.
            /// </summary>
            internal override byte Accumulate(byte acc, byte[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    byte nullValue = this._column.NullValue.byteValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Plain byte pointer scan; end is count bytes on. The first byte that differs from the
            /// null byte ends the call and fixes the group's value.
            /// </summary>
            internal unsafe override byte Accumulate(byte acc, byte* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    byte* end = (byte*)((byte*)(values) + count * sizeof(byte));
                    byte nullValue = this._column.NullValue.byteValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Char to byte keeps the low 8 bits of the code unit: 'A' stays 65, and code unit 321
            /// also gives 65. Only the exact null char is skipped.
            /// </summary>
            internal override byte Accumulate(byte acc, char[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (byte)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    char nullValue = this._column.NullValue.charValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (byte)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Two bytes per char for end. Both the seeded and the returned char are cut to a byte
            /// the same way.
            /// </summary>
            internal unsafe override byte Accumulate(byte acc, char* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (byte)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    char* end = (char*)((byte*)(values) + count * sizeof(char));
                    char nullValue = this._column.NullValue.charValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (byte)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Double to byte truncates toward zero: 254.9 gives 254 and -0.5 gives 0. NaN, and
            /// values outside 0 to 255 after truncation, give an unspecified byte when unchecked.
            /// </summary>
            internal override byte Accumulate(byte acc, double[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (byte)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    double nullValue = this._column.NullValue.doubleValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (byte)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Eight bytes per double for end. Null matching is on the raw double, so -0.0 and 0.0
            /// match each other.
            /// </summary>
            internal unsafe override byte Accumulate(byte acc, double* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (byte)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    double* end = (double*)((byte*)(values) + count * sizeof(double));
                    double nullValue = this._column.NullValue.doubleValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (byte)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Float to byte truncates, so 3.99f gives 3. Float entries are compared with the float
            /// null value before the cast.
            /// </summary>
            internal override byte Accumulate(byte acc, float[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (byte)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    float nullValue = this._column.NullValue.floatValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (byte)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Four bytes per float for end. Once a value is fixed, later calls return acc without
            /// reading their block.
            /// </summary>
            internal unsafe override byte Accumulate(byte acc, float* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (byte)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    float* end = (float*)((byte*)(values) + count * sizeof(float));
                    float nullValue = this._column.NullValue.floatValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (byte)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Decimal to byte truncates, so 255.5m gives 255, and it throws OverflowException for
            /// values outside 0 to 255, such as -1m, in either context.
            /// </summary>
            internal override byte Accumulate(byte acc, decimal[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (byte)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    decimal nullValue = this._column.NullValue.decimalValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (byte)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Sixteen bytes per decimal for end. The throwing conversion also applies to the seed,
            /// so an out-of-range first entry throws even when it is a null.
            /// </summary>
            internal unsafe override byte Accumulate(byte acc, decimal* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (byte)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    decimal* end = (decimal*)((byte*)(values) + count * sizeof(decimal));
                    decimal nullValue = this._column.NullValue.decimalValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (byte)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Starts a group for the char result type; acc starts as '\0' and the counter at 0, so
            /// the first block seeds acc.
            /// </summary>
            internal override void InitAccumulator(out char acc)
            {
                _groupAccumCount = 0;
                acc = '\0';
            }
            /// <summary>
            /// Long to char keeps the low 16 bits: 65 gives 'A' and 65601 gives 'A' as well. The
            /// null test runs on the full long.
            /// </summary>
            internal override char Accumulate(char acc, long[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (char)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    long nullValue = this._column.NullValue.longValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (char)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            internal unsafe override char Accumulate(char acc, long* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (char)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    long* end = (long*)((byte*)(values) + count * sizeof(long));
                    long nullValue = this._column.NullValue.longValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (char)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            internal override char Accumulate(char acc, int[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (char)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    int nullValue = this._column.NullValue.intValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (char)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Four bytes per int for end. When the block is all nulls, the seeded null int, cut to
            /// a char, is returned.
            /// </summary>
            internal unsafe override char Accumulate(char acc, int* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (char)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    int* end = (int*)((byte*)(values) + count * sizeof(int));
                    int nullValue = this._column.NullValue.intValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (char)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            internal override char Accumulate(char acc, short[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (char)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    short nullValue = this._column.NullValue.shortValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (char)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Two bytes per short for end. The first non-null short ends the call; any nulls
            /// before it go to _curGroupNullsCount.
            /// </summary>
            internal unsafe override char Accumulate(char acc, short* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (char)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    short* end = (short*)((byte*)(values) + count * sizeof(short));
                    short nullValue = this._column.NullValue.shortValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (char)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            internal override char Accumulate(char acc, sbyte[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (char)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    sbyte nullValue = this._column.NullValue.sbyteValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (char)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// One byte per element for end. With nulls not allowed, the first sbyte of the first
            /// block, as a char, is the group's value.
            /// </summary>
            internal unsafe override char Accumulate(char acc, sbyte* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (char)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    sbyte* end = (sbyte*)((byte*)(values) + count * sizeof(sbyte));
                    sbyte nullValue = this._column.NullValue.sbyteValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (char)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            internal override char Accumulate(char acc, byte[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (char)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    byte nullValue = this._column.NullValue.byteValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (char)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// end is count bytes on. Every byte maps to a distinct char, so distinct non-null
            /// bytes stay distinct in the result.
            /// </summary>
            internal unsafe override char Accumulate(char acc, byte* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (char)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    byte* end = (byte*)((byte*)(values) + count * sizeof(byte));
                    byte nullValue = this._column.NullValue.byteValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (char)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Result and storage types are both char, so the code unit comes back unchanged.
            /// offset and count mark this call's slice of the array.
            /// </summary>
            internal override char Accumulate(char acc, char[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    char nullValue = this._column.NullValue.charValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Two bytes per char for end. With a null value of ' ', the block [' ', ' ', 'q']
            /// counts two nulls and returns 'q'.
            /// </summary>
            internal unsafe override char Accumulate(char acc, char* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    char* end = (char*)((byte*)(values) + count * sizeof(char));
                    char nullValue = this._column.NullValue.charValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// The double is first converted to ushort, truncating toward zero, and the ushort
            /// becomes a char: 65.9 gives 65 and so 'A'. Outside 0 to 65535, or for NaN, the
            /// unchecked ushort is unspecified.
            /// </summary>
            internal override char Accumulate(char acc, double[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (char)(ushort)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    double nullValue = this._column.NullValue.doubleValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (char)(ushort)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Eight bytes per double for end. The same two-step cast is used at the seed and at
            /// the return, so the group's char does not depend on which path fixed it.
            /// </summary>
            internal unsafe override char Accumulate(char acc, double* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (char)(ushort)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    double* end = (double*)((byte*)(values) + count * sizeof(double));
                    double nullValue = this._column.NullValue.doubleValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (char)(ushort)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Float goes through ushort to char: 97.2f gives 97 and so 'a'. The null test compares
            /// floats before any conversion.
            /// </summary>
            internal override char Accumulate(char acc, float[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (char)(ushort)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    float nullValue = this._column.NullValue.floatValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (char)(ushort)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Four bytes per float for end. Negative floats between -1 and 0 truncate to 0 and
            /// give '\0'.
            /// </summary>
            internal unsafe override char Accumulate(char acc, float* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (char)(ushort)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    float* end = (float*)((byte*)(values) + count * sizeof(float));
                    float nullValue = this._column.NullValue.floatValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (char)(ushort)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Decimal to char truncates, so 65.5m gives 'A', and it throws OverflowException
            /// outside 0 to 65535 in either context.
            /// </summary>
            internal override char Accumulate(char acc, decimal[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (char)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    decimal nullValue = this._column.NullValue.decimalValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (char)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Sixteen bytes per decimal for end. The conversion at the seed can throw even when
            /// the first entry is a null, since the null test comes later.
            /// </summary>
            internal unsafe override char Accumulate(char acc, decimal* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (char)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    decimal* end = (decimal*)((byte*)(values) + count * sizeof(decimal));
                    decimal nullValue = this._column.NullValue.decimalValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (char)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Starts a group for the double result type: the counter goes to 0 and acc to 0.0,
            /// which the first block's seed replaces.
            /// </summary>
            internal override void InitAccumulator(out double acc)
            {
                _groupAccumCount = 0;
                acc = 0;
            }
            /// <summary>
            /// Long to double is exact up to 2^53 in magnitude; beyond that it rounds to the
            /// nearest double, so 9007199254740993 becomes 9007199254740992. Null matching uses the
            /// long itself.
            /// </summary>
            internal override double Accumulate(double acc, long[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (double)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    long nullValue = this._column.NullValue.longValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (double)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Eight bytes per long for end. A large non-null long may round to the same double as
            /// its neighbour, but only exact null longs are skipped.
            /// </summary>
            internal unsafe override double Accumulate(double acc, long* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (double)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    long* end = (long*)((byte*)(values) + count * sizeof(long));
                    long nullValue = this._column.NullValue.longValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (double)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Int widens to double exactly, with no cast written. -2147483648 stays -2147483648.0.
            /// </summary>
            internal override double Accumulate(double acc, int[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    int nullValue = this._column.NullValue.intValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Four bytes per int for end. For a block of all nulls, the seed, the null int as a
            /// double, is returned and the counter stays 0.
            /// </summary>
            internal unsafe override double Accumulate(double acc, int* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    int* end = (int*)((byte*)(values) + count * sizeof(int));
                    int nullValue = this._column.NullValue.intValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Short widens to double exactly, so 300 returns as 300.0. The short null value is
            /// compared directly.
            /// </summary>
            internal override double Accumulate(double acc, short[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    short nullValue = this._column.NullValue.shortValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Two bytes per short for end. After the first non-null, later calls return acc and
            /// read nothing from their blocks.
            /// </summary>
            internal unsafe override double Accumulate(double acc, short* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    short* end = (short*)((byte*)(values) + count * sizeof(short));
                    short nullValue = this._column.NullValue.shortValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Sbyte widens to double with its sign, so -7 returns as -7.0.
            /// </summary>
            internal override double Accumulate(double acc, sbyte[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    sbyte nullValue = this._column.NullValue.sbyteValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// One byte per element for end. A cancel before any non-null returns the seed and
            /// leaves the counter at 0.
            /// </summary>
            internal unsafe override double Accumulate(double acc, sbyte* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    sbyte* end = (sbyte*)((byte*)(values) + count * sizeof(sbyte));
                    sbyte nullValue = this._column.NullValue.sbyteValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Byte widens to double without sign, so 255 returns as 255.0. Null bytes are skipped
            /// before the widening.
            /// </summary>
            internal override double Accumulate(double acc, byte[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    byte nullValue = this._column.NullValue.byteValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// end is count bytes on. Each leading null byte adds one to _curGroupNullsCount.
            /// </summary>
            internal unsafe override double Accumulate(double acc, byte* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    byte* end = (byte*)((byte*)(values) + count * sizeof(byte));
                    byte nullValue = this._column.NullValue.byteValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// A char widens to its code unit as a double, so 'A' gives 65.0. The comparison is
            /// char against char.
            /// </summary>
            internal override double Accumulate(double acc, char[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    char nullValue = this._column.NullValue.charValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Two bytes per char for end. With nulls not allowed, the first char of the first
            /// block, as a number, is the group's value.
            /// </summary>
            internal unsafe override double Accumulate(double acc, char* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    char* end = (char*)((byte*)(values) + count * sizeof(char));
                    char nullValue = this._column.NullValue.charValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// The double cast changes nothing. A NaN entry is never equal to the null value, so
            /// with nulls allowed a leading NaN is returned as the group's value.
            /// </summary>
            internal override double Accumulate(double acc, double[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (double)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    double nullValue = this._column.NullValue.doubleValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (double)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Eight bytes per double for end. Because == treats 0.0 and -0.0 as equal, a null
            /// value of 0.0 also skips -0.0 entries.
            /// </summary>
            internal unsafe override double Accumulate(double acc, double* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (double)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    double* end = (double*)((byte*)(values) + count * sizeof(double));
                    double nullValue = this._column.NullValue.doubleValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (double)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Float widens to double exactly, so the double shows the float's own rounding: 0.1f
            /// becomes 0.100000001490116119384765625.
            /// </summary>
            internal override double Accumulate(double acc, float[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    float nullValue = this._column.NullValue.floatValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Four bytes per float for end. Null floats are compared as floats, before widening,
            /// so that rounding plays no part in null detection.
            /// </summary>
            internal unsafe override double Accumulate(double acc, float* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    float* end = (float*)((byte*)(values) + count * sizeof(float));
                    float nullValue = this._column.NullValue.floatValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// The second double cast adds nothing. Decimal to double rounds to the nearest double
            /// and does not throw, so 0.1m gives the double closest to 0.1.
            /// </summary>
            internal override double Accumulate(double acc, decimal[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (double)(double)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    decimal nullValue = this._column.NullValue.decimalValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (double)(double)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Sixteen bytes per decimal for end. Decimals that differ beyond about 15 to 17
            /// significant digits can give the same double, but null matching is exact on the
            /// decimal.
            /// </summary>
            internal unsafe override double Accumulate(double acc, decimal* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (double)(double)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    decimal* end = (decimal*)((byte*)(values) + count * sizeof(decimal));
                    decimal nullValue = this._column.NullValue.decimalValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (double)(double)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Starts a group for the float result type: the counter goes to 0 and acc to 0f, which
            /// the first block's seed replaces.
            /// </summary>
            internal override void InitAccumulator(out float acc)
            {
                _groupAccumCount = 0;
                acc = 0;
            }
            /// <summary>
            /// Long to float rounds to 24 significant bits, so 16777217 becomes 16777216. The null
            /// test uses the exact long.
            /// </summary>
            internal override float Accumulate(float acc, long[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    long nullValue = this._column.NullValue.longValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Eight bytes per long for end. Seed and return round the same way, so the group's
            /// float is the same whichever path fixed it.
            /// </summary>
            internal unsafe override float Accumulate(float acc, long* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    long* end = (long*)((byte*)(values) + count * sizeof(long));
                    long nullValue = this._column.NullValue.longValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Int to float also rounds beyond 2^24: 123456789 becomes 123456792. Ints equal to the
            /// null value are skipped first.
            /// </summary>
            internal override float Accumulate(float acc, int[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    int nullValue = this._column.NullValue.intValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Four bytes per int for end. An all-null block returns the null int as a float and
            /// leaves the counter at 0.
            /// </summary>
            internal unsafe override float Accumulate(float acc, int* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    int* end = (int*)((byte*)(values) + count * sizeof(int));
                    int nullValue = this._column.NullValue.intValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Short widens to float exactly, so -32768 stays -32768f. The null comparison is on
            /// shorts.
            /// </summary>
            internal override float Accumulate(float acc, short[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    short nullValue = this._column.NullValue.shortValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Two bytes per short for end. Once the counter is above 0, later calls return acc
            /// untouched.
            /// </summary>
            internal unsafe override float Accumulate(float acc, short* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    short* end = (short*)((byte*)(values) + count * sizeof(short));
                    short nullValue = this._column.NullValue.shortValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Sbyte widens to float exactly, sign kept, so -1 gives -1f.
            /// </summary>
            internal override float Accumulate(float acc, sbyte[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    sbyte nullValue = this._column.NullValue.sbyteValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// One byte per element for end. The scan stops at the first non-null and raises the
            /// counter to 1.
            /// </summary>
            internal unsafe override float Accumulate(float acc, sbyte* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    sbyte* end = (sbyte*)((byte*)(values) + count * sizeof(sbyte));
                    sbyte nullValue = this._column.NullValue.sbyteValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Byte widens to float exactly, so 200 gives 200f. Null bytes are matched before
            /// widening.
            /// </summary>
            internal override float Accumulate(float acc, byte[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    byte nullValue = this._column.NullValue.byteValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// end is count bytes on. If _cancelled is set before the loop starts, the seed is
            /// returned without any entry being examined.
            /// </summary>
            internal unsafe override float Accumulate(float acc, byte* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    byte* end = (byte*)((byte*)(values) + count * sizeof(byte));
                    byte nullValue = this._column.NullValue.byteValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// A char widens to its code unit as a float, so 'z' gives 122f. The comparison uses
            /// chars.
            /// </summary>
            internal override float Accumulate(float acc, char[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    char nullValue = this._column.NullValue.charValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Two bytes per char for end. Leading null chars add to _curGroupNullsCount until the
            /// first other char is found.
            /// </summary>
            internal unsafe override float Accumulate(float acc, char* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    char* end = (char*)((byte*)(values) + count * sizeof(char));
                    char nullValue = this._column.NullValue.charValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Double to float rounds to the nearest float, and doubles beyond float's range become
            /// infinity; 16777217.0 becomes 16777216f. The double is tested for null before
            /// rounding.
            /// </summary>
            internal override float Accumulate(float acc, double[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (float)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    double nullValue = this._column.NullValue.doubleValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (float)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Eight bytes per double for end. Two doubles that round to the same float stay
            /// distinct for null matching, which is done on the double.
            /// </summary>
            internal unsafe override float Accumulate(float acc, double* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (float)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    double* end = (double*)((byte*)(values) + count * sizeof(double));
                    double nullValue = this._column.NullValue.doubleValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (float)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// The float cast changes nothing. A NaN entry never matches the null value, so it can
            /// become the group's value when nulls are allowed.
            /// </summary>
            internal override float Accumulate(float acc, float[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (float)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    float nullValue = this._column.NullValue.floatValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (float)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Four bytes per float for end. With nulls not allowed the first float, NaN included,
            /// is the group's value.
            /// </summary>
            internal unsafe override float Accumulate(float acc, float* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (float)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    float* end = (float*)((byte*)(values) + count * sizeof(float));
                    float nullValue = this._column.NullValue.floatValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (float)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// The second float cast adds nothing. Decimal to float rounds to the nearest float and
            /// does not throw, so 0.1m gives 0.1f.
            /// </summary>
            internal override float Accumulate(float acc, decimal[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (float)(float)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    decimal nullValue = this._column.NullValue.decimalValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (float)(float)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Sixteen bytes per decimal for end. Decimals closer together than float precision map
            /// to the same float, while nullness is decided on the exact decimal.
            /// </summary>
            internal unsafe override float Accumulate(float acc, decimal* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (float)(float)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    decimal* end = (decimal*)((byte*)(values) + count * sizeof(decimal));
                    decimal nullValue = this._column.NullValue.decimalValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (float)(float)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Starts a group for the decimal result type: the counter goes to 0 and acc to 0m,
            /// which the first block's seed replaces.
            /// </summary>
            internal override void InitAccumulator(out decimal acc)
            {
                _groupAccumCount = 0;
                acc = 0;
            }
            /// <summary>
            /// Long to decimal is exact, so 9007199254740993 keeps every digit. The null test uses
            /// the long.
            /// </summary>
            internal override decimal Accumulate(decimal acc, long[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (decimal)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    long nullValue = this._column.NullValue.longValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (decimal)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Eight bytes per long for end. Neither the seed nor the return can lose digits here,
            /// since every long fits in a decimal.
            /// </summary>
            internal unsafe override decimal Accumulate(decimal acc, long* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (decimal)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    long* end = (long*)((byte*)(values) + count * sizeof(long));
                    long nullValue = this._column.NullValue.longValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (decimal)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Int to decimal is exact, so -2147483648 stays -2147483648m. Ints equal to the null
            /// value are skipped first.
            /// </summary>
            internal override decimal Accumulate(decimal acc, int[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (decimal)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    int nullValue = this._column.NullValue.intValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (decimal)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Four bytes per int for end. An all-null block returns the null int as a decimal and
            /// leaves the counter at 0.
            /// </summary>
            internal unsafe override decimal Accumulate(decimal acc, int* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (decimal)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    int* end = (int*)((byte*)(values) + count * sizeof(int));
                    int nullValue = this._column.NullValue.intValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (decimal)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Short to decimal is exact, so 300 returns as 300m. The null comparison is on shorts.
            /// </summary>
            internal override decimal Accumulate(decimal acc, short[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (decimal)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    short nullValue = this._column.NullValue.shortValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (decimal)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Two bytes per short for end. After the first non-null, later calls return acc and do
            /// not read their block.
            /// </summary>
            internal unsafe override decimal Accumulate(decimal acc, short* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (decimal)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    short* end = (short*)((byte*)(values) + count * sizeof(short));
                    short nullValue = this._column.NullValue.shortValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (decimal)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Sbyte to decimal keeps the sign, so -7 returns as -7m. Nulls are matched as sbytes.
            /// </summary>
            internal override decimal Accumulate(decimal acc, sbyte[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (decimal)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    sbyte nullValue = this._column.NullValue.sbyteValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (decimal)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// One byte per element for end. A cancel during the scan returns the seed and keeps
            /// the counter at 0.
            /// </summary>
            internal unsafe override decimal Accumulate(decimal acc, sbyte* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (decimal)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    sbyte* end = (sbyte*)((byte*)(values) + count * sizeof(sbyte));
                    sbyte nullValue = this._column.NullValue.sbyteValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (decimal)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Byte to decimal is exact, so 255 returns as 255m. Null bytes are skipped before the
            /// conversion.
            /// </summary>
            internal override decimal Accumulate(decimal acc, byte[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (decimal)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    byte nullValue = this._column.NullValue.byteValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (decimal)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// end is count bytes on. Each leading null adds one to _curGroupNullsCount, and the
            /// first other byte ends the call.
            /// </summary>
            internal unsafe override decimal Accumulate(decimal acc, byte* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (decimal)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    byte* end = (byte*)((byte*)(values) + count * sizeof(byte));
                    byte nullValue = this._column.NullValue.byteValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (decimal)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// A char becomes its code unit as a decimal, so 'A' gives 65m. The comparison is char
            /// against char.
            /// </summary>
            internal override decimal Accumulate(decimal acc, char[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (decimal)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    char nullValue = this._column.NullValue.charValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (decimal)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Two bytes per char for end. With nulls not allowed, the first char of the first
            /// block is the group's value.
            /// </summary>
            internal unsafe override decimal Accumulate(decimal acc, char* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (decimal)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    char* end = (char*)((byte*)(values) + count * sizeof(char));
                    char nullValue = this._column.NullValue.charValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (decimal)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Double to decimal throws OverflowException for NaN, for infinity and for magnitudes
            /// beyond decimal's range of about 7.9e28, in either context. The seed step converts
            /// before the null test, so an unconvertible first entry throws even when it is a null.
            /// </summary>
            internal override decimal Accumulate(decimal acc, double[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (decimal)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    double nullValue = this._column.NullValue.doubleValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (decimal)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Eight bytes per double for end. A NaN entry is never equal to the null value, so
            /// with nulls allowed a leading NaN reaches the conversion and throws.
            /// </summary>
            internal unsafe override decimal Accumulate(decimal acc, double* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (decimal)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    double* end = (double*)((byte*)(values) + count * sizeof(double));
                    double nullValue = this._column.NullValue.doubleValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (decimal)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Float to decimal throws OverflowException for NaN, infinity or values too large for
            /// decimal. The float is compared with the null value before converting.
            /// </summary>
            internal override decimal Accumulate(decimal acc, float[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = (decimal)values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    float nullValue = this._column.NullValue.floatValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return (decimal)values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Four bytes per float for end. Both the seed and the scanned return use the same
            /// throwing conversion.
            /// </summary>
            internal unsafe override decimal Accumulate(decimal acc, float* values, long count)
            {
                if (this._groupAccumCount == 0) acc = (decimal)*values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    float* end = (float*)((byte*)(values) + count * sizeof(float));
                    float nullValue = this._column.NullValue.floatValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return (decimal)*values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }

            /// <summary>
            /// Result and storage types are both decimal, so the entry is returned as stored, scale
            /// included; 1.50m stays 1.50m. Decimal == ignores scale, so 1.5m and 1.50m both match
            /// a null value of 1.5m.
            /// </summary>
            internal override decimal Accumulate(decimal acc, decimal[] values, int offset, int count)
            {
                if (this._groupAccumCount == 0) acc = values[offset];
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    decimal nullValue = this._column.NullValue.decimalValue;
                    for (long i = 0; i < count && !_cancelled; i++)
                    {
                        if (nullValue == values[offset + i])
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        this._groupAccumCount++;
                        return values[offset + i];
                    }
                }
                else
                {
                    this._groupAccumCount++;
                }

                return acc;
            }
            /// <summary>
            /// Sixteen bytes per decimal for end, so a block of 3 ends 48 bytes on. The group's
            /// decimal is fixed by the first non-null entry, or by the first entry when nulls are
            /// not allowed, and later calls return it as passed.
            /// </summary>
            internal unsafe override decimal Accumulate(decimal acc, decimal* values, long count)
            {
                if (this._groupAccumCount == 0) acc = *values;
                if (this._allowNull && this._groupAccumCount == 0)
                {
                    decimal* end = (decimal*)((byte*)(values) + count * sizeof(decimal));
                    decimal nullValue = this._column.NullValue.decimalValue;
                    for (; values < end && !_cancelled; values++)
                    {
                        if (nullValue == *values)
                        {
                            _curGroupNullsCount++;
                            continue;
                        }
                        _groupAccumCount++;
                        return *values;
                    }
                }
                else
                {
                    _groupAccumCount++;
                }
                return acc;
            }
        }
}
