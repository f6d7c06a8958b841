using System;

namespace C1.DataEngine
{
    using SmartAssembly.Attributes;
    using System.Reflection;

    /// <summary>
    /// Row-wise division for each pairing of dividend, divisor and result column types. Every
    /// overload writes res[i] from col1[i] and col2[i] for each i below count. The operands are
    /// promoted to int and divided as integers before any conversion to the result type. A 0
    /// divisor in a row not treated as null throws DivideByZeroException, and the rows before it
    /// stay written.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    internal partial class DivBinary : BinaryOperation
    {

        #region Operation Wrappers
        /// <summary>
        /// The division happens before the cast, so the fraction is already gone. 7 / 2 gives 3,
        /// stored as 3m, and -7 / 2 gives -3 because the quotient truncates toward zero.
        /// </summary>
        internal override void Op(Int16[] col1, Int32[] col2, decimal[] res, int count)
        {
            // When _allowNull is false, no row is checked against the markers. Values equal to a
            // marker are divided like any other number.
            if (_allowNull)
            {
                // Flags and markers are read once into locals, so every row of this call uses the
                // same values.
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                // When the column does not allow nulls, the 0 is only a placeholder. ac1 gates the
                // comparison, so a real 0 in that column is never taken for null.
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                // The same gating applies to the divisor. Without ac2, every 0 divisor would be
                // written as null instead of being divided.
                var nv2 = ac2 ? _columns[1].NullValue.intValue : (int)0;
                // Every null row gets this one result marker, whichever input was null.
                var nvr = _resultColumn.NullValue.decimalValue;
                // _cancelled is checked before each row. When it is set, the loop stops and res
                // keeps its earlier contents from that row on. Nothing tells the caller how far it
                // got. Each array needs at least count elements, and a count of 0 or less writes
                // nothing.
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                {
                    // && binds tighter than ||, so a row is null when either column allows nulls
                    // and holds its marker. The test runs before the division, so a divisor equal
                    // to its null marker is never divided by, even when that marker is 0.
                    if (ac1 && nv1 == col1[idx2] || ac2  && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (decimal)(col1[idx2] / col2[idx2]);
                }
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (decimal)(col1[idx2] / col2[idx2]);
        }
        internal override void Op(Int16[] col1, Int16[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.shortValue : (short)0;
                var nvr = _resultColumn.NullValue.longValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = col1[idx2] / col2[idx2];
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = col1[idx2] / col2[idx2];
        }
        internal override void Op(Int16[] col1, Int16[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.shortValue : (short)0;
                var nvr = _resultColumn.NullValue.intValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = col1[idx2] / col2[idx2];
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = col1[idx2] / col2[idx2];
        }
        /// <summary>
        /// In the default unchecked context the cast keeps the low 16 bits. -32768 / -1 = 32768 is
        /// stored as -32768.
        /// </summary>
        internal override void Op(Int16[] col1, Int16[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.shortValue : (short)0;
                var nvr = _resultColumn.NullValue.shortValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (short)(col1[idx2] / col2[idx2]);
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (short)(col1[idx2] / col2[idx2]);
        }
        /// <summary>
        /// Quotients outside -128 to 127 wrap. 300 / 1 = 300 is stored as 44, and 200 / 1 as -56.
        /// </summary>
        internal override void Op(Int16[] col1, Int16[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.shortValue : (short)0;
                var nvr = _resultColumn.NullValue.sbyteValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (sbyte)(col1[idx2] / col2[idx2]);
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (sbyte)(col1[idx2] / col2[idx2]);
        }
        /// <summary>
        /// The cast keeps the low 8 bits, so negative quotients wrap. -6 / 2 = -3 is stored as 253.
        /// </summary>
        internal override void Op(Int16[] col1, Int16[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.shortValue : (short)0;
                var nvr = _resultColumn.NullValue.byteValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (byte)(col1[idx2] / col2[idx2]);
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (byte)(col1[idx2] / col2[idx2]);
        }
        /// <summary>
        /// The cast keeps the low 16 bits as an unsigned code unit. 100 / 2 gives code unit 50, and
        /// -3 becomes 65533.
        /// </summary>
        internal override void Op(Int16[] col1, Int16[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.shortValue : (short)0;
                var nvr = _resultColumn.NullValue.charValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (char)(col1[idx2] / col2[idx2]);
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (char)(col1[idx2] / col2[idx2]);
        }
        /// <summary>
        /// The quotient is already an integer when it is converted, so 7 / 2 stores 3.0, not 3.5. A
        /// 0 divisor throws rather than giving infinity or NaN.
        /// </summary>
        internal override void Op(Int16[] col1, Int16[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.shortValue : (short)0;
                var nvr = _resultColumn.NullValue.doubleValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = col1[idx2] / col2[idx2];
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = col1[idx2] / col2[idx2];
        }
        /// <summary>
        /// As in the Double overload, the stored value is the truncated integer quotient, so -7 / 2
        /// stores -3f.
        /// </summary>
        internal override void Op(Int16[] col1, Int16[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.shortValue : (short)0;
                var nvr = _resultColumn.NullValue.floatValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = col1[idx2] / col2[idx2];
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = col1[idx2] / col2[idx2];
        }
        /// <summary>
        /// The cast applies to the int quotient, so 1 / 3 stores 0m.
        /// </summary>
        internal override void Op(Int16[] col1, Int16[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.shortValue : (short)0;
                var nvr = _resultColumn.NullValue.decimalValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (decimal)(col1[idx2] / col2[idx2]);
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (decimal)(col1[idx2] / col2[idx2]);
        }


        /// <summary>
        /// The sbyte divisor is promoted to int, so negative divisors flip the sign and still
        /// truncate toward zero. 100 / -3 gives -33.
        /// </summary>
        internal override void Op(Int16[] col1, SByte[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var nvr = _resultColumn.NullValue.longValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = col1[idx2] / col2[idx2];
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = col1[idx2] / col2[idx2];
        }
        /// <summary>
        /// The largest quotient is -32768 / -1 = 32768, which fits in an int.
        /// </summary>
        internal override void Op(Int16[] col1, SByte[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var nvr = _resultColumn.NullValue.intValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = col1[idx2] / col2[idx2];
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = col1[idx2] / col2[idx2];
        }
        /// <summary>
        /// The only quotient outside the short range is -32768 / -1. It wraps back to -32768.
        /// </summary>
        internal override void Op(Int16[] col1, SByte[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var nvr = _resultColumn.NullValue.shortValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (short)(col1[idx2] / col2[idx2]);
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (short)(col1[idx2] / col2[idx2]);
        }
        /// <summary>
        /// Quotients outside -128 to 127 wrap. 1000 / 2 = 500 is stored as -12.
        /// </summary>
        internal override void Op(Int16[] col1, SByte[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var nvr = _resultColumn.NullValue.sbyteValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (sbyte)(col1[idx2] / col2[idx2]);
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (sbyte)(col1[idx2] / col2[idx2]);
        }
        /// <summary>
        /// A negative divisor gives a negative quotient that wraps. 10 / -1 = -10 is stored as 246.
        /// </summary>
        internal override void Op(Int16[] col1, SByte[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var nvr = _resultColumn.NullValue.byteValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (byte)(col1[idx2] / col2[idx2]);
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (byte)(col1[idx2] / col2[idx2]);
        }
        /// <summary>
        /// A negative quotient becomes a high code unit. 9 / -3 = -3 is stored as 65533.
        /// </summary>
        internal override void Op(Int16[] col1, SByte[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var nvr = _resultColumn.NullValue.charValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (char)(col1[idx2] / col2[idx2]);
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (char)(col1[idx2] / col2[idx2]);
        }
        /// <summary>
        /// Negative divisors also truncate toward zero, so 7 / -2 stores -3.0.
        /// </summary>
        internal override void Op(Int16[] col1, SByte[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var nvr = _resultColumn.NullValue.doubleValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = col1[idx2] / col2[idx2];
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = col1[idx2] / col2[idx2];
        }
        internal override void Op(Int16[] col1, SByte[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var nvr = _resultColumn.NullValue.floatValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = col1[idx2] / col2[idx2];
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = col1[idx2] / col2[idx2];
        }
        internal override void Op(Int16[] col1, SByte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var nvr = _resultColumn.NullValue.decimalValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (decimal)(col1[idx2] / col2[idx2]);
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (decimal)(col1[idx2] / col2[idx2]);
        }


        /// <summary>
        /// The byte divisor is 0 to 255 and promoted to int. Only 0 throws, and the quotient's sign
        /// always follows col1.
        /// </summary>
        internal override void Op(Int16[] col1, Byte[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.byteValue : (byte)0;
                var nvr = _resultColumn.NullValue.longValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = col1[idx2] / col2[idx2];
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = col1[idx2] / col2[idx2];
        }
        internal override void Op(Int16[] col1, Byte[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.byteValue : (byte)0;
                var nvr = _resultColumn.NullValue.intValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = col1[idx2] / col2[idx2];
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = col1[idx2] / col2[idx2];
        }
        /// <summary>
        /// A byte divisor is never negative, so the quotient keeps col1's sign and never exceeds
        /// its size. This cast never loses bits.
        /// </summary>
        internal override void Op(Int16[] col1, Byte[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.byteValue : (byte)0;
                var nvr = _resultColumn.NullValue.shortValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (short)(col1[idx2] / col2[idx2]);
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (short)(col1[idx2] / col2[idx2]);
        }
        /// <summary>
        /// Quotients outside -128 to 127 wrap. 255 / 1 is stored as -1.
        /// </summary>
        internal override void Op(Int16[] col1, Byte[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.byteValue : (byte)0;
                var nvr = _resultColumn.NullValue.sbyteValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (sbyte)(col1[idx2] / col2[idx2]);
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (sbyte)(col1[idx2] / col2[idx2]);
        }
        /// <summary>
        /// Negative dividends give negative quotients that wrap. -1 / 1 is stored as 255.
        /// </summary>
        internal override void Op(Int16[] col1, Byte[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.byteValue : (byte)0;
                var nvr = _resultColumn.NullValue.byteValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (byte)(col1[idx2] / col2[idx2]);
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (byte)(col1[idx2] / col2[idx2]);
        }
        internal override void Op(Int16[] col1, Byte[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.byteValue : (byte)0;
                var nvr = _resultColumn.NullValue.charValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (char)(col1[idx2] / col2[idx2]);
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (char)(col1[idx2] / col2[idx2]);
        }
        internal override void Op(Int16[] col1, Byte[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.byteValue : (byte)0;
                var nvr = _resultColumn.NullValue.doubleValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = col1[idx2] / col2[idx2];
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = col1[idx2] / col2[idx2];
        }
        internal override void Op(Int16[] col1, Byte[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.byteValue : (byte)0;
                var nvr = _resultColumn.NullValue.floatValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = col1[idx2] / col2[idx2];
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = col1[idx2] / col2[idx2];
        }
        internal override void Op(Int16[] col1, Byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.byteValue : (byte)0;
                var nvr = _resultColumn.NullValue.decimalValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (decimal)(col1[idx2] / col2[idx2]);
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (decimal)(col1[idx2] / col2[idx2]);
        }


        /// <summary>
        /// The char divisor counts as its code unit, 0 to 65535, promoted to int. A divisor of
        /// 32768 or more gives 0 for every row except -32768 / 32768 = -1.
        /// </summary>
        internal override void Op(Int16[] col1, Char[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.charValue : (char)0;
                var nvr = _resultColumn.NullValue.longValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = col1[idx2] / col2[idx2];
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = col1[idx2] / col2[idx2];
        }
        internal override void Op(Int16[] col1, Char[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.charValue : (char)0;
                var nvr = _resultColumn.NullValue.intValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = col1[idx2] / col2[idx2];
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = col1[idx2] / col2[idx2];
        }
        /// <summary>
        /// As with a byte divisor, a char divisor is never negative, so the quotient always fits in
        /// a short.
        /// </summary>
        internal override void Op(Int16[] col1, Char[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.charValue : (char)0;
                var nvr = _resultColumn.NullValue.shortValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (short)(col1[idx2] / col2[idx2]);
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (short)(col1[idx2] / col2[idx2]);
        }
        /// <summary>
        /// Quotients outside -128 to 127 wrap. 1000 / 4 = 250 is stored as -6.
        /// </summary>
        internal override void Op(Int16[] col1, Char[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.charValue : (char)0;
                var nvr = _resultColumn.NullValue.sbyteValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (sbyte)(col1[idx2] / col2[idx2]);
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (sbyte)(col1[idx2] / col2[idx2]);
        }
        /// <summary>
        /// Only negative dividends wrap, since the divisor is never negative. -10 / 5 = -2 is
        /// stored as 254.
        /// </summary>
        internal override void Op(Int16[] col1, Char[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.charValue : (char)0;
                var nvr = _resultColumn.NullValue.byteValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (byte)(col1[idx2] / col2[idx2]);
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (byte)(col1[idx2] / col2[idx2]);
        }
        /// <summary>
        /// Negative quotients become code units above 32767. -1 / 1 is stored as 65535.
        /// </summary>
        internal override void Op(Int16[] col1, Char[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.charValue : (char)0;
                var nvr = _resultColumn.NullValue.charValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = (char)(col1[idx2] / col2[idx2]);
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = (char)(col1[idx2] / col2[idx2]);
        }
        /// <summary>
        /// The quotient is truncated before conversion. 5 divided by code unit 2 stores 2.0.
        /// </summary>
        internal override void Op(Int16[] col1, Char[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.charValue : (char)0;
                var nvr = _resultColumn.NullValue.doubleValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = col1[idx2] / col2[idx2];
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = col1[idx2] / col2[idx2];
        }
        /// <summary>
        /// Every quotient here is within the short range and exact in float. The only loss is the
        /// truncated fraction.
        /// </summary>
        internal override void Op(Int16[] col1, Char[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                var ac1 = _columns[0].AllowNull;
                var ac2 = _columns[1].AllowNull;
                var nv1 = ac1 ? _columns[0].NullValue.shortValue : (short)0;
                var nv2 = ac2 ? _columns[1].NullValue.charValue : (char)0;
                var nvr = _resultColumn.NullValue.floatValue;
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    if (ac1 && nv1 == col1[idx2] || ac2 && nv2 == col2[idx2]) 
                        res[idx2] = nvr;
                    else
                        res[idx2] = col1[idx2] / col2[idx2];
            }
            else
                for (int idx2 = 0; idx2 < count && !_cancelled; idx2++)
                    res[idx2] = col1[idx2] / col2[idx2];
        }

        #endregion
    }
}
