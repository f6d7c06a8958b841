/*
 * Adds two columns row by row into a result array, with one Op overload for each pairing of
 * operand types and result type: float with decimal, and decimal with long, int, short or sbyte.
 * Every overload has the same shape. When _allowNull is set, it reads each input column's
 * AllowNull flag and null marker once. It then writes the result column's null marker into any row
 * where an input equals its own marker, and adds the other rows. When _allowNull is clear, it adds
 * every row with no checks. A float-and-decimal pair is added in float. For a decimal with an
 * integer type, the decimal is first cast to that integer type. The sum is then cast to the result
 * type. Only indexes 0 through count-1 are touched, so each array must hold at least count
 * entries; a count of zero or less writes nothing.
 */
namespace C1.DataEngine
{
 [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
 [SmartAssembly.Attributes.DoNotObfuscateType]
 internal class AdditionBinary : BinaryOperation
 {
  /// <summary>
  /// Adds a float column to a decimal column into int results. The decimal is narrowed to float,
  /// the pair is summed in float, and the cast to int drops the fraction toward zero: 1.7f with
  /// 2.6m gives 4.3f, stored as 4, and -1.7f with -2.6m gives -4.
  /// </summary>
  internal override void Op(float[] col1, decimal[] col2, int[] res, int count)
  {
   if (_allowNull)
   {
    // The flags and markers are read once, before the loop. When a flag is false, its marker is
    // set to 0 but is never compared, because && short-circuits, so a real 0 in that column is
    // still added normally.
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    float num = flag ? _columns[0].NullValue.floatValue : 0f;
    decimal num2 = flag2 ? _columns[1].NullValue.decimalValue : 0m;
    // The value written for a null row comes from the result column, not from either input, so a
    // null on either side yields the result column's own marker.
    int intValue = _resultColumn.NullValue.intValue;
    for (int i = 0; i < count; i++)
    {
     // A row is null when either operand equals its column's marker under ==, so only exact
     // matches count, and a NaN float marker would match nothing. The test comes before the
     // addition, so null rows are never converted or added.
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = intValue;
     }
     else
     {
      // Converting decimal to float cannot overflow, because the decimal range fits within float,
      // but only about seven significant digits survive; for example, 123456789m becomes
      // 123456792f before the add.
      res[i] = (int)(col1[i] + (float)col2[i]);
     }
    }
   }
   else
   {
    // With nulls disabled, every row is summed, and any value that would be a marker elsewhere is
    // added like an ordinary number.
    for (int j = 0; j < count; j++)
    {
     res[j] = (int)(col1[j] + (float)col2[j]);
    }
   }
  }

  /// <summary>
  /// Same float sum as the int overload, then cast to short with the fraction dropped toward zero:
  /// 100.9f with 0.5m gives 101.4f, stored as 101.
  /// </summary>
  internal override void Op(float[] col1, decimal[] col2, short[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    float num = flag ? _columns[0].NullValue.floatValue : 0f;
    decimal num2 = flag2 ? _columns[1].NullValue.decimalValue : 0m;
    short shortValue = _resultColumn.NullValue.shortValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = shortValue;
     }
     else
     {
      res[i] = (short)(col1[i] + (float)col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (short)(col1[j] + (float)col2[j]);
    }
   }
  }

  /// <summary>
  /// Float sum cast to sbyte with truncation toward zero: -3.5f with 1m gives -2.5f, stored as -2.
  /// </summary>
  internal override void Op(float[] col1, decimal[] col2, sbyte[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    float num = flag ? _columns[0].NullValue.floatValue : 0f;
    decimal num2 = flag2 ? _columns[1].NullValue.decimalValue : 0m;
    sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = sbyteValue;
     }
     else
     {
      res[i] = (sbyte)(col1[i] + (float)col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (sbyte)(col1[j] + (float)col2[j]);
    }
   }
  }

  /// <summary>
  /// Float sum cast to byte with the fraction dropped: 250.25f with 4.5m gives 254.75f, stored as
  /// 254.
  /// </summary>
  internal override void Op(float[] col1, decimal[] col2, byte[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    float num = flag ? _columns[0].NullValue.floatValue : 0f;
    decimal num2 = flag2 ? _columns[1].NullValue.decimalValue : 0m;
    byte byteValue = _resultColumn.NullValue.byteValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = byteValue;
     }
     else
     {
      res[i] = (byte)(col1[i] + (float)col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (byte)(col1[j] + (float)col2[j]);
    }
   }
  }

  /// <summary>
  /// Float sum truncated and stored as the UTF-16 code unit of that number: 65.9f with 0m gives 65,
  /// which is 'A'.
  /// </summary>
  internal override void Op(float[] col1, decimal[] col2, char[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    float num = flag ? _columns[0].NullValue.floatValue : 0f;
    decimal num2 = flag2 ? _columns[1].NullValue.decimalValue : 0m;
    char charValue = _resultColumn.NullValue.charValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = charValue;
     }
     else
     {
      res[i] = (char)(col1[i] + (float)col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (char)(col1[j] + (float)col2[j]);
    }
   }
  }

  /// <summary>
  /// The sum is rounded in float and only then widened to double, so the stored double has float
  /// precision, not the full precision of the decimal operand.
  /// </summary>
  internal override void Op(float[] col1, decimal[] col2, double[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    float num = flag ? _columns[0].NullValue.floatValue : 0f;
    decimal num2 = flag2 ? _columns[1].NullValue.decimalValue : 0m;
    double doubleValue = _resultColumn.NullValue.doubleValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = doubleValue;
     }
     else
     {
      res[i] = col1[i] + (float)col2[i];
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = col1[j] + (float)col2[j];
    }
   }
  }

  /// <summary>
  /// The outer cast to float changes nothing, because both operands are already float when added.
  /// </summary>
  internal override void Op(float[] col1, decimal[] col2, float[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    float num = flag ? _columns[0].NullValue.floatValue : 0f;
    decimal num2 = flag2 ? _columns[1].NullValue.decimalValue : 0m;
    float floatValue = _resultColumn.NullValue.floatValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = floatValue;
     }
     else
     {
      res[i] = (float)(col1[i] + (float)col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (float)(col1[j] + (float)col2[j]);
    }
   }
  }

  /// <summary>
  /// Converting the float sum to decimal throws OverflowException when the sum is NaN, infinite or
  /// outside the decimal range. The loop then stops with earlier rows already written to res.
  /// </summary>
  internal override void Op(float[] col1, decimal[] col2, decimal[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    float num = flag ? _columns[0].NullValue.floatValue : 0f;
    decimal num2 = flag2 ? _columns[1].NullValue.decimalValue : 0m;
    decimal decimalValue = _resultColumn.NullValue.decimalValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = decimalValue;
     }
     else
     {
      res[i] = (decimal)(col1[i] + (float)col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (decimal)(col1[j] + (float)col2[j]);
    }
   }
  }

  /// <summary>
  /// Adds a decimal column to a long column into long results. Each decimal is cast to long first;
  /// that cast drops the fraction toward zero and throws OverflowException outside the long range.
  /// Example: 2.9m with 5L gives 2 + 5 = 7, and -2.9m with 5L gives -2 + 5 = 3.
  /// </summary>
  internal override void Op(decimal[] col1, long[] col2, long[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    long num2 = flag2 ? _columns[1].NullValue.longValue : 0L;
    long longValue = _resultColumn.NullValue.longValue;
    for (int i = 0; i < count; i++)
    {
     // Because this test precedes the cast, a decimal marker outside the long range never reaches
     // the cast here. The unguarded loop below casts every row.
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = longValue;
     }
     else
     {
      res[i] = (long)col1[i] + col2[i];
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (long)col1[j] + col2[j];
    }
   }
  }

  /// <summary>
  /// The sum is formed in long and then narrowed to int. In an unchecked context the cast keeps the
  /// low 32 bits, so a long sum of 4294967297 is stored as 1.
  /// </summary>
  internal override void Op(decimal[] col1, long[] col2, int[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    long num2 = flag2 ? _columns[1].NullValue.longValue : 0L;
    int intValue = _resultColumn.NullValue.intValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = intValue;
     }
     else
     {
      res[i] = (int)((long)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (int)((long)col1[j] + col2[j]);
    }
   }
  }

  /// <summary>
  /// Long sum narrowed to short. In an unchecked context only the low 16 bits remain: a sum of
  /// 70000 is stored as 4464.
  /// </summary>
  internal override void Op(decimal[] col1, long[] col2, short[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    long num2 = flag2 ? _columns[1].NullValue.longValue : 0L;
    short shortValue = _resultColumn.NullValue.shortValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = shortValue;
     }
     else
     {
      res[i] = (short)((long)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (short)((long)col1[j] + col2[j]);
    }
   }
  }

  /// <summary>
  /// Long sum narrowed to sbyte. In an unchecked context a sum of 130 is stored as -126.
  /// </summary>
  internal override void Op(decimal[] col1, long[] col2, sbyte[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    long num2 = flag2 ? _columns[1].NullValue.longValue : 0L;
    sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = sbyteValue;
     }
     else
     {
      res[i] = (sbyte)((long)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (sbyte)((long)col1[j] + col2[j]);
    }
   }
  }

  /// <summary>
  /// Long sum narrowed to byte. In an unchecked context a negative sum wraps, so -1 is stored as
  /// 255.
  /// </summary>
  internal override void Op(decimal[] col1, long[] col2, byte[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    long num2 = flag2 ? _columns[1].NullValue.longValue : 0L;
    byte byteValue = _resultColumn.NullValue.byteValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = byteValue;
     }
     else
     {
      res[i] = (byte)((long)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (byte)((long)col1[j] + col2[j]);
    }
   }
  }

  /// <summary>
  /// Long sum narrowed to a 16-bit code unit: a sum of 65 is stored as 'A'.
  /// </summary>
  internal override void Op(decimal[] col1, long[] col2, char[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    long num2 = flag2 ? _columns[1].NullValue.longValue : 0L;
    char charValue = _resultColumn.NullValue.charValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = charValue;
     }
     else
     {
      res[i] = (char)((long)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (char)((long)col1[j] + col2[j]);
    }
   }
  }

  /// <summary>
  /// The long sum is converted implicitly to double. Above 2^53 not every long is representable, so
  /// 9007199254740993 is stored as 9007199254740992.
  /// </summary>
  internal override void Op(decimal[] col1, long[] col2, double[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    long num2 = flag2 ? _columns[1].NullValue.longValue : 0L;
    double doubleValue = _resultColumn.NullValue.doubleValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = doubleValue;
     }
     else
     {
      res[i] = (long)col1[i] + col2[i];
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (long)col1[j] + col2[j];
    }
   }
  }

  /// <summary>
  /// The long sum is converted implicitly to float, which is exact only up to 2^24, so 16777217 is
  /// stored as 16777216.
  /// </summary>
  internal override void Op(decimal[] col1, long[] col2, float[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    long num2 = flag2 ? _columns[1].NullValue.longValue : 0L;
    float floatValue = _resultColumn.NullValue.floatValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = floatValue;
     }
     else
     {
      res[i] = (long)col1[i] + col2[i];
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (long)col1[j] + col2[j];
    }
   }
  }

  /// <summary>
  /// Widening the long sum to decimal is exact, but the decimal operand lost its fraction before
  /// the add, so 2.9m with 5L stores 7m, not 7.9m.
  /// </summary>
  internal override void Op(decimal[] col1, long[] col2, decimal[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    long num2 = flag2 ? _columns[1].NullValue.longValue : 0L;
    decimal decimalValue = _resultColumn.NullValue.decimalValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = decimalValue;
     }
     else
     {
      res[i] = (decimal)((long)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (decimal)((long)col1[j] + col2[j]);
    }
   }
  }

  /// <summary>
  /// Adds a decimal column to an int column into long results. The decimal is cast to int, which
  /// throws OverflowException outside the int range, so 3000000000m throws even though the result
  /// is long. The sum is formed in int and only then widened to long.
  /// </summary>
  internal override void Op(decimal[] col1, int[] col2, long[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    int num2 = flag2 ? _columns[1].NullValue.intValue : 0;
    long longValue = _resultColumn.NullValue.longValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = longValue;
     }
     else
     {
      res[i] = (int)col1[i] + col2[i];
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (int)col1[j] + col2[j];
    }
   }
  }

  /// <summary>
  /// The int sum needs no cast: 7.99m with 1 gives 7 + 1 = 8.
  /// </summary>
  internal override void Op(decimal[] col1, int[] col2, int[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    int num2 = flag2 ? _columns[1].NullValue.intValue : 0;
    int intValue = _resultColumn.NullValue.intValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = intValue;
     }
     else
     {
      res[i] = (int)col1[i] + col2[i];
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (int)col1[j] + col2[j];
    }
   }
  }

  /// <summary>
  /// Int sum narrowed to short. In an unchecked context 40000 is stored as -25536.
  /// </summary>
  internal override void Op(decimal[] col1, int[] col2, short[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    int num2 = flag2 ? _columns[1].NullValue.intValue : 0;
    short shortValue = _resultColumn.NullValue.shortValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = shortValue;
     }
     else
     {
      res[i] = (short)((int)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (short)((int)col1[j] + col2[j]);
    }
   }
  }

  /// <summary>
  /// Int sum narrowed to sbyte: 100.5m with 50 gives 150, which in an unchecked context is stored
  /// as -106.
  /// </summary>
  internal override void Op(decimal[] col1, int[] col2, sbyte[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    int num2 = flag2 ? _columns[1].NullValue.intValue : 0;
    sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = sbyteValue;
     }
     else
     {
      res[i] = (sbyte)((int)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (sbyte)((int)col1[j] + col2[j]);
    }
   }
  }

  /// <summary>
  /// Int sum narrowed to byte. In an unchecked context a sum of 256 is stored as 0.
  /// </summary>
  internal override void Op(decimal[] col1, int[] col2, byte[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    int num2 = flag2 ? _columns[1].NullValue.intValue : 0;
    byte byteValue = _resultColumn.NullValue.byteValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = byteValue;
     }
     else
     {
      res[i] = (byte)((int)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (byte)((int)col1[j] + col2[j]);
    }
   }
  }

  /// <summary>
  /// Int sum narrowed to a 16-bit code unit, so a sum of 66 is stored as 'B'.
  /// </summary>
  internal override void Op(decimal[] col1, int[] col2, char[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    int num2 = flag2 ? _columns[1].NullValue.intValue : 0;
    char charValue = _resultColumn.NullValue.charValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = charValue;
     }
     else
     {
      res[i] = (char)((int)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (char)((int)col1[j] + col2[j]);
    }
   }
  }

  /// <summary>
  /// Every int is exactly representable as a double, so the implicit widening of the int sum loses
  /// nothing.
  /// </summary>
  internal override void Op(decimal[] col1, int[] col2, double[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    int num2 = flag2 ? _columns[1].NullValue.intValue : 0;
    double doubleValue = _resultColumn.NullValue.doubleValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = doubleValue;
     }
     else
     {
      res[i] = (int)col1[i] + col2[i];
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (int)col1[j] + col2[j];
    }
   }
  }

  /// <summary>
  /// Widening the int sum to float is exact only up to 2^24, so 16777217 is stored as 16777216.
  /// </summary>
  internal override void Op(decimal[] col1, int[] col2, float[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    int num2 = flag2 ? _columns[1].NullValue.intValue : 0;
    float floatValue = _resultColumn.NullValue.floatValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = floatValue;
     }
     else
     {
      res[i] = (int)col1[i] + col2[i];
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (int)col1[j] + col2[j];
    }
   }
  }

  /// <summary>
  /// Widening the int sum to decimal is exact. Only the decimal operand's dropped fraction differs
  /// from a true decimal sum.
  /// </summary>
  internal override void Op(decimal[] col1, int[] col2, decimal[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    int num2 = flag2 ? _columns[1].NullValue.intValue : 0;
    decimal decimalValue = _resultColumn.NullValue.decimalValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = decimalValue;
     }
     else
     {
      res[i] = (decimal)((int)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (decimal)((int)col1[j] + col2[j]);
    }
   }
  }

  /// <summary>
  /// Adds a decimal column to a short column into long results. Casting the decimal to short throws
  /// OverflowException outside -32768 to 32767, so 40000m throws. C# promotes short + short to int,
  /// so the sum always fits before it is widened to long.
  /// </summary>
  internal override void Op(decimal[] col1, short[] col2, long[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    short num2 = flag2 ? _columns[1].NullValue.shortValue : (short)0;
    long longValue = _resultColumn.NullValue.longValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = longValue;
     }
     else
     {
      res[i] = (short)col1[i] + col2[i];
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (short)col1[j] + col2[j];
    }
   }
  }

  /// <summary>
  /// The promoted int sum is stored directly: 32767.5m with 32767 gives 32767 + 32767 = 65534.
  /// </summary>
  internal override void Op(decimal[] col1, short[] col2, int[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    short num2 = flag2 ? _columns[1].NullValue.shortValue : (short)0;
    int intValue = _resultColumn.NullValue.intValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = intValue;
     }
     else
     {
      res[i] = (short)col1[i] + col2[i];
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (short)col1[j] + col2[j];
    }
   }
  }

  /// <summary>
  /// The int sum is cast back to short. In an unchecked context 65534 is stored as -2.
  /// </summary>
  internal override void Op(decimal[] col1, short[] col2, short[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    short num2 = flag2 ? _columns[1].NullValue.shortValue : (short)0;
    short shortValue = _resultColumn.NullValue.shortValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = shortValue;
     }
     else
     {
      res[i] = (short)((short)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (short)((short)col1[j] + col2[j]);
    }
   }
  }

  /// <summary>
  /// Int sum of two shorts narrowed to sbyte. In an unchecked context 200 is stored as -56.
  /// </summary>
  internal override void Op(decimal[] col1, short[] col2, sbyte[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    short num2 = flag2 ? _columns[1].NullValue.shortValue : (short)0;
    sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = sbyteValue;
     }
     else
     {
      res[i] = (sbyte)((short)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (sbyte)((short)col1[j] + col2[j]);
    }
   }
  }

  /// <summary>
  /// Int sum of two shorts narrowed to byte. In an unchecked context -1 is stored as 255.
  /// </summary>
  internal override void Op(decimal[] col1, short[] col2, byte[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    short num2 = flag2 ? _columns[1].NullValue.shortValue : (short)0;
    byte byteValue = _resultColumn.NullValue.byteValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = byteValue;
     }
     else
     {
      res[i] = (byte)((short)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (byte)((short)col1[j] + col2[j]);
    }
   }
  }

  internal override void Op(decimal[] col1, short[] col2, char[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    short num2 = flag2 ? _columns[1].NullValue.shortValue : (short)0;
    char charValue = _resultColumn.NullValue.charValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = charValue;
     }
     else
     {
      res[i] = (char)((short)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (char)((short)col1[j] + col2[j]);
    }
   }
  }

  /// <summary>
  /// The sum of two shorts lies between -65536 and 65534, so the implicit conversion to double is
  /// exact.
  /// </summary>
  internal override void Op(decimal[] col1, short[] col2, double[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    short num2 = flag2 ? _columns[1].NullValue.shortValue : (short)0;
    double doubleValue = _resultColumn.NullValue.doubleValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = doubleValue;
     }
     else
     {
      res[i] = (short)col1[i] + col2[i];
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (short)col1[j] + col2[j];
    }
   }
  }

  /// <summary>
  /// The sum of two shorts is always below 2^24 in magnitude, so the implicit conversion to float
  /// is exact.
  /// </summary>
  internal override void Op(decimal[] col1, short[] col2, float[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    short num2 = flag2 ? _columns[1].NullValue.shortValue : (short)0;
    float floatValue = _resultColumn.NullValue.floatValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = floatValue;
     }
     else
     {
      res[i] = (short)col1[i] + col2[i];
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (short)col1[j] + col2[j];
    }
   }
  }

  /// <summary>
  /// Widening to decimal is exact, but the fraction of the decimal operand was dropped by the cast
  /// to short.
  /// </summary>
  internal override void Op(decimal[] col1, short[] col2, decimal[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    short num2 = flag2 ? _columns[1].NullValue.shortValue : (short)0;
    decimal decimalValue = _resultColumn.NullValue.decimalValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = decimalValue;
     }
     else
     {
      res[i] = (decimal)((short)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (decimal)((short)col1[j] + col2[j]);
    }
   }
  }

  /// <summary>
  /// Adds a decimal column to an sbyte column into long results. Casting the decimal to sbyte
  /// throws OverflowException outside -128 to 127, so 200m throws whatever the result type. The
  /// sbyte operands are promoted to int, so the sum lies between -256 and 254.
  /// </summary>
  internal override void Op(decimal[] col1, sbyte[] col2, long[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    sbyte num2 = flag2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
    long longValue = _resultColumn.NullValue.longValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = longValue;
     }
     else
     {
      res[i] = (sbyte)col1[i] + col2[i];
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (sbyte)col1[j] + col2[j];
    }
   }
  }

  /// <summary>
  /// The promoted int sum is stored unchanged: 127.9m with 127 gives 254.
  /// </summary>
  internal override void Op(decimal[] col1, sbyte[] col2, int[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    sbyte num2 = flag2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
    int intValue = _resultColumn.NullValue.intValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = intValue;
     }
     else
     {
      res[i] = (sbyte)col1[i] + col2[i];
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (sbyte)col1[j] + col2[j];
    }
   }
  }

  /// <summary>
  /// Every sum between -256 and 254 fits in short, so this cast never changes the value.
  /// </summary>
  internal override void Op(decimal[] col1, sbyte[] col2, short[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    sbyte num2 = flag2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
    short shortValue = _resultColumn.NullValue.shortValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = shortValue;
     }
     else
     {
      res[i] = (short)((sbyte)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (short)((sbyte)col1[j] + col2[j]);
    }
   }
  }

  /// <summary>
  /// The int sum is cast back to sbyte. In an unchecked context 127 + 1 is stored as -128.
  /// </summary>
  internal override void Op(decimal[] col1, sbyte[] col2, sbyte[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    sbyte num2 = flag2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
    sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = sbyteValue;
     }
     else
     {
      res[i] = (sbyte)((sbyte)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (sbyte)((sbyte)col1[j] + col2[j]);
    }
   }
  }

  /// <summary>
  /// A negative sum wraps when cast to byte in an unchecked context: -3 is stored as 253.
  /// </summary>
  internal override void Op(decimal[] col1, sbyte[] col2, byte[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    sbyte num2 = flag2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
    byte byteValue = _resultColumn.NullValue.byteValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = byteValue;
     }
     else
     {
      res[i] = (byte)((sbyte)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (byte)((sbyte)col1[j] + col2[j]);
    }
   }
  }

  internal override void Op(decimal[] col1, sbyte[] col2, char[] res, int count)
  {
   if (_allowNull)
   {
    bool flag = _columns[0].AllowNull;
    bool flag2 = _columns[1].AllowNull;
    decimal num = flag ? _columns[0].NullValue.decimalValue : 0m;
    sbyte num2 = flag2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
    char charValue = _resultColumn.NullValue.charValue;
    for (int i = 0; i < count; i++)
    {
     if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
     {
      res[i] = charValue;
     }
     else
     {
      res[i] = (char)((sbyte)col1[i] + col2[i]);
     }
    }
   }
   else
   {
    for (int j = 0; j < count; j++)
    {
     res[j] = (char)((sbyte)col1[j] + col2[j]);
    }
   }
  }
 }
}
