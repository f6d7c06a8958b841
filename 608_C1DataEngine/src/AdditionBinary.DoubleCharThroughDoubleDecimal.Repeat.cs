#if (!SILVERLIGHT && !WINDOWS_PHONE)|| WINDOWS_PHONE_81 || DEAKIN
#endif


namespace C1.DataEngine
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    class AdditionBinary : BinaryOperation
    {
        #region double
        internal unsafe override void Op(double[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                char n2 = b2 ? _columns[1].NullValue.charValue : '\0';

                long resNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                char n2 = b2 ? _columns[1].NullValue.charValue : '\0';

                int resNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                char n2 = b2 ? _columns[1].NullValue.charValue : '\0';

                short resNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                char n2 = b2 ? _columns[1].NullValue.charValue : '\0';

                sbyte resNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                char n2 = b2 ? _columns[1].NullValue.charValue : '\0';

                byte resNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                char n2 = b2 ? _columns[1].NullValue.charValue : '\0';

                char resNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                char n2 = b2 ? _columns[1].NullValue.charValue : '\0';

                double resNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (double)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                char n2 = b2 ? _columns[1].NullValue.charValue : '\0';

                float resNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                char n2 = b2 ? _columns[1].NullValue.charValue : '\0';

                decimal resNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }
        #endregion double
        #region double
        internal unsafe override void Op(double[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                double n2 = b2 ? _columns[1].NullValue.doubleValue : 0;

                long resNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                double n2 = b2 ? _columns[1].NullValue.doubleValue : 0;

                int resNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                double n2 = b2 ? _columns[1].NullValue.doubleValue : 0;

                short resNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                double n2 = b2 ? _columns[1].NullValue.doubleValue : 0;

                sbyte resNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                double n2 = b2 ? _columns[1].NullValue.doubleValue : 0;

                byte resNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                double n2 = b2 ? _columns[1].NullValue.doubleValue : 0;

                char resNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                double n2 = b2 ? _columns[1].NullValue.doubleValue : 0;

                double resNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (double)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                double n2 = b2 ? _columns[1].NullValue.doubleValue : 0;

                float resNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                double n2 = b2 ? _columns[1].NullValue.doubleValue : 0;

                decimal resNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }
        #endregion double
        #region double
        internal unsafe override void Op(double[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                float n2 = b2 ? _columns[1].NullValue.floatValue : 0;

                long resNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                float n2 = b2 ? _columns[1].NullValue.floatValue : 0;

                int resNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                float n2 = b2 ? _columns[1].NullValue.floatValue : 0;

                short resNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                float n2 = b2 ? _columns[1].NullValue.floatValue : 0;

                sbyte resNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                float n2 = b2 ? _columns[1].NullValue.floatValue : 0;

                byte resNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                float n2 = b2 ? _columns[1].NullValue.floatValue : 0;

                char resNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                float n2 = b2 ? _columns[1].NullValue.floatValue : 0;

                double resNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (double)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                float n2 = b2 ? _columns[1].NullValue.floatValue : 0;

                float resNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                float n2 = b2 ? _columns[1].NullValue.floatValue : 0;

                decimal resNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }
        #endregion double
        #region double
        internal unsafe override void Op(double[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                decimal n2 = b2 ? _columns[1].NullValue.decimalValue : 0;

                long resNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (long)(col1[i] + (double)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (long)(col1[i] + (double)col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                decimal n2 = b2 ? _columns[1].NullValue.decimalValue : 0;

                int resNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (int)(col1[i] + (double)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (int)(col1[i] + (double)col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                decimal n2 = b2 ? _columns[1].NullValue.decimalValue : 0;

                short resNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (short)(col1[i] + (double)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)(col1[i] + (double)col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                decimal n2 = b2 ? _columns[1].NullValue.decimalValue : 0;

                sbyte resNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (sbyte)(col1[i] + (double)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)(col1[i] + (double)col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                decimal n2 = b2 ? _columns[1].NullValue.decimalValue : 0;

                byte resNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (byte)(col1[i] + (double)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)(col1[i] + (double)col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                decimal n2 = b2 ? _columns[1].NullValue.decimalValue : 0;

                char resNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (char)(col1[i] + (double)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)(col1[i] + (double)col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                decimal n2 = b2 ? _columns[1].NullValue.decimalValue : 0;

                double resNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (double)(col1[i] + (double)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (double)(col1[i] + (double)col2[i]);
            }
        }
        internal unsafe override void Op(double[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                double n1 = b1 ? _columns[0].NullValue.doubleValue : 0;
                decimal n2 = b2 ? _columns[1].NullValue.decimalValue : 0;

                float resNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((b1 && (col1[i] == n1)) ||
                        (b2 && (col2[i] == n2)))
                        res[i] = resNull;
                    else
                        res[i] = (float)(col1[i] + (double)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (float)(col1[i] + (double)col2[i]);
            }
        }
        #endregion double
    }
}
