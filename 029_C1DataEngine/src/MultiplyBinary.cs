/*
 * Multiplies two columns row by row and writes each product into a result array of the requested
 * type. The first operand is an Int64 array in every overload, and the second is an Int64, Int32,
 * Int16, SByte or Byte array. Every Op overload reads the same inherited state: _allowNull picks
 * between a loop that checks for null markers and a plain loop, _columns[0] and _columns[1] supply
 * each operand's null marker, and _resultColumn supplies the marker written for a null row.
 * Because the second operand is widened to match the first, the product is computed in Int64 and
 * only then narrowed, wrapped or converted to the result type.
 */
#define CODE_ANALYSIS
#pragma warning disable 1591
using System;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using C1.DataEngine.Summarizer;
using System.ComponentModel.Design;


namespace C1.DataEngine
{
    /// <summary>
    /// Declares no fields of its own. Each Op overload fills res[0] to res[count-1] from col1 and
    /// col2, so all three arrays need at least count elements. Otherwise the indexer throws
    /// IndexOutOfRangeException partway through, after the earlier rows have already been written.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// Builds the operation from its two operand columns and the name of the column that
        /// receives the product, handing all three to BinaryOperation before setting the label.
        /// </summary>
        public MultiplyBinary(ColumnImpl column1, ColumnImpl column2, string resultColumn)
            : base(column1, column2, resultColumn)
        {
            // Both constructors assign the same _name, so an instance carries the same label
            // whichever constructor built it.
            _name = "MultiplyBinary";
        }
        /// <summary>
        /// Takes no columns. When _allowNull is true, every Op overload dereferences _columns[0],
        /// _columns[1] and _resultColumn, so the base class must have supplied those before such a
        /// call.
        /// </summary>
        public MultiplyBinary()
            : base()
        {
            _name = "MultiplyBinary";
        }

        #region Real operations
        /// <summary>
        /// Int64 times Int64 into Int64: the product is stored with no cast. With count zero or
        /// negative, neither loop runs and res is left untouched.
        /// </summary>
        internal override void Op(Int64[] col1, Int64[] col2, Int64[] res, int count)
        {
            // The two branches compute the same product and differ only in the null test, so any
            // change to the arithmetic has to be made in both loops.
            if (_allowNull)
            {
                // Each operand's AllowNull is read once, before the loop. When an operand's column
                // does not allow nulls, its values are never compared, so a value equal to that
                // column's NullValue is multiplied like any other.
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                // The 0 used when the column disallows nulls is never compared with data, because
                // isnull1 is tested first in the && below. A real 0 in col1 is therefore still
                // multiplied.
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Int64 nullValue2 = isnull2 ? _columns[1].NullValue.longValue : 0;
                // The result marker is read as longValue to match the Int64 res array. Each
                // overload reads the NullValue member that matches its own result type.
                Int64 nullResult = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; ++i)
                {
                    // One null operand is enough. If both columns allow nulls and only col2[i]
                    // equals its marker, the row still gets nullResult. The markers are matched by
                    // exact equality.
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        // There is no unchecked block here, so an Int64 overflow in the product
                        // follows the build's checked or unchecked setting rather than a choice
                        // made in this method.
                        res[i] = (col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    // The plain path multiplies every row, for example 6 and -7 give -42, with no
                    // marker test on any operand.
                    res[i] = (col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// Int64 times Int64 into Int32: the Int64 product is cut to its low 32 bits. For example,
        /// 5000000000 times 2 is 10000000000, which is stored as 10000000000 - 2 × 4294967296 =
        /// 1410065408.
        /// </summary>
        internal override void Op(Int64[] col1, Int64[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Int64 nullValue2 = isnull2 ? _columns[1].NullValue.longValue : 0;
                // The marker is read as intValue because res holds Int32 values, while the operand
                // markers stay Int64.
                Int32 nullResult = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        // unchecked covers both the multiplication and the cast, so neither an
                        // Int64 overflow nor the narrowing throws; both wrap instead.
                        res[i] = unchecked((Int32)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					// This is the same truncation as the null-aware branch. A product of -1 stays
					// -1, because the sign survives when the value already fits in 32 bits.
					res[i] = unchecked((Int32)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times Int64 into Int16: keeps the low 16 bits of the product. For example, 300
        /// times 300 is 90000, which is stored as 90000 - 65536 = 24464.
        /// </summary>
        internal override void Op(Int64[] col1, Int64[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Int64 nullValue2 = isnull2 ? _columns[1].NullValue.longValue : 0;
                // The marker is read as shortValue to match the Int16 res array.
                Int16 nullResult = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        // A kept value with bit 15 set turns negative. For example, 200 times 200
                        // is 40000, which is stored as 40000 - 65536 = -25536.
                        res[i] = unchecked((Int16)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Int16)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times Int64 into SByte: keeps the low 8 bits as a signed value. For example, 20
        /// times 10 is 200, which is stored as -56.
        /// </summary>
        internal override void Op(Int64[] col1, Int64[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Int64 nullValue2 = isnull2 ? _columns[1].NullValue.longValue : 0;
                SByte nullResult = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        // Products from -128 to 127 pass through unchanged; anything outside that
                        // range wraps modulo 256.
                        res[i] = unchecked((SByte)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((SByte)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times Int64 into Byte: keeps the low 8 bits as an unsigned value. For example, 20
        /// times 15 is 300, which is stored as 44, and -1 times 1 is stored as 255.
        /// </summary>
        internal override void Op(Int64[] col1, Int64[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Int64 nullValue2 = isnull2 ? _columns[1].NullValue.longValue : 0;
                Byte nullResult = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        // A negative product never stays negative here, because the cast reads the
                        // low byte as unsigned.
                        res[i] = unchecked((Byte)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Byte)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times Int64 into Char: the low 16 bits of the product become a UTF-16 code unit.
        /// For example, 65 times 1 gives 'A' (U+0041), and 70000 gives U+1170.
        /// </summary>
        internal override void Op(Int64[] col1, Int64[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Int64 nullValue2 = isnull2 ? _columns[1].NullValue.longValue : 0;
                // The marker is read as charValue, so a null row gets whatever code unit the
                // result column uses as its marker.
                Char nullResult = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = unchecked((Char)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Char)(col1[i] * col2[i]));
				}
			}
		}

        /// <summary>
        /// Int64 times Int64 into Double: the product is formed in Int64 and then converted
        /// implicitly. Above 2^53 a value can round, so 9007199254740993 times 1 is stored as
        /// 9007199254740992.
        /// </summary>
        internal override void Op(Int64[] col1, Int64[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Int64 nullValue2 = isnull2 ? _columns[1].NullValue.longValue : 0;
                Double nullResult = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        // The multiplication happens before the conversion, so the product is
                        // limited by Int64's range, not Double's.
                        res[i] = (col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// Int64 times Int64 into Single: the Int64 product is converted implicitly to float, which
        /// holds integers exactly only up to 2^24. For example, 16777217 times 1 is stored as
        /// 16777216.
        /// </summary>
        internal override void Op(Int64[] col1, Int64[] col2, Single[] res, int count)
        {
			if (_allowNull)
			{
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
				Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
				Int64 nullValue2 = isnull2 ? _columns[1].NullValue.longValue : 0;
				// The marker is read as floatValue to match the Single res array.
				Single nullResult = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; ++i)
				{
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
						res[i] = nullResult;
					}
					else
					{
						res[i] = (col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// Int64 times Int64 into Decimal: the product wraps as an Int64 inside unchecked, and the
        /// conversion to Decimal is then exact. For example, Int64.MaxValue times 2 wraps to -2 and
        /// is stored as -2m.
        /// </summary>
        internal override void Op(Int64[] col1, Int64[] col2, Decimal[] res, int count)
        {
			if (_allowNull)
			{
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
				Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
				Int64 nullValue2 = isnull2 ? _columns[1].NullValue.longValue : 0;
				Decimal nullResult = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; ++i)
				{
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
						res[i] = nullResult;
					}
					else
					{
                        // The cast to Decimal is applied to the finished Int64 product, so
                        // Decimal's wider range plays no part in the multiplication itself.
                        res[i] = unchecked((Decimal)(col1[i] * col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Decimal)(col1[i] * col2[i]));
				}
			}
		}
        #region Int32
        /// <summary>
        /// The Int32 group begins here. col2 is Int32 and is widened to Int64 before multiplying,
        /// so 2 times 2000000000 is stored in full as 4000000000 rather than overflowing Int32.
        /// </summary>
        internal override void Op(Int64[] col1, Int32[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                // nullValue2 is typed Int32 and read from intValue because it is compared with the
                // Int32 values in col2.
                Int32 nullValue2 = isnull2 ? _columns[1].NullValue.intValue : 0;
                Int64 nullResult = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; ++i)
                {
                    // The left test compares in Int64 and the right test in Int32, each against
                    // the marker of its own column.
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (col1[i] * col2[i]);
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = (col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// Int64 times Int32 into Int32: even though col2 and res are both Int32, the
        /// multiplication happens in Int64 and is then truncated. For example, 5000000000 times 2
        /// is stored as 1410065408.
        /// </summary>
        internal override void Op(Int64[] col1, Int32[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Int32 nullValue2 = isnull2 ? _columns[1].NullValue.intValue : 0;
                Int32 nullResult = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        // For products within the Int32 range the cast changes nothing, for
                        // example 40000 times -3 gives -120000.
                        res[i] = unchecked((Int32)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Int32)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times Int32 into Int16: keeps the low 16 bits of the widened product. For example,
        /// 300 times 300 is stored as 24464.
        /// </summary>
        internal override void Op(Int64[] col1, Int32[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Int32 nullValue2 = isnull2 ? _columns[1].NullValue.intValue : 0;
                Int16 nullResult = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        // Wrapping depends only on the final product, not on the operands. For
                        // example, 70000 times 1 is stored as 4464, even though 70000 already
                        // overflows Int16 by itself.
                        res[i] = unchecked((Int16)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Int16)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times Int32 into SByte: keeps the low 8 bits as a signed value. For example, 16
        /// times 16 is 256, which is stored as 0.
        /// </summary>
        internal override void Op(Int64[] col1, Int32[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Int32 nullValue2 = isnull2 ? _columns[1].NullValue.intValue : 0;
                SByte nullResult = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = unchecked((SByte)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((SByte)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times Int32 into Byte: keeps the low 8 bits as an unsigned value. For example, 20
        /// times 15 is stored as 44.
        /// </summary>
        internal override void Op(Int64[] col1, Int32[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Int32 nullValue2 = isnull2 ? _columns[1].NullValue.intValue : 0;
                Byte nullResult = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = unchecked((Byte)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Byte)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times Int32 into Char: the low 16 bits of the product become a UTF-16 code unit.
        /// For example, 97 times 1 gives 'a'.
        /// </summary>
        internal override void Op(Int64[] col1, Int32[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Int32 nullValue2 = isnull2 ? _columns[1].NullValue.intValue : 0;
                Char nullResult = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = unchecked((Char)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Char)(col1[i] * col2[i]));
				}
			}
		}

        /// <summary>
        /// Int64 times Int32 into Double: the Int32 operand is widened, the Int64 product is
        /// converted implicitly, and rounding starts above 2^53.
        /// </summary>
        internal override void Op(Int64[] col1, Int32[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Int32 nullValue2 = isnull2 ? _columns[1].NullValue.intValue : 0;
                Double nullResult = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        // The marker test has already routed null rows away, so only rows where
                        // neither operand matches its marker reach this conversion.
                        res[i] = (col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// Int64 times Int32 into Single: the Int64 product is converted to float. For example,
        /// 4097 times 4097 is 16785409, which is above 2^24 and rounds to 16785408.
        /// </summary>
        internal override void Op(Int64[] col1, Int32[] col2, Single[] res, int count)
        {
			if (_allowNull)
			{
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
				Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
				Int32 nullValue2 = isnull2 ? _columns[1].NullValue.intValue : 0;
				Single nullResult = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; ++i)
				{
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
						res[i] = nullResult;
					}
					else
					{
						res[i] = (col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// Int64 times Int32 into Decimal: the product is formed and wrapped in Int64 before the
        /// conversion, exactly as in the Int64-operand Decimal overload.
        /// </summary>
        internal override void Op(Int64[] col1, Int32[] col2, Decimal[] res, int count)
        {
			if (_allowNull)
			{
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
				Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
				Int32 nullValue2 = isnull2 ? _columns[1].NullValue.intValue : 0;
				// The marker is read as decimalValue to match the Decimal res array.
				Decimal nullResult = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; ++i)
				{
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
						res[i] = nullResult;
					}
					else
					{
                        res[i] = unchecked((Decimal)(col1[i] * col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Decimal)(col1[i] * col2[i]));
				}
			}
		}
        #endregion 
        #region Int16
        /// <summary>
        /// The Int16 group begins here. col2 values are widened from Int16, so 30000 times 30000 is
        /// stored in full as 900000000 in the Int64 result.
        /// </summary>
        internal override void Op(Int64[] col1, Int16[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                // The marker for col2 is Int16 and read from shortValue, matching the element type
                // it is compared with.
                Int16 nullValue2 = isnull2 ? _columns[1].NullValue.shortValue : (Int16)0;
                Int64 nullResult = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; ++i)
                {
                    // A col1 row equal to its marker yields nullResult even when col2 holds the
                    // same number without being null, because each side is tested against its own
                    // column only.
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (col1[i] * col2[i]);
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = (col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// Int64 times Int16 into Int32: the product is truncated to 32 bits. For example, 100000
        /// times 30000 is 3000000000, which is stored as 3000000000 - 4294967296 = -1294967296.
        /// </summary>
        internal override void Op(Int64[] col1, Int16[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Int16 nullValue2 = isnull2 ? _columns[1].NullValue.shortValue : (Int16)0;
                Int32 nullResult = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = unchecked((Int32)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Int32)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times Int16 into Int16: even when the second operand and the result share a type,
        /// the product is formed in Int64 and then cut to 16 bits. For example, 300 times 300 is
        /// stored as 24464.
        /// </summary>
        internal override void Op(Int64[] col1, Int16[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Int16 nullValue2 = isnull2 ? _columns[1].NullValue.shortValue : (Int16)0;
                Int16 nullResult = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = unchecked((Int16)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Int16)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times Int16 into SByte: keeps the low 8 bits as a signed value. For example, 20
        /// times 10 is stored as -56.
        /// </summary>
        internal override void Op(Int64[] col1, Int16[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Int16 nullValue2 = isnull2 ? _columns[1].NullValue.shortValue : (Int16)0;
                SByte nullResult = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = unchecked((SByte)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((SByte)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times Int16 into Byte: keeps the low 8 bits as an unsigned value. For example, -2
        /// times 1 is stored as 254.
        /// </summary>
        internal override void Op(Int64[] col1, Int16[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Int16 nullValue2 = isnull2 ? _columns[1].NullValue.shortValue : (Int16)0;
                Byte nullResult = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = unchecked((Byte)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Byte)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times Int16 into Char: the low 16 bits of the product become a code unit, so a
        /// negative product such as -1 is stored as U+FFFF.
        /// </summary>
        internal override void Op(Int64[] col1, Int16[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Int16 nullValue2 = isnull2 ? _columns[1].NullValue.shortValue : (Int16)0;
                Char nullResult = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = unchecked((Char)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Char)(col1[i] * col2[i]));
				}
			}
		}

        /// <summary>
        /// Int64 times Int16 into Double: the Int64 product is converted implicitly, and null rows
        /// get the result column's doubleValue marker.
        /// </summary>
        internal override void Op(Int64[] col1, Int16[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Int16 nullValue2 = isnull2 ? _columns[1].NullValue.shortValue : (Int16)0;
                Double nullResult = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// Int64 times Int16 into Single: the Int64 product is converted implicitly to float, which
        /// rounds any product above 2^24 that needs more precision than float has.
        /// </summary>
        internal override void Op(Int64[] col1, Int16[] col2, Single[] res, int count)
        {
			if (_allowNull)
			{
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
				Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
				Int16 nullValue2 = isnull2 ? _columns[1].NullValue.shortValue : (Int16)0;
				Single nullResult = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; ++i)
				{
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
						res[i] = nullResult;
					}
					else
					{
						res[i] = (col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// Int64 times Int16 into Decimal: the product wraps in Int64 under unchecked, and only
        /// then is it converted exactly to Decimal.
        /// </summary>
        internal override void Op(Int64[] col1, Int16[] col2, Decimal[] res, int count)
        {
			if (_allowNull)
			{
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
				Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
				Int16 nullValue2 = isnull2 ? _columns[1].NullValue.shortValue : (Int16)0;
				Decimal nullResult = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; ++i)
				{
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
						res[i] = nullResult;
					}
					else
					{
                        res[i] = unchecked((Decimal)(col1[i] * col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Decimal)(col1[i] * col2[i]));
				}
			}
		}
        #endregion
        #region SByte
        /// <summary>
        /// The SByte group begins here. The signed col2 values are sign-extended when widened, so
        /// -3 times 4 gives -12 in the Int64 result.
        /// </summary>
        internal override void Op(Int64[] col1, SByte[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                // nullValue2 is SByte and read from sbyteValue, so col2 is matched against a
                // marker in the range -128 to 127.
                SByte nullValue2 = isnull2 ? _columns[1].NullValue.sbyteValue : (SByte)0;
                Int64 nullResult = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (col1[i] * col2[i]);
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = (col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// Int64 times SByte into Int32: the product is truncated to 32 bits. For example,
        /// 3000000000 times 1 is stored as -1294967296.
        /// </summary>
        internal override void Op(Int64[] col1, SByte[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                SByte nullValue2 = isnull2 ? _columns[1].NullValue.sbyteValue : (SByte)0;
                Int32 nullResult = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = unchecked((Int32)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Int32)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times SByte into Int16: keeps the low 16 bits. For example, 1000 times 100 is
        /// 100000, which is stored as 100000 - 131072 = -31072.
        /// </summary>
        internal override void Op(Int64[] col1, SByte[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                SByte nullValue2 = isnull2 ? _columns[1].NullValue.sbyteValue : (SByte)0;
                Int16 nullResult = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = unchecked((Int16)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Int16)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times SByte into SByte: the product is formed in Int64 and cut to 8 bits. For
        /// example, 100 times 2 is 200, which is stored as -56, although both operands fit in
        /// SByte.
        /// </summary>
        internal override void Op(Int64[] col1, SByte[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                SByte nullValue2 = isnull2 ? _columns[1].NullValue.sbyteValue : (SByte)0;
                SByte nullResult = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = unchecked((SByte)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((SByte)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times SByte into Byte: keeps the low 8 bits as an unsigned value. For example, -1
        /// times -1 is 1, while 1 times -1 is stored as 255.
        /// </summary>
        internal override void Op(Int64[] col1, SByte[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                SByte nullValue2 = isnull2 ? _columns[1].NullValue.sbyteValue : (SByte)0;
                Byte nullResult = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = unchecked((Byte)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Byte)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times SByte into Char: the low 16 bits become a code unit, so negative products
        /// land in the U+FF80 to U+FFFF range when they lie from -128 to -1.
        /// </summary>
        internal override void Op(Int64[] col1, SByte[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                SByte nullValue2 = isnull2 ? _columns[1].NullValue.sbyteValue : (SByte)0;
                Char nullResult = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = unchecked((Char)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Char)(col1[i] * col2[i]));
				}
			}
		}

        /// <summary>
        /// Int64 times SByte into Double: the sign of the widened operand is kept, so -5 times 3 is
        /// stored as -15.0.
        /// </summary>
        internal override void Op(Int64[] col1, SByte[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                SByte nullValue2 = isnull2 ? _columns[1].NullValue.sbyteValue : (SByte)0;
                Double nullResult = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// Int64 times SByte into Single: the Int64 product is converted implicitly to float, and
        /// null rows get the floatValue marker.
        /// </summary>
        internal override void Op(Int64[] col1, SByte[] col2, Single[] res, int count)
        {
			if (_allowNull)
			{
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
				Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
				SByte nullValue2 = isnull2 ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Single nullResult = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; ++i)
				{
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
						res[i] = nullResult;
					}
					else
					{
						res[i] = (col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = (col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// Int64 times SByte into Decimal: the product is formed and wrapped in Int64 before the
        /// exact conversion to Decimal.
        /// </summary>
        internal override void Op(Int64[] col1, SByte[] col2, Decimal[] res, int count)
        {
			if (_allowNull)
			{
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
				Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
				SByte nullValue2 = isnull2 ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Decimal nullResult = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; ++i)
				{
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
						res[i] = nullResult;
					}
					else
					{
                        res[i] = unchecked((Decimal)(col1[i] * col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Decimal)(col1[i] * col2[i]));
				}
			}
		}
        #endregion
        #region Byte
        /// <summary>
        /// The Byte group begins here. Byte values 0 to 255 widen as unsigned, so 200 times -1
        /// gives -200 in the Int64 result.
        /// </summary>
        internal override void Op(Int64[] col1, Byte[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                // The col2 marker is Byte and read from byteValue, matching the unsigned values in
                // col2.
                Byte nullValue2 = isnull2 ? _columns[1].NullValue.byteValue : (Byte)0;
                Int64 nullResult = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (col1[i] * col2[i]);
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = (col1[i] * col2[i]);
				}
			}
		}
        /// <summary>
        /// Int64 times Byte into Int32: the product is truncated to 32 bits. For example, 20000000
        /// times 255 is 5100000000, which is stored as 5100000000 - 4294967296 = 805032704.
        /// </summary>
        internal override void Op(Int64[] col1, Byte[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Byte nullValue2 = isnull2 ? _columns[1].NullValue.byteValue : (Byte)0;
                Int32 nullResult = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = unchecked((Int32)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Int32)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times Byte into Int16: keeps the low 16 bits. For example, 200 times 200 is stored
        /// as -25536.
        /// </summary>
        internal override void Op(Int64[] col1, Byte[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Byte nullValue2 = isnull2 ? _columns[1].NullValue.byteValue : (Byte)0;
                Int16 nullResult = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = unchecked((Int16)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Int16)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times Byte into SByte: keeps the low 8 bits as a signed value. For example, 1
        /// times 255 is stored as -1.
        /// </summary>
        internal override void Op(Int64[] col1, Byte[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Byte nullValue2 = isnull2 ? _columns[1].NullValue.byteValue : (Byte)0;
                SByte nullResult = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = unchecked((SByte)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((SByte)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times Byte into Byte: the product is formed in Int64, so 16 times 16 is 256, which
        /// is stored as 0.
        /// </summary>
        internal override void Op(Int64[] col1, Byte[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Byte nullValue2 = isnull2 ? _columns[1].NullValue.byteValue : (Byte)0;
                Byte nullResult = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        // Only the product's low byte is kept, so any product that is a multiple
                        // of 256 is stored as 0, the same as a real zero product.
                        res[i] = unchecked((Byte)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Byte)(col1[i] * col2[i]));
				}
			}
		}
        /// <summary>
        /// Int64 times Byte into Char: the low 16 bits of the product become a UTF-16 code unit.
        /// For example, 1 times 66 gives 'B'.
        /// </summary>
        internal override void Op(Int64[] col1, Byte[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Byte nullValue2 = isnull2 ? _columns[1].NullValue.byteValue : (Byte)0;
                Char nullResult = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = unchecked((Char)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
				for (int i = 0; i < count; ++i)
				{
					res[i] = unchecked((Char)(col1[i] * col2[i]));
				}
			}
		}

        /// <summary>
        /// Int64 times Byte into Double: the Byte operand is widened as unsigned and the Int64
        /// product is converted implicitly. For example, 3 times 255 gives 765.0.
        /// </summary>
        internal override void Op(Int64[] col1, Byte[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                bool isnull1 = _columns[0].AllowNull;
                bool isnull2 = _columns[1].AllowNull;
                Int64 nullValue1 = isnull1 ? _columns[0].NullValue.longValue : 0;
                Byte nullValue2 = isnull2 ? _columns[1].NullValue.byteValue : (Byte)0;
                Double nullResult = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((isnull1 && nullValue1 == col1[i]) || (isnull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        // Rows where either operand matches its marker skip this line entirely, so
                        // their result comes only from nullResult.
                        res[i] = (col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (col1[i] * col2[i]);
                }
            }
        }
        #endregion
        #endregion
    }
}
