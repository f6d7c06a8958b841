/*
 * Adds two columns row by row, with sbyte or byte values on the left and double, float, decimal,
 * long, int or short values on the right, and writes each sum into a result array of a numeric or
 * char type. The overload that runs is picked by its three array types, and each one converts the
 * sum to the result type in its own way. All of them read the same inherited state: _allowNull
 * turns marker handling on, _columns and _resultColumn supply the null markers, and _cancelled can
 * stop the loop. With markers on, a row where either operand equals its column's marker gets the
 * result column's marker instead of a sum.
 */
using SmartAssembly.Attributes;
// ReSharper disable InconsistentNaming

// ReSharper disable RedundantNameQualifier
namespace C1.DataEngine
{
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal class AdditionBinary : BinaryOperation
  {
    /// <summary>
    /// Both operands are promoted to double, and an sbyte widens exactly, so the sum is stored with
    /// no cast. For example, -3 and 2.5 give -0.5.
    /// </summary>
    internal override void Op(sbyte[] col1, double[] col2, double[] res, int count)
    {
      // _allowNull chooses between the loop that tests markers and the plain loop. When it is
      // false, no row is tested, so a marker value stored in a column is added like any other
      // number.
      if (_allowNull)
      {
        // Each input column has its own AllowNull flag. A column that does not allow nulls is
        // never compared, because the && in the loop short-circuits before its marker is used.
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        // Each marker is read once, before the loop. For a column without nulls, the default value
        // is only a placeholder that the test never reaches.
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        // The double marker is compared with ==, so a NaN marker would match no row, because NaN
        // equals nothing, itself included.
        var v2Value = cBind2 ? _columns[1].NullValue.doubleValue : default(double);
        // The result column's marker is written whenever either operand is null, so a null in one
        // input alone makes the output null.
        var resValue = _resultColumn.NullValue.doubleValue;

        // _cancelled is checked before every row, so a cancel stops mid-column and leaves res[i]
        // and all later entries unchanged. count must not exceed the length of any of the three
        // arrays, or indexing throws.
        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = col1[i] + col2[i];
      }
      else
      {
        // The arithmetic matches the marker-aware branch, without the two comparisons per row.
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// The sum is formed in double and then rounded to the nearest float. For example, 1 + 0.1
    /// stores about 1.10000002f, and a double sum beyond the float range becomes infinity.
    /// </summary>
    internal override void Op(sbyte[] col1, double[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        var v2Value = cBind2 ? _columns[1].NullValue.doubleValue : default(double);
        // This marker is read as a float because it fills a float result array, whatever the input
        // types are.
        var resValue = _resultColumn.NullValue.floatValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (float)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (float)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// The explicit double-to-decimal conversion throws OverflowException when the sum is NaN,
    /// infinite, or larger in magnitude than decimal allows. Rows that hold a marker are filtered
    /// out by the test before this conversion runs.
    /// </summary>
    internal override void Op(sbyte[] col1, double[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        var v2Value = cBind2 ? _columns[1].NullValue.doubleValue : default(double);
        var resValue = _resultColumn.NullValue.decimalValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (decimal)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (decimal)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// sbyte + float is computed in float, and the cast to long truncates toward zero. For example,
    /// -1 + -2.5f = -3.5f stores -3. In an unchecked context, a NaN or out-of-range float gives an
    /// unspecified long, not an exception.
    /// </summary>
    internal override void Op(sbyte[] col1, float[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        var v2Value = cBind2 ? _columns[1].NullValue.floatValue : default(float);
        var resValue = _resultColumn.NullValue.longValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (long)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (long)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// The float sum is truncated toward zero, so 100 + 0.9f = 100.9f stores 100.
    /// </summary>
    internal override void Op(sbyte[] col1, float[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        var v2Value = cBind2 ? _columns[1].NullValue.floatValue : default(float);
        var resValue = _resultColumn.NullValue.intValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (int)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (int)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// The sum is truncated toward zero before it is stored as a short. For example, -128 + 0.5f =
    /// -127.5f stores -127.
    /// </summary>
    internal override void Op(sbyte[] col1, float[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        var v2Value = cBind2 ? _columns[1].NullValue.floatValue : default(float);
        var resValue = _resultColumn.NullValue.shortValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (short)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (short)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// A truncated sum inside -128..127 is stored exactly. For example, 100 + 27.9f = 127.9f stores
    /// 127.
    /// </summary>
    internal override void Op(sbyte[] col1, float[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        var v2Value = cBind2 ? _columns[1].NullValue.floatValue : default(float);
        var resValue = _resultColumn.NullValue.sbyteValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (sbyte)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (sbyte)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// Truncation toward zero happens before the range is considered, so -1 + 0.5f = -0.5f stores
    /// 0.
    /// </summary>
    internal override void Op(sbyte[] col1, float[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        var v2Value = cBind2 ? _columns[1].NullValue.floatValue : default(float);
        var resValue = _resultColumn.NullValue.byteValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (byte)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (byte)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// The float sum is truncated to a UTF-16 code unit. For example, 60 + 5.5f = 65.5f stores 'A',
    /// code 65.
    /// </summary>
    internal override void Op(sbyte[] col1, float[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        var v2Value = cBind2 ? _columns[1].NullValue.floatValue : default(float);
        var resValue = _resultColumn.NullValue.charValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (char)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (char)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// The addition is done in float and only the result widens to double. So 1 + 0.1f stores the
    /// float rounding of 1.1, about 1.10000002384, not the double 1.1.
    /// </summary>
    internal override void Op(sbyte[] col1, float[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        var v2Value = cBind2 ? _columns[1].NullValue.floatValue : default(float);
        var resValue = _resultColumn.NullValue.doubleValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = col1[i] + col2[i];
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// sbyte + float is already a float, so no conversion is needed.
    /// </summary>
    internal override void Op(sbyte[] col1, float[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        var v2Value = cBind2 ? _columns[1].NullValue.floatValue : default(float);
        var resValue = _resultColumn.NullValue.floatValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = col1[i] + col2[i];
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// The float sum is converted to decimal, which throws OverflowException for NaN, infinity, or
    /// a value beyond the decimal range.
    /// </summary>
    internal override void Op(sbyte[] col1, float[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        var v2Value = cBind2 ? _columns[1].NullValue.floatValue : default(float);
        var resValue = _resultColumn.NullValue.decimalValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (decimal)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (decimal)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// The sbyte widens to decimal and the addition is done in decimal; the cast to long then
    /// drops the fraction toward zero. For example, 1 + 2.9m stores 3 and 1 + 200m stores 201.
    /// The marker test runs first, so a row holding the decimal marker is never added.
    /// </summary>
    internal override void Op(sbyte[] col1, decimal[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        // Decimal equality ignores scale, so a col2 value of 1.0m or 1.00m both match a marker of
        // 1m.
        var v2Value = cBind2 ? _columns[1].NullValue.decimalValue : default(decimal);
        var resValue = _resultColumn.NullValue.longValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (long)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (long)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// The sum is done in decimal. The cast to int truncates toward zero and throws
    /// OverflowException when the result is outside the int range, even in an unchecked context.
    /// For example, 1 + 3000000000m throws.
    /// </summary>
    internal override void Op(sbyte[] col1, decimal[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        var v2Value = cBind2 ? _columns[1].NullValue.decimalValue : default(decimal);
        var resValue = _resultColumn.NullValue.intValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (int)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (int)(col1[i] + col2[i]);
      }
    }

    internal override void Op(sbyte[] col1, decimal[] col2, short[] res, int count)
    {
      // Only the shortValue marker of the result column is used here. The input markers keep their
      // own column types.
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        var v2Value = cBind2 ? _columns[1].NullValue.decimalValue : default(decimal);
        var resValue = _resultColumn.NullValue.shortValue;

        // A row equal to either input marker is overwritten with the result marker before any
        // conversion of that row runs.
        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (short)(col1[i] + (sbyte)col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (short)(col1[i] + (sbyte)col2[i]);
      }
    }

    internal override void Op(sbyte[] col1, decimal[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        var v2Value = cBind2 ? _columns[1].NullValue.decimalValue : default(decimal);
        var resValue = _resultColumn.NullValue.sbyteValue;

        // The comparison with v2Value uses the full decimal value of col2[i].
        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (sbyte)(col1[i] + (sbyte)col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (sbyte)(col1[i] + (sbyte)col2[i]);
      }
    }

    internal override void Op(sbyte[] col1, decimal[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        var v2Value = cBind2 ? _columns[1].NullValue.decimalValue : default(decimal);
        var resValue = _resultColumn.NullValue.byteValue;

        // A marker row is stored as the byte result marker and skips the arithmetic.
        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (byte)(col1[i] + (sbyte)col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (byte)(col1[i] + (sbyte)col2[i]);
      }
    }

    internal override void Op(sbyte[] col1, decimal[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        var v2Value = cBind2 ? _columns[1].NullValue.decimalValue : default(decimal);
        var resValue = _resultColumn.NullValue.charValue;

        // As in the other overloads, the null test comes first, so the conversion below only sees
        // rows that are not markers.
        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (char)(col1[i] + (sbyte)col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (char)(col1[i] + (sbyte)col2[i]);
      }
    }

    /// <summary>
    /// The decimal is first converted to the nearest double, which keeps roughly 15 to 17
    /// significant digits, and the addition is then done in double. For example, 1 + 0.1m stores
    /// the double nearest 1.1.
    /// </summary>
    internal override void Op(sbyte[] col1, decimal[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        var v2Value = cBind2 ? _columns[1].NullValue.decimalValue : default(decimal);
        var resValue = _resultColumn.NullValue.doubleValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = col1[i] + (double)col2[i];
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] + (double)col2[i];
      }
    }

    /// <summary>
    /// The decimal is first rounded to float, which keeps about 7 significant digits, and the
    /// addition is done in float. For example, 0.123456789m becomes about 0.12345679f before the
    /// add.
    /// </summary>
    internal override void Op(sbyte[] col1, decimal[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        var v2Value = cBind2 ? _columns[1].NullValue.decimalValue : default(decimal);
        var resValue = _resultColumn.NullValue.floatValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = col1[i] + (float)col2[i];
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] + (float)col2[i];
      }
    }

    /// <summary>
    /// The addition is done in decimal, so the fraction of col2 is kept: 1 + 2.5m stores 3.5m.
    /// </summary>
    internal override void Op(sbyte[] col1, decimal[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
        var v2Value = cBind2 ? _columns[1].NullValue.decimalValue : default(decimal);
        var resValue = _resultColumn.NullValue.decimalValue;

        // Decimal addition throws OverflowException when the sum exceeds the decimal range, for
        // example 127 + decimal.MaxValue. Such a throw ends the loop with earlier rows already
        // written.
        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (decimal)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (decimal)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// The byte widens to long and the sum stays in long. In the default unchecked context it
    /// wraps, so 1 + long.MaxValue gives long.MinValue.
    /// </summary>
    internal override void Op(byte[] col1, long[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.longValue : default(long);
        var resValue = _resultColumn.NullValue.longValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = col1[i] + col2[i];
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// Each operand is cast to int before the add, and casting the long keeps only its low 32 bits
    /// in an unchecked context. For example, 4294967297 becomes 1, so byte 2 added to it stores 3.
    /// </summary>
    internal override void Op(byte[] col1, long[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.longValue : default(long);
        var resValue = _resultColumn.NullValue.intValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (int)col1[i] + (int)col2[i];
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (int)col1[i] + (int)col2[i];
      }
    }

    /// <summary>
    /// The long sum keeps only its low 16 bits. For example, 255 + 32767 = 33022 stores -32514.
    /// </summary>
    internal override void Op(byte[] col1, long[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.longValue : default(long);
        var resValue = _resultColumn.NullValue.shortValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (short)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (short)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// The long sum keeps only its low 8 bits, read as signed. For example, 200 + 0 stores -56.
    /// </summary>
    internal override void Op(byte[] col1, long[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.longValue : default(long);
        var resValue = _resultColumn.NullValue.sbyteValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (sbyte)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (sbyte)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// The long sum keeps its low 8 bits. For example, 200 + 100 = 300 stores 44.
    /// </summary>
    internal override void Op(byte[] col1, long[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.longValue : default(long);
        var resValue = _resultColumn.NullValue.byteValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (byte)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (byte)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// The long sum keeps its low 16 bits as a UTF-16 code unit. For example, 1 + 65535 = 65536
    /// stores '\0'.
    /// </summary>
    internal override void Op(byte[] col1, long[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.longValue : default(long);
        var resValue = _resultColumn.NullValue.charValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (char)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (char)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// The sum is formed in long and then converted to double. That conversion is exact up to 2^53
    /// in magnitude and rounds beyond it.
    /// </summary>
    internal override void Op(byte[] col1, long[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.longValue : default(long);
        var resValue = _resultColumn.NullValue.doubleValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (long)col1[i] + col2[i];
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (long)col1[i] + col2[i];
      }
    }

    /// <summary>
    /// The long sum is converted to float, which is exact only up to 2^24 = 16777216. So 16777216 +
    /// 1 stores 16777216f.
    /// </summary>
    internal override void Op(byte[] col1, long[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.longValue : default(long);
        var resValue = _resultColumn.NullValue.floatValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (long)col1[i] + col2[i];
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (long)col1[i] + col2[i];
      }
    }

    /// <summary>
    /// The sum is formed in long, so any wrap happens there first. Every long then converts to
    /// decimal exactly.
    /// </summary>
    internal override void Op(byte[] col1, long[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.longValue : default(long);
        var resValue = _resultColumn.NullValue.decimalValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (decimal)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (decimal)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// byte + int is added in int, and only the finished int sum is widened to long for storage.
    /// </summary>
    internal override void Op(byte[] col1, int[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.intValue : default(int);
        var resValue = _resultColumn.NullValue.longValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = col1[i] + col2[i];
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// The byte widens to int, so the int sum is stored directly, with unchecked wrap past
    /// int.MaxValue.
    /// </summary>
    internal override void Op(byte[] col1, int[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.intValue : default(int);
        var resValue = _resultColumn.NullValue.intValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = col1[i] + col2[i];
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// The int sum keeps its low 16 bits. For example, 10 + 70000 = 70010 stores 4474.
    /// </summary>
    internal override void Op(byte[] col1, int[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.intValue : default(int);
        var resValue = _resultColumn.NullValue.shortValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (short)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (short)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// The int sum keeps its low 8 bits, read as signed. For example, 100 + 100 = 200 stores -56.
    /// </summary>
    internal override void Op(byte[] col1, int[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.intValue : default(int);
        var resValue = _resultColumn.NullValue.sbyteValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (sbyte)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (sbyte)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// The int sum keeps its low 8 bits. For example, 255 + 1 = 256 stores 0.
    /// </summary>
    internal override void Op(byte[] col1, int[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.intValue : default(int);
        var resValue = _resultColumn.NullValue.byteValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (byte)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (byte)(col1[i] + col2[i]);
      }
    }

    internal override void Op(byte[] col1, int[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.intValue : default(int);
        var resValue = _resultColumn.NullValue.charValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (char)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (char)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// Every int value is exact in double, so the stored value equals the int sum.
    /// </summary>
    internal override void Op(byte[] col1, int[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.intValue : default(int);
        var resValue = _resultColumn.NullValue.doubleValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = col1[i] + col2[i];
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// The int sum is converted to float, which rounds beyond 2^24. For example, 16777217 stores
    /// 16777216f.
    /// </summary>
    internal override void Op(byte[] col1, int[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.intValue : default(int);
        var resValue = _resultColumn.NullValue.floatValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = col1[i] + col2[i];
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// The int sum is formed first and then converted to decimal, which is exact for any int.
    /// </summary>
    internal override void Op(byte[] col1, int[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.intValue : default(int);
        var resValue = _resultColumn.NullValue.decimalValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (decimal)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (decimal)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// byte + short is added in int and ranges only from -32768 to 33022. It cannot overflow, so
    /// widening to long is exact.
    /// </summary>
    internal override void Op(byte[] col1, short[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.shortValue : default(short);
        var resValue = _resultColumn.NullValue.longValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = col1[i] + col2[i];
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// The int sum of a byte and a short always fits int, so no row changes value on storage.
    /// </summary>
    internal override void Op(byte[] col1, short[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.shortValue : default(short);
        var resValue = _resultColumn.NullValue.intValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = col1[i] + col2[i];
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// The int sum keeps its low 16 bits, so sums above 32767 wrap. For example, 255 + 32767 stores
    /// -32514.
    /// </summary>
    internal override void Op(byte[] col1, short[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        var cBind1 = _columns[0].AllowNull;
        var cBind2 = _columns[1].AllowNull;
        var v1Value = cBind1 ? _columns[0].NullValue.byteValue : default(byte);
        var v2Value = cBind2 ? _columns[1].NullValue.shortValue : default(short);
        var resValue = _resultColumn.NullValue.shortValue;

        for (var i = 0; i < count && !_cancelled; i++)
          if ((cBind1 && v1Value == col1[i]) || (cBind2 && v2Value == col2[i]))
            res[i] = resValue;
          else
            res[i] = (short)(col1[i] + col2[i]);
      }
      else
      {
        for (var i = 0; i < count && !_cancelled; i++)
          res[i] = (short)(col1[i] + col2[i]);
      }
    }
  }
}
