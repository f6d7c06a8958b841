/*
 * Computes the Sum group operation. The Accumulate overloads add a run of column values into a
 * running total, and GetResultDisplayType picks the type reported for the summed column. Each
 * overload pairs an accumulator type (long, int, short, byte, char, double, float or decimal) with
 * a source element type. Each pair comes in two forms: one reads a managed array slice and one
 * walks a raw pointer. The total is passed in and returned rather than stored, so a caller can
 * feed a column in chunks by handing each call's result to the next call. Each value is converted
 * to the accumulator type before it is added, so precision and range follow the accumulator, not
 * the source.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Group aggregate that adds up the values of its column. The column, the grouping and the
	/// result column name are handed to the GroupOperation base; this class adds only its name and
	/// the summing arithmetic.
	/// </summary>
	[global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true), global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal class Sum :GroupOperation
	{
		/// <summary>
		/// Groups by a single IColumn. Every constructor sets _name, so the operation reports
		/// itself as Sum whichever form is used.
		/// </summary>
		public Sum(ColumnImpl column, IColumn groupBy, string resultColumn) :base(column, groupBy, resultColumn)
		{
			_name = "Sum";
		}

		/// <summary>
		/// Same as the single-column form, but takes a MultiColumn as the grouping argument instead
		/// of an IColumn.
		/// </summary>
		public Sum(ColumnImpl column, MultiColumn groupBy, string resultColumn) :base(column, groupBy, resultColumn)
		{
			_name = "Sum";
		}

		/// <summary>
		/// Sets only the name and gives no column to the base. GetResultDisplayType reads
		/// _column.DisplayType, so a column must be in place before that method is called on an
		/// instance built this way.
		/// </summary>
		public Sum()
		{
			_name = "Sum";
		}

		/// <summary>
		/// Chooses the result type from the source column's DisplayType rather than from which
		/// Accumulate overload runs.
		/// </summary>
		public override Type GetResultDisplayType()
		{
			// DateTime, Guid, bool and decimal columns pass their own type through, and they are
			// tested before the integer check. Any other integer column widens to long, so an int
			// column reports long. Everything else, such as a float column, reports double.
			if (_column.DisplayType == typeof(DateTime))
				return typeof(DateTime);
			else if (_column.DisplayType == typeof(Guid))
				return typeof(Guid);
			else if (_column.DisplayType == typeof(bool))
				return typeof(bool);
			else if (_column.DisplayType == typeof(decimal))
				return typeof(decimal);
			else if (_column.IsIntegerType)
				return typeof(long);
			else
				return typeof(double);
		}

		#region Accumulate

		/// <summary>
		/// Adds values[offset] through values[offset + count - 1] to acc and returns the new total.
		/// A count of zero or less returns acc unchanged, and reading past the array end throws
		/// IndexOutOfRangeException. Example: acc 10 with values {1, 2, 3}, offset 0 and count 3
		/// returns 16, which can be passed as acc to the next call to continue the same sum.
		/// </summary>
		internal override long Accumulate(long acc, long[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				// Long into long needs no per-element conversion. In an unchecked context, a total
				// past long.MaxValue wraps to a negative number.
				acc += (long)(values[offset + i]);
			}
			return acc;
		}

		/// <summary>
		/// Pointer form of the same sum. The values parameter is a local copy that steps forward
		/// until it reaches values + count, and the pointer arithmetic scales count by the element
		/// size. Nothing checks bounds, so the caller must keep count elements readable for the
		/// whole call. A count of zero or less makes end no greater than values, and acc comes back
		/// unchanged.
		/// </summary>
		internal unsafe override long Accumulate(long acc, long* values, long count)
		{
			for (long* end = values + count; values < end; values++)
			{
				acc += (long)(*values);
			}
			return acc;
		}

		/// <summary>
		/// Each long is cast to int before it is added, which keeps only its low 32 bits in an
		/// unchecked context. For example, 4294967297 contributes 1.
		/// </summary>
		internal override int Accumulate(int acc, long[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (int)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override int Accumulate(int acc, long* values, long count)
		{
			for (long* end = values + count; values < end; values++)
			{
				acc += (int)(*values);
			}
			return acc;
		}
		/// <summary>
		/// With a short accumulator, acc plus the value is computed as int, and the compound
		/// assignment stores it back as short. In an unchecked context the total wraps, so 32767 +
		/// 1 gives -32768.
		/// </summary>
		internal override short Accumulate(short acc, long[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (short)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override short Accumulate(short acc, long* values, long count)
		{
			for (long* end = values + count; values < end; values++)
			{
				acc += (short)(*values);
			}
			return acc;
		}
		/// <summary>
		/// Each value is cut to its low 8 bits and the total is stored back as byte. The result is
		/// the true sum modulo 256 in an unchecked context, so acc 250 plus a value of 10 returns
		/// 4.
		/// </summary>
		internal override byte Accumulate(byte acc, long[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (byte)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override byte Accumulate(byte acc, long* values, long count)
		{
			for (long* end = values + count; values < end; values++)
			{
				acc += (byte)(*values);
			}
			return acc;
		}
		/// <summary>
		/// With a char accumulator, the addition is done as int and stored back as an unsigned
		/// 16-bit char. The total therefore wraps modulo 65536 in an unchecked context.
		/// </summary>
		internal override char Accumulate(char acc, long[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (char)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override char Accumulate(char acc, long* values, long count)
		{
			for (long* end = values + count; values < end; values++)
			{
				acc += (char)(*values);
			}
			return acc;
		}
		/// <summary>
		/// Each long is converted to double before it is added. Longs beyond 2^53 in magnitude
		/// round to the nearest representable double.
		/// </summary>
		internal override double Accumulate(double acc, long[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (double)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override double Accumulate(double acc, long* values, long count)
		{
			for (long* end = values + count; values < end; values++)
			{
				acc += (double)(*values);
			}
			return acc;
		}
		/// <summary>
		/// Works like the double form but keeps the total in a float, which holds about 7
		/// significant digits. Large totals then absorb small additions: 16777216f plus 1 stays
		/// 16777216.
		/// </summary>
		internal override float Accumulate(float acc, long[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (float)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override float Accumulate(float acc, long* values, long count)
		{
			for (long* end = values + count; values < end; values++)
			{
				acc += (float)(*values);
			}
			return acc;
		}
		/// <summary>
		/// Every long converts exactly to decimal, so no element loses precision here. A total
		/// beyond decimal's range throws OverflowException.
		/// </summary>
		internal override decimal Accumulate(decimal acc, long[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (decimal)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override decimal Accumulate(decimal acc, long* values, long count)
		{
			for (long* end = values + count; values < end; values++)
			{
				acc += (decimal)(*values);
			}
			return acc;
		}
		/// <summary>
		/// From here the source is int[] or int*. The accumulator variants mirror the long-source
		/// block above, with the same wrapping, truncation and rounding per accumulator type.
		/// </summary>
		internal override long Accumulate(long acc, int[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (long)(values[offset + i]);
			}
			return acc;
		}

		/// <summary>
		/// The end pointer is typed int*, so each step advances four bytes, one element.
		/// </summary>
		internal unsafe override long Accumulate(long acc, int* values, long count)
		{
			for (int* end = values + count; values < end; values++)
			{
				acc += (long)(*values);
			}
			return acc;
		}

		/// <summary>
		/// Int into int has no per-element conversion; only the running total can overflow.
		/// </summary>
		internal override int Accumulate(int acc, int[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (int)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override int Accumulate(int acc, int* values, long count)
		{
			for (int* end = values + count; values < end; values++)
			{
				acc += (int)(*values);
			}
			return acc;
		}
		/// <summary>
		/// Ints above 32767 or below -32768 lose their high bits in the short cast before they are
		/// added.
		/// </summary>
		internal override short Accumulate(short acc, int[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (short)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override short Accumulate(short acc, int* values, long count)
		{
			for (int* end = values + count; values < end; values++)
			{
				acc += (short)(*values);
			}
			return acc;
		}
		internal override byte Accumulate(byte acc, int[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (byte)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override byte Accumulate(byte acc, int* values, long count)
		{
			for (int* end = values + count; values < end; values++)
			{
				acc += (byte)(*values);
			}
			return acc;
		}
		internal override char Accumulate(char acc, int[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (char)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override char Accumulate(char acc, int* values, long count)
		{
			for (int* end = values + count; values < end; values++)
			{
				acc += (char)(*values);
			}
			return acc;
		}
		/// <summary>
		/// Every int is exact in double, so this total stays exact until its magnitude exceeds
		/// 2^53.
		/// </summary>
		internal override double Accumulate(double acc, int[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (double)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override double Accumulate(double acc, int* values, long count)
		{
			for (int* end = values + count; values < end; values++)
			{
				acc += (double)(*values);
			}
			return acc;
		}
		/// <summary>
		/// Ints beyond 2^24 in magnitude can round when converted to float, before the addition
		/// even happens.
		/// </summary>
		internal override float Accumulate(float acc, int[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (float)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override float Accumulate(float acc, int* values, long count)
		{
			for (int* end = values + count; values < end; values++)
			{
				acc += (float)(*values);
			}
			return acc;
		}
		internal override decimal Accumulate(decimal acc, int[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (decimal)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override decimal Accumulate(decimal acc, int* values, long count)
		{
			for (int* end = values + count; values < end; values++)
			{
				acc += (decimal)(*values);
			}
			return acc;
		}
		/// <summary>
		/// The source is now short[] or short*. Widening a short to long, int, double or decimal is
		/// exact, so in those forms only the total can overflow or round.
		/// </summary>
		internal override long Accumulate(long acc, short[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (long)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override long Accumulate(long acc, short* values, long count)
		{
			for (short* end = values + count; values < end; values++)
			{
				acc += (long)(*values);
			}
			return acc;
		}
		internal override int Accumulate(int acc, short[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (int)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override int Accumulate(int acc, short* values, long count)
		{
			for (short* end = values + count; values < end; values++)
			{
				acc += (int)(*values);
			}
			return acc;
		}

		/// <summary>
		/// Short into short: the per-element cast changes nothing, and only the total wraps.
		/// </summary>
		internal override short Accumulate(short acc, short[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (short)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override short Accumulate(short acc, short* values, long count)
		{
			for (short* end = values + count; values < end; values++)
			{
				acc += (short)(*values);
			}
			return acc;
		}
		/// <summary>
		/// A negative short keeps its low 8 bits in the byte cast, so -1 adds 255 in an unchecked
		/// context.
		/// </summary>
		internal override byte Accumulate(byte acc, short[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (byte)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override byte Accumulate(byte acc, short* values, long count)
		{
			for (short* end = values + count; values < end; values++)
			{
				acc += (byte)(*values);
			}
			return acc;
		}
		internal override char Accumulate(char acc, short[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (char)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override char Accumulate(char acc, short* values, long count)
		{
			for (short* end = values + count; values < end; values++)
			{
				acc += (char)(*values);
			}
			return acc;
		}
		internal override double Accumulate(double acc, short[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (double)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override double Accumulate(double acc, short* values, long count)
		{
			for (short* end = values + count; values < end; values++)
			{
				acc += (double)(*values);
			}
			return acc;
		}
		internal override float Accumulate(float acc, short[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (float)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override float Accumulate(float acc, short* values, long count)
		{
			for (short* end = values + count; values < end; values++)
			{
				acc += (float)(*values);
			}
			return acc;
		}
		/// <summary>
		/// Each short converts exactly to decimal, so this total is exact.
		/// </summary>
		internal override decimal Accumulate(decimal acc, short[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (decimal)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override decimal Accumulate(decimal acc, short* values, long count)
		{
			for (short* end = values + count; values < end; values++)
			{
				acc += (decimal)(*values);
			}
			return acc;
		}
		/// <summary>
		/// Source bytes are unsigned, 0 to 255. Converting one to any accumulator type keeps its
		/// value, so only the total can wrap or round.
		/// </summary>
		internal override long Accumulate(long acc, byte[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (long)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override long Accumulate(long acc, byte* values, long count)
		{
			for (byte* end = values + count; values < end; values++)
			{
				acc += (long)(*values);
			}
			return acc;
		}
		internal override int Accumulate(int acc, byte[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (int)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override int Accumulate(int acc, byte* values, long count)
		{
			for (byte* end = values + count; values < end; values++)
			{
				acc += (int)(*values);
			}
			return acc;
		}
		internal override short Accumulate(short acc, byte[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (short)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override short Accumulate(short acc, byte* values, long count)
		{
			for (byte* end = values + count; values < end; values++)
			{
				acc += (short)(*values);
			}
			return acc;
		}

		/// <summary>
		/// Byte into byte: the total wraps modulo 256 in an unchecked context.
		/// </summary>
		internal override byte Accumulate(byte acc, byte[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (byte)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override byte Accumulate(byte acc, byte* values, long count)
		{
			for (byte* end = values + count; values < end; values++)
			{
				acc += (byte)(*values);
			}
			return acc;
		}
		/// <summary>
		/// Byte values fit in char unchanged, so only the total can wrap past 65535.
		/// </summary>
		internal override char Accumulate(char acc, byte[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (char)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override char Accumulate(char acc, byte* values, long count)
		{
			for (byte* end = values + count; values < end; values++)
			{
				acc += (char)(*values);
			}
			return acc;
		}
		internal override double Accumulate(double acc, byte[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (double)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override double Accumulate(double acc, byte* values, long count)
		{
			for (byte* end = values + count; values < end; values++)
			{
				acc += (double)(*values);
			}
			return acc;
		}
		internal override float Accumulate(float acc, byte[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (float)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override float Accumulate(float acc, byte* values, long count)
		{
			for (byte* end = values + count; values < end; values++)
			{
				acc += (float)(*values);
			}
			return acc;
		}
		internal override decimal Accumulate(decimal acc, byte[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (decimal)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override decimal Accumulate(decimal acc, byte* values, long count)
		{
			for (byte* end = values + count; values < end; values++)
			{
				acc += (decimal)(*values);
			}
			return acc;
		}
		/// <summary>
		/// Char elements are added as their unsigned 16-bit code values, so 'A' adds 65.
		/// </summary>
		internal override long Accumulate(long acc, char[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (long)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override long Accumulate(long acc, char* values, long count)
		{
			for (char* end = values + count; values < end; values++)
			{
				acc += (long)(*values);
			}
			return acc;
		}
		internal override int Accumulate(int acc, char[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (int)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override int Accumulate(int acc, char* values, long count)
		{
			for (char* end = values + count; values < end; values++)
			{
				acc += (int)(*values);
			}
			return acc;
		}
		/// <summary>
		/// In an unchecked context, chars with codes above 32767 become negative in the short cast
		/// before they are added.
		/// </summary>
		internal override short Accumulate(short acc, char[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (short)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override short Accumulate(short acc, char* values, long count)
		{
			for (char* end = values + count; values < end; values++)
			{
				acc += (short)(*values);
			}
			return acc;
		}
		internal override byte Accumulate(byte acc, char[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (byte)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override byte Accumulate(byte acc, char* values, long count)
		{
			for (char* end = values + count; values < end; values++)
			{
				acc += (byte)(*values);
			}
			return acc;
		}

		/// <summary>
		/// Char into char: codes add directly, and the total wraps modulo 65536 in an unchecked
		/// context.
		/// </summary>
		internal override char Accumulate(char acc, char[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (char)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override char Accumulate(char acc, char* values, long count)
		{
			for (char* end = values + count; values < end; values++)
			{
				acc += (char)(*values);
			}
			return acc;
		}
		internal override double Accumulate(double acc, char[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (double)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override double Accumulate(double acc, char* values, long count)
		{
			for (char* end = values + count; values < end; values++)
			{
				acc += (double)(*values);
			}
			return acc;
		}
		internal override float Accumulate(float acc, char[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (float)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override float Accumulate(float acc, char* values, long count)
		{
			for (char* end = values + count; values < end; values++)
			{
				acc += (float)(*values);
			}
			return acc;
		}
		internal override decimal Accumulate(decimal acc, char[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (decimal)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override decimal Accumulate(decimal acc, char* values, long count)
		{
			for (char* end = values + count; values < end; values++)
			{
				acc += (decimal)(*values);
			}
			return acc;
		}
		/// <summary>
		/// The source is now double. A double cast to an integer type is truncated toward zero for
		/// each element before it is added. So 2.7 + 2.7 adds 2 + 2 = 4 into a long total, not 5.
		/// </summary>
		internal override long Accumulate(long acc, double[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (long)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override long Accumulate(long acc, double* values, long count)
		{
			for (double* end = values + count; values < end; values++)
			{
				acc += (long)(*values);
			}
			return acc;
		}
		/// <summary>
		/// The same per-element truncation as the long form, now into an int total. For example,
		/// -1.9 adds -1.
		/// </summary>
		internal override int Accumulate(int acc, double[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (int)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override int Accumulate(int acc, double* values, long count)
		{
			for (double* end = values + count; values < end; values++)
			{
				acc += (int)(*values);
			}
			return acc;
		}
		internal override short Accumulate(short acc, double[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (short)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override short Accumulate(short acc, double* values, long count)
		{
			for (double* end = values + count; values < end; values++)
			{
				acc += (short)(*values);
			}
			return acc;
		}
		internal override byte Accumulate(byte acc, double[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (byte)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override byte Accumulate(byte acc, double* values, long count)
		{
			for (double* end = values + count; values < end; values++)
			{
				acc += (byte)(*values);
			}
			return acc;
		}
		internal override char Accumulate(char acc, double[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (char)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override char Accumulate(char acc, double* values, long count)
		{
			for (double* end = values + count; values < end; values++)
			{
				acc += (char)(*values);
			}
			return acc;
		}
		/// <summary>
		/// Plain double addition. A single NaN makes the total NaN, and the order of the values can
		/// change the last bits of the result.
		/// </summary>
		internal override double Accumulate(double acc, double[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (double)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override double Accumulate(double acc, double* values, long count)
		{
			for (double* end = values + count; values < end; values++)
			{
				acc += (double)(*values);
			}
			return acc;
		}
		/// <summary>
		/// Each double is narrowed to float before it is added, rounding it to about 7 significant
		/// digits.
		/// </summary>
		internal override float Accumulate(float acc, double[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (float)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override float Accumulate(float acc, double* values, long count)
		{
			for (double* end = values + count; values < end; values++)
			{
				acc += (float)(*values);
			}
			return acc;
		}

		/// <summary>
		/// The explicit conversion to decimal throws OverflowException for NaN, infinity or a
		/// magnitude beyond decimal's range, which ends the whole sum. The inner (double) cast
		/// leaves the value unchanged.
		/// </summary>
		internal override decimal Accumulate(decimal acc, double[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (decimal)(double)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override decimal Accumulate(decimal acc, double* values, long count)
		{
			for (double* end = values + count; values < end; values++)
			{
				acc += (decimal)(double)(*values);
			}
			return acc;
		}
		/// <summary>
		/// The source is now float. Casts to integer accumulators truncate toward zero per element,
		/// just as in the double-source block.
		/// </summary>
		internal override long Accumulate(long acc, float[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (long)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override long Accumulate(long acc, float* values, long count)
		{
			for (float* end = values + count; values < end; values++)
			{
				acc += (long)(*values);
			}
			return acc;
		}
		internal override int Accumulate(int acc, float[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (int)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override int Accumulate(int acc, float* values, long count)
		{
			for (float* end = values + count; values < end; values++)
			{
				acc += (int)(*values);
			}
			return acc;
		}
		internal override short Accumulate(short acc, float[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (short)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override short Accumulate(short acc, float* values, long count)
		{
			for (float* end = values + count; values < end; values++)
			{
				acc += (short)(*values);
			}
			return acc;
		}
		internal override byte Accumulate(byte acc, float[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (byte)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override byte Accumulate(byte acc, float* values, long count)
		{
			for (float* end = values + count; values < end; values++)
			{
				acc += (byte)(*values);
			}
			return acc;
		}
		internal override char Accumulate(char acc, float[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (char)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override char Accumulate(char acc, float* values, long count)
		{
			for (float* end = values + count; values < end; values++)
			{
				acc += (char)(*values);
			}
			return acc;
		}
		/// <summary>
		/// Float widens to double exactly, so only the double addition itself rounds.
		/// </summary>
		internal override double Accumulate(double acc, float[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (double)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override double Accumulate(double acc, float* values, long count)
		{
			for (float* end = values + count; values < end; values++)
			{
				acc += (double)(*values);
			}
			return acc;
		}

		/// <summary>
		/// Float into float keeps the running total at float precision throughout.
		/// </summary>
		internal override float Accumulate(float acc, float[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (float)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override float Accumulate(float acc, float* values, long count)
		{
			for (float* end = values + count; values < end; values++)
			{
				acc += (float)(*values);
			}
			return acc;
		}
		/// <summary>
		/// Conversion to decimal throws OverflowException for NaN, infinity or an out-of-range
		/// value. The inner (float) cast changes nothing.
		/// </summary>
		internal override decimal Accumulate(decimal acc, float[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (decimal)(float)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override decimal Accumulate(decimal acc, float* values, long count)
		{
			for (float* end = values + count; values < end; values++)
			{
				acc += (decimal)(float)(*values);
			}
			return acc;
		}
		/// <summary>
		/// The source is now decimal. Casting decimal to an integer type truncates toward zero, so
		/// 3.9m adds 3. Unlike the floating-point casts, it throws OverflowException whenever the
		/// value does not fit, whatever the checked context.
		/// </summary>
		internal override long Accumulate(long acc, decimal[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (long)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override long Accumulate(long acc, decimal* values, long count)
		{
			for (decimal* end = values + count; values < end; values++)
			{
				acc += (long)(*values);
			}
			return acc;
		}
		internal override int Accumulate(int acc, decimal[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (int)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override int Accumulate(int acc, decimal* values, long count)
		{
			for (decimal* end = values + count; values < end; values++)
			{
				acc += (int)(*values);
			}
			return acc;
		}
		internal override short Accumulate(short acc, decimal[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (short)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override short Accumulate(short acc, decimal* values, long count)
		{
			for (decimal* end = values + count; values < end; values++)
			{
				acc += (short)(*values);
			}
			return acc;
		}
		/// <summary>
		/// A value of 300m or -1m throws OverflowException instead of wrapping; only the later
		/// addition back into byte can wrap.
		/// </summary>
		internal override byte Accumulate(byte acc, decimal[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (byte)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override byte Accumulate(byte acc, decimal* values, long count)
		{
			for (decimal* end = values + count; values < end; values++)
			{
				acc += (byte)(*values);
			}
			return acc;
		}
		/// <summary>
		/// The decimal-to-char cast also throws OverflowException for values outside 0 to 65535,
		/// rather than wrapping.
		/// </summary>
		internal override char Accumulate(char acc, decimal[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (char)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override char Accumulate(char acc, decimal* values, long count)
		{
			for (decimal* end = values + count; values < end; values++)
			{
				acc += (char)(*values);
			}
			return acc;
		}
		/// <summary>
		/// Decimal converts to the nearest double, so a total built from many decimals can drift in
		/// its last digits. The second (double) cast changes nothing.
		/// </summary>
		internal override double Accumulate(double acc, decimal[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (double)(double)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override double Accumulate(double acc, decimal* values, long count)
		{
			for (decimal* end = values + count; values < end; values++)
			{
				acc += (double)(double)(*values);
			}
			return acc;
		}
		/// <summary>
		/// Each decimal rounds to the nearest float before it is added. The repeated (float) cast
		/// changes nothing.
		/// </summary>
		internal override float Accumulate(float acc, decimal[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (float)(float)(values[offset + i]);
			}
			return acc;
		}

		internal unsafe override float Accumulate(float acc, decimal* values, long count)
		{
			for (decimal* end = values + count; values < end; values++)
			{
				acc += (float)(float)(*values);
			}
			return acc;
		}
		/// <summary>
		/// Exact decimal addition. It throws OverflowException only if the total leaves decimal's
		/// range.
		/// </summary>
		internal override decimal Accumulate(decimal acc, decimal[] values, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				acc += (decimal)(values[offset + i]);
			}
			return acc;
		}

		/// <summary>
		/// The end pointer is typed decimal*, so each step advances 16 bytes, the size of one
		/// decimal.
		/// </summary>
		internal unsafe override decimal Accumulate(decimal acc, decimal* values, long count)
		{
			for (decimal* end = values + count; values < end; values++)
			{
				acc += (decimal)(*values);
			}
			return acc;
		}

		#endregion
	}
}
