/*
 * Multiplies two columns element by element and writes the products into a result array, with one
 * Op overload per combination of input and output element types, all built in the same two-branch
 * shape. A null is not a separate flag but a sentinel value. When _allowNull is set, each input
 * column whose AllowNull is true has its NullValue compared against every element, and any row
 * where either input matches gets the result column's NullValue instead of a product. When
 * _allowNull is false the sentinels are never read and every row is multiplied. Every loop tests
 * the shared _cancelled field before each row, so a cancellation stops the work part-way and
 * leaves the remaining result slots untouched.
 */
using System;

namespace C1.DataEngine
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class MultiplyBinary : BinaryOperation
	{
		/// <summary>
		/// Int16 times Int32 into Decimal. Both operands become Int32, so the multiplication
		/// happens in Int32 before the implicit widening to Decimal. A product beyond the Int32
		/// range is therefore already wrapped, in an unchecked context, by the time it becomes
		/// Decimal. For example, 30000 × 100000 arrives as -1,294,967,296 rather than
		/// 3,000,000,000.
		/// </summary>
		internal override void Op(Int16[] col1, Int32[] col2, Decimal[] res, Int32 count)
		{
			// Null handling runs only when the operation as a whole allows nulls. Otherwise the
			// cheaper loop below skips all sentinel comparisons.
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				// When a column does not allow nulls, 0 is stored only as a placeholder. The allow
				// flag short-circuits the comparison, so a real 0 in that column is never taken
				// for a null.
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue: (Int16)0;
				Int32 val1 = allow2 ? _columns[1].NullValue.intValue : 0;
				Decimal resultNull = _resultColumn.NullValue.decimalValue;

				// The loop bound is count, not the array lengths. A count of zero or less writes
				// nothing, and a count larger than any of the three arrays throws
				// IndexOutOfRangeException on the first index past the shortest one.
				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					// && binds tighter than ||, so this reads as (column 1 is null) or (column 2
					// is null). A genuine data value equal to a column's NullValue is
					// indistinguishable from a null and also yields resultNull.
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				// No sentinel is consulted here, so a stored NullValue in either column is
				// multiplied like any other number.
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Int16 times Int16 into Int64. The widest Int32 product is (-32768) × (-32768) =
		/// 1,073,741,824, which fits in Int32. So widening to Int64 never loses anything in this
		/// overload.
		/// </summary>
		internal override void Op(Int16[] col1, Int16[] col2, Int64[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int16 val1 = allow2 ? _columns[1].NullValue.shortValue : (Int16)0;
				// All three sentinels are read once before the loop. A NullValue changed while the
				// loop runs does not affect rows already in progress.
				Int64 resultNull = _resultColumn.NullValue.longValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Same as the Int64 overload but into Int32. The largest possible product, 1,073,741,824,
		/// still fits, so no cast is needed.
		/// </summary>
		internal override void Op(Int16[] col1, Int16[] col2, Int32[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int16 val1 = allow2 ? _columns[1].NullValue.shortValue : (Int16)0;
				Int32 resultNull = _resultColumn.NullValue.intValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Int16 times Int16 into Int16. The Int32 product is narrowed by an explicit cast that
		/// keeps the low 16 bits in an unchecked context. For example, 300 × 300 = 90000 is stored
		/// as 90000 - 65536 = 24464.
		/// </summary>
		internal override void Op(Int16[] col1, Int16[] col2, Int16[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int16 val1 = allow2 ? _columns[1].NullValue.shortValue : (Int16)0;
				Int16 resultNull = _resultColumn.NullValue.shortValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					// The resultNull branch and the cast branch write the same type. The cast
					// applies only to real products, never to the sentinel.
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = (Int16)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					// The same 16-bit narrowing applies without null handling. For example, 200 ×
					// 200 = 40000 becomes 40000 - 65536 = -25536.
					res[i] = (Int16)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Into SByte, the cast keeps the low 8 bits as a signed value. For example, 20 × 10 = 200
		/// is stored as 200 - 256 = -56.
		/// </summary>
		internal override void Op(Int16[] col1, Int16[] col2, SByte[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int16 val1 = allow2 ? _columns[1].NullValue.shortValue : (Int16)0;
				SByte resultNull = _resultColumn.NullValue.sbyteValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = (SByte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (SByte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Into Byte, the cast keeps the low 8 bits as an unsigned value. A negative product wraps
		/// upward, so -1 × 1 = -1 is stored as 255.
		/// </summary>
		internal override void Op(Int16[] col1, Int16[] col2, Byte[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int16 val1 = allow2 ? _columns[1].NullValue.shortValue : (Int16)0;
				Byte resultNull = _resultColumn.NullValue.byteValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = (Byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Byte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Into Char, the product is reinterpreted as an unsigned 16-bit code. For example, -2 × 3
		/// = -6 is stored as the character with code 65530.
		/// </summary>
		internal override void Op(Int16[] col1, Int16[] col2, Char[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int16 val1 = allow2 ? _columns[1].NullValue.shortValue : (Int16)0;
				Char resultNull = _resultColumn.NullValue.charValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = (Char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Char)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Into Double. Every Int32 value converts exactly, so each product is stored with no
		/// rounding.
		/// </summary>
		internal override void Op(Int16[] col1, Int16[] col2, Double[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int16 val1 = allow2 ? _columns[1].NullValue.shortValue : (Int16)0;
				Double resultNull = _resultColumn.NullValue.doubleValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Into Single, which holds integers exactly only up to 16,777,216 (2^24). Larger products
		/// can round. For example, 4097 × 4097 = 16,785,409 is stored as 16,785,408.
		/// </summary>
		internal override void Op(Int16[] col1, Int16[] col2, Single[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int16 val1 = allow2 ? _columns[1].NullValue.shortValue : (Int16)0;
				Single resultNull = _resultColumn.NullValue.floatValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Into Decimal. The Int32 product converts exactly, and with two Int16 operands it cannot
		/// have wrapped first.
		/// </summary>
		internal override void Op(Int16[] col1, Int16[] col2, Decimal[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int16 val1 = allow2 ? _columns[1].NullValue.shortValue : (Int16)0;
				Decimal resultNull = _resultColumn.NullValue.decimalValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Int16 times SByte into Int64. The SByte is promoted to Int32, and the widest product,
		/// (-32768) × (-128) = 4,194,304, fits comfortably before widening.
		/// </summary>
		internal override void Op(Int16[] col1, SByte[] col2, Int64[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue: (Int16)0;
				// The SByte sentinel is compared against col2 values of the same type, so the
				// sentinel for this column must be expressible in the range -128 to 127.
				SByte val1 = allow2 ? _columns[1].NullValue.sbyteValue: (SByte)0;
				Int64 resultNull = _resultColumn.NullValue.longValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Into Int32. The product range of ±4,194,304 means the result equals the true
		/// mathematical product.
		/// </summary>
		internal override void Op(Int16[] col1, SByte[] col2, Int32[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue: (Int16)0;
				SByte val1 = allow2 ? _columns[1].NullValue.sbyteValue: (SByte)0;
				Int32 resultNull = _resultColumn.NullValue.intValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Into Int16, the explicit cast keeps the low 16 bits. For example, 1000 × 100 = 100000 is
		/// stored as 100000 - 131072 = -31072.
		/// </summary>
		internal override void Op(Int16[] col1, SByte[] col2, Int16[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue: (Int16)0;
				SByte val1 = allow2 ? _columns[1].NullValue.sbyteValue: (SByte)0;
				Int16 resultNull = _resultColumn.NullValue.shortValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = (Int16)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Int16)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Into SByte, only the low 8 bits survive. For example, 16 × 16 = 256 becomes 0.
		/// </summary>
		internal override void Op(Int16[] col1, SByte[] col2, SByte[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue: (Int16)0;
				SByte val1 = allow2 ? _columns[1].NullValue.sbyteValue: (SByte)0;
				SByte resultNull = _resultColumn.NullValue.sbyteValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = (SByte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (SByte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Into Byte, negative products wrap. For example, 100 × -1 = -100 is stored as 156.
		/// </summary>
		internal override void Op(Int16[] col1, SByte[] col2, Byte[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue: (Int16)0;
				SByte val1 = allow2 ? _columns[1].NullValue.sbyteValue: (SByte)0;
				Byte resultNull = _resultColumn.NullValue.byteValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = (Byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Byte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Into Char, the low 16 bits are read as an unsigned code, so negative products map to
		/// codes above 32767.
		/// </summary>
		internal override void Op(Int16[] col1, SByte[] col2, Char[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue: (Int16)0;
				SByte val1 = allow2 ? _columns[1].NullValue.sbyteValue: (SByte)0;
				Char resultNull = _resultColumn.NullValue.charValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = (Char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Char)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Into Double, every product in the ±4,194,304 range is exact.
		/// </summary>
		internal override void Op(Int16[] col1, SByte[] col2, Double[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue: (Int16)0;
				SByte val1 = allow2 ? _columns[1].NullValue.sbyteValue: (SByte)0;
				Double resultNull = _resultColumn.NullValue.doubleValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Into Single, every product is exact, because ±4,194,304 is below 2^24.
		/// </summary>
		internal override void Op(Int16[] col1, SByte[] col2, Single[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue: (Int16)0;
				SByte val1 = allow2 ? _columns[1].NullValue.sbyteValue: (SByte)0;
				Single resultNull = _resultColumn.NullValue.floatValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Into Decimal, the Int32 product converts exactly.
		/// </summary>
		internal override void Op(Int16[] col1, SByte[] col2, Decimal[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue: (Int16)0;
				SByte val1 = allow2 ? _columns[1].NullValue.sbyteValue: (SByte)0;
				Decimal resultNull = _resultColumn.NullValue.decimalValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Int16 times Byte into Int64. The Byte is promoted to Int32 and the widest product is
		/// -32768 × 255 = -8,355,840, so nothing is lost.
		/// </summary>
		internal override void Op(Int16[] col1, Byte[] col2, Int64[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue : (Int16)0;
				// A Byte sentinel can only match values 0 to 255 in col2. Any sentinel outside
				// that range would have to be representable by byteValue first.
				Byte val1 = allow2 ? _columns[1].NullValue.byteValue : (Byte)0;
				Int64 resultNull = _resultColumn.NullValue.longValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Into Int32, every product in the range ±8,355,840 is exact.
		/// </summary>
		internal override void Op(Int16[] col1, Byte[] col2, Int32[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Byte val1 = allow2 ? _columns[1].NullValue.byteValue : (Byte)0;
				Int32 resultNull = _resultColumn.NullValue.intValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Into Int16, the low 16 bits are kept. For example, 1000 × 200 = 200000 becomes 200000 -
		/// 196608 = 3392.
		/// </summary>
		internal override void Op(Int16[] col1, Byte[] col2, Int16[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Byte val1 = allow2 ? _columns[1].NullValue.byteValue : (Byte)0;
				Int16 resultNull = _resultColumn.NullValue.shortValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = (Int16)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Int16)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Into SByte, the low 8 bits are read as signed. For example, 2 × 100 = 200 becomes -56.
		/// </summary>
		internal override void Op(Int16[] col1, Byte[] col2, SByte[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Byte val1 = allow2 ? _columns[1].NullValue.byteValue : (Byte)0;
				SByte resultNull = _resultColumn.NullValue.sbyteValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = (SByte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (SByte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Into Byte, the low 8 bits are read as unsigned. For example, 2 × 200 = 400 becomes 144.
		/// </summary>
		internal override void Op(Int16[] col1, Byte[] col2, Byte[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Byte val1 = allow2 ? _columns[1].NullValue.byteValue : (Byte)0;
				Byte resultNull = _resultColumn.NullValue.byteValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = (Byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Byte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Into Char, the low 16 bits are read as an unsigned code.
		/// </summary>
		internal override void Op(Int16[] col1, Byte[] col2, Char[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Byte val1 = allow2 ? _columns[1].NullValue.byteValue : (Byte)0;
				Char resultNull = _resultColumn.NullValue.charValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = (Char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Char)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Into Double, exact for every possible product.
		/// </summary>
		internal override void Op(Int16[] col1, Byte[] col2, Double[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Byte val1 = allow2 ? _columns[1].NullValue.byteValue : (Byte)0;
				Double resultNull = _resultColumn.NullValue.doubleValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Into Single, exact, since 8,355,840 is below 16,777,216.
		/// </summary>
		internal override void Op(Int16[] col1, Byte[] col2, Single[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Byte val1 = allow2 ? _columns[1].NullValue.byteValue : (Byte)0;
				Single resultNull = _resultColumn.NullValue.floatValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Into Decimal, exact.
		/// </summary>
		internal override void Op(Int16[] col1, Byte[] col2, Decimal[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Byte val1 = allow2 ? _columns[1].NullValue.byteValue : (Byte)0;
				Decimal resultNull = _resultColumn.NullValue.decimalValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Int16 times Char into Int64. The Char is promoted to its unsigned code as Int32. The
		/// widest product, -32768 × 65535 = -2,147,450,880, still fits in Int32, so widening is
		/// lossless.
		/// </summary>
		internal override void Op(Int16[] col1, Char[] col2, Int64[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue: (Int16)0;
				// '\0' is only a placeholder. The allow2 test guards the comparison, so a real
				// code 0 is not treated as a null when column 2 disallows nulls.
				Char val1 = allow2 ? _columns[1].NullValue.charValue: '\0';
				Int64 resultNull = _resultColumn.NullValue.longValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					// The Char sentinel is compared by character code, so only the exact code
					// stored in NullValue.charValue marks a null.
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Into Int32, the result is exact, because every Int16 × Char product lies within Int32.
		/// </summary>
		internal override void Op(Int16[] col1, Char[] col2, Int32[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue: (Int16)0;
				Char val1 = allow2 ? _columns[1].NullValue.charValue: '\0';
				Int32 resultNull = _resultColumn.NullValue.intValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Into Int16, the low 16 bits of the product are kept. For example, 2 × 'A' (65) = 130
		/// stays 130, while 1 × 40000 becomes -25536.
		/// </summary>
		internal override void Op(Int16[] col1, Char[] col2, Int16[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue: (Int16)0;
				Char val1 = allow2 ? _columns[1].NullValue.charValue: '\0';
				Int16 resultNull = _resultColumn.NullValue.shortValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = (Int16)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Int16)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Into SByte, only the low 8 bits survive, read as signed.
		/// </summary>
		internal override void Op(Int16[] col1, Char[] col2, SByte[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue: (Int16)0;
				Char val1 = allow2 ? _columns[1].NullValue.charValue: '\0';
				SByte resultNull = _resultColumn.NullValue.sbyteValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = (SByte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (SByte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Into Byte, only the low 8 bits survive, read as unsigned. For example, 1 × 300 becomes
		/// 44.
		/// </summary>
		internal override void Op(Int16[] col1, Char[] col2, Byte[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue: (Int16)0;
				Char val1 = allow2 ? _columns[1].NullValue.charValue: '\0';
				Byte resultNull = _resultColumn.NullValue.byteValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = (Byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Byte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Into Char, the result is a character code. For example, 2 × 'A' (65) = 130 is stored as
		/// the character with code 130.
		/// </summary>
		internal override void Op(Int16[] col1, Char[] col2, Char[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue: (Int16)0;
				Char val1 = allow2 ? _columns[1].NullValue.charValue: '\0';
				Char resultNull = _resultColumn.NullValue.charValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = (Char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (Char)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Into Double, exact for every Int32 product.
		/// </summary>
		internal override void Op(Int16[] col1, Char[] col2, Double[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue: (Int16)0;
				Char val1 = allow2 ? _columns[1].NullValue.charValue: '\0';
				Double resultNull = _resultColumn.NullValue.doubleValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Into Single, products above 2^24 may round, just as in the Int16 × Int16 Single
		/// overload.
		/// </summary>
		internal override void Op(Int16[] col1, Char[] col2, Single[] res, Int32 count)
		{
			if (_allowNull)
			{
				Boolean allow1 = _columns[0].AllowNull;
				Boolean allow2 = _columns[1].AllowNull;
				Int16 val0 = allow1 ? _columns[0].NullValue.shortValue: (Int16)0;
				Char val1 = allow2 ? _columns[1].NullValue.charValue: '\0';
				Single resultNull = _resultColumn.NullValue.floatValue;

				for (Int32 i = 0; i < count && !_cancelled; i++)
			 	{
					if (allow1 && val0 == col1[i] || allow2 && val1 == col2[i]) res[i] = resultNull;
					else
						 res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (Int32 i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
	}
}
