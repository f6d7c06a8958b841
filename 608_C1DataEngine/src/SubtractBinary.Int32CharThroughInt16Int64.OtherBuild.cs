/*
 * Subtracts one typed column array from another, element by element, and writes the differences
 * into a result array of a third numeric type. Each Combine overload handles one pairing of left,
 * right and result element types. When IsDeferrableNullsEvaluationAllowed is true, an overload
 * reads each operand's AllowNull flag and NullValue sentinel from _mcType[0] and _mcType[1], and
 * the result sentinel from _mcTypeRes. It then writes that result sentinel wherever either operand
 * holds its own sentinel; otherwise it subtracts at every position. Every loop checks IsStopped
 * before each element, so a stop leaves the rest of res unwritten.
 */
using System.Reflection.Emit;



namespace C1.DataEngine
{
/// <summary>
/// The three array element types decide which overload runs. Before any call, _mcType must hold at
/// least two entries and _mcTypeRes must be set, and col1, col2 and res must each hold at least
/// count elements. A count of zero or less writes nothing.
/// </summary>
internal class SubtractBinary : BinaryArrayOperation
{
	#region Operations
	// processing simple types only here
	//column/column
	internal override void Combine(int[] col1, char[] col2, double[] res, int count)
	{
		// When this flag is false, sentinel values are subtracted like ordinary numbers and no
		// position in res receives the result sentinel.
		if (IsDeferrableNullsEvaluationAllowed)
		{
			// The flags and sentinels are read once, before the loop, so the test for each element
			// compares only locals.
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			// A column that does not allow nulls gets a sentinel of zero here. The loop tests the
			// flag first with &&, so that zero is never compared, and a real zero in the data is
			// never taken for null.
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			// The char sentinel is compared by its code unit value. A NullValue of 'A' would
			// therefore match every 65 stored in col2.
			char value1 = allow_null1 ? _mcType[1].NullValue.CharValue : '\0';
			// The marker comes from the result column's type, not from either operand, so res
			// always receives a value of its own element type.
			double nullResult = _mcTypeRes.NullValue.DoubleValue;
			// && binds tighter than ||, so the test reads "left is null or right is null", and one
			// null operand is enough to null the result. In the non-null case the char widens to
			// int: 100 - 'A' (65) = 35, stored as 35.0.
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = col1[i] - col2[i];
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = col1[i] - col2[i];
	}
	/// <summary>
	/// The int difference of the int and the char code is computed exactly, then converted to
	/// float. For example, 7 - '0' (48) = -41 becomes -41f. Differences beyond 2^24 in magnitude
	/// may round in that conversion.
	/// </summary>
	internal override void Combine(int[] col1, char[] col2, float[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			char value1 = allow_null1 ? _mcType[1].NullValue.CharValue : '\0';
			float nullResult = _mcTypeRes.NullValue.SingleValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = col1[i] - col2[i];
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = col1[i] - col2[i];
	}
	/// <summary>
	/// The subtraction runs in int arithmetic, and only the difference is cast to decimal. For
	/// example, 1000 - 'a' (97) gives 903m.
	/// </summary>
	internal override void Combine(int[] col1, char[] col2, decimal[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			char value1 = allow_null1 ? _mcType[1].NullValue.CharValue : '\0';
			decimal nullResult = _mcTypeRes.NullValue.DecimalValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (decimal)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (decimal)(col1[i] - col2[i]);
	}
	/// <summary>
	/// From here on, col2 is double. col1[i] is promoted to double, the subtraction runs in double,
	/// and the cast to long truncates toward zero: 10 - 2.5 = 7.5 becomes 7, and 1 - 3.5 = -2.5
	/// becomes -2. The double sentinel test uses exact ==.
	/// </summary>
	internal override void Combine(int[] col1, double[] col2, long[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			double value1 = allow_null1 ? _mcType[1].NullValue.DoubleValue : 0;
			long nullResult = _mcTypeRes.NullValue.Int64Value;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (long)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (long)(col1[i] - col2[i]);
	}
	/// <summary>
	/// The double difference is truncated toward zero into an int. For example, 5 - 0.9 = 4.1
	/// becomes 4.
	/// </summary>
	internal override void Combine(int[] col1, double[] col2, int[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			double value1 = allow_null1 ? _mcType[1].NullValue.DoubleValue : 0;
			int nullResult = _mcTypeRes.NullValue.Int32Value;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (int)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (int)(col1[i] - col2[i]);
	}
	/// <summary>
	/// The same double difference is cast to short, dropping the fraction. For example, 300 - 0.5 =
	/// 299.5 becomes 299.
	/// </summary>
	internal override void Combine(int[] col1, double[] col2, short[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			double value1 = allow_null1 ? _mcType[1].NullValue.DoubleValue : 0;
			short nullResult = _mcTypeRes.NullValue.Int16Value;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (short)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (short)(col1[i] - col2[i]);
	}
	/// <summary>
	/// The result is narrowed to sbyte after double subtraction. For example, 100 - 1.25 = 98.75
	/// becomes 98. The result sentinel is read through SByteValue.
	/// </summary>
	internal override void Combine(int[] col1, double[] col2, sbyte[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			double value1 = allow_null1 ? _mcType[1].NullValue.DoubleValue : 0;
			sbyte nullResult = _mcTypeRes.NullValue.SByteValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (sbyte)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (sbyte)(col1[i] - col2[i]);
	}
	/// <summary>
	/// The result is narrowed to byte after double subtraction. For example, 200 - 0.5 = 199.5
	/// becomes 199.
	/// </summary>
	internal override void Combine(int[] col1, double[] col2, byte[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			double value1 = allow_null1 ? _mcType[1].NullValue.DoubleValue : 0;
			byte nullResult = _mcTypeRes.NullValue.ByteValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (byte)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (byte)(col1[i] - col2[i]);
	}
	/// <summary>
	/// The double difference is truncated to a UTF-16 code unit. For example, 70 - 5.0 = 65.0
	/// becomes 'A'.
	/// </summary>
	internal override void Combine(int[] col1, double[] col2, char[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			double value1 = allow_null1 ? _mcType[1].NullValue.DoubleValue : 0;
			char nullResult = _mcTypeRes.NullValue.CharValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (char)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (char)(col1[i] - col2[i]);
	}
	/// <summary>
	/// The cast keeps the value unchanged, and every int converts to double exactly. For example,
	/// 2147483647 - 0.5 is stored as 2147483646.5.
	/// </summary>
	internal override void Combine(int[] col1, double[] col2, double[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			double value1 = allow_null1 ? _mcType[1].NullValue.DoubleValue : 0;
			double nullResult = _mcTypeRes.NullValue.DoubleValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (double)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (double)(col1[i] - col2[i]);
	}
	/// <summary>
	/// The subtraction runs in double and is rounded to float only once, by the cast.
	/// </summary>
	internal override void Combine(int[] col1, double[] col2, float[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			double value1 = allow_null1 ? _mcType[1].NullValue.DoubleValue : 0;
			float nullResult = _mcTypeRes.NullValue.SingleValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (float)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (float)(col1[i] - col2[i]);
	}
	/// <summary>
	/// The double difference is converted to decimal. For example, 3 - 0.25 = 2.75 becomes 2.75m.
	/// </summary>
	internal override void Combine(int[] col1, double[] col2, decimal[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			double value1 = allow_null1 ? _mcType[1].NullValue.DoubleValue : 0;
			decimal nullResult = _mcTypeRes.NullValue.DecimalValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (decimal)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (decimal)(col1[i] - col2[i]);
	}
	/// <summary>
	/// From here on, col2 is float, so col1[i] is converted to float before the subtraction. Ints
	/// beyond 2^24 in magnitude can round: 16777217 - 0f evaluates as 16777216f. The cast to long
	/// then truncates toward zero.
	/// </summary>
	internal override void Combine(int[] col1, float[] col2, long[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			float value1 = allow_null1 ? _mcType[1].NullValue.SingleValue : 0;
			long nullResult = _mcTypeRes.NullValue.Int64Value;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (long)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (long)(col1[i] - col2[i]);
	}
	/// <summary>
	/// The float difference is truncated toward zero. For example, 4 - 1.5f = 2.5f becomes 2, and
	/// -4 - 1.5f = -5.5f becomes -5.
	/// </summary>
	internal override void Combine(int[] col1, float[] col2, int[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			float value1 = allow_null1 ? _mcType[1].NullValue.SingleValue : 0;
			int nullResult = _mcTypeRes.NullValue.Int32Value;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (int)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (int)(col1[i] - col2[i]);
	}
	/// <summary>
	/// The float difference is cast to short. For example, 1000 - 0.25f = 999.75f becomes 999.
	/// </summary>
	internal override void Combine(int[] col1, float[] col2, short[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			float value1 = allow_null1 ? _mcType[1].NullValue.SingleValue : 0;
			short nullResult = _mcTypeRes.NullValue.Int16Value;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (short)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (short)(col1[i] - col2[i]);
	}
	/// <summary>
	/// The float difference is narrowed to sbyte. For example, 50 - 60.5f = -10.5f becomes -10.
	/// </summary>
	internal override void Combine(int[] col1, float[] col2, sbyte[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			float value1 = allow_null1 ? _mcType[1].NullValue.SingleValue : 0;
			sbyte nullResult = _mcTypeRes.NullValue.SByteValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (sbyte)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (sbyte)(col1[i] - col2[i]);
	}
	/// <summary>
	/// The float difference is narrowed to byte. For example, 255 - 0.5f = 254.5f becomes 254.
	/// </summary>
	internal override void Combine(int[] col1, float[] col2, byte[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			float value1 = allow_null1 ? _mcType[1].NullValue.SingleValue : 0;
			byte nullResult = _mcTypeRes.NullValue.ByteValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (byte)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (byte)(col1[i] - col2[i]);
	}
	/// <summary>
	/// The float difference becomes a char code. For example, 100 - 3f = 97f becomes 'a'.
	/// </summary>
	internal override void Combine(int[] col1, float[] col2, char[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			float value1 = allow_null1 ? _mcType[1].NullValue.SingleValue : 0;
			char nullResult = _mcTypeRes.NullValue.CharValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (char)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (char)(col1[i] - col2[i]);
	}
	/// <summary>
	/// There is no cast here. The expression is of type float and is widened to double only when it
	/// is assigned to res.
	/// </summary>
	internal override void Combine(int[] col1, float[] col2, double[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			float value1 = allow_null1 ? _mcType[1].NullValue.SingleValue : 0;
			double nullResult = _mcTypeRes.NullValue.DoubleValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = col1[i] - col2[i];
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = col1[i] - col2[i];
	}
	/// <summary>
	/// The cast applies to a value that is already a float, so it leaves the value unchanged.
	/// </summary>
	internal override void Combine(int[] col1, float[] col2, float[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			float value1 = allow_null1 ? _mcType[1].NullValue.SingleValue : 0;
			float nullResult = _mcTypeRes.NullValue.SingleValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (float)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (float)(col1[i] - col2[i]);
	}
	/// <summary>
	/// The float difference is converted to decimal. For example, 10 - 0.5f = 9.5f becomes 9.5m.
	/// </summary>
	internal override void Combine(int[] col1, float[] col2, decimal[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			float value1 = allow_null1 ? _mcType[1].NullValue.SingleValue : 0;
			decimal nullResult = _mcTypeRes.NullValue.DecimalValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (decimal)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (decimal)(col1[i] - col2[i]);
	}
	/// <summary>
	/// From here on, col2 is decimal, but each right value is first cast to int, which drops its
	/// fraction toward zero: 10 - 2.7m becomes 10 - 2 = 8, and then widens to long. A decimal
	/// outside the int range makes that cast throw OverflowException. Positions caught by the
	/// sentinel test skip the cast, because the test compares the full decimal value.
	/// </summary>
	internal override void Combine(int[] col1, decimal[] col2, long[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			decimal value1 = allow_null1 ? _mcType[1].NullValue.DecimalValue : decimal.Zero;
			long nullResult = _mcTypeRes.NullValue.Int64Value;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = col1[i] - (int)col2[i];
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = col1[i] - (int)col2[i];
	}
	/// <summary>
	/// The fraction of col2 is dropped before the subtraction. For example, 5 - (-1.9m) becomes 5 -
	/// (-1) = 6.
	/// </summary>
	internal override void Combine(int[] col1, decimal[] col2, int[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			decimal value1 = allow_null1 ? _mcType[1].NullValue.DecimalValue : decimal.Zero;
			int nullResult = _mcTypeRes.NullValue.Int32Value;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = col1[i] - (int)col2[i];
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = col1[i] - (int)col2[i];
	}
	/// <summary>
	/// The int difference of col1 and the truncated decimal is cast to short. For example, 20 -
	/// 4.5m becomes 20 - 4 = 16.
	/// </summary>
	internal override void Combine(int[] col1, decimal[] col2, short[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			decimal value1 = allow_null1 ? _mcType[1].NullValue.DecimalValue : decimal.Zero;
			short nullResult = _mcTypeRes.NullValue.Int16Value;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (short)(col1[i] - (int)col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (short)(col1[i] - (int)col2[i]);
	}
	/// <summary>
	/// The int difference is narrowed to sbyte. For example, 9 - 0.99m becomes 9 - 0 = 9.
	/// </summary>
	internal override void Combine(int[] col1, decimal[] col2, sbyte[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			decimal value1 = allow_null1 ? _mcType[1].NullValue.DecimalValue : decimal.Zero;
			sbyte nullResult = _mcTypeRes.NullValue.SByteValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (sbyte)(col1[i] - (int)col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (sbyte)(col1[i] - (int)col2[i]);
	}
	/// <summary>
	/// The int difference is narrowed to byte. For example, 128 - 27.6m becomes 128 - 27 = 101.
	/// </summary>
	internal override void Combine(int[] col1, decimal[] col2, byte[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			decimal value1 = allow_null1 ? _mcType[1].NullValue.DecimalValue : decimal.Zero;
			byte nullResult = _mcTypeRes.NullValue.ByteValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (byte)(col1[i] - (int)col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (byte)(col1[i] - (int)col2[i]);
	}
	/// <summary>
	/// The int difference becomes a char code. For example, 70 - 5.8m becomes 70 - 5 = 65, which is
	/// 'A'.
	/// </summary>
	internal override void Combine(int[] col1, decimal[] col2, char[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			decimal value1 = allow_null1 ? _mcType[1].NullValue.DecimalValue : decimal.Zero;
			char nullResult = _mcTypeRes.NullValue.CharValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (char)(col1[i] - (int)col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (char)(col1[i] - (int)col2[i]);
	}
	/// <summary>
	/// Although a double could hold a fraction, res receives the int difference, so col2's fraction
	/// never reaches it. For example, 1 - 0.5m is stored as 1.0.
	/// </summary>
	internal override void Combine(int[] col1, decimal[] col2, double[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			decimal value1 = allow_null1 ? _mcType[1].NullValue.DecimalValue : decimal.Zero;
			double nullResult = _mcTypeRes.NullValue.DoubleValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = col1[i] - (int)col2[i];
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = col1[i] - (int)col2[i];
	}
	/// <summary>
	/// The int difference is widened to float on assignment. For example, 3 - 2.99m becomes 3 - 2 =
	/// 1, stored as 1f.
	/// </summary>
	internal override void Combine(int[] col1, decimal[] col2, float[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			decimal value1 = allow_null1 ? _mcType[1].NullValue.DecimalValue : decimal.Zero;
			float nullResult = _mcTypeRes.NullValue.SingleValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = col1[i] - (int)col2[i];
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = col1[i] - (int)col2[i];
	}
	/// <summary>
	/// Even with a decimal result, col2's fraction is dropped before the subtraction. For example,
	/// 10 - 0.75m yields 10m.
	/// </summary>
	internal override void Combine(int[] col1, decimal[] col2, decimal[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			int value0 = allow_null0 ? _mcType[0].NullValue.Int32Value : 0;
			decimal value1 = allow_null1 ? _mcType[1].NullValue.DecimalValue : decimal.Zero;
			decimal nullResult = _mcTypeRes.NullValue.DecimalValue;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (decimal)(col1[i] - (int)col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (decimal)(col1[i] - (int)col2[i]);
	}
	/// <summary>
	/// From here on, col1 is short and col2 is long. col1[i] widens to long and the subtraction
	/// runs in long arithmetic, so -32768 - 1L = -32769 is stored exactly.
	/// </summary>
	internal override void Combine(short[] col1, long[] col2, long[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			short value0 = allow_null0 ? _mcType[0].NullValue.Int16Value : (short)0;
			long value1 = allow_null1 ? _mcType[1].NullValue.Int64Value : 0;
			long nullResult = _mcTypeRes.NullValue.Int64Value;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = col1[i] - col2[i];
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = col1[i] - col2[i];
	}
	/// <summary>
	/// The long difference is cast to int. For example, 100 - 40L = 60L becomes 60.
	/// </summary>
	internal override void Combine(short[] col1, long[] col2, int[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			short value0 = allow_null0 ? _mcType[0].NullValue.Int16Value : (short)0;
			long value1 = allow_null1 ? _mcType[1].NullValue.Int64Value : 0;
			int nullResult = _mcTypeRes.NullValue.Int32Value;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (int)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (int)(col1[i] - col2[i]);
	}
	/// <summary>
	/// The long difference is cast back to short. For example, 10 - 3L = 7L becomes (short)7. The
	/// result sentinel is read through Int16Value.
	/// </summary>
	internal override void Combine(short[] col1, long[] col2, short[] res, int count)
	{
		if (IsDeferrableNullsEvaluationAllowed)
		{
			bool allow_null0 = _mcType[0].AllowNull;
			bool allow_null1 = _mcType[1].AllowNull;
			short value0 = allow_null0 ? _mcType[0].NullValue.Int16Value : (short)0;
			long value1 = allow_null1 ? _mcType[1].NullValue.Int64Value : 0;
			short nullResult = _mcTypeRes.NullValue.Int16Value;
			for (int i = 0; i < count && !IsStopped; i++)
				if (allow_null0 && value0 == col1[i] || allow_null1 && value1 == col2[i])
					res[i] = nullResult;
				else
					res[i] = (short)(col1[i] - col2[i]);
		}
		else
			for (int i = 0; i < count && !IsStopped; i++)
				res[i] = (short)(col1[i] - col2[i]);
	}
	#endregion
}
}
