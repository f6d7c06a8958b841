namespace C1.DataEngine {
    using System.Reflection;
    using SmartAssembly.Attributes;

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    internal partial class MultiplyBinary : BinaryOperation {
		/// <summary>
		/// Multiplies the first count rows element-wise into res. All three arrays must hold at
		/// least count elements, or indexing throws IndexOutOfRangeException. If count is zero or
		/// less, nothing is written. The byte operand is widened to float, so the product is a
		/// float that is truncated toward zero, for example 2.5f * 3 = 7.5f, stored as 7.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, byte[] col2, int[] res, int count) {
			// _allowNull picks between the null-aware loop and a plain loop. With it false, rows
			// whose values equal a column's null marker are multiplied like any other value.
			if (_allowNull) {
				// Each input's AllowNull flag is read once so that only a column that allows nulls
				// can turn a row into the result's null marker.
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				// When the column does not allow nulls, the 0 here is never compared, because n1
				// guards the test. A real zero in the data therefore stays a value and is not
				// treated as null.
				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				byte v2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
				// The result null marker is read in the result's element type, so it is written
				// with no conversion.
				int nv = _resultColumn.NullValue.intValue;

				// _cancelled is checked before every row. On cancellation the loop stops and the
				// remaining entries of res keep whatever they held before.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The null test runs before the multiplication, so a null marker never reaches
					// the product or the cast. A row is null if either input matches its marker.
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					// The float-to-int cast is unchecked here. A product outside the int range, or
					// a NaN, gives an unspecified value instead of an exception.
					res[i] = (int)(col1[i] * col2[i]);
				}
			} else {

				// This loop is the same as the null-aware one without the marker test. It still
				// stops on cancellation.
				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (int)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// Works like the int variant, but the truncated product must fit in short. For example,
		/// 1000.5f * 200 = 200100, which is out of range and gives an unspecified value.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, byte[] col2, short[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				byte v2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
				short nv = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (short)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (short)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// The signed byte result holds only -128..127. For example, 12.9f * 10 = 129, which does
		/// not fit.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, byte[] col2, sbyte[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				byte v2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte nv = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// The byte result holds only 0..255. A negative first operand, such as -1.5f * 2 = -3, is
		/// out of range and the value is unspecified.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, byte[] col2, byte[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				byte v2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
				byte nv = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (byte)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// The product is truncated to a UTF-16 code unit. For example, 32.5f * 2 = 65 becomes 'A'.
		/// Negative results and results above 65535 are out of range.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, byte[] col2, char[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				byte v2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
				char nv = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (char)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (char)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// The product is computed as float and only then widened to double. The result keeps float
		/// precision, not double precision.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, byte[] col2, double[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				byte v2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
				double nv = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = col1[i] * col2[i];
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = col1[i] * col2[i];
			}
		}
#endif
		/// <summary>
		/// Same as the int variant, but the result is written as float.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, byte[] col2, float[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				byte v2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
				float nv = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (float)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (float)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// Converting float to decimal is an explicit conversion that throws OverflowException for
		/// NaN, infinity, or a magnitude beyond decimal's range. Cancellation does not protect
		/// against it, and rows before the failing one are already written.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, byte[] col2, decimal[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				byte v2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
				decimal nv = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					// This conversion can throw, as described at the top of this method. Null rows
					// skip it because of the test above.
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// The char operand is widened to float from its code unit. For example, 1.5f * 'A' (65) =
		/// 97.5f, stored as 97. Unlike the byte variants, the long result has room for any
		/// char-based product of moderate size.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, char[] col2, long[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				// When the second column does not allow nulls, '\0' is never compared, because n2
				// guards it. A real '\0' row is then multiplied as zero.
				char v2 = n2 ? _columns[1].NullValue.charValue : '\0';
				long nv = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The char marker is compared by code unit, so only an exact match makes the
					// row null.
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (long)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (long)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// This is the char-operand form of the int multiply. Truncation and out-of-range behavior
		/// follow the byte-operand int variant.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, char[] col2, int[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				char v2 = n2 ? _columns[1].NullValue.charValue : '\0';
				int nv = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (int)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (int)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// Products from char codes grow fast. For example, 2f * 'z' (122) = 244 fits in short, but
		/// 300f * 'z' = 36600 does not.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, char[] col2, short[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				char v2 = n2 ? _columns[1].NullValue.charValue : '\0';
				short nv = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (short)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (short)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// Almost any printable char code times a factor above 1 leaves -128..127. For example, 2f
		/// * 'A' = 130 is out of range.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, char[] col2, sbyte[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				char v2 = n2 ? _columns[1].NullValue.charValue : '\0';
				sbyte nv = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// The byte result only fits products up to 255. For example, 2f * 'A' = 130 fits, but 4f *
		/// 'A' = 260 does not.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, char[] col2, byte[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				char v2 = n2 ? _columns[1].NullValue.charValue : '\0';
				byte nv = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (byte)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// Scaling one character code by a float gives another code unit. For example, 0.5f * 'z'
		/// (122) = 61 becomes '='.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, char[] col2, char[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				char v2 = n2 ? _columns[1].NullValue.charValue : '\0';
				char nv = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (char)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (char)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// The char operand is widened to float. The product is computed as float and then widened
		/// to double, so precision is float precision.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, char[] col2, double[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				char v2 = n2 ? _columns[1].NullValue.charValue : '\0';
				double nv = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = col1[i] * col2[i];
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = col1[i] * col2[i];
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(float[] col1, char[] col2, float[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				char v2 = n2 ? _columns[1].NullValue.charValue : '\0';
				float nv = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (float)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (float)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// Converting the float product to decimal throws OverflowException for NaN, infinity, or
		/// out-of-range values, as in the byte-operand decimal variant.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, char[] col2, decimal[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				char v2 = n2 ? _columns[1].NullValue.charValue : '\0';
				decimal nv = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (decimal)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// The float operand is widened to double and multiplied in double, then truncated to long.
		/// For example, 1.5f * 2.25 = 3.375, stored as 3. The cast is unchecked, so NaN or an
		/// out-of-range product gives an unspecified value.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, double[] col2, long[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				// The double null marker is compared with ==. Only an exact bit-equal value, apart
				// from signed zeros, counts as null.
				double v2 = n2 ? _columns[1].NullValue.doubleValue : 0;
				long nv = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// v1 is compared as float against the float column, and v2 as double against
					// the double column. Each marker is matched in its own column's type.
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (long)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (long)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// The product is in double, so rounding happens once at the truncation to int.
		/// Out-of-range products are unspecified.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, double[] col2, int[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				double v2 = n2 ? _columns[1].NullValue.doubleValue : 0;
				int nv = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (int)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (int)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// The double product is truncated to short. Products outside -32768..32767 give an
		/// unspecified value.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, double[] col2, short[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				double v2 = n2 ? _columns[1].NullValue.doubleValue : 0;
				short nv = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (short)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (short)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// The double product is truncated to signed byte. It must lie in -128..127 to be
		/// meaningful.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, double[] col2, sbyte[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				double v2 = n2 ? _columns[1].NullValue.doubleValue : 0;
				sbyte nv = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// The double product is truncated to byte. It must lie in 0..255 to be meaningful.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, double[] col2, byte[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				double v2 = n2 ? _columns[1].NullValue.doubleValue : 0;
				byte nv = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (byte)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// The double product is truncated to a char code unit. It must lie in 0..65535 to be
		/// meaningful.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, double[] col2, char[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				double v2 = n2 ? _columns[1].NullValue.doubleValue : 0;
				char nv = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (char)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (char)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// Here the multiplication itself is in double, so this variant keeps full double
		/// precision. The explicit cast adds nothing.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, double[] col2, double[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				double v2 = n2 ? _columns[1].NullValue.doubleValue : 0;
				double nv = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (double)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (double)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// The double product is narrowed to float. Values beyond float's range become infinity,
		/// and the rest are rounded to the nearest float.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, double[] col2, float[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				double v2 = n2 ? _columns[1].NullValue.doubleValue : 0;
				float nv = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (float)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (float)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// Converting the double product to decimal throws OverflowException for NaN, infinity, or
		/// a magnitude beyond decimal's range.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, double[] col2, decimal[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				double v2 = n2 ? _columns[1].NullValue.doubleValue : 0;
				decimal nv = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (decimal)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// Both operands are float, so the product is float before truncation to long. Large
		/// integers lose digits first. For example, 16777217 is not representable as a float.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, float[] col2, long[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				float v2 = n2 ? _columns[1].NullValue.floatValue : 0;
				long nv = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (long)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (long)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// Float times float, truncated to int. For example, 2.5f * 2.5f = 6.25f, stored as 6.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, float[] col2, int[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				float v2 = n2 ? _columns[1].NullValue.floatValue : 0;
				int nv = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (int)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (int)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// The float product is truncated to short, and it must fit -32768..32767.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, float[] col2, short[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				float v2 = n2 ? _columns[1].NullValue.floatValue : 0;
				short nv = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (short)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (short)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// The float product is truncated to signed byte, and it must fit -128..127.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, float[] col2, sbyte[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				float v2 = n2 ? _columns[1].NullValue.floatValue : 0;
				sbyte nv = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// The float product is truncated to byte, and it must fit 0..255.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, float[] col2, byte[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				float v2 = n2 ? _columns[1].NullValue.floatValue : 0;
				byte nv = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (byte)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// The float product becomes a UTF-16 code unit after truncation, and it must fit 0..65535.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, float[] col2, char[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				float v2 = n2 ? _columns[1].NullValue.floatValue : 0;
				char nv = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (char)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (char)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// The product is a float that is widened afterwards, so the extra double bits are zero.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, float[] col2, double[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				float v2 = n2 ? _columns[1].NullValue.floatValue : 0;
				double nv = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = col1[i] * col2[i];
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = col1[i] * col2[i];
			}
		}
#endif
		/// <summary>
		/// The result stays float. An overflow gives infinity, not an exception.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, float[] col2, float[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				float v2 = n2 ? _columns[1].NullValue.floatValue : 0;
				float nv = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (float)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (float)(col1[i] * col2[i]);
			}
		}
#endif
		/// <summary>
		/// Converting float to decimal throws OverflowException on NaN, infinity, or an
		/// out-of-range value.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, decimal[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				float v2 = n2 ? _columns[1].NullValue.floatValue : 0;
				decimal nv = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (decimal)(col1[i] * col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}
		/// <summary>
		/// decimal has no implicit conversion to float, so col2 is cast explicitly and the product
		/// is computed in float. Decimal digits beyond float precision are lost before multiplying.
		/// For example, 1.000000001m becomes 1f. The null test still compares in decimal.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, long[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				// The 0 converts implicitly to decimal. It is never compared unless the second
				// column allows nulls.
				decimal v2 = n2 ? _columns[1].NullValue.decimalValue : 0;
				long nv = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// v2 == col2[i] is a decimal comparison made before any float conversion. A
					// marker therefore matches exactly, even when two decimals would round to the
					// same float.
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (long)(col1[i] * (float)(float)col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (long)(col1[i] * (float)(float)col2[i]);
			}
		}
		/// <summary>
		/// Same as the long variant. The float product is truncated to int, and out-of-range values
		/// are unspecified.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, int[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				decimal v2 = n2 ? _columns[1].NullValue.decimalValue : 0;
				int nv = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (int)(col1[i] * (float)(float)col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (int)(col1[i] * (float)(float)col2[i]);
			}
		}
		/// <summary>
		/// The float product of the narrowed decimal is truncated to short.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, short[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				decimal v2 = n2 ? _columns[1].NullValue.decimalValue : 0;
				short nv = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (short)(col1[i] * (float)(float)col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (short)(col1[i] * (float)(float)col2[i]);
			}
		}
		/// <summary>
		/// The float product of the narrowed decimal is truncated to signed byte, range -128..127.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, sbyte[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				decimal v2 = n2 ? _columns[1].NullValue.decimalValue : 0;
				sbyte nv = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (sbyte)(col1[i] * (float)(float)col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (sbyte)(col1[i] * (float)(float)col2[i]);
			}
		}
		/// <summary>
		/// The float product of the narrowed decimal is truncated to byte, range 0..255.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, byte[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				decimal v2 = n2 ? _columns[1].NullValue.decimalValue : 0;
				byte nv = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (byte)(col1[i] * (float)(float)col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (byte)(col1[i] * (float)(float)col2[i]);
			}
		}
		/// <summary>
		/// The float product of the narrowed decimal becomes a char code unit after truncation.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, char[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				decimal v2 = n2 ? _columns[1].NullValue.decimalValue : 0;
				char nv = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (char)(col1[i] * (float)(float)col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (char)(col1[i] * (float)(float)col2[i]);
			}
		}
		/// <summary>
		/// The result is double, but the product is computed in float after narrowing the decimal.
		/// Precision is float precision.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, double[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				decimal v2 = n2 ? _columns[1].NullValue.decimalValue : 0;
				double nv = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = col1[i] * (float)(float)col2[i];
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = col1[i] * (float)(float)col2[i];
			}
		}
		/// <summary>
		/// The decimal is narrowed to float before multiplying. A float overflow yields infinity,
		/// not an exception.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, float[] res, int count) {
			if (_allowNull) {
				bool n1 = _columns[0].AllowNull;
				bool n2 = _columns[1].AllowNull;

				float v1 = n1 ? _columns[0].NullValue.floatValue : 0;
				decimal v2 = n2 ? _columns[1].NullValue.decimalValue : 0;
				float nv = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i])) { res[i] = nv; continue; }

					res[i] = (float)(col1[i] * (float)(float)col2[i]);
				}
			} else {

				for (int i = 0; i < count && !_cancelled; i++) 
					res[i] = (float)(col1[i] * (float)(float)col2[i]);
			}
		}
    }
}
