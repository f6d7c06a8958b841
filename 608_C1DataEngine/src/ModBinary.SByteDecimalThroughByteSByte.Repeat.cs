using System;

#if ASPNETCORE
using C1.AspNetCore.DataEngine;
#else
#endif
#if (WinCE && !WindowsCE) || MONO_TOUCH
using String = System.Text.StringBuilder;
#endif

namespace C1.DataEngine
{
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ModBinary : BinaryOperation
    {
        internal override void Op(sbyte[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                sbyte col1Null = col1Nulls ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal col2Null = col2Nulls ? _columns[1].NullValue.decimalValue : 0;
                byte resCol = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = (byte)(col1[i] % ((sbyte)col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % ((sbyte)col2[i]));
            }
        }
        internal override void Op(sbyte[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                sbyte col1Null = col1Nulls ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal col2Null = col2Nulls ? _columns[1].NullValue.decimalValue : 0;
                char resCol = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = (char)(col1[i] % ((sbyte)col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % ((sbyte)col2[i]));
            }
        }
        internal override void Op(sbyte[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                sbyte col1Null = col1Nulls ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal col2Null = col2Nulls ? _columns[1].NullValue.decimalValue : 0;
                double resCol = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = col1[i] % ((sbyte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % ((sbyte)col2[i]);
            }
        }
        internal override void Op(sbyte[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                sbyte col1Null = col1Nulls ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal col2Null = col2Nulls ? _columns[1].NullValue.decimalValue : 0;
                float resCol = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = col1[i] % ((sbyte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % ((sbyte)col2[i]);
            }
        }
        internal override void Op(sbyte[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                sbyte col1Null = col1Nulls ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal col2Null = col2Nulls ? _columns[1].NullValue.decimalValue : 0;
                decimal resCol = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
        internal override void Op(byte[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                long col2Null = col2Nulls ? _columns[1].NullValue.longValue : 0;
                long resCol = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = ((long)col1[i]) % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = ((long)col1[i]) % col2[i];
            }
        }
        internal override void Op(byte[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                long col2Null = col2Nulls ? _columns[1].NullValue.longValue : 0;
                int resCol = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = (int)(((long)col1[i]) % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(((long)col1[i]) % col2[i]);
            }
        }
        internal override void Op(byte[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                long col2Null = col2Nulls ? _columns[1].NullValue.longValue : 0;
                short resCol = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = (short)(((long)col1[i]) % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(((long)col1[i]) % col2[i]);
            }
        }
        internal override void Op(byte[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                long col2Null = col2Nulls ? _columns[1].NullValue.longValue : 0;
                sbyte resCol = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = (sbyte)(((long)col1[i]) % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(((long)col1[i]) % col2[i]);
            }
        }
        internal override void Op(byte[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                long col2Null = col2Nulls ? _columns[1].NullValue.longValue : 0;
                byte resCol = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = (byte)(((long)col1[i]) % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(((long)col1[i]) % col2[i]);
            }
        }
        internal override void Op(byte[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                long col2Null = col2Nulls ? _columns[1].NullValue.longValue : 0;
                char resCol = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = (char)(((long)col1[i]) % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(((long)col1[i]) % col2[i]);
            }
        }
        internal override void Op(byte[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                long col2Null = col2Nulls ? _columns[1].NullValue.longValue : 0;
                double resCol = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = ((long)col1[i]) % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = ((long)col1[i]) % col2[i];
            }
        }
        internal override void Op(byte[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                long col2Null = col2Nulls ? _columns[1].NullValue.longValue : 0;
                float resCol = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = ((long)col1[i]) % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = ((long)col1[i]) % col2[i];
            }
        }
        internal override void Op(byte[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                long col2Null = col2Nulls ? _columns[1].NullValue.longValue : 0;
                decimal resCol = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = (decimal)(((long)col1[i]) % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(((long)col1[i]) % col2[i]);
            }
        }
        internal override void Op(byte[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                int col2Null = col2Nulls ? _columns[1].NullValue.intValue : 0;
                long resCol = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = col1[i] % ((long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % ((long)col2[i]);
            }
        }
        internal override void Op(byte[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                int col2Null = col2Nulls ? _columns[1].NullValue.intValue : 0;
                int resCol = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
        internal override void Op(byte[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                int col2Null = col2Nulls ? _columns[1].NullValue.intValue : 0;
                short resCol = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }
        internal override void Op(byte[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                int col2Null = col2Nulls ? _columns[1].NullValue.intValue : 0;
                sbyte resCol = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }
        internal override void Op(byte[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                int col2Null = col2Nulls ? _columns[1].NullValue.intValue : 0;
                byte resCol = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }
        internal override void Op(byte[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                int col2Null = col2Nulls ? _columns[1].NullValue.intValue : 0;
                char resCol = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
            }
        }
        internal override void Op(byte[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                int col2Null = col2Nulls ? _columns[1].NullValue.intValue : 0;
                double resCol = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
        internal override void Op(byte[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                int col2Null = col2Nulls ? _columns[1].NullValue.intValue : 0;
                float resCol = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
        internal override void Op(byte[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                int col2Null = col2Nulls ? _columns[1].NullValue.intValue : 0;
                decimal resCol = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }
        internal override void Op(byte[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                short col2Null = col2Nulls ? _columns[1].NullValue.shortValue : (short)0;
                long resCol = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = col1[i] % ((long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % ((long)col2[i]);
            }
        }
        internal override void Op(byte[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                short col2Null = col2Nulls ? _columns[1].NullValue.shortValue : (short)0;
                int resCol = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
        internal override void Op(byte[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                short col2Null = col2Nulls ? _columns[1].NullValue.shortValue : (short)0;
                short resCol = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }
        internal override void Op(byte[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                short col2Null = col2Nulls ? _columns[1].NullValue.shortValue : (short)0;
                sbyte resCol = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }
        internal override void Op(byte[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                short col2Null = col2Nulls ? _columns[1].NullValue.shortValue : (short)0;
                byte resCol = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }
        internal override void Op(byte[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                short col2Null = col2Nulls ? _columns[1].NullValue.shortValue : (short)0;
                char resCol = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
            }
        }
        internal override void Op(byte[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                short col2Null = col2Nulls ? _columns[1].NullValue.shortValue : (short)0;
                double resCol = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
        internal override void Op(byte[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                short col2Null = col2Nulls ? _columns[1].NullValue.shortValue : (short)0;
                float resCol = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
        internal override void Op(byte[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                short col2Null = col2Nulls ? _columns[1].NullValue.shortValue : (short)0;
                decimal resCol = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }
        internal override void Op(byte[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte col2Null = col2Nulls ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                long resCol = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = col1[i] % ((long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % ((long)col2[i]);
            }
        }
        internal override void Op(byte[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte col2Null = col2Nulls ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                int resCol = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
        internal override void Op(byte[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Nulls = _columns[0].AllowNull;
                bool col2Nulls = _columns[1].AllowNull;
                byte col1Null = col1Nulls ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte col2Null = col2Nulls ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short resCol = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (col1Nulls && col1Null == col1[i] || col2Nulls && col2Null == col2[i])
                    {
                        res[i] = resCol;
                        continue;
                    }
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }
    }
}
