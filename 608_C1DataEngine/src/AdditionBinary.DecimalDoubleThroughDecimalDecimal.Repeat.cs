/*
 * Adds two column buffers element by element, where the first operand is decimal and the second is
 * double, float or decimal, and stores each sum cast to the result column's element type. Each Op
 * overload first checks _allowNull. When it is set, the per-column AllowNull flags and NullValue
 * sentinels are read once before the loop, and any row where an input equals its column's sentinel
 * gets the result column's sentinel instead of a sum. Decimal-with-double sums are computed in
 * double, decimal-with-float sums in float, and decimal-only sums in decimal. Every iteration
 * polls _cancelled and returns at once, leaving later slots of res unwritten.
 */
namespace C1.DataEngine
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// Converts the decimal to double, adds in double, then truncates to a UTF-16 code unit.
        /// For example, 65.4m + 0.5 gives 65.9, stored as 'A' (65). col1, col2 and res must each
        /// hold at least count elements.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, char[] res, int count)
        {
            // _allowNull gates the whole sentinel path; when it is false, the plain loop never
            // reads AllowNull or NullValue.
            if (_allowNull)
            {
                // The flags are read once into locals, so the loop does not go back to _columns on
                // each row.
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				// The 0 placeholder for a column without nulls is never compared, because the &&
 				// in the row test short-circuits on the false flag.
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				double DoubleNull1 = AllowNull1 ? _columns[1].NullValue.doubleValue : 0;
				// The result sentinel is read once and written to every row where either input
				// matches its column's sentinel.
				char CharNull = _resultColumn.NullValue.charValue;
				for (int x = 0; x < count; x++)
				{
					// Polled on every row; a cancel stops the loop partway, so res keeps whatever
					// it already held from res[x] onward.
					if (_cancelled) return;
			        // Decimal equality is by value, so a sentinel of 0m also matches 0.00m. A
			        // match on either operand alone makes the row null.
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && DoubleNull1 == col2[x])) res[x] = CharNull;
					else res[x] = (char)((double)col1[x] + col2[x]);
				}
			}
			else for (int x = 0; x < count; x++)
			{
				// Without null handling, a row whose value equals a column's NullValue is added
				// like any other number.
				if (_cancelled) return;
				res[x] = (char)((double)col1[x] + col2[x]);
			}
        }

        /// <summary>
        /// The sum is produced in double with no further cast. A decimal such as 0.1m becomes the
        /// nearest double before the add, so the result can differ in its last bits from exact
        /// decimal addition.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				double DoubleNull1 = AllowNull1 ? _columns[1].NullValue.doubleValue : 0;
				double DoubleNull = _resultColumn.NullValue.doubleValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && DoubleNull1 == col2[x])) res[x] = DoubleNull;
					else res[x] = (double)col1[x] + col2[x];
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (double)col1[x] + col2[x];
			}
        }

        /// <summary>
        /// Adds in double and then narrows to float, so the sum is rounded once to double and once
        /// more to float.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				double DoubleNull1 = AllowNull1 ? _columns[1].NullValue.doubleValue : 0;
				float FloatNull = _resultColumn.NullValue.floatValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && DoubleNull1 == col2[x])) res[x] = FloatNull;
					else res[x] = (float)((double)col1[x] + col2[x]);
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (float)((double)col1[x] + col2[x]);
			}
        }

        /// <summary>
        /// Adds in double and converts the sum back to decimal. That last conversion throws
        /// OverflowException when the double is NaN, infinite or beyond decimal's range, which ends
        /// the loop with later slots unwritten.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				double DoubleNull1 = AllowNull1 ? _columns[1].NullValue.doubleValue : 0;
				decimal DecimalNull = _resultColumn.NullValue.decimalValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && DoubleNull1 == col2[x])) res[x] = DecimalNull;
					else res[x] = (decimal)((double)col1[x] + col2[x]);
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (decimal)((double)col1[x] + col2[x]);
			}
        }

        /// <summary>
        /// From here the second operand is float. The decimal is narrowed to float before the add,
        /// so precision is limited to float's 24-bit mantissa: 16777217m becomes 16777216f. The
        /// float sum is truncated toward zero into long, so 2.7m + 0.5f, about 3.2f, gives 3.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				float FloatNull1 = AllowNull1 ? _columns[1].NullValue.floatValue : 0;
				long LongNull = _resultColumn.NullValue.longValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && FloatNull1 == col2[x])) res[x] = LongNull;
					else res[x] = (long)((float)col1[x] + col2[x]);
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (long)((float)col1[x] + col2[x]);
			}
        }

        /// <summary>
        /// The same float addition, truncated toward zero to int. For example, -1.2m + -1.5f gives
        /// about -2.7f and then -2.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				float FloatNull1 = AllowNull1 ? _columns[1].NullValue.floatValue : 0;
				int IntNull = _resultColumn.NullValue.intValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && FloatNull1 == col2[x])) res[x] = IntNull;
					else res[x] = (int)((float)col1[x] + col2[x]);
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (int)((float)col1[x] + col2[x]);
			}
        }

        /// <summary>
        /// The float sum is truncated toward zero to short. For example, 100.9m + 20.5f gives about
        /// 121.4f and is stored as 121.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				float FloatNull1 = AllowNull1 ? _columns[1].NullValue.floatValue : 0;
				short ShortNull = _resultColumn.NullValue.shortValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && FloatNull1 == col2[x])) res[x] = ShortNull;
					else res[x] = (short)((float)col1[x] + col2[x]);
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (short)((float)col1[x] + col2[x]);
			}
        }

        /// <summary>
        /// The float sum is truncated toward zero to sbyte. For example, -3.5m + 1.0f = -2.5f is
        /// stored as -2.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				float FloatNull1 = AllowNull1 ? _columns[1].NullValue.floatValue : 0;
				sbyte SByteNull = _resultColumn.NullValue.sbyteValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && FloatNull1 == col2[x])) res[x] = SByteNull;
					else res[x] = (sbyte)((float)col1[x] + col2[x]);
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (sbyte)((float)col1[x] + col2[x]);
			}
        }

        /// <summary>
        /// The float sum is truncated to byte. For example, 200.25m + 55.5f = 255.75f, exact in
        /// float, is stored as 255.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				float FloatNull1 = AllowNull1 ? _columns[1].NullValue.floatValue : 0;
				byte ByteNull = _resultColumn.NullValue.byteValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && FloatNull1 == col2[x])) res[x] = ByteNull;
					else res[x] = (byte)((float)col1[x] + col2[x]);
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (byte)((float)col1[x] + col2[x]);
			}
        }

        /// <summary>
        /// The float sum is truncated to a char code. For example, 97.2m + 0.5f gives about 97.7f
        /// and is stored as 'a' (97).
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				float FloatNull1 = AllowNull1 ? _columns[1].NullValue.floatValue : 0;
				char CharNull = _resultColumn.NullValue.charValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && FloatNull1 == col2[x])) res[x] = CharNull;
					else res[x] = (char)((float)col1[x] + col2[x]);
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (char)((float)col1[x] + col2[x]);
			}
        }

        /// <summary>
        /// Unlike the double-operand overloads, the add happens in float and only the float sum is
        /// widened to double, so res carries float precision. 0.1m + 0.2f is stored as the double
        /// value of the float sum, not as the double nearest 0.3.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				float FloatNull1 = AllowNull1 ? _columns[1].NullValue.floatValue : 0;
				double DoubleNull = _resultColumn.NullValue.doubleValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && FloatNull1 == col2[x])) res[x] = DoubleNull;
					else res[x] = (float)col1[x] + col2[x];
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (float)col1[x] + col2[x];
			}
        }

        /// <summary>
        /// The outer cast to float changes nothing, since the float-plus-float sum is already
        /// float.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				float FloatNull1 = AllowNull1 ? _columns[1].NullValue.floatValue : 0;
				float FloatNull = _resultColumn.NullValue.floatValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && FloatNull1 == col2[x])) res[x] = FloatNull;
					else res[x] = (float)((float)col1[x] + col2[x]);
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (float)((float)col1[x] + col2[x]);
			}
        }

        /// <summary>
        /// The float sum is converted to decimal. That conversion throws OverflowException for NaN,
        /// infinity or values past decimal's range, stopping the loop at that row.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				float FloatNull1 = AllowNull1 ? _columns[1].NullValue.floatValue : 0;
				decimal DecimalNull = _resultColumn.NullValue.decimalValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && FloatNull1 == col2[x])) res[x] = DecimalNull;
					else res[x] = (decimal)((float)col1[x] + col2[x]);
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (decimal)((float)col1[x] + col2[x]);
			}
        }

        /// <summary>
        /// From here both operands are decimal, so the addition stays in decimal and throws
        /// OverflowException if the sum exceeds decimal's range. Conversion to long truncates
        /// toward zero, so 1.5m + 2.6m = 4.1m gives 4. It throws OverflowException when the
        /// truncated value does not fit in long.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				decimal DecimalNull1 = AllowNull1 ? _columns[1].NullValue.decimalValue : 0;
				long LongNull = _resultColumn.NullValue.longValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && DecimalNull1 == col2[x])) res[x] = LongNull;
					else res[x] = (long)(col1[x] + col2[x]);
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (long)(col1[x] + col2[x]);
			}
        }

        /// <summary>
        /// The decimal sum is cast to int. For example, -0.7m + -0.6m = -1.3m gives -1. A sum
        /// beyond int's range raises OverflowException, which leaves later rows unwritten.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				decimal DecimalNull1 = AllowNull1 ? _columns[1].NullValue.decimalValue : 0;
				int IntNull = _resultColumn.NullValue.intValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && DecimalNull1 == col2[x])) res[x] = IntNull;
					else res[x] = (int)(col1[x] + col2[x]);
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (int)(col1[x] + col2[x]);
			}
        }

        /// <summary>
        /// The decimal sum is truncated to short and range-checked. 32767.9m + 0m truncates to
        /// 32767 and fits, while a sum of 32768m raises OverflowException.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				decimal DecimalNull1 = AllowNull1 ? _columns[1].NullValue.decimalValue : 0;
				short ShortNull = _resultColumn.NullValue.shortValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && DecimalNull1 == col2[x])) res[x] = ShortNull;
					else res[x] = (short)(col1[x] + col2[x]);
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (short)(col1[x] + col2[x]);
			}
        }

        /// <summary>
        /// The decimal sum is truncated to sbyte. -128.9m + 0m truncates to -128 and fits, while
        /// -129m raises OverflowException.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				decimal DecimalNull1 = AllowNull1 ? _columns[1].NullValue.decimalValue : 0;
				sbyte SByteNull = _resultColumn.NullValue.sbyteValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && DecimalNull1 == col2[x])) res[x] = SByteNull;
					else res[x] = (sbyte)(col1[x] + col2[x]);
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (sbyte)(col1[x] + col2[x]);
			}
        }

        /// <summary>
        /// The decimal sum is truncated to byte. 200m + 100m = 300m is past byte's 255, so the cast
        /// raises OverflowException and ends the loop at that row.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				decimal DecimalNull1 = AllowNull1 ? _columns[1].NullValue.decimalValue : 0;
				byte ByteNull = _resultColumn.NullValue.byteValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && DecimalNull1 == col2[x])) res[x] = ByteNull;
					else res[x] = (byte)(col1[x] + col2[x]);
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (byte)(col1[x] + col2[x]);
			}
        }

        /// <summary>
        /// The decimal sum is converted to a char code by truncation. For example, 64.5m + 1m =
        /// 65.5m gives 'A'. Sums outside the char range raise OverflowException.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				decimal DecimalNull1 = AllowNull1 ? _columns[1].NullValue.decimalValue : 0;
				char CharNull = _resultColumn.NullValue.charValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && DecimalNull1 == col2[x])) res[x] = CharNull;
					else res[x] = (char)(col1[x] + col2[x]);
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (char)(col1[x] + col2[x]);
			}
        }

        /// <summary>
        /// The decimal sum is converted to double as the last step, so rounding to double happens
        /// once, after the add.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				decimal DecimalNull1 = AllowNull1 ? _columns[1].NullValue.decimalValue : 0;
				double DoubleNull = _resultColumn.NullValue.doubleValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && DecimalNull1 == col2[x])) res[x] = DoubleNull;
					else res[x] = (double)(col1[x] + col2[x]);
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (double)(col1[x] + col2[x]);
			}
        }

        /// <summary>
        /// The decimal sum is converted to float as the last step. For example, 16777216m + 1m =
        /// 16777217m rounds to 16777216f when stored.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				decimal DecimalNull1 = AllowNull1 ? _columns[1].NullValue.decimalValue : 0;
				float FloatNull = _resultColumn.NullValue.floatValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && DecimalNull1 == col2[x])) res[x] = FloatNull;
					else res[x] = (float)(col1[x] + col2[x]);
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = (float)(col1[x] + col2[x]);
			}
        }

        /// <summary>
        /// No conversion here: both operands and res are decimal, so each non-null row holds the
        /// decimal sum, which raises OverflowException only if it exceeds decimal's range. With a
        /// first-column sentinel of 5m, a row where col1 is 5.0m produces DecimalNull.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool AllowNull0 = _columns[0].AllowNull,
                     AllowNull1 = _columns[1].AllowNull;
 				decimal DecimalNull0 = AllowNull0 ? _columns[0].NullValue.decimalValue : 0;
 				decimal DecimalNull1 = AllowNull1 ? _columns[1].NullValue.decimalValue : 0;
				decimal DecimalNull = _resultColumn.NullValue.decimalValue;
				for (int x = 0; x < count; x++)
				{
					if (_cancelled) return;
			        if ((AllowNull0 && DecimalNull0 == col1[x]) || (AllowNull1 && DecimalNull1 == col2[x])) res[x] = DecimalNull;
					else res[x] = col1[x] + col2[x];
				}
			}
			else for (int x = 0; x < count; x++)
			{
				if (_cancelled) return;
				res[x] = col1[x] + col2[x];
			}
        }
    }
}
