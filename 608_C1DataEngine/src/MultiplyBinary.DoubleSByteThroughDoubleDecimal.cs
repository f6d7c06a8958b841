namespace C1.DataEngine
{
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class MultiplyBinary : BinaryOperation
    {
        internal override void Op(double[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                sbyte nullValue2 = col2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                char nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                sbyte nullValue2 = col2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                double nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                sbyte nullValue2 = col2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                float nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                sbyte nullValue2 = col2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                byte nullValue2 = col2Null ? _columns[1].NullValue.byteValue : (byte)0;
                long nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                byte nullValue2 = col2Null ? _columns[1].NullValue.byteValue : (byte)0;
                int nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                byte nullValue2 = col2Null ? _columns[1].NullValue.byteValue : (byte)0;
                short nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                byte nullValue2 = col2Null ? _columns[1].NullValue.byteValue : (byte)0;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                byte nullValue2 = col2Null ? _columns[1].NullValue.byteValue : (byte)0;
                byte nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                byte nullValue2 = col2Null ? _columns[1].NullValue.byteValue : (byte)0;
                char nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                byte nullValue2 = col2Null ? _columns[1].NullValue.byteValue : (byte)0;
                double nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                byte nullValue2 = col2Null ? _columns[1].NullValue.byteValue : (byte)0;
                float nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                byte nullValue2 = col2Null ? _columns[1].NullValue.byteValue : (byte)0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                char nullValue2 = col2Null ? _columns[1].NullValue.charValue : '\0';
                long nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                char nullValue2 = col2Null ? _columns[1].NullValue.charValue : '\0';
                int nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                char nullValue2 = col2Null ? _columns[1].NullValue.charValue : '\0';
                short nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                char nullValue2 = col2Null ? _columns[1].NullValue.charValue : '\0';
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                char nullValue2 = col2Null ? _columns[1].NullValue.charValue : '\0';
                byte nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                char nullValue2 = col2Null ? _columns[1].NullValue.charValue : '\0';
                char nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                char nullValue2 = col2Null ? _columns[1].NullValue.charValue : '\0';
                double nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                char nullValue2 = col2Null ? _columns[1].NullValue.charValue : '\0';
                float nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                char nullValue2 = col2Null ? _columns[1].NullValue.charValue : '\0';
                decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                double nullValue2 = col2Null ? _columns[1].NullValue.doubleValue : 0;
                long nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                double nullValue2 = col2Null ? _columns[1].NullValue.doubleValue : 0;
                int nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                double nullValue2 = col2Null ? _columns[1].NullValue.doubleValue : 0;
                short nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                double nullValue2 = col2Null ? _columns[1].NullValue.doubleValue : 0;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                double nullValue2 = col2Null ? _columns[1].NullValue.doubleValue : 0;
                byte nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                double nullValue2 = col2Null ? _columns[1].NullValue.doubleValue : 0;
                char nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                double nullValue2 = col2Null ? _columns[1].NullValue.doubleValue : 0;
                double nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                double nullValue2 = col2Null ? _columns[1].NullValue.doubleValue : 0;
                float nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                double nullValue2 = col2Null ? _columns[1].NullValue.doubleValue : 0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                float nullValue2 = col2Null ? _columns[1].NullValue.floatValue : 0;
                long nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                float nullValue2 = col2Null ? _columns[1].NullValue.floatValue : 0;
                int nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                float nullValue2 = col2Null ? _columns[1].NullValue.floatValue : 0;
                short nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                float nullValue2 = col2Null ? _columns[1].NullValue.floatValue : 0;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                float nullValue2 = col2Null ? _columns[1].NullValue.floatValue : 0;
                byte nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                float nullValue2 = col2Null ? _columns[1].NullValue.floatValue : 0;
                char nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                float nullValue2 = col2Null ? _columns[1].NullValue.floatValue : 0;
                double nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                float nullValue2 = col2Null ? _columns[1].NullValue.floatValue : 0;
                float nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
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

        internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                float nullValue2 = col2Null ? _columns[1].NullValue.floatValue : 0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                decimal nullValue2 = col2Null ? _columns[1].NullValue.decimalValue : decimal.Zero;
                long nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (long)(col1[i] * (double)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] * (double)col2[i]);
            }
        }

        internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                decimal nullValue2 = col2Null ? _columns[1].NullValue.decimalValue : decimal.Zero;
                int nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (int)(col1[i] * (double)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] * (double)col2[i]);
            }
        }

        internal override void Op(double[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                double nullValue1 = col1Null ? _columns[0].NullValue.doubleValue : 0;
                decimal nullValue2 = col2Null ? _columns[1].NullValue.decimalValue : decimal.Zero;
                short nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1Null && nullValue1 == col1[i]) || (col2Null && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (short)(col1[i] * (double)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * (double)col2[i]);
            }
        }
    }
}
