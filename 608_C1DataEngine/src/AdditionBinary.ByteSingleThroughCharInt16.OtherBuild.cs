#if SILVERLIGHT
#else
#endif


namespace C1.DataEngine
{
    internal class AdditionBinary : BinaryArrayOperation
    {
        internal override void Op(byte[] col1, float[] col2, float[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                byte val0 = allowNull0 ? _operands[0].NullValue.ByteValue : (byte)0;
                float val1 = allowNull1 ? _operands[1].NullValue.SingleValue : (float)0;
                float val2 = _returnValue.NullValue.SingleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                byte val0 = allowNull0 ? _operands[0].NullValue.ByteValue : (byte)0;
                float val1 = allowNull1 ? _operands[1].NullValue.SingleValue : (float)0;
                decimal val2 = _returnValue.NullValue.DecimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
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

        internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                byte val0 = allowNull0 ? _operands[0].NullValue.ByteValue : (byte)0;
                decimal val1 = allowNull1 ? _operands[1].NullValue.DecimalValue : (decimal)0;
                long val2 = _returnValue.NullValue.Int64Value;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] + (byte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] + (byte)col2[i]);
                }
            }
        }

        internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                byte val0 = allowNull0 ? _operands[0].NullValue.ByteValue : (byte)0;
                decimal val1 = allowNull1 ? _operands[1].NullValue.DecimalValue : (decimal)0;
                int val2 = _returnValue.NullValue.Int32Value;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + (byte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] + (byte)col2[i]);
                }
            }
        }

        internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                byte val0 = allowNull0 ? _operands[0].NullValue.ByteValue : (byte)0;
                decimal val1 = allowNull1 ? _operands[1].NullValue.DecimalValue : (decimal)0;
                short val2 = _returnValue.NullValue.Int16Value;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + (byte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] + (byte)col2[i]);
                }
            }
        }

        internal override void Op(byte[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                byte val0 = allowNull0 ? _operands[0].NullValue.ByteValue : (byte)0;
                decimal val1 = allowNull1 ? _operands[1].NullValue.DecimalValue : (decimal)0;
                sbyte val2 = _returnValue.NullValue.SByteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + (byte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] + (byte)col2[i]);
                }
            }
        }

        internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                byte val0 = allowNull0 ? _operands[0].NullValue.ByteValue : (byte)0;
                decimal val1 = allowNull1 ? _operands[1].NullValue.DecimalValue : (decimal)0;
                byte val2 = _returnValue.NullValue.ByteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + (byte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] + (byte)col2[i]);
                }
            }
        }

        internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                byte val0 = allowNull0 ? _operands[0].NullValue.ByteValue : (byte)0;
                decimal val1 = allowNull1 ? _operands[1].NullValue.DecimalValue : (decimal)0;
                char val2 = _returnValue.NullValue.CharValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + (byte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] + (byte)col2[i]);
                }
            }
        }

        internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                byte val0 = allowNull0 ? _operands[0].NullValue.ByteValue : (byte)0;
                decimal val1 = allowNull1 ? _operands[1].NullValue.DecimalValue : (decimal)0;
                double val2 = _returnValue.NullValue.DoubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                byte val0 = allowNull0 ? _operands[0].NullValue.ByteValue : (byte)0;
                decimal val1 = allowNull1 ? _operands[1].NullValue.DecimalValue : (decimal)0;
                float val2 = _returnValue.NullValue.SingleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + (byte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] + (byte)col2[i]);
                }
            }
        }

        internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                byte val0 = allowNull0 ? _operands[0].NullValue.ByteValue : (byte)0;
                decimal val1 = allowNull1 ? _operands[1].NullValue.DecimalValue : (decimal)0;
                decimal val2 = _returnValue.NullValue.DecimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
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

        internal override void Op(char[] col1, long[] col2, long[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                long val1 = allowNull1 ? _operands[1].NullValue.Int64Value : (long)0;
                long val2 = _returnValue.NullValue.Int64Value;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(char[] col1, long[] col2, int[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                long val1 = allowNull1 ? _operands[1].NullValue.Int64Value : (long)0;
                int val2 = _returnValue.NullValue.Int32Value;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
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

        internal override void Op(char[] col1, long[] col2, short[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                long val1 = allowNull1 ? _operands[1].NullValue.Int64Value : (long)0;
                short val2 = _returnValue.NullValue.Int16Value;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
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

        internal override void Op(char[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                long val1 = allowNull1 ? _operands[1].NullValue.Int64Value : (long)0;
                sbyte val2 = _returnValue.NullValue.SByteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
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

        internal override void Op(char[] col1, long[] col2, byte[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                long val1 = allowNull1 ? _operands[1].NullValue.Int64Value : (long)0;
                byte val2 = _returnValue.NullValue.ByteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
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

        internal override void Op(char[] col1, long[] col2, char[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                long val1 = allowNull1 ? _operands[1].NullValue.Int64Value : (long)0;
                char val2 = _returnValue.NullValue.CharValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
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

        internal override void Op(char[] col1, long[] col2, double[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                long val1 = allowNull1 ? _operands[1].NullValue.Int64Value : (long)0;
                double val2 = _returnValue.NullValue.DoubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(char[] col1, long[] col2, float[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                long val1 = allowNull1 ? _operands[1].NullValue.Int64Value : (long)0;
                float val2 = _returnValue.NullValue.SingleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                long val1 = allowNull1 ? _operands[1].NullValue.Int64Value : (long)0;
                decimal val2 = _returnValue.NullValue.DecimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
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

        internal override void Op(char[] col1, int[] col2, long[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                int val1 = allowNull1 ? _operands[1].NullValue.Int32Value : (int)0;
                long val2 = _returnValue.NullValue.Int64Value;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(char[] col1, int[] col2, int[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                int val1 = allowNull1 ? _operands[1].NullValue.Int32Value : (int)0;
                int val2 = _returnValue.NullValue.Int32Value;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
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

        internal override void Op(char[] col1, int[] col2, short[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                int val1 = allowNull1 ? _operands[1].NullValue.Int32Value : (int)0;
                short val2 = _returnValue.NullValue.Int16Value;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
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

        internal override void Op(char[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                int val1 = allowNull1 ? _operands[1].NullValue.Int32Value : (int)0;
                sbyte val2 = _returnValue.NullValue.SByteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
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

        internal override void Op(char[] col1, int[] col2, byte[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                int val1 = allowNull1 ? _operands[1].NullValue.Int32Value : (int)0;
                byte val2 = _returnValue.NullValue.ByteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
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

        internal override void Op(char[] col1, int[] col2, char[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                int val1 = allowNull1 ? _operands[1].NullValue.Int32Value : (int)0;
                char val2 = _returnValue.NullValue.CharValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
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

        internal override void Op(char[] col1, int[] col2, double[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                int val1 = allowNull1 ? _operands[1].NullValue.Int32Value : (int)0;
                double val2 = _returnValue.NullValue.DoubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(char[] col1, int[] col2, float[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                int val1 = allowNull1 ? _operands[1].NullValue.Int32Value : (int)0;
                float val2 = _returnValue.NullValue.SingleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                int val1 = allowNull1 ? _operands[1].NullValue.Int32Value : (int)0;
                decimal val2 = _returnValue.NullValue.DecimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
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

        internal override void Op(char[] col1, short[] col2, long[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                short val1 = allowNull1 ? _operands[1].NullValue.Int16Value : (short)0;
                long val2 = _returnValue.NullValue.Int64Value;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (long)col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)col1[i] + col2[i];
                }
            }
        }

        internal override void Op(char[] col1, short[] col2, int[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                short val1 = allowNull1 ? _operands[1].NullValue.Int16Value : (short)0;
                int val2 = _returnValue.NullValue.Int32Value;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (int)col1[i] + col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)col1[i] + col2[i];
                }
            }
        }

        internal override void Op(char[] col1, short[] col2, short[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                short val1 = allowNull1 ? _operands[1].NullValue.Int16Value : (short)0;
                short val2 = _returnValue.NullValue.Int16Value;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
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

        internal override void Op(char[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_useNull)
            {
                bool allowNull0 = _operands[0].AllowNull;
                bool allowNull1 = _operands[1].AllowNull;
                char val0 = allowNull0 ? _operands[0].NullValue.CharValue : '\0';
                short val1 = allowNull1 ? _operands[1].NullValue.Int16Value : (short)0;
                sbyte val2 = _returnValue.NullValue.SByteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull0 && val0 == col1[i]) || (allowNull1 && val1 == col2[i]))
                    {
                        res[i] = val2;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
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
    }
}
