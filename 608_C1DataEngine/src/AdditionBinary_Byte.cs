/*
 * Adds a byte column element by element to a second integer column (long, int, short, sbyte or
 * byte) and writes each sum into a result array whose element type the overload fixes, from byte
 * up to decimal. Every overload has the same two paths. When CheckNulls is set, it reads each
 * operand column's AllowNull flag and sentinel NullValue once, then writes the result column's
 * sentinel wherever either operand equals its own column's sentinel. Otherwise it adds straight
 * through. The loops run for count rows and stop as soon as Cancelled turns true, so later rows of
 * res keep whatever they held before. Columns[0], Columns[1] and ResultColumn are read as
 * describing col1, col2 and res, in that order.
 */
namespace C1.DataEngine
{
  internal partial class AdditionBinary : BinaryOperation
  {
    #region Overrides
    /// <summary>
    /// Sums byte and long rows into a byte result. C# promotes byte + long to long, so the sum is
    /// formed in 64 bits and then cast down. In the default unchecked context only the low 8 bits
    /// survive, so 200 + 100 = 300 becomes 44. col1, col2 and res must each hold at least count
    /// elements or indexing throws; a count of zero or less writes nothing.
    /// </summary>
    internal override void Apply(byte[] col1, long[] col2, byte[] res, int count)
    {
      // CheckNulls selects the sentinel-aware loop. When it is false, every row is treated as a
      // value, so a stored sentinel is added like any other number.
      if (CheckNulls)
      {
        // AllowNull and NullValue are read once here rather than on every row, so the loop
        // compares against plain locals.
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        // The 0 fallback for a column that disallows nulls is never compared, because nullable1 is
        // tested first and the && short-circuits.
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        long null2 = nullable2 ? Columns[1].NullValue.Int64Value : 0L;
        // The result sentinel comes from ResultColumn's own NullValue in the result type, so it
        // need not match either input sentinel.
        byte nullResult = ResultColumn.NullValue.ByteValue;
        // Cancelled is checked before every row. Once it flips, the loop ends and res from index i
        // onward is left untouched.
        for (int i = 0; i < count && !Cancelled; i++)
        {
          // A row is null if either operand holds its column's sentinel. For example, with a col1
          // sentinel of 255 and col1[i] = 255, res[i] gets nullResult whatever col2[i] holds. The
          // test is exact equality in each operand's own type.
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (byte)(col1[i] + col2[i]);
        }
      }
      else
      {
        // Fast path with no sentinel lookups: one addition per row, and the same cancellation
        // check.
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = (byte)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// Char result: the long sum is cast to char, keeping its low 16 bits. So 65 + 0 yields 'A',
    /// and sums past 65535 wrap around.
    /// </summary>
    internal override void Apply(byte[] col1, long[] col2, char[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        long null2 = nullable2 ? Columns[1].NullValue.Int64Value : 0L;
        // CharValue supplies the result sentinel as a char, matching the element type of res.
        char nullResult = ResultColumn.NullValue.CharValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (char)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = (char)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// Double result: the long sum converts implicitly to double. Sums beyond 2^53 in magnitude can
    /// lose low-order digits, since a double holds a 53-bit mantissa.
    /// </summary>
    internal override void Apply(byte[] col1, long[] col2, double[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        long null2 = nullable2 ? Columns[1].NullValue.Int64Value : 0L;
        double nullResult = ResultColumn.NullValue.DoubleValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// Float result: the same implicit conversion, but a float keeps only a 24-bit mantissa, so
    /// long sums above 16,777,216 may round; 16,777,217 becomes 16,777,216.
    /// </summary>
    internal override void Apply(byte[] col1, long[] col2, float[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        long null2 = nullable2 ? Columns[1].NullValue.Int64Value : 0L;
        float nullResult = ResultColumn.NullValue.SingleValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// Decimal result: the addition happens in long first, and the 64-bit sum is then converted to
    /// decimal, which represents every long value without rounding.
    /// </summary>
    internal override void Apply(byte[] col1, long[] col2, decimal[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        long null2 = nullable2 ? Columns[1].NullValue.Int64Value : 0L;
        decimal nullResult = ResultColumn.NullValue.DecimalValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (decimal)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = (decimal)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// With an int second column, byte + int is promoted to int, so the sum is computed in 32 bits
    /// and then widened implicitly to the long result.
    /// </summary>
    internal override void Apply(byte[] col1, int[] col2, long[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        // The second sentinel is read as Int32Value to match col2's element type, so the
        // comparison below is int to int.
        int null2 = nullable2 ? Columns[1].NullValue.Int32Value : 0;
        long nullResult = ResultColumn.NullValue.Int64Value;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        // Without null checks, a sentinel stored in either column is summed as data, so a result
        // may happen to equal ResultColumn's sentinel.
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// Int result: the int sum is stored directly, with no cast.
    /// </summary>
    internal override void Apply(byte[] col1, int[] col2, int[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        int null2 = nullable2 ? Columns[1].NullValue.Int32Value : 0;
        int nullResult = ResultColumn.NullValue.Int32Value;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// Short result: the int sum is cast to short, keeping the low 16 bits, so 255 + 32767 = 33022
    /// becomes -32514.
    /// </summary>
    internal override void Apply(byte[] col1, int[] col2, short[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        int null2 = nullable2 ? Columns[1].NullValue.Int32Value : 0;
        short nullResult = ResultColumn.NullValue.Int16Value;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (short)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = (short)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// Sbyte result: the cast keeps the low 8 bits as a signed value, so 100 + 50 = 150 becomes
    /// -106.
    /// </summary>
    internal override void Apply(byte[] col1, int[] col2, sbyte[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        int null2 = nullable2 ? Columns[1].NullValue.Int32Value : 0;
        // SByteValue gives the result sentinel in the signed byte type.
        sbyte nullResult = ResultColumn.NullValue.SByteValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (sbyte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = (sbyte)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// Byte result from an int column: a negative col2 can make the sum negative, and the cast
    /// wraps it, so 10 + (-20) = -10 becomes 246.
    /// </summary>
    internal override void Apply(byte[] col1, int[] col2, byte[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        int null2 = nullable2 ? Columns[1].NullValue.Int32Value : 0;
        byte nullResult = ResultColumn.NullValue.ByteValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (byte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = (byte)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// Char result from an int sum: negative sums wrap as well, so 10 + (-20) becomes 65526.
    /// </summary>
    internal override void Apply(byte[] col1, int[] col2, char[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        int null2 = nullable2 ? Columns[1].NullValue.Int32Value : 0;
        char nullResult = ResultColumn.NullValue.CharValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (char)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = (char)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// Double result: every int sum fits exactly in a double, so no rounding occurs here.
    /// </summary>
    internal override void Apply(byte[] col1, int[] col2, double[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        int null2 = nullable2 ? Columns[1].NullValue.Int32Value : 0;
        double nullResult = ResultColumn.NullValue.DoubleValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// Float result: int sums above 2^24 in magnitude may round to the nearest representable float.
    /// </summary>
    internal override void Apply(byte[] col1, int[] col2, float[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        int null2 = nullable2 ? Columns[1].NullValue.Int32Value : 0;
        float nullResult = ResultColumn.NullValue.SingleValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// Decimal result: the int sum is converted exactly.
    /// </summary>
    internal override void Apply(byte[] col1, int[] col2, decimal[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        int null2 = nullable2 ? Columns[1].NullValue.Int32Value : 0;
        decimal nullResult = ResultColumn.NullValue.DecimalValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (decimal)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = (decimal)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// With a short second column, byte + short promotes to int. Sums range from -32768 (0 +
    /// -32768) to 33022 (255 + 32767), which never overflows int and widens exactly to long.
    /// </summary>
    internal override void Apply(byte[] col1, short[] col2, long[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        short null2 = nullable2 ? Columns[1].NullValue.Int16Value : (short)0;
        long nullResult = ResultColumn.NullValue.Int64Value;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// Int result: every byte + short sum fits in int, so it is stored unchanged.
    /// </summary>
    internal override void Apply(byte[] col1, short[] col2, int[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        short null2 = nullable2 ? Columns[1].NullValue.Int16Value : (short)0;
        int nullResult = ResultColumn.NullValue.Int32Value;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// Short result: sums above short.MaxValue wrap when cast, so 1 + 32767 = 32768 becomes -32768.
    /// </summary>
    internal override void Apply(byte[] col1, short[] col2, short[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        short null2 = nullable2 ? Columns[1].NullValue.Int16Value : (short)0;
        short nullResult = ResultColumn.NullValue.Int16Value;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (short)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = (short)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// Sbyte result: only sums within -128..127 pass through unchanged, so 200 + 0 becomes -56.
    /// </summary>
    internal override void Apply(byte[] col1, short[] col2, sbyte[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        short null2 = nullable2 ? Columns[1].NullValue.Int16Value : (short)0;
        sbyte nullResult = ResultColumn.NullValue.SByteValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (sbyte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = (sbyte)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// Byte result: a sum of 256 or more, or a negative one, wraps, so 255 + 1 = 256 becomes 0.
    /// </summary>
    internal override void Apply(byte[] col1, short[] col2, byte[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        short null2 = nullable2 ? Columns[1].NullValue.Int16Value : (short)0;
        byte nullResult = ResultColumn.NullValue.ByteValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (byte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = (byte)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// Char result: negative sums wrap to the top of the char range, so 0 + (-1) becomes 65535.
    /// </summary>
    internal override void Apply(byte[] col1, short[] col2, char[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        short null2 = nullable2 ? Columns[1].NullValue.Int16Value : (short)0;
        char nullResult = ResultColumn.NullValue.CharValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (char)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = (char)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// Double result: every possible byte + short sum is exact in a double.
    /// </summary>
    internal override void Apply(byte[] col1, short[] col2, double[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        short null2 = nullable2 ? Columns[1].NullValue.Int16Value : (short)0;
        double nullResult = ResultColumn.NullValue.DoubleValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// Float result: the whole sum range, -32768 to 33022, lies well inside a float's 24-bit
    /// mantissa, so each sum converts exactly.
    /// </summary>
    internal override void Apply(byte[] col1, short[] col2, float[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        short null2 = nullable2 ? Columns[1].NullValue.Int16Value : (short)0;
        float nullResult = ResultColumn.NullValue.SingleValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// Decimal result: the int sum is converted without rounding.
    /// </summary>
    internal override void Apply(byte[] col1, short[] col2, decimal[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        short null2 = nullable2 ? Columns[1].NullValue.Int16Value : (short)0;
        decimal nullResult = ResultColumn.NullValue.DecimalValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (decimal)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = (decimal)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// With an sbyte second column, byte + sbyte is promoted to int, giving sums from -128 (0 +
    /// -128) to 382 (255 + 127), which widen exactly to long.
    /// </summary>
    internal override void Apply(byte[] col1, sbyte[] col2, long[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        // SByteValue reads col2's sentinel as a signed byte, so it compares directly against the
        // signed entries of col2.
        sbyte null2 = nullable2 ? Columns[1].NullValue.SByteValue : (sbyte)0;
        long nullResult = ResultColumn.NullValue.Int64Value;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// Int result: the -128..382 sum is stored unchanged.
    /// </summary>
    internal override void Apply(byte[] col1, sbyte[] col2, int[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        sbyte null2 = nullable2 ? Columns[1].NullValue.SByteValue : (sbyte)0;
        int nullResult = ResultColumn.NullValue.Int32Value;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// Short result: the whole -128..382 range fits in short, so the cast never changes the value.
    /// </summary>
    internal override void Apply(byte[] col1, sbyte[] col2, short[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        sbyte null2 = nullable2 ? Columns[1].NullValue.SByteValue : (sbyte)0;
        short nullResult = ResultColumn.NullValue.Int16Value;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (short)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = (short)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// Sbyte result: sums from 128 to 382 wrap, so 127 + 1 = 128 becomes -128.
    /// </summary>
    internal override void Apply(byte[] col1, sbyte[] col2, sbyte[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        sbyte null2 = nullable2 ? Columns[1].NullValue.SByteValue : (sbyte)0;
        sbyte nullResult = ResultColumn.NullValue.SByteValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (sbyte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = (sbyte)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// Byte result: negative sums wrap, so 0 + (-128) becomes 128, while sums from 256 to 382 lose
    /// their high bit.
    /// </summary>
    internal override void Apply(byte[] col1, sbyte[] col2, byte[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        sbyte null2 = nullable2 ? Columns[1].NullValue.SByteValue : (sbyte)0;
        byte nullResult = ResultColumn.NullValue.ByteValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (byte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = (byte)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// Char result: negative sums wrap to the top of the char range, so 0 + (-128) becomes 65408.
    /// </summary>
    internal override void Apply(byte[] col1, sbyte[] col2, char[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        sbyte null2 = nullable2 ? Columns[1].NullValue.SByteValue : (sbyte)0;
        char nullResult = ResultColumn.NullValue.CharValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (char)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = (char)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// Double result: every byte + sbyte sum is exact in a double.
    /// </summary>
    internal override void Apply(byte[] col1, sbyte[] col2, double[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        sbyte null2 = nullable2 ? Columns[1].NullValue.SByteValue : (sbyte)0;
        double nullResult = ResultColumn.NullValue.DoubleValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// Float result: the small -128..382 range converts to float exactly.
    /// </summary>
    internal override void Apply(byte[] col1, sbyte[] col2, float[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        sbyte null2 = nullable2 ? Columns[1].NullValue.SByteValue : (sbyte)0;
        float nullResult = ResultColumn.NullValue.SingleValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }

    /// <summary>
    /// Decimal result: the int sum is converted without rounding.
    /// </summary>
    internal override void Apply(byte[] col1, sbyte[] col2, decimal[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        sbyte null2 = nullable2 ? Columns[1].NullValue.SByteValue : (sbyte)0;
        decimal nullResult = ResultColumn.NullValue.DecimalValue;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (decimal)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = (decimal)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// Two byte columns: byte + byte is promoted to int, so 255 + 255 gives 510 instead of wrapping
    /// at 256, and that value widens exactly to long.
    /// </summary>
    internal override void Apply(byte[] col1, byte[] col2, long[] res, int count)
    {
      if (CheckNulls)
      {
        bool nullable1 = Columns[0].AllowNull;
        bool nullable2 = Columns[1].AllowNull;
        byte null1 = nullable1 ? Columns[0].NullValue.ByteValue : (byte)0;
        // Both sentinels are byte-typed here, each taken from its own column, so the two inputs
        // may use different null markers.
        byte null2 = nullable2 ? Columns[1].NullValue.ByteValue : (byte)0;
        long nullResult = ResultColumn.NullValue.Int64Value;
        for (int i = 0; i < count && !Cancelled; i++)
        {
          if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !Cancelled; i++)
          res[i] = col1[i] + col2[i];
      }
    }
    #endregion
  }
}
