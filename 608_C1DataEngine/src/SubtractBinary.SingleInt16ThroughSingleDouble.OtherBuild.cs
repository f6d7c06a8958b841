/*
 * Subtracts a second column from a float first column element by element, writing each difference
 * into a result array whose element type is set by the overload, from long and int down to byte
 * and char, or float, double and decimal. Each method picks one of two loops by CheckNulls. One
 * loop compares each operand with its sentinel NullValue and, on a match, writes the result's own
 * sentinel. The other loop subtracts every row. Both loops poll IsCanceled before each element and
 * return at once, so a canceled run leaves res filled only up to the row it reached. C# widens the
 * second operand to float, or both operands to double when the second is double, before
 * subtracting, and the difference is then cast to the result type.
 */
namespace C1.DataEngine
{
	internal partial class SubtractBinary : BinaryArrayOperation
	{
		#region float && ...

		/// <summary>
		/// Writes col1[i] - col2[i] for i from 0 to count - 1. Every short value widens exactly to
		/// float, so the only rounding is in the float subtraction itself; for example 5.5f - 3
		/// gives 2.5f. All three arrays must hold at least count elements or indexing throws, and a
		/// count of zero or less writes nothing.
		/// </summary>
		internal override void Apply(float[] col1, short[] col2, float[] res, int count)
		{
			var op = this;
			// CheckNulls is read once per call; when it is false, the loop below treats every
			// value as data, zeros included.
			if (op.CheckNulls)
			{
				// AllowNull decides whether an operand's sentinel is consulted at all. The 0f and
				// 0 fallbacks are never compared, because the && in the row test short-circuits
				// before reaching them.
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.Int16Value : (short)0;
				// A null row receives the result's own NullValue, typed as the result element, not
				// a value taken from either operand.
				var resultNull = op.Result.NullValue.SingleValue;
				for (var i = 0; i < count; i++)
				{
					// Cancellation is checked per element, and returning here leaves res[i] onward
					// exactly as it was before the call.
					if (op.IsCanceled)
						return;
					// && binds tighter than ||, so a row is null when operand 1 allows null and
					// equals its sentinel, or operand 2 does the same. Float equality is exact: a
					// sentinel of -1f matches only -1f, and a NaN sentinel matches no row.
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					// This is the same subtraction without sentinel tests, so a value that happens
					// to equal an operand's NullValue is subtracted like any other.
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// Subtracts in float, then converts the float difference to decimal, so the result carries
		/// only float precision. Converting a NaN or infinite difference to decimal throws
		/// OverflowException in either checked or unchecked context, and this applies to non-null
		/// rows in both loops.
		/// </summary>
		internal override void Combine(float[] col1, short[] col2, decimal[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.Int16Value : (short)0;
				// The decimal sentinel is stored as it is, with no conversion.
				var resultNull = op.Result.NullValue.DecimalValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					// For example, 10.25f - 3 = 7.25f, which converts exactly to 7.25m.
					res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Every sbyte widens exactly to float, and the float difference is then cast to long,
		/// truncating toward zero. For example, 7.9f - 2 gives 5, and -7.9f - 2 = -9.9f gives -9.
		/// NaN and differences outside long's range are cast as they stand: C# throws in a checked
		/// context and leaves the value unspecified in an unchecked one.
		/// </summary>
		internal override void Combine(float[] col1, sbyte[] col2, long[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.SByteValue : (sbyte)0;
				// The sentinel for null rows is read as a long to match res.
				var resultNull = op.Result.NullValue.Int64Value;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (long)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Uses the same float subtraction and truncation as the long overload, but stores into
		/// int. For example, 3.5f - (-4) = 7.5f gives 7.
		/// </summary>
		internal override void Combine(float[] col1, sbyte[] col2, int[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.SByteValue : (sbyte)0;
				var resultNull = op.Result.NullValue.Int32Value;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Casts the float difference to short, whose range is -32768 to 32767. For example, 40000f
		/// - 1 = 39999f lies outside that range, so its outcome depends on the checked or unchecked
		/// context, as described for the long overload.
		/// </summary>
		internal override void Combine(float[] col1, sbyte[] col2, short[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.SByteValue : (sbyte)0;
				var resultNull = op.Result.NullValue.Int16Value;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// The sbyte result holds only -128 to 127. For example, 100.5f - (-27) = 127.5f truncates
		/// to 127, which fits, while 100.5f - (-28) = 128.5f does not fit.
		/// </summary>
		internal override void Combine(float[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.SByteValue : (sbyte)0;
				var resultNull = op.Result.NullValue.SByteValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Truncation toward zero keeps differences from just above -1 up to just below 256 inside
		/// byte's range. A difference such as 5.5f - 10 = -4.5f falls outside it and is governed by
		/// the context rules of the long overload.
		/// </summary>
		internal override void Combine(float[] col1, sbyte[] col2, byte[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.SByteValue : (sbyte)0;
				var resultNull = op.Result.NullValue.ByteValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// The float difference is first cast to ushort, and that ushort is reinterpreted as a
		/// UTF-16 code unit. For example, 70.9f - 5 = 65.9f becomes 65, which is 'A'. Negative
		/// differences, or those of 65536 and above, lie outside ushort's range.
		/// </summary>
		internal override void Combine(float[] col1, sbyte[] col2, char[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.SByteValue : (sbyte)0;
				// The char sentinel is written unchanged for null rows.
				var resultNull = op.Result.NullValue.CharValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// The subtraction still happens in float, and only the float result is widened to double,
		/// exactly. For example, 0.1f - 0 is stored as 0.10000000149011612, not 0.1.
		/// </summary>
		internal override void Combine(float[] col1, sbyte[] col2, double[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.SByteValue : (sbyte)0;
				var resultNull = op.Result.NullValue.DoubleValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// The expression is already float, so the cast only pins the stored value at float
		/// precision. The results match the plain float difference of each pair.
		/// </summary>
		internal override void Combine(float[] col1, sbyte[] col2, float[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.SByteValue : (sbyte)0;
				var resultNull = op.Result.NullValue.SingleValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (float)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// As in the short-to-decimal overload, the float difference is converted, so 2.5f - (-1) =
		/// 3.5f is stored as 3.5m. A NaN or infinite difference throws.
		/// </summary>
		internal override void Combine(float[] col1, sbyte[] col2, decimal[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.SByteValue : (sbyte)0;
				var resultNull = op.Result.NullValue.DecimalValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Every byte value from 0 to 255 widens exactly to float, and the difference truncates
		/// toward zero into long. For example, 1000.75f - 255 = 745.75f gives 745.
		/// </summary>
		internal override void Combine(float[] col1, byte[] col2, long[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.ByteValue : (byte)0;
				var resultNull = op.Result.NullValue.Int64Value;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (long)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Uses the same truncation into int. For example, 12.9f - 200 = -187.1f gives -187.
		/// </summary>
		internal override void Combine(float[] col1, byte[] col2, int[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.ByteValue : (byte)0;
				var resultNull = op.Result.NullValue.Int32Value;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Casts into short. For example, 300.5f - 255 = 45.5f gives 45, and results outside -32768
		/// to 32767 follow the context rules of the earlier long overload.
		/// </summary>
		internal override void Combine(float[] col1, byte[] col2, short[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.ByteValue : (byte)0;
				var resultNull = op.Result.NullValue.Int16Value;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// A byte operand is never negative, so it can only lower col1. For example, 200f - 50 =
		/// 150f already exceeds sbyte's upper bound of 127.
		/// </summary>
		internal override void Combine(float[] col1, byte[] col2, sbyte[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.ByteValue : (byte)0;
				var resultNull = op.Result.NullValue.SByteValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// For example, 255.9f - 0 gives 255, the top of byte's range. Whenever col1 is below col2
		/// by a whole unit or more, the difference is negative and lies outside byte's range.
		/// </summary>
		internal override void Combine(float[] col1, byte[] col2, byte[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.ByteValue : (byte)0;
				var resultNull = op.Result.NullValue.ByteValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// The difference goes through ushort to char, so 97.2f - 0 becomes 97, which is 'a'. A
		/// col1 lower than col2 by a whole unit or more gives a negative value outside ushort's
		/// range.
		/// </summary>
		internal override void Combine(float[] col1, byte[] col2, char[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.ByteValue : (byte)0;
				var resultNull = op.Result.NullValue.CharValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// The float difference widens exactly to double, so precision is that of float. For
		/// example, 1.1f - 1 is stored as about 0.10000002, not 0.1.
		/// </summary>
		internal override void Combine(float[] col1, byte[] col2, double[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.ByteValue : (byte)0;
				var resultNull = op.Result.NullValue.DoubleValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// The float cast leaves the value at float precision. For example, 3.75f - 1 gives 2.75f.
		/// </summary>
		internal override void Combine(float[] col1, byte[] col2, float[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.ByteValue : (byte)0;
				var resultNull = op.Result.NullValue.SingleValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (float)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// The float difference is converted to decimal. For example, 256.5f - 255 = 1.5f gives
		/// 1.5m, and a NaN or infinite col1 throws on conversion.
		/// </summary>
		internal override void Combine(float[] col1, byte[] col2, decimal[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.ByteValue : (byte)0;
				var resultNull = op.Result.NullValue.DecimalValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// A char operand converts implicitly to float by its UTF-16 code unit value. For example,
		/// 100f - 'A' is 100 - 65 = 35f, which gives 35L.
		/// </summary>
		internal override void Combine(float[] col1, char[] col2, long[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				// The char sentinel is compared with col2[i] as char, so only the same code unit
				// marks the row null.
				var null2 = nullable2 ? op.Operands[1].NullValue.CharValue : (char)0;
				var resultNull = op.Result.NullValue.Int64Value;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (long)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Uses the same code unit arithmetic into int. For example, 97.5f - 'a' = 0.5f truncates
		/// to 0.
		/// </summary>
		internal override void Combine(float[] col1, char[] col2, int[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.CharValue : (char)0;
				var resultNull = op.Result.NullValue.Int32Value;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Casts into short. For example, 50f - 'd' is 50 - 100 = -50f, which gives -50.
		/// </summary>
		internal override void Combine(float[] col1, char[] col2, short[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.CharValue : (char)0;
				var resultNull = op.Result.NullValue.Int16Value;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Casts into sbyte. For example, 'z' is 122, so 0f - 'z' gives -122, which fits, while 0f
		/// - '{' gives -123.
		/// </summary>
		internal override void Combine(float[] col1, char[] col2, sbyte[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.CharValue : (char)0;
				var resultNull = op.Result.NullValue.SByteValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Casts into byte. For example, 300f - '0' is 300 - 48 = 252f, which gives 252.
		/// </summary>
		internal override void Combine(float[] col1, char[] col2, byte[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.CharValue : (char)0;
				var resultNull = op.Result.NullValue.ByteValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Both steps go through ushort and char, so 122f - 'a' = 25f is stored as the control
		/// character U+0019.
		/// </summary>
		internal override void Combine(float[] col1, char[] col2, char[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.CharValue : (char)0;
				var resultNull = op.Result.NullValue.CharValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// The float difference widens exactly to double. For example, 65.5f - 'A' gives 0.5.
		/// </summary>
		internal override void Combine(float[] col1, char[] col2, double[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.CharValue : (char)0;
				var resultNull = op.Result.NullValue.DoubleValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// The difference stays float. For example, 66.25f - 'B' gives 0.25f.
		/// </summary>
		internal override void Combine(float[] col1, char[] col2, float[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.CharValue : (char)0;
				var resultNull = op.Result.NullValue.SingleValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (float)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// The float difference is converted to decimal. For example, 70.5f - 'F' gives 0.5m.
		/// </summary>
		internal override void Combine(float[] col1, char[] col2, decimal[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.CharValue : (char)0;
				var resultNull = op.Result.NullValue.DecimalValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// With a double operand, col1 is widened to double and the subtraction happens in double.
		/// Unlike the other operand types, the difference is not rounded to float first. For
		/// example, 0.1f - 0.1 is about 1.49e-9, not 0, and it casts to 0L.
		/// </summary>
		internal override void Combine(float[] col1, double[] col2, long[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				// The second operand's sentinel is a double and is compared exactly against
				// col2[i].
				var null2 = nullable2 ? op.Operands[1].NullValue.DoubleValue : 0d;
				var resultNull = op.Result.NullValue.Int64Value;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (long)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Uses the same double subtraction as the long overload above, but truncates into int
		/// under this separately named override. For example, 2.5f - 0.75 = 1.75 gives 1.
		/// </summary>
		internal override void ComputeFloatDoubleToInt(float[] col1, double[] col2, int[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.DoubleValue : 0d;
				var resultNull = op.Result.NullValue.Int32Value;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Truncation is toward zero, so -2.5f - 0.75 = -3.25 gives -3, not -4.
		/// </summary>
		internal override void ComputeFloatDoubleToShort(float[] col1, double[] col2, short[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.DoubleValue : 0d;
				var resultNull = op.Result.NullValue.Int16Value;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// For example, 127.5f - 0.25 = 127.25 gives 127, the top of sbyte's range. Larger
		/// differences follow the context rules noted for the long overload.
		/// </summary>
		internal override void ComputeFloatDoubleToSByte(float[] col1, double[] col2, sbyte[] res, int count)
		{
			var op = this;
			if (op.CheckNulls)
			{
				var nullable1 = op.Operands[0].AllowNull;
				var nullable2 = op.Operands[1].AllowNull;
				var null1 = nullable1 ? op.Operands[0].NullValue.SingleValue : 0f;
				var null2 = nullable2 ? op.Operands[1].NullValue.DoubleValue : 0d;
				var resultNull = op.Result.NullValue.SByteValue;
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = resultNull;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (op.IsCanceled)
						return;
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
		}

		#endregion
	}
}
