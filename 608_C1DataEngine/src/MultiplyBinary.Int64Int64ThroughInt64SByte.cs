namespace C1.DataEngine
{
	/// <summary>
	/// Multiplies a long first column by a long, int, short or sbyte second column, one row at a
	/// time, into one of nine result types. Every product is computed in 64-bit long arithmetic, so
	/// the result type only decides how that long is narrowed or converted.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
	[SmartAssembly.Attributes.DoNotObfuscateType]
#endif
	internal partial class MultiplyBinary : BinaryOperation
	{
		public MultiplyBinary(ColumnImpl column1, ColumnImpl column2, string resultColumn) : base(column1, column2, resultColumn)
		{
			// Both constructors set the same name, so an instance reports it however it was built.
			_name = "MultiplyBinary";
		}

		public MultiplyBinary() : base()
		{
			_name = "MultiplyBinary";
		}

		#region Operation with long

		/// <summary>
		/// long * long into long, with no narrowing beyond the long wrap itself.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, long[] res, int count)
		{
			// When _allowNull is false no marker checks run at all, and every value is multiplied
			// as it stands.
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				// When a column does not allow nulls its marker is set to 0 only as a filler. The
				// allowNull1 test in the loop short-circuits first, so a genuine 0 is never taken
				// for null.
				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;

				// Markers are read once before the loop rather than on every row.
				long nullresValue = _resultColumn.NullValue.longValue;

				// _cancelled is checked before every row. Once it is set, rows from that index up
				// to count are left unwritten, so res holds a partial result. A count of zero or
				// less writes nothing, and each array must hold at least count items.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The null test runs before the multiply, so a marker value never reaches a
					// product. If either side is null, the result marker is written even when the
					// other value is ordinary.
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					// In an unchecked context a product beyond the long range wraps silently, e.g.
					// 2^62 * 4 = 2^64 gives 0.
					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// long * long narrowed to int.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;

				int nullresValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					// The product is formed in long and then cut to its low 32 bits, e.g.
					// 3,000,000,000 * 4 = 12,000,000,000 becomes -884,901,888.
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * long narrowed to short.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;

				short nullresValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					// Keeps the low 16 bits, e.g. 300 * 200 = 60,000 becomes -5,536.
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * long narrowed to sbyte.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;

				sbyte nullresValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					// Keeps the low 8 bits as signed, e.g. 20 * 10 = 200 becomes -56.
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * long narrowed to byte.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;

				byte nullresValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					// Keeps the low 8 bits as unsigned, e.g. 20 * 13 = 260 becomes 4, and -1
					// becomes 255.
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * long narrowed to a char code unit.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;

				char nullresValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					// Keeps the low 16 bits, e.g. 70,000 becomes 4,464, and -1 becomes 65,535.
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * long converted to double.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;

				double nullresValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					// double holds integers exactly only up to 2^53; larger products round to the
					// nearest double after any long wrap has already happened.
					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// long * long converted to float.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;

				float nullresValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					// float holds integers exactly only up to 2^24 = 16,777,216, e.g. 4,097 *
					// 4,097 = 16,785,409 is stored as 16,785,408.
					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// long * long converted to decimal.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;

				decimal nullresValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					// long to decimal is exact, but the product has already wrapped in long, so
					// decimal's wider range does not help.
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}


		#endregion

		#region Operation with int

		/// <summary>
		/// col2 is widened to long before the multiply, so int operands cannot overflow at 32 bits,
		/// e.g. int.MaxValue * 2 = 4,294,967,294 fits in long.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				// The int marker is compared with int values, so the null test is exact in the
				// column's own type.
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;

				long nullresValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// long * int narrowed to int; wraps as in the long * long int overload.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;

				int nullresValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * int narrowed to short; only the low 16 bits survive.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;

				short nullresValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * int narrowed to sbyte; only the low 8 bits survive, signed.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;

				sbyte nullresValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * int narrowed to byte; only the low 8 bits survive, unsigned.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;

				byte nullresValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * int narrowed to a char code unit.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;

				char nullresValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * int converted to double; exact only up to 2^53.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;

				double nullresValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// long * int converted to float; exact only up to 2^24.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;

				float nullresValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// long * int converted to decimal after any long wrap.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;

				decimal nullresValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}


		#endregion

		#region Operation with short

		/// <summary>
		/// long * short into long; the short operand widens to long first.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				// The (short)0 cast makes both branches short; with a plain 0 the conditional
				// would be int and could not be assigned to short.
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;

				long nullresValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// long * short narrowed to int.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;

				int nullresValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * short narrowed to short, e.g. 300 * 200 becomes -5,536.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;

				short nullresValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * short narrowed to sbyte.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;

				sbyte nullresValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * short narrowed to byte.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;

				byte nullresValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * short narrowed to a char code unit.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;

				char nullresValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * short converted to double.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;

				double nullresValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// long * short converted to float.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;

				float nullresValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// long * short converted to decimal after any long wrap.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;

				decimal nullresValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}


		#endregion

		#region Operation with sbyte

		internal override void Op(long[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				// The (sbyte)0 cast keeps the conditional typed sbyte, for the same reason as the
				// short filler.
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				long nullresValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					// sbyte widens with its sign, so -3 becomes -3L and 5 * -3 = -15.
					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// long * sbyte narrowed to int.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				int nullresValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * sbyte narrowed to short.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				short nullresValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * sbyte narrowed to sbyte, e.g. 20 * 10 becomes -56.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				sbyte nullresValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * sbyte narrowed to byte; negative products wrap, e.g. -1 becomes 255.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				byte nullresValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * sbyte narrowed to a char code unit.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				char nullresValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// long * sbyte converted to double.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				double nullresValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// long * sbyte converted to float.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				float nullresValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// long * sbyte converted to decimal after any long wrap.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				decimal nullresValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullresValue;
						continue;
					}

					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}


		#endregion
	}
}
