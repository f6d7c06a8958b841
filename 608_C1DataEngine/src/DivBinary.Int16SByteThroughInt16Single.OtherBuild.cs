/*
 * Divides a column of short values element by element by a column of sbyte, byte, char, double or
 * float values, writing each quotient into a result array of another numeric or char type. The
 * overload that runs is picked by the static types of the three arrays, and every overload has the
 * same shape. When _usenx is set, the null flags and sentinels of both arguments (_fargs[0],
 * _fargs[1]) and the destination sentinel (_destNullValue) are read once per block. Any element
 * whose operand equals an enabled sentinel then gets the destination sentinel instead of a
 * quotient. Otherwise every element is divided directly, and both loops poll IsCancelled before
 * each element.
 */
namespace C1.DataEngine
{
	internal partial class DivBinary : BinaryArrayOperation
	{
		/// <summary>
		/// Short by sbyte into decimal: both operands promote to int, so the quotient is an int
		/// truncated toward zero before it widens to decimal. For example, -7 and 2 give -3, not
		/// -3.5. A zero divisor that the null test does not catch throws DivideByZeroException and
		/// leaves the rest of res unwritten.
		/// </summary>
		internal override void ProcessBlock(short[] col1, sbyte[] col2, decimal[] res, int count)
		{
			// _usenx picks the null-aware loop; the else branch divides every element without
			// consulting any sentinel.
			if (_usenx)
			{
				// The flags and sentinels are read once before the loop rather than per element.
				// For an argument without nulls the sentinel is set to zero, but it is never
				// compared, because the && short-circuits on the false flag.
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				sbyte fa_1 = fa_1nl
					? _fargs[1].NullValue.SByteValue
					: (sbyte)0;
				// nv is the value written for any element treated as null, already in the result
				// type.
				decimal nv = _destNullValue.NullValue.DecimalValue;
				for (int i = 0; i < count; i++)
				{
					// Tested before each element, so a cancelled block returns with res written
					// only below index i; later entries keep whatever they held before the call.
					if (IsCancelled)
					{
						return;
					}

					// The sentinel test runs before the division, so an element whose divisor
					// equals a zero null sentinel yields nv instead of throwing. A match in either
					// column is enough.
					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						// Example: 10 and -3 give the int -3, stored as -3m.
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				// Unguarded path: values equal to a sentinel are divided like any other number.
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// Short by byte into long. A byte divisor from 1 to 255 keeps the int quotient within
		/// -32768..32767, so the widening to long never loses anything; a zero divisor still
		/// throws.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, long[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				byte fa_1 = fa_1nl
					? _fargs[1].NullValue.ByteValue
					: (byte)0;
				long nv = _destNullValue.NullValue.Int64Value;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					// Each sentinel is compared only with its own column, so the short sentinel
					// and the byte sentinel are independent.
					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// The int quotient is stored in int with no conversion; 100 and 7 give 14.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, int[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				byte fa_1 = fa_1nl
					? _fargs[1].NullValue.ByteValue
					: (byte)0;
				int nv = _destNullValue.NullValue.Int32Value;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// The cast back to short never changes the value here, since dividing by a byte of at
		/// least 1 cannot raise the magnitude: -32768 / 1 is still -32768.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, short[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				byte fa_1 = fa_1nl
					? _fargs[1].NullValue.ByteValue
					: (byte)0;
				short nv = _destNullValue.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The sbyte cast keeps the low 8 bits when the quotient lies outside -128..127 in an
		/// unchecked context: 300 / 1 = 300 becomes 44.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				byte fa_1 = fa_1nl
					? _fargs[1].NullValue.ByteValue
					: (byte)0;
				sbyte nv = _destNullValue.NullValue.SByteValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						// Likewise -200 / 1 stores 56.
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// In an unchecked context negative quotients wrap: -10 / 2 = -5 becomes 251, and 600 / 2 =
		/// 300 becomes 44.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, byte[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				byte fa_1 = fa_1nl
					? _fargs[1].NullValue.ByteValue
					: (byte)0;
				byte nv = _destNullValue.NullValue.ByteValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
		internal override void ProcessBlock(short[] col1, byte[] col2, char[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				byte fa_1 = fa_1nl
					? _fargs[1].NullValue.ByteValue
					: (byte)0;
				char nv = _destNullValue.NullValue.CharValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = (char)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Integer division happens before the widening to double: 7 / 2 stores 3.0, not 3.5.
		/// Because the division is done in int, a zero divisor throws rather than giving infinity.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, double[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				byte fa_1 = fa_1nl
					? _fargs[1].NullValue.ByteValue
					: (byte)0;
				double nv = _destNullValue.NullValue.DoubleValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// Same truncation as the double overload: -9 / 4 stores -2f.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, float[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				byte fa_1 = fa_1nl
					? _fargs[1].NullValue.ByteValue
					: (byte)0;
				float nv = _destNullValue.NullValue.SingleValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// A byte divisor with a larger magnitude than the dividend gives zero: -1 / 255 stores 0m.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				byte fa_1 = fa_1nl
					? _fargs[1].NullValue.ByteValue
					: (byte)0;
				decimal nv = _destNullValue.NullValue.DecimalValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// The char divisor promotes to its code unit (0..65535) as an int, so 100 / 'A' is 100 /
		/// 65 = 1. Any code unit above 32768 makes every quotient 0, and a '\0' divisor throws
		/// unless caught as null.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, long[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				// '\0' is only a placeholder when the second argument has no nulls; the false flag
				// keeps it from ever being compared.
				char fa_1 = fa_1nl
					? _fargs[1].NullValue.CharValue
					: '\0';
				long nv = _destNullValue.NullValue.Int64Value;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// The result stays in int, and the divisor is a code unit, not a digit: 1000 / '2' is 1000
		/// / 50 = 20.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, int[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				char fa_1 = fa_1nl
					? _fargs[1].NullValue.CharValue
					: '\0';
				int nv = _destNullValue.NullValue.Int32Value;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// With a char divisor of at least 1 the quotient's magnitude never exceeds the dividend's,
		/// so the short cast leaves it unchanged.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, short[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				char fa_1 = fa_1nl
					? _fargs[1].NullValue.CharValue
					: '\0';
				short nv = _destNullValue.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Quotients outside -128..127 wrap in an unchecked context: 5000 / '2' = 100 fits, but
		/// 10000 / '2' = 200 becomes -56.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				char fa_1 = fa_1nl
					? _fargs[1].NullValue.CharValue
					: '\0';
				sbyte nv = _destNullValue.NullValue.SByteValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Negative quotients wrap in an unchecked context: -100 / '2' = -2 becomes 254.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, byte[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				char fa_1 = fa_1nl
					? _fargs[1].NullValue.CharValue
					: '\0';
				byte nv = _destNullValue.NullValue.ByteValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
		internal override void ProcessBlock(short[] col1, char[] col2, char[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				char fa_1 = fa_1nl
					? _fargs[1].NullValue.CharValue
					: '\0';
				char nv = _destNullValue.NullValue.CharValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = (char)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Integer division precedes the widening to double: -5000 / '2' gives -100 and stores
		/// -100.0, and 60 / '2' stores 1.0, not 1.2.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, double[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				char fa_1 = fa_1nl
					? _fargs[1].NullValue.CharValue
					: '\0';
				double nv = _destNullValue.NullValue.DoubleValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// As with double, the fraction is dropped before the conversion: 75 / '2' stores 1f.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, float[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				char fa_1 = fa_1nl
					? _fargs[1].NullValue.CharValue
					: '\0';
				float nv = _destNullValue.NullValue.SingleValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// The decimal receives the truncated int quotient exactly: 99 / '2' stores 1m.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, decimal[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				char fa_1 = fa_1nl
					? _fargs[1].NullValue.CharValue
					: '\0';
				decimal nv = _destNullValue.NullValue.DecimalValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// With a double divisor the short converts to double and the division is floating point,
		/// so a zero divisor gives infinity or NaN instead of throwing. The long cast then
		/// truncates toward zero: 7 / 2.0 = 3.5 stores 3. Converting NaN or an infinity to long
		/// gives an unspecified value in an unchecked context.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, long[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				// The (double)0 placeholder, like the others, is read only when the flag is set.
				double fa_1 = fa_1nl
					? _fargs[1].NullValue.DoubleValue
					: (double)0;
				long nv = _destNullValue.NullValue.Int64Value;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					// Equality on doubles is exact, and a NaN sentinel would never match, since
					// NaN compares unequal to every value, itself included.
					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = (long)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncation is toward zero, not downward: -7 / 2.0 = -3.5 stores -3.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, int[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				double fa_1 = fa_1nl
					? _fargs[1].NullValue.DoubleValue
					: (double)0;
				int nv = _destNullValue.NullValue.Int32Value;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = (int)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// A fractional divisor can push the quotient past the short range: 30000 / 0.5 = 60000
		/// converts to an unspecified value in an unchecked context.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, short[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				double fa_1 = fa_1nl
					? _fargs[1].NullValue.DoubleValue
					: (double)0;
				short nv = _destNullValue.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// 100 / 0.5 = 200 is outside the sbyte range, so its conversion is unspecified in an
		/// unchecked context; 100 / 4.0 = 25 stores 25.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				double fa_1 = fa_1nl
					? _fargs[1].NullValue.DoubleValue
					: (double)0;
				sbyte nv = _destNullValue.NullValue.SByteValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncation happens before the range check, so -1 / 2.0 = -0.5 becomes 0 and fits in a
		/// byte, while -1 / 0.5 = -2 does not fit.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, byte[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				double fa_1 = fa_1nl
					? _fargs[1].NullValue.DoubleValue
					: (double)0;
				byte nv = _destNullValue.NullValue.ByteValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The double first converts to ushort, truncating toward zero, and is then reinterpreted
		/// as a code unit: 130 / 2.0 = 65.0 becomes 'A'.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, char[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				double fa_1 = fa_1nl
					? _fargs[1].NullValue.DoubleValue
					: (double)0;
				char nv = _destNullValue.NullValue.CharValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = (char)(ushort)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (char)(ushort)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The double cast changes nothing, since the quotient is already double. A zero divisor
		/// that is not treated as null stores infinity, or NaN for 0 / 0.0.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, double[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				double fa_1 = fa_1nl
					? _fargs[1].NullValue.DoubleValue
					: (double)0;
				double nv = _destNullValue.NullValue.DoubleValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						// Example: 1 / 4.0 stores 0.25.
						res[i] = (double)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (double)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The quotient is computed in double and then rounded to the nearest float; values beyond
		/// the float range become infinity.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, float[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				double fa_1 = fa_1nl
					? _fargs[1].NullValue.DoubleValue
					: (double)0;
				float nv = _destNullValue.NullValue.SingleValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = (float)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// A decimal cast of a double throws OverflowException when the quotient is NaN, infinite
		/// or beyond the decimal range. An unguarded zero divisor therefore fails here, although
		/// the double overload does not.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, decimal[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				double fa_1 = fa_1nl
					? _fargs[1].NullValue.DoubleValue
					: (double)0;
				decimal nv = _destNullValue.NullValue.DecimalValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						// Example: 1 / 8.0 = 0.125 stores 0.125m.
						res[i] = (decimal)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// With a float divisor the short converts exactly to float and the division is done in
		/// float: 7 / 2f = 3.5f stores 3. A zero divisor gives infinity or NaN, whose long
		/// conversion is unspecified in an unchecked context.
		/// </summary>
		internal override void ProcessBlock(short[] col1, float[] col2, long[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				// As in the other overloads, the placeholder is never compared when AllowNull is
				// false.
				float fa_1 = fa_1nl
					? _fargs[1].NullValue.SingleValue
					: (float)0;
				long nv = _destNullValue.NullValue.Int64Value;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					// Float equality is exact, so a sentinel matches only a bit-for-bit equal
					// value other than NaN.
					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = (long)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncation toward zero again: -9 / 2f = -4.5f stores -4.
		/// </summary>
		internal override void ProcessBlock(short[] col1, float[] col2, int[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				float fa_1 = fa_1nl
					? _fargs[1].NullValue.SingleValue
					: (float)0;
				int nv = _destNullValue.NullValue.Int32Value;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = (int)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// A fractional float divisor can exceed the short range: 20000 / 0.5f = 40000 has no
		/// defined short value in an unchecked context.
		/// </summary>
		internal override void ProcessBlock(short[] col1, float[] col2, short[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				float fa_1 = fa_1nl
					? _fargs[1].NullValue.SingleValue
					: (float)0;
				short nv = _destNullValue.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// 64 / 0.25f = 256 lies outside -128..127 and so converts to an unspecified sbyte in an
		/// unchecked context; 64 / 2f stores 32.
		/// </summary>
		internal override void ProcessBlock(short[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				float fa_1 = fa_1nl
					? _fargs[1].NullValue.SingleValue
					: (float)0;
				sbyte nv = _destNullValue.NullValue.SByteValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncation precedes the range check: 255 / 2f = 127.5f stores 127, and -3 / 4f = -0.75f
		/// becomes 0.
		/// </summary>
		internal override void ProcessBlock(short[] col1, float[] col2, byte[] res, int count)
		{
			if (_usenx)
			{
				bool fa_0nl = _fargs[0].AllowNull;
				bool fa_1nl = _fargs[1].AllowNull;
				short fa_0 = fa_0nl
					? _fargs[0].NullValue.Int16Value
					: (short)0;
				float fa_1 = fa_1nl
					? _fargs[1].NullValue.SingleValue
					: (float)0;
				byte nv = _destNullValue.NullValue.ByteValue;
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					if ((fa_0nl && fa_0 == col1[i]) ||
						(fa_1nl && fa_1 == col2[i]))
					{ res[i] = nv; }
					else
					{
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				// Unguarded path: a zero in col2 produces infinity or NaN, and the byte conversion
				// of those is unspecified in an unchecked context.
				for (int i = 0; i < count; i++)
				{
					if (IsCancelled)
					{
						return;
					}

					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
	}
}
