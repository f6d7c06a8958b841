/*
 * Implements a "last value" group aggregate. Every Accumulate overload throws away the running
 * accumulator and returns the final element of the values it is given, converted to the
 * accumulator's type. Each element type has two forms. The array form reads the slice that starts
 * at offset and holds count elements. The pointer form reads count elements starting at the
 * pointer itself. Because acc is never used, a group that reaches these methods in several calls
 * ends up holding the last element of the last call.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
#pragma warning disable 1591

    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    class Last : GroupOperation
    {
        /// <summary>
        /// The constructors only forward their arguments to the matching GroupOperation constructor
        /// and set _name to "Last". The grouping may be a single Column or a MultiColumn, or the
        /// two columns may be named by string with no grouping argument.
        /// </summary>
        public Last(Column column, Column groupBy, Column resultColumn)
            : base(column, groupBy, resultColumn)
        {
            _name = "Last";
        }
        public Last(Column column, MultiColumn groupBy, Column resultColumn)
            : base(column, groupBy, resultColumn)
        {
            _name = "Last";
        }
        public Last(string column, string resultColumn)
            : base(column, resultColumn)
        {
            _name = "Last";
        }

        /// <summary>
        /// The array form returns the element at offset + count - 1, so offset 10 with count 4
        /// reads values[13]. When count is 0 or negative, the index falls back to offset and
        /// values[10] is still read. An index past the array's end raises IndexOutOfRangeException.
        /// </summary>
        internal unsafe override long Accumulate(long acc, long[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        /// <summary>
        /// The pointer form indexes from values itself, so count 4 reads values[3] and count 0
        /// reads values[0]. Pointer reads have no bounds check, so the caller must supply at least
        /// count readable elements, and at least one when count is 0.
        /// </summary>
        internal unsafe override long Accumulate(long acc, long* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Int elements widen to long with no loss. As in every overload, the previous acc plays no
        /// part in the result.
        /// </summary>
        internal unsafe override long Accumulate(long acc, int[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override long Accumulate(long acc, int* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override long Accumulate(long acc, short[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override long Accumulate(long acc, short* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override long Accumulate(long acc, byte[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override long Accumulate(long acc, byte* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// A char element becomes its UTF-16 code unit, so 'A' yields 65.
        /// </summary>
        internal unsafe override long Accumulate(long acc, char[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override long Accumulate(long acc, char* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Converting double to long drops the fraction toward zero: 2.9 gives 2 and -2.9 gives -2.
        /// What happens for NaN, infinity or values beyond the long range depends on the
        /// overflow-checking context.
        /// </summary>
        internal unsafe override long Accumulate(long acc, double[] values, int offset, int count)
        {
            return (long)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override long Accumulate(long acc, double* values, long count)
        {
            return (long)values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Float elements are truncated toward zero in the same way: 7.5f gives 7.
        /// </summary>
        internal unsafe override long Accumulate(long acc, float[] values, int offset, int count)
        {
            return (long)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override long Accumulate(long acc, float* values, long count)
        {
            return (long)values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Decimal to long also truncates toward zero (7.8m gives 7). It throws OverflowException
        /// when the value lies outside the long range, whatever the checking context.
        /// </summary>
        internal unsafe override long Accumulate(long acc, decimal[] values, int offset, int count)
        {
            return (long)values[offset + (count > 0 ? count - 1 : 0)];
        }
        /// <summary>
        /// This form reads decimals straight from native memory, so the buffer must hold values in
        /// decimal's 16-byte layout.
        /// </summary>
        internal unsafe override long Accumulate(long acc, decimal* values, long count)
        {
            return (long)values[(count > 0L ? count - 1L : 0L)];
        }

        /// <summary>
        /// With an int accumulator, long elements are narrowed. In an unchecked context only the
        /// low 32 bits survive, so 4294967297 gives 1.
        /// </summary>
        internal unsafe override int Accumulate(int acc, long[] values, int offset, int count)
        {
            return (int)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override int Accumulate(int acc, long* values, long count)
        {
            return (int)values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Element and accumulator types match here, so the last element is returned unchanged.
        /// </summary>
        internal unsafe override int Accumulate(int acc, int[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override int Accumulate(int acc, int* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Short, byte and char elements widen to int implicitly, with no cast and no loss.
        /// </summary>
        internal unsafe override int Accumulate(int acc, short[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override int Accumulate(int acc, short* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override int Accumulate(int acc, byte[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override int Accumulate(int acc, byte* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override int Accumulate(int acc, char[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override int Accumulate(int acc, char* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Double to int truncates toward zero, so 3.99 gives 3. Out-of-range values follow the
        /// overflow-checking context.
        /// </summary>
        internal unsafe override int Accumulate(int acc, double[] values, int offset, int count)
        {
            return (int)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override int Accumulate(int acc, double* values, long count)
        {
            return (int)values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override int Accumulate(int acc, float[] values, int offset, int count)
        {
            return (int)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override int Accumulate(int acc, float* values, long count)
        {
            return (int)values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Decimal to int truncates and throws OverflowException for values outside the int range.
        /// </summary>
        internal unsafe override int Accumulate(int acc, decimal[] values, int offset, int count)
        {
            return (int)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override int Accumulate(int acc, decimal* values, long count)
        {
            return (int)values[(count > 0L ? count - 1L : 0L)];
        }

        /// <summary>
        /// With a short accumulator, wider integers keep only their low 16 bits in an unchecked
        /// context, so 65537 gives 1.
        /// </summary>
        internal unsafe override short Accumulate(short acc, long[] values, int offset, int count)
        {
            return (short)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override short Accumulate(short acc, long* values, long count)
        {
            return (short)values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override short Accumulate(short acc, int[] values, int offset, int count)
        {
            return (short)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override short Accumulate(short acc, int* values, long count)
        {
            return (short)values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override short Accumulate(short acc, short[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override short Accumulate(short acc, short* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Byte elements widen to short implicitly. Every value from 0 to 255 fits.
        /// </summary>
        internal unsafe override short Accumulate(short acc, byte[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override short Accumulate(short acc, byte* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Char to short keeps the same 16 bits, so in an unchecked context U+FFFF becomes -1 and
        /// U+0041 becomes 65.
        /// </summary>
        internal unsafe override short Accumulate(short acc, char[] values, int offset, int count)
        {
            return (short)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override short Accumulate(short acc, char* values, long count)
        {
            return (short)values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Double to short truncates the fraction first, so -12.7 gives -12.
        /// </summary>
        internal unsafe override short Accumulate(short acc, double[] values, int offset, int count)
        {
            return (short)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override short Accumulate(short acc, double* values, long count)
        {
            return (short)values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override short Accumulate(short acc, float[] values, int offset, int count)
        {
            return (short)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override short Accumulate(short acc, float* values, long count)
        {
            return (short)values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Decimal to short throws OverflowException when the truncated value falls outside -32768
        /// to 32767.
        /// </summary>
        internal unsafe override short Accumulate(short acc, decimal[] values, int offset, int count)
        {
            return (short)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override short Accumulate(short acc, decimal* values, long count)
        {
            return (short)values[(count > 0L ? count - 1L : 0L)];
        }

        /// <summary>
        /// With a byte accumulator, wider integers keep their low 8 bits in an unchecked context,
        /// so 300 gives 44.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, long[] values, int offset, int count)
        {
            return (byte)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override byte Accumulate(byte acc, long* values, long count)
        {
            return (byte)values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override byte Accumulate(byte acc, int[] values, int offset, int count)
        {
            return (byte)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override byte Accumulate(byte acc, int* values, long count)
        {
            return (byte)values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// A negative short also wraps in an unchecked context, so -1 becomes 255.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, short[] values, int offset, int count)
        {
            return (byte)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override byte Accumulate(byte acc, short* values, long count)
        {
            return (byte)values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Byte to byte needs no conversion, so the last element is returned unchanged.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, byte[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override byte Accumulate(byte acc, byte* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override byte Accumulate(byte acc, char[] values, int offset, int count)
        {
            return (byte)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override byte Accumulate(byte acc, char* values, long count)
        {
            return (byte)values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Double to byte truncates first, so 200.9 gives 200.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, double[] values, int offset, int count)
        {
            return (byte)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override byte Accumulate(byte acc, double* values, long count)
        {
            return (byte)values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override byte Accumulate(byte acc, float[] values, int offset, int count)
        {
            return (byte)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override byte Accumulate(byte acc, float* values, long count)
        {
            return (byte)values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Decimal to byte truncates and then checks the range. 255.9m gives 255, while 256m or -1m
        /// throws OverflowException.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, decimal[] values, int offset, int count)
        {
            return (byte)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override byte Accumulate(byte acc, decimal* values, long count)
        {
            return (byte)values[(count > 0L ? count - 1L : 0L)];
        }

        /// <summary>
        /// With a char accumulator, a numeric element is taken as a UTF-16 code unit, so 65 yields
        /// 'A'. Long values keep their low 16 bits in an unchecked context.
        /// </summary>
        internal unsafe override char Accumulate(char acc, long[] values, int offset, int count)
        {
            return (char)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override char Accumulate(char acc, long* values, long count)
        {
            return (char)values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override char Accumulate(char acc, int[] values, int offset, int count)
        {
            return (char)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override char Accumulate(char acc, int* values, long count)
        {
            return (char)values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// In an unchecked context, a short of -1 becomes U+FFFF.
        /// </summary>
        internal unsafe override char Accumulate(char acc, short[] values, int offset, int count)
        {
            return (char)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override char Accumulate(char acc, short* values, long count)
        {
            return (char)values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override char Accumulate(char acc, byte[] values, int offset, int count)
        {
            return (char)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override char Accumulate(char acc, byte* values, long count)
        {
            return (char)values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Char to char is returned unchanged.
        /// </summary>
        internal unsafe override char Accumulate(char acc, char[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override char Accumulate(char acc, char* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Double to char truncates before taking the code unit, so 65.7 gives 'A'.
        /// </summary>
        internal unsafe override char Accumulate(char acc, double[] values, int offset, int count)
        {
            return (char)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override char Accumulate(char acc, double* values, long count)
        {
            return (char)values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override char Accumulate(char acc, float[] values, int offset, int count)
        {
            return (char)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override char Accumulate(char acc, float* values, long count)
        {
            return (char)values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Decimal to char throws OverflowException when the truncated value is outside 0 to 65535.
        /// </summary>
        internal unsafe override char Accumulate(char acc, decimal[] values, int offset, int count)
        {
            return (char)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override char Accumulate(char acc, decimal* values, long count)
        {
            return (char)values[(count > 0L ? count - 1L : 0L)];
        }

        /// <summary>
        /// With a double accumulator, long elements widen implicitly but can lose precision above
        /// 2^53: 9007199254740993 becomes 9007199254740992.
        /// </summary>
        internal unsafe override double Accumulate(double acc, long[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override double Accumulate(double acc, long* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Int, short, byte and char elements convert to double exactly.
        /// </summary>
        internal unsafe override double Accumulate(double acc, int[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override double Accumulate(double acc, int* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override double Accumulate(double acc, short[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override double Accumulate(double acc, short* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override double Accumulate(double acc, byte[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override double Accumulate(double acc, byte* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override double Accumulate(double acc, char[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override double Accumulate(double acc, char* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Double to double is returned unchanged, so a NaN or infinity that is last in the slice
        /// passes through as the result.
        /// </summary>
        internal unsafe override double Accumulate(double acc, double[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override double Accumulate(double acc, double* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Float elements widen to double exactly.
        /// </summary>
        internal unsafe override double Accumulate(double acc, float[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override double Accumulate(double acc, float* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Decimal to double rounds to the nearest double and does not throw.
        /// </summary>
        internal unsafe override double Accumulate(double acc, decimal[] values, int offset, int count)
        {
            return (double)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override double Accumulate(double acc, decimal* values, long count)
        {
            return (double)values[(count > 0L ? count - 1L : 0L)];
        }

        /// <summary>
        /// With a float accumulator, integer elements convert implicitly but round above 2^24, so
        /// 16777217 becomes 16777216.
        /// </summary>
        internal unsafe override float Accumulate(float acc, long[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override float Accumulate(float acc, long* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override float Accumulate(float acc, int[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override float Accumulate(float acc, int* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override float Accumulate(float acc, short[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override float Accumulate(float acc, short* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override float Accumulate(float acc, byte[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override float Accumulate(float acc, byte* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override float Accumulate(float acc, char[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override float Accumulate(float acc, char* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Double to float rounds to the nearest float, and magnitudes beyond the float range
        /// become infinity.
        /// </summary>
        internal unsafe override float Accumulate(float acc, double[] values, int offset, int count)
        {
            return (float)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override float Accumulate(float acc, double* values, long count)
        {
            return (float)values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Float to float is returned unchanged.
        /// </summary>
        internal unsafe override float Accumulate(float acc, float[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override float Accumulate(float acc, float* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Decimal to float rounds and does not throw, since every decimal lies within the float
        /// range.
        /// </summary>
        internal unsafe override float Accumulate(float acc, decimal[] values, int offset, int count)
        {
            return (float)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override float Accumulate(float acc, decimal* values, long count)
        {
            return (float)values[(count > 0L ? count - 1L : 0L)];
        }

        /// <summary>
        /// With a decimal accumulator, long, int, short, byte and char elements convert implicitly
        /// and exactly.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, long[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override decimal Accumulate(decimal acc, long* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override decimal Accumulate(decimal acc, int[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override decimal Accumulate(decimal acc, int* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override decimal Accumulate(decimal acc, short[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override decimal Accumulate(decimal acc, short* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override decimal Accumulate(decimal acc, byte[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override decimal Accumulate(decimal acc, byte* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
        internal unsafe override decimal Accumulate(decimal acc, char[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        /// <summary>
        /// The extra char cast leaves the element as it is, and the decimal receives its code unit,
        /// so 'A' gives 65.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, char* values, long count)
        {
            return (decimal)(char)values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Double to decimal throws OverflowException for NaN, infinity, or a magnitude beyond the
        /// decimal range.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, double[] values, int offset, int count)
        {
            return (decimal)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override decimal Accumulate(decimal acc, double* values, long count)
        {
            return (decimal)values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Float to decimal throws OverflowException for NaN, infinity, or magnitudes beyond the
        /// decimal range, which float can exceed.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, float[] values, int offset, int count)
        {
            return (decimal)values[offset + (count > 0 ? count - 1 : 0)];
        }
        internal unsafe override decimal Accumulate(decimal acc, float* values, long count)
        {
            return (decimal)values[(count > 0L ? count - 1L : 0L)];
        }
        /// <summary>
        /// Decimal to decimal is returned unchanged, so scale and precision are kept exactly.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, decimal[] values, int offset, int count)
        {
            return values[offset + (count > 0 ? count - 1 : 0)];
        }
        /// <summary>
        /// Reads the last decimal straight from the native buffer with no conversion, under the
        /// same bounds precondition as the other pointer forms.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, decimal* values, long count)
        {
            return values[(count > 0L ? count - 1L : 0L)];
        }
    }
}
