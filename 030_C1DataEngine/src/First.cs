/*
 * Computes a per-group "first value" aggregate: after each reset, the first value passed to the
 * accumulator becomes the group's result, converted to the accumulator's type. A caller resets
 * state through the InitAccumulator overload for the result type. It then feeds batches through
 * the Accumulate overload chosen by the source element type, as an array with an offset or as a
 * raw pointer. Accumulate takes the current accumulator and returns the updated one, so the
 * captured value survives only if it is passed back into the next call. One instance counter,
 * shared by every overload, records how many Accumulate calls have run since the last reset, and a
 * call writes the accumulator only while that counter is zero. Because the counter lives on the
 * instance, groups are handled one at a time with a reset between them. If two groups are
 * interleaved on one instance, the later group just keeps whatever accumulator it is handed.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Overrides the GroupOperation accumulation hooks for eight result types: long, int, short,
	/// byte, char, double, float and decimal. For each result type it takes the same eight element
	/// types, in both array and pointer form, which gives 128 Accumulate overrides and eight
	/// InitAccumulator overrides, all following one pattern.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	class First : GroupOperation
	{
		/// <summary>
		/// Counts Accumulate calls, not values, since the last InitAccumulator, so a batch of 500
		/// rows adds just 1. Every InitAccumulator overload sets it to 0 and every Accumulate
		/// overload tests and increments it, so all result types share this one counter.
		/// </summary>
		internal long _groupAccumCount;
		/// <summary>
		/// Each constructor sets _name to "First" after the base constructor runs; the overloads
		/// differ only in whether grouping is by a single Column or a MultiColumn.
		/// </summary>
		public First(Column column, Column groupBy, Column resultColumn)
			: base(column, groupBy, resultColumn)
		{ _name = "First"; }

		public First(Column column, MultiColumn groupBy, Column resultColumn)
			: base(column, groupBy, resultColumn)
		{ _name = "First"; }

		/// <summary>
		/// Name-based form: the source and result columns are passed as strings, and no grouping
		/// argument is given here.
		/// </summary>
		public First(string column, string resultColumn)
			: base(column, resultColumn)
		{ _name = "First"; }

		/// <summary>
		/// Resets the shared counter so the next Accumulate call captures its value, and seeds the
		/// result with 0. If no Accumulate call follows, 0 is the group's result, which cannot be
		/// told apart from a group whose first value really was 0.
		/// </summary>
		internal override void InitAccumulator(out long acc)
		{
			_groupAccumCount = 0;
			acc = 0;
		}

		/// <summary>
		/// Only the element at offset is read, and only on the first call after a reset; count and
		/// the rest of the batch are never read. Example: after a reset, values {7, 3, 9} with
		/// offset 1 return 3, and a later call with {5} returns the 3 it was given. If offset is
		/// outside the array on that first call, indexing throws IndexOutOfRangeException; later
		/// calls do no indexing at all.
		/// </summary>
		internal override long Accumulate(long acc, long[] values, int offset, int count)
		{
			// The counter, not the accumulator, decides whether a value has been captured, because
			// 0 is both the seed and a possible first value.
			if (_groupAccumCount == 0)
				acc = values[offset];

			// The increment runs on every call and after the test, which is what stops later
			// batches in the same group from overwriting the captured value.
			_groupAccumCount++;
			return acc;
		}

		/// <summary>
		/// Pointer form of the same rule: values is dereferenced once, so it has to point at the
		/// batch's first element with any offset already applied, and count is not read. On the
		/// first call after a reset the pointer has to be valid for at least one element.
		/// </summary>
		internal override unsafe long Accumulate(long acc, long* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override long Accumulate(long acc, int[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe long Accumulate(long acc, int* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override long Accumulate(long acc, short[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe long Accumulate(long acc, short* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override long Accumulate(long acc, byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe long Accumulate(long acc, byte* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override long Accumulate(long acc, char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe long Accumulate(long acc, char* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;
			_groupAccumCount++;
			return acc;
		}

		/// <summary>
		/// Casting double to long drops the fraction toward zero, so 2.9 becomes 2 and -2.9 becomes
		/// -2. NaN or values outside the long range give an unspecified result unless overflow
		/// checking is enabled, in which case they throw OverflowException.
		/// </summary>
		internal override long Accumulate(long acc, double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (long)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe long Accumulate(long acc, double* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (long)*values;

			_groupAccumCount++;
			return acc;
		}

		internal override long Accumulate(long acc, float[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (long)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe long Accumulate(long acc, float* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (long)*values;

			_groupAccumCount++;
			return acc;
		}

		/// <summary>
		/// An explicit decimal-to-long cast truncates, so 12.7m gives 12. It throws
		/// OverflowException when the result falls outside the long range, in checked and unchecked
		/// code alike.
		/// </summary>
		internal override long Accumulate(long acc, decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (long)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe long Accumulate(long acc, decimal* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (long)*values;

			_groupAccumCount++;
			return acc;
		}


		/// <summary>
		/// Same reset as the long form, but for an int result; an empty group yields 0.
		/// </summary>
		internal override void InitAccumulator(out int acc)
		{
			_groupAccumCount = 0;
			acc = 0;
		}

		/// <summary>
		/// Narrowing long to int keeps the low 32 bits when overflow checking is off, so 4294967297
		/// (2^32 + 1) is captured as 1.
		/// </summary>
		internal override int Accumulate(int acc, long[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (int)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe int Accumulate(int acc, long* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (int)*values;

			_groupAccumCount++;
			return acc;
		}

		internal override int Accumulate(int acc, int[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe int Accumulate(int acc, int* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override int Accumulate(int acc, short[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe int Accumulate(int acc, short* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override int Accumulate(int acc, byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe int Accumulate(int acc, byte* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override int Accumulate(int acc, char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe int Accumulate(int acc, char* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;
			_groupAccumCount++;
			return acc;
		}

		/// <summary>
		/// Double to int truncates toward zero, so 7.99 gives 7. Values outside the int range or
		/// NaN give an unspecified result in unchecked code.
		/// </summary>
		internal override int Accumulate(int acc, double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (int)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe int Accumulate(int acc, double* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (int)*values;

			_groupAccumCount++;
			return acc;
		}

		internal override int Accumulate(int acc, float[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (int)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe int Accumulate(int acc, float* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (int)*values;

			_groupAccumCount++;
			return acc;
		}

		/// <summary>
		/// Decimal to int throws OverflowException for anything outside the int range, whatever the
		/// checking context.
		/// </summary>
		internal override int Accumulate(int acc, decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (int)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe int Accumulate(int acc, decimal* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (int)*values;

			_groupAccumCount++;
			return acc;
		}


		/// <summary>
		/// Reset for a short result; an empty group yields 0.
		/// </summary>
		internal override void InitAccumulator(out short acc)
		{
			_groupAccumCount = 0;
			acc = 0;
		}

		/// <summary>
		/// Long to short keeps the low 16 bits when unchecked, so 70000 is captured as 4464 (70000
		/// - 65536).
		/// </summary>
		internal override short Accumulate(short acc, long[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (short)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe short Accumulate(short acc, long* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (short)*values;

			_groupAccumCount++;
			return acc;
		}

		internal override short Accumulate(short acc, int[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (short)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe short Accumulate(short acc, int* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (short)*values;

			_groupAccumCount++;
			return acc;
		}

		internal override short Accumulate(short acc, short[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe short Accumulate(short acc, short* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override short Accumulate(short acc, byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe short Accumulate(short acc, byte* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override short Accumulate(short acc, char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (short)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe short Accumulate(short acc, char* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (short)*values;
			_groupAccumCount++;
			return acc;
		}

		internal override short Accumulate(short acc, double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (short)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe short Accumulate(short acc, double* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (short)*values;

			_groupAccumCount++;
			return acc;
		}

		internal override short Accumulate(short acc, float[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (short)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe short Accumulate(short acc, float* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (short)*values;

			_groupAccumCount++;
			return acc;
		}

		internal override short Accumulate(short acc, decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (short)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe short Accumulate(short acc, decimal* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (short)*values;

			_groupAccumCount++;
			return acc;
		}


		/// <summary>
		/// byte.MinValue is 0, so an empty byte group yields 0, the same as the other numeric
		/// resets.
		/// </summary>
		internal override void InitAccumulator(out byte acc)
		{
			_groupAccumCount = 0;
			acc = byte.MinValue;
		}

		/// <summary>
		/// Long to byte keeps the low 8 bits when unchecked, so 300 becomes 44 and -1 becomes 255.
		/// </summary>
		internal override byte Accumulate(byte acc, long[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (byte)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe byte Accumulate(byte acc, long* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (byte)*values;

			_groupAccumCount++;
			return acc;
		}

		internal override byte Accumulate(byte acc, int[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (byte)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe byte Accumulate(byte acc, int* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (byte)*values;

			_groupAccumCount++;
			return acc;
		}

		/// <summary>
		/// Short to byte keeps the low 8 bits when unchecked: -2 becomes 254.
		/// </summary>
		internal override byte Accumulate(byte acc, short[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (byte)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe byte Accumulate(byte acc, short* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (byte)*values;

			_groupAccumCount++;
			return acc;
		}

		internal override byte Accumulate(byte acc, byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe byte Accumulate(byte acc, byte* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override byte Accumulate(byte acc, char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (byte)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe byte Accumulate(byte acc, char* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (byte)*values;

			_groupAccumCount++;
			return acc;
		}

		internal override byte Accumulate(byte acc, double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (byte)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe byte Accumulate(byte acc, double* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (byte)*values;

			_groupAccumCount++;
			return acc;
		}

		internal override byte Accumulate(byte acc, float[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (byte)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe byte Accumulate(byte acc, float* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (byte)*values;

			_groupAccumCount++;
			return acc;
		}

		/// <summary>
		/// Decimal to byte throws OverflowException for values such as 256m or -1m, whatever the
		/// checking context.
		/// </summary>
		internal override byte Accumulate(byte acc, decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (byte)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe byte Accumulate(byte acc, decimal* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (byte)*values;

			_groupAccumCount++;
			return acc;
		}


		/// <summary>
		/// char.MinValue is '\0', so an empty char group yields the code unit 0.
		/// </summary>
		internal override void InitAccumulator(out char acc)
		{
			_groupAccumCount = 0;
			acc = char.MinValue;
		}

		internal override char Accumulate(char acc, long[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (char)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe char Accumulate(char acc, long* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (char)*values;

			_groupAccumCount++;
			return acc;
		}

		/// <summary>
		/// Int to char keeps the low 16 bits when unchecked, so 65601 becomes code unit 65.
		/// </summary>
		internal override char Accumulate(char acc, int[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (char)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe char Accumulate(char acc, int* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (char)*values;

			_groupAccumCount++;
			return acc;
		}

		internal override char Accumulate(char acc, short[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (char)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe char Accumulate(char acc, short* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (char)*values;

			_groupAccumCount++;
			return acc;
		}

		internal override char Accumulate(char acc, byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (char)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe char Accumulate(char acc, byte* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (char)*values;

			_groupAccumCount++;
			return acc;
		}

		internal override char Accumulate(char acc, char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe char Accumulate(char acc, char* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		/// <summary>
		/// Double to char truncates the fraction first, so 65.9 becomes code unit 65; negative or
		/// too-large values are unspecified in unchecked code.
		/// </summary>
		internal override char Accumulate(char acc, double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (char)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe char Accumulate(char acc, double* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (char)*values;

			_groupAccumCount++;
			return acc;
		}

		internal override char Accumulate(char acc, float[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (char)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe char Accumulate(char acc, float* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (char)*values;

			_groupAccumCount++;
			return acc;
		}

		internal override char Accumulate(char acc, decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (char)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe char Accumulate(char acc, decimal* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (char)*values;

			_groupAccumCount++;
			return acc;
		}


		/// <summary>
		/// Reset for a double result; an empty group yields 0.0, not NaN.
		/// </summary>
		internal override void InitAccumulator(out double acc)
		{
			_groupAccumCount = 0;
			acc = 0;
		}

		/// <summary>
		/// Long to double is implicit but can round away low digits above 2^53: 9007199254740993 is
		/// captured as 9007199254740992.
		/// </summary>
		internal override double Accumulate(double acc, long[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe double Accumulate(double acc, long* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override double Accumulate(double acc, int[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe double Accumulate(double acc, int* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override double Accumulate(double acc, short[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe double Accumulate(double acc, short* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override double Accumulate(double acc, byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe double Accumulate(double acc, byte* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override double Accumulate(double acc, char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe double Accumulate(double acc, char* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override double Accumulate(double acc, double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe double Accumulate(double acc, double* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override double Accumulate(double acc, float[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe double Accumulate(double acc, float* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		/// <summary>
		/// Decimal to double rounds to the nearest double, so decimals with more significant digits
		/// than a double can hold lose their trailing digits.
		/// </summary>
		internal override double Accumulate(double acc, decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (double)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe double Accumulate(double acc, decimal* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (double)*values;

			_groupAccumCount++;
			return acc;
		}


		/// <summary>
		/// Reset for a float result; an empty group yields 0.
		/// </summary>
		internal override void InitAccumulator(out float acc)
		{
			_groupAccumCount = 0;
			acc = 0;
		}

		/// <summary>
		/// Long to float rounds beyond 24 bits of precision: 16777217 is captured as 16777216.
		/// </summary>
		internal override float Accumulate(float acc, long[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe float Accumulate(float acc, long* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override float Accumulate(float acc, int[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe float Accumulate(float acc, int* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override float Accumulate(float acc, short[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe float Accumulate(float acc, short* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override float Accumulate(float acc, byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe float Accumulate(float acc, byte* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override float Accumulate(float acc, char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe float Accumulate(float acc, char* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		/// <summary>
		/// Double to float rounds to the nearest float. It never throws; values beyond the float
		/// range become positive or negative infinity.
		/// </summary>
		internal override float Accumulate(float acc, double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (float)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe float Accumulate(float acc, double* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (float)*values;

			_groupAccumCount++;
			return acc;
		}

		internal override float Accumulate(float acc, float[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (float)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe float Accumulate(float acc, float* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (float)*values;

			_groupAccumCount++;
			return acc;
		}

		internal override float Accumulate(float acc, decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (float)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe float Accumulate(float acc, decimal* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (float)*values;

			_groupAccumCount++;
			return acc;
		}


		/// <summary>
		/// Reset for a decimal result; an empty group yields 0m.
		/// </summary>
		internal override void InitAccumulator(out decimal acc)
		{
			_groupAccumCount = 0;
			acc = 0;
		}

		/// <summary>
		/// Every long value fits in decimal exactly, so this capture loses nothing.
		/// </summary>
		internal override decimal Accumulate(decimal acc, long[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (decimal)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe decimal Accumulate(decimal acc, long* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override decimal Accumulate(decimal acc, int[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe decimal Accumulate(decimal acc, int* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override decimal Accumulate(decimal acc, short[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe decimal Accumulate(decimal acc, short* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override decimal Accumulate(decimal acc, byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe decimal Accumulate(decimal acc, byte* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}

		internal override decimal Accumulate(decimal acc, char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (decimal)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe decimal Accumulate(decimal acc, char* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (decimal)*values;

			_groupAccumCount++;
			return acc;
		}

		/// <summary>
		/// Double to decimal throws OverflowException for NaN, infinity, or magnitudes beyond the
		/// decimal range.
		/// </summary>
		internal override decimal Accumulate(decimal acc, double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (decimal)values[offset];

			_groupAccumCount++;
			return acc;
		}

		internal override unsafe decimal Accumulate(decimal acc, double* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (decimal)*values;

			_groupAccumCount++;
			return acc;
		}

		/// <summary>
		/// Float to decimal throws OverflowException on the same inputs as the double form: NaN,
		/// infinity and out-of-range magnitudes.
		/// </summary>
		internal override decimal Accumulate(decimal acc, float[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = (decimal)values[offset];

			_groupAccumCount++;
			return acc;
		}
		internal override unsafe decimal Accumulate(decimal acc, float* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = (decimal)*values;

			_groupAccumCount++;
			return acc;
		}

		internal override decimal Accumulate(decimal acc, decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
				acc = values[offset];

			_groupAccumCount++;
			return acc;
		}

		/// <summary>
		/// Last pointer form: values has to point at a 16-byte decimal, and only that first element
		/// is copied into the accumulator on the first call after a reset.
		/// </summary>
		internal override unsafe decimal Accumulate(decimal acc, decimal* values, long count)
		{
			if (_groupAccumCount == 0)
				acc = *values;

			_groupAccumCount++;
			return acc;
		}
	}
}
