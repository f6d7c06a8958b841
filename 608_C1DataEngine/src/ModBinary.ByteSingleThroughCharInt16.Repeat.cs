/*
 * Computes the remainder of two columns row by row, for byte dividends with float or decimal
 * divisors and for char dividends with long, int or short divisors, writing into a result array of
 * one of several numeric types. Each Op variant takes two operand arrays, a result array and a row
 * count, and fills res[0] to res[count-1]. Shared class state drives every variant the same way.
 * _allowNull chooses between a loop that checks null sentinels and a plain loop, _columns[0],
 * _columns[1] and _resultColumn supply those sentinels, and _cancelled ends the loop early. The
 * variants differ only in how the operands are promoted before % and how the remainder is
 * converted to the result type.
 */
namespace C1.DataEngine
{
  /// <summary>
  /// The % (Mod) operation.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  [SmartAssembly.Attributes.DoNotObfuscateType]
  internal class ModBinary : BinaryOperation
  {

    // This generated file performs type-specific versions of the same code.
    // The consistency of the different versions after changes helps with maintenance.

    #region byte
    internal override void Op(byte[] col1, float[] col2, short[] res, int count)
    {
      // Byte dividend, float divisor, short result. The byte is promoted to float, so % is a
      // floating-point remainder whose sign follows the non-negative dividend and whose size stays
      // below both the dividend and the divisor: 7 % 2.5f = 2.0f, stored as 2. The cast drops any
      // fraction, so 7 % 2.25f = 0.25f stores 0. A divisor of 0 gives NaN rather than an
      // exception.
      if (_allowNull)
      {
        // Each column's nullability is read once, before the loop. When a column does not allow
        // nulls, its sentinel stays at the type default and is never compared, because the && test
        // stops at the false flag.
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.byteValue : default(byte);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : default(float);
        // A row where either operand equals its column's sentinel receives the result column's own
        // sentinel instead of a computed remainder, so a null in either input stays null in the
        // output.
        var nullValue = _resultColumn.NullValue.shortValue;
        // Only rows 0 to count-1 are touched, and a count of zero or less writes nothing. Every
        // array must hold at least count elements; otherwise an IndexOutOfRangeException is raised
        // at the first missing index, after the earlier rows have already been written.
        for (int i = 0; i < count; i++)
        {
          // The cancel flag is read before each row. Breaking out leaves res[i] onward holding
          // whatever values they had before the call.
          if (_cancelled) break;
          // A match on either operand is enough to make the row null. The test is exact equality,
          // so a float sentinel of NaN would match no row, because NaN never equals itself.
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (short)(col1[i] % col2[i]);
        }
      }
      else
      {
        // Without null handling, sentinels are ignored, and an operand equal to a column's
        // sentinel is divided like any other value. Here the cancel test sits in the loop
        // condition, with the same effect as the break in the null-aware loop.
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (short)(col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// This variant takes the same path as the short variant, only narrowing to sbyte. The
    /// remainder of a byte can reach 254, so a row such as 200 % 300f = 200f produces a value
    /// outside sbyte's range of -128 to 127.
    /// </summary>
    internal override void Op(byte[] col1, float[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.byteValue : default(byte);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : default(float);
        var nullValue = _resultColumn.NullValue.sbyteValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (sbyte)(col1[i] % col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (sbyte)(col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// The remainder is never negative and never larger than the byte dividend, so for any finite
    /// non-zero divisor the truncated value fits in byte: 250 % 7.5f = 2.5f (7.5 × 33 = 247.5),
    /// stored as 2. An infinite divisor returns the dividend unchanged.
    /// </summary>
    internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.byteValue : default(byte);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : default(float);
        var nullValue = _resultColumn.NullValue.byteValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (byte)(col1[i] % col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (byte)(col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// The truncated remainder lies between 0 and the byte dividend, so the stored char code is at
    /// most 255: 65 % 100f = 65f gives 'A'.
    /// </summary>
    internal override void Op(byte[] col1, float[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.byteValue : default(byte);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : default(float);
        var nullValue = _resultColumn.NullValue.charValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (char)(col1[i] % col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (char)(col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// The remainder is computed in float and only then widened, so it reflects the float value of
    /// the divisor. For example, 10 % 0.1f works against the float nearest 0.1 and yields about
    /// 0.09999985 rather than 0.
    /// </summary>
    internal override void Op(byte[] col1, float[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.byteValue : default(byte);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : default(float);
        var nullValue = _resultColumn.NullValue.doubleValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = col1[i] % col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = col1[i] % col2[i];
        }
      }
    }
    /// <summary>
    /// The float remainder is stored as computed. A zero divisor stores NaN, and 9 %
    /// float.PositiveInfinity stores 9.
    /// </summary>
    internal override void Op(byte[] col1, float[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.byteValue : default(byte);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : default(float);
        var nullValue = _resultColumn.NullValue.floatValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (float)(col1[i] % col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (float)(col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// The float remainder goes through the explicit float-to-decimal conversion, which throws
    /// OverflowException for NaN or infinity. A zero divisor on a non-null row therefore ends the
    /// call with an exception, leaving the earlier rows written.
    /// </summary>
    internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.byteValue : default(byte);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : default(float);
        var nullValue = _resultColumn.NullValue.decimalValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (decimal)(col1[i] % col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (decimal)(col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// The decimal divisor is cast to byte before the division. That cast drops the fraction and
    /// throws OverflowException when the truncated value falls outside 0 to 255, so the remainder
    /// is an integer: 7 % 2.9m becomes 7 % 2 = 1. Both bytes are promoted to int, so a divisor that
    /// truncates to 0, such as 0.5m, throws DivideByZeroException.
    /// </summary>
    internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.byteValue : default(byte);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : default(decimal);
        var nullValue = _resultColumn.NullValue.longValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          // The null test compares the original decimal, before truncation. Decimal equality
          // ignores scale, so a sentinel of 3m matches 3.0m but not 3.4m, even though both values
          // become 3 as divisors.
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          // The int remainder of two bytes lies between 0 and 254, so widening it to long is
          // exact.
          res[i] = (long)(col1[i] % (byte)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (long)(col1[i] % (byte)col2[i]);
        }
      }
    }
    /// <summary>
    /// With byte operands the remainder is at most 254, so the int result holds it exactly: 200 %
    /// 7.9m becomes 200 % 7 = 4.
    /// </summary>
    internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.byteValue : default(byte);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : default(decimal);
        var nullValue = _resultColumn.NullValue.intValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (int)(col1[i] % (byte)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (int)(col1[i] % (byte)col2[i]);
        }
      }
    }
    /// <summary>
    /// The remainder of 0 to 254 fits in short for every row that reaches this line.
    /// </summary>
    internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.byteValue : default(byte);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : default(decimal);
        var nullValue = _resultColumn.NullValue.shortValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (short)(col1[i] % (byte)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (short)(col1[i] % (byte)col2[i]);
        }
      }
    }
    /// <summary>
    /// The remainder can exceed 127. For example, 200 % 201m becomes 200 % 201 = 200, which lies
    /// outside sbyte's range before the narrowing cast.
    /// </summary>
    internal override void Op(byte[] col1, decimal[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.byteValue : default(byte);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : default(decimal);
        var nullValue = _resultColumn.NullValue.sbyteValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (sbyte)(col1[i] % (byte)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (sbyte)(col1[i] % (byte)col2[i]);
        }
      }
    }
    /// <summary>
    /// The remainder never exceeds the byte dividend, so the byte cast keeps it exactly: 255 % 16m
    /// = 15.
    /// </summary>
    internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.byteValue : default(byte);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : default(decimal);
        var nullValue = _resultColumn.NullValue.byteValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (byte)(col1[i] % (byte)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (byte)(col1[i] % (byte)col2[i]);
        }
      }
    }
    /// <summary>
    /// The stored char code equals the integer remainder, from 0 to 254: 90 % 100.5m becomes 90 %
    /// 100 = 90, giving 'Z'.
    /// </summary>
    internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.byteValue : default(byte);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : default(decimal);
        var nullValue = _resultColumn.NullValue.charValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (char)(col1[i] % (byte)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (char)(col1[i] % (byte)col2[i]);
        }
      }
    }
    /// <summary>
    /// The integer remainder converts exactly to double, and the divisor's fraction plays no part,
    /// unlike the float-divisor variants: 9 % 4.75m becomes 9 % 4 = 1, stored as 1.0.
    /// </summary>
    internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.byteValue : default(byte);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : default(decimal);
        var nullValue = _resultColumn.NullValue.doubleValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] =col1[i] % (byte)col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] =col1[i] % (byte)col2[i];
        }
      }
    }
    /// <summary>
    /// Values from 0 to 254 are exact in float, so the implicit int-to-float conversion loses
    /// nothing.
    /// </summary>
    internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.byteValue : default(byte);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : default(decimal);
        var nullValue = _resultColumn.NullValue.floatValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] =col1[i] % (byte)col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] =col1[i] % (byte)col2[i];
        }
      }
    }
    /// <summary>
    /// The int remainder converts to decimal exactly. A sentinel divisor row never reaches the byte
    /// cast, so it cannot raise the overflow that an out-of-range divisor would.
    /// </summary>
    internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.byteValue : default(byte);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : default(decimal);
        var nullValue = _resultColumn.NullValue.decimalValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (decimal)(col1[i] % (byte)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (decimal)(col1[i] % (byte)col2[i]);
        }
      }
    }
    #endregion

    #region char
    /// <summary>
    /// The char is widened to long, so the divisor's full 64-bit range takes part. The remainder
    /// keeps the dividend's non-negative sign: 'z' (122) % 50 = 22, and 122 % -50 = 22. A zero
    /// divisor throws DivideByZeroException.
    /// </summary>
    internal override void Op(char[] col1, long[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.charValue : default(char);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : default(long);
        var nullValue = _resultColumn.NullValue.longValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          // A divisor larger than the char value returns the dividend itself: 122 % 1000000000000
          // = 122.
          res[i] =(long)col1[i] % col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] =(long)col1[i] % col2[i];
        }
      }
    }
    /// <summary>
    /// The remainder never exceeds the char value, so it lies between 0 and 65535 and the int cast
    /// keeps it exactly.
    /// </summary>
    internal override void Op(char[] col1, long[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.charValue : default(char);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : default(long);
        var nullValue = _resultColumn.NullValue.intValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (int)((long)col1[i] % col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (int)((long)col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// Remainders above 32767 fall outside short's range: 40000 % 50000 = 40000.
    /// </summary>
    internal override void Op(char[] col1, long[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.charValue : default(char);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : default(long);
        var nullValue = _resultColumn.NullValue.shortValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (short)((long)col1[i] % col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (short)((long)col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// Only remainders up to 127 fit in sbyte. A row such as 300 % 1000 = 300 does not.
    /// </summary>
    internal override void Op(char[] col1, long[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.charValue : default(char);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : default(long);
        var nullValue = _resultColumn.NullValue.sbyteValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (sbyte)((long)col1[i] % col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (sbyte)((long)col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// Only remainders up to 255 fit in byte: 'z' % 200 = 122 fits, while 300 % 1000 = 300 does
    /// not.
    /// </summary>
    internal override void Op(char[] col1, long[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.charValue : default(char);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : default(long);
        var nullValue = _resultColumn.NullValue.byteValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (byte)((long)col1[i] % col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (byte)((long)col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// The remainder is a char code no larger than the input code, so the char cast always keeps
    /// it: 'z' % 32 = 26.
    /// </summary>
    internal override void Op(char[] col1, long[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.charValue : default(char);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : default(long);
        var nullValue = _resultColumn.NullValue.charValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (char)((long)col1[i] % col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (char)((long)col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// The long remainder is at most 65535, so the implicit conversion to double is exact.
    /// </summary>
    internal override void Op(char[] col1, long[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.charValue : default(char);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : default(long);
        var nullValue = _resultColumn.NullValue.doubleValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] =(long)col1[i] % col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] =(long)col1[i] % col2[i];
        }
      }
    }
    /// <summary>
    /// Remainders up to 65535 are exact in float, so no rounding occurs despite the long
    /// intermediate.
    /// </summary>
    internal override void Op(char[] col1, long[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.charValue : default(char);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : default(long);
        var nullValue = _resultColumn.NullValue.floatValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] =(long)col1[i] % col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] =(long)col1[i] % col2[i];
        }
      }
    }
    /// <summary>
    /// The long remainder converts to decimal exactly. A zero divisor on a non-null row throws
    /// DivideByZeroException before any conversion happens.
    /// </summary>
    internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.charValue : default(char);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : default(long);
        var nullValue = _resultColumn.NullValue.decimalValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (decimal)((long)col1[i] % col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (decimal)((long)col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// The char is promoted to int, the remainder is an int, and the result is widened to long.
    /// Because the dividend is never negative, the divisors -1 and int.MinValue cause no overflow:
    /// 65 % -1 = 0, and 65 % int.MinValue = 65.
    /// </summary>
    internal override void Op(char[] col1, int[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.charValue : default(char);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.intValue : default(int);
        var nullValue = _resultColumn.NullValue.longValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] =col1[i] % col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] =col1[i] % col2[i];
        }
      }
    }
    /// <summary>
    /// This variant uses the same int arithmetic as the long-result variant, with no conversion:
    /// 1000 % 7 = 6. A zero divisor throws DivideByZeroException.
    /// </summary>
    internal override void Op(char[] col1, int[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.charValue : default(char);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.intValue : default(int);
        var nullValue = _resultColumn.NullValue.intValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] =col1[i] % col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] =col1[i] % col2[i];
        }
      }
    }
    /// <summary>
    /// The int remainder runs from 0 to 65535, so values above 32767 fall outside short's range
    /// before the cast.
    /// </summary>
    internal override void Op(char[] col1, int[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.charValue : default(char);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.intValue : default(int);
        var nullValue = _resultColumn.NullValue.shortValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (short)(col1[i] % col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (short)(col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// Remainders above 127, such as 200 % 1000 = 200, fall outside sbyte's range before the cast.
    /// </summary>
    internal override void Op(char[] col1, int[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.charValue : default(char);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.intValue : default(int);
        var nullValue = _resultColumn.NullValue.sbyteValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (sbyte)(col1[i] % col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (sbyte)(col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// Remainders up to 255 fit in byte: 'A' % 40 = 25.
    /// </summary>
    internal override void Op(char[] col1, int[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.charValue : default(char);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.intValue : default(int);
        var nullValue = _resultColumn.NullValue.byteValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (byte)(col1[i] % col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (byte)(col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// The remainder never exceeds the dividend's code, so the char cast keeps it: 'a' (97) % 26 =
    /// 19.
    /// </summary>
    internal override void Op(char[] col1, int[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.charValue : default(char);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.intValue : default(int);
        var nullValue = _resultColumn.NullValue.charValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (char)(col1[i] % col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (char)(col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// The int remainder widens to double exactly.
    /// </summary>
    internal override void Op(char[] col1, int[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.charValue : default(char);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.intValue : default(int);
        var nullValue = _resultColumn.NullValue.doubleValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] =col1[i] % col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] =col1[i] % col2[i];
        }
      }
    }
    /// <summary>
    /// The int remainder is at most 65535, which float holds exactly.
    /// </summary>
    internal override void Op(char[] col1, int[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.charValue : default(char);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.intValue : default(int);
        var nullValue = _resultColumn.NullValue.floatValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] =col1[i] % col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] =col1[i] % col2[i];
        }
      }
    }
    /// <summary>
    /// The int remainder converts to decimal exactly. Rows matching a sentinel skip the division,
    /// so a zero divisor used as the null marker never raises an exception on this path.
    /// </summary>
    internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.charValue : default(char);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.intValue : default(int);
        var nullValue = _resultColumn.NullValue.decimalValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          res[i] = (decimal)(col1[i] % col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (decimal)(col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// Both the char and the short are promoted to int before %. The divisor ranges from -32768 to
    /// 32767, and the result keeps the dividend's sign: 'A' (65) % -7 = 2, because 65 = -7 × -9 +
    /// 2. A zero divisor throws DivideByZeroException.
    /// </summary>
    internal override void Op(char[] col1, short[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull0 = _columns[0].AllowNull;
        bool allowNull1 = _columns[1].AllowNull;
        var nullValue0 = allowNull0 ? _columns[0].NullValue.charValue : default(char);
        var nullValue1 = allowNull1 ? _columns[1].NullValue.shortValue : default(short);
        var nullValue = _resultColumn.NullValue.longValue;
        for (int i = 0; i < count; i++)
        {
          if (_cancelled) break;
          if ((allowNull0 && nullValue0 == col1[i]) ||
              (allowNull1 && nullValue1 == col2[i]))
          {
            res[i] = nullValue;
            continue;
          }
          // The int remainder widens to long exactly. Without a divisor from -1 to 1, it stays
          // below the divisor's magnitude.
          res[i] =col1[i] % col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] =col1[i] % col2[i];
        }
      }
    }
    #endregion

  }
}
