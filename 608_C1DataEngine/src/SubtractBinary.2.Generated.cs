using System.Reflection;
namespace C1.DataEngine
{
  /// <summary>Defines the binary "-" operator.</summary>
  [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
  [global::SmartAssembly.Attributes.DoNotObfuscateType]
#endif
  internal partial class SubtractBinary : BinaryOperation
  {
    #region Generated Methods
    /// <summary>
    /// The byte is promoted and the difference is formed in long, then implicitly widened to float.
    /// Above 2^24 the float rounds, so 16777217 - 0 stores 16777216f.
    /// </summary>
    internal override void Op(long[] col1, byte[] col2, float[] res, int count)
    {
      // _allowNull selects the marker-aware path. When it is false, cells holding a marker value
      // are subtracted like any other number.
      if (_allowNull)
      {
        // Each input's own AllowNull decides whether its marker is compared. When it is false, the
        // 0 stored in the marker variable is never read, because && short-circuits.
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        byte nullValue2 = (isNull2 ? _columns[1].NullValue.byteValue : (byte)0);
        // The markers are copied into locals once, so the loop compares against the values held at
        // entry.
        float nullValueResult = _resultColumn.NullValue.floatValue;
    
        // _cancelled is tested before every element. On cancel, res from index i onward keeps its
        // previous contents. A count of zero or less writes nothing, and each array must hold at
        // least count items or indexing throws IndexOutOfRangeException.
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // A null on either side makes the whole result null. This test precedes any arithmetic,
          // so marker values never feed a subtraction or cast.
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = col1[i] - col2[i];
        }
      }
      else
      {
        // This loop performs no marker test, so every cell below count is computed, with the same
        // cancellation check as the other path.
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] - col2[i];
      }
        }
    
    /// <summary>
    /// The difference is formed in long before widening to decimal. Decimal holds any long exactly,
    /// so the only loss is long overflow: in an unchecked context, long.MinValue - 1 wraps to
    /// long.MaxValue.
    /// </summary>
    internal override void Op(long[] col1, byte[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        byte nullValue2 = (isNull2 ? _columns[1].NullValue.byteValue : (byte)0);
        decimal nullValueResult = _resultColumn.NullValue.decimalValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (decimal)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (decimal)(col1[i] - col2[i]);
      }
        }
    
    /// <summary>
    /// A char operand counts as its unsigned UTF-16 code, 0..65535. For example, 100 - 'A' (65)
    /// gives 35.
    /// </summary>
    internal override void Op(long[] col1, char[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        char nullValue2 = (isNull2 ? _columns[1].NullValue.charValue : default(char));
        long nullValueResult = _resultColumn.NullValue.longValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = col1[i] - col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] - col2[i];
      }
        }
    
    /// <summary>
    /// In an unchecked context the cast keeps the low 32 bits: 4294967301 - '\0' stores 5.
    /// </summary>
    internal override void Op(long[] col1, char[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        char nullValue2 = (isNull2 ? _columns[1].NullValue.charValue : default(char));
        int nullValueResult = _resultColumn.NullValue.intValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (int)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (int)(col1[i] - col2[i]);
      }
        }
    
    /// <summary>
    /// The short cast keeps the low 16 bits: a difference of 40000 stores -25536.
    /// </summary>
    internal override void Op(long[] col1, char[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        char nullValue2 = (isNull2 ? _columns[1].NullValue.charValue : default(char));
        short nullValueResult = _resultColumn.NullValue.shortValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (short)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (short)(col1[i] - col2[i]);
      }
        }
    
    /// <summary>
    /// The sbyte cast keeps the low 8 bits: a difference of 300 stores 44.
    /// </summary>
    internal override void Op(long[] col1, char[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        char nullValue2 = (isNull2 ? _columns[1].NullValue.charValue : default(char));
        sbyte nullValueResult = _resultColumn.NullValue.sbyteValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (sbyte)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (sbyte)(col1[i] - col2[i]);
      }
        }
    
    /// <summary>
    /// The byte cast keeps the low 8 bits: a difference of -1 stores 255, and 256 stores 0.
    /// </summary>
    internal override void Op(long[] col1, char[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        char nullValue2 = (isNull2 ? _columns[1].NullValue.charValue : default(char));
        byte nullValueResult = _resultColumn.NullValue.byteValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (byte)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (byte)(col1[i] - col2[i]);
      }
        }
    
    /// <summary>
    /// The char cast keeps the low 16 bits as an unsigned code: a difference of 70000 stores code
    /// 4464, and -1 stores 65535.
    /// </summary>
    internal override void Op(long[] col1, char[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        char nullValue2 = (isNull2 ? _columns[1].NullValue.charValue : default(char));
        char nullValueResult = _resultColumn.NullValue.charValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (char)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (char)(col1[i] - col2[i]);
      }
        }
    
    internal override void Op(long[] col1, char[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        char nullValue2 = (isNull2 ? _columns[1].NullValue.charValue : default(char));
        double nullValueResult = _resultColumn.NullValue.doubleValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = col1[i] - col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] - col2[i];
      }
        }
    
    /// <summary>
    /// The long difference is implicitly converted to float, so values above 2^24 are rounded.
    /// </summary>
    internal override void Op(long[] col1, char[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        char nullValue2 = (isNull2 ? _columns[1].NullValue.charValue : default(char));
        float nullValueResult = _resultColumn.NullValue.floatValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = col1[i] - col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] - col2[i];
      }
        }
    
    internal override void Op(long[] col1, char[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        char nullValue2 = (isNull2 ? _columns[1].NullValue.charValue : default(char));
        decimal nullValueResult = _resultColumn.NullValue.decimalValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (decimal)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (decimal)(col1[i] - col2[i]);
      }
        }
    
    /// <summary>
    /// C# converts the long operand to double, so the subtraction runs in double. The cast
    /// truncates toward zero: 5 - 0.7 = 4.3 gives 4, and 5 - 5.5 = -0.5 gives 0. In an unchecked
    /// context, NaN or a difference outside the long range converts to an unspecified value.
    /// </summary>
    internal override void Op(long[] col1, double[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        // Double equality is used here. A NaN marker never matches, because NaN == NaN is false.
        double nullValue2 = (isNull2 ? _columns[1].NullValue.doubleValue : 0);
        long nullValueResult = _resultColumn.NullValue.longValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (long)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (long)(col1[i] - col2[i]);
      }
        }
    
    /// <summary>
    /// The double difference is truncated toward zero to int: 7 - 0.25 = 6.75 gives 6. In an
    /// unchecked context, a value beyond the int range gives an unspecified result.
    /// </summary>
    internal override void Op(long[] col1, double[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        double nullValue2 = (isNull2 ? _columns[1].NullValue.doubleValue : 0);
        int nullValueResult = _resultColumn.NullValue.intValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (int)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (int)(col1[i] - col2[i]);
      }
        }
    
    /// <summary>
    /// The double difference is truncated toward zero to short. In an unchecked context, 40000.0 is
    /// outside the short range and gives an unspecified result rather than wrapping.
    /// </summary>
    internal override void Op(long[] col1, double[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        double nullValue2 = (isNull2 ? _columns[1].NullValue.doubleValue : 0);
        short nullValueResult = _resultColumn.NullValue.shortValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (short)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (short)(col1[i] - col2[i]);
      }
        }
    
    /// <summary>
    /// The double difference is truncated toward zero to sbyte, so -3.9 gives -3. Values outside
    /// -128..127 give an unspecified result in an unchecked context.
    /// </summary>
    internal override void Op(long[] col1, double[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        double nullValue2 = (isNull2 ? _columns[1].NullValue.doubleValue : 0);
        sbyte nullValueResult = _resultColumn.NullValue.sbyteValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (sbyte)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (sbyte)(col1[i] - col2[i]);
      }
        }
    
    /// <summary>
    /// The double difference is truncated toward zero to byte, so 4.5 gives 4. In an unchecked
    /// context, negative or above-255 differences give an unspecified result.
    /// </summary>
    internal override void Op(long[] col1, double[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        double nullValue2 = (isNull2 ? _columns[1].NullValue.doubleValue : 0);
        byte nullValueResult = _resultColumn.NullValue.byteValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (byte)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (byte)(col1[i] - col2[i]);
      }
        }
    
    /// <summary>
    /// The double difference is truncated toward zero to a UTF-16 code, so 65.7 gives 'A'. Values
    /// outside 0..65535 give an unspecified result in an unchecked context.
    /// </summary>
    internal override void Op(long[] col1, double[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        double nullValue2 = (isNull2 ? _columns[1].NullValue.doubleValue : 0);
        char nullValueResult = _resultColumn.NullValue.charValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (char)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (char)(col1[i] - col2[i]);
      }
        }
    
    internal override void Op(long[] col1, double[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        // A long above 2^53 is rounded when converted to double, so 9007199254740993 - 0.0 stores
        // 9007199254740992.0.
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        double nullValue2 = (isNull2 ? _columns[1].NullValue.doubleValue : 0);
        double nullValueResult = _resultColumn.NullValue.doubleValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (double)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (double)(col1[i] - col2[i]);
      }
        }
    
    /// <summary>
    /// The difference is computed in double and then rounded to float, so values above 2^24 lose
    /// low bits.
    /// </summary>
    internal override void Op(long[] col1, double[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        double nullValue2 = (isNull2 ? _columns[1].NullValue.doubleValue : 0);
        float nullValueResult = _resultColumn.NullValue.floatValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (float)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (float)(col1[i] - col2[i]);
      }
        }
    
    internal override void Op(long[] col1, double[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        double nullValue2 = (isNull2 ? _columns[1].NullValue.doubleValue : 0);
        decimal nullValueResult = _resultColumn.NullValue.decimalValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (decimal)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (decimal)(col1[i] - col2[i]);
      }
        }
    
    /// <summary>
    /// C# converts the long operand to float, so the subtraction runs in float. A long above 2^24
    /// loses low bits before subtracting: 16777217 - 0f gives 16777216f. The cast then truncates
    /// toward zero, so 5 - 0.5f gives 4.
    /// </summary>
    internal override void Op(long[] col1, float[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        // Float equality is used here. A NaN marker never matches, because NaN == NaN is false.
        float nullValue2 = (isNull2 ? _columns[1].NullValue.floatValue : 0);
        long nullValueResult = _resultColumn.NullValue.longValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (long)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (long)(col1[i] - col2[i]);
      }
        }
    
    internal override void Op(long[] col1, float[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        float nullValue2 = (isNull2 ? _columns[1].NullValue.floatValue : 0);
        int nullValueResult = _resultColumn.NullValue.intValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (int)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (int)(col1[i] - col2[i]);
      }
        }
    
    internal override void Op(long[] col1, float[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        float nullValue2 = (isNull2 ? _columns[1].NullValue.floatValue : 0);
        short nullValueResult = _resultColumn.NullValue.shortValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (short)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (short)(col1[i] - col2[i]);
      }
        }
    
    internal override void Op(long[] col1, float[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        float nullValue2 = (isNull2 ? _columns[1].NullValue.floatValue : 0);
        sbyte nullValueResult = _resultColumn.NullValue.sbyteValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (sbyte)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (sbyte)(col1[i] - col2[i]);
      }
        }
    
    internal override void Op(long[] col1, float[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        float nullValue2 = (isNull2 ? _columns[1].NullValue.floatValue : 0);
        byte nullValueResult = _resultColumn.NullValue.byteValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (byte)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (byte)(col1[i] - col2[i]);
      }
        }
    
    internal override void Op(long[] col1, float[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        float nullValue2 = (isNull2 ? _columns[1].NullValue.floatValue : 0);
        char nullValueResult = _resultColumn.NullValue.charValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (char)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (char)(col1[i] - col2[i]);
      }
        }
    
    /// <summary>
    /// The float difference is widened to double only after the float subtraction, so its precision
    /// is float-level. For example, 16777217 - 0f stores 16777216.0.
    /// </summary>
    internal override void Op(long[] col1, float[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        float nullValue2 = (isNull2 ? _columns[1].NullValue.floatValue : 0);
        double nullValueResult = _resultColumn.NullValue.doubleValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = col1[i] - col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] - col2[i];
      }
        }
    
    /// <summary>
    /// Both the conversion and the arithmetic are in float, so 16777217 - 0f stores 16777216f.
    /// </summary>
    internal override void Op(long[] col1, float[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        float nullValue2 = (isNull2 ? _columns[1].NullValue.floatValue : 0);
        float nullValueResult = _resultColumn.NullValue.floatValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (float)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (float)(col1[i] - col2[i]);
      }
        }
    
    internal override void Op(long[] col1, float[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        float nullValue2 = (isNull2 ? _columns[1].NullValue.floatValue : 0);
        decimal nullValueResult = _resultColumn.NullValue.decimalValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (decimal)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (decimal)(col1[i] - col2[i]);
      }
        }
    
    /// <summary>
    /// The decimal operand is cast to long before subtracting, so its fraction is dropped toward
    /// zero first. For example, 10 - 2.9m becomes 10 - 2 = 8, and 10 - (-2.9m) becomes 12.
    /// </summary>
    internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        // Decimal equality ignores scale, so a cell of 1.00m matches a marker of 1.0m.
        decimal nullValue2 = (isNull2 ? _columns[1].NullValue.decimalValue : 0);
        long nullValueResult = _resultColumn.NullValue.longValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // The null test runs before the cast, so a col2 cell holding its null marker never
          // reaches the decimal-to-long conversion. Any other decimal outside the long range makes
          // that cast throw OverflowException, whatever the checked setting.
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = col1[i] - (long)col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] - (long)col2[i];
      }
        }
    
    internal override void Op(long[] col1, decimal[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        decimal nullValue2 = (isNull2 ? _columns[1].NullValue.decimalValue : 0);
        int nullValueResult = _resultColumn.NullValue.intValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (int)(col1[i] - (long)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (int)(col1[i] - (long)col2[i]);
      }
        }
    
    internal override void Op(long[] col1, decimal[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        decimal nullValue2 = (isNull2 ? _columns[1].NullValue.decimalValue : 0);
        short nullValueResult = _resultColumn.NullValue.shortValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (short)(col1[i] - (long)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (short)(col1[i] - (long)col2[i]);
      }
        }
    
    internal override void Op(long[] col1, decimal[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        decimal nullValue2 = (isNull2 ? _columns[1].NullValue.decimalValue : 0);
        sbyte nullValueResult = _resultColumn.NullValue.sbyteValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (sbyte)(col1[i] - (long)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (sbyte)(col1[i] - (long)col2[i]);
      }
        }
    
    internal override void Op(long[] col1, decimal[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        decimal nullValue2 = (isNull2 ? _columns[1].NullValue.decimalValue : 0);
        byte nullValueResult = _resultColumn.NullValue.byteValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (byte)(col1[i] - (long)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (byte)(col1[i] - (long)col2[i]);
      }
        }
    
    internal override void Op(long[] col1, decimal[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        decimal nullValue2 = (isNull2 ? _columns[1].NullValue.decimalValue : 0);
        char nullValueResult = _resultColumn.NullValue.charValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (char)(col1[i] - (long)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (char)(col1[i] - (long)col2[i]);
      }
        }
    
    /// <summary>
    /// The subtraction runs in decimal, so col2 keeps its fraction before the difference becomes
    /// double. For example, 10 - 2.9m stores 7.1.
    /// </summary>
    internal override void Op(long[] col1, decimal[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        decimal nullValue2 = (isNull2 ? _columns[1].NullValue.decimalValue : 0);
        double nullValueResult = _resultColumn.NullValue.doubleValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (double)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (double)(col1[i] - col2[i]);
      }
        }
    
    internal override void Op(long[] col1, decimal[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        decimal nullValue2 = (isNull2 ? _columns[1].NullValue.decimalValue : 0);
        float nullValueResult = _resultColumn.NullValue.floatValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = col1[i] - (long)col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] - (long)col2[i];
      }
        }
    
    /// <summary>
    /// The result type is decimal, and the long operand is widened to decimal before subtracting,
    /// so col2's fraction is kept. For example, 10 - 2.9m stores 7.1m.
    /// </summary>
    internal override void Op(long[] col1, decimal[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        long nullValue1 = (isNull1 ? _columns[0].NullValue.longValue : 0);
        decimal nullValue2 = (isNull2 ? _columns[1].NullValue.decimalValue : 0);
        decimal nullValueResult = _resultColumn.NullValue.decimalValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = col1[i] - col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] - col2[i];
      }
        }
    
    /// <summary>
    /// The int operand is widened before subtracting, so int.MinValue - 1L gives -2147483649 with
    /// no wrap.
    /// </summary>
    internal override void Op(int[] col1, long[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        int nullValue1 = (isNull1 ? _columns[0].NullValue.intValue : 0);
        long nullValue2 = (isNull2 ? _columns[1].NullValue.longValue : 0);
        long nullValueResult = _resultColumn.NullValue.longValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = col1[i] - col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = col1[i] - col2[i];
      }
        }
    
    /// <summary>
    /// The sum is exact in long, then the cast keeps the low 32 bits: 2147483647 - (-1L) =
    /// 2147483648 stores -2147483648.
    /// </summary>
    internal override void Op(int[] col1, long[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        int nullValue1 = (isNull1 ? _columns[0].NullValue.intValue : 0);
        long nullValue2 = (isNull2 ? _columns[1].NullValue.longValue : 0);
        int nullValueResult = _resultColumn.NullValue.intValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (int)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (int)(col1[i] - col2[i]);
      }
        }
    
    /// <summary>
    /// The short cast keeps the low 16 bits of the long difference: 40000 stores -25536.
    /// </summary>
    internal override void Op(int[] col1, long[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        int nullValue1 = (isNull1 ? _columns[0].NullValue.intValue : 0);
        long nullValue2 = (isNull2 ? _columns[1].NullValue.longValue : 0);
        short nullValueResult = _resultColumn.NullValue.shortValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (short)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (short)(col1[i] - col2[i]);
      }
        }
    
    /// <summary>
    /// The sbyte cast keeps the low 8 bits: a difference of 200 stores -56.
    /// </summary>
    internal override void Op(int[] col1, long[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        int nullValue1 = (isNull1 ? _columns[0].NullValue.intValue : 0);
        long nullValue2 = (isNull2 ? _columns[1].NullValue.longValue : 0);
        sbyte nullValueResult = _resultColumn.NullValue.sbyteValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (sbyte)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (sbyte)(col1[i] - col2[i]);
      }
        }
    
    /// <summary>
    /// The byte cast keeps the low 8 bits: a difference of -2 stores 254.
    /// </summary>
    internal override void Op(int[] col1, long[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        bool isNull1 = _columns[0].AllowNull;
        bool isNull2 = _columns[1].AllowNull;
        int nullValue1 = (isNull1 ? _columns[0].NullValue.intValue : 0);
        long nullValue2 = (isNull2 ? _columns[1].NullValue.longValue : 0);
        byte nullValueResult = _resultColumn.NullValue.byteValue;
    
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((isNull1 && (nullValue1 == col1[i])) || (isNull2 && (nullValue2 == col2[i])))
            res[i] = nullValueResult;
          else
            res[i] = (byte)(col1[i] - col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (byte)(col1[i] - col2[i]);
      }
        }
    
    #endregion
  }
}
