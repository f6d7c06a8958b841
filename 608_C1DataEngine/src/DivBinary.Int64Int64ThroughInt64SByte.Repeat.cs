namespace C1.DataEngine
{
	using System;

#if !WINFX
    using SystemGlobal = System;
#else
	using SystemGlobal = System;
#endif

	using System.Reflection;
	using SmartAssembly.Attributes;

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
	internal class DivBinary : BinaryOperation
	{
        public DivBinary(ColumnImpl column1, ColumnImpl column2, string resultColumn) : base(column1, column2, resultColumn)
		{
			this._name = "DivBinary";
		}

		public DivBinary()
		{
			this._name = "DivBinary";

		}

        internal override void Op(Int64[] col1, Int64[] col2, Int64[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int64 col2Null = col2AllowNull ? this._columns[1].NullValue.longValue : 0;
				Int64 resNull = this._resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

        internal override void Op(Int64[] col1, Int64[] col2, Int32[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int64 col2Null = col2AllowNull ? this._columns[1].NullValue.longValue : 0;
				Int32 resNull = this._resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Int32)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Int32)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, Int64[] col2, Int16[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int64 col2Null = col2AllowNull ? this._columns[1].NullValue.longValue : 0;
				Int16 resNull = this._resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Int16)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Int16)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, Int64[] col2, SByte[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int64 col2Null = col2AllowNull ? this._columns[1].NullValue.longValue : 0;
				SByte resNull = this._resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (SByte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (SByte)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, Int64[] col2, Byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int64 col2Null = col2AllowNull ? this._columns[1].NullValue.longValue : 0;
				Byte resNull = this._resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Byte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Byte)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, Int64[] col2, Char[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int64 col2Null = col2AllowNull ? this._columns[1].NullValue.longValue : 0;
				Char resNull = this._resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Char)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Char)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, Int64[] col2, Double[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int64 col2Null = col2AllowNull ? this._columns[1].NullValue.longValue : 0;
				Double resNull = this._resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

        internal override void Op(Int64[] col1, Int64[] col2, Single[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int64 col2Null = col2AllowNull ? this._columns[1].NullValue.longValue : 0;
				Single resNull = this._resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

        internal override void Op(Int64[] col1, Int64[] col2, Decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int64 col2Null = col2AllowNull ? this._columns[1].NullValue.longValue : 0;
				Decimal resNull = this._resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Decimal)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Decimal)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, Int32[] col2, Int64[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int32 col2Null = col2AllowNull ? this._columns[1].NullValue.intValue : 0;
				Int64 resNull = this._resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

        internal override void Op(Int64[] col1, Int32[] col2, Int32[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int32 col2Null = col2AllowNull ? this._columns[1].NullValue.intValue : 0;
				Int32 resNull = this._resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Int32)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Int32)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, Int32[] col2, Int16[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int32 col2Null = col2AllowNull ? this._columns[1].NullValue.intValue : 0;
				Int16 resNull = this._resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Int16)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Int16)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, Int32[] col2, SByte[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int32 col2Null = col2AllowNull ? this._columns[1].NullValue.intValue : 0;
				SByte resNull = this._resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (SByte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (SByte)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, Int32[] col2, Byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int32 col2Null = col2AllowNull ? this._columns[1].NullValue.intValue : 0;
				Byte resNull = this._resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Byte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Byte)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, Int32[] col2, Char[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int32 col2Null = col2AllowNull ? this._columns[1].NullValue.intValue : 0;
				Char resNull = this._resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Char)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Char)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, Int32[] col2, Double[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int32 col2Null = col2AllowNull ? this._columns[1].NullValue.intValue : 0;
				Double resNull = this._resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

        internal override void Op(Int64[] col1, Int32[] col2, Single[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int32 col2Null = col2AllowNull ? this._columns[1].NullValue.intValue : 0;
				Single resNull = this._resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

        internal override void Op(Int64[] col1, Int32[] col2, Decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int32 col2Null = col2AllowNull ? this._columns[1].NullValue.intValue : 0;
				Decimal resNull = this._resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Decimal)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Decimal)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, Int16[] col2, Int64[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int16 col2Null = col2AllowNull ? this._columns[1].NullValue.shortValue : (Int16)0;
				Int64 resNull = this._resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

        internal override void Op(Int64[] col1, Int16[] col2, Int32[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int16 col2Null = col2AllowNull ? this._columns[1].NullValue.shortValue : (Int16)0;
				Int32 resNull = this._resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Int32)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Int32)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, Int16[] col2, Int16[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int16 col2Null = col2AllowNull ? this._columns[1].NullValue.shortValue : (Int16)0;
				Int16 resNull = this._resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Int16)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Int16)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, Int16[] col2, SByte[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int16 col2Null = col2AllowNull ? this._columns[1].NullValue.shortValue : (Int16)0;
				SByte resNull = this._resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (SByte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (SByte)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, Int16[] col2, Byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int16 col2Null = col2AllowNull ? this._columns[1].NullValue.shortValue : (Int16)0;
				Byte resNull = this._resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Byte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Byte)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, Int16[] col2, Char[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int16 col2Null = col2AllowNull ? this._columns[1].NullValue.shortValue : (Int16)0;
				Char resNull = this._resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Char)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Char)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, Int16[] col2, Double[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int16 col2Null = col2AllowNull ? this._columns[1].NullValue.shortValue : (Int16)0;
				Double resNull = this._resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

        internal override void Op(Int64[] col1, Int16[] col2, Single[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int16 col2Null = col2AllowNull ? this._columns[1].NullValue.shortValue : (Int16)0;
				Single resNull = this._resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

        internal override void Op(Int64[] col1, Int16[] col2, Decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				Int16 col2Null = col2AllowNull ? this._columns[1].NullValue.shortValue : (Int16)0;
				Decimal resNull = this._resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Decimal)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Decimal)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, SByte[] col2, Int64[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				SByte col2Null = col2AllowNull ? this._columns[1].NullValue.sbyteValue : (SByte)0;
				Int64 resNull = this._resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

        internal override void Op(Int64[] col1, SByte[] col2, Int32[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				SByte col2Null = col2AllowNull ? this._columns[1].NullValue.sbyteValue : (SByte)0;
				Int32 resNull = this._resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Int32)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Int32)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, SByte[] col2, Int16[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				SByte col2Null = col2AllowNull ? this._columns[1].NullValue.sbyteValue : (SByte)0;
				Int16 resNull = this._resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Int16)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Int16)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, SByte[] col2, SByte[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				SByte col2Null = col2AllowNull ? this._columns[1].NullValue.sbyteValue : (SByte)0;
				SByte resNull = this._resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (SByte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (SByte)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, SByte[] col2, Byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				SByte col2Null = col2AllowNull ? this._columns[1].NullValue.sbyteValue : (SByte)0;
				Byte resNull = this._resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Byte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Byte)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, SByte[] col2, Char[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				SByte col2Null = col2AllowNull ? this._columns[1].NullValue.sbyteValue : (SByte)0;
				Char resNull = this._resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Char)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Char)(col1[i] / col2[i]);
				}
			}
		}

        internal override void Op(Int64[] col1, SByte[] col2, Double[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				SByte col2Null = col2AllowNull ? this._columns[1].NullValue.sbyteValue : (SByte)0;
				Double resNull = this._resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

        internal override void Op(Int64[] col1, SByte[] col2, Single[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				SByte col2Null = col2AllowNull ? this._columns[1].NullValue.sbyteValue : (SByte)0;
				Single resNull = this._resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

        internal override void Op(Int64[] col1, SByte[] col2, Decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool col1AllowNull = this._columns[0].AllowNull;
				bool col2AllowNull = this._columns[1].AllowNull;
				Int64 col1Null = col1AllowNull ? this._columns[0].NullValue.longValue : 0;
				SByte col2Null = col2AllowNull ? this._columns[1].NullValue.sbyteValue : (SByte)0;
				Decimal resNull = this._resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((col1AllowNull && (col1Null == col1[i]))
						|| (col2AllowNull && (col2Null == col2[i])))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (Decimal)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (Decimal)(col1[i] / col2[i]);
				}
			}
		}
	}
}
