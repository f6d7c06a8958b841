/*
 * Divides a double column element by element by a byte, char, double or float column, and writes
 * each quotient into a result array of sbyte, byte, char, double, float, decimal, long, int or
 * short, with one ApplyBlock overload for each combination. Every overload walks the first count
 * elements of col1 and col2, divides them in double arithmetic, and converts the quotient to the
 * result type with an explicit cast. When akj is true, the null markers of f[0] and f[1] and the
 * NullValue of g are read once before the loop, and any row where an operand equals its marker
 * gets g's value instead of a quotient. Both loops re-test akk before each element, so once akk
 * turns true the remaining slots of res keep their previous contents.
 */
namespace C1.DataEngine 
{
  /// <summary>
  /// Every overload below has the same shape and differs only in operand and result types; count
  /// must not exceed the length of col1, col2 or res, or indexing throws IndexOutOfRangeException
  /// when the loop reaches that slot.
  /// </summary>
  internal class DivBinary : BinaryArrayOperation
  {
/// <summary>
/// The byte divisor is widened to double before dividing, so 250.0 / 3 gives 83.33 and the cast
/// truncates toward zero to 83; quotients outside -128..127 are not clamped into the sbyte range.
/// </summary>
internal override void ApplyBlock(double[] col1, byte[] col2, sbyte[] res, int count)  
    {
      // When akj is false, no null test is made and no marker is read; the else branch runs the
      // plain loop.
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        // With AllowNull false the marker is never compared, because the flag short-circuits the
        // test, so the 0 placeholder cannot turn a real zero into a null.
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        byte v2 = flag2 ? f[1].NullValue.ByteValue : (byte)0;
        sbyte nvRes = g.NullValue.d;
        // akk is re-read on every pass, so a change made while the loop runs stops it at the next
        // element.
        for (int i = 0; i < count && !akk; i++)     
        {
          // A row is null if either operand exactly matches its marker; with a byte marker of 0,
          // for example, a zero divisor is written as nvRes rather than divided.
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            // Outside the null path a zero divisor yields an infinite or NaN double, and the sbyte
            // cast is applied to it as is.
            res[i] = (sbyte)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (sbyte)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// Negative dividends truncate toward zero before the byte cast: -2.5 / 2 = -1.25 becomes -1, which
/// lies outside 0..255 and is not clamped.
/// </summary>
internal override void ApplyBlock(double[] col1, byte[] col2, byte[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        byte v2 = flag2 ? f[1].NullValue.ByteValue : (byte)0;
        byte nvRes = g.NullValue.ByteValue;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (byte)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (byte)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// The quotient passes through ushort first, so it becomes a UTF-16 code unit: 130.0 / 2 = 65 is
/// stored as 'A'.
/// </summary>
internal override void ApplyBlock(double[] col1, byte[] col2, char[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        byte v2 = flag2 ? f[1].NullValue.ByteValue : (byte)0;
        char nvRes = g.NullValue.CharValue;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (char)(ushort)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (char)(ushort)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// The cast to double changes nothing here, so quotients keep their fraction: 1.0 / 4 stores 0.25,
/// a zero divisor stores positive or negative infinity, and 0.0 / 0 stores NaN.
/// </summary>
internal override void ApplyBlock(double[] col1, byte[] col2, double[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        byte v2 = flag2 ? f[1].NullValue.ByteValue : (byte)0;
        double nvRes = g.NullValue.DoubleValue;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (double)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (double)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// The division is done in double and only then rounded to float, so 1.0 / 3 stores the float
/// nearest 0.3333333333; quotients beyond the float range become infinity.
/// </summary>
internal override void ApplyBlock(double[] col1, byte[] col2, float[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        byte v2 = flag2 ? f[1].NullValue.ByteValue : (byte)0;
        float nvRes = g.NullValue.SingleValue;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (float)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (float)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// The explicit double-to-decimal conversion throws OverflowException for NaN, infinity or
/// magnitudes beyond decimal. A zero divisor in a row not marked null therefore ends the block with
/// an exception and leaves later slots unwritten.
/// </summary>
internal override void ApplyBlock(double[] col1, byte[] col2, decimal[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        byte v2 = flag2 ? f[1].NullValue.ByteValue : (byte)0;
        decimal nvRes = g.NullValue.i;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (decimal)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (decimal)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// A char divisor takes part as its numeric code: 130.0 / 'A' is 130 / 65 = 2, stored as 2L. A '\0'
/// divisor gives infinity, whose conversion to long is unspecified in an unchecked context.
/// </summary>
internal override void ApplyBlock(double[] col1, char[] col2, long[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        // '\0' only fills the slot when f[1].AllowNull is false, and in that case it is never
        // compared.
        char v2 = flag2 ? f[1].NullValue.CharValue : '\0';
        long nvRes = g.NullValue.a;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (long)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (long)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// Truncation, not rounding, decides the stored value: 99.9 / 'd' (code 100) is 0.999 and stores 0.
/// </summary>
internal override void ApplyBlock(double[] col1, char[] col2, int[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        char v2 = flag2 ? f[1].NullValue.CharValue : '\0';
        int nvRes = g.NullValue.b;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (int)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (int)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// Quotients must fit -32768..32767: 1e6 / 'A' is about 15384.6 and stores 15384, while larger ones
/// are not clamped.
/// </summary>
internal override void ApplyBlock(double[] col1, char[] col2, short[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        char v2 = flag2 ? f[1].NullValue.CharValue : '\0';
        short nvRes = g.NullValue.c;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (short)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (short)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// Because a nonzero char divisor is at least 1, the quotient's magnitude never exceeds that of
/// col1[i]; 200.0 / 'A' leaves 3 after truncation.
/// </summary>
internal override void ApplyBlock(double[] col1, char[] col2, sbyte[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        char v2 = flag2 ? f[1].NullValue.CharValue : '\0';
        sbyte nvRes = g.NullValue.d;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (sbyte)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (sbyte)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// The null test for the char column compares whole code units, so a marker of 'x' matches only
/// that exact character.
/// </summary>
internal override void ApplyBlock(double[] col1, char[] col2, byte[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        char v2 = flag2 ? f[1].NullValue.CharValue : '\0';
        byte nvRes = g.NullValue.ByteValue;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (byte)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (byte)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// When both operands are character codes, 100.0 divided by a char of code 2 gives 50, which is
/// stored as the character '2' (code 50).
/// </summary>
internal override void ApplyBlock(double[] col1, char[] col2, char[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        char v2 = flag2 ? f[1].NullValue.CharValue : '\0';
        char nvRes = g.NullValue.CharValue;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (char)(ushort)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (char)(ushort)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// The result keeps full double precision: 1.0 / 'A' stores about 0.01538.
/// </summary>
internal override void ApplyBlock(double[] col1, char[] col2, double[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        char v2 = flag2 ? f[1].NullValue.CharValue : '\0';
        double nvRes = g.NullValue.DoubleValue;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (double)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (double)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// The double quotient is narrowed to float only at the store, so no intermediate float rounding
/// takes place.
/// </summary>
internal override void ApplyBlock(double[] col1, char[] col2, float[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        char v2 = flag2 ? f[1].NullValue.CharValue : '\0';
        float nvRes = g.NullValue.SingleValue;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (float)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (float)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// As with the byte divisor, a zero char divisor outside the null path makes the decimal conversion
/// throw OverflowException, and so does a NaN dividend.
/// </summary>
internal override void ApplyBlock(double[] col1, char[] col2, decimal[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        char v2 = flag2 ? f[1].NullValue.CharValue : '\0';
        decimal nvRes = g.NullValue.i;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (decimal)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (decimal)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// Both operands are double, so no widening occurs: -7.5 / 2.0 = -3.75 is truncated toward zero to
/// -3.
/// </summary>
internal override void ApplyBlock(double[] col1, double[] col2, long[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        // Each operand is tested against its own marker, and a match in col2 alone is enough to
        // null the row.
        double v2 = flag2 ? f[1].NullValue.DoubleValue : 0;
        long nvRes = g.NullValue.a;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (long)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (long)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// In-range quotients such as 9.0 / 4.0 = 2.25 store 2, while 1e10 / 1.0 exceeds the int range and
/// is not clamped.
/// </summary>
internal override void ApplyBlock(double[] col1, double[] col2, int[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        double v2 = flag2 ? f[1].NullValue.DoubleValue : 0;
        int nvRes = g.NullValue.b;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (int)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (int)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// The null test uses exact double equality, so a value that differs from the marker only in its
/// last bit is divided normally.
/// </summary>
internal override void ApplyBlock(double[] col1, double[] col2, short[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        double v2 = flag2 ? f[1].NullValue.DoubleValue : 0;
        short nvRes = g.NullValue.c;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (short)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (short)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// The cast drops the fraction, so -128 / 1.0 stores -128 and 127.9 / 1.0 stores 127.
/// </summary>
internal override void ApplyBlock(double[] col1, double[] col2, sbyte[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        double v2 = flag2 ? f[1].NullValue.DoubleValue : 0;
        sbyte nvRes = g.NullValue.d;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (sbyte)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (sbyte)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// 0.0 / 0.0 gives NaN when neither operand is a marker, and the language leaves the byte
/// conversion of NaN unspecified in unchecked code.
/// </summary>
internal override void ApplyBlock(double[] col1, double[] col2, byte[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        double v2 = flag2 ? f[1].NullValue.DoubleValue : 0;
        byte nvRes = g.NullValue.ByteValue;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (byte)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (byte)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// Negative quotients, such as -6.0 / 2.0 = -3, fall below the ushort range and are not clamped
/// before they become a char.
/// </summary>
internal override void ApplyBlock(double[] col1, double[] col2, char[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        double v2 = flag2 ? f[1].NullValue.DoubleValue : 0;
        char nvRes = g.NullValue.CharValue;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (char)(ushort)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (char)(ushort)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// The (double) cast is an identity here, so each slot holds the IEEE 754 quotient exactly,
/// including infinities, and NaN for 0.0 / 0.0.
/// </summary>
internal override void ApplyBlock(double[] col1, double[] col2, double[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        double v2 = flag2 ? f[1].NullValue.DoubleValue : 0;
        // nvRes is read once before the loop, so the marker lookup is not repeated for each
        // element.
        double nvRes = g.NullValue.DoubleValue;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (double)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (double)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// A quotient such as 1e300 / 1.0 overflows float and is stored as positive infinity rather than
/// throwing.
/// </summary>
internal override void ApplyBlock(double[] col1, double[] col2, float[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        double v2 = flag2 ? f[1].NullValue.DoubleValue : 0;
        float nvRes = g.NullValue.SingleValue;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (float)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (float)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// Large finite quotients such as 1e30 / 1.0 exceed the decimal range of about 7.9e28 and throw
/// OverflowException, just as NaN and infinity do.
/// </summary>
internal override void ApplyBlock(double[] col1, double[] col2, decimal[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        double v2 = flag2 ? f[1].NullValue.DoubleValue : 0;
        decimal nvRes = g.NullValue.i;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (decimal)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (decimal)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// The float divisor is widened to double before dividing, so 10.0 / 4f = 2.5 stores 2.
/// </summary>
internal override void ApplyBlock(double[] col1, float[] col2, long[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        // Both sides of the col2 test are float, so widening plays no part in deciding which
        // values count as the marker.
        float v2 = flag2 ? f[1].NullValue.SingleValue : 0;
        long nvRes = g.NullValue.a;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (long)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (long)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// A float divisor such as 0.1f is not exactly 0.1 after widening, so 1.0 / 0.1f is about
/// 9.99999985 and stores 9, not 10.
/// </summary>
internal override void ApplyBlock(double[] col1, float[] col2, int[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        float v2 = flag2 ? f[1].NullValue.SingleValue : 0;
        int nvRes = g.NullValue.b;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (int)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (int)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// -3.9 / 1f stores -3, while -40000 / 1f lies outside the short range and is not clamped.
/// </summary>
internal override void ApplyBlock(double[] col1, float[] col2, short[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        float v2 = flag2 ? f[1].NullValue.SingleValue : 0;
        short nvRes = g.NullValue.c;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (short)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (short)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// -0.5 / 1f truncates to 0, so small negative quotients store 0 rather than -1.
/// </summary>
internal override void ApplyBlock(double[] col1, float[] col2, sbyte[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        float v2 = flag2 ? f[1].NullValue.SingleValue : 0;
        sbyte nvRes = g.NullValue.d;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (sbyte)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (sbyte)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// A marker match on col1 alone nulls the row even when col2 holds a usable divisor, because the
/// two tests are joined by OR.
/// </summary>
internal override void ApplyBlock(double[] col1, float[] col2, byte[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        float v2 = flag2 ? f[1].NullValue.SingleValue : 0;
        byte nvRes = g.NullValue.ByteValue;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (byte)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (byte)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// The fraction is lost before the char code is formed: 131.0 / 2f = 65.5 stores 'A' (65).
/// </summary>
internal override void ApplyBlock(double[] col1, float[] col2, char[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        float v2 = flag2 ? f[1].NullValue.SingleValue : 0;
        char nvRes = g.NullValue.CharValue;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (char)(ushort)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (char)(ushort)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// The float divisor widens exactly, so the stored value is the double quotient of the widened
/// divisor: 1.0 / 0.1f stores about 9.99999985 rather than 10.
/// </summary>
internal override void ApplyBlock(double[] col1, float[] col2, double[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        float v2 = flag2 ? f[1].NullValue.SingleValue : 0;
        double nvRes = g.NullValue.DoubleValue;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (double)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (double)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// The quotient is rounded to float only once, after the double division, so 1.0 / 3f stores the
/// float nearest that double quotient.
/// </summary>
internal override void ApplyBlock(double[] col1, float[] col2, float[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        float v2 = flag2 ? f[1].NullValue.SingleValue : 0;
        float nvRes = g.NullValue.SingleValue;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (float)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (float)(col1[i] / col2[i]);
      }
    }
/// <summary>
/// Outside the null path, a zero float divisor or a NaN or infinite quotient throws
/// OverflowException at the decimal conversion. This stops the block midway, with earlier slots
/// already written.
/// </summary>
internal override void ApplyBlock(double[] col1, float[] col2, decimal[] res, int count)  
    {
      if(akj)
      {
        bool flag1 = f[0].AllowNull, 
                flag2 = f[1].AllowNull;
        double v1 = flag1 ? f[0].NullValue.DoubleValue : 0;
        float v2 = flag2 ? f[1].NullValue.SingleValue : 0;
        decimal nvRes = g.NullValue.i;
        for (int i = 0; i < count && !akk; i++)     
        {
          if ( (flag1 && v1 == col1[i]) || (flag2 && v2 == col2[i]))
            {
            res[i] = nvRes;
          } 
          else 
          {
            res[i] = (decimal)(col1[i] / col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !akk; i++ )
          res[i] = (decimal)(col1[i] / col2[i]);
      }
    }
  }
}
