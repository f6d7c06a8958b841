/*
 * Adds two decimal columns element by element over the first count rows and writes each sum into a
 * result array whose element type depends on the overload: short, sbyte, byte, char, double, float
 * or decimal. Every overload has the same two paths. When _allowNull is set, a row where either
 * input equals its column's NullValue sentinel gets the result column's NullValue instead of a
 * sum. Otherwise every row is summed without checks. The overrides read the inherited _allowNull,
 * _columns and _resultColumn state, taking col1's sentinel from _columns[0] and col2's from
 * _columns[1].
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    [Obfuscation(ApplyToMembers=true, Exclude=true)]
    [DoNotObfuscateType()]
    class AdditionBinary : BinaryOperation
    {
        #region Specific numeric Operations
        /// <summary>
        /// Writes short results. The sum is computed in decimal and then explicitly converted,
        /// which truncates toward zero: 2.7m + 1.6m = 4.3m stores 4, and -0.5m + -1.0m = -1.5m
        /// stores -1. A sum outside short's range makes the conversion throw OverflowException
        /// rather than wrap. All three arrays must hold at least count elements, and a count of
        /// zero writes nothing.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, short[] res, int count)
        {
            // The sentinel path runs only when the operation allows nulls; the per-column flags
            // below then decide which inputs are actually tested.
            if (_allowNull)
            {
                bool col1AllowsNull = _columns[0].AllowNull;
                bool col2AllowsNull = _columns[1].AllowNull;

                // For a column that does not allow nulls, 0 is only a placeholder. That column's
                // AllowsNull flag gates each comparison, so a real 0 in such a column is still
                // summed.
                decimal col1Null = col1AllowsNull ? _columns[0].NullValue.decimalValue : 0;
                decimal col2Null = col2AllowsNull ? _columns[1].NullValue.decimalValue : 0;
                // The result sentinel is read once before the loop and written for every row where
                // either input is null.
                short resNull = _resultColumn.NullValue.shortValue; ;

                for (int i = 0; i < count; i++)
                {
                    // Either input being null makes the row null. Because && binds tighter than
                    // ||, each sentinel comparison is gated by its own column's flag. With
                    // col1Null = -1 and col1[i] = -1, res[i] gets resNull whatever col2[i] holds.
                    if (col1AllowsNull && col1Null == col1[i] || col2AllowsNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                // Without null handling, sentinel values in the inputs are treated as ordinary
                // numbers and added.
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Works like the short overload but writes sbyte results. Fractions truncate toward zero,
        /// and sums outside -128 to 127 throw OverflowException on conversion.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowsNull = _columns[0].AllowNull;
                bool col2AllowsNull = _columns[1].AllowNull;

                decimal col1Null = col1AllowsNull ? _columns[0].NullValue.decimalValue : 0;
                decimal col2Null = col2AllowsNull ? _columns[1].NullValue.decimalValue : 0;
                sbyte resNull = _resultColumn.NullValue.sbyteValue; ;

                for (int i = 0; i < count; i++)
                {
                    if (col1AllowsNull && col1Null == col1[i] || col2AllowsNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// For byte results, a negative sum such as -0.4m truncates to 0 and is stored, while -1m
        /// or anything at or above 256 throws OverflowException.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowsNull = _columns[0].AllowNull;
                bool col2AllowsNull = _columns[1].AllowNull;

                decimal col1Null = col1AllowsNull ? _columns[0].NullValue.decimalValue : 0;
                decimal col2Null = col2AllowsNull ? _columns[1].NullValue.decimalValue : 0;
                byte resNull = _resultColumn.NullValue.byteValue; ;

                for (int i = 0; i < count; i++)
                {
                    if (col1AllowsNull && col1Null == col1[i] || col2AllowsNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// For char results, the integral part of the sum becomes a UTF-16 code unit, so 64.9m + 1m
        /// = 65.9m stores code 65. The sum must lie between 0 and 65535 or the conversion throws.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowsNull = _columns[0].AllowNull;
                bool col2AllowsNull = _columns[1].AllowNull;

                decimal col1Null = col1AllowsNull ? _columns[0].NullValue.decimalValue : 0;
                decimal col2Null = col2AllowsNull ? _columns[1].NullValue.decimalValue : 0;
                char resNull = _resultColumn.NullValue.charValue; ;

                for (int i = 0; i < count; i++)
                {
                    if (col1AllowsNull && col1Null == col1[i] || col2AllowsNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Converting to double never throws but may round, because the decimal sum keeps 28 to 29
        /// significant digits and double about 15 to 17.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowsNull = _columns[0].AllowNull;
                bool col2AllowsNull = _columns[1].AllowNull;

                decimal col1Null = col1AllowsNull ? _columns[0].NullValue.decimalValue : 0;
                decimal col2Null = col2AllowsNull ? _columns[1].NullValue.decimalValue : 0;
                double resNull = _resultColumn.NullValue.doubleValue; ;

                for (int i = 0; i < count; i++)
                {
                    if (col1AllowsNull && col1Null == col1[i] || col2AllowsNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Converting to float rounds further, to about 7 significant digits. For example,
        /// 123456789.1m + 0.9m = 123456790m is stored as 123456792.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowsNull = _columns[0].AllowNull;
                bool col2AllowsNull = _columns[1].AllowNull;

                decimal col1Null = col1AllowsNull ? _columns[0].NullValue.decimalValue : 0;
                decimal col2Null = col2AllowsNull ? _columns[1].NullValue.decimalValue : 0;
                float resNull = _resultColumn.NullValue.floatValue; ;

                for (int i = 0; i < count; i++)
                {
                    if (col1AllowsNull && col1Null == col1[i] || col2AllowsNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Decimal results need no narrowing, so only the addition itself can fail: it throws
        /// OverflowException when the sum exceeds decimal's range of about ±7.9e28.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowsNull = _columns[0].AllowNull;
                bool col2AllowsNull = _columns[1].AllowNull;

                decimal col1Null = col1AllowsNull ? _columns[0].NullValue.decimalValue : 0;
                decimal col2Null = col2AllowsNull ? _columns[1].NullValue.decimalValue : 0;
                decimal resNull = _resultColumn.NullValue.decimalValue; ;

                for (int i = 0; i < count; i++)
                {
                    if (col1AllowsNull && col1Null == col1[i] || col2AllowsNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                    }
                    else
                    {
                        // Decimal addition keeps the exact sum when it fits decimal's precision
                        // and rounds it otherwise, so tiny fractions added to very large values
                        // can be lost.
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    // The unguarded path has the same overflow and rounding behaviour as the
                    // guarded one, with no sentinel substitution.
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
    }
}
