namespace C1.DataEngine
{
	/// <summary>/</summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
	[SmartAssembly.Attributes.DoNotObfuscateType]
#endif
	internal partial class DivBinary : BinaryOperation
	{
		/// <summary>
		/// Each overload divides col1 by col2 row by row for one pairing of element types and
		/// writes the result into res. Here short and int are divided as int, truncating toward
		/// zero, and the quotient is narrowed to sbyte.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(short[] col1, int[] col2, sbyte[] res, int count)
		{
			// Marker handling depends on this flag first and on each column's AllowNull second. A
			// column that allows nulls is still not checked when the flag is off.
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				// When a column does not allow nulls, its placeholder 0 is never compared, because
				// the row test checks nullable first with &&. Zero then stays an ordinary value in
				// that column.
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				int v2 = nullable2 ? _columns[1].NullValue.intValue : (int)(0);
    			// The result marker is read once, before the loop, and copied as is into every
    			// marked row. It is already of the result type, so no narrowing applies to it.
    			sbyte vr = _resultColumn.NullValue.sbyteValue;

				// The cancel flag is read before every row, so a cancelled job stops mid-column.
				// Rows from that point up to count keep whatever res held before. The loop is
				// bounded by count, not by array length: each array must hold at least count
				// items, and a count of zero or less writes nothing.
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// The marker test comes before the division, so a marked row never divides. If
					// the divisor column's marker is zero, rows holding zero get the result marker
					// instead of throwing. Any other zero divisor still throws
					// DivideByZeroException, which leaves every later row unwritten.
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				// No marker is checked in this branch, so a value equal to a column's marker is
				// divided like any other number.
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// In an unchecked context the cast keeps only the low 8 bits: 300 / 1 stores
					// 44, and 200 / 1 stores -56.
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				int v2 = nullable2 ? _columns[1].NullValue.intValue : (int)(0);
    			byte vr = _resultColumn.NullValue.byteValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// Narrowing to byte wraps the same way: a quotient of -1 stores 255, and 300
					// stores 44.
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				int v2 = nullable2 ? _columns[1].NullValue.intValue : (int)(0);
    			char vr = _resultColumn.NullValue.charValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				int v2 = nullable2 ? _columns[1].NullValue.intValue : (int)(0);
    			double vr = _resultColumn.NullValue.doubleValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// Integer division happens before the cast, so 7 / 2 gives 3 and stores 3.0,
					// not 3.5. The cast only widens the already truncated quotient.
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				int v2 = nullable2 ? _columns[1].NullValue.intValue : (int)(0);
    			float vr = _resultColumn.NullValue.floatValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// Float works the same way: the int quotient converts implicitly, so 7 / 2
					// stores 3.0f. A zero divisor throws DivideByZeroException, not infinity,
					// because the division itself is integral.
					res[i] = col1[i] / col2[i];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				int v2 = nullable2 ? _columns[1].NullValue.intValue : (int)(0);
    			decimal vr = _resultColumn.NullValue.decimalValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// Decimal also receives the truncated quotient: -7 / 2 stores -3, because
					// integer division rounds toward zero.
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}
#endif

		/// <summary>
		/// A quotient of a short by an int always fits in long, so widening cannot change it.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(short[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				short v2 = nullable2 ? _columns[1].NullValue.shortValue : (short)(0);
    			long vr = _resultColumn.NullValue.longValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// Two shorts are promoted to int before dividing, so the quotient always fits
					// and is widened to long unchanged.
					res[i] = col1[i] / col2[i];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				short v2 = nullable2 ? _columns[1].NullValue.shortValue : (short)(0);
    			int vr = _resultColumn.NullValue.intValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// The operands are promoted to int, so -32768 / -1 gives 32768 without
					// overflow and fits in int.
					res[i] = col1[i] / col2[i];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				short v2 = nullable2 ? _columns[1].NullValue.shortValue : (short)(0);
    			short vr = _resultColumn.NullValue.shortValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// Narrowing back to short wraps: -32768 / -1 = 32768 stores -32768.
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				short v2 = nullable2 ? _columns[1].NullValue.shortValue : (short)(0);
    			sbyte vr = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// The sbyte narrowing keeps the low 8 bits: 1000 / 2 = 500 stores -12.
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				short v2 = nullable2 ? _columns[1].NullValue.shortValue : (short)(0);
    			byte vr = _resultColumn.NullValue.byteValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// The byte narrowing keeps the low 8 bits: -10 / 2 = -5 stores 251.
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				short v2 = nullable2 ? _columns[1].NullValue.shortValue : (short)(0);
    			char vr = _resultColumn.NullValue.charValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				short v2 = nullable2 ? _columns[1].NullValue.shortValue : (short)(0);
    			double vr = _resultColumn.NullValue.doubleValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				short v2 = nullable2 ? _columns[1].NullValue.shortValue : (short)(0);
    			float vr = _resultColumn.NullValue.floatValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				short v2 = nullable2 ? _columns[1].NullValue.shortValue : (short)(0);
    			decimal vr = _resultColumn.NullValue.decimalValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				sbyte v2 = nullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)(0);
    			long vr = _resultColumn.NullValue.longValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// The sbyte divisor is promoted to int with its sign, so -32768 / -1 gives
					// 32768 without overflow and fits the long result.
					res[i] = col1[i] / col2[i];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				sbyte v2 = nullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)(0);
    			int vr = _resultColumn.NullValue.intValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				sbyte v2 = nullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)(0);
    			short vr = _resultColumn.NullValue.shortValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// Narrowing to short wraps the one overflowing case: -32768 / -1 = 32768
					// stores -32768.
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				sbyte v2 = nullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)(0);
    			sbyte vr = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				sbyte v2 = nullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)(0);
    			byte vr = _resultColumn.NullValue.byteValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				sbyte v2 = nullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)(0);
    			char vr = _resultColumn.NullValue.charValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				sbyte v2 = nullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)(0);
    			double vr = _resultColumn.NullValue.doubleValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// There is no floating step here: short and sbyte divide as int, so 7 / 2
					// stores 3.0 and a zero divisor throws.
					res[i] = col1[i] / col2[i];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				sbyte v2 = nullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)(0);
    			float vr = _resultColumn.NullValue.floatValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// The int quotient converts implicitly to float after truncation, so -7 / 2
					// stores -3.0f.
					res[i] = col1[i] / col2[i];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				sbyte v2 = nullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)(0);
    			decimal vr = _resultColumn.NullValue.decimalValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				byte v2 = nullable2 ? _columns[1].NullValue.byteValue : (byte)(0);
    			long vr = _resultColumn.NullValue.longValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// The byte divisor is promoted to int, so the quotient keeps the dividend's
					// sign: -9 / 3 stores -3.
					res[i] = col1[i] / col2[i];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				byte v2 = nullable2 ? _columns[1].NullValue.byteValue : (byte)(0);
    			int vr = _resultColumn.NullValue.intValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// A zero byte divisor throws DivideByZeroException; a nonzero one cannot
					// overflow, since the divisor is never negative.
					res[i] = col1[i] / col2[i];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				byte v2 = nullable2 ? _columns[1].NullValue.byteValue : (byte)(0);
    			short vr = _resultColumn.NullValue.shortValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				byte v2 = nullable2 ? _columns[1].NullValue.byteValue : (byte)(0);
    			sbyte vr = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				byte v2 = nullable2 ? _columns[1].NullValue.byteValue : (byte)(0);
    			byte vr = _resultColumn.NullValue.byteValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				byte v2 = nullable2 ? _columns[1].NullValue.byteValue : (byte)(0);
    			char vr = _resultColumn.NullValue.charValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				byte v2 = nullable2 ? _columns[1].NullValue.byteValue : (byte)(0);
    			double vr = _resultColumn.NullValue.doubleValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				byte v2 = nullable2 ? _columns[1].NullValue.byteValue : (byte)(0);
    			float vr = _resultColumn.NullValue.floatValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				byte v2 = nullable2 ? _columns[1].NullValue.byteValue : (byte)(0);
    			decimal vr = _resultColumn.NullValue.decimalValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				char v2 = nullable2 ? _columns[1].NullValue.charValue : (char)(0);
    			long vr = _resultColumn.NullValue.longValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// The char divisor is unsigned and promoted to int, so the quotient takes the
					// dividend's sign: -9 / (char)3 stores -3. A divisor of '\0' throws
					// DivideByZeroException.
					res[i] = col1[i] / col2[i];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				char v2 = nullable2 ? _columns[1].NullValue.charValue : (char)(0);
    			int vr = _resultColumn.NullValue.intValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				char v2 = nullable2 ? _columns[1].NullValue.charValue : (char)(0);
    			short vr = _resultColumn.NullValue.shortValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// Because the char divisor is never negative, the magnitude of the quotient
					// never exceeds the dividend's. The short cast cannot wrap here.
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				char v2 = nullable2 ? _columns[1].NullValue.charValue : (char)(0);
    			sbyte vr = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				char v2 = nullable2 ? _columns[1].NullValue.charValue : (char)(0);
    			byte vr = _resultColumn.NullValue.byteValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				char v2 = nullable2 ? _columns[1].NullValue.charValue : (char)(0);
    			char vr = _resultColumn.NullValue.charValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				char v2 = nullable2 ? _columns[1].NullValue.charValue : (char)(0);
    			double vr = _resultColumn.NullValue.doubleValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				char v2 = nullable2 ? _columns[1].NullValue.charValue : (char)(0);
    			float vr = _resultColumn.NullValue.floatValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// The quotient is computed in int and then converted to float, so 5 / (char)2
					// stores 2.0f, not 2.5f.
					res[i] = col1[i] / col2[i];
				}
			}
		}
#endif

		internal override void Op(short[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				char v2 = nullable2 ? _columns[1].NullValue.charValue : (char)(0);
    			decimal vr = _resultColumn.NullValue.decimalValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				// The double marker is matched by exact equality. Only a divisor exactly equal to
				// it counts as missing; a nearby value is divided normally.
				double v2 = nullable2 ? _columns[1].NullValue.doubleValue : (double)(0);
    			long vr = _resultColumn.NullValue.longValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// The marker test runs first, so a marked row never reaches the floating
					// division or the truncating cast.
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// The divisor is a double, so this is floating division, not integer division.
					// 7 / 2.0 is 3.5, and the cast to long truncates toward zero to give 3; -3.5
					// gives -3. A zero divisor throws nothing here: it yields infinity or NaN.
					// Casting those, or any quotient outside the long range, has no result fixed
					// by the language in an unchecked context.
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short v1 = nullable1 ? _columns[0].NullValue.shortValue : (short)(0);
				double v2 = nullable2 ? _columns[1].NullValue.doubleValue : (double)(0);
    			int vr = _resultColumn.NullValue.intValue;

				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// A marked row gets the result marker even when the divisor is zero, so no
					// infinity or NaN is cast for it.
					if ((nullable1 && (v1 == col1[i])) || (nullable2 && (v2 == col2[i])))
						res[i] = vr;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; (i < count) && (! _cancelled); i++)
				{
					// The int result follows the same rule: 7 / 2.0 = 3.5 stores 3. A quotient
					// beyond the int range, or infinity or NaN from a zero divisor, has no defined
					// cast result in an unchecked context.
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}
	}
}
