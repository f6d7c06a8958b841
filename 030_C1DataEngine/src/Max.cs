/*
 * Computes a running maximum as a group operation, for each of eight accumulator types: long, int,
 * short, byte, char, double, float and decimal. For each accumulator type, an InitAccumulator
 * override seeds the running value with that type's MinValue. Accumulate overrides then fold a
 * block of source values into it. Every source type has two Accumulate forms: one reads an array
 * slice starting at offset, and one walks a raw pointer, each for count elements. A candidate
 * replaces the accumulator only when the accumulator is strictly less than it, and the updated
 * accumulator is returned so it can seed the next block.
 */
namespace C1.DataEngine {
    using System;


    /// <summary>
    /// Overrides the typed hooks of GroupOperation with a max-seeking fold; apart from the _name
    /// field set in each constructor, it keeps no state between calls other than the accumulator
    /// passed in and returned.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    internal class Max : GroupOperation {
      /// <summary>
      /// Single grouping column: forwards all three columns to the base constructor unchanged, then
      /// labels the operation, so _name is assigned only after the base constructor has run.
      /// </summary>
      public Max(Column column, Column groupBy, Column resultColumn) :
        base(column, groupBy, resultColumn) {

        _name = "Max";
      }
    
      /// <summary>
      /// Same as the single-column form except the grouping key is a MultiColumn; the labelling
      /// step is identical.
      /// </summary>
      public Max(Column column, MultiColumn groupBy, Column resultColumn) :
        base(column, groupBy, resultColumn) {

        _name = "Max";
      }
      
      /// <summary>
      /// Name-based form with no grouping argument; column and result are passed as strings to the
      /// base, then _name is set like the other constructors.
      /// </summary>
      public Max(string column, string resultColumn) :
        base(column, resultColumn) {

        _name = "Max";
      }

      #region Implementation for specific types

      // long
      internal override void InitAccumulator(out long acc) {
        // Int64.MinValue is the identity for max over long, because every long is greater than or
        // equal to it. With count zero the result stays Int64.MinValue.
        acc = Int64.MinValue;
      }

      /// <summary>
      /// Reads values[offset] through values[offset + count - 1]; for offset 2 and count 3 that is
      /// indices 2, 3 and 4. A count of zero or less returns acc unchanged, and an index past the
      /// array end throws IndexOutOfRangeException.
      /// </summary>
      internal override long Accumulate(long acc, long[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          // Strict less-than means equal values never overwrite acc: acc 5 with {3, 9, 9, 7}
          // becomes 9 at the first 9 and then stays 9.
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      } 

      /// <summary>
      /// pv points one element past the last one, and pointer arithmetic scales by sizeof(long), so
      /// count is in elements, not bytes. The caller must provide count readable elements at
      /// values, because no bounds are checked here.
      /// </summary>
      internal override unsafe long Accumulate(long acc, long* values, long count) {
        long* pv = values + count;
        // Advancing the local copy of values leaves the caller's pointer untouched; the loop stops
        // when it reaches pv, and never starts if count is zero or negative.
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      /// <summary>
      /// Each int is widened to long for both the test and the store, and every int value fits
      /// exactly in a long.
      /// </summary>
      internal override long Accumulate(long acc, int[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (long)values[offset + i];
        }
        return acc;
      }  

      internal override unsafe long Accumulate(long acc, int* values, long count) {
        int* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (long)(*values);
          values++;
        }
        return acc;
      }

      internal override long Accumulate(long acc, short[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (long)values[offset + i];
        }
        return acc;
      } 

      internal override unsafe long Accumulate(long acc, short* values, long count) {
        short* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (long)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// Bytes are never negative, so after the Int64.MinValue seed the first byte always replaces
      /// acc.
      /// </summary>
      internal override long Accumulate(long acc, byte[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (long)values[offset + i];
        }
        return acc;
      } 

      internal override unsafe long Accumulate(long acc, byte* values, long count) {
        byte* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (long)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// char converts implicitly to long by its code unit, so the comparison is numeric, for
      /// example 'A' is 65.
      /// </summary>
      internal override long Accumulate(long acc, char[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (long)values[offset + i];
        }
        return acc;
      } 

      internal override unsafe long Accumulate(long acc, char* values, long count) {
        char* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (long)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// acc is promoted to double for the test, while the store truncates toward zero. For acc 2
      /// and value 2.9, 2.0 &lt; 2.9 holds and acc becomes 2. A NaN value fails the comparison and
      /// is skipped.
      /// </summary>
      internal override long Accumulate(long acc, double[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (long)values[offset + i];
        }
        return acc;
      }      

      /// <summary>
      /// Pointer form of the double fold; the test and the truncating store follow the same rules
      /// as the array form.
      /// </summary>
      internal override unsafe long Accumulate(long acc, double* values, long count) {
        double* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (long)(*values);
          values++;
        }
        return acc;
      }

      internal override long Accumulate(long acc, float[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (long)values[offset + i];
        }
        return acc;
      }
      internal override unsafe long Accumulate(long acc, float* values, long count) {
        float* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (long)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// Unlike the floating-point forms, the decimal is converted to long before comparing, so the
      /// test and the stored value agree: 7.8m is both compared and stored as 7.
      /// </summary>
      internal override long Accumulate(long acc, decimal[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < (long)values[offset + i]) acc = (long)values[offset + i];
        }
        return acc;
      }

      /// <summary>
      /// The decimal-to-long conversion is done twice per element, once for the test and once for
      /// the store; both calls yield the same number.
      /// </summary>
      internal override unsafe long Accumulate(long acc, decimal* values, long count) {
        decimal* pv = values + count;
        while (values < pv) {
          if (acc < (long)(*values)) acc = (long)(*values);
          values++;
        }
        return acc;
      }
      #endregion

      #region Implementation for specific types

      // int
      internal override void InitAccumulator(out int acc) {
        // Int32.MinValue, -2147483648, seeds the int fold so that any int value can replace it.
        acc = Int32.MinValue;
      }

      /// <summary>
      /// acc is widened to long for the test, and the winning value is then narrowed to int for
      /// storage.
      /// </summary>
      internal override int Accumulate(int acc, long[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (int)values[offset + i];
        }
        return acc;
      } 

      internal override unsafe int Accumulate(int acc, long* values, long count) {
        long* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (int)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// Same-type fold with no conversion; the result is the plain int maximum of acc and the
      /// slice.
      /// </summary>
      internal override int Accumulate(int acc, int[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      }  

      internal override unsafe int Accumulate(int acc, int* values, long count) {
        int* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      /// <summary>
      /// short values widen to int exactly, so no cast is needed in either the test or the store.
      /// </summary>
      internal override int Accumulate(int acc, short[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      } 

      internal override unsafe int Accumulate(int acc, short* values, long count) {
        short* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      /// <summary>
      /// byte values in 0..255 widen to int exactly.
      /// </summary>
      internal override int Accumulate(int acc, byte[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      } 

      internal override unsafe int Accumulate(int acc, byte* values, long count) {
        byte* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      internal override int Accumulate(int acc, char[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      } 

      internal override unsafe int Accumulate(int acc, char* values, long count) {
        char* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      /// <summary>
      /// The test runs in double, and the cast to int truncates toward zero, so -3.7 is stored as
      /// -3.
      /// </summary>
      internal override int Accumulate(int acc, double[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (int)values[offset + i];
        }
        return acc;
      }      

      internal override unsafe int Accumulate(int acc, double* values, long count) {
        double* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (int)(*values);
          values++;
        }
        return acc;
      }

      internal override int Accumulate(int acc, float[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (int)values[offset + i];
        }
        return acc;
      }
      internal override unsafe int Accumulate(int acc, float* values, long count) {
        float* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (int)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// The decimal is converted to int before the test, so the compared and stored values are the
      /// same integer.
      /// </summary>
      internal override int Accumulate(int acc, decimal[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < (int)values[offset + i]) acc = (int)values[offset + i];
        }
        return acc;
      }

      internal override unsafe int Accumulate(int acc, decimal* values, long count) {
        decimal* pv = values + count;
        while (values < pv) {
          if (acc < (int)(*values)) acc = (int)(*values);
          values++;
        }
        return acc;
      }
      #endregion

      #region Implementation for specific types

      // short
      internal override void InitAccumulator(out short acc) {
        // Int16.MinValue, -32768, is the starting point for the short fold.
        acc = Int16.MinValue;
      }

      /// <summary>
      /// The short acc is promoted to long for the test, and the winner is narrowed back to short
      /// for storage.
      /// </summary>
      internal override short Accumulate(short acc, long[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (short)values[offset + i];
        }
        return acc;
      } 

      internal override unsafe short Accumulate(short acc, long* values, long count) {
        long* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (short)(*values);
          values++;
        }
        return acc;
      }

      internal override short Accumulate(short acc, int[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (short)values[offset + i];
        }
        return acc;
      }  

      internal override unsafe short Accumulate(short acc, int* values, long count) {
        int* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (short)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// Same-type fold; short against short needs no cast because the store does not widen.
      /// </summary>
      internal override short Accumulate(short acc, short[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      } 

      internal override unsafe short Accumulate(short acc, short* values, long count) {
        short* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      /// <summary>
      /// byte values 0..255 fit in short, so they are stored without a cast.
      /// </summary>
      internal override short Accumulate(short acc, byte[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      } 

      internal override unsafe short Accumulate(short acc, byte* values, long count) {
        byte* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      /// <summary>
      /// char and short both promote to int for the test; the store needs an explicit cast because
      /// C# has no implicit char-to-short conversion.
      /// </summary>
      internal override short Accumulate(short acc, char[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (short)values[offset + i];
        }
        return acc;
      } 

      internal override unsafe short Accumulate(short acc, char* values, long count) {
        char* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (short)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// Compared in double and stored as a truncated short.
      /// </summary>
      internal override short Accumulate(short acc, double[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (short)values[offset + i];
        }
        return acc;
      }      

      internal override unsafe short Accumulate(short acc, double* values, long count) {
        double* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (short)(*values);
          values++;
        }
        return acc;
      }

      internal override short Accumulate(short acc, float[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (short)values[offset + i];
        }
        return acc;
      }
      internal override unsafe short Accumulate(short acc, float* values, long count) {
        float* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (short)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// The decimal is converted to short before the test, so the test and the store agree.
      /// </summary>
      internal override short Accumulate(short acc, decimal[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < (short)values[offset + i]) acc = (short)values[offset + i];
        }
        return acc;
      }

      internal override unsafe short Accumulate(short acc, decimal* values, long count) {
        decimal* pv = values + count;
        while (values < pv) {
          if (acc < (short)(*values)) acc = (short)(*values);
          values++;
        }
        return acc;
      }
      #endregion

      #region Implementation for specific types

      // byte
      internal override void InitAccumulator(out byte acc) {
        // Byte.MinValue is 0, so this seed is the smallest value a byte can hold.
        acc = Byte.MinValue;
      }

      /// <summary>
      /// acc is promoted to long for the test. Negative longs are never greater than a byte, so a
      /// block of only negative values returns the incoming acc, 0 after a fresh seed.
      /// </summary>
      internal override byte Accumulate(byte acc, long[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (byte)values[offset + i];
        }
        return acc;
      } 

      internal override unsafe byte Accumulate(byte acc, long* values, long count) {
        long* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (byte)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// Same promotion pattern with int: the test runs in int, and the winner is cast to byte.
      /// </summary>
      internal override byte Accumulate(byte acc, int[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (byte)values[offset + i];
        }
        return acc;
      }  

      internal override unsafe byte Accumulate(byte acc, int* values, long count) {
        int* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (byte)(*values);
          values++;
        }
        return acc;
      }

      internal override byte Accumulate(byte acc, short[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (byte)values[offset + i];
        }
        return acc;
      } 

      internal override unsafe byte Accumulate(byte acc, short* values, long count) {
        short* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (byte)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// Same-type byte fold; the result is the largest byte seen, or acc if it is larger.
      /// </summary>
      internal override byte Accumulate(byte acc, byte[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      } 

      internal override unsafe byte Accumulate(byte acc, byte* values, long count) {
        byte* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      /// <summary>
      /// char and byte promote to int for the test; char codes above 255 win the test and are then
      /// cast to byte.
      /// </summary>
      internal override byte Accumulate(byte acc, char[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (byte)values[offset + i];
        }
        return acc;
      } 

      internal override unsafe byte Accumulate(byte acc, char* values, long count) {
        char* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (byte)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// Compared in double; the store converts the winner to byte.
      /// </summary>
      internal override byte Accumulate(byte acc, double[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (byte)values[offset + i];
        }
        return acc;
      }      

      internal override unsafe byte Accumulate(byte acc, double* values, long count) {
        double* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (byte)(*values);
          values++;
        }
        return acc;
      }

      internal override byte Accumulate(byte acc, float[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (byte)values[offset + i];
        }
        return acc;
      }
      internal override unsafe byte Accumulate(byte acc, float* values, long count) {
        float* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (byte)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// The decimal is converted to byte before the test, so the comparison and the store see the
      /// same value.
      /// </summary>
      internal override byte Accumulate(byte acc, decimal[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < (byte)values[offset + i]) acc = (byte)values[offset + i];
        }
        return acc;
      }

      internal override unsafe byte Accumulate(byte acc, decimal* values, long count) {
        decimal* pv = values + count;
        while (values < pv) {
          if (acc < (byte)(*values)) acc = (byte)(*values);
          values++;
        }
        return acc;
      }
      #endregion

      #region Implementation for specific types

      // char
      internal override void InitAccumulator(out char acc) {
        // Char.MinValue is code unit 0, the smallest char.
        acc = Char.MinValue;
      }

      /// <summary>
      /// The char acc promotes to long for the test; negative values never exceed it.
      /// </summary>
      internal override char Accumulate(char acc, long[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (char)values[offset + i];
        }
        return acc;
      } 

      internal override unsafe char Accumulate(char acc, long* values, long count) {
        long* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (char)(*values);
          values++;
        }
        return acc;
      }

      internal override char Accumulate(char acc, int[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (char)values[offset + i];
        }
        return acc;
      }  

      internal override unsafe char Accumulate(char acc, int* values, long count) {
        int* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (char)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// short and char both promote to int, so negative shorts never beat a char acc of 0 or more.
      /// </summary>
      internal override char Accumulate(char acc, short[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (char)values[offset + i];
        }
        return acc;
      } 

      internal override unsafe char Accumulate(char acc, short* values, long count) {
        short* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (char)(*values);
          values++;
        }
        return acc;
      }

      internal override char Accumulate(char acc, byte[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (char)values[offset + i];
        }
        return acc;
      } 

      internal override unsafe char Accumulate(char acc, byte* values, long count) {
        byte* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (char)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// char-to-char comparison is by UTF-16 code unit, not culture: 'a' (97) beats 'Z' (90).
      /// </summary>
      internal override char Accumulate(char acc, char[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      } 

      internal override unsafe char Accumulate(char acc, char* values, long count) {
        char* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      /// <summary>
      /// Compared in double, then converted to char for storage.
      /// </summary>
      internal override char Accumulate(char acc, double[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (char)values[offset + i];
        }
        return acc;
      }      

      internal override unsafe char Accumulate(char acc, double* values, long count) {
        double* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (char)(*values);
          values++;
        }
        return acc;
      }

      internal override char Accumulate(char acc, float[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (char)values[offset + i];
        }
        return acc;
      }
      internal override unsafe char Accumulate(char acc, float* values, long count) {
        float* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (char)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// The decimal is converted to char first, and that converted value is used for both the test
      /// and the store.
      /// </summary>
      internal override char Accumulate(char acc, decimal[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < (char)values[offset + i]) acc = (char)values[offset + i];
        }
        return acc;
      }

      internal override unsafe char Accumulate(char acc, decimal* values, long count) {
        decimal* pv = values + count;
        while (values < pv) {
          if (acc < (char)(*values)) acc = (char)(*values);
          values++;
        }
        return acc;
      }
      #endregion


      #region Implementation for specific types

      // double
      internal override void InitAccumulator(out double acc) {
        // Double.MinValue is the most negative finite double, so any finite value is greater than
        // or equal to it.
        acc = Double.MinValue;
      }

      /// <summary>
      /// long converts implicitly to double, so both the test and the store use that converted
      /// value.
      /// </summary>
      internal override double Accumulate(double acc, long[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      } 

      internal override unsafe double Accumulate(double acc, long* values, long count) {
        long* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      internal override double Accumulate(double acc, int[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      }  

      internal override unsafe double Accumulate(double acc, int* values, long count) {
        int* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      internal override double Accumulate(double acc, short[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      } 

      internal override unsafe double Accumulate(double acc, short* values, long count) {
        short* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      internal override double Accumulate(double acc, byte[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      } 

      internal override unsafe double Accumulate(double acc, byte* values, long count) {
        byte* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      internal override double Accumulate(double acc, char[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      } 

      internal override unsafe double Accumulate(double acc, char* values, long count) {
        char* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      /// <summary>
      /// Same-type fold. Because every comparison with NaN is false, NaN never enters acc: {NaN,
      /// 1.5} gives 1.5.
      /// </summary>
      internal override double Accumulate(double acc, double[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (double)values[offset + i];
        }
        return acc;
      }      

      internal override unsafe double Accumulate(double acc, double* values, long count) {
        double* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (double)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// float widens to double exactly, so the stored value equals the source.
      /// </summary>
      internal override double Accumulate(double acc, float[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      }
      internal override unsafe double Accumulate(double acc, float* values, long count) {
        float* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      /// <summary>
      /// The decimal is converted to double for both the test and the store, so both use the same
      /// converted value.
      /// </summary>
      internal override double Accumulate(double acc, decimal[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < (double)values[offset + i]) acc = (double)values[offset + i];
        }
        return acc;
      }

      internal override unsafe double Accumulate(double acc, decimal* values, long count) {
        decimal* pv = values + count;
        while (values < pv) {
          if (acc < (double)(*values)) acc = (double)(*values);
          values++;
        }
        return acc;
      }
      #endregion

      #region Implementation for specific types

      // float
      internal override void InitAccumulator(out float acc) {
        // Single.MinValue is the most negative finite float and seeds the float fold.
        acc = Single.MinValue;
      }

      /// <summary>
      /// long converts implicitly to float, so both the test and the store use the nearest
      /// representable float.
      /// </summary>
      internal override float Accumulate(float acc, long[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      } 

      internal override unsafe float Accumulate(float acc, long* values, long count) {
        long* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      internal override float Accumulate(float acc, int[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      }  

      internal override unsafe float Accumulate(float acc, int* values, long count) {
        int* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      internal override float Accumulate(float acc, short[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      } 

      internal override unsafe float Accumulate(float acc, short* values, long count) {
        short* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      internal override float Accumulate(float acc, byte[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      } 

      internal override unsafe float Accumulate(float acc, byte* values, long count) {
        byte* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      internal override float Accumulate(float acc, char[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      } 

      internal override unsafe float Accumulate(float acc, char* values, long count) {
        char* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = *values;
          values++;
        }
        return acc;
      }

      /// <summary>
      /// acc widens to double for the test, and the winner is rounded to float when stored.
      /// </summary>
      internal override float Accumulate(float acc, double[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (float)values[offset + i];
        }
        return acc;
      }      

      internal override unsafe float Accumulate(float acc, double* values, long count) {
        double* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (float)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// Same-type fold; the cast to float is an identity conversion.
      /// </summary>
      internal override float Accumulate(float acc, float[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (float)values[offset + i];
        }
        return acc;
      }
      internal override unsafe float Accumulate(float acc, float* values, long count) {
        float* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (float)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// The decimal is converted to float for both the test and the store, so they agree on the
      /// value.
      /// </summary>
      internal override float Accumulate(float acc, decimal[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < (float)values[offset + i]) acc = (float)values[offset + i];
        }
        return acc;
      }

      internal override unsafe float Accumulate(float acc, decimal* values, long count) {
        decimal* pv = values + count;
        while (values < pv) {
          if (acc < (float)(*values)) acc = (float)(*values);
          values++;
        }
        return acc;
      }
      #endregion

      #region Implementation for specific types

      // decimal
      internal override void InitAccumulator(out decimal acc) {
        // Decimal.MinValue is the most negative decimal and seeds the decimal fold.
        acc = Decimal.MinValue;
      }

      /// <summary>
      /// Integral sources convert to decimal exactly, so the test runs in decimal and the stored
      /// value equals the source.
      /// </summary>
      internal override decimal Accumulate(decimal acc, long[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (decimal)values[offset + i];
        }
        return acc;
      } 

      internal override unsafe decimal Accumulate(decimal acc, long* values, long count) {
        long* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (decimal)(*values);
          values++;
        }
        return acc;
      }

      internal override decimal Accumulate(decimal acc, int[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (decimal)values[offset + i];
        }
        return acc;
      }  

      internal override unsafe decimal Accumulate(decimal acc, int* values, long count) {
        int* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (decimal)(*values);
          values++;
        }
        return acc;
      }

      internal override decimal Accumulate(decimal acc, short[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (decimal)values[offset + i];
        }
        return acc;
      } 

      internal override unsafe decimal Accumulate(decimal acc, short* values, long count) {
        short* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (decimal)(*values);
          values++;
        }
        return acc;
      }

      internal override decimal Accumulate(decimal acc, byte[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (decimal)values[offset + i];
        }
        return acc;
      } 

      internal override unsafe decimal Accumulate(decimal acc, byte* values, long count) {
        byte* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (decimal)(*values);
          values++;
        }
        return acc;
      }

      internal override decimal Accumulate(decimal acc, char[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = (decimal)values[offset + i];
        }
        return acc;
      } 

      internal override unsafe decimal Accumulate(decimal acc, char* values, long count) {
        char* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (decimal)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// C# defines no implicit conversion between decimal and double, so acc is cast to double for
      /// the test, and the winning double is cast to decimal for storage.
      /// </summary>
      internal override decimal Accumulate(decimal acc, double[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if ((double)acc < values[offset + i]) acc = (decimal)values[offset + i];
        }
        return acc;
      }      

      internal override unsafe decimal Accumulate(decimal acc, double* values, long count) {
        double* pv = values + count;
        while (values < pv) {
          if ((double)acc < *values) acc = (decimal)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// Same arrangement for float: acc is cast to float for the test, and the winner is cast to
      /// decimal.
      /// </summary>
      internal override decimal Accumulate(decimal acc, float[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if ((float)acc < values[offset + i]) acc = (decimal)values[offset + i];
        }
        return acc;
      }
      internal override unsafe decimal Accumulate(decimal acc, float* values, long count) {
        float* pv = values + count;
        while (values < pv) {
          if ((float)acc < *values) acc = (decimal)(*values);
          values++;
        }
        return acc;
      }

      /// <summary>
      /// Ties keep the first value, scale included: 1.0m and 1.00m compare equal, so acc keeps
      /// whichever was already there.
      /// </summary>
      internal override decimal Accumulate(decimal acc, decimal[] values, int offset, int count) {
        int i;
        for (i = 0; i < count; i++) {
          if (acc < values[offset + i]) acc = values[offset + i];
        }
        return acc;
      }

      /// <summary>
      /// Pointer form of the decimal-to-decimal fold; the cast is an identity conversion, and the
      /// loop bounds work as in every other pointer form.
      /// </summary>
      internal override unsafe decimal Accumulate(decimal acc, decimal* values, long count) {
        decimal* pv = values + count;
        while (values < pv) {
          if (acc < *values) acc = (decimal)(*values);
          values++;
        }
        return acc;
      }
      #endregion
    }
}
