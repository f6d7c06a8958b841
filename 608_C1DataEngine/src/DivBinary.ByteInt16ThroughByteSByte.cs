using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if SMARTASSEMBLY
    [DoNotObfuscateType]
#endif
    partial class DivBinary : BinaryOperation
    {
        internal override void Op(byte[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                short col2Null = col2AllowNull ? _columns[1].NullValue.shortValue : default;
                sbyte resNull = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (sbyte) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte) (col1[i] / col2[i]);
            }
        }

        internal override void Op(byte[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                short col2Null = col2AllowNull ? _columns[1].NullValue.shortValue : default;
                byte resNull = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (byte) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte) (col1[i] / col2[i]);
            }
        }

        internal override void Op(byte[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                short col2Null = col2AllowNull ? _columns[1].NullValue.shortValue : default;
                char resNull = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (char) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char) (col1[i] / col2[i]);
            }
        }

        internal override void Op(byte[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                short col2Null = col2AllowNull ? _columns[1].NullValue.shortValue : default;
                double resNull = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        internal override void Op(byte[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                short col2Null = col2AllowNull ? _columns[1].NullValue.shortValue : default;
                float resNull = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        internal override void Op(byte[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                short col2Null = col2AllowNull ? _columns[1].NullValue.shortValue : default;
                decimal resNull = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (decimal) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal) (col1[i] / col2[i]);
            }
        }

        internal override void Op(byte[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                sbyte col2Null = col2AllowNull ? _columns[1].NullValue.sbyteValue : default;
                long resNull = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        internal override void Op(byte[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                sbyte col2Null = col2AllowNull ? _columns[1].NullValue.sbyteValue : default;
                int resNull = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        internal override void Op(byte[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                sbyte col2Null = col2AllowNull ? _columns[1].NullValue.sbyteValue : default;
                short resNull = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (short) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short) (col1[i] / col2[i]);
            }
        }

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                sbyte col2Null = col2AllowNull ? _columns[1].NullValue.sbyteValue : default;
                sbyte resNull = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (sbyte) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                sbyte col2Null = col2AllowNull ? _columns[1].NullValue.sbyteValue : default;
                byte resNull = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (byte) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                sbyte col2Null = col2AllowNull ? _columns[1].NullValue.sbyteValue : default;
                char resNull = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (char) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                sbyte col2Null = col2AllowNull ? _columns[1].NullValue.sbyteValue : default;
                double resNull = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                sbyte col2Null = col2AllowNull ? _columns[1].NullValue.sbyteValue : default;
                float resNull = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                sbyte col2Null = col2AllowNull ? _columns[1].NullValue.sbyteValue : default;
                decimal resNull = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (decimal) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                byte col2Null = col2AllowNull ? _columns[1].NullValue.byteValue : default;
                long resNull = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                byte col2Null = col2AllowNull ? _columns[1].NullValue.byteValue : default;
                int resNull = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                byte col2Null = col2AllowNull ? _columns[1].NullValue.byteValue : default;
                short resNull = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (short) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                byte col2Null = col2AllowNull ? _columns[1].NullValue.byteValue : default;
                sbyte resNull = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (sbyte) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                byte col2Null = col2AllowNull ? _columns[1].NullValue.byteValue : default;
                byte resNull = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (byte) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                byte col2Null = col2AllowNull ? _columns[1].NullValue.byteValue : default;
                char resNull = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (char) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                byte col2Null = col2AllowNull ? _columns[1].NullValue.byteValue : default;
                double resNull = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                byte col2Null = col2AllowNull ? _columns[1].NullValue.byteValue : default;
                float resNull = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                byte col2Null = col2AllowNull ? _columns[1].NullValue.byteValue : default;
                decimal resNull = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (decimal) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                char col2Null = col2AllowNull ? _columns[1].NullValue.charValue : default;
                long resNull = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                char col2Null = col2AllowNull ? _columns[1].NullValue.charValue : default;
                int resNull = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                char col2Null = col2AllowNull ? _columns[1].NullValue.charValue : default;
                short resNull = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (short) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                char col2Null = col2AllowNull ? _columns[1].NullValue.charValue : default;
                sbyte resNull = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (sbyte) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                char col2Null = col2AllowNull ? _columns[1].NullValue.charValue : default;
                byte resNull = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (byte) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                char col2Null = col2AllowNull ? _columns[1].NullValue.charValue : default;
                char resNull = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (char) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                char col2Null = col2AllowNull ? _columns[1].NullValue.charValue : default;
                double resNull = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                char col2Null = col2AllowNull ? _columns[1].NullValue.charValue : default;
                float resNull = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                char col2Null = col2AllowNull ? _columns[1].NullValue.charValue : default;
                decimal resNull = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (decimal) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : default;
                long resNull = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (long) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : default;
                int resNull = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (int) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : default;
                short resNull = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (short) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : default;
                sbyte resNull = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (sbyte) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : default;
                byte resNull = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (byte) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : default;
                char resNull = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (char) (ushort) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char) (ushort) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : default;
                double resNull = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : default;
                float resNull = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (float) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : default;
                decimal resNull = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (decimal) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal) (col1[i] / col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : default;
                float col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : default;
                long resNull = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (long) (col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long) (col1[i] / col2[i]);
            }
        }
#endif
    }
}
