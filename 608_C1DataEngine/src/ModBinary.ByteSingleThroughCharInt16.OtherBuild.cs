/*
 * Computes a row-by-row remainder of two typed column arrays into a result array. The left operand
 * is byte or char, the right is float, decimal, long, int or short, and there is one overload per
 * result element type. Each overload follows the same path. When handleNulls is set, it reads the
 * null sentinels of columns[0], columns[1] and resultColumn once, then writes the result sentinel
 * for any row where a nullable operand holds its sentinel, and the converted remainder otherwise.
 * When handleNulls is clear, every row is computed. Both loops poll cancelRequested before each
 * row and return early, leaving the rest of res unwritten.
 */
namespace C1.DataEngine
{
  /// <summary>
  /// Every overload here overrides ApplyModulo and differs from its neighbours only in element
  /// types and in how the remainder is converted into res. count must not exceed the length of
  /// col1, col2 or res, or the indexer throws IndexOutOfRangeException. A count of zero or less
  /// writes nothing.
  /// </summary>
  internal class ModBinary : BinaryOperation
  {
    /// <summary>
    /// Left bytes are promoted to float, so the remainder is a floating-point remainder whose sign
    /// follows the non-negative dividend, and the float result widens to double without loss.
    /// Example: 7 % 2.5f is 7 - 2*2.5 = 2, stored as 2.0.
    /// </summary>
    internal override void ApplyModulo(byte[] col1, float[] col2, double[] res, int count)
    {
      // handleNulls picks the sentinel-aware loop or the plain loop. In the plain loop a value
      // that happens to equal a sentinel is treated as an ordinary number.
      if (handleNulls)
      {
        // Nullability and sentinels are read once into locals before the loop rather than per row,
        // so the loop works from these copies throughout.
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        // When the left column is not nullable, this zero fallback is never compared. The && in
        // the row test short-circuits on leftNullable first, so a real 0 byte is not mistaken for
        // null.
        byte leftNull = leftNullable ? (columns[0].NullValue.ByteValue) : ((byte)0);
        float rightNull = rightNullable ? (columns[1].NullValue.SingleValue) : 0f;
        // The result sentinel is read through the accessor matching the element type of res, here
        // DoubleValue.
        double resultNull = resultColumn.NullValue.DoubleValue;
        for (int i = 0; i < count; ++i)
        {
          // Cancellation is checked before every row. Returning here leaves res[i] through
          // res[count-1] holding whatever they held before, so res is only partly filled after a
          // cancel.
          if (cancelRequested)
          {
            return;
          }
          // && binds tighter than ||, so this reads as (left nullable and left equals its
          // sentinel) or (right nullable and right equals its sentinel); either side alone makes
          // the row null. The float test uses ==, under which NaN never equals anything, itself
          // included.
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // A zero float divisor raises no exception; the remainder is NaN and is stored as is.
            // Example: 5 % -3f gives 2, since the sign follows the dividend.
            res[i] = col1[i] % col2[i];
          }
        }
      }
      else
      {
        // Without null handling every row up to count is computed, including rows that hold
        // sentinel values.
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          // Same float remainder as the sentinel branch, so 200 % 0f stores NaN here too.
          res[i] = col1[i] % col2[i];
        }
      }
    }
    /// <summary>
    /// Same float remainder as the double overload, but the result stays float. Example: 9 % 4f
    /// stores 1f.
    /// </summary>
    internal override void ApplyModulo(byte[] col1, float[] col2, float[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        byte leftNull = leftNullable ? (columns[0].NullValue.ByteValue) : ((byte)0);
        float rightNull = rightNullable ? (columns[1].NullValue.SingleValue) : 0f;
        float resultNull = resultColumn.NullValue.SingleValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          // Either operand at its sentinel sends the row to resultNull, and no remainder is
          // computed for that row.
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // byte % float is already float, so the (float) cast is an identity conversion; a zero
            // divisor still yields NaN.
            res[i] = (float)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (float)(col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// The float remainder is converted to decimal on each row. The explicit float-to-decimal
    /// conversion throws OverflowException for NaN or infinity, so a zero divisor in a non-null row
    /// ends the call with earlier rows already written.
    /// </summary>
    internal override void ApplyModulo(byte[] col1, float[] col2, decimal[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        byte leftNull = leftNullable ? (columns[0].NullValue.ByteValue) : ((byte)0);
        float rightNull = rightNullable ? (columns[1].NullValue.SingleValue) : 0f;
        decimal resultNull = resultColumn.NullValue.DecimalValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // Example: 7 % 2.5f = 2f becomes 2m, while 7 % 0f is NaN and the conversion throws.
            res[i] = (decimal)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          // Rows that the sentinel branch would have skipped are converted here as well, so any
          // zero divisor among them throws too.
          res[i] = (decimal)(col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// The decimal divisor is truncated toward zero to a byte before an integer remainder, so
    /// fractions are dropped: 17 % (byte)5.9m is 17 % 5 = 2. The decimal-to-byte conversion throws
    /// OverflowException for a value outside 0..255 after truncation, such as 256m or -1m. A
    /// divisor that truncates to 0, such as 0.7m, throws DivideByZeroException.
    /// </summary>
    internal override void ApplyModulo(byte[] col1, decimal[] col2, long[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        byte leftNull = leftNullable ? (columns[0].NullValue.ByteValue) : ((byte)0);
        // decimal.Zero is only a fallback that the short-circuit on rightNullable keeps from being
        // compared.
        decimal rightNull = rightNullable ? (columns[1].NullValue.DecimalValue) : decimal.Zero;
        long resultNull = resultColumn.NullValue.Int64Value;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          // The sentinel test compares the untruncated decimal. With a sentinel of 5m, a row
          // holding 5.5m is not null, yet it divides by 5 like a real 5. Decimal equality ignores
          // scale, so 5.00m does match 5m.
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // byte % byte is computed in int, giving a value in 0..254 that widens to long without
            // a cast.
            res[i] = col1[i] % (byte)col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          // Example without nulls: 255 % (byte)16.2m = 255 % 16 = 15.
          res[i] = col1[i] % (byte)col2[i];
        }
      }
    }
    /// <summary>
    /// Same truncate-then-remainder as the long overload; the int remainder is stored directly.
    /// </summary>
    internal override void ApplyModulo(byte[] col1, decimal[] col2, int[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        byte leftNull = leftNullable ? (columns[0].NullValue.ByteValue) : ((byte)0);
        decimal rightNull = rightNullable ? (columns[1].NullValue.DecimalValue) : decimal.Zero;
        int resultNull = resultColumn.NullValue.Int32Value;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // Example: 200 % (byte)7.99m = 200 % 7 = 4.
            res[i] = col1[i] % (byte)col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = col1[i] % (byte)col2[i];
        }
      }
    }
    /// <summary>
    /// The remainder 0..254 always fits short, so the cast below changes only the type, never the
    /// value.
    /// </summary>
    internal override void ApplyModulo(byte[] col1, decimal[] col2, short[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        byte leftNull = leftNullable ? (columns[0].NullValue.ByteValue) : ((byte)0);
        decimal rightNull = rightNullable ? (columns[1].NullValue.DecimalValue) : decimal.Zero;
        short resultNull = resultColumn.NullValue.Int16Value;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // Example: 254 % (byte)255m = 254, stored as 254.
            res[i] = (short)(col1[i] % (byte)col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (short)(col1[i] % (byte)col2[i]);
        }
      }
    }
    /// <summary>
    /// Both sentinel tests run before the divisor is converted, so a null row never reaches the
    /// byte conversion and cannot throw.
    /// </summary>
    internal override void ApplyModulo(byte[] col1, decimal[] col2, sbyte[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        byte leftNull = leftNullable ? (columns[0].NullValue.ByteValue) : ((byte)0);
        decimal rightNull = rightNullable ? (columns[1].NullValue.DecimalValue) : decimal.Zero;
        sbyte resultNull = resultColumn.NullValue.SByteValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // The remainder can exceed 127. In an unchecked context, 250 % (byte)251m = 250 is
            // stored as -6, while remainders 0..127 are stored unchanged.
            res[i] = (sbyte)(col1[i] % (byte)col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (sbyte)(col1[i] % (byte)col2[i]);
        }
      }
    }
    internal override void ApplyModulo(byte[] col1, decimal[] col2, byte[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        byte leftNull = leftNullable ? (columns[0].NullValue.ByteValue) : ((byte)0);
        decimal rightNull = rightNullable ? (columns[1].NullValue.DecimalValue) : decimal.Zero;
        byte resultNull = resultColumn.NullValue.ByteValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // The remainder is below the byte divisor, which is at most 255, so the (byte) cast
            // keeps the value: 100 % (byte)30.5m = 100 % 30 = 10.
            res[i] = (byte)(col1[i] % (byte)col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (byte)(col1[i] % (byte)col2[i]);
        }
      }
    }
    internal override void ApplyModulo(byte[] col1, decimal[] col2, char[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        byte leftNull = leftNullable ? (columns[0].NullValue.ByteValue) : ((byte)0);
        decimal rightNull = rightNullable ? (columns[1].NullValue.DecimalValue) : decimal.Zero;
        char resultNull = resultColumn.NullValue.CharValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // The stored character has the remainder, 0..254, as its code. For 65 % (byte)100m the
            // remainder is 65, stored as 'A'.
            res[i] = (char)(col1[i] % (byte)col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (char)(col1[i] % (byte)col2[i]);
        }
      }
    }
    internal override void ApplyModulo(byte[] col1, decimal[] col2, double[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        byte leftNull = leftNullable ? (columns[0].NullValue.ByteValue) : ((byte)0);
        decimal rightNull = rightNullable ? (columns[1].NullValue.DecimalValue) : decimal.Zero;
        double resultNull = resultColumn.NullValue.DoubleValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // The int remainder widens to double exactly. A non-null row needs a divisor that
            // truncates into 1..255, or the conversion or the division throws.
            res[i] = col1[i] % (byte)col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = col1[i] % (byte)col2[i];
        }
      }
    }
    internal override void ApplyModulo(byte[] col1, decimal[] col2, float[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        byte leftNull = leftNullable ? (columns[0].NullValue.ByteValue) : ((byte)0);
        decimal rightNull = rightNullable ? (columns[1].NullValue.DecimalValue) : decimal.Zero;
        float resultNull = resultColumn.NullValue.SingleValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // int to float is implicit and exact for 0..254.
            res[i] = col1[i] % (byte)col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = col1[i] % (byte)col2[i];
        }
      }
    }
    internal override void ApplyModulo(byte[] col1, decimal[] col2, decimal[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        byte leftNull = leftNullable ? (columns[0].NullValue.ByteValue) : ((byte)0);
        decimal rightNull = rightNullable ? (columns[1].NullValue.DecimalValue) : decimal.Zero;
        decimal resultNull = resultColumn.NullValue.DecimalValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // The remainder is taken on integers and only then made decimal, so res holds no
            // fraction even though the divisor and res are decimal. 10 % 3.9m becomes 10 % 3 = 1m,
            // not the 2.2m a decimal remainder would give.
            res[i] = (decimal)(col1[i] % (byte)col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (decimal)(col1[i] % (byte)col2[i]);
        }
      }
    }
    /// <summary>
    /// The char code is widened to long and divided with an integer remainder. The sign follows the
    /// non-negative dividend, so the result lies in 0..65535 and never exceeds the dividend. A zero
    /// divisor throws DivideByZeroException, ending the call with earlier rows already written.
    /// Example: 1000 % -7L = 6.
    /// </summary>
    internal override void ApplyModulo(char[] col1, long[] col2, long[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        // (char)0 is a fallback that the short-circuit on leftNullable keeps from being compared.
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        long rightNull = rightNullable ? (columns[1].NullValue.Int64Value) : 0L;
        long resultNull = resultColumn.NullValue.Int64Value;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          // The left test compares char codes and the right test compares exact long values, the
          // same pairing of columns[0] with col1 and columns[1] with col2 as in every overload.
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // The (long) cast only makes the widening explicit, since char converts to long
            // implicitly. Example: 'A' (65) % 7L = 2.
            res[i] = (long)col1[i] % col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (long)col1[i] % col2[i];
        }
      }
    }
    internal override void ApplyModulo(char[] col1, long[] col2, int[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        long rightNull = rightNullable ? (columns[1].NullValue.Int64Value) : 0L;
        int resultNull = resultColumn.NullValue.Int32Value;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // The remainder is at most 65535, which fits int, so the (int) cast does not change
            // the value: 70 % 1000L stores 70.
            res[i] = (int)((long)col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (int)((long)col1[i] % col2[i]);
        }
      }
    }
    internal override void ApplyModulo(char[] col1, long[] col2, short[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        long rightNull = rightNullable ? (columns[1].NullValue.Int64Value) : 0L;
        short resultNull = resultColumn.NullValue.Int16Value;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // Remainders 32768..65535 do not fit short. In an unchecked context, 40000 % 50000L =
            // 40000 is stored as 40000 - 65536 = -25536.
            res[i] = (short)((long)col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (short)((long)col1[i] % col2[i]);
        }
      }
    }
    internal override void ApplyModulo(char[] col1, long[] col2, sbyte[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        long rightNull = rightNullable ? (columns[1].NullValue.Int64Value) : 0L;
        sbyte resultNull = resultColumn.NullValue.SByteValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // Only remainders 0..127 keep their value in sbyte. In an unchecked context, 300 %
            // 1000L = 300 keeps its low 8 bits and is stored as 44.
            res[i] = (sbyte)((long)col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (sbyte)((long)col1[i] % col2[i]);
        }
      }
    }
    internal override void ApplyModulo(char[] col1, long[] col2, byte[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        long rightNull = rightNullable ? (columns[1].NullValue.Int64Value) : 0L;
        byte resultNull = resultColumn.NullValue.ByteValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // In an unchecked context byte keeps the low 8 bits: 300 % 1000L = 300 becomes 44,
            // while 200 % 1000L stays 200.
            res[i] = (byte)((long)col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (byte)((long)col1[i] % col2[i]);
        }
      }
    }
    internal override void ApplyModulo(char[] col1, long[] col2, char[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        long rightNull = rightNullable ? (columns[1].NullValue.Int64Value) : 0L;
        char resultNull = resultColumn.NullValue.CharValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // Because the remainder of a char dividend lies in 0..65535, the cast back to char is
            // exact: 'z' (122) % 100L gives the character with code 22.
            res[i] = (char)((long)col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (char)((long)col1[i] % col2[i]);
        }
      }
    }
    internal override void ApplyModulo(char[] col1, long[] col2, double[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        long rightNull = rightNullable ? (columns[1].NullValue.Int64Value) : 0L;
        double resultNull = resultColumn.NullValue.DoubleValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // long widens to double implicitly, exactly for every value in 0..65535.
            res[i] = (long)col1[i] % col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (long)col1[i] % col2[i];
        }
      }
    }
    internal override void ApplyModulo(char[] col1, long[] col2, float[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        long rightNull = rightNullable ? (columns[1].NullValue.Int64Value) : 0L;
        float resultNull = resultColumn.NullValue.SingleValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // long to float is implicit, and every remainder up to 65535 is exactly representable
            // in float.
            res[i] = (long)col1[i] % col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (long)col1[i] % col2[i];
        }
      }
    }
    internal override void ApplyModulo(char[] col1, long[] col2, decimal[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        long rightNull = rightNullable ? (columns[1].NullValue.Int64Value) : 0L;
        decimal resultNull = resultColumn.NullValue.DecimalValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // The explicit long-to-decimal conversion is exact, so 500 % 7L = 3 becomes 3m.
            res[i] = (decimal)((long)col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (decimal)((long)col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// char and int are both promoted to int, so this is a 32-bit integer remainder. A zero divisor
    /// throws DivideByZeroException, and the sign follows the non-negative dividend, as 70 % -4 = 2
    /// shows. The int result widens implicitly to long.
    /// </summary>
    internal override void ApplyModulo(char[] col1, int[] col2, long[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        // The int fallback of 0 is never compared when the right column is not nullable, so a real
        // 0 divisor is not taken as null and still throws.
        int rightNull = rightNullable ? (columns[1].NullValue.Int32Value) : 0;
        long resultNull = resultColumn.NullValue.Int64Value;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // Example: 65 % 10 = 5, stored as 5L.
            res[i] = col1[i] % col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = col1[i] % col2[i];
        }
      }
    }
    internal override void ApplyModulo(char[] col1, int[] col2, int[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        int rightNull = rightNullable ? (columns[1].NullValue.Int32Value) : 0;
        int resultNull = resultColumn.NullValue.Int32Value;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // No cast is needed, since the remainder fits int: 65535 % 65536 = 65535.
            res[i] = col1[i] % col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = col1[i] % col2[i];
        }
      }
    }
    internal override void ApplyModulo(char[] col1, int[] col2, short[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        int rightNull = rightNullable ? (columns[1].NullValue.Int32Value) : 0;
        short resultNull = resultColumn.NullValue.Int16Value;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // In an unchecked context, (short) maps remainders 32768..65535 to negatives: 50000 %
            // 60000 = 50000 becomes -15536.
            res[i] = (short)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (short)(col1[i] % col2[i]);
        }
      }
    }
    internal override void ApplyModulo(char[] col1, int[] col2, sbyte[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        int rightNull = rightNullable ? (columns[1].NullValue.Int32Value) : 0;
        sbyte resultNull = resultColumn.NullValue.SByteValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // Only 0..127 survive the sbyte cast unchanged. In an unchecked context, 129 % 1000 =
            // 129 becomes -127.
            res[i] = (sbyte)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (sbyte)(col1[i] % col2[i]);
        }
      }
    }
    internal override void ApplyModulo(char[] col1, int[] col2, byte[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        int rightNull = rightNullable ? (columns[1].NullValue.Int32Value) : 0;
        byte resultNull = resultColumn.NullValue.ByteValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // In an unchecked context, values above 255 keep their low 8 bits: 513 % 1000 = 513
            // becomes 1.
            res[i] = (byte)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (byte)(col1[i] % col2[i]);
        }
      }
    }
    internal override void ApplyModulo(char[] col1, int[] col2, char[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        int rightNull = rightNullable ? (columns[1].NullValue.Int32Value) : 0;
        char resultNull = resultColumn.NullValue.CharValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // The round trip to char is exact: 'd' (100) % 30 = 10, stored as the character with
            // code 10.
            res[i] = (char)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (char)(col1[i] % col2[i]);
        }
      }
    }
    internal override void ApplyModulo(char[] col1, int[] col2, double[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        int rightNull = rightNullable ? (columns[1].NullValue.Int32Value) : 0;
        double resultNull = resultColumn.NullValue.DoubleValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // The int remainder widens to double without loss. The zero-divisor exception is
            // raised before any conversion.
            res[i] = col1[i] % col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = col1[i] % col2[i];
        }
      }
    }
    internal override void ApplyModulo(char[] col1, int[] col2, float[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        int rightNull = rightNullable ? (columns[1].NullValue.Int32Value) : 0;
        float resultNull = resultColumn.NullValue.SingleValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // int to float is implicit, and every remainder in 0..65535 is exact in float.
            res[i] = col1[i] % col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = col1[i] % col2[i];
        }
      }
    }
    internal override void ApplyModulo(char[] col1, int[] col2, decimal[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        int rightNull = rightNullable ? (columns[1].NullValue.Int32Value) : 0;
        decimal resultNull = resultColumn.NullValue.DecimalValue;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // The remainder is computed in int and only then converted, so res holds whole
            // numbers: 100 % 7 = 2 becomes 2m.
            res[i] = (decimal)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = (decimal)(col1[i] % col2[i]);
        }
      }
    }
    /// <summary>
    /// char and short are both promoted to int before the remainder, so a negative short divisor
    /// acts as its int value: 40000 % (short)-30000 = 10000. A zero divisor throws
    /// DivideByZeroException.
    /// </summary>
    internal override void ApplyModulo(char[] col1, short[] col2, long[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        // The short sentinel is compared with col2 elements as shorts, and the fallback 0 is only
        // reached when rightNullable is true.
        short rightNull = rightNullable ? (columns[1].NullValue.Int16Value) : ((short)0);
        long resultNull = resultColumn.NullValue.Int64Value;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // The int remainder widens to long implicitly.
            res[i] = col1[i] % col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = col1[i] % col2[i];
        }
      }
    }
    internal override void ApplyModulo(char[] col1, short[] col2, int[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        short rightNull = rightNullable ? (columns[1].NullValue.Int16Value) : ((short)0);
        int resultNull = resultColumn.NullValue.Int32Value;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // With a short divisor the remainder is below its magnitude, at most 32768, so values
            // stay in 0..32767. Example: 1000 % 7 stores 6.
            res[i] = col1[i] % col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          res[i] = col1[i] % col2[i];
        }
      }
    }
    /// <summary>
    /// Because the remainder is smaller than the short divisor's magnitude, it always lies in
    /// 0..32767, so the (short) casts here never change a value.
    /// </summary>
    internal override void ApplyModulo(char[] col1, short[] col2, short[] res, int count)
    {
      if (handleNulls)
      {
        bool leftNullable = columns[0].AllowNull;
        bool rightNullable = columns[1].AllowNull;
        char leftNull = leftNullable ? (columns[0].NullValue.CharValue) : ((char)0);
        short rightNull = rightNullable ? (columns[1].NullValue.Int16Value) : ((short)0);
        short resultNull = resultColumn.NullValue.Int16Value;
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          if ((leftNullable && leftNull == col1[i]) || rightNullable && rightNull == col2[i])
          {
            res[i] = resultNull;
          }
          else
          {
            // Example: 65535 % (short)-32768 = 32767, since the quotient truncates to -1 and 65535
            // - 32768 = 32767.
            res[i] = (short)(col1[i] % col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count; ++i)
        {
          if (cancelRequested)
          {
            return;
          }
          // Same cast in the plain loop, where a zero divisor throws DivideByZeroException with
          // earlier rows already written.
          res[i] = (short)(col1[i] % col2[i]);
        }
      }
    }
  }
}
