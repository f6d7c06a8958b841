/*
 * Computes the element-wise remainder of a decimal column (col1) against a byte, char, double or
 * float column (col2) and stores it in a result array of the overload's element type. Each method
 * has two loops, chosen by akj. The first compares each element with the NullValue taken from
 * base.f[0] or base.f[1] and writes base.g's NullValue instead of a remainder when either matches.
 * The second computes every element. The conversion applied to col1 sets the arithmetic: byte or
 * char operands use integer %, double or float operands use IEEE floating-point %. Both loops
 * re-check akk before each element and stop once it is true.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Every overload reads col1[i] and col2[i] and writes res[i] for i from 0 up to count - 1, so
	/// all three arrays need at least count elements. A count of zero or less writes nothing. Which
	/// overload runs depends only on the element types of col2 and res.
	/// </summary>
	internal class ModBinary : BinaryArrayOperation
	{
		/// <summary>
		/// The decimal operand is converted to byte before the remainder, so the arithmetic is
		/// integer % on two bytes promoted to int. Example: col1 7.9m and col2 3 give (byte)7.9m =
		/// 7 by truncation, then 7 % 3 = 1. The result is always less than the divisor, so it fits
		/// in a byte.
		/// </summary>
		internal override void Apply(decimal[] col1, byte[] col2, byte[] res, int count)
		{
			// Only when akj is true does the per-element null test run. Otherwise every element is
			// computed, including elements that happen to equal a null marker.
			if (akj)
			{
                // The AllowNull flags and null markers are read once before the loop, so each
                // element costs only comparisons.
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                // When first is false this zero is never compared, because && short-circuits. A
                // real 0 in col1 is therefore not treated as null.
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                byte col2Null = second ? base.f[1].NullValue.ByteValue : (byte)0;
                byte nv = base.g.NullValue.ByteValue;
                // akk is read again before every element. Once it becomes true the loop exits, and
                // res entries from that index on keep whatever they held before.
                for (int i = 0; i < count && !akk; i++)
                {
                    // && binds tighter than ||, so one operand matching its own marker is enough
                    // for a null result. Matched elements skip the conversion and the %. A marker
                    // outside 0..255 or a zero divisor marker therefore raises nothing here.
                    // Decimal equality ignores scale, so 1.0m matches a marker of 1m.
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (byte)((byte)col1[i] % col2[i]);
                }
            }
			else
			{
                // With no null test, a col1 value outside 0..255 makes the decimal-to-byte
                // conversion throw OverflowException. A zero in col2 makes % throw
                // DivideByZeroException. Neither is caught, so elements written before the failing
                // one stay written.
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (byte)((byte)col1[i] % col2[i]);
            }
		}
		/// <summary>
		/// The byte remainder is below 255, so the char conversion keeps the value. Example: 200m
		/// and 7 give 200 % 7 = 4, stored as the char with code 4.
		/// </summary>
		internal override void Apply(decimal[] col1, byte[] col2, char[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                byte col2Null = second ? base.f[1].NullValue.ByteValue : (byte)0;
                // The marker written for null rows comes from CharValue, so it has the same type
                // as res.
                char nv = base.g.NullValue.CharValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (char)((byte)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (char)((byte)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// The int remainder widens to double without loss. Example: 10.2m and 4 give (byte)10.2m =
		/// 10, then 10 % 4 = 2, stored as 2.0.
		/// </summary>
		internal override void Apply(decimal[] col1, byte[] col2, double[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                byte col2Null = second ? base.f[1].NullValue.ByteValue : (byte)0;
                double nv = base.g.NullValue.DoubleValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (byte)col1[i] % col2[i];
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (byte)col1[i] % col2[i];
            }
        }
		/// <summary>
		/// A remainder below 256 is exactly representable as float, so the implicit widening loses
		/// nothing.
		/// </summary>
		internal override void Apply(decimal[] col1, byte[] col2, float[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                byte col2Null = second ? base.f[1].NullValue.ByteValue : (byte)0;
                float nv = base.g.NullValue.SingleValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (byte)col1[i] % col2[i];
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (byte)col1[i] % col2[i];
            }
        }
		/// <summary>
		/// The remainder is computed as an int and only then converted to decimal, so any
		/// fractional part of col1 is already gone. For example, 9.75m and 4 give 1m, not 1.75m.
		/// </summary>
		internal override void Apply(decimal[] col1, byte[] col2, decimal[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                byte col2Null = second ? base.f[1].NullValue.ByteValue : (byte)0;
                decimal nv = base.g.NullValue.DecimalValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (decimal)((byte)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (decimal)((byte)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// col1 is converted to char, which accepts 0 to 65535 and throws OverflowException
		/// otherwise. Both chars are promoted to int, and the int remainder widens to long.
		/// Example: 65.5m and a col2 code of 10 give 65 % 10 = 5. A value of 70000m throws instead.
		/// </summary>
		internal override void Apply(decimal[] col1, char[] col2, long[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                // This zero char is only a placeholder when second is false. The short-circuit
                // means it is never compared, so a code-0 char in col2 still reaches % and throws
                // DivideByZeroException.
                char col2Null = second ? base.f[1].NullValue.CharValue : '\x0000';
                long nv = base.g.NullValue.a;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (char)col1[i] % col2[i];
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (char)col1[i] % col2[i];
            }
        }
		/// <summary>
		/// Same char arithmetic as the long overload. The int remainder is assigned directly with
		/// no conversion.
		/// </summary>
		internal override void Apply(decimal[] col1, char[] col2, int[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                char col2Null = second ? base.f[1].NullValue.CharValue : '\x0000';
                int nv = base.g.NullValue.b;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (char)col1[i] % col2[i];
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (char)col1[i] % col2[i];
            }
        }
		/// <summary>
		/// A char remainder can reach 65534, which is above short.MaxValue (32767). In the default
		/// unchecked context the cast keeps the low 16 bits. Example: 40000 % 50000 = 40000 becomes
		/// -25536.
		/// </summary>
		internal override void Apply(decimal[] col1, char[] col2, short[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                char col2Null = second ? base.f[1].NullValue.CharValue : '\x0000';
                short nv = base.g.NullValue.c;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (short)((char)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (short)((char)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// The sbyte cast can wrap the same way. Example: 200 % 300 = 200 becomes -56 in an
		/// unchecked context.
		/// </summary>
		internal override void Apply(decimal[] col1, char[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                char col2Null = second ? base.f[1].NullValue.CharValue : '\x0000';
                sbyte nv = base.g.NullValue.d;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (sbyte)((char)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (sbyte)((char)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// The remainder fits in a byte only when it is below 256. Example: 300 % 1000 = 300, and
		/// an unchecked cast keeps the low 8 bits, giving 44.
		/// </summary>
		internal override void Apply(decimal[] col1, char[] col2, byte[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                char col2Null = second ? base.f[1].NullValue.CharValue : '\x0000';
                byte nv = base.g.NullValue.ByteValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (byte)((char)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (byte)((char)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// The remainder is smaller than the divisor, which is itself a char, so converting back to
		/// char never loses bits.
		/// </summary>
		internal override void Apply(decimal[] col1, char[] col2, char[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                char col2Null = second ? base.f[1].NullValue.CharValue : '\x0000';
                char nv = base.g.NullValue.CharValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (char)((char)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (char)((char)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// The int remainder widens to double exactly. Example: 100m and a col2 code of 7 give 100
		/// % 7 = 2, stored as 2.0.
		/// </summary>
		internal override void Apply(decimal[] col1, char[] col2, double[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                char col2Null = second ? base.f[1].NullValue.CharValue : '\x0000';
                double nv = base.g.NullValue.DoubleValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (char)col1[i] % col2[i];
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (char)col1[i] % col2[i];
            }
        }
		/// <summary>
		/// Char remainders are at most 65534, which is well inside float's exact integer range, so
		/// no rounding occurs.
		/// </summary>
		internal override void Apply(decimal[] col1, char[] col2, float[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                char col2Null = second ? base.f[1].NullValue.CharValue : '\x0000';
                float nv = base.g.NullValue.SingleValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (char)col1[i] % col2[i];
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (char)col1[i] % col2[i];
            }
        }
		/// <summary>
		/// As in the decimal-result byte overload, col1 is truncated by the char conversion before
		/// %, so fractions are dropped before the result becomes decimal.
		/// </summary>
		internal override void Apply(decimal[] col1, char[] col2, decimal[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                char col2Null = second ? base.f[1].NullValue.CharValue : '\x0000';
                decimal nv = base.g.NullValue.DecimalValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (decimal)((char)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (decimal)((char)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// col1 is converted to double, so the remainder keeps the dividend's sign and any
		/// fraction, and the long cast then truncates toward zero. Example: -7.5m and 2.0 give
		/// -1.5, stored as -1. A 0.0 divisor produces NaN instead of throwing, and converting NaN
		/// to long gives an unspecified value in an unchecked context.
		/// </summary>
		internal override void Apply(decimal[] col1, double[] col2, long[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                // If col2's null marker is NaN, == is never true for it, so NaN elements in col2
                // are never recognised as null and go through the remainder.
                double col2Null = second ? base.f[1].NullValue.DoubleValue : 0;
                long nv = base.g.NullValue.a;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (long)((double)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (long)((double)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// Uses the same double remainder as the long overload, then truncates toward zero into
		/// int. Remainders outside the int range give an unspecified value when unchecked.
		/// </summary>
		internal override void Apply(decimal[] col1, double[] col2, int[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                double col2Null = second ? base.f[1].NullValue.DoubleValue : 0;
                int nv = base.g.NullValue.b;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (int)((double)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (int)((double)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// The double remainder is limited only by the divisor, so it can exceed short's range.
		/// Example: 50000m and 60000.0 give 50000, which does not fit a short, and an unchecked
		/// conversion does not guarantee a particular value.
		/// </summary>
		internal override void Apply(decimal[] col1, double[] col2, short[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                double col2Null = second ? base.f[1].NullValue.DoubleValue : 0;
                short nv = base.g.NullValue.c;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (short)((double)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (short)((double)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// A negative dividend gives a negative remainder, which sbyte can hold. Example: -9.25m
		/// and 4.0 give -1.25, truncated to -1.
		/// </summary>
		internal override void Apply(decimal[] col1, double[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                double col2Null = second ? base.f[1].NullValue.DoubleValue : 0;
                sbyte nv = base.g.NullValue.d;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (sbyte)((double)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (sbyte)((double)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// Any negative remainder lies outside byte's range. Example: -7.5m and 2.0 give -1.5,
		/// truncated to -1, and its conversion to byte is not defined to wrap in an unchecked
		/// context.
		/// </summary>
		internal override void Apply(decimal[] col1, double[] col2, byte[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                double col2Null = second ? base.f[1].NullValue.DoubleValue : 0;
                byte nv = base.g.NullValue.ByteValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (byte)((double)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (byte)((double)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// Fractional remainders are truncated toward zero before becoming a char code. Example:
		/// 66.9m and 100.0 give 66.9, which becomes code 66.
		/// </summary>
		internal override void Apply(decimal[] col1, double[] col2, char[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                double col2Null = second ? base.f[1].NullValue.DoubleValue : 0;
                char nv = base.g.NullValue.CharValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (char)((double)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (char)((double)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// The outer double cast changes nothing. Example: 7.5m and 2.0 give 1.5. Precision is that
		/// of the decimal-to-double conversion, so col1 values with more than about 15 to 17
		/// significant digits are rounded first.
		/// </summary>
		internal override void Apply(decimal[] col1, double[] col2, double[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                double col2Null = second ? base.f[1].NullValue.DoubleValue : 0;
                double nv = base.g.NullValue.DoubleValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (double)((double)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (double)((double)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// The remainder is computed in double and then rounded to float, so it can differ slightly
		/// from a remainder computed directly in float.
		/// </summary>
		internal override void Apply(decimal[] col1, double[] col2, float[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                double col2Null = second ? base.f[1].NullValue.DoubleValue : 0;
                float nv = base.g.NullValue.SingleValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (float)((double)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (float)((double)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// Converting the double remainder back to decimal throws OverflowException when it is NaN.
		/// Here a 0.0 divisor raises an exception, whereas the integer-result double overloads
		/// silently store a value.
		/// </summary>
		internal override void ComputeDecimalDoubleToDecimal(decimal[] col1, double[] col2, decimal[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                double col2Null = second ? base.f[1].NullValue.DoubleValue : 0;
                decimal nv = base.g.NullValue.DecimalValue;
                for (int i = 0; i < count && !akk; i++)
                {
                if (first && col1Null == col1[i] || second && col2Null == col2[i])
                    res[i] = nv;
                else
                    res[i] = (decimal)((double)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (decimal)((double)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// col1 is rounded to float, about 7 significant digits, before the remainder. Example:
		/// 16777217m becomes 16777216f, so with a divisor of 2 the result is 0 rather than 1. The
		/// long cast then truncates toward zero.
		/// </summary>
		internal override void ComputeDecimalFloatToLong(decimal[] col1, float[] col2, long[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                // A float NaN marker never compares equal, so NaN elements in col2 are never
                // caught by the null test.
                float col2Null = second ? base.f[1].NullValue.SingleValue : 0;
                long nv = base.g.NullValue.a;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (long)((float)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (long)((float)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// Uses float remainder and truncation toward zero. Example: 10.5m and 4f give 2.5f, stored
		/// as 2.
		/// </summary>
		internal override void ComputeDecimalFloatToInt(decimal[] col1, float[] col2, int[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                float col2Null = second ? base.f[1].NullValue.SingleValue : 0;
                int nv = base.g.NullValue.b;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (int)((float)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (int)((float)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// The float remainder can be larger than short allows when the divisor is large. The
		/// unchecked conversion of such a value is unspecified.
		/// </summary>
		internal override void ComputeDecimalFloatToShort(decimal[] col1, float[] col2, short[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                float col2Null = second ? base.f[1].NullValue.SingleValue : 0;
                short nv = base.g.NullValue.c;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (short)((float)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (short)((float)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// Example: -9.5m and 4f give -1.5f, truncated to -1, which sbyte holds.
		/// </summary>
		internal override void ComputeDecimalFloatToSByte(decimal[] col1, float[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                float col2Null = second ? base.f[1].NullValue.SingleValue : 0;
                sbyte nv = base.g.NullValue.d;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (sbyte)((float)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (sbyte)((float)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// A negative dividend gives a negative float remainder, which is outside byte's range once
		/// truncated below zero.
		/// </summary>
		internal override void ComputeDecimalFloatToByte(decimal[] col1, float[] col2, byte[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                float col2Null = second ? base.f[1].NullValue.SingleValue : 0;
                byte nv = base.g.NullValue.ByteValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (byte)((float)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (byte)((float)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// Example: 67.2m and 100f give 67.2f, truncated to char code 67.
		/// </summary>
		internal override void ComputeDecimalFloatToChar(decimal[] col1, float[] col2, char[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                float col2Null = second ? base.f[1].NullValue.SingleValue : 0;
                char nv = base.g.NullValue.CharValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (char)((float)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (char)((float)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// The remainder is computed in float and only then widened, so it carries float rounding.
		/// Example: 0.1m and 1f give 0.1f, which widens to about 0.10000000149.
		/// </summary>
		internal override void ComputeDecimalFloatToDouble(decimal[] col1, float[] col2, double[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                float col2Null = second ? base.f[1].NullValue.SingleValue : 0;
                double nv = base.g.NullValue.DoubleValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (float)col1[i] % col2[i];
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (float)col1[i] % col2[i];
            }
        }
		/// <summary>
		/// The outer float cast changes nothing. Remainder and rounding both happen in float
		/// precision.
		/// </summary>
		internal override void ComputeDecimalFloatToFloat(decimal[] col1, float[] col2, float[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                float col2Null = second ? base.f[1].NullValue.SingleValue : 0;
                float nv = base.g.NullValue.SingleValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (float)((float)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (float)((float)col1[i] % col2[i]);
            }
        }
		/// <summary>
		/// The float remainder goes through conversion to decimal. A NaN from a 0f divisor makes
		/// that conversion throw OverflowException. Otherwise the stored decimal reflects float
		/// rounding, as with 0.1m giving a value near 0.1 rather than exactly 0.1m.
		/// </summary>
		internal override void ComputeDecimalFloatToDecimal(decimal[] col1, float[] col2, decimal[] res, int count)
		{
			if (akj)
			{
                bool first = base.f[0].AllowNull, second = base.f[1].AllowNull;
                decimal col1Null = first ? base.f[0].NullValue.DecimalValue : Decimal.Zero;
                float col2Null = second ? base.f[1].NullValue.SingleValue : 0;
                decimal nv = base.g.NullValue.DecimalValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    if (first && col1Null == col1[i] || second && col2Null == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (decimal)((float)col1[i] % col2[i]);
                }
            }
			else
			{
                for (int i = 0; i < count && !akk; i++)
                    res[i] = (decimal)((float)col1[i] % col2[i]);
            }
        }
	}
}
