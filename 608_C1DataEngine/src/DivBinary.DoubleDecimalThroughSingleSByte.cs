using System.Reflection;

namespace C1.DataEngine
{
  /// <exclude/>
#if REPEATED_MEMBER
  [Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
#endif
  internal partial class DivBinary : BinaryOperation
  {
    #region ** overrides

    /// <summary>
    /// Each overload divides col1 by col2 element by element into res for rows 0 to count-1, for
    /// one pairing of operand and result types. Every overload follows the same pattern for null
    /// markers and cancellation. A count of zero or less writes nothing. Each array must hold at
    /// least count elements, or the loop throws IndexOutOfRangeException on the first row past its
    /// end.
    /// </summary>
    internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count)
    {
      // When _allowNull is false, no row is compared with any marker. Marker values in either
      // input are divided like ordinary data, and the result marker is never written. The flag is
      // tested once here rather than on every row.
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        // Markers are read once, before the loop. A column whose marker changes while the loop
        // runs is still compared against the value read here.
        var nullValue0 = (allowNull0) ? _columns[0].NullValue.doubleValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.decimalValue : decimal.Zero;
        var nullValue2 = _resultColumn.NullValue.decimalValue;

        // _cancelled is tested before each row. Once it is set, the loop stops. Rows already
        // written keep their quotients, and rows from the current index to count-1 keep whatever
        // res held before the call.
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // The && guards mean a column that does not allow nulls never has its placeholder
          // compared. That placeholder is default or 0. Without the guards, a genuine zero in
          // either column would be mistaken for a null marker and its row overwritten with the
          // result marker.
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            // The result marker is written whichever input held a null. No division is attempted
            // for the row, so a divisor whose null marker is zero never reaches the division.
            res[i] = nullValue2;
            continue;
          }

          // Both operands are widened to double and divided there, and only then converted to
          // decimal. The quotient therefore carries double precision even though the divisor and
          // result are decimal. Converting a double to decimal keeps at most 15 significant
          // digits, so 1.0 / 3m is stored as 0.333333333333333. A decimal divisor with more
          // significant digits than a double holds is rounded before the division.
          res[i] = (decimal)((double)col1[i] / (double)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // A zero divisor gives infinity or NaN in double, with no DivideByZeroException.
          // Converting infinity or NaN to decimal throws OverflowException, as does any quotient
          // beyond decimal's range. When that happens, the rows after it are left unwritten.
          res[i] = (decimal)((double)col1[i] / (double)col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, long[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.longValue : 0;
        var nullValue2 = _resultColumn.NullValue.longValue;
        
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // The long divisor is converted to float and the division is done in float. Divisors
          // above 16,777,216 in magnitude lose precision; for example, 16,777,217 divides as
          // 16,777,216. The cast truncates toward zero: 7.5f / 2 = 3.75 gives 3, and -7.5f / 2
          // gives -3. A zero divisor yields infinity or NaN rather than DivideByZeroException
          // before the cast.
          res[i] = (long)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (long)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, long[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.longValue : 0;
        var nullValue2 = _resultColumn.NullValue.intValue;
        
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          res[i] = (int)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (int)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, long[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.longValue : 0;
        var nullValue2 = _resultColumn.NullValue.shortValue;
        
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          res[i] = (short)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (short)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, long[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.longValue : 0;
        var nullValue2 = _resultColumn.NullValue.sbyteValue;
        
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // The quotient is truncated toward zero before narrowing to sbyte. -9f / 2 = -4.5 stores
          // -4.
          res[i] = (sbyte)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (sbyte)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, long[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.longValue : 0;
        var nullValue2 = _resultColumn.NullValue.byteValue;
        
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // The quotient is truncated toward zero before narrowing to byte. 9f / 2 = 4.5 stores 4.
          res[i] = (byte)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (byte)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, long[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.longValue : 0;
        var nullValue2 = _resultColumn.NullValue.charValue;
        
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // The quotient is truncated toward zero and stored as a UTF-16 code unit. 131f / 2 =
          // 65.5 becomes 65, which is 'A'.
          res[i] = (char)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (char)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, long[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.longValue : 0;
        var nullValue2 = _resultColumn.NullValue.doubleValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // Casting the divisor to double moves the whole division into double. col1 widens to
          // double exactly, and a long divisor stays exact up to 2^53 in magnitude, so a large
          // divisor is not first rounded to float's 24-bit mantissa.
          res[i] = (double)(col1[i] / (double)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (double)(col1[i] / (double)col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, long[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.longValue : 0;
        var nullValue2 = _resultColumn.NullValue.floatValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // The quotient is computed in double and rounded to float only once, at the end. 1f / 3
          // gives 0.3333333333333333, which is stored as 0.33333334f. A zero divisor stores
          // infinity or NaN.
          res[i] = (float)(col1[i] / (double)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (float)(col1[i] / (double)col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, long[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.longValue : 0;
        var nullValue2 = _resultColumn.NullValue.decimalValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // The divisor goes to double and the quotient is converted to decimal. Decimal keeps at
          // most 15 significant digits of it. Infinity or NaN from a zero divisor, or a quotient
          // beyond decimal's range, throws OverflowException.
          res[i] = (decimal)(col1[i] / (double)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (decimal)(col1[i] / (double)col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, int[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.intValue : 0;
        var nullValue2 = _resultColumn.NullValue.longValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // The int divisor is converted to float before dividing. Values above 16,777,216 in
          // magnitude are rounded to the nearest float, so 16,777,217 divides as 16,777,216. The
          // result is then truncated toward zero.
          res[i] = (long)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (long)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, int[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.intValue : 0;
        var nullValue2 = _resultColumn.NullValue.intValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          res[i] = (int)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (int)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, int[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.intValue : 0;
        var nullValue2 = _resultColumn.NullValue.shortValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          res[i] = (short)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (short)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, int[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.intValue : 0;
        var nullValue2 = _resultColumn.NullValue.sbyteValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          res[i] = (sbyte)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (sbyte)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, int[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.intValue : 0;
        var nullValue2 = _resultColumn.NullValue.byteValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          res[i] = (byte)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (byte)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, int[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.intValue : 0;
        var nullValue2 = _resultColumn.NullValue.charValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          res[i] = (char)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (char)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, int[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.intValue : 0;
        var nullValue2 = _resultColumn.NullValue.doubleValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // Dividing in double keeps every int divisor exact, since any int fits in a double's
          // 53-bit mantissa.
          res[i] = (double)(col1[i] / (double)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (double)(col1[i] / (double)col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, int[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.intValue : 0;
        var nullValue2 = _resultColumn.NullValue.floatValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // The division is done in double and rounded to float once. An int divisor above 2^24 is
          // therefore not rounded before dividing.
          res[i] = (float)(col1[i] / (double)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (float)(col1[i] / (double)col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, int[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.intValue : 0;
        var nullValue2 = _resultColumn.NullValue.decimalValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // The quotient goes through double, so the decimal result holds at most 15 significant
          // digits. Infinity, NaN or an out-of-range quotient throws OverflowException on the
          // conversion.
          res[i] = (decimal)(col1[i] / (double)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (decimal)(col1[i] / (double)col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, short[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        // default for short is 0. Because of the guard in the null test, this placeholder is only
        // ever compared when column 1 allows nulls.
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.shortValue : default;
        var nullValue2 = _resultColumn.NullValue.longValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // A short divisor converts to float exactly, so only the dividend's precision and the
          // truncating cast shape the result. 10f / 4 = 2.5 stores 2.
          res[i] = (long)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (long)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, short[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.shortValue : default;
        var nullValue2 = _resultColumn.NullValue.intValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // Truncation is toward zero for negative quotients as well. -10f / 4 = -2.5 stores -2.
          res[i] = (int)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (int)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, short[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.shortValue : default;
        var nullValue2 = _resultColumn.NullValue.shortValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          res[i] = (short)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (short)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, short[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.shortValue : default;
        var nullValue2 = _resultColumn.NullValue.sbyteValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          res[i] = (sbyte)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (sbyte)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, short[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.shortValue : default;
        var nullValue2 = _resultColumn.NullValue.byteValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          res[i] = (byte)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (byte)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, short[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.shortValue : default;
        var nullValue2 = _resultColumn.NullValue.charValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          res[i] = (char)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (char)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, short[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.shortValue : default;
        var nullValue2 = _resultColumn.NullValue.doubleValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // A short divisor is exact in both float and double. Dividing in double still gives the
          // double-rounded quotient, which differs from dividing in float for non-terminating
          // results such as 1f / 3.
          res[i] = (double)(col1[i] / (double)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (double)(col1[i] / (double)col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, short[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.shortValue : default;
        var nullValue2 = _resultColumn.NullValue.floatValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // The division is done in double and rounded to float once. 2f / 3 is stored as
          // 0.6666667f.
          res[i] = (float)(col1[i] / (double)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (float)(col1[i] / (double)col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, short[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.shortValue : default;
        var nullValue2 = _resultColumn.NullValue.decimalValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // The same double-then-decimal path as the other decimal results applies, with the 15
          // significant digit limit and OverflowException for infinity or NaN.
          res[i] = (decimal)(col1[i] / (double)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (decimal)(col1[i] / (double)col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, sbyte[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        // default for sbyte is 0. It is only compared when column 1 allows nulls, so a real zero
        // divisor is never read as null otherwise.
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.sbyteValue : default;
        var nullValue2 = _resultColumn.NullValue.longValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // An sbyte divisor converts to float exactly. The quotient is truncated toward zero:
          // 100f / 3 ≈ 33.33 stores 33.
          res[i] = (long)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (long)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, sbyte[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.sbyteValue : default;
        var nullValue2 = _resultColumn.NullValue.intValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          res[i] = (int)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (int)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, sbyte[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.sbyteValue : default;
        var nullValue2 = _resultColumn.NullValue.shortValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          res[i] = (short)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (short)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, sbyte[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.sbyteValue : default;
        var nullValue2 = _resultColumn.NullValue.sbyteValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // The quotient is truncated toward zero and narrowed to sbyte. 100f / -3 stores -33.
          res[i] = (sbyte)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (sbyte)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, sbyte[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.sbyteValue : default;
        var nullValue2 = _resultColumn.NullValue.byteValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          res[i] = (byte)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (byte)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, sbyte[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.sbyteValue : default;
        var nullValue2 = _resultColumn.NullValue.charValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          res[i] = (char)(col1[i] / col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (char)(col1[i] / col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, sbyte[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.sbyteValue : default;
        var nullValue2 = _resultColumn.NullValue.doubleValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // The division is done in double. A zero sbyte divisor stores infinity, or NaN when col1
          // is also zero.
          res[i] = (double)(col1[i] / (double)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (double)(col1[i] / (double)col2[i]);
        }
      }
    }

    internal override void Op(float[] col1, sbyte[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        var allowNull0 = _columns[0].AllowNull;
        var allowNull1 = _columns[1].AllowNull;

        var nullValue0 = (allowNull0) ? _columns[0].NullValue.floatValue : default;
        var nullValue1 = (allowNull1) ? _columns[1].NullValue.sbyteValue : default;
        var nullValue2 = _resultColumn.NullValue.floatValue;

        for (int i = 0; i < count && !_cancelled; i++)
        {
          if (allowNull0 && (nullValue0 == col1[i])
        || allowNull1 && (nullValue1 == col2[i]))
          {
            res[i] = nullValue2;
            continue;
          }
          // The division is done in double and rounded to float once. 1f / 7 is stored as
          // 0.14285715f.
          res[i] = (float)(col1[i] / (double)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
        {
          res[i] = (float)(col1[i] / (double)col2[i]);
        }
      }
    }

    #endregion
  }
}
