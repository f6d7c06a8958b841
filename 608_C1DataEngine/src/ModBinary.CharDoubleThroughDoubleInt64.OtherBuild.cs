/*
 * Computes the element-wise remainder of two equal-length columns into a result array of one of
 * several numeric types. It handles a char column divided by a double, float or decimal column,
 * and a double column divided by a long column. Every Combine overload follows the same pattern.
 * When akj is true, an element whose first or second operand equals the null marker from f[0] or
 * f[1] gets the marker from g instead of a remainder. When akj is false, every element is
 * computed. All loops run from index 0 up to count and stop as soon as akk becomes true.
 */
namespace C1.DataEngine{
	/// <summary>
	/// The caller picks the overload through the static element types of the three arrays. col1,
	/// col2 and res must each hold at least count elements, or indexing throws
	/// IndexOutOfRangeException. A count of zero or less writes nothing.
	/// </summary>
	class ModBinary:BinaryArrayOperation{
		/// <summary>
		/// The char is widened to long and then to double, so % is the floating-point remainder.
		/// Its sign follows the dividend, and its magnitude is below the divisor's. For example, 7
		/// % 2.5 gives 2.0, and the cast to long gives 2. A zero divisor gives NaN rather than an
		/// exception.
		/// </summary>
		internal override void Combine(char[] col1, double[] col2, long[] res, int count) {
			// Both branches compute the same expression. The else branch only skips the
			// null-marker comparisons, so results match whenever no operand equals a marker.
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				// If the column allows no null, the zero placeholder is never compared, because
				// the false hasNull1 short-circuits the && below.
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				double nv2 = (hasNull2)?f[1].NullValue.g:(double)0;
				// The result marker is read once before the loop and written unchanged into every
				// element that has a null operand.
				long nv = g.NullValue.a;
				// Once akk turns true, the loop exits, and entries of res from that index onward
				// keep whatever they held before.
				for(int i=0;i<count && !akk;i++) {
					// && binds tighter than ||, so either operand matching its own marker is
					// enough. Equality is exact, so a NaN marker in the double column would never
					// match.
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(long)((long)col1[i]%(double)col2[i]);
				}
			}
			else{
				// Path without null handling: every element up to count, or until akk is true,
				// gets the truncated remainder.
				for(int i=0;i<count && !akk;i++)
					res[i]=(long)((long)col1[i]%(double)col2[i]);
			}
		}
		/// <summary>
		/// The cast truncates the double remainder toward zero. In an unchecked context, a NaN from
		/// a zero divisor cast to int yields an unspecified value.
		/// </summary>
		internal override void Combine(char[] col1, double[] col2, int[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				double nv2 = (hasNull2)?f[1].NullValue.g:(double)0;
				int nv = g.NullValue.b;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(int)((long)col1[i]%(double)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(int)((long)col1[i]%(double)col2[i]);
			}
		}
		/// <summary>
		/// The remainder of a char by a larger divisor is the char itself. For example, 40000 %
		/// 50000.0 is 40000, which lies outside short's range before the cast.
		/// </summary>
		internal override void Combine(char[] col1, double[] col2, short[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				double nv2 = (hasNull2)?f[1].NullValue.g:(double)0;
				short nv = g.NullValue.c;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(short)((long)col1[i]%(double)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(short)((long)col1[i]%(double)col2[i]);
			}
		}
		/// <summary>
		/// Same computation narrowed to sbyte. Any remainder of 128 or more falls outside the
		/// target range.
		/// </summary>
		internal override void Combine(char[] col1, double[] col2, sbyte[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				double nv2 = (hasNull2)?f[1].NullValue.g:(double)0;
				sbyte nv = g.NullValue.d;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(sbyte)((long)col1[i]%(double)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(sbyte)((long)col1[i]%(double)col2[i]);
			}
		}
		/// <summary>
		/// Narrowed to byte. Because the dividend is a non-negative char, the remainder is
		/// non-negative for any finite nonzero divisor.
		/// </summary>
		internal override void Combine(char[] col1, double[] col2, byte[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				double nv2 = (hasNull2)?f[1].NullValue.g:(double)0;
				byte nv = g.NullValue.e;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(byte)((long)col1[i]%(double)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(byte)((long)col1[i]%(double)col2[i]);
			}
		}
		/// <summary>
		/// The truncated remainder is converted back to char. For example, 66 % 4.0 gives 2.0,
		/// stored as (char)2.
		/// </summary>
		internal override void Combine(char[] col1, double[] col2, char[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				double nv2 = (hasNull2)?f[1].NullValue.g:(double)0;
				char nv = g.NullValue.f;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(char)((long)col1[i]%(double)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(char)((long)col1[i]%(double)col2[i]);
			}
		}
		/// <summary>
		/// No truncation happens here, so fractional remainders survive. For example, 7 % 2.25
		/// gives 0.25.
		/// </summary>
		internal override void Combine(char[] col1, double[] col2, double[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				double nv2 = (hasNull2)?f[1].NullValue.g:(double)0;
				double nv = g.NullValue.g;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(double)((long)col1[i]%(double)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(double)((long)col1[i]%(double)col2[i]);
			}
		}
		/// <summary>
		/// The remainder is computed in double and then narrowed to float, which may round it.
		/// </summary>
		internal override void Combine(char[] col1, double[] col2, float[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				double nv2 = (hasNull2)?f[1].NullValue.g:(double)0;
				float nv = g.NullValue.h;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(float)((long)col1[i]%(double)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(float)((long)col1[i]%(double)col2[i]);
			}
		}
		/// <summary>
		/// The conversion from double to decimal throws OverflowException when the remainder is
		/// NaN, as with a zero divisor. For example, 7 % 2.25 stores 0.25m.
		/// </summary>
		internal override void Combine(char[] col1, double[] col2, decimal[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				double nv2 = (hasNull2)?f[1].NullValue.g:(double)0;
				decimal nv = g.NullValue.i;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(decimal)((long)col1[i]%(double)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(decimal)((long)col1[i]%(double)col2[i]);
			}
		}
		/// <summary>
		/// Here the long dividend is converted to float. Every char value up to 65535 fits exactly
		/// in float's 24-bit significand, so only the divisor and the remainder carry float
		/// precision.
		/// </summary>
		internal override void Combine(char[] col1, float[] col2, long[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				float nv2 = (hasNull2)?f[1].NullValue.h:(float)0;
				long nv = g.NullValue.a;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(long)((long)col1[i]%(float)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(long)((long)col1[i]%(float)col2[i]);
			}
		}
		/// <summary>
		/// The float remainder is truncated toward zero by the cast to int. For example, 9 % 2.5f
		/// gives 1.5f, stored as 1.
		/// </summary>
		internal override void Combine(char[] col1, float[] col2, int[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				float nv2 = (hasNull2)?f[1].NullValue.h:(float)0;
				int nv = g.NullValue.b;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(int)((long)col1[i]%(float)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(int)((long)col1[i]%(float)col2[i]);
			}
		}
		/// <summary>
		/// As above, narrowed to short. A remainder at or above 32768 does not fit.
		/// </summary>
		internal override void Combine(char[] col1, float[] col2, short[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				float nv2 = (hasNull2)?f[1].NullValue.h:(float)0;
				short nv = g.NullValue.c;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(short)((long)col1[i]%(float)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(short)((long)col1[i]%(float)col2[i]);
			}
		}
		/// <summary>
		/// Narrowed to sbyte after truncation. Remainders above 127 lie outside the target range.
		/// </summary>
		internal override void Combine(char[] col1, float[] col2, sbyte[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				float nv2 = (hasNull2)?f[1].NullValue.h:(float)0;
				sbyte nv = g.NullValue.d;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(sbyte)((long)col1[i]%(float)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(sbyte)((long)col1[i]%(float)col2[i]);
			}
		}
		/// <summary>
		/// Narrowed to byte after truncation of the float remainder.
		/// </summary>
		internal override void Combine(char[] col1, float[] col2, byte[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				float nv2 = (hasNull2)?f[1].NullValue.h:(float)0;
				byte nv = g.NullValue.e;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(byte)((long)col1[i]%(float)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(byte)((long)col1[i]%(float)col2[i]);
			}
		}
		/// <summary>
		/// The truncated float remainder is stored as a char code.
		/// </summary>
		internal override void Combine(char[] col1, float[] col2, char[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				float nv2 = (hasNull2)?f[1].NullValue.h:(float)0;
				char nv = g.NullValue.f;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(char)((long)col1[i]%(float)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(char)((long)col1[i]%(float)col2[i]);
			}
		}
		/// <summary>
		/// The remainder is computed in float and only then widened. For example, 1 % 0.1f is just
		/// under 0.1 rather than 0, because 0.1f is slightly above 0.1.
		/// </summary>
		internal override void Combine(char[] col1, float[] col2, double[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				float nv2 = (hasNull2)?f[1].NullValue.h:(float)0;
				double nv = g.NullValue.g;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(double)((long)col1[i]%(float)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(double)((long)col1[i]%(float)col2[i]);
			}
		}
		/// <summary>
		/// The result stays in float precision with no truncation.
		/// </summary>
		internal override void Combine(char[] col1, float[] col2, float[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				float nv2 = (hasNull2)?f[1].NullValue.h:(float)0;
				float nv = g.NullValue.h;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(float)((long)col1[i]%(float)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(float)((long)col1[i]%(float)col2[i]);
			}
		}
		/// <summary>
		/// The float remainder is converted to decimal. A NaN from a zero divisor makes this
		/// conversion throw OverflowException.
		/// </summary>
		internal override void Combine(char[] col1, float[] col2, decimal[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				float nv2 = (hasNull2)?f[1].NullValue.h:(float)0;
				decimal nv = g.NullValue.i;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(decimal)((long)col1[i]%(float)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(decimal)((long)col1[i]%(float)col2[i]);
			}
		}
		/// <summary>
		/// The decimal divisor is converted to char first, truncating toward zero, so % is integer
		/// arithmetic on ints. For example, 65 % 3.9m uses divisor 3 and gives 2. A divisor below 1
		/// becomes 0 and throws DivideByZeroException. A negative divisor or one above 65535 throws
		/// OverflowException during the conversion. The null check compares the full decimal before
		/// that conversion, so a marker of 3.9m does not match 3m.
		/// </summary>
		internal override void Combine(char[] col1, decimal[] col2, long[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				// decimal.Zero is only a placeholder and is never compared when the column allows
				// no null.
				decimal nv2 = (hasNull2)?f[1].NullValue.i:decimal.Zero;
				long nv = g.NullValue.a;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(long)(col1[i]%(char)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(long)(col1[i]%(char)col2[i]);
			}
		}
		/// <summary>
		/// char % char promotes both to int, so the result lies in the range 0 up to the truncated
		/// divisor minus one, and it fits int without loss.
		/// </summary>
		internal override void Combine(char[] col1, decimal[] col2, int[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				decimal nv2 = (hasNull2)?f[1].NullValue.i:decimal.Zero;
				int nv = g.NullValue.b;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(int)(col1[i]%(char)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(int)(col1[i]%(char)col2[i]);
			}
		}
		/// <summary>
		/// The integer remainder is below 65535 but can exceed short's maximum of 32767 when the
		/// divisor is large.
		/// </summary>
		internal override void Combine(char[] col1, decimal[] col2, short[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				decimal nv2 = (hasNull2)?f[1].NullValue.i:decimal.Zero;
				short nv = g.NullValue.c;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(short)(col1[i]%(char)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(short)(col1[i]%(char)col2[i]);
			}
		}
		/// <summary>
		/// For example, 300 % 400 is 300, which the cast to sbyte turns into 44 in an unchecked
		/// context.
		/// </summary>
		internal override void Combine(char[] col1, decimal[] col2, sbyte[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				decimal nv2 = (hasNull2)?f[1].NullValue.i:decimal.Zero;
				sbyte nv = g.NullValue.d;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(sbyte)(col1[i]%(char)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(sbyte)(col1[i]%(char)col2[i]);
			}
		}
		/// <summary>
		/// Narrowed to byte. In an unchecked context, 300 % 400 is stored as 44, the low eight
		/// bits.
		/// </summary>
		internal override void Combine(char[] col1, decimal[] col2, byte[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				decimal nv2 = (hasNull2)?f[1].NullValue.i:decimal.Zero;
				byte nv = g.NullValue.e;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(byte)(col1[i]%(char)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(byte)(col1[i]%(char)col2[i]);
			}
		}
		/// <summary>
		/// The int remainder is below the char divisor, so it always fits back into char.
		/// </summary>
		internal override void Combine(char[] col1, decimal[] col2, char[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				decimal nv2 = (hasNull2)?f[1].NullValue.i:decimal.Zero;
				char nv = g.NullValue.f;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(char)(col1[i]%(char)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(char)(col1[i]%(char)col2[i]);
			}
		}
		/// <summary>
		/// The integer remainder is widened to double, so results are whole numbers. For example,
		/// 65 % 3.9m stores 2.0.
		/// </summary>
		internal override void Combine(char[] col1, decimal[] col2, double[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				decimal nv2 = (hasNull2)?f[1].NullValue.i:decimal.Zero;
				double nv = g.NullValue.g;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(double)(col1[i]%(char)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(double)(col1[i]%(char)col2[i]);
			}
		}
		/// <summary>
		/// The whole-number int remainder is converted to float exactly, since it is below 65536.
		/// </summary>
		internal override void Combine(char[] col1, decimal[] col2, float[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				decimal nv2 = (hasNull2)?f[1].NullValue.i:decimal.Zero;
				float nv = g.NullValue.h;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(float)(col1[i]%(char)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(float)(col1[i]%(char)col2[i]);
			}
		}
		/// <summary>
		/// The int remainder becomes an exact decimal with no fractional part.
		/// </summary>
		internal override void Combine(char[] col1, decimal[] col2, decimal[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				char nv1 = (hasNull1)?f[0].NullValue.f:(char)0;
				decimal nv2 = (hasNull2)?f[1].NullValue.i:decimal.Zero;
				decimal nv = g.NullValue.i;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(decimal)(col1[i]%(char)col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(decimal)(col1[i]%(char)col2[i]);
			}
		}
		/// <summary>
		/// The long divisor is converted to double, which is exact only up to 2^53 in magnitude.
		/// The remainder keeps the dividend's sign, and the cast truncates toward zero. For
		/// example, -7.5 % 2 gives -1.5, stored as -1.
		/// </summary>
		internal override void Combine(double[] col1, long[] col2, long[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				// An exact double comparison is used, so a marker must match bit-for-bit in value.
				// A NaN marker never equals any element.
				double nv1 = (hasNull1)?f[0].NullValue.g:(double)0;
				long nv2 = (hasNull2)?f[1].NullValue.a:(long)0;
				long nv = g.NullValue.a;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(long)(col1[i]%col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(long)(col1[i]%col2[i]);
			}
		}
		/// <summary>
		/// A zero long divisor yields NaN, and casting NaN to int is unspecified in an unchecked
		/// context.
		/// </summary>
		internal override void Combine(double[] col1, long[] col2, int[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				double nv1 = (hasNull1)?f[0].NullValue.g:(double)0;
				long nv2 = (hasNull2)?f[1].NullValue.a:(long)0;
				int nv = g.NullValue.b;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(int)(col1[i]%col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(int)(col1[i]%col2[i]);
			}
		}
		/// <summary>
		/// The remainder is smaller in magnitude than the divisor. It fits short only when that
		/// magnitude stays within short's range.
		/// </summary>
		internal override void Combine(double[] col1, long[] col2, short[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				double nv1 = (hasNull1)?f[0].NullValue.g:(double)0;
				long nv2 = (hasNull2)?f[1].NullValue.a:(long)0;
				short nv = g.NullValue.c;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(short)(col1[i]%col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(short)(col1[i]%col2[i]);
			}
		}
		/// <summary>
		/// Negative dividends give negative remainders, which sbyte can hold down to -128.
		/// </summary>
		internal override void Combine(double[] col1, long[] col2, sbyte[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				double nv1 = (hasNull1)?f[0].NullValue.g:(double)0;
				long nv2 = (hasNull2)?f[1].NullValue.a:(long)0;
				sbyte nv = g.NullValue.d;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(sbyte)(col1[i]%col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(sbyte)(col1[i]%col2[i]);
			}
		}
		/// <summary>
		/// A negative remainder, from a negative dividend, lies outside byte's range before the
		/// cast.
		/// </summary>
		internal override void Combine(double[] col1, long[] col2, byte[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				double nv1 = (hasNull1)?f[0].NullValue.g:(double)0;
				long nv2 = (hasNull2)?f[1].NullValue.a:(long)0;
				byte nv = g.NullValue.e;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(byte)(col1[i]%col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(byte)(col1[i]%col2[i]);
			}
		}
		/// <summary>
		/// The remainder keeps col1's sign, so a negative dividend produces a value below char's
		/// range before conversion.
		/// </summary>
		internal override void Combine(double[] col1, long[] col2, char[] res, int count) {
			if(akj) {
				bool hasNull1 = f[0].AllowNull;
				bool hasNull2 = f[1].AllowNull;
				double nv1 = (hasNull1)?f[0].NullValue.g:(double)0;
				long nv2 = (hasNull2)?f[1].NullValue.a:(long)0;
				char nv = g.NullValue.f;
				for(int i=0;i<count && !akk;i++) {
					if(hasNull1 && nv1==col1[i] ||
						hasNull2 && nv2==col2[i])
						res[i] = nv;
					else
						res[i]=(char)(col1[i]%col2[i]);
				}
			}
			else{
				for(int i=0;i<count && !akk;i++)
					res[i]=(char)(col1[i]%col2[i]);
			}
		}
	}
}
