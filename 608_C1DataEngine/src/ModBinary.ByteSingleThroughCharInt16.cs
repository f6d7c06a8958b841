using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// Element-wise remainder kernels for one pair of input columns. Each Op overload fixes the
    /// left element type, the right element type and the result element type. All overloads follow
    /// the same contract: read `count` elements from col1 and col2, write `count` entries into res,
    /// and put the result column's null marker wherever either input holds its own marker.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class ModBinary : BinaryOperation
    {
        #region type-specific implementations
        /// <summary>
        /// Byte-by-float kernels. The byte is promoted to float and the remainder is taken in float
        /// arithmetic. It keeps the dividend's sign, so it is never negative, and it may have a
        /// fractional part.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, int[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                // When allow0 is false the `&&` in the loop stops before comparing, so this
                // fallback of 0 is never used to match an element.
                var na0 = allow0 ? _columns[0].NullValue.byteValue : (byte)0;
                // The float marker is matched with ==, so a NaN marker would never match any
                // element.
                var na1 = allow1 ? _columns[1].NullValue.floatValue : (float)0;
                // The result marker is read once per call rather than per element.
                var na2 = _resultColumn.NullValue.intValue;

				// _cancelled is checked before every element. When it is set, the loop stops and
				// entries from i to count-1 keep whatever they held. A count of 0 writes nothing,
				// and count must not exceed the length of any of the three arrays.
				for (int i = 0; i < count && !_cancelled; i++)
				{
                // The left marker is tested first, and `||` skips the right test once it matches.
                // Either match writes the result marker without computing the remainder, so a
                // right marker of 0 never reaches the division.
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (int)(col1[i] % col2[i]);
				}
            }
            else
            {
				// Without null handling, marker values in either column are divided like ordinary
				// numbers.
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
            }
        }
        internal override void Op(byte[] col1, float[] col2, short[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.byteValue : (byte)0;
                var na1 = allow1 ? _columns[1].NullValue.floatValue : (float)0;
                var na2 = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (short)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }
        internal override void Op(byte[] col1, float[] col2, sbyte[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.byteValue : (byte)0;
                var na1 = allow1 ? _columns[1].NullValue.floatValue : (float)0;
                var na2 = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (sbyte)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }
        internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.byteValue : (byte)0;
                var na1 = allow1 ? _columns[1].NullValue.floatValue : (float)0;
                var na2 = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (byte)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }
        internal override void Op(byte[] col1, float[] col2, char[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.byteValue : (byte)0;
                var na1 = allow1 ? _columns[1].NullValue.floatValue : (float)0;
                var na2 = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (char)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
            }
        }
        internal override void Op(byte[] col1, float[] col2, double[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.byteValue : (byte)0;
                var na1 = allow1 ? _columns[1].NullValue.floatValue : (float)0;
                var na2 = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (double)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % col2[i]);
            }
        }
        internal override void Op(byte[] col1, float[] col2, float[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.byteValue : (byte)0;
                var na1 = allow1 ? _columns[1].NullValue.floatValue : (float)0;
                var na2 = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (float)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
            }
        }
        internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.byteValue : (byte)0;
                var na1 = allow1 ? _columns[1].NullValue.floatValue : (float)0;
                var na2 = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (decimal)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Byte-by-decimal kernels. The long and decimal kernels take the remainder in decimal; the
        /// others first convert the divisor to byte and take the remainder in int arithmetic.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.byteValue : (byte)0;
                var na1 = allow1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                var na2 = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                // The marker test compares the decimal before any division, so only an exact
                // match counts. A divisor of 7.9m does not match a marker of 7m. A marked row is
                // never divided, so a marker equal to 0 cannot throw here.
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (long)(col1[i] % col2[i]);
				}
            }
            else
            {
				// With null handling off, every divisor is used. A divisor of 0 throws and ends
				// the call; entries before it are already written.
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
            }
        }
        internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.byteValue : (byte)0;
                var na1 = allow1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                var na2 = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (int)(col1[i] % (byte)col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % (byte)col2[i]);
            }
        }
        internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.byteValue : (byte)0;
                var na1 = allow1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                var na2 = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (short)(col1[i] % (byte)col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % (byte)col2[i]);
            }
        }
        internal override void Op(byte[] col1, decimal[] col2, sbyte[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.byteValue : (byte)0;
                var na1 = allow1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                var na2 = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (sbyte)(col1[i] % (byte)col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % (byte)col2[i]);
            }
        }
        internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.byteValue : (byte)0;
                var na1 = allow1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                var na2 = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (byte)(col1[i] % (byte)col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % (byte)col2[i]);
            }
        }
        internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.byteValue : (byte)0;
                var na1 = allow1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                var na2 = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (char)(col1[i] % (byte)col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % (byte)col2[i]);
            }
        }
        internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.byteValue : (byte)0;
                var na1 = allow1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                var na2 = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (double)(col1[i] % (byte)col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % (byte)col2[i]);
            }
        }
        internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.byteValue : (byte)0;
                var na1 = allow1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                var na2 = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (float)(col1[i] % (byte)col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % (byte)col2[i]);
            }
        }
        internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.byteValue : (byte)0;
                var na1 = allow1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                var na2 = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = col1[i] % col2[i];
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
        /// <summary>
        /// Char-by-long kernels. In `(long)(ulong)col1[i] % col2[i]` the casts bind to col1[i]
        /// only, so the remainder is always taken in long arithmetic. A char widens to 0..65535, so
        /// the ulong step leaves the value unchanged. A zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, long[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.longValue : (long)0;
                var na2 = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (long)(ulong)col1[i] % col2[i];
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(ulong)col1[i] % col2[i];
            }
        }
        internal override void Op(char[] col1, long[] col2, int[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.longValue : (long)0;
                var na2 = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (int)((long)(ulong)col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)((long)(ulong)col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, long[] col2, short[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.longValue : (long)0;
                var na2 = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (short)((long)(ulong)col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)((long)(ulong)col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, long[] col2, sbyte[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.longValue : (long)0;
                var na2 = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (sbyte)((long)(ulong)col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)((long)(ulong)col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, long[] col2, byte[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.longValue : (long)0;
                var na2 = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (byte)((long)(ulong)col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)((long)(ulong)col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, long[] col2, char[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.longValue : (long)0;
                var na2 = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (char)((long)(ulong)col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)((long)(ulong)col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, long[] col2, double[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.longValue : (long)0;
                var na2 = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (double)((long)(ulong)col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)((long)(ulong)col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, long[] col2, float[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.longValue : (long)0;
                var na2 = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (float)((long)(ulong)col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)((long)(ulong)col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.longValue : (long)0;
                var na2 = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (decimal)((long)(ulong)col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)((long)(ulong)col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Char-by-int kernels. The char is promoted to int. The dividend is never negative, so the
        /// int.MinValue % -1 overflow case cannot arise; only a zero divisor throws.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, long[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.intValue : (int)0;
                var na2 = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (long)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, int[] col2, int[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.intValue : (int)0;
                var na2 = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                // The remainder lies in 0..65535 whatever the divisor's sign. Example: 'z' (122) %
                // -50 = 22.
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (int)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, int[] col2, short[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.intValue : (int)0;
                var na2 = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                // Remainders above 32767 wrap in an unchecked context. Example: 40000 % 50000 =
                // 40000, which stores as -25536.
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (short)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, int[] col2, sbyte[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.intValue : (int)0;
                var na2 = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (sbyte)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, int[] col2, byte[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.intValue : (int)0;
                var na2 = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (byte)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, int[] col2, char[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.intValue : (int)0;
                var na2 = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (char)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, int[] col2, double[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.intValue : (int)0;
                var na2 = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (double)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, int[] col2, float[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.intValue : (int)0;
                var na2 = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (float)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.intValue : (int)0;
                var na2 = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (decimal)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Char-by-short kernels. Both operands are promoted to int. Because the magnitude of the
        /// divisor is at most 32768 and the dividend is never negative, the remainder lies in
        /// 0..32767. A zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, long[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.shortValue : (short)0;
                var na2 = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (long)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, short[] col2, int[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.shortValue : (short)0;
                var na2 = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (int)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, short[] col2, short[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.shortValue : (short)0;
                var na2 = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                // The remainder is at most 32767, so the short cast never wraps here. Example:
                // 40000 % -32768 = 7232.
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (short)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, short[] col2, sbyte[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.shortValue : (short)0;
                var na2 = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (sbyte)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, short[] col2, byte[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.shortValue : (short)0;
                var na2 = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (byte)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, short[] col2, char[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.shortValue : (short)0;
                var na2 = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (char)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, short[] col2, double[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.shortValue : (short)0;
                var na2 = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (double)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % col2[i]);
            }
        }
        internal override void Op(char[] col1, short[] col2, float[] res, int count)
				{
            // NOTE: IL optimization, since "if (c) {if (i)} else {}" is way more efficient then "if (c && i) {}"
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                var na0 = allow0 ? _columns[0].NullValue.charValue : (char)0;
                var na1 = allow1 ? _columns[1].NullValue.shortValue : (short)0;
                var na2 = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
                if ((allow0 && na0 == col1[i]) || (allow1 && na1 == col2[i])) 
                    res[i] = na2;
                else res[i] = (float)(col1[i] % col2[i]);
				}
            }
            else
            {
				for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
            }
        }
        #endregion type-specific implementations
    }
}
