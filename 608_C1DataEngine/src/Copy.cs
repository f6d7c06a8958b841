/*
 * Copies one numeric or char column into a result column of any of the same nine element types.
 * process refuses string sources and otherwise hands control to the ColumnOperation2 base. The
 * ApplyValues overrides cover every source and target pair of long, int, short, sbyte, byte, char,
 * double, float and decimal. Each one forwards its pointers and count to the Utils.Copy overload
 * chosen by its two pointer types.
 */
using System;

namespace C1.DataEngine
{
    internal class Copy : ColumnOperation2
    {
        /// <summary>
        /// This constructor sets the operation name "Copy" and also passes the source column and
        /// the result column name to the base.
        /// </summary>
        public Copy(ColumnImpl column, string resultColumn)
            : base(column, resultColumn)
        {
            _name = "Copy";
        }

        /// <summary>
        /// Passes no columns to the base; the name is set the same way, so both forms report
        /// "Copy".
        /// </summary>
        public Copy()
        {
            _name = "Copy";
        }

        internal override void process()
        {
            // Only the first source column is checked, and an empty _columns array skips the check
            // instead of failing on index 0.
            if (_columns.Length > 0 && (_columns[0] is StringColumn))
            {
                // Thrown before base.process runs, so a string source never reaches any
                // ApplyValues override.
                throw new NotSupportedException("StringColumn is not supported");
            }
            base.process();
        }

        /// <summary>
        /// The source element is an 8-byte long; values is read, res is written and count is passed
        /// through unchanged. The two pointer types alone select the Utils.Copy overload at compile
        /// time, so editing a parameter type here silently reroutes the call to another overload.
        /// </summary>
        unsafe internal override void ApplyValues(long* values, long* res, long count)
        {
           // Same-type pair, where source and target elements are both 8 bytes wide.
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(long* values, int* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(long* values, short* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(long* values, sbyte* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(long* values, byte* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(long* values, char* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(long* values, double* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(long* values, float* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        /// <summary>
        /// Decimal targets close each source block; decimal is the only 16-byte element among the
        /// nine types.
        /// </summary>
        unsafe internal override void ApplyValues(long* values, decimal* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        /// <summary>
        /// Block for the int source, with 4-byte elements and one override per target type in the
        /// fixed order long, int, short, sbyte, byte, char, double, float, decimal.
        /// </summary>
        unsafe internal override void ApplyValues(int* values, long* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(int* values, int* res, long count)
        {
           // Same-type pair for int, where source and target share the element width.
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(int* values, short* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(int* values, sbyte* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(int* values, byte* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(int* values, char* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(int* values, double* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(int* values, float* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(int* values, decimal* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        /// <summary>
        /// Block for the short source, with 2-byte elements; keeping the same target order as the
        /// other blocks makes a missing pair easy to spot when comparing them.
        /// </summary>
        unsafe internal override void ApplyValues(short* values, long* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(short* values, int* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(short* values, short* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(short* values, sbyte* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(short* values, byte* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(short* values, char* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(short* values, double* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(short* values, float* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(short* values, decimal* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        /// <summary>
        /// Block for the sbyte source, with signed 1-byte elements.
        /// </summary>
        unsafe internal override void ApplyValues(sbyte* values, long* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(sbyte* values, int* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(sbyte* values, short* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(sbyte* values, sbyte* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(sbyte* values, byte* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(sbyte* values, char* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(sbyte* values, double* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(sbyte* values, float* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(sbyte* values, decimal* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        /// <summary>
        /// Block for the byte source, with unsigned 1-byte elements; it differs from the sbyte
        /// block only in the source pointer type.
        /// </summary>
        unsafe internal override void ApplyValues(byte* values, long* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(byte* values, int* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(byte* values, short* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(byte* values, sbyte* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(byte* values, byte* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(byte* values, char* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(byte* values, double* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(byte* values, float* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(byte* values, decimal* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        /// <summary>
        /// Block for the char source; char has the same 2-byte width as short but is a distinct
        /// pointer type, so char columns route through their own Utils.Copy overloads.
        /// </summary>
        unsafe internal override void ApplyValues(char* values, long* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(char* values, int* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(char* values, short* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(char* values, sbyte* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(char* values, byte* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        /// <summary>
        /// Same-type pair for char, which does not go through any numeric overload.
        /// </summary>
        unsafe internal override void ApplyValues(char* values, char* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(char* values, double* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(char* values, float* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(char* values, decimal* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        /// <summary>
        /// Block for the double source, with 8-byte floating-point elements.
        /// </summary>
        unsafe internal override void ApplyValues(double* values, long* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(double* values, int* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(double* values, short* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(double* values, sbyte* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(double* values, byte* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(double* values, char* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        /// <summary>
        /// Same-type pair for double.
        /// </summary>
        unsafe internal override void ApplyValues(double* values, double* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(double* values, float* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(double* values, decimal* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        /// <summary>
        /// Block for the float source, with 4-byte floating-point elements.
        /// </summary>
        unsafe internal override void ApplyValues(float* values, long* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(float* values, int* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(float* values, short* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(float* values, sbyte* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(float* values, byte* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(float* values, char* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(float* values, double* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(float* values, float* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(float* values, decimal* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        /// <summary>
        /// Block for the decimal source, with 16-byte elements; it completes the nine-by-nine set
        /// of 81 overrides.
        /// </summary>
        unsafe internal override void ApplyValues(decimal* values, long* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(decimal* values, int* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(decimal* values, short* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(decimal* values, sbyte* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(decimal* values, byte* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(decimal* values, char* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(decimal* values, double* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(decimal* values, float* res, long count)
        {
           Utils.Copy(values, res, count);
        }
        unsafe internal override void ApplyValues(decimal* values, decimal* res, long count)
        {
           // Decimal to decimal is the only pair in which both elements are 16 bytes wide.
           Utils.Copy(values, res, count);
        }
    }
}
