/*
 * Multiplies two decimal columns row by row and writes each product into a result array of one of
 * seven element types, one Op overload per type. Every overload has the same shape: a null-aware
 * path when _allowNull is set, and a plain loop otherwise. In the null-aware path, a row whose
 * operand equals its column's NullValue sentinel gets the result column's sentinel instead of a
 * product. Only the first count rows are written, so each array must hold at least count elements.
 */
using System.Runtime.CompilerServices;

namespace C1.DataEngine
{
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// Decimal multiplication throws OverflowException if the product exceeds the decimal
        /// range. The explicit cast to short also throws if the product falls outside short's
        /// range. Otherwise the cast truncates toward zero, so 2.5m * 3m = 7.5m is stored as 7.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                // A column that does not allow nulls has no sentinel, so its operand is never
                // tested against one.
                bool isFix1 = this._columns[0].AllowNull;
                bool isFix2 = this._columns[1].AllowNull;

                // The 0 placeholder is never compared, because isFix1 is tested first and
                // short-circuits the check. A genuine zero in a column without nulls is therefore
                // still multiplied.
                decimal fix1 = isFix1 ? this._columns[0].NullValue.decimalValue : 0;
                decimal fix2 = isFix2 ? this._columns[1].NullValue.decimalValue : 0;
                // The result sentinel is read once before the loop, not once per row.
                short result = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    // Either operand being null makes the row null, like SQL arithmetic, so the
                    // product is skipped entirely. For example, with fix1 = -1m and col1[i] = -1m,
                    // res[i] receives the result sentinel whatever col2[i] holds.
                    if ((isFix1 && fix1 == col1[i]) || (isFix2 && fix2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                // With _allowNull false there are no sentinel checks, so every row, including any
                // sentinel values, is multiplied.
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Same as the short overload. Here the cast throws for products outside -128..127.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isFix1 = this._columns[0].AllowNull;
                bool isFix2 = this._columns[1].AllowNull;

                decimal fix1 = isFix1 ? this._columns[0].NullValue.decimalValue : 0;
                decimal fix2 = isFix2 ? this._columns[1].NullValue.decimalValue : 0;
                sbyte result = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((isFix1 && fix1 == col1[i]) || (isFix2 && fix2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        // The product is computed in decimal first, so a fractional result such as
                        // -3.9m truncates to -3.
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The cast to byte throws OverflowException for products outside 0..255, including any
        /// negative product.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isFix1 = this._columns[0].AllowNull;
                bool isFix2 = this._columns[1].AllowNull;

                decimal fix1 = isFix1 ? this._columns[0].NullValue.decimalValue : 0;
                decimal fix2 = isFix2 ? this._columns[1].NullValue.decimalValue : 0;
                byte result = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((isFix1 && fix1 == col1[i]) || (isFix2 && fix2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The product is converted to a UTF-16 code unit. The conversion throws if the product is
        /// outside 0..65535 and otherwise truncates the fraction.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isFix1 = this._columns[0].AllowNull;
                bool isFix2 = this._columns[1].AllowNull;

                decimal fix1 = isFix1 ? this._columns[0].NullValue.decimalValue : 0;
                decimal fix2 = isFix2 ? this._columns[1].NullValue.decimalValue : 0;
                char result = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((isFix1 && fix1 == col1[i]) || (isFix2 && fix2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Unlike the integral overloads, each operand is converted to double before multiplying,
        /// so the multiplication itself cannot overflow. The largest decimal, about 7.9e28, squared
        /// is about 6.3e57, well inside double's range. The conversion may round operands that have
        /// more than about 15-17 significant digits.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isFix1 = this._columns[0].AllowNull;
                bool isFix2 = this._columns[1].AllowNull;

                decimal fix1 = isFix1 ? this._columns[0].NullValue.decimalValue : 0;
                decimal fix2 = isFix2 ? this._columns[1].NullValue.decimalValue : 0;
                double result = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((isFix1 && fix1 == col1[i]) || (isFix2 && fix2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (double)col1[i] * (double)col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (double)col1[i] * (double)col2[i];
                }
            }
        }

        /// <summary>
        /// Operands are converted to float before multiplying. Two large decimals such as 1e20m
        /// each give 1e40, which exceeds float's maximum of about 3.4e38 and yields positive
        /// infinity instead of an exception.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isFix1 = this._columns[0].AllowNull;
                bool isFix2 = this._columns[1].AllowNull;

                decimal fix1 = isFix1 ? this._columns[0].NullValue.decimalValue : 0;
                decimal fix2 = isFix2 ? this._columns[1].NullValue.decimalValue : 0;
                float result = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((isFix1 && fix1 == col1[i]) || (isFix2 && fix2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = (float)col1[i] * (float)col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)col1[i] * (float)col2[i];
                }
            }
        }

        /// <summary>
        /// This is the only overload that keeps exact decimal arithmetic end to end. It throws
        /// OverflowException when the product exceeds about 7.9e28. A product with more than 28-29
        /// significant digits is rounded to fit.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isFix1 = this._columns[0].AllowNull;
                bool isFix2 = this._columns[1].AllowNull;

                decimal fix1 = isFix1 ? this._columns[0].NullValue.decimalValue : 0;
                decimal fix2 = isFix2 ? this._columns[1].NullValue.decimalValue : 0;
                decimal result = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((isFix1 && fix1 == col1[i]) || (isFix2 && fix2 == col2[i]))
                    {
                        res[i] = result;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
    }
}
