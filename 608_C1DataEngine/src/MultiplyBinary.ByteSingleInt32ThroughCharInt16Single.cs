using System.Reflection;
using C1.Util;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
	[DoNotObfuscateType]
#endif
	internal partial class MultiplyBinary : BinaryOperation
	{
		#region core

		/// <summary>
		/// Multiplies a byte column by a float column into ints. The byte is widened to float, so
		/// the product is a float that is then cast to int, dropping any fraction toward zero: 3 *
		/// 2.5f = 7.5f gives 7. When the float product is outside the int range, the cast gives an
		/// unspecified value in an unchecked context.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, int[] res,int count)
		{
			// The null check runs only when the operation allows nulls. Otherwise every element is
			// multiplied with no marker comparison.
			if (_allowNull)
			{
				// Each input decides on its own whether it can hold missing values. A column that
				// cannot hold them never matches, even when its value equals the placeholder zero
				// below.
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				// The zero is only a placeholder. It is never compared, because each comparison is
				// guarded by the matching allowNull flag, so a real zero is never taken as
				// missing.
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				// Missing values are found by equality with the marker. A NaN marker would never
				// compare equal, so no element would be treated as missing.
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
				// The result marker is read once, outside the loop. Every missing row gets exactly
				// this value, whatever the inputs held.
				int resNullValue = _resultColumn.NullValue.intValue;
				// The cancel flag is tested before each element. When it is set, the rest of res
				// from index i onward is left as it was, so callers must not read a cancelled
				// result as complete.
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (int)(col1[i] * col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] * col2[i]);
		}
		/// <summary>
		/// Same rule as the int overload, but the float product is narrowed to short. A fraction is
		/// dropped, and a product outside -32768..32767 gives an unspecified value in an unchecked
		/// context.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(byte[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
				short resNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (short)(col1[i] * col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] * col2[i]);
		}
#endif
		/// <summary>
		/// The float product is narrowed to sbyte. Only products in -128..127 keep their value: 20
		/// * 3f = 60 stays 60.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(byte[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
		}
#endif
		/// <summary>
		/// The float product is narrowed to byte, so only products in 0..255 keep their value: 100
		/// * 2.5f = 250 stays 250.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
				byte resNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (byte)(col1[i] * col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] * col2[i]);
		}
#endif
		/// <summary>
		/// The float product is narrowed to a char code, so a fraction is dropped: 65 * 1f gives
		/// 'A'.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(byte[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
				char resNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (char)(col1[i] * col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] * col2[i]);
		}
#endif
		/// <summary>
		/// The product is computed in float and then widened to double. It keeps float precision,
		/// not double precision.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(byte[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
				double resNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] * col2[i];
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
		}
#endif
		/// <summary>
		/// The byte is widened to float, so the product is already a float and the cast only makes
		/// that explicit.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(byte[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
				float resNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (float)(col1[i] * col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] * col2[i]);
		}
#endif
		/// <summary>
		/// The product is computed in float and then converted to decimal. A NaN or infinite float,
		/// or one beyond the decimal range, makes the conversion throw OverflowException.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
		}
#endif

		/// <summary>
		/// Multiplies a byte column by a decimal column into longs. Each decimal is cut to a byte
		/// before the multiply, so the product is an int no larger than 255 * 255 = 65025 and
		/// always fits the long result.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (byte)col1[i] * (byte)col2[i];
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)col1[i] * (byte)col2[i];
		}
#endif
		/// <summary>
		/// The byte-cast product fits an int, at most 65025, so no narrowing happens here.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				int resNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (byte)col1[i] * (byte)col2[i];
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)col1[i] * (byte)col2[i];
		}
#endif
		/// <summary>
		/// The int product is narrowed to short. Anything above 32767, for example 200 * 200 =
		/// 40000, does not keep its value in an unchecked context.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				short resNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (short)((byte)col1[i] * (byte)col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)((byte)col1[i] * (byte)col2[i]);
		}
#endif
		/// <summary>
		/// Only byte-cast products up to 127 keep their value when narrowed to sbyte.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(byte[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (sbyte)((byte)col1[i] * (byte)col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)((byte)col1[i] * (byte)col2[i]);
		}
#endif
		/// <summary>
		/// Only byte-cast products up to 255 keep their value when narrowed to byte: 15 * 17 = 255
		/// fits, but 16 * 16 = 256 does not.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				byte resNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (byte)((byte)col1[i] * (byte)col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((byte)col1[i] * (byte)col2[i]);
		}
#endif
		/// <summary>
		/// The product is narrowed to a 16-bit char code. Products up to 65025 fit, because a char
		/// holds 0..65535.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				char resNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (char)((byte)col1[i] * (byte)col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)((byte)col1[i] * (byte)col2[i]);
		}
#endif
		/// <summary>
		/// The decimal operand is cut to a byte before multiplying, so this result never has a
		/// fractional part even though it is a double.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				double resNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (byte)col1[i] * (byte)col2[i];
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)col1[i] * (byte)col2[i];
		}
#endif
		/// <summary>
		/// The int product of the two byte casts is converted to float without loss, because it is
		/// at most 65025.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				float resNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (byte)col1[i] * (byte)col2[i];
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)col1[i] * (byte)col2[i];
		}
#endif

		/// <summary>
		/// Even with a decimal result, the decimal operand is first cut to a byte. So 10 times 1.5m
		/// gives 10, not 15, and a value above 255 or below 0 throws OverflowException.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (byte)col1[i] * (byte)col2[i];
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)col1[i] * (byte)col2[i];
		}
#endif

		/// <summary>
		/// The char is widened to its code and multiplied in long arithmetic: 'A' (65) * 2 = 130. A
		/// product beyond the long range wraps in an unchecked context.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(char[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] * col2[i];
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
		}
#endif
		/// <summary>
		/// The product is computed in long and then narrowed to int, so only products within the
		/// int range keep their value.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(char[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				int resNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (int)(col1[i] * col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] * col2[i]);
		}
#endif
		/// <summary>
		/// The long product is narrowed to short, and only values in -32768..32767 keep their
		/// value.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(char[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				short resNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (short)(col1[i] * col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] * col2[i]);
		}
#endif
		/// <summary>
		/// The long product is narrowed to sbyte, and only values in -128..127 keep their value.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(char[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
		}
#endif
		/// <summary>
		/// The long product is narrowed to byte, and only values in 0..255 keep their value.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(char[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				byte resNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (byte)(col1[i] * col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] * col2[i]);
		}
#endif
		/// <summary>
		/// The long product is narrowed to a char code, and only values in 0..65535 keep their
		/// value.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(char[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				char resNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (char)(col1[i] * col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] * col2[i]);
		}
#endif
		/// <summary>
		/// The long product is converted to double. Products above 2^53 in magnitude can lose
		/// low-order digits.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(char[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				double resNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] * col2[i];
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
		}
#endif
		/// <summary>
		/// The long product is converted to float, which holds about 7 significant digits, so large
		/// products are rounded.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(char[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				float resNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] * col2[i];
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
		}
#endif
		/// <summary>
		/// The long product is converted to decimal exactly, because every long fits in a decimal.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] * col2[i];
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
		}
#endif

		/// <summary>
		/// char times int is done in int arithmetic and only then widened to long. A product beyond
		/// the int range has already wrapped in an unchecked context before it is widened: 65535 *
		/// 65536 does not give 4294901760.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(char[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (char)col1[i] * col2[i];
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)col1[i] * col2[i];
		}
#endif
		/// <summary>
		/// The char code times int is done in int arithmetic, so the cast to char on the operand
		/// adds nothing beyond naming the promotion.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(char[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				int resNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (char)col1[i] * col2[i];
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)col1[i] * col2[i];
		}
#endif
		/// <summary>
		/// The int product is narrowed to short, and only values in -32768..32767 keep their value.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(char[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				short resNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (short)((char)col1[i] * col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)((char)col1[i] * col2[i]);
		}
#endif
		/// <summary>
		/// The int product is narrowed to sbyte, and only values in -128..127 keep their value.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(char[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (sbyte)((char)col1[i] * col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)((char)col1[i] * col2[i]);
		}
#endif
		/// <summary>
		/// The int product is narrowed to byte, and only values in 0..255 keep their value.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(char[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				byte resNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (byte)((char)col1[i] * col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((char)col1[i] * col2[i]);
		}
#endif
		/// <summary>
		/// The int product is narrowed back to a char code: 'A' * 1 = 65 gives 'A'.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(char[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				char resNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (char)((char)col1[i] * col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)((char)col1[i] * col2[i]);
		}
#endif
		/// <summary>
		/// The product is computed in int and then widened, so it has already wrapped if it went
		/// beyond the int range.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(char[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				double resNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (char)col1[i] * col2[i];
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)col1[i] * col2[i];
		}
#endif
		/// <summary>
		/// The int product is converted to float. Products above 2^24 in magnitude can be rounded.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(char[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				float resNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (char)col1[i] * col2[i];
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)col1[i] * col2[i];
		}
#endif
		/// <summary>
		/// The int product is converted to decimal exactly, but any wrap-around in the int multiply
		/// has already happened.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (char)col1[i] * col2[i];
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)col1[i] * col2[i];
		}
#endif

		/// <summary>
		/// char times short is promoted to int, and the product fits: 65535 * -32768 is still
		/// within the int range. Widening it to long is therefore exact.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(char[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (char)col1[i] * col2[i];
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)col1[i] * col2[i];
		}
#endif
		/// <summary>
		/// The largest magnitude, 65535 * 32768, fits an int, so this result never wraps.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				int resNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (char)col1[i] * col2[i];
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)col1[i] * col2[i];
		}
		/// <summary>
		/// The int product is narrowed to short, and only values in -32768..32767 keep their value.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				short resNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (short)((char)col1[i] * (short)col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)((char)col1[i] * (short)col2[i]);
		}
		/// <summary>
		/// The int product is narrowed to sbyte, and only values in -128..127 keep their value.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (sbyte)((char)col1[i] * (short)col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)((char)col1[i] * (short)col2[i]);
		}
		/// <summary>
		/// The int product is narrowed to byte, and only values in 0..255 keep their value.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				byte resNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (byte)((char)col1[i] * (short)col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((char)col1[i] * (short)col2[i]);
		}
		/// <summary>
		/// The int product is narrowed to a char code. A negative short gives a wrapped code in an
		/// unchecked context.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				char resNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (char)((char)col1[i] * (short)col2[i]);
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)((char)col1[i] * (short)col2[i]);
		}
		/// <summary>
		/// The exact int product is widened to double with no loss.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				double resNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (char)col1[i] * col2[i];
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)col1[i] * col2[i];
		}
		/// <summary>
		/// The int product is converted to float. Products above 2^24 in magnitude, for example
		/// 65535 * 32767, can be rounded.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nullValue1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
				float resNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (char)col1[i] * col2[i];
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)col1[i] * col2[i];
		}
		#endregion
	}
}
