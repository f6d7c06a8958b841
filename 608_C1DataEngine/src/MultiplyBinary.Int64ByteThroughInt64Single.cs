using SmartAssembly.Attributes;
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace C1.DataEngine
{
   /// <summary>
   /// Element-wise multiplication of a long column by a byte, char, double or float column. There
   /// is one overload for each pair of second-column type and result type. Each overload fills
   /// res[0..count) and converts every product to the result type.
   /// </summary>
   [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
   [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
   internal partial class MultiplyBinary : BinaryOperation
	   {
        /// <summary>
        /// Writes res[i] = col1[i] * col2[i] for i from 0 to count - 1. If count exceeds the length
        /// of any of the three arrays, the indexer throws IndexOutOfRangeException after the
        /// earlier elements are written. A count of zero or less writes nothing. The overloads
        /// below share this shape and differ only in the column types and the conversion of the
        /// product.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, long[] res, int count)
        {
          // When the operation does not allow nulls, the else branch runs and no marker is
          // checked. A marker value stored in either column is then multiplied like any other
          // number.
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            // Markers are read once before the loop. A column that does not allow nulls gets 0 as
            // a placeholder, which the short-circuit test below never reads.
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            byte num2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte) 0;
            // Null rows receive the result column's own marker, whatever markers the two inputs
            // use.
            long longValue = this._resultColumn.NullValue.longValue;
            for (int index = 0; index < count; ++index)
            {
              // This follows the same stopping rule as the plain loop: break leaves
              // res[index..count) unwritten.
              if (!this._cancelled)
              {
                // The test reads as (allowNull1 && match1) || (allowNull2 && match2), because &&
                // binds tighter than ||. Each column's flag is checked before its marker, so the 0
                // placeholder taken for a column without nulls is never compared. A real value
                // equal to a column's marker is treated as null too. With a marker of -1, a col1
                // value of -1 yields the result marker, not a product.
                if (allowNull1 && num1 == col1[index] || allowNull2 && (int) num2 == (int) col2[index])
                  res[index] = longValue;
                else
                  res[index] = col1[index] * (long) col2[index];
              }
              else
                break;
            }
          }
          else
          {
            // Cancellation is tested before each element, so the loop can stop partway through the
            // column. Elements from the stopping index up to count keep whatever res held before.
            // Both branches stop at the same point.
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = col1[index] * (long) col2[index];
          }
        }

        /// <summary>
        /// The nullable and plain branches convert the product the same way. A row's result
        /// therefore depends on the branch only in whether a marker can replace it.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, int[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            byte num2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte) 0;
            int intValue = this._resultColumn.NullValue.intValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && (int) num2 == (int) col2[index])
                  res[index] = intValue;
                else
                  res[index] = (int) (col1[index] * (long) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (int) (col1[index] * (long) col2[index]);
          }
        }

        internal override void Op(long[] col1, byte[] col2, short[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            byte num2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte) 0;
            // The short marker is held as an int and cast back on store. Every short fits in an
            // int, so the stored marker is unchanged.
            int shortValue = (int) this._resultColumn.NullValue.shortValue;
            
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && (int) num2 == (int) col2[index])
                  res[index] = (short) shortValue;
                else
                  res[index] = (short) (col1[index] * (long) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (short) (col1[index] * (long) col2[index]);
          }
        }

        internal override void Op(long[] col1, byte[] col2, sbyte[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            byte num2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte) 0;
            // The sbyte marker is held as an int and cast back on store. Every sbyte fits in an
            // int, so the stored marker is unchanged.
            int sbyteValue = (int) this._resultColumn.NullValue.sbyteValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && (int) num2 == (int) col2[index])
                  res[index] = (sbyte) sbyteValue;
                else
                  res[index] = (sbyte) (col1[index] * (long) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            // This truncates like the nullable branch: only the low 8 bits of the long product are
            // stored.
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (sbyte) (col1[index] * (long) col2[index]);
          }
        }

        internal override void Op(long[] col1, byte[] col2, byte[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            byte num2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte) 0;
            byte byteValue = this._resultColumn.NullValue.byteValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && (int) num2 == (int) col2[index])
                  res[index] = byteValue;
                else
                  res[index] = (byte) (col1[index] * (long) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (byte) (col1[index] * (long) col2[index]);
          }
        }

        internal override void Op(long[] col1, byte[] col2, char[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            byte num2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte) 0;
            char charValue = this._resultColumn.NullValue.charValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && (int) num2 == (int) col2[index])
                  res[index] = charValue;
                else
                  res[index] = (char) (col1[index] * (long) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            // This truncates like the nullable branch: the low 16 bits of the long product become
            // the code unit.
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (char) (col1[index] * (long) col2[index]);
          }
        }
        internal override void Op(long[] col1, byte[] col2, double[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            byte num2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte) 0;
            double doubleValue = this._resultColumn.NullValue.doubleValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && (int) num2 == (int) col2[index])
                  res[index] = doubleValue;
                else
                  res[index] = (double) col1[index] * (double) col2[index];
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (double) col1[index] * (double) col2[index];
          }
        }

        internal override void Op(long[] col1, byte[] col2, float[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            byte num2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte) 0;
            float floatValue = this._resultColumn.NullValue.floatValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && (int) num2 == (int) col2[index])
                  res[index] = floatValue;
                else
                  res[index] = (float) (col1[index] * (long) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            // The long product is rounded to float here too, after any wrap in 64 bits.
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (float) (col1[index] * (long) col2[index]);
          }
        }

        internal override void Op(long[] col1, byte[] col2, Decimal[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            byte num2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte) 0;
            Decimal num3 = this._resultColumn.NullValue.decimalValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && (int) num2 == (int) col2[index])
                  res[index] = num3;
                else
                  res[index] = (Decimal) (col1[index] * (long) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            // Here too the long product converts exactly, so only a wrapped product differs from
            // the true value.
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (Decimal) (col1[index] * (long) col2[index]);
          }
        }

        /// <summary>
        /// The char overloads treat col2 as numbers 0..65,535. Otherwise they follow the same rules
        /// as the byte overloads, whose second operand spans 0..255.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, long[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            char num2 = allowNull2 ? this._columns[1].NullValue.charValue : char.MinValue;
            long longValue = this._resultColumn.NullValue.longValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                // A char compares and multiplies as its UTF-16 code unit, so 'A' (65) times 3
                // gives 195.
                if (allowNull1 && num1 == col1[index] || allowNull2 && (int) num2 == (int) col2[index])
                  res[index] = longValue;
                else
                  res[index] = col1[index] * (long) col2[index];
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = col1[index] * (long) col2[index];
          }
        }

        internal override void Op(long[] col1, char[] col2, int[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            char num2 = allowNull2 ? this._columns[1].NullValue.charValue : char.MinValue;
            int intValue = this._resultColumn.NullValue.intValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && (int) num2 == (int) col2[index])
                  res[index] = intValue;
                else
                  res[index] = (int) (col1[index] * (long) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (int) (col1[index] * (long) col2[index]);
          }
        }
        internal override void Op(long[] col1, char[] col2, short[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            char num2 = allowNull2 ? this._columns[1].NullValue.charValue : char.MinValue;
            short shortValue = this._resultColumn.NullValue.shortValue;
            
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && (int) num2 == (int) col2[index])
                  res[index] = shortValue;
                else
                  res[index] = (short) (col1[index] * (long) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (short) (col1[index] * (long) col2[index]);
          }
        }

        internal override void Op(long[] col1, char[] col2, sbyte[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            char num2 = allowNull2 ? this._columns[1].NullValue.charValue : char.MinValue;
            sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && (int) num2 == (int) col2[index])
                  res[index] = sbyteValue;
                else
                  res[index] = (sbyte) (col1[index] * (long) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (sbyte) (col1[index] * (long) col2[index]);
          }
        }

        internal override void Op(long[] col1, char[] col2, byte[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            char num2 = allowNull2 ? this._columns[1].NullValue.charValue : char.MinValue;
            byte byteValue = this._resultColumn.NullValue.byteValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && (int) num2 == (int) col2[index])
                  res[index] = byteValue;
                else
                  res[index] = (byte) (col1[index] * (long) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (byte) (col1[index] * (long) col2[index]);
          }
        }

        internal override void Op(long[] col1, char[] col2, char[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            char num2 = allowNull2 ? this._columns[1].NullValue.charValue : char.MinValue;
            char charValue = this._resultColumn.NullValue.charValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && (int) num2 == (int) col2[index])
                  res[index] = charValue;
                else
                  res[index] = (char) (col1[index] * (long) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (char) (col1[index] * (long) col2[index]);
          }
        }

        internal override void Op(long[] col1, char[] col2, double[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            char num2 = allowNull2 ? this._columns[1].NullValue.charValue : char.MinValue;
            double doubleValue = this._resultColumn.NullValue.doubleValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && (int) num2 == (int) col2[index])
                  res[index] = doubleValue;
                else
                  res[index] = (double) col1[index] * (double) col2[index];
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (double) col1[index] * (double) col2[index];
          }
        }

        internal override void Op(long[] col1, char[] col2, float[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            char num2 = allowNull2 ? this._columns[1].NullValue.charValue : char.MinValue;
            float floatValue = this._resultColumn.NullValue.floatValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && (int) num2 == (int) col2[index])
                  res[index] = floatValue;
                else
                  res[index] = (float) (col1[index] * (long) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (float) (col1[index] * (long) col2[index]);
          }
        }

        internal override void Op(long[] col1, char[] col2, Decimal[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            char num2 = allowNull2 ? this._columns[1].NullValue.charValue : char.MinValue;
            Decimal num3 = this._resultColumn.NullValue.decimalValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && (int) num2 == (int) col2[index])
                  res[index] = num3;
                else
                  res[index] = (Decimal) (col1[index] * (long) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (Decimal) (col1[index] * (long) col2[index]);
          }
        }

        /// <summary>
        /// In the double overloads, the product is always formed in double and then converted to
        /// the result type. Integral results truncate toward zero.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, long[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            double nullValue3 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
            long longValue = this._resultColumn.NullValue.longValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                // Markers are matched with ==. A NaN marker matches nothing, since NaN compares
                // unequal to itself, and -0.0 matches 0.0.
                if (allowNull1 && num1 == col1[index] || allowNull2 && nullValue3 == col2[index])
                  res[index] = longValue;
                else
                  res[index] = (long) (col1[index] * col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            // The explicit casts give the same value as the implicit long-to-double conversion in
            // the nullable branch.
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (long) ((double) col1[index] * (double) col2[index]);
          }
        }

        internal override void Op(long[] col1, double[] col2, int[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            double nullValue3 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
            int intValue = this._resultColumn.NullValue.intValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && nullValue3 == col2[index])
                  res[index] = intValue;
                else
                  res[index] = (int) (col1[index] * col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (int) ((double) col1[index] * (double) col2[index]);
          }
        }

        internal override void Op(long[] col1, double[] col2, short[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            double nullValue3 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
            short shortValue = this._resultColumn.NullValue.shortValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && nullValue3 == col2[index])
                  res[index] = shortValue;
                else
                  res[index] = (short) (col1[index] * col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (short) ((double) col1[index] * (double) col2[index]);
          }
        }

        internal override void Op(long[] col1, double[] col2, sbyte[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            double nullValue3 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
            sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && nullValue3 == col2[index])
                  res[index] = sbyteValue;
                else
                  res[index] = (sbyte) (col1[index] * col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (sbyte) ((double) col1[index] * (double) col2[index]);
          }
        }

        internal override void Op(long[] col1, double[] col2, byte[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            double nullValue3 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
            byte byteValue = this._resultColumn.NullValue.byteValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && nullValue3 == col2[index])
                  res[index] = byteValue;
                else
                  res[index] = (byte) (col1[index] * col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (byte) ((double) col1[index] * (double) col2[index]);
          }
        }
        internal override void Op(long[] col1, double[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
                double nullValue3 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
                char charValue = this._resultColumn.NullValue.charValue;
                for (int index = 0; index < count; ++index)
                {
                    if (!this._cancelled)
                    {
                        if (allowNull1 && num1 == col1[index] || allowNull2 && nullValue3 == col2[index])
                            res[index] = charValue;
                        else
                            res[index] = (char)((double)col1[index] * (double)col2[index]);
                    }
                    else
                        break;
                }
            }
            else
            {
                // This branch truncates toward zero with the same out-of-range rule as the
                // nullable branch.
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (char)((double)col1[index] * (double)col2[index]);
            }
        }

        internal override void Op(long[] col1, double[] col2, double[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            double nullValue3 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
            double doubleValue = this._resultColumn.NullValue.doubleValue;
            // Converting col1 to double loses low bits beyond 2^53: 9,007,199,254,740,993 becomes
            // 9,007,199,254,740,992 before multiplying.
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && nullValue3 == col2[index])
                  res[index] = doubleValue;
                else
                  res[index] = (double) col1[index] * col2[index];
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (double) col1[index] * col2[index];
          }
        }

        internal override void Op(long[] col1, double[] col2, float[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            double nullValue3 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
            float floatValue = this._resultColumn.NullValue.floatValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && nullValue3 == col2[index])
                  res[index] = floatValue;
                else
                  res[index] = (float) ((double) col1[index] * (double) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (float) ((double) col1[index] * (double) col2[index]);
          }
        }

        internal override void Op(long[] col1, double[] col2, Decimal[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            double nullValue3 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
            Decimal num2 = this._resultColumn.NullValue.decimalValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && nullValue3 == col2[index])
                  res[index] = num2;
                else
                  res[index] = (Decimal) ((double) col1[index] * (double) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            // The same OverflowException rule applies here. When it is thrown, the earlier
            // elements are kept and the rest are not written.
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (Decimal) ((double) col1[index] * (double) col2[index]);
          }
        }

        /// <summary>
        /// In the float overloads, col2 is widened to double before multiplying for every result
        /// type. The float-to-double widening is exact, so only the final conversion rounds.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, long[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            // The marker is compared in float precision against each float element. The same NaN
            // and signed-zero rules as the double markers apply.
            float nullValue3 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
            long longValue = this._resultColumn.NullValue.longValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                // The float element is widened to double before multiplying, so the product keeps
                // double precision up to the cast to long.
                if (allowNull1 && num1 == col1[index] || allowNull2 && nullValue3 == col2[index])
                  res[index] = longValue;
                else
                  res[index] = (long) ((double) col1[index] * (double) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (long) ((double) col1[index] * (double) col2[index]);
          }
        }

        internal override void Op(long[] col1, float[] col2, int[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            float nullValue3 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
            int intValue = this._resultColumn.NullValue.intValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                // The cast truncates toward zero: 5 * 0.5f = 2.5 stores 2. A product outside the
                // int range gives an unspecified value outside a checked context.
                if (allowNull1 && num1 == col1[index] || allowNull2 && nullValue3 == col2[index])
                  res[index] = intValue;
                else
                  res[index] = (int) ((double) col1[index] * (double) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (int) ((double) col1[index] * (double) col2[index]);
          }
        }

        internal override void Op(long[] col1, float[] col2, short[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            float nullValue3 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
            short shortValue = this._resultColumn.NullValue.shortValue;
            
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && nullValue3 == col2[index])
                  res[index] = shortValue;
                else
                  res[index] = (short) ((double) col1[index] * (double) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (short) ((double) col1[index] * (double) col2[index]);
          }
        }

        internal override void Op(long[] col1, float[] col2, sbyte[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            float nullValue3 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
            sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && nullValue3 == col2[index])
                  res[index] = sbyteValue;
                else
                  res[index] = (sbyte) ((double) col1[index] * (double) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (sbyte) ((double) col1[index] * (double) col2[index]);
          }
        }

        internal override void Op(long[] col1, float[] col2, byte[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            float nullValue3 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
            byte byteValue = this._resultColumn.NullValue.byteValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && nullValue3 == col2[index])
                  res[index] = byteValue;
                else
                  res[index] = (byte) ((double) col1[index] * (double) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (byte) ((double) col1[index] * (double) col2[index]);
          }
        }

        internal override void Op(long[] col1, float[] col2, char[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            float nullValue3 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
            char charValue = this._resultColumn.NullValue.charValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && nullValue3 == col2[index])
                  res[index] = charValue;
                else
                  res[index] = (char) ((double) col1[index] * (double) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (char) ((double) col1[index] * (double) col2[index]);
          }
        }

        internal override void Op(long[] col1, float[] col2, double[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            float nullValue3 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
            double doubleValue = this._resultColumn.NullValue.doubleValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && nullValue3 == col2[index])
                  res[index] = doubleValue;
                else
                  res[index] = (double) col1[index] * (double) col2[index];
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (double) col1[index] * (double) col2[index];
          }
        }

        internal override void Op(long[] col1, float[] col2, float[] res, int count)
        {
          if (this._allowNull)
          {
            bool allowNull1 = this._columns[0].AllowNull;
            bool allowNull2 = this._columns[1].AllowNull;
            long num1 = allowNull1 ? this._columns[0].NullValue.longValue : 0L;
            float nullValue3 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
            float floatValue = this._resultColumn.NullValue.floatValue;
            for (int index = 0; index < count; ++index)
            {
              if (!this._cancelled)
              {
                if (allowNull1 && num1 == col1[index] || allowNull2 && nullValue3 == col2[index])
                  res[index] = floatValue;
                else
                  res[index] = (float) ((double) col1[index] * (double) col2[index]);
              }
              else
                break;
            }
          }
          else
          {
            for (int index = 0; index < count && !this._cancelled; ++index)
              res[index] = (float) ((double) col1[index] * (double) col2[index]);
          }
        }
	   }
}
