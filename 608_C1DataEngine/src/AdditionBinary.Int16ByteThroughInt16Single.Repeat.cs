/*
 * Adds an Int16 column element by element to a second column of Byte, char, Double or float
 * values, and writes each sum, converted by an explicit cast, into a result array of one of
 * several numeric or char types. Every Op overload reads index i of both inputs, for i from 0 up
 * to count - 1, and stores its result at index i of res. When m_checkNulls is set, the overload
 * first reads the null markers of both source columns and of the destination column. It then
 * writes the destination marker wherever either input holds its own column's marker. Both loops
 * test the inherited m_cancel flag before every element.
 */
using System;
using System.Xml.Serialization;
namespace C1.DataEngine
{
	/// <summary>
	/// Overrides the typed Op hooks of BinaryOperation. Here the first operand is always Int16, and
	/// each region label names the second operand type and the result type. The inherited fields
	/// m_checkNulls, m_srcColumns, m_dstColumn and m_cancel are only read here, never assigned.
	/// m_srcColumns[0] describes col1 and m_srcColumns[1] describes col2.
	/// </summary>
	internal class AdditionBinary : BinaryOperation
	{

		#region Operation

		#region ** operation

		#region ** BYTE_INT64

		/// <summary>
		/// Int16 plus Byte promotes both operands to int, so the sum lies between -32768 and 33022,
		/// and widening it to Int64 never loses a value; for example -32768 + 255 gives -32513.
		/// </summary>
		internal override void Op(Int16[] col1, Byte[] col2, Int64[] res, int count)
		{
			// With m_checkNulls false, every row goes through the plain loop below. Any sentinel
			// values stored in the inputs are then summed like ordinary numbers.
			if (this.m_checkNulls)
			{
				// The destination's null marker is read once, before the loop rather than per row,
				// and is written for every row judged null.
				Int64 d64 = this.m_dstColumn.NullValue._INT64;
				// Each operand's nullability is checked separately, so a row can be null because
				// of either column alone.
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				// For a non-nullable column the placeholder 0 is never compared, because the && in
				// the loop test short-circuits on the false flag. A genuine 0 in col1 is therefore
				// not taken as null.
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				Byte c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._BYTE : (Byte)0;

				// All three arrays must hold at least count elements, or indexing throws
				// IndexOutOfRangeException; a count of zero or less writes nothing. Because
				// m_cancel is tested before each element, cancelling stops partway and leaves the
				// later entries of res as they were.
				for (int i = 0; i < count && !m_cancel; i++)
				{
					// A row is null if either operand equals its own column's marker. For example,
					// with a col1 marker of -1 and col1[i] equal to -1, res[i] receives d64
					// whatever col2[i] holds.
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = d64;
					}
					else
					{
						// The cast applies to the int sum, so the addition itself cannot overflow
						// before widening.
						res[i] = (Int64)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				// This path does the same addition without any marker comparisons, so it does less
				// work per row.
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Int64)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** BYTE_INT32

		/// <summary>
		/// The int sum, from -32768 to 33022, fits in Int32, so this cast is exact; for example
		/// 1000 + 200 stores 1200.
		/// </summary>
		internal override void Op(Int16[] col1, Byte[] col2, Int32[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Int32 d32 = this.m_dstColumn.NullValue._INT32;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				Byte c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._BYTE : (Byte)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = d32;
					}
					else
					{
						res[i] = (Int32)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Int32)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** BYTE_INT16

		/// <summary>
		/// Narrowing the int sum back to Int16 keeps only its low 16 bits in the default unchecked
		/// context. Sums from -32768 to 32767 pass through unchanged, but 32767 + 1 = 32768 becomes
		/// -32768.
		/// </summary>
		internal override void Op(Int16[] col1, Byte[] col2, Int16[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Int16 d16 = this.m_dstColumn.NullValue._INT16;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				Byte c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._BYTE : (Byte)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = d16;
					}
					else
					{
						// Worked case for the wrap: 32700 + 200 = 32900, and 32900 - 65536 =
						// -32636 is stored.
						res[i] = (Int16)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Int16)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** BYTE_SBYTE

		/// <summary>
		/// Only the low 8 bits of the sum survive, read as signed. For example, 100 + 50 = 150 is
		/// stored as -106, and 200 + 0 = 200 is stored as -56.
		/// </summary>
		internal override void Op(Int16[] col1, Byte[] col2, sbyte[] res, int count)
		{
			if (this.m_checkNulls)
			{
				sbyte ds8 = this.m_dstColumn.NullValue._SBYTE;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				Byte c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._BYTE : (Byte)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = ds8;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** BYTE_BYTE

		/// <summary>
		/// The sum is reduced modulo 256. For example, 300 + 200 = 500 is stored as 244, and -1 + 0
		/// = -1 is stored as 255.
		/// </summary>
		internal override void Op(Int16[] col1, Byte[] col2, Byte[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Byte du8 = this.m_dstColumn.NullValue._BYTE;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				Byte c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._BYTE : (Byte)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = du8;
					}
					else
					{
						res[i] = (Byte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Byte)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** BYTE_CHAR

		internal override void Op(Int16[] col1, Byte[] col2, char[] res, int count)
		{
			if (this.m_checkNulls)
			{
				char dc16 = this.m_dstColumn.NullValue._CHAR;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				Byte c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._BYTE : (Byte)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = dc16;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** BYTE_DOUBLE

		/// <summary>
		/// Every int sum in range is exactly representable as a Double; for example 10 + 3 stores
		/// 13.0.
		/// </summary>
		internal override void Op(Int16[] col1, Byte[] col2, Double[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Double df64 = this.m_dstColumn.NullValue._DOUBLE;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				Byte c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._BYTE : (Byte)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = df64;
					}
					else
					{
						res[i] = (Double)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Double)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** BYTE_SINGLE

		/// <summary>
		/// A Single holds every integer up to 2^24 exactly, so each possible sum up to 33022 is
		/// stored without rounding.
		/// </summary>
		internal override void Op(Int16[] col1, Byte[] col2, Single[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Single df = this.m_dstColumn.NullValue._SINGLE;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				Byte c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._BYTE : (Byte)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = df;
					}
					else
					{
						res[i] = (Single)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Single)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** BYTE_DECIMAL

		/// <summary>
		/// The conversion from int to decimal is exact; for example -5 + 7 stores 2m.
		/// </summary>
		internal override void Op(Int16[] col1, Byte[] col2, decimal[] res, int count)
		{
			if (this.m_checkNulls)
			{
				decimal dd = this.m_dstColumn.NullValue._DECIMAL;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				Byte c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._BYTE : (Byte)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = dd;
					}
					else
					{
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** CHAR_INT64

		/// <summary>
		/// The char operand promotes to int by its code unit value, so sums range from -32768 to
		/// 98302 and fit in Int64 exactly; for example 10 + 'A' (65) gives 75.
		/// </summary>
		internal override void Op(Int16[] col1, char[] col2, Int64[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Int64 d64 = this.m_dstColumn.NullValue._INT64;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				// With a non-nullable col2, the '\0' placeholder is never compared, so a real '\0'
				// in the data is summed as 0.
				char c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._CHAR : '\0';

				for (int i = 0; i < count && !m_cancel; i++)
				{
					// The char marker is compared with col2[i] by code unit, and the Int16 marker
					// with col1[i] by value.
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = d64;
					}
					else
					{
						res[i] = (Int64)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Int64)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** CHAR_INT32

		/// <summary>
		/// The largest possible sum, 32767 + 65535 = 98302, fits in Int32, so no row wraps.
		/// </summary>
		internal override void Op(Int16[] col1, char[] col2, Int32[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Int32 d32 = this.m_dstColumn.NullValue._INT32;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				char c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._CHAR : '\0';

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = d32;
					}
					else
					{
						res[i] = (Int32)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Int32)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** CHAR_INT16

		/// <summary>
		/// Sums above 32767 wrap into negatives: 32767 + 'A' = 32832 is stored as 32832 - 65536 =
		/// -32704.
		/// </summary>
		internal override void Op(Int16[] col1, char[] col2, Int16[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Int16 d16 = this.m_dstColumn.NullValue._INT16;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				char c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._CHAR : '\0';

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = d16;
					}
					else
					{
						res[i] = (Int16)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Int16)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** CHAR_SBYTE

		/// <summary>
		/// Only the low 8 bits survive, read as signed: 100 + 'A' = 165 is stored as -91.
		/// </summary>
		internal override void Op(Int16[] col1, char[] col2, sbyte[] res, int count)
		{
			if (this.m_checkNulls)
			{
				sbyte ds8 = this.m_dstColumn.NullValue._SBYTE;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				char c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._CHAR : '\0';

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = ds8;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** CHAR_BYTE

		/// <summary>
		/// The sum is reduced modulo 256: 200 + 'A' = 265 is stored as 9.
		/// </summary>
		internal override void Op(Int16[] col1, char[] col2, Byte[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Byte du8 = this.m_dstColumn.NullValue._BYTE;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				char c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._CHAR : '\0';

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = du8;
					}
					else
					{
						res[i] = (Byte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Byte)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** CHAR_CHAR

		internal override void Op(Int16[] col1, char[] col2, char[] res, int count)
		{
			if (this.m_checkNulls)
			{
				char dc16 = this.m_dstColumn.NullValue._CHAR;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				char c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._CHAR : '\0';

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = dc16;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** CHAR_DOUBLE

		/// <summary>
		/// Every sum from -32768 to 98302 is an exact Double.
		/// </summary>
		internal override void Op(Int16[] col1, char[] col2, Double[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Double df64 = this.m_dstColumn.NullValue._DOUBLE;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				char c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._CHAR : '\0';

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = df64;
					}
					else
					{
						res[i] = (Double)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Double)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** CHAR_SINGLE

		/// <summary>
		/// Every sum up to 98302 is below 2^24, so the Single result is exact.
		/// </summary>
		internal override void Op(Int16[] col1, char[] col2, Single[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Single df = this.m_dstColumn.NullValue._SINGLE;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				char c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._CHAR : '\0';

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = df;
					}
					else
					{
						res[i] = (Single)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Single)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** CHAR_DECIMAL

		/// <summary>
		/// The int sum converts to decimal without loss; for example 2 + 'a' (97) stores 99m.
		/// </summary>
		internal override void Op(Int16[] col1, char[] col2, decimal[] res, int count)
		{
			if (this.m_checkNulls)
			{
				decimal dd = this.m_dstColumn.NullValue._DECIMAL;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				char c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._CHAR : '\0';

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = dd;
					}
					else
					{
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** DOUBLE_INT64

		/// <summary>
		/// Here the Int16 is promoted to double and the sum is a double. Casting it to Int64
		/// truncates toward zero, so 5 + 2.75 = 7.75 is stored as 7, and -5 + 2.25 = -2.75 is
		/// stored as -2.
		/// </summary>
		internal override void Op(Int16[] col1, Double[] col2, Int64[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Int64 d64 = this.m_dstColumn.NullValue._INT64;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				// The null test compares doubles with exact ==, so a value differing from the
				// marker in any bit is summed as an ordinary number.
				Double c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._DOUBLE : (Double)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = d64;
					}
					else
					{
						res[i] = (Int64)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Int64)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** DOUBLE_INT32

		/// <summary>
		/// Truncation drops the fraction toward zero: 100 + 0.999 = 100.999 is stored as 100.
		/// </summary>
		internal override void Op(Int16[] col1, Double[] col2, Int32[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Int32 d32 = this.m_dstColumn.NullValue._INT32;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				Double c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._DOUBLE : (Double)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = d32;
					}
					else
					{
						// Rounding never happens here; only the fractional part is discarded.
						res[i] = (Int32)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Int32)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** DOUBLE_INT16

		/// <summary>
		/// For sums within Int16 range the fraction is dropped toward zero: 1 + 2.5 = 3.5 is stored
		/// as 3.
		/// </summary>
		internal override void Op(Int16[] col1, Double[] col2, Int16[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Int16 d16 = this.m_dstColumn.NullValue._INT16;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				Double c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._DOUBLE : (Double)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = d16;
					}
					else
					{
						res[i] = (Int16)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Int16)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** DOUBLE_SBYTE

		/// <summary>
		/// For sums within sbyte range the fraction is dropped toward zero: -3 + 0.5 = -2.5 is
		/// stored as -2.
		/// </summary>
		internal override void Op(Int16[] col1, Double[] col2, sbyte[] res, int count)
		{
			if (this.m_checkNulls)
			{
				sbyte ds8 = this.m_dstColumn.NullValue._SBYTE;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				Double c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._DOUBLE : (Double)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = ds8;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** DOUBLE_BYTE

		/// <summary>
		/// For sums within Byte range the fraction is dropped: 200 + 55.9 = 255.9 is stored as 255.
		/// </summary>
		internal override void Op(Int16[] col1, Double[] col2, Byte[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Byte du8 = this.m_dstColumn.NullValue._BYTE;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				Double c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._DOUBLE : (Double)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = du8;
					}
					else
					{
						res[i] = (Byte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Byte)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** DOUBLE_CHAR

		/// <summary>
		/// The double sum is truncated to a code unit for in-range values: 60 + 5.9 = 65.9 gives
		/// 65, which is 'A'.
		/// </summary>
		internal override void Op(Int16[] col1, Double[] col2, char[] res, int count)
		{
			if (this.m_checkNulls)
			{
				char dc16 = this.m_dstColumn.NullValue._CHAR;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				Double c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._DOUBLE : (Double)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = dc16;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** DOUBLE_DOUBLE

		/// <summary>
		/// The sum is already a double, so the cast changes nothing; 1 + 0.25 stores 1.25.
		/// </summary>
		internal override void Op(Int16[] col1, Double[] col2, Double[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Double df64 = this.m_dstColumn.NullValue._DOUBLE;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				Double c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._DOUBLE : (Double)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = df64;
					}
					else
					{
						res[i] = (Double)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Double)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** DOUBLE_SINGLE

		/// <summary>
		/// The sum is computed in double and then rounded to the nearest Single. For example, 1 +
		/// 0.1 is stored as the float nearest 1.1, which is slightly above it.
		/// </summary>
		internal override void Op(Int16[] col1, Double[] col2, Single[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Single df = this.m_dstColumn.NullValue._SINGLE;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				Double c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._DOUBLE : (Double)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = df;
					}
					else
					{
						res[i] = (Single)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Single)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** DOUBLE_DECIMAL

		/// <summary>
		/// The double-to-decimal conversion throws OverflowException when the sum is NaN, infinite
		/// or beyond decimal range. Such an exception escapes partway through the loop, with
		/// earlier res entries already written.
		/// </summary>
		internal override void Op(Int16[] col1, Double[] col2, decimal[] res, int count)
		{
			if (this.m_checkNulls)
			{
				decimal dd = this.m_dstColumn.NullValue._DECIMAL;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				Double c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._DOUBLE : (Double)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = dd;
					}
					else
					{
						// The addition happens in double before the conversion, so 5 + 0.5 gives
						// 5.5 and then 5.5m.
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** SINGLE_INT64

		/// <summary>
		/// The Int16 is promoted to float, so the sum is computed in single precision and then
		/// truncated toward zero; 10 + 0.5f = 10.5f is stored as 10.
		/// </summary>
		internal override void Op(Int16[] col1, float[] col2, Int64[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Int64 d64 = this.m_dstColumn.NullValue._INT64;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				// As with doubles, the float marker is matched only by exact == equality.
				float c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._SINGLE : (float)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = d64;
					}
					else
					{
						res[i] = (Int64)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Int64)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** SINGLE_INT32

		/// <summary>
		/// Truncation works toward zero for negatives as well: -7 + 0.75 = -6.25 is stored as -6.
		/// </summary>
		internal override void Op(Int16[] col1, float[] col2, Int32[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Int32 d32 = this.m_dstColumn.NullValue._INT32;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				float c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._SINGLE : (float)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = d32;
					}
					else
					{
						res[i] = (Int32)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Int32)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** SINGLE_INT16

		/// <summary>
		/// For sums within Int16 range the fraction is dropped: 1000 + 0.25 = 1000.25 is stored as
		/// 1000.
		/// </summary>
		internal override void Op(Int16[] col1, float[] col2, Int16[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Int16 d16 = this.m_dstColumn.NullValue._INT16;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				float c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._SINGLE : (float)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = d16;
					}
					else
					{
						res[i] = (Int16)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Int16)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** SINGLE_SBYTE

		/// <summary>
		/// For sums within sbyte range the fraction is dropped: 20 + 7.5 = 27.5 is stored as 27.
		/// </summary>
		internal override void Op(Int16[] col1, float[] col2, sbyte[] res, int count)
		{
			if (this.m_checkNulls)
			{
				sbyte ds8 = this.m_dstColumn.NullValue._SBYTE;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				float c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._SINGLE : (float)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = ds8;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** SINGLE_BYTE

		/// <summary>
		/// For sums within Byte range the fraction is dropped: 250 + 5.5 = 255.5 is stored as 255.
		/// </summary>
		internal override void Op(Int16[] col1, float[] col2, Byte[] res, int count)
		{
			if (this.m_checkNulls)
			{
				Byte du8 = this.m_dstColumn.NullValue._BYTE;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				float c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._SINGLE : (float)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = du8;
					}
					else
					{
						res[i] = (Byte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (Byte)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#region ** SINGLE_CHAR

		/// <summary>
		/// For sums within char range the fraction is dropped and the integer becomes a code unit:
		/// 97 + 0.5 = 97.5 gives 97, which is 'a'.
		/// </summary>
		internal override void Op(Int16[] col1, float[] col2, char[] res, int count)
		{
			if (this.m_checkNulls)
			{
				char dc16 = this.m_dstColumn.NullValue._CHAR;
				bool isCol1NullAble = this.m_srcColumns[0].AllowNull;
				bool isCol2NullAble = this.m_srcColumns[1].AllowNull;
				Int16 c1 = isCol1NullAble ? this.m_srcColumns[0].NullValue._INT16 : (Int16)0;
				float c2 = isCol2NullAble ? this.m_srcColumns[1].NullValue._SINGLE : (float)0;

				for (int i = 0; i < count && !m_cancel; i++)
				{
					if ((isCol1NullAble && c1 == col1[i]) || (isCol2NullAble && c2 == col2[i]))
					{
						res[i] = dc16;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !m_cancel; i++)
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}

		#endregion

		#endregion

		#endregion
	}
}
