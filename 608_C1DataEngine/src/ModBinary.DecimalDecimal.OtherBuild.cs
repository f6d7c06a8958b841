/*
 * Computes the decimal remainder of col1[i] by col2[i], row by row, and stores it converted to one
 * of nine result types, with one method per type. Every method has the same shape. When akj is
 * set, a row where either input equals its column's null marker gets the result's null marker
 * instead; otherwise every row is computed. Each loop fills res from index 0 and stops early once
 * akk becomes true, leaving later entries unchanged.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// This class stores state and implementation for modulus binary operation.
    /// </summary>
    internal class ModBinary : BinaryArrayOperation
    {
        /// <summary>
        /// The remainder takes the sign of col1[i] and may keep a fraction: -7.5 % 2 is -1.5, which
        /// the long cast truncates to -1. A zero divisor throws DivideByZeroException unless akj is
        /// set and zero is col2's marker.
        /// </summary>
        internal override void ComputeDecimalDecimalToLong(decimal[] col1, decimal[] col2, long[] res, int count)
        {
            if (akj)
            {
                bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                // A marker is read only when its AllowNull is set; the 0 fallback is never
                // compared, because the AllowNull test short-circuits.
                decimal col1NullValue = col1AllowNull ? this.f[0].NullValue.i : 0, col2NullValue = col2AllowNull ? this.f[1].NullValue.i : 0;
                long resultNull = this.g.NullValue.a;
                for (int i = 0; i < count && !akk; i++)
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resultNull;
                    else res[i] = (long)(col1[i] % col2[i]);
            }
            else
            {
                // Without akj, marker values take part in the division like any other numbers.
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (long)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Converting decimal to int throws OverflowException when the remainder is out of range,
        /// even in unchecked code. Since the remainder is smaller than the divisor in size, only
        /// large divisors can cause it.
        /// </summary>
        internal override void ComputeDecimalDecimalToInt(decimal[] col1, decimal[] col2, int[] res, int count)
        {
            if (akj)
            {
                bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                decimal col1NullValue = col1AllowNull ? this.f[0].NullValue.i : 0, col2NullValue = col2AllowNull ? this.f[1].NullValue.i : 0;
                int resultNull = this.g.NullValue.b;
                for (int i = 0; i < count && !akk; i++)
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resultNull;
                    else res[i] = (int)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (int)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Example: 100000 % 70000 is 30000 and fits in a short, but 100000 % 200000 is 100000, so
        /// the conversion throws OverflowException.
        /// </summary>
        internal override void ComputeDecimalDecimalToShort(decimal[] col1, decimal[] col2, short[] res, int count)
        {
            if (akj)
            {
                bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                decimal col1NullValue = col1AllowNull ? this.f[0].NullValue.i : 0, col2NullValue = col2AllowNull ? this.f[1].NullValue.i : 0;
                short resultNull = this.g.NullValue.c;
                for (int i = 0; i < count && !akk; i++)
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resultNull;
                    else res[i] = (short)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Only remainders from -128 to 127 convert; 300 % 200 = 100 fits, while 300 % 250 = 50
        /// also fits.
        /// </summary>
        internal override void ComputeDecimalDecimalToSByte(decimal[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (akj)
            {
                bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                decimal col1NullValue = col1AllowNull ? this.f[0].NullValue.i : 0, col2NullValue = col2AllowNull ? this.f[1].NullValue.i : 0;
                sbyte resultNull = this.g.NullValue.d;
                for (int i = 0; i < count && !akk; i++)
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resultNull;
                    else res[i] = (sbyte)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Any negative remainder fails here: -5 % 3 is -2, and converting -2 to byte throws
        /// OverflowException.
        /// </summary>
        internal override void ComputeDecimalDecimalToByte(decimal[] col1, decimal[] col2, byte[] res, int count)
        {
            if (akj)
            {
                bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                decimal col1NullValue = col1AllowNull ? this.f[0].NullValue.i : 0, col2NullValue = col2AllowNull ? this.f[1].NullValue.i : 0;
                byte resultNull = this.g.NullValue.e;
                for (int i = 0; i < count && !akk; i++)
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resultNull;
                    else res[i] = (byte)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The remainder becomes a UTF-16 code, so 165 % 100 = 65 stores 'A'. Negative remainders
        /// throw OverflowException on conversion.
        /// </summary>
        internal override void ComputeDecimalDecimalToChar(decimal[] col1, decimal[] col2, char[] res, int count)
        {
            if (akj)
            {
                bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                decimal col1NullValue = col1AllowNull ? this.f[0].NullValue.i : 0, col2NullValue = col2AllowNull ? this.f[1].NullValue.i : 0;
                char resultNull = this.g.NullValue.f;
                for (int i = 0; i < count && !akk; i++)
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resultNull;
                    else res[i] = (char)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (char)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Converting to double never overflows for these values, but it rounds to the nearest
        /// double; 7.5 % 2 stores 1.5.
        /// </summary>
        internal override void ComputeDecimalDecimalToDouble(decimal[] col1, decimal[] col2, double[] res, int count)
        {
            if (akj)
            {
                bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                decimal col1NullValue = col1AllowNull ? this.f[0].NullValue.i : 0, col2NullValue = col2AllowNull ? this.f[1].NullValue.i : 0;
                double resultNull = this.g.NullValue.g;
                for (int i = 0; i < count && !akk; i++)
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resultNull;
                    else res[i] = (double)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (double)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Float keeps fewer digits than double, so long remainders are rounded more coarsely.
        /// </summary>
        internal override void ComputeDecimalDecimalToFloat(decimal[] col1, decimal[] col2, float[] res, int count)
        {
            if (akj)
            {
                bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                decimal col1NullValue = col1AllowNull ? this.f[0].NullValue.i : 0, col2NullValue = col2AllowNull ? this.f[1].NullValue.i : 0;
                float resultNull = this.g.NullValue.h;
                for (int i = 0; i < count && !akk; i++)
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resultNull;
                    else res[i] = (float)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (float)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// No conversion takes place, so the result is exact; a zero divisor in a row that is not
        /// caught as null is the only way this method can throw.
        /// </summary>
        internal override void ComputeDecimalDecimalToDecimal(decimal[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (akj)
            {
                bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                decimal col1NullValue = col1AllowNull ? this.f[0].NullValue.i : 0, col2NullValue = col2AllowNull ? this.f[1].NullValue.i : 0;
                decimal resultNull = this.g.NullValue.i;
                for (int i = 0; i < count && !akk; i++)
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resultNull;
                    else res[i] = col1[i] % col2[i];
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
    }
}
