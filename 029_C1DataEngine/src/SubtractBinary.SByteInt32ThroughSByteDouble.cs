/*
 * Subtracts a second column from a signed-byte column, row by row, writing each difference into a
 * result array of a chosen numeric type. Each Op overload takes both operand arrays, the result
 * buffer and a row count, and fills res[0] to res[count-1]. When the operation's _allowNull switch
 * is on, the overload first reads the null sentinels of _columns[0] (left), _columns[1] (right)
 * and _resultColumn, and a row whose operand equals its column's sentinel receives the result
 * sentinel. Otherwise a loop with no null checks subtracts every row. Operands are widened to int,
 * to uint for char results, or to double for a double right operand before subtracting, and an
 * explicit cast then narrows, wraps or truncates the difference into the result type.
 */
namespace C1.DataEngine
{
  using System;
  using System.Reflection;
  using System.Windows.Forms;
  using SmartAssembly.Attributes;

  [DoNotObfuscateType]
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal class SubtractBinary : BinaryOperation
  {
    /// <summary>
    /// Int right operand, double result. The sbyte is widened to int, the subtraction is done in
    /// int, and that int converts to double exactly. For example, -5 - 7 = -12 gives -12.0.
    /// </summary>
    internal override void Op(sbyte[] col1, int[] col2, double[] res, int count)
    {
      // _allowNull is one switch for the whole operation. When it is false, no sentinel is read,
      // so a stored sentinel value would be subtracted like ordinary data.
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        // A column that does not allow nulls gets a zero placeholder here. The placeholder is
        // never compared, because its AllowNull flag guards the test below through a
        // short-circuiting &&, so a real 0 in that column is never taken for null.
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        int num1 = !flag ? 0 : this._columns[1].NullValue.intValue;
        // The result sentinel is read once, before the loop, from the NullValue field that matches
        // the element type of res.
        double doubleValue = this._resultColumn.NullValue.doubleValue;
        for (int i = 0; i < count; ++i)
        {
          // One operand matching its own column's sentinel is enough to make the row null. For
          // example, with a left sentinel of -128, col1[i] = -128 and col2[i] = 4 yield the result
          // sentinel rather than -132.
          if (allowNull && (int) num == (int) col1[i] || flag && num1 == col2[i])
            res[i] = doubleValue;
          else
            res[i] = (double) ((int) col1[i] - col2[i]);
        }
      }
      else
      {
        // Path with no null checks. Rows 0 to count-1 are processed, so a count of zero or less
        // writes nothing, and col1, col2 and res must each hold at least count elements.
        for (int i = 0; i < count; ++i)
          res[i] = (double) ((int) col1[i] - col2[i]);
      }
    }

    /// <summary>
    /// Float result. The int difference converts exactly only up to 2^24 in magnitude, and larger
    /// values round to the nearest float. For example, 0 - 16777217 = -16777217 becomes -16777216f.
    /// </summary>
    internal override void Op(sbyte[] col1, int[] col2, float[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        int num1 = !flag ? 0 : this._columns[1].NullValue.intValue;
        // The float sentinel of the result column is written unchanged to null rows.
        float floatValue = this._resultColumn.NullValue.floatValue;
        for (int i = 0; i < count; ++i)
        {
          // The left test widens both sbyte values to int. The right test compares int with int
          // directly.
          if (allowNull && (int) num == (int) col1[i] || flag && num1 == col2[i])
            res[i] = floatValue;
          else
            res[i] = (float) ((int) col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (float) ((int) col1[i] - col2[i]);
      }
    }

    /// <summary>
    /// Decimal result. Every int difference converts to decimal exactly, so no rounding happens
    /// here.
    /// </summary>
    internal override void Op(sbyte[] col1, int[] col2, decimal[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        int num1 = !flag ? 0 : this._columns[1].NullValue.intValue;
        decimal decimalValue = this._resultColumn.NullValue.decimalValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && num1 == col2[i])
            res[i] = decimalValue;
          else
            res[i] = (Decimal) ((int) col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (Decimal) ((int) col1[i] - col2[i]);
      }
    }

    /// <summary>
    /// Short right operand, long result. The difference lies between -32895 and 32895, so widening
    /// it to long is always exact.
    /// </summary>
    internal override void Op(sbyte[] col1, short[] col2, long[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        // Zero placeholder, with the same role as for the left column: the flag guard keeps it
        // from ever being compared.
        short num1 = !flag ? (short) 0 : this._columns[1].NullValue.shortValue;
        long longValue = this._resultColumn.NullValue.longValue;
        for (int i = 0; i < count; ++i)
        {
          // Sentinels and values are both widened to int before comparing, so each comparison is a
          // plain numeric one.
          if (allowNull && (int) num == (int) col1[i] || flag && (int) num1 == (int) col2[i])
            res[i] = longValue;
          else
            res[i] = (long) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (long) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Int result. Within the range -32895 to 32895 no int overflow can occur.
    /// </summary>
    internal override void Op(sbyte[] col1, short[] col2, int[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        short num1 = !flag ? (short) 0 : this._columns[1].NullValue.shortValue;
        int intValue = this._resultColumn.NullValue.intValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) num1 == (int) col2[i])
            res[i] = intValue;
          else
            res[i] = (int) col1[i] - (int) col2[i];
        }
      }
      else
      {
        // Without null checks, each row is an int subtraction stored directly.
        for (int i = 0; i < count; ++i)
          res[i] = (int) col1[i] - (int) col2[i];
      }
    }

    /// <summary>
    /// Short result. The int difference is cast to short, which keeps the low 16 bits under the
    /// default unchecked arithmetic. For example, -128 - 32767 = -32895 wraps to 32641.
    /// </summary>
    internal override void Op(sbyte[] col1, short[] col2, short[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        short num1 = !flag ? (short) 0 : this._columns[1].NullValue.shortValue;
        short shortValue = this._resultColumn.NullValue.shortValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) num1 == (int) col2[i])
            res[i] = shortValue;
          else
            res[i] = (short) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (short) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Sbyte result. Only the low 8 bits of the int difference survive. For example, 10 - 300 =
    /// -290 becomes -34, since -290 + 512 = 222 reads as -34 when signed.
    /// </summary>
    internal override void Op(sbyte[] col1, short[] col2, sbyte[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        short num1 = !flag ? (short) 0 : this._columns[1].NullValue.shortValue;
        sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) num1 == (int) col2[i])
            res[i] = sbyteValue;
          else
            res[i] = (sbyte) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (sbyte) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Byte result. Negative differences wrap modulo 256. For example, 0 - 1 = -1 becomes 255, and
    /// 5 - 300 = -295 becomes 217.
    /// </summary>
    internal override void Op(sbyte[] col1, short[] col2, byte[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        short num1 = !flag ? (short) 0 : this._columns[1].NullValue.shortValue;
        byte num2 = this._resultColumn.NullValue.byteValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) num1 == (int) col2[i])
            res[i] = num2;
          else
            res[i] = (byte) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (byte) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Char result. Both operands are converted to uint rather than int, and sbyte and short values
    /// sign-extend. The uint subtraction therefore leaves the same low 16 bits as the signed
    /// difference. For example, 5 - 10 wraps to 0xFFFFFFFB, and the char cast keeps 0xFFFB (65531).
    /// </summary>
    internal override void Op(sbyte[] col1, short[] col2, char[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        short num1 = !flag ? (short) 0 : this._columns[1].NullValue.shortValue;
        char charValue = this._resultColumn.NullValue.charValue;
        for (int i = 0; i < count; ++i)
        {
          // The null test still compares in int. Only the difference below is computed in uint.
          if (allowNull && (int) num == (int) col1[i] || flag && (int) num1 == (int) col2[i])
            res[i] = charValue;
          else
            res[i] = (char) ((uint) col1[i] - (uint) col2[i]);
        }
      }
      else
      {
        // Same uint arithmetic without null checks. For example, -1 - 1 gives 0xFFFFFFFE, which is
        // stored as 0xFFFE (65534).
        for (int i = 0; i < count; ++i)
          res[i] = (char) ((uint) col1[i] - (uint) col2[i]);
      }
    }

    /// <summary>
    /// Double result. The difference stays within ±32895, so conversion is exact.
    /// </summary>
    internal override void Op(sbyte[] col1, short[] col2, double[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        short num1 = !flag ? (short) 0 : this._columns[1].NullValue.shortValue;
        double doubleValue = this._resultColumn.NullValue.doubleValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) num1 == (int) col2[i])
            res[i] = doubleValue;
          else
            res[i] = (double) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (double) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Float result. Differences within ±32895 are well below 2^24, so every one converts to float
    /// exactly.
    /// </summary>
    internal override void Op(sbyte[] col1, short[] col2, float[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        short num1 = !flag ? (short) 0 : this._columns[1].NullValue.shortValue;
        float floatValue = this._resultColumn.NullValue.floatValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) num1 == (int) col2[i])
            res[i] = floatValue;
          else
            res[i] = (float) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (float) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Decimal result. The int difference is converted exactly.
    /// </summary>
    internal override void Op(sbyte[] col1, short[] col2, decimal[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        short num1 = !flag ? (short) 0 : this._columns[1].NullValue.shortValue;
        decimal decimalValue = this._resultColumn.NullValue.decimalValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) num1 == (int) col2[i])
            res[i] = decimalValue;
          else
            res[i] = (Decimal) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (Decimal) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Both operands are sbyte, so the difference ranges from -255 to 255, and widening to long is
    /// exact.
    /// </summary>
    internal override void Op(sbyte[] col1, sbyte[] col2, long[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        // Placeholder for a left column without nulls. Because of the flag guard, it is never
        // compared.
        sbyte num1 = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        sbyte num2 = !flag ? (sbyte) 0 : this._columns[1].NullValue.sbyteValue;
        long longValue = this._resultColumn.NullValue.longValue;
        for (int i = 0; i < count; ++i)
        {
          // Each operand is checked against its own column's sentinel. The two sentinels can
          // differ even though both columns hold sbyte.
          if (allowNull && (int) num1 == (int) col1[i] || flag && (int) num2 == (int) col2[i])
            res[i] = longValue;
          else
            res[i] = (long) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (long) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Int result. The -255 to 255 range fits.
    /// </summary>
    internal override void Op(sbyte[] col1, sbyte[] col2, int[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num1 = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        sbyte num2 = !flag ? (sbyte) 0 : this._columns[1].NullValue.sbyteValue;
        int intValue = this._resultColumn.NullValue.intValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num1 == (int) col1[i] || flag && (int) num2 == (int) col2[i])
            res[i] = intValue;
          else
            res[i] = (int) col1[i] - (int) col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (int) col1[i] - (int) col2[i];
      }
    }

    /// <summary>
    /// Short result. The -255 to 255 range fits within short, so the cast does not change the
    /// value.
    /// </summary>
    internal override void Op(sbyte[] col1, sbyte[] col2, short[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num1 = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        sbyte num2 = !flag ? (sbyte) 0 : this._columns[1].NullValue.sbyteValue;
        short shortValue = this._resultColumn.NullValue.shortValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num1 == (int) col1[i] || flag && (int) num2 == (int) col2[i])
            res[i] = shortValue;
          else
            res[i] = (short) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (short) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Sbyte result. The difference wraps into -128 to 127. For example, 100 - (-100) = 200 becomes
    /// -56, and -128 - 127 = -255 becomes 1.
    /// </summary>
    internal override void Op(sbyte[] col1, sbyte[] col2, sbyte[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num1 = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        sbyte num2 = !flag ? (sbyte) 0 : this._columns[1].NullValue.sbyteValue;
        sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num1 == (int) col1[i] || flag && (int) num2 == (int) col2[i])
            res[i] = sbyteValue;
          else
            res[i] = (sbyte) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (sbyte) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Byte result. For example, -1 - 1 = -2 becomes 254, and 100 - (-100) = 200 stays 200.
    /// </summary>
    internal override void Op(sbyte[] col1, sbyte[] col2, byte[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num1 = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        sbyte num2 = !flag ? (sbyte) 0 : this._columns[1].NullValue.sbyteValue;
        byte num3 = this._resultColumn.NullValue.byteValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num1 == (int) col1[i] || flag && (int) num2 == (int) col2[i])
            res[i] = num3;
          else
            res[i] = (byte) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (byte) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Char result through uint. For example, -1 - 1 becomes 0xFFFFFFFF - 1 = 0xFFFFFFFE, which is
    /// stored as 0xFFFE (65534).
    /// </summary>
    internal override void Op(sbyte[] col1, sbyte[] col2, char[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num1 = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        sbyte num2 = !flag ? (sbyte) 0 : this._columns[1].NullValue.sbyteValue;
        char charValue = this._resultColumn.NullValue.charValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num1 == (int) col1[i] || flag && (int) num2 == (int) col2[i])
            res[i] = charValue;
          else
            res[i] = (char) ((uint) col1[i] - (uint) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (char) ((uint) col1[i] - (uint) col2[i]);
      }
    }

    /// <summary>
    /// Double result. The difference (-255 to 255) converts exactly.
    /// </summary>
    internal override void Op(sbyte[] col1, sbyte[] col2, double[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num1 = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        sbyte num2 = !flag ? (sbyte) 0 : this._columns[1].NullValue.sbyteValue;
        double doubleValue = this._resultColumn.NullValue.doubleValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num1 == (int) col1[i] || flag && (int) num2 == (int) col2[i])
            res[i] = doubleValue;
          else
            res[i] = (double) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (double) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Float result. The difference (-255 to 255) converts exactly.
    /// </summary>
    internal override void Op(sbyte[] col1, sbyte[] col2, float[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num1 = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        sbyte num2 = !flag ? (sbyte) 0 : this._columns[1].NullValue.sbyteValue;
        float floatValue = this._resultColumn.NullValue.floatValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num1 == (int) col1[i] || flag && (int) num2 == (int) col2[i])
            res[i] = floatValue;
          else
            res[i] = (float) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (float) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Decimal result. The difference (-255 to 255) converts exactly.
    /// </summary>
    internal override void Op(sbyte[] col1, sbyte[] col2, decimal[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num1 = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        sbyte num2 = !flag ? (sbyte) 0 : this._columns[1].NullValue.sbyteValue;
        decimal decimalValue = this._resultColumn.NullValue.decimalValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num1 == (int) col1[i] || flag && (int) num2 == (int) col2[i])
            res[i] = decimalValue;
          else
            res[i] = (Decimal) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (Decimal) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Byte right operand. The byte is zero-extended and the sbyte sign-extended to int, so
    /// differences span -383 to 127, and widening to long is exact.
    /// </summary>
    internal override void Op(sbyte[] col1, byte[] col2, long[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        // A zero placeholder for the byte column, compared only when its AllowNull flag is set.
        byte num1 = !flag ? (byte) 0 : this._columns[1].NullValue.byteValue;
        long longValue = this._resultColumn.NullValue.longValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) num1 == (int) col2[i])
            res[i] = longValue;
          else
            res[i] = (long) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (long) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Int result. The -383 to 127 range fits.
    /// </summary>
    internal override void Op(sbyte[] col1, byte[] col2, int[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        byte num1 = !flag ? (byte) 0 : this._columns[1].NullValue.byteValue;
        int intValue = this._resultColumn.NullValue.intValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) num1 == (int) col2[i])
            res[i] = intValue;
          else
            res[i] = (int) col1[i] - (int) col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (int) col1[i] - (int) col2[i];
      }
    }

    /// <summary>
    /// Short result. The -383 to 127 range fits, so the cast keeps the value.
    /// </summary>
    internal override void Op(sbyte[] col1, byte[] col2, short[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        byte num1 = !flag ? (byte) 0 : this._columns[1].NullValue.byteValue;
        short shortValue = this._resultColumn.NullValue.shortValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) num1 == (int) col2[i])
            res[i] = shortValue;
          else
            res[i] = (short) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (short) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Sbyte result. For example, -1 - 255 = -256 wraps to 0, and 0 - 200 = -200 wraps to 56.
    /// </summary>
    internal override void Op(sbyte[] col1, byte[] col2, sbyte[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num1 = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        byte num2 = !flag ? (byte) 0 : this._columns[1].NullValue.byteValue;
        sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num1 == (int) col1[i] || flag && (int) num2 == (int) col2[i])
            res[i] = sbyteValue;
          else
            res[i] = (sbyte) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (sbyte) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Byte result. The sentinels are read in a different order than in the sibling overloads, but
    /// all reads finish before the loop, so the order has no effect. For example, 0 - 200 = -200
    /// becomes 56.
    /// </summary>
    internal override void Op(sbyte[] col1, byte[] col2, byte[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        bool flag = this._columns[1].AllowNull;
        byte num1 = !flag ? (byte) 0 : this._columns[1].NullValue.byteValue;
        byte num2 = this._resultColumn.NullValue.byteValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) num1 == (int) col2[i])
            res[i] = num2;
          else
            res[i] = (byte) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (byte) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Char result through uint. The byte zero-extends and the sbyte sign-extends. For example, -2
    /// - 3 wraps to 0xFFFFFFFB and is stored as 0xFFFB (65531).
    /// </summary>
    internal override void Op(sbyte[] col1, byte[] col2, char[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        byte num1 = !flag ? (byte) 0 : this._columns[1].NullValue.byteValue;
        char charValue = this._resultColumn.NullValue.charValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) num1 == (int) col2[i])
            res[i] = charValue;
          else
            res[i] = (char) ((uint) col1[i] - (uint) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (char) ((uint) col1[i] - (uint) col2[i]);
      }
    }

    /// <summary>
    /// Double result. Differences between -383 and 127 convert exactly.
    /// </summary>
    internal override void Op(sbyte[] col1, byte[] col2, double[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        byte num1 = !flag ? (byte) 0 : this._columns[1].NullValue.byteValue;
        double doubleValue = this._resultColumn.NullValue.doubleValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) num1 == (int) col2[i])
            res[i] = doubleValue;
          else
            res[i] = (double) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (double) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Float result. Differences between -383 and 127 convert exactly.
    /// </summary>
    internal override void Op(sbyte[] col1, byte[] col2, float[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        byte num1 = !flag ? (byte) 0 : this._columns[1].NullValue.byteValue;
        float floatValue = this._resultColumn.NullValue.floatValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) num1 == (int) col2[i])
            res[i] = floatValue;
          else
            res[i] = (float) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (float) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Decimal result. Differences between -383 and 127 convert exactly.
    /// </summary>
    internal override void Op(sbyte[] col1, byte[] col2, decimal[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        byte num1 = !flag ? (byte) 0 : this._columns[1].NullValue.byteValue;
        decimal decimalValue = this._resultColumn.NullValue.decimalValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) num1 == (int) col2[i])
            res[i] = decimalValue;
          else
            res[i] = (Decimal) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (Decimal) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Char right operand. Each char is used as its 16-bit code unit (0 to 65535), so differences
    /// span -65663 to 127, and widening to long is exact.
    /// </summary>
    internal override void Op(sbyte[] col1, char[] col2, long[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        // char.MinValue plays the placeholder role that zero plays for numeric columns. It is
        // never compared unless the right column allows nulls.
        char ch = !flag ? char.MinValue : this._columns[1].NullValue.charValue;
        long longValue = this._resultColumn.NullValue.longValue;
        for (int i = 0; i < count; ++i)
        {
          // The char sentinel is compared to each value as an int code unit.
          if (allowNull && (int) num == (int) col1[i] || flag && (int) ch == (int) col2[i])
            res[i] = longValue;
          else
            res[i] = (long) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (long) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Int result. The -65663 to 127 range fits.
    /// </summary>
    internal override void Op(sbyte[] col1, char[] col2, int[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        char ch = !flag ? char.MinValue : this._columns[1].NullValue.charValue;
        int intValue = this._resultColumn.NullValue.intValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) ch == (int) col2[i])
            res[i] = intValue;
          else
            res[i] = (int) col1[i] - (int) col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (int) col1[i] - (int) col2[i];
      }
    }

    /// <summary>
    /// Short result. Differences below -32768 wrap. For example, 0 - 40000 = -40000 becomes 25536.
    /// </summary>
    internal override void Op(sbyte[] col1, char[] col2, short[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        char ch = !flag ? char.MinValue : this._columns[1].NullValue.charValue;
        short shortValue = this._resultColumn.NullValue.shortValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) ch == (int) col2[i])
            res[i] = shortValue;
          else
            res[i] = (short) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (short) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Sbyte result. For example, 0 - 'A' (65) = -65 fits unchanged, while 0 - 200 = -200 wraps to
    /// 56.
    /// </summary>
    internal override void Op(sbyte[] col1, char[] col2, sbyte[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        char ch = !flag ? char.MinValue : this._columns[1].NullValue.charValue;
        sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) ch == (int) col2[i])
            res[i] = sbyteValue;
          else
            res[i] = (sbyte) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (sbyte) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Byte result. For example, 10 - 'A' (65) = -55 becomes 201.
    /// </summary>
    internal override void Op(sbyte[] col1, char[] col2, byte[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        char ch = !flag ? char.MinValue : this._columns[1].NullValue.charValue;
        byte num1 = this._resultColumn.NullValue.byteValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) ch == (int) col2[i])
            res[i] = num1;
          else
            res[i] = (byte) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (byte) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Char result through uint. For example, 0 - 'A' (65) wraps to 0xFFFFFFBF, which is stored as
    /// 65471.
    /// </summary>
    internal override void Op(sbyte[] col1, char[] col2, char[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        char ch = !flag ? char.MinValue : this._columns[1].NullValue.charValue;
        char charValue = this._resultColumn.NullValue.charValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) ch == (int) col2[i])
            res[i] = charValue;
          else
            res[i] = (char) ((uint) col1[i] - (uint) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (char) ((uint) col1[i] - (uint) col2[i]);
      }
    }

    /// <summary>
    /// Double result. The int difference converts exactly.
    /// </summary>
    internal override void Op(sbyte[] col1, char[] col2, double[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        char ch = !flag ? char.MinValue : this._columns[1].NullValue.charValue;
        double doubleValue = this._resultColumn.NullValue.doubleValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) ch == (int) col2[i])
            res[i] = doubleValue;
          else
            res[i] = (double) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (double) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Float result. Differences down to -65663 are under 2^24 in magnitude, so every one converts
    /// exactly.
    /// </summary>
    internal override void Op(sbyte[] col1, char[] col2, float[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        char ch = !flag ? char.MinValue : this._columns[1].NullValue.charValue;
        float floatValue = this._resultColumn.NullValue.floatValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) ch == (int) col2[i])
            res[i] = floatValue;
          else
            res[i] = (float) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (float) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Decimal result. The int difference converts exactly.
    /// </summary>
    internal override void Op(sbyte[] col1, char[] col2, decimal[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        char ch = !flag ? char.MinValue : this._columns[1].NullValue.charValue;
        decimal decimalValue = this._resultColumn.NullValue.decimalValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && (int) ch == (int) col2[i])
            res[i] = decimalValue;
          else
            res[i] = (Decimal) ((int) col1[i] - (int) col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (Decimal) ((int) col1[i] - (int) col2[i]);
      }
    }

    /// <summary>
    /// Double right operand. The sbyte is promoted to double, the subtraction is done in double,
    /// and the long cast truncates toward zero. For example, 3 - 0.5 = 2.5 gives 2, and -3 - 0.5 =
    /// -3.5 gives -3.
    /// </summary>
    internal override void Op(sbyte[] col1, double[] col2, long[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        // 0.0 is the placeholder for a right column without nulls, and the flag guard keeps it
        // from being compared.
        double num1 = !flag ? 0.0 : this._columns[1].NullValue.doubleValue;
        long longValue = this._resultColumn.NullValue.longValue;
        for (int i = 0; i < count; ++i)
        {
          // The right sentinel is matched with exact double equality, so a value that differs even
          // slightly from the sentinel counts as data.
          if (allowNull && (int) num == (int) col1[i] || flag && num1 == col2[i])
            res[i] = longValue;
          else
            res[i] = (long) ((int) col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (long) ((int) col1[i] - col2[i]);
      }
    }

    /// <summary>
    /// Int result. The explicit double cast on col1 gives the same double subtraction, and the int
    /// cast truncates toward zero. For example, 7 - 1.9 = 5.1 gives 5.
    /// </summary>
    internal override void Op(sbyte[] col1, double[] col2, int[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        double num1 = !flag ? 0.0 : this._columns[1].NullValue.doubleValue;
        int intValue = this._resultColumn.NullValue.intValue;
        for (int i = 0; i < count; ++i)
        {
          // The left test uses the usual int widening. The right test compares doubles exactly.
          if (allowNull && (int) num == (int) col1[i] || flag && num1 == col2[i])
            res[i] = intValue;
          else
            res[i] = (int) ((double) col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
          res[i] = (int) ((double) col1[i] - col2[i]);
      }
    }

    /// <summary>
    /// Short result. The double difference is truncated toward zero. For example, 10 - 2.75 = 7.25
    /// gives 7, and -10 - 2.75 = -12.75 gives -12.
    /// </summary>
    internal override void Op(sbyte[] col1, double[] col2, short[] res, int count)
    {
      if (this._allowNull)
      {
        bool allowNull = this._columns[0].AllowNull;
        bool flag = this._columns[1].AllowNull;
        sbyte num = !allowNull ? (sbyte) 0 : this._columns[0].NullValue.sbyteValue;
        double num1 = !flag ? 0.0 : this._columns[1].NullValue.doubleValue;
        short shortValue = this._resultColumn.NullValue.shortValue;
        for (int i = 0; i < count; ++i)
        {
          if (allowNull && (int) num == (int) col1[i] || flag && num1 == col2[i])
            res[i] = shortValue;
          else
            res[i] = (short) ((double) col1[i] - col2[i]);
        }
      }
      else
      {
        // Path with no null checks, using the same double subtraction and truncating cast as the
        // checked path.
        for (int i = 0; i < count; ++i)
          res[i] = (short) ((double) col1[i] - col2[i]);
      }
    }
  }
}
