#if !DE_BUILD
using System.Reflection;
using SmartAssembly.Attributes;
#endif

#if !DE_BUILD
[assembly: Obfuscation(Feature = "ctrl flow", Exclude = true)]
#endif

namespace C1.DataEngine
{
	#region MultiplyBinary

#if !DE_BUILD
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
#endif
    internal partial class MultiplyBinary : BinaryOperation
    {
        internal override void Op(decimal[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                byte nv2 = b2 ? _columns[1].NullValue.byteValue : (byte)0, nvr = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (byte)((byte)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)((byte)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                byte nv2 = b2 ? _columns[1].NullValue.byteValue : (byte)0;
                char nvr = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (char)((byte)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)((byte)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                byte nv2 = b2 ? _columns[1].NullValue.byteValue : (byte)0;
                double nvr = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (byte)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)col1[i] * col2[i];
            }
        }
        
        internal override void Op(decimal[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                byte nv2 = b2 ? _columns[1].NullValue.byteValue : (byte)0;
                float nvr = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (byte)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)col1[i] * col2[i];
            }
        }
        
        internal override void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                byte nv2 = b2 ? _columns[1].NullValue.byteValue : (byte)0;
                decimal nvr = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }
        
        internal override void Op(decimal[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                char nv2 = b2 ? _columns[1].NullValue.charValue : '\0';
                long nvr = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (char)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)col1[i] * col2[i];
            }
        }
        
        internal override void Op(decimal[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                char nv2 = b2 ? _columns[1].NullValue.charValue : '\0';
                int nvr = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (char)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)col1[i] * col2[i];
            }
        }
        
        internal override void Op(decimal[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                char nv2 = b2 ? _columns[1].NullValue.charValue : '\0';
                short nvr = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (short)((char)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)((char)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                char nv2 = b2 ? _columns[1].NullValue.charValue : '\0';
                sbyte nvr = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (sbyte)((char)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)((char)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                char nv2 = b2 ? _columns[1].NullValue.charValue : '\0';
                byte nvr = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (byte)((char)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)((char)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                char nv2 = b2 ? _columns[1].NullValue.charValue : '\0', nvr = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (char)((char)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)((char)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                char nv2 = b2 ? _columns[1].NullValue.charValue : '\0';
                double nvr = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (char)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)col1[i] * col2[i];
            }
        }
        
        internal override void Op(decimal[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                char nv2 = b2 ? _columns[1].NullValue.charValue : '\0';
                float nvr = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (char)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)col1[i] * col2[i];
            }
        }
        
        internal override void Op(decimal[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                char nv2 = b2 ? _columns[1].NullValue.charValue : '\0';
                decimal nvr = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }
        
        internal override void Op(decimal[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                double nv2 = b2 ? _columns[1].NullValue.doubleValue : 0;
                long nvr = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (long)((double)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)((double)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                double nv2 = b2 ? _columns[1].NullValue.doubleValue : 0;
                int nvr = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (int)((double)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)((double)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                double nv2 = b2 ? _columns[1].NullValue.doubleValue : 0;
                short nvr = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (short)((double)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)((double)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                double nv2 = b2 ? _columns[1].NullValue.doubleValue : 0;
                sbyte nvr = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (sbyte)((double)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)((double)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                double nv2 = b2 ? _columns[1].NullValue.doubleValue : 0;
                byte nvr = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (byte)((double)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)((double)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                double nv2 = b2 ? _columns[1].NullValue.doubleValue : 0;
                char nvr = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (char)((double)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)((double)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                double nv2 = b2 ? _columns[1].NullValue.doubleValue : 0, nvr = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (double)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)col1[i] * col2[i];
            }
        }
        
        internal override void Op(decimal[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                double nv2 = b2 ? _columns[1].NullValue.doubleValue : 0;
                float nvr = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (float)((double)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)((double)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                double nv2 = b2 ? _columns[1].NullValue.doubleValue : 0;
                decimal nvr = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (decimal)((double)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)((double)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                float nv2 = b2 ? _columns[1].NullValue.floatValue : 0f;
                long nvr = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (long)((float)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)((float)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                float nv2 = b2 ? _columns[1].NullValue.floatValue : 0;
                int nvr = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (int)((float)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)((float)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                float nv2 = b2 ? _columns[1].NullValue.floatValue : 0;
                short nvr = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (short)((float)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)((float)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                float nv2 = b2 ? _columns[1].NullValue.floatValue : 0;
                sbyte nvr = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (sbyte)((float)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)((float)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                float nv2 = b2 ? _columns[1].NullValue.floatValue : 0;
                byte nvr = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (byte)((float)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)((float)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                float nv2 = b2 ? _columns[1].NullValue.floatValue : 0;
                char nvr = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (char)((float)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)((float)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                float nv2 = b2 ? _columns[1].NullValue.floatValue : 0;
                double nvr = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (float)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)col1[i] * col2[i];
            }
        }
        
        internal override void Op(decimal[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                float nv2 = b2 ? _columns[1].NullValue.floatValue : 0, nvr = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (float)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)col1[i] * col2[i];
            }
        }
        
        internal override void Op(decimal[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m;
                float nv2 = b2 ? _columns[1].NullValue.floatValue : 0;
                decimal nvr = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (decimal)((float)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)((float)col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m, nv2 = b2 ? _columns[1].NullValue.decimalValue : 0m;
                long nvr = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m, nv2 = b2 ? _columns[1].NullValue.decimalValue : 0m;
                int nvr = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m, nv2 = b2 ? _columns[1].NullValue.decimalValue : 0m;
                short nvr = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m, nv2 = b2 ? _columns[1].NullValue.decimalValue : 0m;
                sbyte nvr = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m, nv2 = b2 ? _columns[1].NullValue.decimalValue : 0m;
                byte nvr = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m, nv2 = b2 ? _columns[1].NullValue.decimalValue : 0m;
                char nvr = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m, nv2 = b2 ? _columns[1].NullValue.decimalValue : 0m;
                double nvr = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (double)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m, nv2 = b2 ? _columns[1].NullValue.decimalValue : 0m;
                float nvr = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (float)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] * col2[i]);
            }
        }
        
        internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                decimal nv1 = b1 ? _columns[0].NullValue.decimalValue : 0m, nv2 = b2 ? _columns[1].NullValue.decimalValue : 0m, nvr = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }
        
    }
	#endregion
}
