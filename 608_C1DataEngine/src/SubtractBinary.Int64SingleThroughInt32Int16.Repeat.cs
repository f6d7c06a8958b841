/*
 * Subtracts one typed column buffer from another, element by element, with one overload for each
 * pairing of operand and result array types: long with float or decimal, and int with long, int or
 * short. Each overload writes col1[i] - col2[i] into res for rows 0 to count-1. The loop stops
 * early once the shared _cancelled flag becomes true. When _allowNull is set, a row where either
 * operand equals its column's NullValue sentinel gets the result column's NullValue instead of a
 * difference. Operands are promoted to a common arithmetic type, subtracted, then cast to the
 * result element type, so each cast's narrowing rules decide what lands in res.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Each override reads only inherited state. _columns[0] describes col1 and _columns[1]
	/// describes col2, while _resultColumn supplies the sentinel written for null rows. _allowNull
	/// and _cancelled steer the loops, and res is the only buffer written.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class SubtractBinary : BinaryOperation
	{
		/// <summary>
		/// The subtraction runs in float. The long is converted to float first, so values above
		/// 2^24 lose low digits: 16777217L - 1f gives 16777215, not 16777216. The explicit
		/// float-to-decimal conversion then throws OverflowException for NaN, infinity or
		/// magnitudes beyond the decimal range.
		/// </summary>
		internal override void  Op(long[] col1, float[] col2, decimal[] res, int count)
		{
			int i;
			// _allowNull picks one of two loops. When it is false, sentinel values in the inputs
			// are subtracted like any other number, and no row gets NullResult.
			if (_allowNull)
			{
				// Each operand column has its own flag. When a column does not allow null, its
				// sentinel is set to 0, but the short-circuit && in the row test never compares
				// it, so a real 0 in that column is still subtracted.
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				long aNull = anull ? _columns[0].NullValue.longValue : 0;
				float bNull = bnull ? _columns[1].NullValue.floatValue : 0;
				
				// Read once before the loop. Every null row receives this same value, already in
				// the result column's element type, so no cast is applied to it.
				decimal NullResult = _resultColumn.NullValue.decimalValue;
				
				// The cancellation flag is re-read before every row. If it turns true, the method
				// returns and rows i to count-1 of res keep their previous contents. count must
				// not exceed any array's length, or indexing throws; a count of 0 or less writes
				// nothing.
				for (i = 0; i < count && !_cancelled; i++)
				{
					// A row is null when either operand equals its own sentinel. The comparison is
					// exact, so only a float equal to bNull counts, and a near value is subtracted
					// normally.
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (decimal)(col1[i] - col2[i]);
	}
			}
			else
			{
	// Fast path with no sentinel tests. Every row is converted and subtracted, and only the
	// cancellation flag can stop the loop early.
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (decimal)(col1[i] - col2[i]);
	}
			}
		}
		/// <summary>
		/// Before subtracting, the (long) cast truncates the decimal toward zero, so fractions are
		/// dropped: 10 - 2.7m gives 8, and 10 - (-2.7m) gives 12. The cast throws OverflowException
		/// when the decimal lies outside the long range.
		/// </summary>
		internal override void  Op(long[] col1, decimal[] col2, long[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				long aNull = anull ? _columns[0].NullValue.longValue : 0;
				// The sentinel is compared with the untruncated decimal in col2. A row holding
				// 2.5m is null only when the sentinel equals 2.5m; a sentinel of 2m does not match
				// it, even though both truncate to 2.
				decimal bNull = bnull ? _columns[1].NullValue.decimalValue : 0;
				
				long NullResult = _resultColumn.NullValue.longValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = col1[i] - (long)col2[i];
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = col1[i] - (long)col2[i];
	}
			}
		}
		/// <summary>
		/// The difference is computed in long and then narrowed. Under default unchecked
		/// arithmetic, (int) keeps the low 32 bits: 3000000000 - 0m stores -1294967296.
		/// </summary>
		internal override void  Op(long[] col1, decimal[] col2, int[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				long aNull = anull ? _columns[0].NullValue.longValue : 0;
				decimal bNull = bnull ? _columns[1].NullValue.decimalValue : 0;
				
				int NullResult = _resultColumn.NullValue.intValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (int)(col1[i] - (long)col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (int)(col1[i] - (long)col2[i]);
	}
			}
		}
		/// <summary>
		/// (short) keeps the low 16 bits of the long difference after truncation: 40000 - 0.9m
		/// becomes 40000 - 0 and stores -25536.
		/// </summary>
		internal override void  Op(long[] col1, decimal[] col2, short[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				long aNull = anull ? _columns[0].NullValue.longValue : 0;
				decimal bNull = bnull ? _columns[1].NullValue.decimalValue : 0;
				
				short NullResult = _resultColumn.NullValue.shortValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (short)(col1[i] - (long)col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (short)(col1[i] - (long)col2[i]);
	}
			}
		}
		/// <summary>
		/// (sbyte) keeps the low 8 bits as a signed value, so 200 - 0m stores -56 and 127 - (-1m)
		/// stores -128.
		/// </summary>
		internal override void  Op(long[] col1, decimal[] col2, sbyte[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				long aNull = anull ? _columns[0].NullValue.longValue : 0;
				decimal bNull = bnull ? _columns[1].NullValue.decimalValue : 0;
				
				sbyte NullResult = _resultColumn.NullValue.sbyteValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (sbyte)(col1[i] - (long)col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (sbyte)(col1[i] - (long)col2[i]);
	}
			}
		}
		/// <summary>
		/// (byte) keeps the low 8 bits as an unsigned value, so negative differences wrap upward: 3
		/// - 5m gives -2 and stores 254.
		/// </summary>
		internal override void  Op(long[] col1, decimal[] col2, byte[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				long aNull = anull ? _columns[0].NullValue.longValue : 0;
				decimal bNull = bnull ? _columns[1].NullValue.decimalValue : 0;
				
				byte NullResult = _resultColumn.NullValue.byteValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (byte)(col1[i] - (long)col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (byte)(col1[i] - (long)col2[i]);
	}
			}
		}
		/// <summary>
		/// (char) keeps the low 16 bits as an unsigned code unit: 65 - 0m stores 'A', and 0 - 1m
		/// gives -1, which stores U+FFFF.
		/// </summary>
		internal override void  Op(long[] col1, decimal[] col2, char[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				long aNull = anull ? _columns[0].NullValue.longValue : 0;
				decimal bNull = bnull ? _columns[1].NullValue.decimalValue : 0;
				
				// The char sentinel for null rows comes from the result column. It is written
				// as-is, so it can coincide with a wrapped difference.
				char NullResult = _resultColumn.NullValue.charValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (char)(col1[i] - (long)col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (char)(col1[i] - (long)col2[i]);
	}
			}
		}
		/// <summary>
		/// The long difference converts implicitly to double. Above 2^53 the nearest double is
		/// stored: 9007199254740993 - 0m stores 9007199254740992.
		/// </summary>
		internal override void  Op(long[] col1, decimal[] col2, double[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				long aNull = anull ? _columns[0].NullValue.longValue : 0;
				decimal bNull = bnull ? _columns[1].NullValue.decimalValue : 0;
				
				double NullResult = _resultColumn.NullValue.doubleValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = col1[i] - (long)col2[i];
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = col1[i] - (long)col2[i];
	}
			}
		}
		/// <summary>
		/// The implicit long-to-float conversion keeps 24 significant bits, so 16777217 - 0m stores
		/// 16777216.
		/// </summary>
		internal override void  Op(long[] col1, decimal[] col2, float[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				long aNull = anull ? _columns[0].NullValue.longValue : 0;
				decimal bNull = bnull ? _columns[1].NullValue.decimalValue : 0;
				
				float NullResult = _resultColumn.NullValue.floatValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = col1[i] - (long)col2[i];
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = col1[i] - (long)col2[i];
	}
			}
		}
		/// <summary>
		/// Even with a decimal result, the fraction of col2 is lost, because the subtraction runs
		/// on longs after truncation: 10 - 2.7m stores 8m, not 7.3m.
		/// </summary>
		internal override void  Op(long[] col1, decimal[] col2, decimal[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				long aNull = anull ? _columns[0].NullValue.longValue : 0;
				decimal bNull = bnull ? _columns[1].NullValue.decimalValue : 0;
				
				decimal NullResult = _resultColumn.NullValue.decimalValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (decimal)(col1[i] - (long)col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (decimal)(col1[i] - (long)col2[i]);
	}
			}
		}
		/// <summary>
		/// The int operand widens to long before subtracting, so int.MinValue - 1L gives
		/// -2147483649 exactly. Only differences outside the long range wrap.
		/// </summary>
		internal override void  Op(int[] col1, long[] col2, long[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				// The long sentinel of col2 is compared directly with each col2 value; no
				// conversion takes place.
				long bNull = bnull ? _columns[1].NullValue.longValue : 0;
				
				long NullResult = _resultColumn.NullValue.longValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = col1[i] - col2[i];
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = col1[i] - col2[i];
	}
			}
		}
		/// <summary>
		/// The difference is computed in long, then (int) keeps the low 32 bits: 0 - (-2147483648L)
		/// gives 2147483648, which stores -2147483648.
		/// </summary>
		internal override void  Op(int[] col1, long[] col2, int[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				long bNull = bnull ? _columns[1].NullValue.longValue : 0;
				
				int NullResult = _resultColumn.NullValue.intValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (int)(col1[i] - col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (int)(col1[i] - col2[i]);
	}
			}
		}
		/// <summary>
		/// (short) keeps the low 16 bits of the long difference: 0 - 40000L stores 25536.
		/// </summary>
		internal override void  Op(int[] col1, long[] col2, short[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				long bNull = bnull ? _columns[1].NullValue.longValue : 0;
				
				short NullResult = _resultColumn.NullValue.shortValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (short)(col1[i] - col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (short)(col1[i] - col2[i]);
	}
			}
		}
		/// <summary>
		/// (sbyte) keeps the low 8 bits: 0 - 129L gives -129 and stores 127.
		/// </summary>
		internal override void  Op(int[] col1, long[] col2, sbyte[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				long bNull = bnull ? _columns[1].NullValue.longValue : 0;
				
				sbyte NullResult = _resultColumn.NullValue.sbyteValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (sbyte)(col1[i] - col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (sbyte)(col1[i] - col2[i]);
	}
			}
		}
		/// <summary>
		/// (byte) keeps the low 8 bits, so 0 - 1L stores 255 and 300 - 0L stores 44.
		/// </summary>
		internal override void  Op(int[] col1, long[] col2, byte[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				long bNull = bnull ? _columns[1].NullValue.longValue : 0;
				
				byte NullResult = _resultColumn.NullValue.byteValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (byte)(col1[i] - col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (byte)(col1[i] - col2[i]);
	}
			}
		}
		/// <summary>
		/// (char) keeps the low 16 bits: 65536 - 0L stores U+0000, which is the same code unit as a
		/// true difference of 0.
		/// </summary>
		internal override void  Op(int[] col1, long[] col2, char[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				long bNull = bnull ? _columns[1].NullValue.longValue : 0;
				
				char NullResult = _resultColumn.NullValue.charValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (char)(col1[i] - col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (char)(col1[i] - col2[i]);
	}
			}
		}
		/// <summary>
		/// The long difference converts implicitly to double. Any difference within ±2^53 is stored
		/// exactly.
		/// </summary>
		internal override void  Op(int[] col1, long[] col2, double[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				long bNull = bnull ? _columns[1].NullValue.longValue : 0;
				
				double NullResult = _resultColumn.NullValue.doubleValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = col1[i] - col2[i];
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = col1[i] - col2[i];
	}
			}
		}
		/// <summary>
		/// The long difference converts to float with 24 significant bits: 16777217 - 0L stores
		/// 16777216.
		/// </summary>
		internal override void  Op(int[] col1, long[] col2, float[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				long bNull = bnull ? _columns[1].NullValue.longValue : 0;
				
				float NullResult = _resultColumn.NullValue.floatValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = col1[i] - col2[i];
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = col1[i] - col2[i];
	}
			}
		}
		/// <summary>
		/// Converting a long to decimal is exact, so the stored value equals the long difference
		/// for every row.
		/// </summary>
		internal override void  Op(int[] col1, long[] col2, decimal[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				long bNull = bnull ? _columns[1].NullValue.longValue : 0;
				
				decimal NullResult = _resultColumn.NullValue.decimalValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (decimal)(col1[i] - col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (decimal)(col1[i] - col2[i]);
	}
			}
		}
		/// <summary>
		/// Both operands are int, so the subtraction runs in int and wraps before the result is
		/// widened. Under unchecked arithmetic, int.MinValue - 1 stores 2147483647, not
		/// -2147483649.
		/// </summary>
		internal override void  Op(int[] col1, int[] col2, long[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				int bNull = bnull ? _columns[1].NullValue.intValue : 0;
				
				long NullResult = _resultColumn.NullValue.longValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = col1[i] - col2[i];
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = col1[i] - col2[i];
	}
			}
		}
		/// <summary>
		/// All three types match, so the int difference is stored directly and wraps on overflow as
		/// above.
		/// </summary>
		internal override void  Op(int[] col1, int[] col2, int[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				int bNull = bnull ? _columns[1].NullValue.intValue : 0;
				
				int NullResult = _resultColumn.NullValue.intValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = col1[i] - col2[i];
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = col1[i] - col2[i];
	}
			}
		}
		/// <summary>
		/// (short) keeps the low 16 bits of the int difference: 100000 - 0 stores -31072.
		/// </summary>
		internal override void  Op(int[] col1, int[] col2, short[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				int bNull = bnull ? _columns[1].NullValue.intValue : 0;
				
				short NullResult = _resultColumn.NullValue.shortValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (short)(col1[i] - col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (short)(col1[i] - col2[i]);
	}
			}
		}
		/// <summary>
		/// (sbyte) keeps the low 8 bits: 128 - 0 stores -128, and -129 - 0 stores 127.
		/// </summary>
		internal override void  Op(int[] col1, int[] col2, sbyte[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				int bNull = bnull ? _columns[1].NullValue.intValue : 0;
				
				sbyte NullResult = _resultColumn.NullValue.sbyteValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (sbyte)(col1[i] - col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (sbyte)(col1[i] - col2[i]);
	}
			}
		}
		/// <summary>
		/// (byte) keeps the low 8 bits: 0 - 1 stores 255.
		/// </summary>
		internal override void  Op(int[] col1, int[] col2, byte[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				int bNull = bnull ? _columns[1].NullValue.intValue : 0;
				
				byte NullResult = _resultColumn.NullValue.byteValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (byte)(col1[i] - col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (byte)(col1[i] - col2[i]);
	}
			}
		}
		/// <summary>
		/// (char) keeps the low 16 bits as an unsigned code unit: 0 - 1 stores U+FFFF.
		/// </summary>
		internal override void  Op(int[] col1, int[] col2, char[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				int bNull = bnull ? _columns[1].NullValue.intValue : 0;
				
				char NullResult = _resultColumn.NullValue.charValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (char)(col1[i] - col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (char)(col1[i] - col2[i]);
	}
			}
		}
		/// <summary>
		/// Every int is exact as a double, but an overflowing difference has already wrapped in int
		/// before the conversion: int.MinValue - 1 stores 2147483647.0.
		/// </summary>
		internal override void  Op(int[] col1, int[] col2, double[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				int bNull = bnull ? _columns[1].NullValue.intValue : 0;
				
				double NullResult = _resultColumn.NullValue.doubleValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = col1[i] - col2[i];
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = col1[i] - col2[i];
	}
			}
		}
		/// <summary>
		/// The int difference converts to float, and magnitudes above 2^24 are rounded: 16777217 -
		/// 0 stores 16777216.
		/// </summary>
		internal override void  Op(int[] col1, int[] col2, float[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				int bNull = bnull ? _columns[1].NullValue.intValue : 0;
				
				float NullResult = _resultColumn.NullValue.floatValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = col1[i] - col2[i];
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = col1[i] - col2[i];
	}
			}
		}
		/// <summary>
		/// The int difference converts to decimal exactly, but any int overflow has already wrapped
		/// before the conversion.
		/// </summary>
		internal override void  Op(int[] col1, int[] col2, decimal[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				int bNull = bnull ? _columns[1].NullValue.intValue : 0;
				
				decimal NullResult = _resultColumn.NullValue.decimalValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (decimal)(col1[i] - col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (decimal)(col1[i] - col2[i]);
	}
			}
		}
		/// <summary>
		/// col2 is promoted from short to int, so the subtraction is int arithmetic that wraps
		/// before widening to long: int.MinValue - (short)1 stores 2147483647.
		/// </summary>
		internal override void  Op(int[] col1, short[] col2, long[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				// The explicit (short) on the 0 keeps both branches of the conditional short. With
				// a plain 0 the conditional would be typed int and could not be assigned to a
				// short.
				short bNull = bnull ? _columns[1].NullValue.shortValue : (short) 0;
				
				long NullResult = _resultColumn.NullValue.longValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = col1[i] - col2[i];
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = col1[i] - col2[i];
	}
			}
		}
		/// <summary>
		/// The short operand widens to int and the int difference is stored unchanged, wrapping on
		/// overflow: int.MaxValue - (short)(-1) stores int.MinValue.
		/// </summary>
		internal override void  Op(int[] col1, short[] col2, int[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				short bNull = bnull ? _columns[1].NullValue.shortValue : (short) 0;
				
				int NullResult = _resultColumn.NullValue.intValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = col1[i] - col2[i];
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = col1[i] - col2[i];
	}
			}
		}
		/// <summary>
		/// (short) keeps the low 16 bits of the int difference: 70000 - 0 stores 4464.
		/// </summary>
		internal override void  Op(int[] col1, short[] col2, short[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				short bNull = bnull ? _columns[1].NullValue.shortValue : (short) 0;
				
				short NullResult = _resultColumn.NullValue.shortValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (short)(col1[i] - col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (short)(col1[i] - col2[i]);
	}
			}
		}
		/// <summary>
		/// (sbyte) keeps the low 8 bits: 0 - (short)200 gives -200 and stores 56.
		/// </summary>
		internal override void  Op(int[] col1, short[] col2, sbyte[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				short bNull = bnull ? _columns[1].NullValue.shortValue : (short) 0;
				
				sbyte NullResult = _resultColumn.NullValue.sbyteValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (sbyte)(col1[i] - col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (sbyte)(col1[i] - col2[i]);
	}
			}
		}
		/// <summary>
		/// (byte) keeps the low 8 bits: 1 - (short)2 stores 255.
		/// </summary>
		internal override void  Op(int[] col1, short[] col2, byte[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				short bNull = bnull ? _columns[1].NullValue.shortValue : (short) 0;
				
				byte NullResult = _resultColumn.NullValue.byteValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (byte)(col1[i] - col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (byte)(col1[i] - col2[i]);
	}
			}
		}
		/// <summary>
		/// (char) keeps the low 16 bits as an unsigned code unit: 0 - (short)1 stores U+FFFF.
		/// </summary>
		internal override void  Op(int[] col1, short[] col2, char[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				short bNull = bnull ? _columns[1].NullValue.shortValue : (short) 0;
				
				// The result column's char sentinel is written for null rows and may equal a code
				// unit produced by a wrapped difference.
				char NullResult = _resultColumn.NullValue.charValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = (char)(col1[i] - col2[i]);
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = (char)(col1[i] - col2[i]);
	}
			}
		}
		/// <summary>
		/// The int difference, already wrapped if it overflowed, converts to double exactly.
		/// </summary>
		internal override void  Op(int[] col1, short[] col2, double[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				short bNull = bnull ? _columns[1].NullValue.shortValue : (short) 0;
				
				double NullResult = _resultColumn.NullValue.doubleValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = col1[i] - col2[i];
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = col1[i] - col2[i];
	}
			}
		}
		/// <summary>
		/// The int difference converts to float, so magnitudes above 2^24 are rounded: 16777217 -
		/// (short)0 stores 16777216.
		/// </summary>
		internal override void  Op(int[] col1, short[] col2, float[] res, int count)
		{
			int i;
			if (_allowNull)
			{
				bool anull = _columns[0].AllowNull;
				bool bnull = _columns[1].AllowNull;
				
				int aNull = anull ? _columns[0].NullValue.intValue : 0;
				short bNull = bnull ? _columns[1].NullValue.shortValue : (short) 0;
				
				float NullResult = _resultColumn.NullValue.floatValue;
				
				for (i = 0; i < count && !_cancelled; i++)
				{
					if ((anull && aNull == col1[i])
					 || (bnull && bNull == col2[i])
					    )
						res[i] = NullResult;
					else
			res[i] = col1[i] - col2[i];
	}
			}
			else
			{
	for (i = 0; i < count && !_cancelled; i++)
	{
						res[i] = col1[i] - col2[i];
	}
			}
		}
	}
}
