/*
 * Element-wise addition kernels for the binary + operation. Each overload takes two typed input
 * columns, an output array and a row count. When _allowNull is set, each overload reads every
 * input column's AllowNull flag and null sentinel, plus the result column's sentinel. It then
 * writes the result sentinel for any row where an input equals its sentinel, and the sum for every
 * other row. Without _allowNull, every row is added directly. The float-first overloads add in
 * float arithmetic and the double/decimal overload adds in double; either way the sum is then cast
 * to the result type.
 */
#region Using directives

using C1.Util;
using System.Reflection;

#endregion

namespace C1.DataEngine
{
  /// <summary>
  /// Perform binary + operation.
  /// </summary>
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [SmartAssembly.Attributes.DoNotObfuscateType]
  internal class AdditionBinary : BinaryOperation
  {
    /// <summary>
    /// Adds a double column to a decimal column into a decimal result. The decimal operand is
    /// narrowed to double and the sum converted back, so the arithmetic runs at double precision,
    /// not decimal. For example, 0.1 + 0.2m is computed as the double 0.30000000000000004 before
    /// conversion. Converting a NaN, infinite or out-of-range sum to decimal throws
    /// OverflowException.
    /// </summary>
    internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count)
    {
      // When _allowNull is false, no value counts as missing: a value equal to a column's sentinel
      // is summed like any other number.
      if(_allowNull)
      {
        // Flags and sentinels are copied into locals before the loop, so changing a column's
        // settings while the loop runs has no effect on this call.
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        // For a column that does not allow nulls, the sentinel is a placeholder 0 that is never
        // compared, because the aA/bA guard short-circuits the test. A genuine 0 in the data is
        // therefore still added normally.
        double aV = aA?(double)_columns[0].NullValue.doubleValue: 0.0;
        decimal bV = bA?(decimal)_columns[1].NullValue.decimalValue: 0.0m;
        // The result sentinel is what a missing row becomes in res; it comes from the result
        // column, not from either input.
        decimal rN = (decimal)_resultColumn.NullValue.decimalValue;
        // Only rows 0..count-1 are touched, and col1, col2 and res must each hold at least count
        // elements. _cancelled is rechecked before every row, so a cancel stops mid-array and
        // leaves the remaining res entries as they were.
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          // A row is missing if either operand matches its column's sentinel (OR, not AND).
          // Matching is exact equality: a sentinel of -1.0 matches only -1.0, and NaN never equals
          // itself.
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (decimal)((double)col1[i] + (double)col2[i]);
        }
      }
      else
      {
        // Path without null checks: each row is the double sum converted to decimal, with the same
        // OverflowException on a NaN, infinite or out-of-range sum.
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (decimal)((double)col1[i] + (double)col2[i]);  
      }
      
    }  

  /// <summary>
  /// Adds a float column to a long column into a long result. C# promotes the long to float, so the
  /// addition is single precision. For example, 16,777,217 becomes 16,777,216f, and 0.5f +
  /// 16,777,217 gives 16,777,216 after the cast to long truncates toward zero.
  /// </summary>
  internal override void Op(float[] col1, long[] col2, long[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        // bV is compared as a long against col2, so the long sentinel is matched exactly even
        // though the same value is rounded when it enters the float sum.
        long bV = bA?(long)_columns[1].NullValue.longValue: 0;
        long rN = (long)_resultColumn.NullValue.longValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (long)((float)col1[i] + (long)col2[i]);
        }
      }
      else
      {
        // The cast truncates rather than rounds: 2.9f + 3L gives 5.9f, stored as 5, not 6.
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (long)((float)col1[i] + (long)col2[i]);  
      }
      
    }  

  /// <summary>
  /// The same float addition narrowed to int; the cast truncates toward zero, so -1.5f + 0L gives
  /// -1. A sum outside int's range yields an unspecified value in an unchecked context.
  /// </summary>
  internal override void Op(float[] col1, long[] col2, int[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        long bV = bA?(long)_columns[1].NullValue.longValue: 0;
        // Each overload reads the NullValue field that matches its result element type; here that
        // is intValue, because res holds int.
        int rN = (int)_resultColumn.NullValue.intValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (int)((float)col1[i] + (long)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (int)((float)col1[i] + (long)col2[i]);  
      }
      
    }  

  /// <summary>
  /// The float sum is cast straight to short, dropping the fraction: 100.75f + 200L is 300.75f,
  /// stored as 300.
  /// </summary>
  internal override void Op(float[] col1, long[] col2, short[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        long bV = bA?(long)_columns[1].NullValue.longValue: 0;
        short rN = (short)_resultColumn.NullValue.shortValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (short)((float)col1[i] + (long)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (short)((float)col1[i] + (long)col2[i]);  
      }
      
    }  

  /// <summary>
  /// sbyte holds -128..127, so only sums in that range convert meaningfully; 120.5f + 5L gives
  /// 125.5f, stored as 125.
  /// </summary>
  internal override void Op(float[] col1, long[] col2, sbyte[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        long bV = bA?(long)_columns[1].NullValue.longValue: 0;
        sbyte rN = (sbyte)_resultColumn.NullValue.sbyteValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (sbyte)((float)col1[i] + (long)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (sbyte)((float)col1[i] + (long)col2[i]);  
      }
      
    }  

  /// <summary>
  /// Truncation toward zero means -0.5f + 0L becomes 0 in the byte result, because -0.5 truncates
  /// to 0, which is inside byte's range.
  /// </summary>
  internal override void Op(float[] col1, long[] col2, byte[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        long bV = bA?(long)_columns[1].NullValue.longValue: 0;
        byte rN = (byte)_resultColumn.NullValue.byteValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (byte)((float)col1[i] + (long)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (byte)((float)col1[i] + (long)col2[i]);  
      }
      
    }  

  /// <summary>
  /// The float sum is truncated to a UTF-16 code unit: 64.9f + 1L gives 65.9f, stored as char 65
  /// ('A').
  /// </summary>
  internal override void Op(float[] col1, long[] col2, char[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        long bV = bA?(long)_columns[1].NullValue.longValue: 0;
        char rN = (char)_resultColumn.NullValue.charValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (char)((float)col1[i] + (long)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (char)((float)col1[i] + (long)col2[i]);  
      }
      
    }  

  /// <summary>
  /// The addition still happens in float and is only then widened, so the result has float
  /// precision: 0.1f + 1L gives 1.1f, which widens to about 1.1000000238 rather than 1.1.
  /// </summary>
  internal override void Op(float[] col1, long[] col2, double[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        long bV = bA?(long)_columns[1].NullValue.longValue: 0;
        double rN = (double)_resultColumn.NullValue.doubleValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (double)((float)col1[i] + (long)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (double)((float)col1[i] + (long)col2[i]);  
      }
      
    }  

  /// <summary>
  /// The result type equals the arithmetic type, so rounding comes only from promoting the long and
  /// from the addition. For example, 9,007,199,254,740,993 is rounded to 2^53 as a float before it
  /// is added.
  /// </summary>
  internal override void Op(float[] col1, long[] col2, float[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        long bV = bA?(long)_columns[1].NullValue.longValue: 0;
        float rN = (float)_resultColumn.NullValue.floatValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (float)((float)col1[i] + (long)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (float)((float)col1[i] + (long)col2[i]);  
      }
      
    }  

  /// <summary>
  /// The float sum is converted to decimal. A NaN, infinite or out-of-range sum throws
  /// OverflowException, and the decimal can hold no more precision than the float sum already had.
  /// </summary>
  internal override void Op(float[] col1, long[] col2, decimal[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        long bV = bA?(long)_columns[1].NullValue.longValue: 0;
        decimal rN = (decimal)_resultColumn.NullValue.decimalValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (decimal)((float)col1[i] + (long)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (decimal)((float)col1[i] + (long)col2[i]);  
      }
      
    }  

  /// <summary>
  /// Adds a float column to an int column into a long result. The int operand is promoted to float,
  /// so ints above 2^24 can lose low digits: 16,777,219 becomes 16,777,220f before the addition.
  /// </summary>
  internal override void Op(float[] col1, int[] col2, long[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        // The int sentinel is compared as an int, so the null test is exact even where the sum
        // itself is rounded.
        int bV = bA?(int)_columns[1].NullValue.intValue: 0;
        long rN = (long)_resultColumn.NullValue.longValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (long)((float)col1[i] + (int)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (long)((float)col1[i] + (int)col2[i]);  
      }
      
    }  

  /// <summary>
  /// Truncating cast to int: 7.99f + 2 is 9.99f, stored as 9.
  /// </summary>
  internal override void Op(float[] col1, int[] col2, int[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        int bV = bA?(int)_columns[1].NullValue.intValue: 0;
        int rN = (int)_resultColumn.NullValue.intValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (int)((float)col1[i] + (int)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (int)((float)col1[i] + (int)col2[i]);  
      }
      
    }  

  /// <summary>
  /// short covers -32,768..32,767: 32,000.5f + 700 is 32,700.5f, stored as 32,700.
  /// </summary>
  internal override void Op(float[] col1, int[] col2, short[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        int bV = bA?(int)_columns[1].NullValue.intValue: 0;
        short rN = (short)_resultColumn.NullValue.shortValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (short)((float)col1[i] + (int)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (short)((float)col1[i] + (int)col2[i]);  
      }
      
    }  

  /// <summary>
  /// Negative sums truncate toward zero as well: -3.7f + -1 is -4.7f, stored as -4.
  /// </summary>
  internal override void Op(float[] col1, int[] col2, sbyte[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        int bV = bA?(int)_columns[1].NullValue.intValue: 0;
        sbyte rN = (sbyte)_resultColumn.NullValue.sbyteValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (sbyte)((float)col1[i] + (int)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (sbyte)((float)col1[i] + (int)col2[i]);  
      }
      
    }  

  /// <summary>
  /// 255.5f + 0 is stored as 255, the top of byte's range; a larger sum leaves the range.
  /// </summary>
  internal override void Op(float[] col1, int[] col2, byte[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        int bV = bA?(int)_columns[1].NullValue.intValue: 0;
        byte rN = (byte)_resultColumn.NullValue.byteValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (byte)((float)col1[i] + (int)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (byte)((float)col1[i] + (int)col2[i]);  
      }
      
    }  

  /// <summary>
  /// The int is added in float, then the sum is truncated to a char code: 96.2f + 1 is about 97.2f,
  /// stored as char 97 ('a').
  /// </summary>
  internal override void Op(float[] col1, int[] col2, char[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        int bV = bA?(int)_columns[1].NullValue.intValue: 0;
        char rN = (char)_resultColumn.NullValue.charValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (char)((float)col1[i] + (int)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (char)((float)col1[i] + (int)col2[i]);  
      }
      
    }  

  /// <summary>
  /// The double result still reflects the rounded float sum: 0f + 16,777,217 gives 16,777,216.0,
  /// because the int is rounded on promotion.
  /// </summary>
  internal override void Op(float[] col1, int[] col2, double[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        int bV = bA?(int)_columns[1].NullValue.intValue: 0;
        double rN = (double)_resultColumn.NullValue.doubleValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (double)((float)col1[i] + (int)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (double)((float)col1[i] + (int)col2[i]);  
      }
      
    }  

  /// <summary>
  /// res matches the arithmetic type, so each row receives the float sum without a further cast:
  /// 0.5f + 3 is stored as 3.5f.
  /// </summary>
  internal override void Op(float[] col1, int[] col2, float[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        int bV = bA?(int)_columns[1].NullValue.intValue: 0;
        float rN = (float)_resultColumn.NullValue.floatValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (float)((float)col1[i] + (int)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (float)((float)col1[i] + (int)col2[i]);  
      }
      
    }  

  /// <summary>
  /// The float sum is converted to decimal: 1.25f + 3 is 4.25f, which converts to 4.25m because
  /// 4.25 is exact in float.
  /// </summary>
  internal override void Op(float[] col1, int[] col2, decimal[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        int bV = bA?(int)_columns[1].NullValue.intValue: 0;
        decimal rN = (decimal)_resultColumn.NullValue.decimalValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (decimal)((float)col1[i] + (int)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (decimal)((float)col1[i] + (int)col2[i]);  
      }
      
    }  

  /// <summary>
  /// Adds a float column to a short column into a long result. Every short is exact in float, so
  /// rounding comes from the float addition alone. For example, 1e10f + 5 gives exactly
  /// 10,000,000,000, because floats near 1e10 are spaced 1024 apart.
  /// </summary>
  internal override void Op(float[] col1, short[] col2, long[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        // The short sentinel and col2[i] are both promoted to int for the comparison, so the match
        // is exact.
        short bV = bA?(short)_columns[1].NullValue.shortValue: 0;
        long rN = (long)_resultColumn.NullValue.longValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (long)((float)col1[i] + (short)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (long)((float)col1[i] + (short)col2[i]);  
      }
      
    }  

  /// <summary>
  /// A fractional sum between -1 and 1 truncates to zero: -0.9f + 1 is about 0.1f, stored as 0.
  /// </summary>
  internal override void Op(float[] col1, short[] col2, int[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        short bV = bA?(short)_columns[1].NullValue.shortValue: 0;
        int rN = (int)_resultColumn.NullValue.intValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (int)((float)col1[i] + (short)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (int)((float)col1[i] + (short)col2[i]);  
      }
      
    }  

  /// <summary>
  /// Input and result are both short, but the sum can still leave the range. 32,767 + 1.0f is
  /// 32,768f, which has no defined short value in an unchecked context.
  /// </summary>
  internal override void Op(float[] col1, short[] col2, short[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        short bV = bA?(short)_columns[1].NullValue.shortValue: 0;
        short rN = (short)_resultColumn.NullValue.shortValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (short)((float)col1[i] + (short)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (short)((float)col1[i] + (short)col2[i]);  
      }
      
    }  

  /// <summary>
  /// Truncation toward zero keeps -128.5f + 0 inside sbyte's range, stored as -128.
  /// </summary>
  internal override void Op(float[] col1, short[] col2, sbyte[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        short bV = bA?(short)_columns[1].NullValue.shortValue: 0;
        sbyte rN = (sbyte)_resultColumn.NullValue.sbyteValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (sbyte)((float)col1[i] + (short)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (sbyte)((float)col1[i] + (short)col2[i]);  
      }
      
    }  

  /// <summary>
  /// 10.5f + 245 is 255.5f, stored as 255 in the byte result.
  /// </summary>
  internal override void Op(float[] col1, short[] col2, byte[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        short bV = bA?(short)_columns[1].NullValue.shortValue: 0;
        byte rN = (byte)_resultColumn.NullValue.byteValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (byte)((float)col1[i] + (short)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (byte)((float)col1[i] + (short)col2[i]);  
      }
      
    }  

  /// <summary>
  /// 0.5f + 65 is 65.5f, truncated to char 65 ('A').
  /// </summary>
  internal override void Op(float[] col1, short[] col2, char[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        short bV = bA?(short)_columns[1].NullValue.shortValue: 0;
        char rN = (char)_resultColumn.NullValue.charValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (char)((float)col1[i] + (short)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (char)((float)col1[i] + (short)col2[i]);  
      }
      
    }  

  /// <summary>
  /// 2.5f + (-3) is -0.5f, which widens exactly to -0.5 in the double result.
  /// </summary>
  internal override void Op(float[] col1, short[] col2, double[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        short bV = bA?(short)_columns[1].NullValue.shortValue: 0;
        double rN = (double)_resultColumn.NullValue.doubleValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (double)((float)col1[i] + (short)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (double)((float)col1[i] + (short)col2[i]);  
      }
      
    }  

  /// <summary>
  /// The float sum is stored unchanged: 0.25f + 4 gives 4.25f.
  /// </summary>
  internal override void Op(float[] col1, short[] col2, float[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        short bV = bA?(short)_columns[1].NullValue.shortValue: 0;
        float rN = (float)_resultColumn.NullValue.floatValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (float)((float)col1[i] + (short)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (float)((float)col1[i] + (short)col2[i]);  
      }
      
    }  

  /// <summary>
  /// Rows that are not missing convert the float sum to decimal: 1.5f + 2 gives 3.5m. A NaN or
  /// infinite float operand makes the conversion throw OverflowException.
  /// </summary>
  internal override void Op(float[] col1, short[] col2, decimal[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        short bV = bA?(short)_columns[1].NullValue.shortValue: 0;
        decimal rN = (decimal)_resultColumn.NullValue.decimalValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (decimal)((float)col1[i] + (short)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (decimal)((float)col1[i] + (short)col2[i]);  
      }
      
    }  

  /// <summary>
  /// Adds a float column to an sbyte column into a long result. The sbyte value (-128..127) is
  /// exact in float, so 3.99f + 127 is about 130.99f, stored as 130.
  /// </summary>
  internal override void Op(float[] col1, sbyte[] col2, long[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        // The sbyte sentinel is matched exactly against col2; the float sentinel aV follows the
        // same exact-equality rule against col1.
        sbyte bV = bA?(sbyte)_columns[1].NullValue.sbyteValue: 0;
        long rN = (long)_resultColumn.NullValue.longValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (long)((float)col1[i] + (sbyte)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (long)((float)col1[i] + (sbyte)col2[i]);  
      }
      
    }  

  /// <summary>
  /// -0.5f + -1 is -1.5f, which truncates toward zero to -1.
  /// </summary>
  internal override void Op(float[] col1, sbyte[] col2, int[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        sbyte bV = bA?(sbyte)_columns[1].NullValue.sbyteValue: 0;
        int rN = (int)_resultColumn.NullValue.intValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (int)((float)col1[i] + (sbyte)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (int)((float)col1[i] + (sbyte)col2[i]);  
      }
      
    }  

  /// <summary>
  /// 100.9f + 100 is about 200.9f, stored as 200 in the short result.
  /// </summary>
  internal override void Op(float[] col1, sbyte[] col2, short[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        sbyte bV = bA?(sbyte)_columns[1].NullValue.sbyteValue: 0;
        short rN = (short)_resultColumn.NullValue.shortValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (short)((float)col1[i] + (sbyte)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (short)((float)col1[i] + (sbyte)col2[i]);  
      }
      
    }  

  /// <summary>
  /// Input and result share sbyte, yet 127 + 1.0f is 128f, outside -128..127; its converted value
  /// is unspecified in an unchecked context.
  /// </summary>
  internal override void Op(float[] col1, sbyte[] col2, sbyte[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        sbyte bV = bA?(sbyte)_columns[1].NullValue.sbyteValue: 0;
        sbyte rN = (sbyte)_resultColumn.NullValue.sbyteValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (sbyte)((float)col1[i] + (sbyte)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (sbyte)((float)col1[i] + (sbyte)col2[i]);  
      }
      
    }  

  /// <summary>
  /// A negative sbyte can bring the sum into byte range: 200.6f + (-100) is about 100.6f, stored as
  /// 100.
  /// </summary>
  internal override void Op(float[] col1, sbyte[] col2, byte[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        sbyte bV = bA?(sbyte)_columns[1].NullValue.sbyteValue: 0;
        byte rN = (byte)_resultColumn.NullValue.byteValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (byte)((float)col1[i] + (sbyte)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (byte)((float)col1[i] + (sbyte)col2[i]);  
      }
      
    }  

  /// <summary>
  /// 65.0f + 32 is 97f, stored as char 97 ('a').
  /// </summary>
  internal override void Op(float[] col1, sbyte[] col2, char[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        sbyte bV = bA?(sbyte)_columns[1].NullValue.sbyteValue: 0;
        char rN = (char)_resultColumn.NullValue.charValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (char)((float)col1[i] + (sbyte)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (char)((float)col1[i] + (sbyte)col2[i]);  
      }
      
    }  

  /// <summary>
  /// 1.5f + (-1) is 0.5f, which widens exactly to 0.5 in the double result.
  /// </summary>
  internal override void Op(float[] col1, sbyte[] col2, double[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        sbyte bV = bA?(sbyte)_columns[1].NullValue.sbyteValue: 0;
        double rN = (double)_resultColumn.NullValue.doubleValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (double)((float)col1[i] + (sbyte)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (double)((float)col1[i] + (sbyte)col2[i]);  
      }
      
    }  

  /// <summary>
  /// The sbyte operand is promoted exactly to float and the float sum is stored as-is: 0.75f + (-1)
  /// gives -0.25f.
  /// </summary>
  internal override void Op(float[] col1, sbyte[] col2, float[] res, int count)
    {
      if(_allowNull)
      {
        bool aA = _columns[0].AllowNull;
        bool bA = _columns[1].AllowNull;
        float aV = aA?(float)_columns[0].NullValue.floatValue: (float)0;
        sbyte bV = bA?(sbyte)_columns[1].NullValue.sbyteValue: 0;
        float rN = (float)_resultColumn.NullValue.floatValue;
        for(int i=0;i<count&&!_cancelled;i++) 
        {
          if((aA && aV == col1[i])||
            (bA && bV == col2[i]))
            res[i] = rN;
          else
            res[i] = (float)((float)col1[i] + (sbyte)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count&&!_cancelled;i++)
          res[i] = (float)((float)col1[i] + (sbyte)col2[i]);  
      }
      
    }
  }
}
