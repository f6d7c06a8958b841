/*
 * Computes row-by-row remainders of a byte left column by a byte, char, double or float right
 * column, storing each result in an array of the requested output type. Every overload has two
 * paths. When AllowChecked is set, it reads the null sentinels of both sources and of the target
 * once, then writes the target sentinel for any row where either operand equals its source
 * sentinel, and the remainder otherwise. The other path divides every row with no null test. Both
 * loops end at count or as soon as the shared _breakFlag is true, and entries of res past that
 * point are left as they were.
 */
using System;

namespace C1.DataEngine
{
  /// <summary>
  /// The element types of the right column and the result array select which overload runs; the
  /// left column is a byte array in every overload here.
  /// </summary>
  internal class ModBinary : BinaryArrayOperation
  {
    /// <summary>
    /// Byte by byte into long: both bytes promote to int before %, so the remainder is below the
    /// divisor and at most 254, and it widens to long exactly; for example 200 % 7 = 4. A zero in
    /// col2 throws DivideByZeroException unless the null test catches that row first.
    /// </summary>
    internal override void Combine(byte[] col1, byte[] col2, long[] res, int count)
    {
      // If AllowChecked is false, every row is divided, including rows whose values happen to
      // equal a sentinel.
      if (AllowChecked)
      {
        // The sentinels are read once, before the loop. When a source does not allow nulls, its
        // sentinel local is set to 0, but that 0 is never compared, because the && in the loop
        // short-circuits on the false flag.
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        byte num2 = allowNull2 ? this._Source[1].NullValue.ByteValue : (byte) 0;
        // The value written for a null row, read from the target in the same element type as res.
        long Long = this.Target.NullValue.Long;
        // && binds tighter than ||, so a row is null when source 1 allows nulls and col1 matches
        // its sentinel, or source 2 allows nulls and col2 matches its sentinel. The test runs
        // before the division, so a null row never divides; if source 2's sentinel is 0, a zero
        // divisor yields the null value instead of throwing.
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (int) num2 == (int) col2[index] ? Long : (long) ((int) col1[index] % (int) col2[index]);
      }
      else
      {
        // The int remainder converts implicitly to long. A zero divisor throws
        // DivideByZeroException, and rows before it have already been written.
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = col1[index] % col2[index];
      }
    }

    /// <summary>
    /// Byte by byte into int: the same rules as the long overload, with the int remainder stored
    /// directly.
    /// </summary>
    internal override void Combine(byte[] col1, byte[] col2, int[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        byte num2 = allowNull2 ? this._Source[1].NullValue.ByteValue : (byte) 0;
        // The target sentinel is only written, never compared.
        int int32 = this.Target.NullValue.Int32;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (int) num2 == (int) col2[index] ? int32 : (int) col1[index] % (int) col2[index];
      }
      else
      {
        // A zero divisor here throws DivideByZeroException, because there is no null test to catch
        // it.
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (int) col1[index] % (int) col2[index];
      }
    }

    /// <summary>
    /// Byte by byte into short: the remainder is at most 254, so the short cast never changes the
    /// value; for example 250 % 251 = 250.
    /// </summary>
    internal override void Combine(byte[] col1, byte[] col2, short[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        byte num2 = allowNull2 ? this._Source[1].NullValue.ByteValue : (byte) 0;
        short int16 = this.Target.NullValue.Int16;
        // Sentinel matches take precedence over the division, as in the other overloads.
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (int) num2 == (int) col2[index] ? int16 : (short) ((int) col1[index] % (int) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (short) ((int) col1[index] % (int) col2[index]);
      }
    }

    /// <summary>
    /// Byte by byte into sbyte: a remainder above 127 does not fit. The int-to-sbyte cast keeps the
    /// low 8 bits, so 200 % 201 = 200 is stored as -56 under unchecked arithmetic, and would throw
    /// OverflowException in a checked context.
    /// </summary>
    internal override void Combine(byte[] col1, byte[] col2, sbyte[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        byte num2 = allowNull2 ? this._Source[1].NullValue.ByteValue : (byte) 0;
        // The target's sbyte sentinel is written for any row that matches a source sentinel.
        sbyte sbyte8 = this.Target.NullValue.Sbyte;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (int) num2 == (int) col2[index] ? sbyte8 : (sbyte) ((int) col1[index] % (int) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (sbyte) ((int) col1[index] % (int) col2[index]);
      }
    }

    /// <summary>
    /// Byte by byte into byte: the operands widen to uint instead of int. For byte values both give
    /// the same remainder, which is at most 254 and so always fits back in a byte.
    /// </summary>
    internal override void Combine(byte[] col1, byte[] col2, byte[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        byte num2 = allowNull2 ? this._Source[1].NullValue.ByteValue : (byte) 0;
        // The target's byte sentinel, written for null rows.
        byte b = this.Target.NullValue.ByteValue;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (int) num2 == (int) col2[index] ? b : (byte) ((uint) col1[index] % (uint) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (byte) ((uint) col1[index] % (uint) col2[index]);
      }
    }

    /// <summary>
    /// Byte by byte into char: the remainder becomes the char with that code point; for example 65
    /// % 100 = 65 gives 'A'.
    /// </summary>
    internal override void Combine(byte[] col1, byte[] col2, char[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        byte num2 = allowNull2 ? this._Source[1].NullValue.ByteValue : (byte) 0;
        // The target's char sentinel, written for null rows.
        char c = this.Target.NullValue.CharValue;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (int) num2 == (int) col2[index] ? c : (char) ((uint) col1[index] % (uint) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (char) ((uint) col1[index] % (uint) col2[index]);
      }
    }

    /// <summary>
    /// Byte by byte into double: the uint remainder converts to double exactly.
    /// </summary>
    internal override void Combine(byte[] col1, byte[] col2, double[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        byte num2 = allowNull2 ? this._Source[1].NullValue.ByteValue : (byte) 0;
        // The target's double sentinel, written for null rows.
        double num3 = this.Target.NullValue.DoubleValue;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (int) num2 == (int) col2[index] ? num3 : (double) ((uint) col1[index] % (uint) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (double) ((uint) col1[index] % (uint) col2[index]);
      }
    }

    /// <summary>
    /// Byte by byte into float: remainders of at most 254 are exact in float.
    /// </summary>
    internal override void Combine(byte[] col1, byte[] col2, float[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        byte num2 = allowNull2 ? this._Source[1].NullValue.ByteValue : (byte) 0;
        // The target's float sentinel, written for null rows.
        float single = this.Target.NullValue.SingleValue;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (int) num2 == (int) col2[index] ? single : (float) ((uint) col1[index] % (uint) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (float) ((uint) col1[index] % (uint) col2[index]);
      }
    }

    /// <summary>
    /// Byte by byte into Decimal: the int remainder converts to Decimal exactly.
    /// </summary>
    internal override void Combine(byte[] col1, byte[] col2, Decimal[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        byte num2 = allowNull2 ? this._Source[1].NullValue.ByteValue : (byte) 0;
        // The target's Decimal sentinel, written for null rows.
        Decimal d = this.Target.NullValue.Decimal;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (int) num2 == (int) col2[index] ? d : (Decimal) ((int) col1[index] % (int) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (Decimal) ((int) col1[index] % (int) col2[index]);
      }
    }

    /// <summary>
    /// Byte by char: the char promotes to int (0 to 65535), so the divisor can exceed any byte. In
    /// that case the remainder is col1 itself; for example 9 % 300 = 9. A zero char divisor throws
    /// DivideByZeroException unless the null test catches it.
    /// </summary>
    internal override void Combine(byte[] col1, char[] col2, long[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        // The right sentinel is a char read through CharValue. It defaults to char.MinValue when
        // source 2 allows no nulls, and is then never compared.
        char num2 = allowNull2 ? this._Source[1].NullValue.CharValue : char.MinValue;
        long Long = this.Target.NullValue.Long;
        // Both sentinels are compared as ints, which for a char is its code point.
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (int) num2 == (int) col2[index] ? Long : (long) ((int) col1[index] % (int) col2[index]);
      }
      else
      {
        // Byte % char yields int, which widens implicitly to long.
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = col1[index] % col2[index];
      }
    }

    /// <summary>
    /// Byte by char into int: the remainder is stored directly.
    /// </summary>
    internal override void Combine(byte[] col1, char[] col2, int[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        char num2 = allowNull2 ? this._Source[1].NullValue.CharValue : char.MinValue;
        int int32 = this.Target.NullValue.Int32;
        // The null test runs first, so a sentinel row in col2 never reaches the division.
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (int) num2 == (int) col2[index] ? int32 : (int) col1[index] % (int) col2[index];
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (int) col1[index] % (int) col2[index];
      }
    }

    /// <summary>
    /// Byte by char into short: the remainder is at most col1, so at most 255, and the short cast
    /// keeps it unchanged.
    /// </summary>
    internal override void Combine(byte[] col1, char[] col2, short[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        char num2 = allowNull2 ? this._Source[1].NullValue.CharValue : char.MinValue;
        short int16 = this.Target.NullValue.Int16;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (int) num2 == (int) col2[index] ? int16 : (short) ((int) col1[index] % (int) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (short) ((int) col1[index] % (int) col2[index]);
      }
    }

    /// <summary>
    /// Byte by char into sbyte: a remainder above 127 wraps. For example 250 % 1000 = 250 is stored
    /// as -6 under unchecked arithmetic.
    /// </summary>
    internal override void Combine(byte[] col1, char[] col2, sbyte[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        char num2 = allowNull2 ? this._Source[1].NullValue.CharValue : char.MinValue;
        sbyte sbyte8 = this.Target.NullValue.Sbyte;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (int) num2 == (int) col2[index] ? sbyte8 : (sbyte) ((int) col1[index] % (int) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (sbyte) ((int) col1[index] % (int) col2[index]);
      }
    }

    /// <summary>
    /// Byte by char into byte: a remainder never exceeds col1, so it fits in a byte whatever the
    /// char divisor is.
    /// </summary>
    internal override void Combine(byte[] col1, char[] col2, byte[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        char num2 = allowNull2 ? this._Source[1].NullValue.CharValue : char.MinValue;
        byte b = this.Target.NullValue.ByteValue;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (int) num2 == (int) col2[index] ? b : (byte) ((uint) col1[index] % (uint) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (byte) ((uint) col1[index] % (uint) col2[index]);
      }
    }

    /// <summary>
    /// Byte by char into char: the remainder, at most 255, becomes the char with that code point.
    /// </summary>
    internal override void Combine(byte[] col1, char[] col2, char[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        char num2 = allowNull2 ? this._Source[1].NullValue.CharValue : char.MinValue;
        char c = this.Target.NullValue.CharValue;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (int) num2 == (int) col2[index] ? c : (char) ((uint) col1[index] % (uint) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (char) ((uint) col1[index] % (uint) col2[index]);
      }
    }

    /// <summary>
    /// Byte by char into double: the uint remainder converts exactly.
    /// </summary>
    internal override void Combine(byte[] col1, char[] col2, double[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        char num2 = allowNull2 ? this._Source[1].NullValue.CharValue : char.MinValue;
        double num3 = this.Target.NullValue.DoubleValue;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (int) num2 == (int) col2[index] ? num3 : (double) ((uint) col1[index] % (uint) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (double) ((uint) col1[index] % (uint) col2[index]);
      }
    }

    /// <summary>
    /// Byte by char into float: exact for remainders of at most 255.
    /// </summary>
    internal override void Combine(byte[] col1, char[] col2, float[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        char num2 = allowNull2 ? this._Source[1].NullValue.CharValue : char.MinValue;
        float single = this.Target.NullValue.SingleValue;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (int) num2 == (int) col2[index] ? single : (float) ((uint) col1[index] % (uint) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (float) ((uint) col1[index] % (uint) col2[index]);
      }
    }

    /// <summary>
    /// Byte by char into Decimal: the int remainder converts exactly.
    /// </summary>
    internal override void Combine(byte[] col1, char[] col2, Decimal[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        char num2 = allowNull2 ? this._Source[1].NullValue.CharValue : char.MinValue;
        Decimal d = this.Target.NullValue.Decimal;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (int) num2 == (int) col2[index] ? d : (Decimal) ((int) col1[index] % (int) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (Decimal) ((int) col1[index] % (int) col2[index]);
      }
    }

    /// <summary>
    /// Byte by double: the byte goes to uint and then to double, and % is the floating-point
    /// remainder. It truncates the quotient and keeps the dividend's sign: 7 % 2.5 = 2.0 and 7 %
    /// -2.5 = 2.0. The long cast truncates toward zero, so 7 % 4.5 = 2.5 is stored as 2. A zero
    /// divisor yields NaN rather than throwing, and converting NaN to long gives an unspecified
    /// value when unchecked.
    /// </summary>
    internal override void Combine(byte[] col1, double[] col2, long[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        // The double sentinel is compared with ==, so only equal values match. A NaN sentinel
        // never compares equal to anything, including NaN.
        double num2 = allowNull2 ? this._Source[1].NullValue.DoubleValue : 0.0;
        long Long = this.Target.NullValue.Long;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (double) col2[index] == num2 ? Long : (long) ((uint) col1[index] % (double) col2[index]);
      }
      else
      {
        // (uint) % double promotes to double, so this path computes the same floating-point
        // remainder without the explicit double cast.
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (long) ((uint) col1[index] % col2[index]);
      }
    }

    /// <summary>
    /// Byte by double into int: the double remainder truncates toward zero; for example 9 % 2.5 =
    /// 1.5 is stored as 1.
    /// </summary>
    internal override void Combine(byte[] col1, double[] col2, int[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        double num2 = allowNull2 ? this._Source[1].NullValue.DoubleValue : 0.0;
        int int32 = this.Target.NullValue.Int32;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (double) col2[index] == num2 ? int32 : (int) ((uint) col1[index] % (double) col2[index]);
      }
      else
      {
        // A zero divisor here gives NaN, so the int stored for that row is unspecified under
        // unchecked conversion.
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (int) ((uint) col1[index] % col2[index]);
      }
    }

    /// <summary>
    /// Byte by double into short: the remainder of a non-negative dividend is at most col1, so
    /// finite results fit after truncation.
    /// </summary>
    internal override void Combine(byte[] col1, double[] col2, short[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        double num2 = allowNull2 ? this._Source[1].NullValue.DoubleValue : 0.0;
        short int16 = this.Target.NullValue.Int16;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (double) col2[index] == num2 ? int16 : (short) ((uint) col1[index] % (double) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (short) ((uint) col1[index] % col2[index]);
      }
    }

    /// <summary>
    /// Byte by double into sbyte: a remainder above 127, for example 200 % 1000.0 = 200.0, is
    /// outside sbyte range. Floating-to-integer conversion then gives an unspecified value when
    /// unchecked.
    /// </summary>
    internal override void Combine(byte[] col1, double[] col2, sbyte[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        double num2 = allowNull2 ? this._Source[1].NullValue.DoubleValue : 0.0;
        sbyte sbyte8 = this.Target.NullValue.Sbyte;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (double) col2[index] == num2 ? sbyte8 : (sbyte) ((uint) col1[index] % (double) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (sbyte) ((uint) col1[index] % col2[index]);
      }
    }

    /// <summary>
    /// Byte by double into byte: finite remainders lie between 0 and col1, so they fit after
    /// truncation. An infinite divisor leaves the remainder equal to col1, and a zero divisor gives
    /// NaN.
    /// </summary>
    internal override void Combine(byte[] col1, double[] col2, byte[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        double num2 = allowNull2 ? this._Source[1].NullValue.DoubleValue : 0.0;
        byte b = this.Target.NullValue.ByteValue;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (double) col2[index] == num2 ? b : (byte) ((uint) col1[index] % (double) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (byte) ((uint) col1[index] % col2[index]);
      }
    }

    /// <summary>
    /// Byte by double into char: the truncated remainder becomes a code point, for example 70 % 3.5
    /// = 0.0 gives '\0'.
    /// </summary>
    internal override void Combine(byte[] col1, double[] col2, char[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        double num2 = allowNull2 ? this._Source[1].NullValue.DoubleValue : 0.0;
        char c = this.Target.NullValue.CharValue;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (double) col2[index] == num2 ? c : (char) ((uint) col1[index] % (double) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (char) ((uint) col1[index] % col2[index]);
      }
    }

    /// <summary>
    /// Byte by double into double: there is no narrowing, so fractional remainders such as 2.5 are
    /// kept and a zero divisor stores NaN.
    /// </summary>
    internal override void Combine(byte[] col1, double[] col2, double[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        double num2 = allowNull2 ? this._Source[1].NullValue.DoubleValue : 0.0;
        // The target's double sentinel, written for null rows.
        double num3 = this.Target.NullValue.DoubleValue;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (double) col2[index] == num2 ? num3 : (double) ((uint) col1[index] % (double) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (double) ((uint) col1[index] % col2[index]);
      }
    }

    /// <summary>
    /// Byte by double into float: the double remainder rounds to the nearest float, and NaN stays
    /// NaN.
    /// </summary>
    internal override void Combine(byte[] col1, double[] col2, float[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        double num2 = allowNull2 ? this._Source[1].NullValue.DoubleValue : 0.0;
        float single = this.Target.NullValue.SingleValue;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (double) col2[index] == num2 ? single : (float) ((uint) col1[index] % (double) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (float) ((uint) col1[index] % col2[index]);
      }
    }

    /// <summary>
    /// Byte by double into Decimal: the explicit double-to-Decimal conversion throws
    /// OverflowException for NaN. A zero divisor therefore stops the loop with an exception instead
    /// of storing a value, unless the null test catches that row.
    /// </summary>
    internal override void Combine(byte[] col1, double[] col2, Decimal[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        double num2 = allowNull2 ? this._Source[1].NullValue.DoubleValue : 0.0;
        Decimal d = this.Target.NullValue.Decimal;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (double) col2[index] == num2 ? d : (Decimal) ((uint) col1[index] % (double) col2[index]);
      }
      else
      {
        // Fractional remainders survive here, for example 7 % 2.5 = 2.0 and 7 % 4.5 = 2.5.
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (Decimal) ((uint) col1[index] % col2[index]);
      }
    }

    /// <summary>
    /// Byte by float: each float widens exactly to double before both the sentinel test and the
    /// remainder, so results match the double overloads for the same values. For example 10 % 0.75f
    /// = 0.25, stored as 0 in long.
    /// </summary>
    internal override void Combine(byte[] col1, float[] col2, long[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        // The float sentinel defaults to 0.0f when source 2 allows no nulls, and is then never
        // compared.
        float num2 = allowNull2 ? this._Source[1].NullValue.SingleValue : 0.0f;
        long Long = this.Target.NullValue.Long;
        // Both sides of the right-hand sentinel test are widened to double. Widening is exact, so
        // this equals a float comparison.
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (double) col2[index] == (double) num2 ? Long : (long) ((uint) col1[index] % (double) col2[index]);
      }
      else
      {
        // Unlike the double overloads, this path also casts the float divisor to double
        // explicitly; the arithmetic is the same.
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (long) ((uint) col1[index] % (double) col2[index]);
      }
    }

    /// <summary>
    /// Byte by float into int: the double remainder truncates toward zero; a zero divisor gives NaN
    /// and an unspecified int when unchecked.
    /// </summary>
    internal override void Combine(byte[] col1, float[] col2, int[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        float num2 = allowNull2 ? this._Source[1].NullValue.SingleValue : 0.0f;
        int int32 = this.Target.NullValue.Int32;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (double) col2[index] == (double) num2 ? int32 : (int) ((uint) col1[index] % (double) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (int) ((uint) col1[index] % (double) col2[index]);
      }
    }

    /// <summary>
    /// Byte by float into short: finite remainders are at most col1, so they fit after truncation.
    /// </summary>
    internal override void Combine(byte[] col1, float[] col2, short[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        float num2 = allowNull2 ? this._Source[1].NullValue.SingleValue : 0.0f;
        short int16 = this.Target.NullValue.Int16;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (double) col2[index] == (double) num2 ? int16 : (short) ((uint) col1[index] % (double) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (short) ((uint) col1[index] % (double) col2[index]);
      }
    }

    /// <summary>
    /// Byte by float into sbyte: a remainder above 127 is out of range and converts to an
    /// unspecified value when unchecked.
    /// </summary>
    internal override void Combine(byte[] col1, float[] col2, sbyte[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        float num2 = allowNull2 ? this._Source[1].NullValue.SingleValue : 0.0f;
        sbyte sbyte8 = this.Target.NullValue.Sbyte;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (double) col2[index] == (double) num2 ? sbyte8 : (sbyte) ((uint) col1[index] % (double) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (sbyte) ((uint) col1[index] % (double) col2[index]);
      }
    }

    /// <summary>
    /// Byte by float into byte: finite remainders lie between 0 and col1 and fit after truncation;
    /// for example 9 % 2.5f = 1.5, stored as 1.
    /// </summary>
    internal override void Combine(byte[] col1, float[] col2, byte[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        float num2 = allowNull2 ? this._Source[1].NullValue.SingleValue : 0.0f;
        byte b = this.Target.NullValue.ByteValue;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (double) col2[index] == (double) num2 ? b : (byte) ((uint) col1[index] % (double) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (byte) ((uint) col1[index] % (double) col2[index]);
      }
    }

    /// <summary>
    /// Byte by float into char: the truncated remainder becomes a code point, for example 66 % 100f
    /// = 66.0 gives 'B'.
    /// </summary>
    internal override void Combine(byte[] col1, float[] col2, char[] res, int count)
    {
      if (AllowChecked)
      {
        bool allowNull1 = this._Source[0].AllowNull;
        bool allowNull2 = this._Source[1].AllowNull;
        byte num1 = allowNull1 ? this._Source[0].NullValue.ByteValue : (byte) 0;
        float num2 = allowNull2 ? this._Source[1].NullValue.SingleValue : 0.0f;
        // The target's char sentinel, written for null rows.
        char c = this.Target.NullValue.CharValue;
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = allowNull1 && (int) num1 == (int) col1[index] || allowNull2 && (double) col2[index] == (double) num2 ? c : (char) ((uint) col1[index] % (double) col2[index]);
      }
      else
      {
        for (int index = 0; index < count && !this._breakFlag; ++index)
          res[index] = (char) ((uint) col1[index] % (double) col2[index]);
      }
    }
  }
}
