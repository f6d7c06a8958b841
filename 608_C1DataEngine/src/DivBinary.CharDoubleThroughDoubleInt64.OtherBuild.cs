/*
 * Holds element-wise division kernels: each Divide overload divides the first count entries of
 * col1 by col2, converts each quotient to the element type of res, and writes it at the same
 * index. When IgnoreNull is set, a row where either operand equals its parameter's NullValue (and
 * that parameter allows nulls) gets the result parameter's NullValue instead of a quotient. Every
 * overload reads op_params[0], op_params[1] and res_param from the base class and checks
 * _isCancellationPending before each element, so cancelling stops the loop and leaves later
 * entries of res as they were. The arithmetic type follows C# promotion: char with double divides
 * in double, char with float in float, char with decimal in decimal, and double with long in
 * double.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// The overloads are chosen by the left, right and result array types, so a caller picks the
	/// kernel by passing typed arrays. Each loop indexes col1, col2 and res up to count - 1. If
	/// count is larger than any array's length, the loop throws IndexOutOfRangeException after the
	/// earlier rows have already been written.
	/// </summary>
	internal class DivBinary : BinaryOperation
	{
		/// <summary>
		/// The char is widened to double before dividing, and the cast to long truncates toward
		/// zero. For example, 'A' (65) / 2.0 is 32.5, which is stored as 32.
		/// </summary>
		internal override void Divide(char[] col1, double[] col2, long[] res, int count)
		{
			// The null sentinels are read once before the loop, so the loop body does no parameter
			// lookups.
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				// The '\0' placeholder is only a default. When flag is false, the && below
				// short-circuits, so the placeholder is never compared against data.
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				double num = flag2 ? base.op_params[1].NullValue.Double : 0.0;
				long @long = base.res_param.NullValue.Int64;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					// The test is an exact equality on either side. A row whose char code unit
					// equals the left sentinel, or whose divisor equals the right sentinel bit for
					// bit in value, gets the result sentinel and skips the division.
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = @long;
					}
					else
					{
						// Dividing by 0.0 in double gives infinity or NaN instead of throwing
						// DivideByZeroException, so zero divisors reach the cast.
						res[i] = (long)(col1[i] / col2[i]);
					}
				}
				return;
			}
			// Without IgnoreNull, sentinel values are not treated specially and are divided like
			// any other value.
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (long)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// This is the same double division truncated toward zero into int. For example, 100 / -3.0
		/// is about -33.3, which is stored as -33.
		/// </summary>
		internal override void Divide(char[] col1, double[] col2, int[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				double num = flag2 ? base.op_params[1].NullValue.Double : 0.0;
				int @int = base.res_param.NullValue.Int32;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = @int;
					}
					else
					{
						res[i] = (int)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (int)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The double quotient is truncated into short. For example, 1000 / 4.0 is 250.0, which is
		/// stored as 250.
		/// </summary>
		internal override void Divide(char[] col1, double[] col2, short[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				double num = flag2 ? base.op_params[1].NullValue.Double : 0.0;
				short @short = base.res_param.NullValue.Int16;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = @short;
					}
					else
					{
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (short)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The double quotient is truncated into sbyte. For example, 'd' (100) / 3.0 is about 33.3,
		/// which is stored as 33.
		/// </summary>
		internal override void Divide(char[] col1, double[] col2, sbyte[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				double num = flag2 ? base.op_params[1].NullValue.Double : 0.0;
				sbyte sByte = base.res_param.NullValue.SByte;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = sByte;
					}
					else
					{
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (sbyte)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The double quotient is truncated into byte. For example, 'Z' (90) / 0.5 is 180.0, which
		/// is stored as 180.
		/// </summary>
		internal override void Divide(char[] col1, double[] col2, byte[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				double num = flag2 ? base.op_params[1].NullValue.Double : 0.0;
				byte @byte = base.res_param.NullValue.Byte;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = @byte;
					}
					else
					{
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (byte)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The quotient is truncated and stored as a UTF-16 code unit. For example, 'A' (65) / 2.0
		/// is 32.5, which is stored as 32, the space character.
		/// </summary>
		internal override void Divide(char[] col1, double[] col2, char[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				double num = flag2 ? base.op_params[1].NullValue.Double : 0.0;
				char @char = base.res_param.NullValue.Char;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = @char;
					}
					else
					{
						res[i] = (char)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (char)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// No conversion is needed because the double quotient is stored as is: 7 / 2.0 stores 3.5,
		/// and a zero divisor stores infinity or NaN.
		/// </summary>
		internal override void Divide(char[] col1, double[] col2, double[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				double num = flag2 ? base.op_params[1].NullValue.Double : 0.0;
				double @double = base.res_param.NullValue.Double;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = @double;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = col1[j] / col2[j];
			}
		}

		/// <summary>
		/// The double quotient is rounded to the nearest float. For example, 1 / 3.0 becomes
		/// 0.33333334f.
		/// </summary>
		internal override void Divide(char[] col1, double[] col2, float[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				double num = flag2 ? base.op_params[1].NullValue.Double : 0.0;
				float single = base.res_param.NullValue.Single;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = single;
					}
					else
					{
						res[i] = (float)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (float)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Converting a double to decimal throws OverflowException for NaN, for infinity, and for
		/// magnitudes beyond decimal's range. So here a divisor of 0.0 that does not match the null
		/// sentinel throws, while the other result types store a value.
		/// </summary>
		internal override void Divide(char[] col1, double[] col2, decimal[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				double num = flag2 ? base.op_params[1].NullValue.Double : 0.0;
				decimal dec = base.res_param.NullValue.Dec;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = dec;
					}
					else
					{
						res[i] = (decimal)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (decimal)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// With a float divisor, the char is widened to float and the division runs in float
		/// precision before the result is truncated to long.
		/// </summary>
		internal override void Divide(char[] col1, float[] col2, long[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				// The 0f placeholder is never compared when flag2 is false, because the &&
				// short-circuits first.
				float num = flag2 ? base.op_params[1].NullValue.Single : 0f;
				long @long = base.res_param.NullValue.Int64;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					// Float equality is exact, and NaN never equals itself. So a NaN sentinel
					// never matches any row, and such rows are divided.
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = @long;
					}
					else
					{
						res[i] = (long)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (long)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The float quotient is truncated toward zero into int. For example, 'A' (65) / 4f is
		/// 16.25, which is stored as 16.
		/// </summary>
		internal override void Divide(char[] col1, float[] col2, int[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				float num = flag2 ? base.op_params[1].NullValue.Single : 0f;
				int @int = base.res_param.NullValue.Int32;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = @int;
					}
					else
					{
						res[i] = (int)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (int)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The float quotient is truncated into short. For example, 500 / 3f is about 166.67, which
		/// is stored as 166.
		/// </summary>
		internal override void Divide(char[] col1, float[] col2, short[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				float num = flag2 ? base.op_params[1].NullValue.Single : 0f;
				short @short = base.res_param.NullValue.Int16;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = @short;
					}
					else
					{
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (short)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The float quotient is truncated into sbyte. For example, 'P' (80) / 0.8f is about 100,
		/// which is stored as 100 or 99 depending on float rounding of 0.8f.
		/// </summary>
		internal override void Divide(char[] col1, float[] col2, sbyte[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				float num = flag2 ? base.op_params[1].NullValue.Single : 0f;
				sbyte sByte = base.res_param.NullValue.SByte;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = sByte;
					}
					else
					{
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (sbyte)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The float quotient is truncated into byte. For example, 200 / 2f is 100, which is stored
		/// as 100.
		/// </summary>
		internal override void Divide(char[] col1, float[] col2, byte[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				float num = flag2 ? base.op_params[1].NullValue.Single : 0f;
				byte @byte = base.res_param.NullValue.Byte;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = @byte;
					}
					else
					{
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (byte)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The float quotient is truncated and stored as a UTF-16 code unit. For example, 'a' (97)
		/// / 1f stores 'a' unchanged.
		/// </summary>
		internal override void Divide(char[] col1, float[] col2, char[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				float num = flag2 ? base.op_params[1].NullValue.Single : 0f;
				char @char = base.res_param.NullValue.Char;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = @char;
					}
					else
					{
						res[i] = (char)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (char)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The quotient is computed in float and only then widened, so it carries float precision.
		/// For example, 1 / 3f is 0.33333334f, which widens to 0.3333333432674408 rather than
		/// 0.3333333333333333.
		/// </summary>
		internal override void Divide(char[] col1, float[] col2, double[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				float num = flag2 ? base.op_params[1].NullValue.Single : 0f;
				double @double = base.res_param.NullValue.Double;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = @double;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = col1[j] / col2[j];
			}
		}

		/// <summary>
		/// The division already yields float, so the cast adds no further rounding. For example, 7
		/// / 2f stores 3.5f.
		/// </summary>
		internal override void Divide(char[] col1, float[] col2, float[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				float num = flag2 ? base.op_params[1].NullValue.Single : 0f;
				float single = base.res_param.NullValue.Single;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = single;
					}
					else
					{
						res[i] = (float)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (float)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Converting a float to decimal throws OverflowException for NaN, for infinity, and for
		/// values beyond decimal's range. So a divisor of 0f that is not a null match throws here.
		/// </summary>
		internal override void Divide(char[] col1, float[] col2, decimal[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				float num = flag2 ? base.op_params[1].NullValue.Single : 0f;
				decimal dec = base.res_param.NullValue.Dec;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = dec;
					}
					else
					{
						res[i] = (decimal)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (decimal)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The char is widened to decimal before dividing, so the divisor keeps its fraction and
		/// may be negative. The cast truncates the quotient toward zero, so 7 / 2.9m, about 2.41,
		/// becomes 2.
		/// </summary>
		internal override void Divide(char[] col1, decimal[] col2, long[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				// The decimal.Zero placeholder matters only when the right parameter allows nulls,
				// because the && short-circuits otherwise.
				decimal num = flag2 ? base.op_params[1].NullValue.Dec : decimal.Zero;
				long @long = base.res_param.NullValue.Int64;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					// Decimal equality compares numeric value and ignores scale, so a sentinel of
					// 1m also matches a stored 1.00m.
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = @long;
					}
					else
					{
						// Only a divisor of 0m throws DivideByZeroException; 7 / 0.5m stores 14.
						res[i] = (long)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (long)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The division runs in decimal, and the conversion truncates toward zero. For example, 65
		/// / 3m is about 21.67, which is stored as 21.
		/// </summary>
		internal override void Divide(char[] col1, decimal[] col2, int[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				decimal num = flag2 ? base.op_params[1].NullValue.Dec : decimal.Zero;
				int @int = base.res_param.NullValue.Int32;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = @int;
					}
					else
					{
						// A quotient outside int's range throws OverflowException.
						res[i] = (int)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (int)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Decimal-to-short conversion truncates first, so 100 / 3m stores 33.
		/// </summary>
		internal override void Divide(char[] col1, decimal[] col2, short[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				decimal num = flag2 ? base.op_params[1].NullValue.Dec : decimal.Zero;
				short @short = base.res_param.NullValue.Int16;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = @short;
					}
					else
					{
						// The quotient can exceed short, for example 65535 / 1m; the decimal
						// conversion then throws OverflowException.
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (short)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Decimal-to-sbyte conversion throws OverflowException when the truncated quotient is
		/// outside -128 to 127. For example, 200 / 2m stores 100, but 200 / 1m throws and leaves
		/// later rows unwritten.
		/// </summary>
		internal override void Divide(char[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				decimal num = flag2 ? base.op_params[1].NullValue.Dec : decimal.Zero;
				sbyte sByte = base.res_param.NullValue.SByte;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = sByte;
					}
					else
					{
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (sbyte)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Decimal-to-byte conversion throws OverflowException when the truncated quotient is
		/// outside 0 to 255. A negative divisor such as 65 / -1m therefore throws.
		/// </summary>
		internal override void Divide(char[] col1, decimal[] col2, byte[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				decimal num = flag2 ? base.op_params[1].NullValue.Dec : decimal.Zero;
				byte @byte = base.res_param.NullValue.Byte;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = @byte;
					}
					else
					{
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (byte)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Decimal-to-char conversion throws OverflowException when the truncated quotient is
		/// outside 0 to 65535. For example, 'A' (65) / 2m stores 32, but 65 / -5m throws.
		/// </summary>
		internal override void Divide(char[] col1, decimal[] col2, char[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				decimal num = flag2 ? base.op_params[1].NullValue.Dec : decimal.Zero;
				char @char = base.res_param.NullValue.Char;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = @char;
					}
					else
					{
						res[i] = (char)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (char)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// A divisor of 0m throws DivideByZeroException before any conversion takes place.
		/// </summary>
		internal override void Divide(char[] col1, decimal[] col2, double[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				decimal num = flag2 ? base.op_params[1].NullValue.Dec : decimal.Zero;
				double @double = base.res_param.NullValue.Double;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = @double;
					}
					else
					{
						// The decimal quotient keeps its fraction before the conversion to double.
						// For example, 7 / 2m stores 3.5.
						res[i] = (double)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (double)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// A divisor of 0m throws DivideByZeroException, so unlike the float-divisor overloads, no
		/// infinity is produced here.
		/// </summary>
		internal override void Divide(char[] col1, decimal[] col2, float[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				decimal num = flag2 ? base.op_params[1].NullValue.Dec : decimal.Zero;
				float single = base.res_param.NullValue.Single;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = single;
					}
					else
					{
						// The decimal quotient is rounded to float precision.
						res[i] = (float)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (float)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The quotient keeps up to decimal's 28 to 29 significant digits. For example, 1 / 3m
		/// stores 0.3333333333333333333333333333.
		/// </summary>
		internal override void Divide(char[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				char c = flag ? base.op_params[0].NullValue.Char : '\0';
				// A right-hand sentinel of 0m that is enabled also diverts every zero divisor to
				// the result sentinel before the division can throw.
				decimal num = flag2 ? base.op_params[1].NullValue.Dec : decimal.Zero;
				decimal dec = base.res_param.NullValue.Dec;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && (int)c == (int)col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = dec;
					}
					else
					{
						// The division runs in decimal, so the fraction is kept: 7 / 2m stores
						// 3.5m.
						res[i] = (decimal)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (decimal)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The long is converted to double before dividing, so values beyond 2^53 in magnitude can
		/// lose low bits. For example, 7.5 / 2L is 3.75, which is stored as 3.
		/// </summary>
		internal override void Divide(double[] col1, long[] col2, long[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				double num = flag ? base.op_params[0].NullValue.Double : 0.0;
				// The 0L placeholder is never compared when flag2 is false, because the &&
				// short-circuits first.
				long num2 = flag2 ? base.op_params[1].NullValue.Int64 : 0L;
				long @long = base.res_param.NullValue.Int64;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					// The left check is an exact double comparison, so a value that is merely
					// close to the sentinel does not match, and a NaN sentinel matches nothing.
					// The right check compares long values exactly.
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = @long;
					}
					else
					{
						// Because the divisor is converted to double, a 0L divisor gives infinity
						// or NaN instead of the DivideByZeroException that integer division would
						// throw.
						res[i] = (long)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (long)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The double quotient is truncated toward zero into int. For example, -9.0 / 2L is -4.5,
		/// which is stored as -4.
		/// </summary>
		internal override void Divide(double[] col1, long[] col2, int[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				double num = flag ? base.op_params[0].NullValue.Double : 0.0;
				long num2 = flag2 ? base.op_params[1].NullValue.Int64 : 0L;
				int @int = base.res_param.NullValue.Int32;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = @int;
					}
					else
					{
						res[i] = (int)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (int)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The double quotient is truncated into short. For example, 1000.9 / 10L is 100.09, which
		/// is stored as 100.
		/// </summary>
		internal override void Divide(double[] col1, long[] col2, short[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				double num = flag ? base.op_params[0].NullValue.Double : 0.0;
				long num2 = flag2 ? base.op_params[1].NullValue.Int64 : 0L;
				short @short = base.res_param.NullValue.Int16;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = @short;
					}
					else
					{
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (short)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The double quotient is truncated into sbyte. For example, 50.0 / 4L is 12.5, which is
		/// stored as 12.
		/// </summary>
		internal override void Divide(double[] col1, long[] col2, sbyte[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				double num = flag ? base.op_params[0].NullValue.Double : 0.0;
				long num2 = flag2 ? base.op_params[1].NullValue.Int64 : 0L;
				sbyte sByte = base.res_param.NullValue.SByte;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = sByte;
					}
					else
					{
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (sbyte)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The double quotient is truncated into byte. For example, 255.0 / 2L is 127.5, which is
		/// stored as 127.
		/// </summary>
		internal override void Divide(double[] col1, long[] col2, byte[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				double num = flag ? base.op_params[0].NullValue.Double : 0.0;
				long num2 = flag2 ? base.op_params[1].NullValue.Int64 : 0L;
				byte @byte = base.res_param.NullValue.Byte;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = @byte;
					}
					else
					{
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (byte)(col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The double quotient is truncated and stored as a UTF-16 code unit. For example, 130.0 /
		/// 2L is 65.0, which is stored as 'A'.
		/// </summary>
		internal override void Divide(double[] col1, long[] col2, char[] res, int count)
		{
			if (this.IgnoreNull)
			{
				bool flag = base.op_params[0].AllowNull;
				bool flag2 = base.op_params[1].AllowNull;
				double num = flag ? base.op_params[0].NullValue.Double : 0.0;
				long num2 = flag2 ? base.op_params[1].NullValue.Int64 : 0L;
				char @char = base.res_param.NullValue.Char;
				for (int i = 0; i < count && !this._isCancellationPending; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = @char;
					}
					else
					{
						res[i] = (char)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !this._isCancellationPending; j++)
			{
				res[j] = (char)(col1[j] / col2[j]);
			}
		}
	}
}
