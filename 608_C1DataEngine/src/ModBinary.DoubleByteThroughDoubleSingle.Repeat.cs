/*
 * Computes an element-wise floating-point remainder. It divides a column of doubles by a second
 * column of bytes, chars, doubles or floats and stores each result, converted to the element type
 * of the result array. Each Op overload handles one pairing of divisor type and result type, and
 * all of them follow the same path. When _allowNull is set, an overload reads null sentinels from
 * _arguments[0], _arguments[1] and _result once, then walks the first count positions, writing the
 * result sentinel wherever either operand equals its sentinel; otherwise it computes every
 * position without checks. All overloads share the inherited fields _allowNull, _arguments,
 * _result and _canceled, stop early once _canceled is true, and index col1, col2 and res up to
 * count, so each array must hold at least count elements.
 */
namespace C1.DataEngine
{
  /// <summary>
  /// C# promotes the divisor to double whenever the left operand of % is a double, so every
  /// overload runs the same double remainder. They differ only in the accessor used to read each
  /// sentinel and in the conversion applied before storing.
  /// </summary>
  internal class ModBinary : BinaryOperation
  {
    /// <summary>
    /// Writes sbyte results by truncating the double remainder toward zero. For example, col1 = 7.5
    /// and col2 = 2 give 7.5 % 2 = 1.5, stored as 1, and col1 = -7.5 gives -1.5, stored as -1,
    /// because the remainder keeps the sign of the dividend.
    /// </summary>
    internal override void Op(double[] col1, byte[] col2, sbyte[] res, int count)
    {
      // _allowNull chooses the checked loop; when it is false, _arguments and _result are never
      // read, so they need to be set only when null handling is on.
      if (_allowNull)
      {
        // Sentinel tests are switched on per argument, so values of a column that allows no nulls
        // are never compared, even when they match a sentinel elsewhere.
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        // When the first argument has no nulls, this 0 is only a placeholder; the hasNull0 guard
        // in the test below keeps a real 0.0 in col1 from being taken as null.
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.ByteValue : (byte)0;
        // Read once before the loop, so the work per row is only comparisons, the remainder and a
        // conversion.
        var nullR = _result.NullValue.SByte;
        // _canceled is tested before every row; once it turns true the loop ends quietly, and
        // positions from i onward keep whatever res already held.
        for (int i = 0; i < count && !_canceled; ++i)
        {
          // Either operand being null makes the row null. With null0 = -1.0 and null1 = 255, the
          // rows (-1.0, 3) and (4.0, 255) both receive nullR without any remainder being computed.
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            // Reached only for non-null rows. A divisor equal to the byte sentinel never gets
            // here, but a divisor of 0 does, and the double remainder then yields NaN.
            res[i] = (sbyte)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        // Without null support there is no branch per row; every position below count is computed,
        // including rows whose values would be sentinels in the checked branch.
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (sbyte)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes byte results. For a non-negative dividend the remainder lies in [0, col2), so col1 =
    /// 300.9 and col2 = 256 give about 44.9, stored as 44.
    /// </summary>
    internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.ByteValue : (byte)0;
        // The result sentinel is read with the accessor that matches res, independent of the
        // argument types.
        var nullR = _result.NullValue.ByteValue;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          // Matching uses ==, so a row is null only when an operand equals its sentinel under
          // numeric equality, not when it is merely close to it.
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (byte)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        // Same arithmetic as the checked branch, with only the sentinel tests left out.
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (byte)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes char results: the remainder is truncated to an integer and stored as a UTF-16 code
    /// unit, so 68.5 % 100 = 68.5 becomes 68, the character 'D'.
    /// </summary>
    internal override void Op(double[] col1, byte[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.ByteValue : (byte)0;
        // The char sentinel comes from the result's null value, not from either argument.
        var nullR = _result.NullValue.CharValue;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (char)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (char)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes double results; the cast is an identity conversion, so the remainder is stored with
    /// its fraction, for example 10.25 % 4 = 2.25.
    /// </summary>
    internal override void Op(double[] col1, byte[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.ByteValue : (byte)0;
        var nullR = _result.NullValue.DoubleValue;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          // The byte divisor is widened to double before %, so 10.25 % 4 is computed with 4.0.
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (double)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        // Unchecked double path: a zero byte divisor stores NaN, because no conversion follows the
        // remainder.
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (double)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes float results; the double remainder is rounded to the nearest float, so a remainder
    /// such as 0.1 is stored as the closest single-precision value, not the exact double.
    /// </summary>
    internal override void Op(double[] col1, byte[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.ByteValue : (byte)0;
        var nullR = _result.NullValue.SingleValue;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (float)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        // Narrowing to float happens per row after the full double remainder, so precision is lost
        // only at the store.
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (float)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes decimal results by explicit double-to-decimal conversion. That conversion throws
    /// OverflowException for NaN, infinities or magnitudes beyond decimal's range, so a zero
    /// divisor in a non-null row raises an exception here instead of storing a value.
    /// </summary>
    internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.ByteValue : (byte)0;
        var nullR = _result.NullValue.Decimal;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            // If the conversion throws, positions before i are already written and the rest of res
            // is left as it was.
            res[i] = (decimal)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (decimal)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Char divisors take their numeric code unit: 'A' is 65, so col1 = 200 gives 200 % 65 = 5,
    /// stored as 5L.
    /// </summary>
    internal override void Op(double[] col1, char[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        // (char)0 is the placeholder when the divisor column has no nulls; the hasNull1 guard
        // keeps a real '\0' divisor from being taken as null.
        var null1 = hasNull1 ? _arguments[1].NullValue.CharValue : (char)0;
        var nullR = _result.NullValue.Int64;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            // Conversion to long truncates toward zero: 130.75 % 'A' = 0.75, stored as 0.
            res[i] = (long)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (long)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes int results; col1 = -100.5 and col2 = 'A' (65) give -35.5, stored as -35, since the
    /// sign follows the dividend.
    /// </summary>
    internal override void Op(double[] col1, char[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.CharValue : (char)0;
        var nullR = _result.NullValue.Int32;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (int)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (int)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes short results; for example 1000 % 'd' (100) = 0, stored as 0.
    /// </summary>
    internal override void Op(double[] col1, char[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.CharValue : (char)0;
        var nullR = _result.NullValue.Int16;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (short)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (short)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes sbyte results from a char divisor; 50.5 % ' ' (32) = 18.5, stored as 18.
    /// </summary>
    internal override void Op(double[] col1, char[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.CharValue : (char)0;
        var nullR = _result.NullValue.SByte;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (sbyte)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (sbyte)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes byte results from a char divisor; 99 % 'a' (97) = 2, stored as 2.
    /// </summary>
    internal override void Op(double[] col1, char[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.CharValue : (char)0;
        var nullR = _result.NullValue.ByteValue;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (byte)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (byte)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Char is both the divisor and the result type. The divisor is widened to double for %, and
    /// the remainder is converted back to a char, so col1 = 250 with 'z' (122) gives 6, stored as
    /// U+0006.
    /// </summary>
    internal override void Op(double[] col1, char[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.CharValue : (char)0;
        var nullR = _result.NullValue.CharValue;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (char)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (char)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Double results from a char divisor keep the fraction: 66.5 % 'B' (66) = 0.5.
    /// </summary>
    internal override void Op(double[] col1, char[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.CharValue : (char)0;
        var nullR = _result.NullValue.DoubleValue;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (double)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (double)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Float results; the char divisor is used as a double, and only the finished remainder is
    /// narrowed to single precision.
    /// </summary>
    internal override void Op(double[] col1, char[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.CharValue : (char)0;
        var nullR = _result.NullValue.SingleValue;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (float)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (float)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Decimal results; as in the byte-divisor version, a code unit of 0 in a non-null row gives
    /// NaN, and the decimal conversion then throws.
    /// </summary>
    internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.CharValue : (char)0;
        var nullR = _result.NullValue.Decimal;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (decimal)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (decimal)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// From here both columns are double, so both sentinels are read with DoubleValue, and the
    /// placeholder for a column without nulls is 0 for both.
    /// </summary>
    internal override void Op(double[] col1, double[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.DoubleValue : 0;
        var nullR = _result.NullValue.Int64;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            // The dividend's sign is kept: -5.5 % 2.5 = -0.5, which truncates to 0L.
            res[i] = (long)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (long)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes int results; 17.9 % 4.2 is about 1.1, stored as 1.
    /// </summary>
    internal override void Op(double[] col1, double[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.DoubleValue : 0;
        var nullR = _result.NullValue.Int32;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (int)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (int)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes short results. A negative divisor does not flip the sign, so 7 % -3 = 1, stored as 1.
    /// </summary>
    internal override void Op(double[] col1, double[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.DoubleValue : 0;
        var nullR = _result.NullValue.Int16;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (short)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (short)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes sbyte results from two double columns; only the fraction-dropping conversion differs
    /// from the long version.
    /// </summary>
    internal override void Op(double[] col1, double[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.DoubleValue : 0;
        var nullR = _result.NullValue.SByte;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (sbyte)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (sbyte)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes byte results from two double columns; 513.5 % 512 = 1.5, stored as 1.
    /// </summary>
    internal override void Op(double[] col1, double[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.DoubleValue : 0;
        var nullR = _result.NullValue.ByteValue;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (byte)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (byte)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes char results from two double columns; the truncated remainder becomes a code unit, as
    /// in the byte-divisor version.
    /// </summary>
    internal override void Op(double[] col1, double[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.DoubleValue : 0;
        var nullR = _result.NullValue.CharValue;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (char)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (char)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Double to double: the cast changes nothing, and the remainder is stored as computed, NaN
    /// included when col2 is 0 or col1 is infinite.
    /// </summary>
    internal override void Op(double[] col1, double[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.DoubleValue : 0;
        var nullR = _result.NullValue.DoubleValue;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          // A null row takes nullR and skips %, so a 0 sentinel in the divisor column marks nulls
          // without producing NaN.
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (double)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (double)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes float results. The remainder is computed in double before narrowing, so 1e10 % 3 = 1
    /// is exact in double and stored as 1f.
    /// </summary>
    internal override void Op(double[] col1, double[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.DoubleValue : 0;
        var nullR = _result.NullValue.SingleValue;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (float)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (float)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes decimal results; 10.5 % 4 = 2.5 converts to 2.5m, while a NaN remainder makes the
    /// conversion throw.
    /// </summary>
    internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.DoubleValue : 0;
        var nullR = _result.NullValue.Decimal;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (decimal)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (decimal)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Float divisors are widened to double for %. The value 0.1f becomes 0.100000001490116..., so
    /// 1 % 0.1f is about 0.0999999866, not 0, and truncation stores 0L.
    /// </summary>
    internal override void Op(double[] col1, float[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        // The float sentinel is compared with col2[i] as float, so the null test is exact in
        // single precision, before any widening.
        var null1 = hasNull1 ? _arguments[1].NullValue.SingleValue : 0;
        var nullR = _result.NullValue.Int64;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (long)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (long)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes int results; 12.5 % 2.5f = 0, because 2.5 is exact in float.
    /// </summary>
    internal override void Op(double[] col1, float[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.SingleValue : 0;
        var nullR = _result.NullValue.Int32;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (int)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (int)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes short results from a float divisor; the remainder is computed in double and then
    /// truncated toward zero.
    /// </summary>
    internal override void Op(double[] col1, float[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.SingleValue : 0;
        var nullR = _result.NullValue.Int16;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (short)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (short)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes sbyte results from a float divisor; -9.25 % 4f = -1.25, stored as -1.
    /// </summary>
    internal override void Op(double[] col1, float[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.SingleValue : 0;
        var nullR = _result.NullValue.SByte;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (sbyte)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (sbyte)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes byte results; 255.75 % 256f = 255.75, stored as 255.
    /// </summary>
    internal override void Op(double[] col1, float[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.SingleValue : 0;
        var nullR = _result.NullValue.ByteValue;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (byte)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (byte)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes char results from a float divisor; the truncated remainder is stored as a code unit.
    /// </summary>
    internal override void Op(double[] col1, float[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.SingleValue : 0;
        var nullR = _result.NullValue.CharValue;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (char)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (char)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Double results keep the widened value of the float divisor, so 1 % 0.1f is stored as about
    /// 0.0999999866, not 0.
    /// </summary>
    internal override void Op(double[] col1, float[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.SingleValue : 0;
        var nullR = _result.NullValue.DoubleValue;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (double)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (double)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes float results. The dividend stays double throughout, and the remainder is rounded to
    /// float only when stored.
    /// </summary>
    internal override void Op(double[] col1, float[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.SingleValue : 0;
        var nullR = _result.NullValue.SingleValue;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (float)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (float)(col1[i] % col2[i]);
      }
    }

    /// <summary>
    /// Writes decimal results; the float divisor is widened, and the double remainder is then
    /// converted to decimal, which throws for NaN, for example with a 0f divisor in a non-null row.
    /// </summary>
    internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        var hasNull0 = _arguments[0].AllowNull;
        var hasNull1 = _arguments[1].AllowNull;
        var null0 = hasNull0 ? _arguments[0].NullValue.DoubleValue : 0;
        var null1 = hasNull1 ? _arguments[1].NullValue.SingleValue : 0;
        var nullR = _result.NullValue.Decimal;
        for (int i = 0; i < count && !_canceled; ++i)
        {
          if ((hasNull0 && (null0 == col1[i])) || (hasNull1 && (null1 == col2[i])))
          {
            res[i] = nullR;
          }
          else
          {
            res[i] = (decimal)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_canceled; ++i)
          res[i] = (decimal)(col1[i] % col2[i]);
      }
    }
  }
}
