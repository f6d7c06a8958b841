using SmartAssembly.Attributes;
using System.Reflection;
#if !EXCLUDE_ASYNC
#endif

namespace C1.DataEngine
{
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    partial class AdditionBinary : BinaryOperation
    {
        internal override void Op(sbyte[] col1,byte[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                byte b2 = flag2 ? this._columns[1].NullValue.byteValue : (byte)0;
                double value = this._resultColumn.NullValue.doubleValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] + (int)col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (double)(col1[j] + (int)col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,byte[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                byte b2 = flag2 ? this._columns[1].NullValue.byteValue : (byte)0;
                float value = this._resultColumn.NullValue.floatValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (float)(col1[j] + col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,byte[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                byte b2 = flag2 ? this._columns[1].NullValue.byteValue : (byte)0;
                decimal value = this._resultColumn.NullValue.decimalValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + (int)col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (decimal)(col1[j] + (int)col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,char[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                char c = flag2 ? this._columns[1].NullValue.charValue : '\0';
                long value = this._resultColumn.NullValue.longValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && c == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] + (int)col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (long)(col1[j] + (int)col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,char[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                char c = flag2 ? this._columns[1].NullValue.charValue : '\0';
                int value = this._resultColumn.NullValue.intValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && c == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (int)(col1[j] + col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,char[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                char c = flag2 ? this._columns[1].NullValue.charValue : '\0';
                short value = this._resultColumn.NullValue.shortValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && c == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + (int)col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (short)(col1[j] + (int)col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,char[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                char c = flag2 ? this._columns[1].NullValue.charValue : '\0';
                sbyte value = this._resultColumn.NullValue.sbyteValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && c == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + (int)col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (sbyte)(col1[j] + (int)col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,char[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                char c = flag2 ? this._columns[1].NullValue.charValue : '\0';
                byte value = this._resultColumn.NullValue.byteValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && c == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + (int)col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (byte)(col1[j] + (int)col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,char[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                char c = flag2 ? this._columns[1].NullValue.charValue : '\0';
                char c2 = this._resultColumn.NullValue.charValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && c == col2[i]))
                    {
                        res[i] = c2;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + (int)col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (char)(col1[j] + (int)col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,char[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                char c = flag2 ? this._columns[1].NullValue.charValue : '\0';
                double value = this._resultColumn.NullValue.doubleValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && c == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] + (int)col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (double)(col1[j] + (int)col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,char[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                char c = flag2 ? this._columns[1].NullValue.charValue : '\0';
                float value = this._resultColumn.NullValue.floatValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && c == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (float)(col1[j] + col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,char[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                char c = flag2 ? this._columns[1].NullValue.charValue : '\0';
                decimal value = this._resultColumn.NullValue.decimalValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && c == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + (int)col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (decimal)(col1[j] + (int)col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,double[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                double num = flag2 ? this._columns[1].NullValue.doubleValue : 0.0;
                long value = this._resultColumn.NullValue.longValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] + col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (long)(col1[j] + col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,double[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                double num = flag2 ? this._columns[1].NullValue.doubleValue : 0.0;
                int value = this._resultColumn.NullValue.intValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (int)(col1[j] + col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,double[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                double num = flag2 ? this._columns[1].NullValue.doubleValue : 0.0;
                short value = this._resultColumn.NullValue.shortValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (short)(col1[j] + col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,double[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                double num = flag2 ? this._columns[1].NullValue.doubleValue : 0.0;
                sbyte value = this._resultColumn.NullValue.sbyteValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (sbyte)(col1[j] + col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,double[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                double num = flag2 ? this._columns[1].NullValue.doubleValue : 0.0;
                byte value = this._resultColumn.NullValue.byteValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (byte)(col1[j] + col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,double[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                double num = flag2 ? this._columns[1].NullValue.doubleValue : 0.0;
                char c = this._resultColumn.NullValue.charValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = c;
                    }
                    else
                    {
                        res[i] = (char)((ushort)(col1[i] + col2[i]));
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (char)((ushort)(col1[j] + col2[j]));
                j++;
            }
        }
        internal override void Op(sbyte[] col1,double[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                double num = flag2 ? this._columns[1].NullValue.doubleValue : 0.0;
                double value = this._resultColumn.NullValue.doubleValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = col1[i] + col2[i];
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = col1[j] + col2[j];
                j++;
            }
        }
        internal override void Op(sbyte[] col1,double[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                double num = flag2 ? this._columns[1].NullValue.doubleValue : 0.0;
                float value = this._resultColumn.NullValue.floatValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (float)(col1[j] + col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,double[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                double num = flag2 ? this._columns[1].NullValue.doubleValue : 0.0;
                decimal value = this._resultColumn.NullValue.decimalValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (decimal)(col1[j] + col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,float[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                float num = flag2 ? this._columns[1].NullValue.floatValue : 0f;
                long value = this._resultColumn.NullValue.longValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] + col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (long)(col1[j] + col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,float[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                float num = flag2 ? this._columns[1].NullValue.floatValue : 0f;
                int value = this._resultColumn.NullValue.intValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (int)(col1[j] + col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,float[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                float num = flag2 ? this._columns[1].NullValue.floatValue : 0f;
                short value = this._resultColumn.NullValue.shortValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (short)(col1[j] + col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,float[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                float num = flag2 ? this._columns[1].NullValue.floatValue : 0f;
                sbyte value = this._resultColumn.NullValue.sbyteValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (sbyte)(col1[j] + col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,float[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                float num = flag2 ? this._columns[1].NullValue.floatValue : 0f;
                byte value = this._resultColumn.NullValue.byteValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (byte)(col1[j] + col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,float[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                float num = flag2 ? this._columns[1].NullValue.floatValue : 0f;
                char value = this._resultColumn.NullValue.charValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (char)((ushort)(col1[i] + col2[i]));
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (char)((ushort)(col1[j] + col2[j]));
                j++;
            }
        }
        internal override void Op(sbyte[] col1,float[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                float num = flag2 ? this._columns[1].NullValue.floatValue : 0f;
                double value = this._resultColumn.NullValue.doubleValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = col1[i] + col2[i];
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = col1[j] + col2[j];
                j++;
            }
        }
        internal override void Op(sbyte[] col1,float[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                float num = flag2 ? this._columns[1].NullValue.floatValue : 0f;
                float value = this._resultColumn.NullValue.floatValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (float)(col1[j] + col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,float[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                float num = flag2 ? this._columns[1].NullValue.floatValue : 0f;
                decimal value = this._resultColumn.NullValue.decimalValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (decimal)(col1[j] + col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,decimal[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal num = flag2 ? this._columns[1].NullValue.decimalValue : 0m;
                long value = this._resultColumn.NullValue.longValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] + col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (long)(col1[j] + col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,decimal[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal num = flag2 ? this._columns[1].NullValue.decimalValue : 0m;
                int value = this._resultColumn.NullValue.intValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (int)(col1[j] + col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,decimal[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal num = flag2 ? this._columns[1].NullValue.decimalValue : 0m;
                short value = this._resultColumn.NullValue.shortValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + (sbyte)col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (short)(col1[j] + (sbyte)col2[j]);
                j++;
            }
        }
        internal override void Op(sbyte[] col1,decimal[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool flag = this._columns[0].AllowNull;
                bool flag2 = this._columns[1].AllowNull;
                sbyte b = flag ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal num = flag2 ? this._columns[1].NullValue.decimalValue : 0m;
                sbyte value = this._resultColumn.NullValue.sbyteValue;
                int i = 0;
                while (i < count)
                {
                    if (this._cancelled)
                    {
                        return;
                    }
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = value;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + (sbyte)col2[i]);
                    }
                    i++;
                }
                return;
            }
            int j = 0;
            while (j < count)
            {
                if (this._cancelled)
                {
                    return;
                }
                res[j] = (sbyte)(col1[j] + (sbyte)col2[j]);
                j++;
            }
        }
    }
}
