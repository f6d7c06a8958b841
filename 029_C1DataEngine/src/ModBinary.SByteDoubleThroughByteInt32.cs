/*
 * Computes element-wise remainders for a modulo operation over typed column arrays, with one
 * overload per combination of left element type (sbyte or byte), right element type and result
 * element type. Each overload fills res[0..count) from col1 and col2 at the same index, so all
 * three arrays must hold at least count elements, and a count of 0 writes nothing. When the
 * inherited _allowNull flag is set, each input column's AllowNull flag and NullValue sentinel are
 * read once before the loop to decide which rows are null. Those rows receive the result column's
 * NullValue instead of a computed remainder. _columns[0], _columns[1] and _resultColumn are
 * therefore expected to describe col1, col2 and res, in that order.
 */
using System.Reflection;
using C1.DataEngine;
using SmartAssembly.Attributes;
using Microsoft.AnalysisServices.AdomdClient;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Xml.XPath;
using System.Data.Common;
using C1.DataEngine.KeyedCollection;
namespace C1.DataEngine {
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	class ModBinary : BinaryOperation {
		/// <summary>
		/// sbyte by double into short: col1[i] is widened to double and % gives a truncated
		/// remainder whose sign follows the dividend, e.g. -7 % 2.5 = -7 - (-2 * 2.5) = -2.0, which
		/// the cast then stores as -2. A 0.0 divisor yields NaN rather than throwing, and
		/// converting NaN to short in an unchecked context gives an unspecified value.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, short[] res, int count) {
			// Sentinel tests run only when the operation allows nulls; the per-column flags then
			// narrow which inputs are tested.
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				// A column that disallows nulls gets a placeholder of 0, but its flag guards every
				// comparison below, so a real 0 in that column is never taken for null.
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.doubleValue : (double)0;
				short nullResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++) {
					// A row is null if either operand equals its column's sentinel. The comparison
					// is exact equality, so a double sentinel of NaN would not match, because NaN
					// never equals itself.
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						// continue skips the remainder, so a null row never divides by its
						// sentinel divisor, even if that sentinel is 0.
						res[i] = nullResult;
						continue;
					}
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else {
				// Without null support every row goes through %, and any sentinel-valued operands
				// are treated as ordinary numbers.
				for (int i = 0; i < count; i++) {
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// The remainder's magnitude never exceeds |col1[i]|, which is at most 128, so any result
		/// other than NaN fits sbyte after truncation. Example: 100 % 30.5 = 8.5 is stored as 8.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, sbyte[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.doubleValue : (double)0;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// Negative dividends give negative remainders, e.g. -7 % 2.0 = -1.0, which are outside
		/// byte range; an unchecked double-to-byte conversion of such a value is unspecified.
		/// Non-negative col1 values give results in 0..127.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, byte[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.doubleValue : (double)0;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// The truncated remainder is stored as a UTF-16 code unit value, e.g. 65 % 100.0 = 65.0
		/// becomes 'A'. Negative remainders have no char equivalent, and their unchecked conversion
		/// is unspecified.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, char[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.doubleValue : (double)0;
				char nullResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// The double remainder is stored without narrowing. A 0.0 divisor stores NaN, and an
		/// infinite divisor stores col1[i] unchanged, because a finite x % infinity is x.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, double[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.doubleValue : (double)0;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (double)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (double)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// The double remainder is rounded to the nearest float. It is bounded by |col1[i]|, so it
		/// cannot overflow, but non-integral results can lose precision.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, float[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.doubleValue : (double)0;
				float nullResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (float)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (float)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// Converting double to decimal throws OverflowException for NaN or infinity. A 0.0 divisor
		/// on a non-null row therefore throws here instead of storing a value.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, decimal[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.doubleValue : (double)0;
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					// The inner (double) cast is applied to an expression that is already double,
					// so the only real conversion is to decimal.
					res[i] = (decimal)((double)(col1[i] % col2[i]));
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (decimal)((double)(col1[i] % col2[i]));
				}
			}
		}
		/// <summary>
		/// sbyte by float into long: col1[i] is widened to float and % runs in single precision,
		/// e.g. 10 % 3.5f = 3.0f, before truncation to long. A 0 divisor gives NaN, whose unchecked
		/// conversion to long is unspecified.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, long[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				// The float sentinel is compared with exact equality, with no tolerance.
				var null2 = nullCheck2 ? _columns[1].NullValue.floatValue : (float)0;
				long nullResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// As in the long overload, the single-precision remainder is truncated toward zero, e.g.
		/// -9 % 4.0f = -1.0f is stored as -1.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, int[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.floatValue : (float)0;
				int nullResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// Remainders stay within ±128, so they fit short after truncation; only NaN from a zero
		/// divisor converts to an unspecified value.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, short[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.floatValue : (float)0;
				short nullResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// The magnitude bound |remainder| ≤ |col1[i]| ≤ 128 keeps every non-NaN result inside
		/// sbyte range.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, sbyte[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.floatValue : (float)0;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// Negative remainders from negative col1 values fall outside byte range and convert to an
		/// unspecified value in an unchecked context.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, byte[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.floatValue : (float)0;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// A non-negative remainder is truncated and stored as a code unit value. A negative
		/// remainder has no char equivalent.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, char[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.floatValue : (float)0;
				char nullResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// The float remainder widens exactly to double. Results such as 1 % 0.1f keep their
		/// single-precision rounding and are not recomputed in double.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, double[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.floatValue : (float)0;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (double)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (double)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// A zero divisor stores NaN, and an infinite divisor stores col1[i] unchanged.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, float[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.floatValue : (float)0;
				float nullResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (float)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (float)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// The (float) cast is applied to an expression already of type float. Converting float to
		/// decimal keeps at most 7 significant digits and throws OverflowException for NaN, so a 0
		/// divisor on a non-null row throws.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, decimal[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.floatValue : (float)0;
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (decimal)((float)(col1[i] % col2[i]));
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (decimal)((float)(col1[i] % col2[i]));
				}
			}
		}
		/// <summary>
		/// sbyte by decimal: col2[i] is explicitly converted to sbyte, which drops the fraction
		/// toward zero and throws OverflowException outside -128..127; both operands are then
		/// promoted to int for %. Examples: 100 % 7.9m becomes 100 % 7 = 2; 100 % 0.5m becomes 100
		/// % 0 and throws DivideByZeroException; a divisor of 300m throws OverflowException.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, long[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				// The sentinel test compares the full decimal before truncation, so only an exact
				// match marks a row null. A value such as 0.5m is not taken for a 0 sentinel, even
				// though it truncates to 0.
				var null2 = nullCheck2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				long nullResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					// The int remainder lies in -127..127, because its magnitude is below the
					// truncated divisor's magnitude of at most 128. It sign-extends into long
					// without loss.
					res[i] = (long)(col1[i] % (sbyte)col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (long)(col1[i] % (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Same truncation of the divisor to sbyte as in the long overload; the int result needs no
		/// narrowing.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, int[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				int nullResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (int)(col1[i] % (sbyte)col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (int)(col1[i] % (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// The -127..127 remainder always fits short.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, short[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				short nullResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (short)(col1[i] % (sbyte)col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (short)(col1[i] % (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// The remainder range -127..127 sits inside sbyte, so the cast never changes the value.
		/// For example, -128 % -128 gives 0.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, sbyte[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (sbyte)(col1[i] % (sbyte)col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (sbyte)(col1[i] % (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Negative remainders wrap in an unchecked context, e.g. -7 % 3 = -1 is stored as 255.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, byte[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (byte)(col1[i] % (sbyte)col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (byte)(col1[i] % (sbyte)col2[i]);
				}
			}
		}
		internal override void Op(sbyte[] col1, decimal[] col2, char[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				char nullResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (char)(col1[i] % (sbyte)col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (char)(col1[i] % (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// The integer remainder converts exactly to double. Fractions in col2 are lost during the
		/// sbyte conversion, not in this cast.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, double[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (double)(col1[i] % (sbyte)col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (double)(col1[i] % (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Values in -127..127 are exactly representable in float.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, float[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				float nullResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (float)(col1[i] % (sbyte)col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (float)(col1[i] % (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// The remainder is an integer converted exactly to decimal, so fractional divisors never
		/// produce fractional results: 7 % 2.5m gives 7 % 2 = 1, not 2.0.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, decimal[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.decimalValue : (decimal)0;
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (decimal)(col1[i] % (sbyte)col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (decimal)(col1[i] % (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// byte by long: col1[i] is widened through ulong to long, keeping 0..255, and % runs in
		/// 64-bit arithmetic. Because the dividend is non-negative, the remainder lies in
		/// 0..col1[i], e.g. 200 % -7 = 4. A zero divisor throws DivideByZeroException, and
		/// long.MinValue as divisor returns col1[i].
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, long[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				// The byte sentinel is compared against raw bytes, so a non-nullable column's
				// placeholder of 0 matters only when nullCheck1 is true.
				var null1 = nullCheck1 ? _columns[0].NullValue.byteValue : (byte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.longValue : (long)0;
				long nullResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (long)(ulong)col1[i] % col2[i];
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (long)(ulong)col1[i] % col2[i];
				}
			}
		}
		/// <summary>
		/// The remainder lies in 0..255, so narrowing to int never changes it.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, int[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.byteValue : (byte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.longValue : (long)0;
				int nullResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (int)((long)(ulong)col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (int)((long)(ulong)col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// The 0..255 remainder always fits short.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, short[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.byteValue : (byte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.longValue : (long)0;
				short nullResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (short)((long)(ulong)col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (short)((long)(ulong)col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// Remainders of 128..255 wrap in an unchecked context, e.g. 200 % 1000 = 200 is stored as
		/// -56.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, sbyte[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.byteValue : (byte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.longValue : (long)0;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (sbyte)((long)(ulong)col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (sbyte)((long)(ulong)col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// The remainder never exceeds col1[i], so it always fits back into a byte unchanged.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, byte[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.byteValue : (byte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.longValue : (long)0;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (byte)((long)(ulong)col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (byte)((long)(ulong)col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// The 0..255 remainder becomes the code unit with that value, e.g. 65 % 100 gives 'A'.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, char[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.byteValue : (byte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.longValue : (long)0;
				char nullResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (char)((long)(ulong)col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (char)((long)(ulong)col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// The long remainder converts implicitly and exactly to double, because it lies in 0..255.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, double[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.byteValue : (byte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.longValue : (long)0;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (long)(ulong)col1[i] % col2[i];
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (long)(ulong)col1[i] % col2[i];
				}
			}
		}
		/// <summary>
		/// Values in 0..255 are exact in float, so the implicit conversion loses nothing.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, float[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.byteValue : (byte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.longValue : (long)0;
				float nullResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (long)(ulong)col1[i] % col2[i];
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (long)(ulong)col1[i] % col2[i];
				}
			}
		}
		/// <summary>
		/// The long-to-decimal conversion is exact. A zero divisor has already thrown
		/// DivideByZeroException before this point.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, decimal[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.byteValue : (byte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.longValue : (long)0;
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (decimal)((long)(ulong)col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (decimal)((long)(ulong)col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// byte by int: col1[i] is promoted to int, and the remainder lies in 0..col1[i], e.g. 250
		/// % -100 = 50. A zero divisor throws DivideByZeroException, and int.MinValue as divisor
		/// returns col1[i]; the result widens to long unchanged.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, long[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.byteValue : (byte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.intValue : (int)0;
				long nullResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// Same int arithmetic as the long overload, with no narrowing of the 0..255 result.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, int[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.byteValue : (byte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.intValue : (int)0;
				int nullResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// The 0..255 remainder fits short without change.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, short[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.byteValue : (byte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.intValue : (int)0;
				short nullResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// Remainders of 128..255 wrap in an unchecked context, e.g. 255 % 256 = 255 is stored as
		/// -1.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, sbyte[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.byteValue : (byte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.intValue : (int)0;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// Since the remainder is between 0 and col1[i], the byte cast always preserves it.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, byte[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.byteValue : (byte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.intValue : (int)0;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// Each remainder in 0..255 is stored as the code unit with that value.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, char[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.byteValue : (byte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.intValue : (int)0;
				char nullResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// The int remainder converts exactly to double. A zero divisor throws before any value is
		/// stored for that row, and rows already written remain written.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, double[] res, int count) {
			if (_allowNull) {
				bool nullCheck1 = _columns[0].AllowNull;
				bool nullCheck2 = _columns[1].AllowNull;
				var null1 = nullCheck1 ? _columns[0].NullValue.byteValue : (byte)0;
				var null2 = nullCheck2 ? _columns[1].NullValue.intValue : (int)0;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++) {
					if ((nullCheck1 && null1 == col1[i]) || (nullCheck2 && null2 == col2[i])) {
						res[i] = nullResult;
						continue;
					}
					res[i] = (double)(col1[i] % col2[i]);
				}
			}
			else {
				for (int i = 0; i < count; i++) {
					res[i] = (double)(col1[i] % col2[i]);
				}
			}
		}
	}
}
