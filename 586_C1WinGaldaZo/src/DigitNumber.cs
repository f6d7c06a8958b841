/*
 * Holds a number as a sign, a digit array with the most significant digit first, and DecimalPoint,
 * so that the value is 0.d1d2d3… times the base raised to DecimalPoint. The base is 10, or 16 when
 * IsHex is set. The constructors fill it from a ulong, a decimal, a double, or separate integer,
 * fraction and exponent digit strings, and they drop zero digits that carry no value. FormatDigits
 * turns the stored digits back into IntegerDigits, FractionDigits and ExponentDigits text for
 * fixed or exponent notation. ConvertTo builds a numeric string from the digits and parses it into
 * a target type, and NegateFor flips the sign, first rewriting hex digits as a two's complement
 * within the target width.
 */
namespace C1.Win.GaldaZo 
{
	using System;
	using System.Text;

	internal partial class DigitNumber
	{
		/// <summary>
		/// Only the first DigitCount entries count, because trimming lowers DigitCount without
		/// shrinking the array.
		/// </summary>
		internal byte[] Digits;
		internal int DigitCount=0;
		/// <summary>
		/// Marks the point relative to Digits[0]: digits 1,2,5 with DecimalPoint 1 mean 1.25, and
		/// with DecimalPoint -1 they mean 0.0125.
		/// </summary>
		internal int DecimalPoint = 0;
		internal bool IsZero = false;
		internal bool IsNegative = false;
		internal bool IsHex = false;
		/// <summary>
		/// The string constructor subtracts it from DecimalPoint, while FormatDigits overwrites it
		/// and adds it to DecimalPoint to count integer places.
		/// </summary>
		internal int Scale = 0;
		/// <summary>
		/// These three texts are kept by the string constructor and are rewritten by FormatDigits.
		/// </summary>
		internal string IntegerDigits = "";
		internal string FractionDigits = "";
		internal string ExponentDigits = "";
		internal bool IsExponentNegative = false;

		/// <summary>
		/// Used by Clone, which sets every field itself.
		/// </summary>
		private DigitNumber()
		{}
		internal DigitNumber(
			ulong	value, 
			bool	isNegative,
			bool	isHex
			)
		{
			// Zero stores no digits and keeps only IsHex, so its sign is dropped.
			if ( value == 0 )
			{
				IsZero = true;
				Digits = new byte[0];
				IsHex = isHex;
				return;
			}

			IsNegative = isNegative;

			if ( !isHex )
			{
				// Each pass takes the lowest digit, so digits land least significant first and are
				// reversed afterward: 1200 gives 0,0,2,1.
				Digits = new byte[20]; // ulong.MaxValue has 20 decimal digits

				while ( value != 0 )
				{
					Digits[DigitCount] = (byte)(value % 10);
					value /= 10;
					DigitCount++;
				}
			}
			else
			{
				// A ulong has at most 16 hex digits, and each pass takes the low four bits.
				Digits = new byte[16];
				IsHex = true;
				while ( value != 0 )
				{
					Digits[DigitCount] = (byte)(value & 0xF);
					value >>= 4;
					DigitCount++;
				}
			}

			// For an integer the point follows all digits. After Reverse and trimming, 1200
			// becomes digits 1,2 with DecimalPoint 4.
			DecimalPoint = DigitCount;

			Reverse();
			TrimTrailingZeros();
		}

		internal DigitNumber(
			decimal	value)
		{
			if ( value == decimal.Zero )
			{
				IsZero = true;
				Digits = new byte[0];
				return;
			}

			Digits = new byte[29];
			if ( value < decimal.Zero )
			{
				IsNegative = true;
				value = -value;
			}
			// With the sign already removed, s[0] is the point, s[1..29] are mantissa digits and
			// s[31..33] is the signed exponent: 123 gives ".12300…e+03", so DecimalPoint is 3.
			string s=value.ToString(".00000000000000000000000000000e+00", System.Globalization.CultureInfo.InvariantCulture);
			int zeroCode = (int)'0';
			DigitCount = 29;
			for ( int i=0; i < DigitCount; i++ )
			{
				Digits[i] = (byte)(s[i+1]-zeroCode);
			}
			DecimalPoint = int.Parse(s.Substring(31,3), System.Globalization.CultureInfo.InvariantCulture);
			TrimTrailingZeros();
			return;
		}

		internal DigitNumber(
			double	value)
		{
			if ( value == 0 )
			{
				IsZero = true;
				Digits = new byte[0];
				return;
			}

			Digits = new byte[17];
			if ( value < 0 )
			{
				IsNegative = true;
				value = -value;
			}
			// Uses the same layout as the decimal case, with 17 digits and a signed three-digit
			// exponent at s[19..22].
			string s=value.ToString(".00000000000000000e+000", System.Globalization.CultureInfo.InvariantCulture);
			int zeroCode = (int)'0';
			DigitCount = 17;
			for ( int i=0; i < DigitCount; i++ )
			{
				Digits[i] = (byte)(s[i+1]-zeroCode);
			}
			DecimalPoint = int.Parse(s.Substring(19,4), System.Globalization.CultureInfo.InvariantCulture);
			TrimTrailingZeros();
			return;
		}

		private void Reverse()
		{
			for (int i=0, j=DigitCount-1; i < j; i++, j--)
			{
				byte b = Digits[i];
				Digits[i] = Digits[j];
				Digits[j] = b;
			}
		}

		/// <summary>
		/// Dropping trailing digits never moves the point, since DecimalPoint counts from the first
		/// digit.
		/// </summary>
		private void TrimTrailingZeros()
		{
			while ( DigitCount > 0 && Digits[DigitCount-1] == 0 )
			{
				DigitCount--;
			}
		}

		internal DigitNumber(
			bool	isNegative,
			string	intDigits,
			string	decDigits,
			string	expDigits,
			bool	isExpNegative,
			bool	isHex,
			int		scaleShift
			)
		{
			IntegerDigits	= (intDigits!=null ? intDigits : string.Empty);
			FractionDigits	= (decDigits!=null ? decDigits : string.Empty);
			ExponentDigits	= (expDigits!=null ? expDigits : string.Empty);
			IsExponentNegative = isExpNegative;
			Scale = scaleShift;
			int zeroCode = (int)'0';
			IsNegative = isNegative;

			// Only the integer text is read in hex; any character outside 0-9 and A-F is decoded
			// as a lowercase letter.
			if ( isHex )
			{
				IsHex = true;
				DigitCount = IntegerDigits.Length;
				Digits = new byte[DigitCount];
				int i;
				char c;
				for ( i=0; i < DigitCount; i++ )
				{
					c = IntegerDigits[i];
					if ( c >= '0' && c <= '9' )
					{
						Digits[i] = (byte)(c-zeroCode);
					}
					else if ( c >= 'A' && c <= 'F' )
					{
						Digits[i] = (byte)(c-(int)'A'+10);
					}
					else
					{
						Digits[i] = (byte)(c-(int)'a'+10);
					}
				}
				DecimalPoint = DigitCount-Scale;
			}
			else
			{
				// Example: "12", "5" and exponent "2" give digits 1,2,5 and DecimalPoint 2+2=4,
				// which is 1250; a scaleShift of 1 makes it 3, which is 125.
				DigitCount = IntegerDigits.Length+FractionDigits.Length;
				Digits = new byte[DigitCount];
				int i=0;
				for ( int j=0; j<IntegerDigits.Length; j++ )
				{
					Digits[i]=(byte)(IntegerDigits[j]-zeroCode);
					i++;
				}
				for ( int j=0; j<FractionDigits.Length; j++ )
				{
					Digits[i]=(byte)(FractionDigits[j]-zeroCode);
					i++;
				}
				if ( ExponentDigits.Length == 0 )
				{
					DecimalPoint = 0;
				}
				else
				{
					DecimalPoint = int.Parse(ExponentDigits, System.Globalization.CultureInfo.InvariantCulture);
					if ( IsExponentNegative )
					{
						DecimalPoint = -DecimalPoint;
					}
				}
				DecimalPoint = DecimalPoint + IntegerDigits.Length - Scale;
			}
			Normalize();
			return;
		}

		/// <summary>
		/// The copy's array is cut to DigitCount, and the string fields are shared.
		/// </summary>
		internal DigitNumber Clone()
		{
			DigitNumber t = new DigitNumber();
			t.Digits = new byte[DigitCount];
			for ( int i=0; i<DigitCount; i++ )
			{
				t.Digits[i] = Digits[i];
			}
			t.DigitCount = DigitCount;
			t.IsZero = IsZero;
			t.IsNegative = IsNegative;
			t.IsHex = IsHex;
			t.DecimalPoint = DecimalPoint;
			t.Scale = Scale;
			t.IntegerDigits = IntegerDigits;
			t.FractionDigits = FractionDigits;
			t.ExponentDigits = ExponentDigits;
			t.IsExponentNegative = IsExponentNegative;
			return t;
		}

		internal void Normalize()
		{
			// Trailing zeros go first, so an all-zero array ends at DigitCount 0 and the leading
			// scan does nothing.
			while ( DigitCount > 0 && Digits[DigitCount-1] == 0 )
			{
				DigitCount--;
			}
			int leadingZeros = 0;
			while ( leadingZeros < DigitCount && Digits[leadingZeros] == 0 )
			{
				leadingZeros++;
			}
			// Each leading zero removed moves the point left: digits 0,0,1,2 with DecimalPoint 2
			// become 1,2 with DecimalPoint 0, which is 0.12. IsZero is only ever set here, never
			// cleared.
			if ( leadingZeros > 0 )
			{
				for ( int i=leadingZeros; i<DigitCount; i++ )
				{
					Digits[i-leadingZeros] = Digits[i];
				}
				DecimalPoint -= leadingZeros;
				DigitCount -= leadingZeros;
			}
			if ( DigitCount == 0 ) 
			{
				IsZero = true;
				DecimalPoint = 0;
			}
			return;
		}

		/// <summary>
		/// Normalizes both operands in place. Two zeros compare equal whatever their sign or IsHex,
		/// because that test runs before the flag checks.
		/// </summary>
		internal bool IsSameValue(DigitNumber other)
		{
			Normalize();
			other.Normalize();
			if ( DigitCount != other.DigitCount )
			{
				return false;
			}
			if ( IsZero&&other.IsZero )
			{
				return true;
			}
  			if ( IsHex^other.IsHex || IsNegative^other.IsNegative || DecimalPoint != other.DecimalPoint ) 
			{
				return false;
			}
			for ( int i=0; i<DigitCount; i++ )
			{
				if ( Digits[i] != other.Digits[i] )
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Reads PaddingCount as the minimum integer digits, SkipCount as the minimum fraction
		/// digits, Offset as the fraction digits kept by rounding, and Extent as 0 for fixed
		/// notation or otherwise the minimum exponent width. Round changes the stored digits
		/// themselves.
		/// </summary>
		internal void FormatDigits(NumberFormatter info)
		{
			int enpi = info.PaddingCount;
			int dnpi = info.SkipCount;
			int prec = info.Offset;
			int fmt = info.Extent;

			StringBuilder sb = new StringBuilder();
			IntegerDigits = "";
			FractionDigits = "";
			ExponentDigits = "";
			IsExponentNegative = false;
			Scale = info.Scale;
			int zeroCode = (int)'0';

			if ( fmt == 0 )
			{
				int i = 0;
				int integerPlaces = DecimalPoint+Scale;
				if ( IsHex )
				{
					// Hex letters are uppercase only for FormatCode 'X', and hex digits are never
					// rounded.
					char c = (info.FormatCode == 'X' ? 'A' : 'a');
					while ( i < DigitCount && i < integerPlaces )
					{
						if ( Digits[i] < 10 )
						{
							sb.Append((char)(zeroCode + Digits[i]));
						}
						else
						{
							sb.Append((char)(c+Digits[i]-10));
						}
						i += 1;
					}
				}
				else
				{

					// Rounds only when more fraction digits exist than Offset allows; rounding can
					// change DigitCount and DecimalPoint, so integerPlaces is read again.
					if ( integerPlaces-DigitCount < -prec )
					{
						Round(-prec);
						integerPlaces = DecimalPoint+Scale;
					}
					while ( i < DigitCount && i < integerPlaces )
					{
						sb.Append((char)(zeroCode+Digits[i]));
						i += 1;
					}
				}
				int fixedLength = sb.Length;
				// Pads zeros for integer places past the last stored digit, e.g. digits 12 with
				// integerPlaces 4 gives "1200". When no digit was written, the integer part stays empty and
				// is only padded to PaddingCount.
				if ( i != 0 && integerPlaces > fixedLength )
				{
					sb.Append('0', integerPlaces-fixedLength);
					fixedLength = integerPlaces;
				}
				if ( fixedLength < enpi )
				{
					sb.Insert(0, new string('0', enpi-fixedLength));
				}
				IntegerDigits = sb.ToString();

				sb.Length = 0;
				// A value below one needs -integerPlaces zeros after the point before its first stored
				// digit.
				if ( integerPlaces < 0 )
				{
					sb.Append('0', -integerPlaces);
				}
				while ( i < DigitCount )
				{
					sb.Append((char)(zeroCode+Digits[i]));
					i += 1;
				}
				fixedLength = sb.Length;
				// Trailing zeros are cut no lower than SkipCount and then padded back up to it.
				// Example: digits 1,2,5, DecimalPoint 1, PaddingCount 3 and SkipCount 4 give "001"
				// and "2500".
				if ( fixedLength > dnpi && sb[fixedLength-1] == '0' )
				{
					do
					{
						fixedLength -= 1;
					}
					while ( fixedLength > dnpi && sb[fixedLength-1] == '0' );
					sb.Length = fixedLength;
				}

				if ( fixedLength < dnpi )
				{
					sb.Append('0', dnpi-fixedLength);
				}
				FractionDigits = sb.ToString();
				return;
			}

			// At most PaddingCount+Offset digits are kept. The Round argument is formed like
			// Round(-Offset) in the fixed path: DecimalPoint+Scale minus the digits to keep, so
			// 123.45 keeping three digits gives 0.
			int numdigits = enpi+prec;
			if ( DigitCount > numdigits )
			{
				Round(DecimalPoint+Scale-numdigits);
			}

			// This runs again only if DigitCount still exceeds the limit, using DecimalPoint as
			// the first call left it.
			if ( DigitCount > numdigits )
			{
				Round(DecimalPoint+Scale-numdigits);
			}

			int i1 = 0;
			// The first PaddingCount digits become the integer part of the mantissa.
			while ( i1 < DigitCount && i1 < enpi )
			{
				sb.Append((char)(zeroCode+Digits[i1]));
				i1 += 1;
			}
			int mantissaLength = sb.Length;
			if ( mantissaLength < enpi )
			{
				sb.Append('0', enpi-mantissaLength);
			}
			IntegerDigits = sb.ToString();

			sb.Length = 0;
			while ( i1 < DigitCount )
			{
				sb.Append((char)(zeroCode+Digits[i1]));
				i1 += 1;
			}
			mantissaLength = sb.Length;
			if ( mantissaLength > dnpi && sb[mantissaLength-1] == '0' )
			{
				do
				{
					mantissaLength -= 1;
				}
				while ( mantissaLength > dnpi && sb[mantissaLength-1] == '0' );
				sb.Length = mantissaLength;
			}
			if ( mantissaLength < dnpi )
			{
				sb.Append('0', dnpi-mantissaLength);
			}
			FractionDigits = sb.ToString();
			// Example: digits 1,2,5 with DecimalPoint 3 and PaddingCount 1 give 1.25 and x=2, and
			// Extent 3 writes "002". With no digits the exponent is 0, and the sign goes to
			// IsExponentNegative.
			int x = DigitCount > 0 ? DecimalPoint + Scale - enpi : 0;
			string fs = "d"+fmt.ToString(System.Globalization.CultureInfo.InvariantCulture);
			if ( x >= 0 )
			{
				ExponentDigits = x.ToString(fs, System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				x = -x;
				IsExponentNegative = true;
				ExponentDigits = x.ToString(fs, System.Globalization.CultureInfo.InvariantCulture);
			}

			return;
		}

		internal object ConvertTo(Type t)
		{
			StringBuilder sb=new StringBuilder();
			int zeroCode=(int)'0';
			if ( t == typeof(decimal) )
			{
				if ( IsZero )
				{
					return decimal.Zero;
				}
				if ( IsNegative )
				{
					sb.Append('-');
				}
				// For DecimalPoint ≤ 0 this writes a point, -DecimalPoint zeros, then the digits:
				// 5 with DecimalPoint -2 gives ".005". Otherwise the point follows DecimalPoint
				// digits and zeros fill the gap: 1,2 with DecimalPoint 4 gives "1200".
				int i=DecimalPoint;
				if ( i <= 0 )
				{
					sb.Append('.');
					while ( i < 0 )
					{
						sb.Append('0');
						i += 1;
					}
					for ( int j=0; j<DigitCount; j++ )
					{
						sb.Append((char)(Digits[j]+zeroCode));
					}
				}
				else
				{
					for ( int j=0; j<DigitCount; j++ )
					{
						if ( i==0 )
						{
							sb.Append('.');
						}
						sb.Append((char)(Digits[j]+zeroCode));
						i -= 1;
					}
					while ( i > 0 )
					{
						sb.Append('0');
						i -= 1;
					}
				}
				return decimal.Parse(sb.ToString(), System.Globalization.CultureInfo.InvariantCulture);
			}
			if ( t == typeof(double) || t == typeof(float) )
			{
				if ( IsZero )
				{
					return t == typeof(double) ? (object)0.0 : (object)0.0F ;
				}
				if ( IsNegative )
				{
					sb.Append('-');
				}
				// Writes the stored form directly, for example ".125e3" for 125.
				sb.Append('.');
				for ( int j=0; j<DigitCount; j++ )
				{
					sb.Append((char)(Digits[j]+zeroCode));
				}
				sb.Append('e');
				sb.Append(DecimalPoint.ToString(System.Globalization.CultureInfo.InvariantCulture));
				return t == typeof(double) ?
					(object)double.Parse(sb.ToString(), System.Globalization.CultureInfo.InvariantCulture) :
					(object)float.Parse(sb.ToString(), System.Globalization.CultureInfo.InvariantCulture);
			}

			// Only digits before the point are used, so any fraction is dropped. Checked
			// arithmetic throws OverflowException beyond the ulong range.
			ulong value = 0;
			int i1 = DecimalPoint;
			if ( !IsHex )
			{
				for ( int j=0; j<DigitCount; j++ )
				{
					if ( i1 <= 0 )
					{
						break;
					}
					value = checked(value * 10 + Digits[j]);
					i1--;
				}
				while ( i1 > 0 )
				{
					value = checked(value * 10);
					i1--;
				}
			}
			else
			{
				for ( int j=0; j<DigitCount; j++ )
				{
					if ( i1 <= 0 )
					{
						break;
					}
					value = checked(value * 16 + Digits[j]);
					i1--;
				}
				while ( i1 > 0 )
				{
					value = checked(value * 16);
					i1--;
				}
				// The hex digits are read as a bit pattern. For sbyte, short and int, a pattern
				// wider than the type throws OverflowException when its positive text is parsed.
				// Otherwise it is sign-extended and negated to its magnitude: "FF" for sbyte
				// becomes all ones, then 1, then "-1".
				if ( IsNegative )
				{
					if ( t == typeof(sbyte) )
					{
						if ( value > 0xFF )
						{
							return sbyte.Parse(value.ToString(System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
						}
						value |= 0xFFFFFFFFFFFFFF00;
					}
					else if ( t == typeof(short) )
					{
						if ( value > 0xFFFF )
						{
							return short.Parse(value.ToString(System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
						}
						value |= 0xFFFFFFFFFFFF0000;
					}
					else if ( t == typeof(int) )
					{
						if ( value > 0xFFFFFFFF )
						{
							return int.Parse(value.ToString(System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
						}
						value |= 0xFFFFFFFF00000000;
					}
					// 0x8000000000000000 is left as is, and "-9223372036854775808" parses as
					// long.MinValue.
					if ( value != 0x8000000000000000 )
					{
						value = (ulong)(-((long)(value)));
					}
				}
			}
			// ulong returns the magnitude without its sign. Other types parse the sign plus the
			// value, so out-of-range results throw OverflowException from Parse.
			if ( t == typeof(ulong) ) 
			{
				return value;
			}
			if ( IsNegative )
			{
				sb.Append('-');
			}
			sb.Append(value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if ( t == typeof(byte) ) 
			{
				return byte.Parse(sb.ToString(), System.Globalization.CultureInfo.InvariantCulture);
			}
			if ( t == typeof(sbyte) ) 
			{
				return  sbyte.Parse(sb.ToString(), System.Globalization.CultureInfo.InvariantCulture);
			}
			if ( t == typeof(ushort) ) 
			{
				return ushort.Parse(sb.ToString(), System.Globalization.CultureInfo.InvariantCulture);
			}
			if ( t == typeof(short) ) 
			{
				return short.Parse(sb.ToString(), System.Globalization.CultureInfo.InvariantCulture);
			}
			if ( t == typeof(uint) ) 
			{
				return uint.Parse(sb.ToString(), System.Globalization.CultureInfo.InvariantCulture);
			}
			if ( t == typeof(int) ) 
			{
				return int.Parse(sb.ToString(), System.Globalization.CultureInfo.InvariantCulture);
			}
			// Any type not matched above is parsed as long.
			return long.Parse(sb.ToString(), System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Unsigned types keep both their digits and their sign. For nonzero hex, the integer part
		/// is rebuilt with unchecked shifts and replaced by its two's complement within the type's
		/// width: sbyte "01" becomes "FF". A type's minimum value returns early, leaving both
		/// digits and sign unchanged. Other target types rebuild the same digits. A decimal value
		/// only has its sign flipped.
		/// </summary>
		internal void NegateFor(Type t)
		{
			if ( t == typeof(byte) || 
				t == typeof(ushort) || 
				t == typeof(uint) || 
				t == typeof(ulong) )
			{
			}
			else
			{
				if ( IsHex && !IsZero )
				{
					ulong value = 0;
					int placesLeft = DecimalPoint;
					for ( int i=0; i<DigitCount; i++ )
					{
						if ( placesLeft <= 0 )
						{
							break;
						}
						value = (value<<4) + Digits[i];
						placesLeft--;
					}
					while ( placesLeft > 0 )
					{
						value = value << 4;
						placesLeft--;
					}
					if ( t == typeof(sbyte) )
					{
						sbyte x = (sbyte)(byte)(value);
						if ( x != -128 )
						{
							value = (ulong)(byte)(-x);
						}
						else
						{
							return;
						}
					}
					else if ( t == typeof(short) )
					{
						short x = (short)(ushort)(value);
						if ( x != -32768 ) 
						{
							value = (ulong)(ushort)(-x);
						}
						else
						{
							return;
						}
					}
					else if ( t == typeof(int) )
					{
						int x = (int)(uint)(value);
						if ( x != int.MinValue ) 
						{
							value = (uint)(-x);
						}
						else
						{
							return;
						}
					}
					else if ( t == typeof(long) )
					{
						long x = (long)(value);
						if ( x != -9223372036854775808 ) 
						{
							value = (ulong)(-x);
						}
						else
						{
							return;
						}
					}
		
					// The new pattern is written back as in the ulong constructor's hex branch. A
					// zero result leaves DigitCount 0 without setting IsZero.
					DigitCount = 0;
					Digits = new byte[16];
					while ( value != 0 )
					{
						Digits[DigitCount] = (byte)(value & 0xF);
						value >>= 4;
						DigitCount++;
					}

					DecimalPoint = DigitCount;

					Reverse();
					TrimTrailingZeros();
				}
				IsNegative = !IsNegative;
			}
		}
	}
}
