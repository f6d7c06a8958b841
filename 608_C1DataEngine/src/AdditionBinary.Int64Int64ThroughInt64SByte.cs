using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// Adds two columns row by row into a result column. The first input is always a long column
    /// here, and each overload pairs it with a second input type and a result type. Every overload
    /// follows one pattern: null markers are read once, the sum is taken in long arithmetic, and it
    /// is then converted to the result element type.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    partial class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// Both constructors set the same _name, so an instance reports one name whichever
        /// constructor built it.
        /// </summary>
        public AdditionBinary(ColumnImpl column1, ColumnImpl column2, string resultColumn) : base(column1, column2, resultColumn)
        {
            _name = "AdditionBinary";
        }
        public AdditionBinary() : base()
        {
            _name = "AdditionBinary";
        }
        /// <summary>
        /// Writes only res[0] to res[count - 1], and each array must hold at least count elements
        /// or indexing throws. A count of zero or less writes nothing. When cancelled, the
        /// remaining rows of res keep whatever they held before.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, long[] res, int count)
        {            
            // Without _allowNull no row is compared with any marker, so a marker value stored in
            // an input is added like any other number.
            if (_allowNull)
            {
                // The AllowNull flags guard the comparisons below, so a column that has no null
                // marker never turns a row into null.
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                // The 0 is only a placeholder for a column without a null marker. Because isNull1
                // is tested first in the row check, an input value of 0 is never mistaken for
                // null.
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                long nv2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                // The markers are read once before the loop, so a marker changed while the loop
                // runs is not seen by it.
                long nv = _resultColumn.NullValue.longValue;
                // Cancellation is tested before every row, so a stop takes effect after at most
                // one more row.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Either input's marker makes the row null. The || stops at the first match,
                    // and a null row gets the result column's own marker, not an input's.
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2==col2[i]))
                        res[i] = nv;
                    else
                        res[i] = col1[i] + col2[i];        
                }
            }
            else
            {
                // Same sum as the null-aware branch, without any marker test.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
            
        }
        /// <summary>
        /// The result is an int column. The sum is taken in long and then cut to its low 32 bits.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                long nv2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                // The marker is read as intValue to match the int result array.
                int nv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
            
        }
        /// <summary>
        /// The result is a short column. The sum is taken in long and then cut to its low 16 bits.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                long nv2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                short nv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
           
        }
        /// <summary>
        /// The result is an sbyte column. The sum is taken in long and then cut to its low 8 bits,
        /// read as signed.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                long nv2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                sbyte nv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            
        }
        /// <summary>
        /// The result is a byte column. The sum is taken in long and then cut to its low 8 bits,
        /// read as unsigned.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                long nv2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                byte nv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            
        }
        /// <summary>
        /// The result is a char column. The sum is taken in long and then cut to its low 16 bits as
        /// an unsigned code unit.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                long nv2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                char nv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
            
        }
        /// <summary>
        /// The result is a double column. The long sum converts implicitly, so no cast is needed.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                long nv2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                double nv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
            
        }
        /// <summary>
        /// The result is a float column. The long sum converts implicitly, so no cast is needed.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                long nv2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                float nv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
            
        }
        /// <summary>
        /// The result is a decimal column. Every long fits exactly in decimal, so the conversion
        /// itself never loses digits.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                long nv2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                decimal nv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            
        }

        //COL1: long
        //COL2: int
        //RES: long
        internal override void Op(long[] col1, int[] col2, long[] res, int count)
        {
            // The int second input widens to long for the addition, so the sum is taken in 64 bits
            // before any narrowing.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                // The marker is read as intValue so it is compared at the int column's own width.
                int nv2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                long nv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }

        }
        //COL1: long
        //COL2: int
        //RES: int
        internal override void Op(long[] col1, int[] col2, int[] res, int count)
        {
            // The result is int. The sum is taken in long and then cut to its low 32 bits.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                int nv2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                int nv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }
        //COL1: long
        //COL2: int
        //RES: short
        internal override void Op(long[] col1, int[] col2, short[] res, int count)
        {
            // The result is short. The sum is taken in long and then cut to its low 16 bits.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                int nv2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                short nv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }
        //COL1: long
        //COL2: int
        //RES: sbyte
        internal override void Op(long[] col1, int[] col2, sbyte[] res, int count)
        {
            // The result is sbyte. The sum is taken in long and then cut to its low 8 bits, read
            // as signed.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                int nv2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                sbyte nv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }
        //COL1: long
        //COL2: int
        //RES: byte
        internal override void Op(long[] col1, int[] col2, byte[] res, int count)
        {
            // The result is byte. The sum is taken in long and then cut to its low 8 bits, read as
            // unsigned.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                int nv2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                byte nv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        //COL1: long
        //COL2: int
        //RES: char
        internal override void Op(long[] col1, int[] col2, char[] res, int count)
        {
            // The result is char. The sum is taken in long and then cut to its low 16 bits.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                int nv2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                char nv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }
        //COL1: long
        //COL2: int
        //RES: double
        internal override void Op(long[] col1, int[] col2, double[] res, int count)
        {
            // The result is double. The long sum converts implicitly, and it is exact up to 2^53.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                int nv2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                double nv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }
        //COL1: long
        //COL2: int
        //RES: float
        internal override void Op(long[] col1, int[] col2, float[] res, int count)
        {
            // The result is float. The long sum converts implicitly, and it is exact only up to
            // 2^24.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                int nv2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                float nv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }
        //COL1: long
        //COL2: int
        //RES: decimal
        internal override void Op(long[] col1, int[] col2, decimal[] res, int count)
        {
            // The result is decimal. The sum is taken in long first, and the conversion to decimal
            // is exact.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                int nv2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                decimal nv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }
        //COL1: long
        //COL2: short
        //RES: long
        internal override void Op(long[] col1, short[] col2, long[] res, int count)
        {
            // The short second input widens to long for the addition.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                // The marker is read as shortValue to match the short column. The comparison below
                // promotes both sides, so values compare by number.
                short nv2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                long nv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }
        //COL1: long
        //COL2: short
        //RES: int
        internal override void Op(long[] col1, short[] col2, int[] res, int count)
        {
            // The result is int. The sum is taken in long and then cut to its low 32 bits.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                short nv2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                int nv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }
        //COL1: long
        //COL2: short
        //RES: short
        internal override void Op(long[] col1, short[] col2, short[] res, int count)
        {
            // The result is short, the same width as the second input, but the long first input
            // can still push the sum out of range.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                short nv2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                short nv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }
        //COL1: long
        //COL2: short
        //RES: sbyte
        internal override void Op(long[] col1, short[] col2, sbyte[] res, int count)
        {
            // The result is sbyte. The sum is taken in long and then cut to its low 8 bits, read
            // as signed.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                short nv2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                sbyte nv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }
        //COL1: long
        //COL2: short
        //RES: byte
        internal override void Op(long[] col1, short[] col2, byte[] res, int count)
        {
            // The result is byte. The sum is taken in long and then cut to its low 8 bits, read as
            // unsigned.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                short nv2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                byte nv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }
        //COL1: long
        //COL2: short
        //RES: char
        internal override void Op(long[] col1, short[] col2, char[] res, int count)
        {
            // The result is char. The sum is taken in long and then cut to its low 16 bits.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                short nv2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                char nv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }
        //COL1: long
        //COL2: short
        //RES: double
        internal override void Op(long[] col1, short[] col2, double[] res, int count)
        {
            // The result is double. The long sum converts implicitly, and it is exact up to 2^53.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                short nv2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                double nv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }
        //COL1: long
        //COL2: short
        //RES: float
        internal override void Op(long[] col1, short[] col2, float[] res, int count)
        {
            // The result is float. The long sum converts implicitly, and it is exact only up to
            // 2^24.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                short nv2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                float nv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }
        //COL1: long
        //COL2: short
        //RES: decimal
        internal override void Op(long[] col1, short[] col2, decimal[] res, int count)
        {
            // The result is decimal. The sum is taken in long first, and the conversion to decimal
            // is exact.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                short nv2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                decimal nv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }
        //COL1: long
        //COL2: sbyte
        //RES: long
        internal override void Op(long[] col1, sbyte[] col2, long[] res, int count)
        {
            // The sbyte second input widens to long with its sign kept, so -1 adds as -1, not 255.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                // The marker is read as sbyteValue to match the sbyte column. A marker of -1
                // therefore matches a stored -1.
                sbyte nv2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                long nv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }
        //COL1: long
        //COL2: sbyte
        //RES: int
        internal override void Op(long[] col1, sbyte[] col2, int[] res, int count)
        {
            // The result is int. The sum is taken in long and then cut to its low 32 bits.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                sbyte nv2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                int nv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }
        //COL1: long
        //COL2: sbyte
        //RES: short
        internal override void Op(long[] col1, sbyte[] col2, short[] res, int count)
        {
            // The result is short. The sum is taken in long and then cut to its low 16 bits.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                sbyte nv2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short nv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }
        //COL1: long
        //COL2: sbyte
        //RES: sbyte
        internal override void Op(long[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            // The result is sbyte, the same width as the second input. The sum still leaves that
            // range easily.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                sbyte nv2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte nv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }
        //COL1: long
        //COL2: sbyte
        //RES: byte
        internal override void Op(long[] col1, sbyte[] col2, byte[] res, int count)
        {
            // The result is byte. The sum is taken in long and then cut to its low 8 bits, read as
            // unsigned.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                sbyte nv2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                byte nv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }
        //COL1: long
        //COL2: sbyte
        //RES: char
        internal override void Op(long[] col1, sbyte[] col2, char[] res, int count)
        {
            // The result is char. The sum is taken in long and then cut to its low 16 bits.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                sbyte nv2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                char nv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }
        //COL1: long
        //COL2: sbyte
        //RES: double
        internal override void Op(long[] col1, sbyte[] col2, double[] res, int count)
        {
            // The result is double. The long sum converts implicitly, and it is exact up to 2^53.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                sbyte nv2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                double nv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }
        //COL1: long
        //COL2: sbyte
        //RES: float
        internal override void Op(long[] col1, sbyte[] col2, float[] res, int count)
        {
            // The result is float. The long sum converts implicitly, and it is exact only up to
            // 2^24.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                sbyte nv2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                float nv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
            }
        }
        //COL1: long
        //COL2: sbyte
        //RES: decimal
        internal override void Op(long[] col1, sbyte[] col2, decimal[] res, int count)
        {
            // The result is decimal. The sum is taken in long first, and the conversion to decimal
            // is exact.
            if (_allowNull)
            {
                var isNull1 = _columns[0].AllowNull;
                var isNull2 = _columns[1].AllowNull;
                long nv1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                sbyte nv2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal nv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isNull1 && nv1 == col1[i]) || (isNull2 && nv2 == col2[i]))
                        res[i] = nv;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }

    }
}
