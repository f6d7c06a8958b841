/*
 * Holds a number as sign, up to MaxSignificantDigitCount decimal digits and a power-of-ten scale,
 * so values are read as 0.d1d2…dn × 10^scale. AssignValue fills it from a decimal and AssignNumber
 * from parsed text parts in a FormattedNumber. GetValue turns it back into a decimal, and Format
 * writes it into a FormattedNumber's integer, fraction and exponent parts under a
 * NumericFormatField's rules. Every assignment and rounding ends in Normalize, so equal values
 * share one digit form, which Equals relies on. Empty means no value; zero is a separate,
 * non-empty state.
 */
using System;
using System.Text;
using System.Globalization;

namespace C1.Win.Ribbon
{
	/// <summary>
	/// Делает попытку объединить универсальную арифметику как долгих целых, так и вещественных чисел в одном классе
	/// </summary>
	internal class UniversalNumber
	{
		/// <summary>
		/// Character code of '0', added to a digit value to get its character.
		/// </summary>
		private const int ZeroCode = 48;

		/// <summary>
		/// One digit value 0–9 per byte, most significant first; only the first _digitCount entries
		/// are meaningful.
		/// </summary>
		private byte[] _digits = new byte[(int)FormattingFields.MaxSignificantDigitCount];
		private int _digitCount;
		/// <summary>
		/// Decimal exponent in the form 0.digits × 10^_scale; for example digits 1,2,3,4,5 with
		/// scale 3 mean 123.45.
		/// </summary>
		private int _scale;
		private bool _isNegative;
		private bool _isZero;
		/// <summary>
		/// A new instance is empty until a value is assigned.
		/// </summary>
		private bool _isEmpty = true;

		#region Public members

		internal UniversalNumber()
		{}

		internal bool IsEmpty
		{ get { return _isEmpty; }}

		internal bool IsNegative
		{ get { return _isNegative; }}

		internal bool IsZero
		{ get { return _isZero; }}

		#endregion

		#region Implementation of public operations

		/// <summary>
		/// Makes the number empty, unlike ResetToZero, which makes it a non-empty zero.
		/// </summary>
		internal void Clear()
		{
			_isEmpty = true;
			_isNegative = false;
			_isZero = false;
			_digitCount = 0;
			_scale = 0;
		}

		internal void AssignValue(decimal value)
		{
			if (value == 0m)
			{
				ResetToZero();
			}
			else
			{
				_isEmpty = false;
				_isZero = false;
				if (value > 0m)
				{
					_isNegative = false;
				}
				else
				{
					_isNegative = true;
					value = -value;
				}
				// Scientific format with a leading point gives the form 0.digits e±NN directly;
				// 123.45 becomes ".12345000…e+03".
				string d = value.ToString(
					".00000000000000000000000000000e+00",
					CultureInfo.InvariantCulture);

				_digitCount = (int)FormattingFields.MaxSignificantDigitCount;
				for (int i = 0; i < _digitCount; ++i)
				{
					_digits[i] = (byte)(d[i + 1] - '0');
				}
				// Skips the point, the digits and the 'e' to read the three-character signed
				// exponent, so ".12345…e+03" gives scale 3.
				_scale = Int32.Parse(
					d.Substring(1 + _digitCount + 1, 3),
					CultureInfo.InvariantCulture);
				Normalize();
			}
		}

		/// <summary>
		/// Digits are taken in order, integer part first; digits past the maximum count are cut
		/// off, not rounded.
		/// </summary>
		internal void AssignNumber(FormattedNumber fn, bool canClear)
		{
			string intPart = fn.IntDigits;
			int intDigitCount = intPart.Length;
			int decDigitCount = fn.DecDigits.Length;
			// With canClear, an input with no digits anywhere leaves the number empty rather than
			// zero.
			if (canClear &&
				intDigitCount == 0 &&
				decDigitCount == 0 &&
				fn.ExpDigits.Length == 0)
			{
				Clear();
			}
			else
			{
				_isEmpty = false;
				_isZero = false;
				_isNegative = fn.IsNegative;
				if (fn.IsHex)
				{
					// A negative hex value is padded with 'F' to sixteen digits, parsed as a
					// signed long and negated to a magnitude; "FE" pads to -2, giving 2, with the
					// sign kept in _isNegative.
					if (_isNegative && intDigitCount < 16)
					{
						intPart = new String('F', 16 - intDigitCount) + intPart;
					}
					long val = long.Parse(
						intPart,
						NumberStyles.AllowHexSpecifier,
						CultureInfo.InvariantCulture);
					// long.MinValue cannot be negated; the ulong cast below then gives its
					// magnitude 9223372036854775808.
					if (_isNegative && val != long.MinValue)
					{
						val = -val;
					}

					intPart = ((ulong)val).ToString(CultureInfo.InvariantCulture);
					intDigitCount = intPart.Length;
				}
				_scale = 0;
				if (fn.ExpDigits.Length > 0)
				{
					_scale = Int32.Parse(fn.ExpDigits, CultureInfo.InvariantCulture);
					if (fn.IsExpNegative)
					{
						_scale = -_scale;
					}
				}
				if (intDigitCount + decDigitCount <= (int)FormattingFields.MaxSignificantDigitCount)
				{
					_digitCount = intDigitCount + decDigitCount;
				}
				else
				{
					_digitCount = (int)FormattingFields.MaxSignificantDigitCount;
					if (intDigitCount <= (int)FormattingFields.MaxSignificantDigitCount)
					{
						decDigitCount = (int)FormattingFields.MaxSignificantDigitCount - intDigitCount;
					}
					else
					{
						// When even the integer part is too long, the dropped integer digits are
						// added to the scale so the magnitude is preserved.
						_scale += intDigitCount - (int)FormattingFields.MaxSignificantDigitCount;
						intDigitCount = (int)FormattingFields.MaxSignificantDigitCount;
						decDigitCount = 0;
					}
				}
				int k = 0;
				for (int i = 0; i < intDigitCount; ++i, ++k)
				{
					_digits[k] = (byte)(intPart[i] - '0');
				}
				for (int i = 0; i < decDigitCount; ++i, ++k)
				{
					_digits[k] = (byte)(fn.DecDigits[i] - '0');
				}
				// ScaleShift divides by a power of ten: IntDigits "50" with ScaleShift 2 gives
				// scale 0, that is 0.5 after Normalize.
				_scale += intDigitCount - fn.ScaleShift;

				Normalize();
			}
		}

		/// <summary>
		/// Returns false and changes nothing for zero or empty, so zero never becomes negative.
		/// </summary>
		internal bool Negate()
		{
			if (_isZero || _isEmpty)
			{
				return false;
			}
			else
			{
				_isNegative = !_isNegative;
				return true;
			}
		}

		/// <summary>
		/// Empty and zero both read as 0.
		/// </summary>
		internal decimal GetValue()
		{
			if (_isZero || _isEmpty)
			{
				return 0m;
			}
			else
			{
				int scale = _scale;
				StringBuilder sb = new StringBuilder();
				if (_isNegative)
				{
					sb.Append('-');
				}
				// Builds an invariant text such as ".005" for digit 5 with scale -2, or "5000000"
				// for digit 5 with scale 7.
				if (scale <= 0)
				{
					sb.Append('.');
					for (; scale < 0; ++scale)
					{
						sb.Append('0');
					}
					for (int i = 0; i < _digitCount; ++i)
					{
						sb.Append((char)(_digits[i] + ZeroCode));
					}
				}
				else
				{
					for (int i = 0; i < _digitCount; ++i, --scale)
					{
						if (scale == 0)
						{
							sb.Append('.');
						}
						sb.Append((char)(_digits[i] + ZeroCode));
					}
					for (; scale > 0; --scale)
					{
						sb.Append('0');
					}
				}
				string s = sb.ToString();
				decimal result;
				double resultD;
				// When the decimal parse fails, a double parse is tried; values outside the
				// NumericBox bounds saturate to decimal.MaxValue or MinValue by sign.
				if (decimal.TryParse(s, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out result))
				{
					return result;
				}
				else if (double.TryParse(s, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out resultD))
				{
					if (resultD > RibbonConst.NumericBox_MinValue && resultD < RibbonConst.NumericBox_MaxValue) {
						return Convert.ToDecimal(resultD);
					}
					else {
						if (!_isNegative) {
							return decimal.MaxValue;
						} else {
							return decimal.MinValue;
						}
					}
				}
				else if (_isNegative)
				{
					return decimal.MinValue;
				} else {
					return decimal.MaxValue;
				}
			}
		}

		/// <summary>
		/// Empty only equals empty and zero only equals zero; other values compare digit by digit,
		/// which is valid because Normalize leaves no leading or trailing zeros.
		/// </summary>
		internal bool Equals(UniversalNumber number)
		{
			if (_isEmpty || number._isEmpty)
			{
				return _isEmpty && number._isEmpty;
			}
			else if (_isZero || number._isZero)
			{
				return _isZero && number._isZero;
			}
			else if (_isNegative != number._isNegative || _digitCount != number._digitCount || _scale != number._scale)
			{
				return false;
			}
			else
			{
				for (int i = 0; i < _digitCount; ++i)
				{
					if (_digits[i] != number._digits[i])
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Note that the rounding steps change this number's own digits and scale, not just the
		/// output.
		/// </summary>
		internal void Format(NumericFormatField ff, FormattedNumber fn)
		{
			fn.Clear(ff, true);
			// An empty format field or empty number leaves fn as just cleared.
			if (!ff.IsEmpty && !_isEmpty)
			{
				// 1. digit scale
				int scale = _scale + ff.ScaleShift;

				// 2. исходная длины дробной части (возможной после округления)
				int decDigitCount = ff.MinDecDigitCount;

				// 3. цикл вывода цифр
				StringBuilder sb = new StringBuilder();
				int i = 0;
				// Fixed-point output is used when no exponent is allowed, or in most-compact mode
				// when the shifted scale lies in -3 through SignificantDigitCount.
				if (!ff.ExponentPartAllowable ||
					ff.MostCompact && scale > -4 && scale <= ff.SignificantDigitCount)
				{
					if (ff.IsHex)
					{
						string format = ff.UpperCaseDigits ? "X" : "x";
						long val = GetLongValue(scale);
						// The narrowest of long, int, short and sbyte that holds the value and
						// MinIntDigitCount is chosen, so -1 with MinIntDigitCount up to 2 prints
						// as "ff".
						if (ff.MinIntDigitCount > (int)FormattingFields.MaxHexIntDigitCount ||
							val < Int32.MinValue ||
							val > Int32.MaxValue)
						{
							sb.Append(val.ToString(format, CultureInfo.InvariantCulture));
						}
						else
						{
							int ival = (int)val;
							if (ff.MinIntDigitCount > (int)FormattingFields.MaxShortHexIntDigitCount ||
								ival < Int16.MinValue ||
								ival > Int16.MaxValue)
							{
								sb.Append(ival.ToString(format, CultureInfo.InvariantCulture));
							}
							else if (ff.MinIntDigitCount > 2 ||
								ival < SByte.MinValue ||
								ival > SByte.MaxValue)
							{
								Int16 shval = (Int16)ival;
								sb.Append(shval.ToString(format, CultureInfo.InvariantCulture));
							}
							else
							{
								SByte bval = (SByte)ival;
								sb.Append(bval.ToString(format, CultureInfo.InvariantCulture));
							}
						}
					}
					else
					{
						// Most-compact mode keeps SignificantDigitCount significant digits;
						// otherwise MaxDecDigitCount fraction digits are kept after applying
						// ScaleShift.
						if (ff.MostCompact)
						{
							Round(ff.SignificantDigitCount - _scale, true);
						}
						else
						{
							Round(ff.MaxDecDigitCount + ff.ScaleShift, false);
						}
						// Rounding can carry into a new leading digit or zero the number, so the
						// scale is read again.
						scale = _scale + ff.ScaleShift;
						for (; i < _digitCount && i < scale; ++i)
						{
							sb.Append((char)('0' + _digits[i]));
						}
						// Pads the integer part when the digits run out before the decimal point,
						// for example digit 5 with scale 3 gives "500".
						if (i != 0 && sb.Length < scale)
						{
							// есть целые числа, и есть ещё целые цифры, которые остались прописать нулями
							sb.Append('0', scale - sb.Length);
						}
					}

					// обрабатываем минимальную длину целой части
					if (sb.Length < ff.MinIntDigitCount)
					{
						sb.Insert(0, new String('0', ff.MinIntDigitCount - sb.Length));
					}
					
					// запоминаем raw значение целой части
					fn.IntDigits = sb.ToString();
					
					// обрабатываем дробную часть
					if (!ff.IsHex)
					{
						sb.Length = 0;
						// A negative scale means zeros between the point and the first digit.
						if (scale < 0)
						{
							sb.Append('0', -scale);
						}
						for (; i < _digitCount; ++i)
						{
							sb.Append((char)('0' + _digits[i]));
						}
						{	//  формируем DecDigits
							int len = sb.Length;
							// Trailing zeros are trimmed only down to MinDecDigitCount, and a
							// shorter fraction is padded up to it; 123.45 with MaxDecDigitCount 1
							// gives "123" and "5".
							if (len > decDigitCount)
							{
								while (len > decDigitCount && sb[len - 1] == '0')
								{
									--len;
								}
								sb.Length = len;
							}
							else if (len < decDigitCount)
							{
								sb.Append('0', decDigitCount - len);
							}
							fn.DecDigits = sb.ToString();
						}
					}
				}
				else
				{
					int maxSigCount;
					if (ff.MostCompact)
					{
						maxSigCount = ff.SignificantDigitCount;
					}
					else
					{
						maxSigCount = ff.MinIntDigitCount + ff.MaxDecDigitCount;
					}
					// In exponent form the digit budget is a significant-digit count, so rounding
					// uses maxSigCount minus the scale as the fraction-digit limit.
					if (_digitCount > maxSigCount)
					{
						Round(maxSigCount - _scale, true);
					}
					for (; i < _digitCount && i < ff.MinIntDigitCount; ++i)
					{
						sb.Append((char)('0' + _digits[i]));
					}
					int len = sb.Length;
					if (len < ff.MinIntDigitCount)
					{
						sb.Append('0', ff.MinIntDigitCount - len);
					}
                    
					// запоминаем raw значение целой части
					fn.IntDigits = sb.ToString();

					// обрабатываем дробную часть
					{	//  формируем DecDigits
						sb.Length = 0;
						for (; i < _digitCount; ++i)
						{
							sb.Append((char)('0' + _digits[i]));
						}
						len = sb.Length;
						if (len > decDigitCount)
						{
							while (len > decDigitCount && sb[len - 1] == '0')
							{
								--len;
							}
							sb.Length = len;
						}
						else if (len < decDigitCount)
						{
							sb.Append('0', decDigitCount - len);
						}
						fn.DecDigits = sb.ToString();
					}
					// обрабатываем степень
					int exp = 0;
					if (_digitCount > 0)
					{
						// MinIntDigitCount digits sit before the point, so the exponent is the
						// scale minus that count: 123.45 with one integer digit and two fraction
						// digits gives "1", "23" and exponent 2.
						exp = _scale + ff.ScaleShift - ff.MinIntDigitCount;
					}
					String expFormat = "d" + ff.MinExpDigitCount.ToString(CultureInfo.InvariantCulture);
					if (exp < 0)
					{
						exp = -exp;
						fn.IsExpNegative = true;
					}
					fn.ExpDigits = exp.ToString(expFormat, CultureInfo.InvariantCulture);
				}
				fn.IsNegative = _isNegative;
			}

		}

		#endregion

		#region Supporting procedures

		/// <summary>
		/// Takes the integer part only: the first scale digits, then zeros for any scale left; a
		/// scale of zero or less gives 0.
		/// </summary>
		private long GetLongValue(int scale)
		{
			ulong num = 0;
			if (!_isZero)
			{
				for (int i = 0; i < _digitCount; ++i)
				{
					if (scale > 0)
					{
						num = 10 * num + _digits[i];
						--scale;
					}
					else
					{
						break;
					}
				}
				for (; scale > 0; num *= 10, --scale) {}
			}
			long result = (long)num;
			// A magnitude of 2^63 or more is not negated; for exactly 2^63 the cast already gives
			// long.MinValue.
			if (_isNegative && num < 0x8000000000000000L)
			{
				result = -result;
			}
			return result;
		}

		/// <summary>
		/// decMax is the count of fraction digits to keep, so _scale + decMax digits remain;
		/// rounding is half away from zero on the first dropped digit.
		/// </summary>
		private void Round(int decMax, bool strictPrecision)
		{
			// If even the first digit lies below the kept precision, the number becomes zero.
			if (_scale + decMax < 0)
			{
				ResetToZero();
			}
			else if (_digitCount > _scale + decMax)
			{
				_digitCount = _scale + decMax;
				// The carry loop runs from the last kept digit; with no kept digits, as 0.6
				// rounded to zero places, it is skipped and the result is 1.
				if (_digits[_digitCount] >= 5)
				{
					bool needShift = true;
					for (int i = _digitCount - 1; i >= 0; --i)
					{
						++_digits[i];
						if (_digits[i] < 10)
						{
							needShift = false;
							break;
						}
						else
						{
							_digits[i] = 0;
						}
					}
					// A carry out of the top digit, as 9.96 to one place, shifts digits right and
					// prepends 1, giving digits 1,0,0 with scale 2, that is 10.0.
					if (needShift)
					{
						for (int i = _digitCount - 1; i >= 0; --i)
						{
							_digits[i + 1] = _digits[i];
						}
						_digits[0] = 1;
						++_digitCount;
						++_scale;
						// The carry added a significant digit, so one fewer fraction digit is kept
						// to hold the same significant-digit count.
						if (strictPrecision)
						{
							// округляем ещё раз
							Round(decMax - 1, false);
						}
					}
				}
				Normalize();
			}
		}

		/// <summary>
		/// Устраняет ведущие и ведомые нули
		/// </summary>
		private void Normalize()
		{
			// Trailing zeros are dropped first, then leading zeros are removed by shifting left
			// and lowering the scale by the count removed.
			for (; _digitCount > 0 && _digits[_digitCount - 1] == 0; --_digitCount) {}

			int i = 0;
			for (; i < _digitCount && _digits[i] == 0; ++i) {}
			if (i > 0)
			{
				for (int j = i; j < _digitCount; ++j)
				{
					_digits[j - i] = _digits[j];
				}
				_scale -= i;
				_digitCount -= i;
			}
			if (_digitCount == 0)
			{
				ResetToZero();
			}
		}

		/// <summary>
		/// Zero is non-empty and never negative, so Equals and Negate treat every zero alike.
		/// </summary>
		private void ResetToZero()
		{
			_digitCount = 0;
			_scale = 0;
			_isEmpty = false;
			_isNegative = false;
			_isZero = true;
		}
		#endregion
	}
}
