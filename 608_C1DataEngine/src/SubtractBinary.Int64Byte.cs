using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Per-row subtraction res[i] = col1[i] - col2[i] with a long first operand. Second operands
	/// are long, int, short, sbyte or byte. Results are long, int, short, sbyte, byte, char,
	/// double, float or decimal. Every overload applies the same null rule and the same
	/// cancellation check. Only the element types and the final conversion differ.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
	[DoNotObfuscateType]
#endif
	internal partial class SubtractBinary : BinaryOperation
	{
		// Methods
#if REPEATED_MEMBER
		public SubtractBinary(ColumnImpl column1, ColumnImpl column2, string resultColumn)
			: base(column1, column2, resultColumn)
		{
			// Both constructors assign the same _name, so an instance built either way carries
			// "SubtractBinary".
			_name = "SubtractBinary";
		}
#endif

		/// <summary>
		/// This form sets only _name; the operand and result columns are not assigned here.
		/// </summary>
#if REPEATED_MEMBER
		public SubtractBinary() { _name = "SubtractBinary"; }
#endif

		#region Operations: (signed integer, unsigned integer, float and decimal)

		/// <summary>
		/// Long minus long into long. Index i of col1, col2 and res belongs to the same row.
		/// _columns[0] describes col1 and _columns[1] describes col2.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int64[] col2, System.Int64[] res, int count)
		{
			if (_allowNull)
			{
				// Read once before the loop, and every row uses these copies.
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				// When the column does not allow nulls, 0 is only a placeholder. The row test
				// checks allowNull1 first and skips it, so a stored 0 is never taken for null.
				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int64 nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				// The result marker is read in the result's own element type. It is written as is,
				// whatever the result column's AllowNull says.
				System.Int64 nullValueRes = _resultColumn.NullValue.longValue;

				// _cancelled is tested before every row. When it ends the loop early, res from
				// that index on keeps whatever it held before. A count of 0 or less writes
				// nothing. col1, col2 and res must each hold at least count elements, or indexing
				// throws.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// && binds tighter than ||, so this reads (allowNull1 && match1) ||
					// (allowNull2 && match2). Each marker is compared only when its column allows
					// nulls, so the 0 placeholders above never mark a row. A genuine value that
					// equals a column's marker is treated as null too.
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (col1[i] - col2[i]);
				}
			}
			else
			{
				// Without _allowNull no marker is tested. A value equal to a marker is subtracted
				// as an ordinary number.
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] - col2[i]);
			}
		}
#endif

		/// <summary>
		/// Long minus long narrowed to int. Null rows get the result column's int marker.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int64[] col2, System.Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int64 nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				System.Int32 nullValueRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Int32)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Int32)(col1[i] - col2[i]);
			}
		}
#endif

		/// <summary>
		/// Long minus long narrowed to short.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int64[] col2, System.Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int64 nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				System.Int16 nullValueRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Int16)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Int16)(col1[i] - col2[i]);
			}
		}
#endif

		/// <summary>
		/// Long minus long narrowed to sbyte.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int64[] col2, System.SByte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int64 nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				System.SByte nullValueRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.SByte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.SByte)(col1[i] - col2[i]);
			}
		}
#endif

		/// <summary>
		/// Long minus long narrowed to byte.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int64[] col2, System.Byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int64 nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				System.Byte nullValueRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Byte)(col1[i] - col2[i]);
			}
		}
#endif

		/// <summary>
		/// Long minus long narrowed to char.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int64[] col2, System.Char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int64 nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				System.Char nullValueRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Char)(col1[i] - col2[i]);
			}
		}
#endif

		/// <summary>
		/// Long minus long converted to double. No cast is needed because long to double is
		/// implicit.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int64[] col2, System.Double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int64 nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				System.Double nullValueRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] - col2[i];
			}
		}
#endif

		/// <summary>
		/// Long minus long converted to float, which is also implicit but rounds sooner than
		/// double.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int64[] col2, System.Single[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int64 nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				System.Single nullValueRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] - col2[i];
			}
		}
#endif

		/// <summary>
		/// Long minus long widened to decimal.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int64[] col2, System.Decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int64 nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				System.Decimal nullValueRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Decimal)(col1[i] - col2[i]);
			}
		}
#endif

		/// <summary>
		/// col2 is int and is widened to long before subtracting, so the int range cannot overflow
		/// here. For example 0 - int.MinValue gives 2147483648.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int32[] col2, System.Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				// The marker is read in the column's own element type (intValue here) so that the
				// comparison with col2[i] matches the stored values.
				System.Int32 nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				System.Int64 nullValueRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] - col2[i];
			}
		}
#endif

		/// <summary>
		/// Long minus int narrowed to int.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int32[] col2, System.Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int32 nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				System.Int32 nullValueRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Both operands are widened to long and only the final difference is narrowed.
					// So 2147483647 - (-1) gives 2147483648 in long, which casts to -2147483648.
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Int32)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Int32)(col1[i] - col2[i]);
			}
		}
#endif

		/// <summary>
		/// Long minus int narrowed to short, keeping the low 16 bits of the long difference.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int32[] col2, System.Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int32 nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				System.Int16 nullValueRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Int16)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Int16)(col1[i] - col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int32[] col2, System.SByte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int32 nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				System.SByte nullValueRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.SByte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.SByte)(col1[i] - col2[i]);
			}
		}
#endif

		/// <summary>
		/// Long minus int narrowed to byte, so 0 - 1 gives 255.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int32[] col2, System.Byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int32 nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				System.Byte nullValueRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Byte)(col1[i] - col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int32[] col2, System.Char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int32 nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				System.Char nullValueRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Char)(col1[i] - col2[i]);
			}
		}
#endif

		/// <summary>
		/// Long minus int into double, with the same 2^53 exactness limit as the long case.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int32[] col2, System.Double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int32 nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				System.Double nullValueRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] - col2[i];
			}
		}
#endif

		/// <summary>
		/// Long minus int into float, exact only up to 2^24 in magnitude.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int32[] col2, System.Single[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int32 nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				System.Single nullValueRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] - col2[i];
			}
		}
#endif

		/// <summary>
		/// Long minus int into decimal. Any wrap happens in long first.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int32[] col2, System.Decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int32 nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				System.Decimal nullValueRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Decimal)(col1[i] - col2[i]);
			}
		}
#endif

		/// <summary>
		/// col2 is short and widens to long for both the marker comparison and the subtraction.
		/// Only the marker read changes, to shortValue.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int16[] col2, System.Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int16 nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (System.Int16)0;
				System.Int64 nullValueRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] - col2[i];
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int16[] col2, System.Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				// The short marker is compared with col2[i] as a short, never after widening, so
				// both sides share a type.
				System.Int16 nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (System.Int16)0;
				System.Int32 nullValueRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Int32)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Int32)(col1[i] - col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int16[] col2, System.Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int16 nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (System.Int16)0;
				System.Int16 nullValueRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Here both the second operand and the result are short, but the subtraction
					// still runs in long. So 0 - (-32768) gives 32768 before the cast turns it
					// into -32768.
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Int16)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Int16)(col1[i] - col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int16[] col2, System.SByte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int16 nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (System.Int16)0;
				System.SByte nullValueRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.SByte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.SByte)(col1[i] - col2[i]);
			}
		}
#endif
		/// <summary>
		/// Long minus short narrowed to byte. For example 10 - (-5) gives 15, and 0 - 1 gives 255.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int16[] col2, System.Byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int16 nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (System.Int16)0;
				System.Byte nullValueRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Byte)(col1[i] - col2[i]);
			}
		}
#endif
		/// <summary>
		/// Long minus short narrowed to char, so a negative difference wraps into the upper half of
		/// the char range.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int16[] col2, System.Char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int16 nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (System.Int16)0;
				System.Char nullValueRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Char)(col1[i] - col2[i]);
			}
		}
#endif
		/// <summary>
		/// Long minus short into double.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int16[] col2, System.Double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int16 nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (System.Int16)0;
				System.Double nullValueRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] - col2[i];
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int16[] col2, System.Single[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int16 nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (System.Int16)0;
				System.Single nullValueRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] - col2[i];
			}
		}
#endif

		/// <summary>
		/// Long minus short into decimal.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.Int16[] col2, System.Decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Int16 nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (System.Int16)0;
				System.Decimal nullValueRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Decimal)(col1[i] - col2[i]);
			}
		}
#endif

		/// <summary>
		/// col2 is sbyte. 0 - (-128) gives 128 in long before any result conversion.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.SByte[] col2, System.Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.SByte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (System.SByte)0;
				System.Int64 nullValueRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] - col2[i];
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.SByte[] col2, System.Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				// The sbyte marker is compared as sbyte, so only a stored value equal to it in
				// that type marks the row.
				System.SByte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (System.SByte)0;
				System.Int32 nullValueRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Int32)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Int32)(col1[i] - col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.SByte[] col2, System.Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.SByte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (System.SByte)0;
				System.Int16 nullValueRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Int16)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Int16)(col1[i] - col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.SByte[] col2, System.SByte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.SByte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (System.SByte)0;
				System.SByte nullValueRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// -128 - 1 gives -129 in long, and the sbyte cast wraps it to 127.
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.SByte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.SByte)(col1[i] - col2[i]);
			}
		}
#endif

		/// <summary>
		/// Long minus sbyte narrowed to byte. For example 0 - (-1) gives 1, and -1 - 0 gives 255.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.SByte[] col2, System.Byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.SByte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (System.SByte)0;
				System.Byte nullValueRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Byte)(col1[i] - col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.SByte[] col2, System.Char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.SByte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (System.SByte)0;
				System.Char nullValueRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Char)(col1[i] - col2[i]);
			}
		}
#endif

		/// <summary>
		/// Long minus sbyte into double.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.SByte[] col2, System.Double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.SByte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (System.SByte)0;
				System.Double nullValueRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] - col2[i];
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.SByte[] col2, System.Single[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.SByte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (System.SByte)0;
				System.Single nullValueRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] - col2[i];
			}
		}
#endif

		/// <summary>
		/// Long minus sbyte into decimal.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(System.Int64[] col1, System.SByte[] col2, System.Decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.SByte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (System.SByte)0;
				System.Decimal nullValueRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Decimal)(col1[i] - col2[i]);
			}
		}
#endif

		/// <summary>
		/// col2 is byte and so never negative. It widens to long before the subtraction.
		/// </summary>
		internal override void Op(System.Int64[] col1, System.Byte[] col2, System.Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				// The byte marker is compared as byte, so only a stored value equal to it in that
				// type marks the row.
				System.Byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (System.Byte)0;
				System.Int64 nullValueRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] - col2[i];
			}
		}

		internal override void Op(System.Int64[] col1, System.Byte[] col2, System.Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (System.Byte)0;
				System.Int32 nullValueRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Int32)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Int32)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Long minus byte narrowed to short. For example 40000 - 0 gives -25536.
		/// </summary>
		internal override void Op(System.Int64[] col1, System.Byte[] col2, System.Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (System.Byte)0;
				System.Int16 nullValueRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Int16)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Int16)(col1[i] - col2[i]);
			}
		}

		internal override void Op(System.Int64[] col1, System.Byte[] col2, System.SByte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (System.Byte)0;
				System.SByte nullValueRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.SByte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.SByte)(col1[i] - col2[i]);
			}
		}

		internal override void Op(System.Int64[] col1, System.Byte[] col2, System.Byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (System.Byte)0;
				System.Byte nullValueRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A byte result wraps modulo 256, so 0 - 255 gives 1.
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Byte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Long minus byte narrowed to char.
		/// </summary>
		internal override void Op(System.Int64[] col1, System.Byte[] col2, System.Char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (System.Byte)0;
				System.Char nullValueRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = (System.Char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (System.Char)(col1[i] - col2[i]);
			}
		}

		internal override void Op(System.Int64[] col1, System.Byte[] col2, System.Double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;

				System.Int64 nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
				System.Byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (System.Byte)0;
				System.Double nullValueRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The difference stays exact in double while its magnitude is at most 2^53.
					if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
						res[i] = nullValueRes;
					else
						res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] - col2[i];
			}
		}

		#endregion
	}
}
