/*
 * Holds a number being edited in a text control as separate integer, decimal and exponent digit
 * strings, and renders them through a format for non-negative values and a second format for
 * negative ones. The constructor splits the format string at unquoted, unescaped semicolons into
 * the two NumericFieldFormat objects. SetData turns a typed value into the held UniversalNumber,
 * FillPlaces formats it, and UpdateText writes the text along with a parallel role map (_digits)
 * that marks what each character is. Key handlers call SetSelection to turn the caret into a part
 * and a digit position, edit the digit strings, call InternalizeDigits, then call UpdateText and
 * UpdateSelection to redraw and restore the caret. Empty, infinity and NaN are flag states that
 * skip digit rendering, and _InternalSetText makes OnTextChanged ignore text the class writes
 * itself.
 */
using System;
using System.Data;
using System.Text;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	internal class NumericField
	{
		#region Format factory stuff.

		/// <summary>
		/// Role codes used in the format maps and in _digits, one per text character. DIGIT marks a
		/// literal that can't be edited, HEXDIGIT an integer digit slot, DECIMAL a fractional digit
		/// slot, EXPONENT an exponent prefix character, EXPONENTDIGIT an exponent digit and
		/// DECIMALSEP a decimal separator character.
		/// </summary>
		private const char DIGIT          = '0';
		private const char HEXDIGIT       = '1';
		private const char DECIMAL        = '2';
		private const char EXPONENT       = '3';
		private const char EXPONENTDIGIT  = '4';
		private const char DECIMALSEP     = '5';

		private NumericInputHelper				              _owner;
  		private IGaldaZoControl				                  _galdaZoControl;
		private NumberFormatInfo			                    _nfi;
		#endregion			                                     
		#region Member variables.
		/// <summary>
		/// _asciiFormat is applied to non-negative values and _unicodeFormat to negative ones;
		/// _currentFormat points at one of them.
		/// </summary>
		private NumericFieldFormat			                    _asciiFormat;
		private NumericFieldFormat			                    _unicodeFormat;
		/// <summary>
		/// True when the field is empty: UpdateText shows "" and GetData returns DBNull.Value.
		/// </summary>
		private bool						                            _number;
		private bool						                            _posInf;
		private bool						                            _negInf;
		private bool						                            _nan;
		private UniversalNumber				                  _value;
		/// <summary>
		/// Role map of the text last written by UpdateText, same length as that text, built from
		/// the codes above. Caret movement, deletion and copying read it by text position.
		/// </summary>
		private string						                        _digits;
		private bool						                            _expressPresent;
		private bool						                            _decimalPresent;
		private NumericFieldFormat			                  _currentFormat;

		/// <summary>
		/// Cleared on every KeyDown; a typed decimal separator character is acted on only while
		/// this is false.
		/// </summary>
		private bool                        _reInit = false;
		/// <summary>
		/// Part holding the caret: 0 when no digits are shown, 1 integer, 2 decimal, 3 exponent.
		/// </summary>
		private int							                        _selIndex;
		/// <summary>
		/// For the integer and exponent parts, the count of that part's digits right of the caret;
		/// for the decimal part, the count of decimal digits left of it.
		/// </summary>
		private int							                        _digitOrder;
		/// <summary>
		/// Caret text position recorded by SetSelection; Delete compares it with the exponent
		/// prefix position.
		/// </summary>
		private int							                        _digitIndex;
		/// <summary>
		/// True while InternalSetText is writing, so OnTextChanged ignores the change.
		/// </summary>
		private bool						                            _InternalSetText;

		// digit data
		private Type			                                _valueType;
		private decimal                                     _maxValue;
		private decimal                                     _minValue;

		#endregion

		#region Methods - Reset, SetData, GetData

		/// <summary>
		/// Initialize the NumericField object with the number format specified.
		/// </summary>
		/// <param name="format">Number format.</param>
		internal NumericField(NumericInputHelper owner, IGaldaZoControl	galdaZoControl, Type dataType, string format)
		{
			_owner = owner;
			_galdaZoControl = galdaZoControl;
			// Number symbols, infinity and NaN text and the negative sign all come from the
			// control's culture.
			_nfi = _galdaZoControl.GetCultureInfo().NumberFormat;
			_valueType = dataType;

			// parsing section
			int len = format.Length;
			// True for a letter optionally followed by one or two digits, such as "N", "N2" or
			// "X10"; "N123" is false. Such a format is used whole for both signs. An empty format
			// makes format[0] throw.
			bool isSliced = ((format[0] >= 'A' && format[0] <= 'Z') || (format[0] >= 'a' && format[0] <= 'z'))
								&& (len == 1 || (format[1] >= '0' && format[1] <= '9'
								&& (len == 2 || ((format[2] >= '0' && format[2] <= '9') && (len == 3)))));

			string asciiFormatBody, unicodeFormatBody;
			bool noPositiveFormat = false;

			if(isSliced)
			{
				asciiFormatBody = format;
				unicodeFormatBody = format;
			}
			else
			{
				// Finds up to two section semicolons, skipping any character after a backslash and
				// anything inside apostrophes or double quotes. Anything after the second
				// semicolon is ignored.
				int indexOfFirstSemicolonPosition = -1;
				int indexOfSecondSemicolonPosition = -1;
				#region Find index of the first and second semicolons.
				bool changeFlag = false;
				bool insideApos = false;
				bool insideQuote = false;
				for(int i = 0; i < format.Length; i++)
				{
					char currChar = format[i];
					if(changeFlag)
					{
						changeFlag = false;
					}
					else if(currChar == '\\')
					{
						changeFlag = true;
					}
					else if(insideApos)
					{	
						if(currChar == '\'')
						{
							insideApos = false;
						}
					}
					else if(insideQuote)
					{
						if(currChar == '\"')
						{
							insideQuote = false;
						}
					}
					else if(currChar == '\'')
					{
						insideApos = true;
					}
					else if(currChar == '\"')
					{
						insideQuote = true;
					}
					else if(currChar == ';')
					{
						if(indexOfFirstSemicolonPosition == -1)
						{
							indexOfFirstSemicolonPosition = i;
						}
						else
						{
							indexOfSecondSemicolonPosition = i;
							break;
						}
					}
				}
				// "0.00" gives both sections the same body and sets noPositiveFormat;
				// "0.00;(0.00)" splits into two bodies.
				if(indexOfSecondSemicolonPosition == -1)
				{
					if(indexOfFirstSemicolonPosition == -1)
					{
						asciiFormatBody   = format;
						unicodeFormatBody = format;
						noPositiveFormat  = true;
					}
					else
					{
						asciiFormatBody   = format.Substring(0, indexOfFirstSemicolonPosition);  
						unicodeFormatBody = format.Substring(indexOfFirstSemicolonPosition + 1);
					}
				}
				else
				{
					asciiFormatBody = format.Substring(0, indexOfFirstSemicolonPosition);
					int negativeStringLength = indexOfSecondSemicolonPosition - indexOfFirstSemicolonPosition - 1;
					// "0.00;;0" has an empty negative section, so the negative format reuses the
					// first body and noPositiveFormat is set.
					if(negativeStringLength == 0)
					{
						unicodeFormatBody = asciiFormatBody;
						noPositiveFormat = true;
					}
					else
					{
						unicodeFormatBody = format.Substring(indexOfFirstSemicolonPosition + 1, negativeStringLength);
					}
				}
				#endregion
			}
			_asciiFormat   = new NumericFieldFormat(asciiFormatBody, isSliced, false, _valueType, _nfi, false);
			_unicodeFormat = new NumericFieldFormat(unicodeFormatBody, isSliced, true, _valueType, _nfi, noPositiveFormat);

			// A leading minus detected in the first section is cleared for the non-negative
			// format. The negative format keeps it only when it was not given its own section.
			if(_asciiFormat._precededByMinus)
			{
				_asciiFormat._precededByMinus = false;
				_unicodeFormat._precededByMinus = noPositiveFormat;
			}
		}

		/// <summary>
		/// Remove any special NumericFormat modes (+Inf, -Inf, NaN) and reverts back to a numeric editor.
		/// </summary>
		internal void ResetFields()
		{
			_number = false;
			_posInf = false;
			_negInf = false;
			_nan = false;
			// Returns to the non-negative format with no decimal separator or exponent prefix
			// shown. _selIndex 3 makes UpdateSelection try the exponent first and fall back to the
			// decimal, then the integer part.
			_currentFormat = _asciiFormat;
			_expressPresent = false;
			_decimalPresent = false;
			_selIndex = 3;
			_digitOrder = 0;
		}

		/// <summary>
		/// Formats the specified value by converting to NumericField.
		/// If the value is null, then an empty input field will be converted
		/// </summary>
		/// <param name="value"></param>
		internal void SetData(object value)
		{
			ResetFields();
			// A value that Util.IsObjectDbNull reports as null puts the field in the empty state.
			if(Util.IsObjectDbNull(value))
			{
				_number = true;
			}
			else if(_valueType == typeof(decimal))
			{
				decimal nVal = (decimal)value;
				_value = new UniversalNumber(nVal);

				// The sign of the value chooses which format renders it, here and in each branch
				// below.
				if(nVal < 0) _currentFormat = _unicodeFormat;
				else         _currentFormat = _asciiFormat;

				FillPlaces();
			}
			else if(_valueType == typeof(double))
			{
				double nVal = (double)value;

				// Infinity and NaN only set a flag; _value is left untouched and FillPlaces is
				// skipped.
				if(double.IsPositiveInfinity(nVal)) _posInf = true;
				else if(double.IsNegativeInfinity(nVal)) _negInf = true;
				else if(double.IsNaN(nVal)) _nan = true;
				else
				{
					_value = new UniversalNumber(nVal);

					if(nVal < 0) _currentFormat = _unicodeFormat;
					else         _currentFormat = _asciiFormat;

					FillPlaces();
				}
			}
			else if(_valueType == typeof(float))
			{
				float nVal = (float)value;

				if(float.IsPositiveInfinity(nVal)) _posInf = true;
				else if(float.IsNegativeInfinity(nVal)) _negInf = true;
				else if(float.IsNaN(nVal)) _nan = true;
				else
				{
					_value = new UniversalNumber((double)nVal);

					if(nVal < 0) _currentFormat = _unicodeFormat;
					else         _currentFormat = _asciiFormat;

					FillPlaces();
				}
			}
			else 
			{
				// Integer types are reduced to a magnitude plus a sign flag before the
				// UniversalNumber is built.
				bool   isNegative = false;
				ulong nVal    = 0;
					   
				if(_valueType == typeof(byte))
				{
					nVal = (byte)value;
				}
				else if(_valueType == typeof(ushort))
				{
					nVal = (ushort)value;
				}
				else if(_valueType == typeof(uint))
				{
					nVal = (uint)value;
				}
				else if(_valueType == typeof(ulong))
				{
					nVal = (ulong)value;
				}
				else if(_valueType == typeof(sbyte))
				{
					sbyte temp = (sbyte)value;
					if(temp < 0)
					{
						isNegative = true;
						// Negative values normally store the magnitude, so -5 gives 5. A hex
						// format stores the bit pattern at the type's width instead, so sbyte -1
						// gives 0xFF. MinValue takes the same cast because negating it overflows;
						// the cast yields the magnitude, so sbyte -128 gives 128.
						if(_asciiFormat._isHex || temp == sbyte.MinValue)
							nVal = (byte)temp;
						else
							nVal = (ulong)(-temp);
					}
					else
					{
						nVal = (ulong)temp;
					}
				}
				else if(_valueType == typeof(short))
				{
					short temp = (short)value;
					if(temp < 0)
					{
						isNegative = true;
						if(_asciiFormat._isHex || temp == short.MinValue)
							nVal = (ushort)temp;
						else
							nVal = (ulong)(-temp);
					}
					else
					{
						nVal = (ulong)temp;
					}
				}
				else if(_valueType == typeof(int))
				{
					int temp = (int)value;
					if(temp < 0)
					{
						isNegative = true;
						if(_asciiFormat._isHex || temp == int.MinValue)
							nVal = (uint)temp;
						else
							nVal = (ulong)(-temp);
					}
					else
					{
						nVal = (ulong)temp;
					}
				}
				else if(_valueType == typeof(long))
				{
					long temp = (long)value;
					if(temp < 0)
					{
						isNegative = true;
						if(_asciiFormat._isHex || temp == long.MinValue)
							nVal = (ulong)temp;
						else
							nVal = (ulong)(-temp);
					}
					else
					{
						nVal = (ulong)temp;
					}
				}

				_value = new UniversalNumber(nVal, isNegative, _asciiFormat._isHex);
				if(isNegative) _currentFormat = _unicodeFormat;
				else           _currentFormat = _asciiFormat;

				FillPlaces();
			}

			// The text is redrawn and the caret state recomputed after every branch, including the
			// empty and special ones.
			UpdateText();

			SetSelection();
		}

		/// <summary>
		/// Returns the numeric value held.
		/// </summary>
		internal object GetData()
		{
			// Infinity and NaN flags are only reported for double and float; other types fall
			// through to _value.
			if(_number) return DBNull.Value;
			if((_valueType == typeof(double)))
			{
				if(this._posInf)      return double.PositiveInfinity;
				else if(this._negInf) return double.NegativeInfinity;
				else if(this._nan)    return double.NaN;
			}
			else if((_valueType == typeof(float)))
			{
				if(this._posInf)      return float.PositiveInfinity;
				else if(this._negInf) return float.NegativeInfinity;
				else if(this._nan)    return float.NaN;
			}

			return _value.GetValue(_valueType);
		}

		#endregion

		#region Methods - FillPlaces, UpdateText, InternalSetText

		/// <summary>
		/// Formats the number with the given count of significant digits.
		/// </summary>
		private void FormatSignificant(UniversalNumber number, int significantDigits)
		{
			// When _scale lies between -3 and significantDigits, fixed notation is used with
			// significantDigits - _scale decimals and no exponent. Otherwise it falls back to
			// significantDigits - 1 decimals and the format's minimum exponent digits. For
			// example, with 5 significant digits, _scale 2 gives 3 decimals, and _scale 7 gives 4
			// decimals plus an exponent.
			if(number._scale <= significantDigits && number._scale >= -3)
			{
				_currentFormat._currentMaxDec = significantDigits - number._scale;
				_currentFormat._currentMinExp = 0;
			}
			else
			{
				_currentFormat._currentMaxDec = significantDigits - 1;
				_currentFormat._currentMinExp = _currentFormat._minExpDigitCount;
			}
			number.Format(_currentFormat);
		}

		/// <summary>
		/// Formats the held value according to the current format and updates the decimal and exponent flags.
		/// </summary>
		internal void FillPlaces()
		{
			// The minimum digit counts are reset from the format before every formatting pass,
			// because FormatSignificant overwrites the current limits.
			_currentFormat._currentMinInt = _currentFormat._minIntDigitCount;
			_currentFormat._currentMinDec = _currentFormat._minDecDigitCount;

			if(_currentFormat._stdFormat == 'g')
			{
				FormatSignificant(_value, _currentFormat._significantDigitCount);
			}
			else if(_currentFormat._stdFormat == 'r')
			{
				// Round-trip style formats a copy first. If the copy no longer equals _value, the
				// original is formatted again with two more significant digits; otherwise the copy
				// replaces it.
				UniversalNumber number = _value.Clone();
				FormatSignificant(number, _currentFormat._significantDigitCount);
				if(!number.Equals(_value))
				{
					FormatSignificant(_value, _currentFormat._significantDigitCount + 2);
				}
				else
				{
					_value = number;
				}
			}
			else
			{
				_currentFormat._currentMaxDec = _currentFormat._maxDecDigitCount;
				_currentFormat._currentMinExp = _currentFormat._minExpDigitCount;
				_value.Format(_currentFormat);
			}

			// The separator and exponent prefix are shown only when the formatted value has digits
			// in that part.
			_decimalPresent = _value._decDigits.Length > 0;
			_expressPresent = _value._expDigits.Length > 0;
		}

		/// <summary>
		/// Builds the displayed text from the held value and rebuilds the digit map.
		/// </summary>
		internal void UpdateText()
		{
			// No digits are shown: the text is empty, an infinity symbol or the NaN symbol, and
			// _digits is left as it was.
			if(!this.isAnyFormatSelected())
			{
				if(_number)
				{
					InternalSetText("");
					return;
				}
				if(_posInf)
				{
					InternalSetText(_nfi.PositiveInfinitySymbol);
					return;
				}
				if(_negInf)
				{
					InternalSetText(_nfi.NegativeInfinitySymbol);
					return;
				}
				InternalSetText(_nfi.NaNSymbol);
				return;
			}

			// Text and map start as the format template, with one map code per character, and are
			// edited in step so they stay the same length.
			StringBuilder text = new StringBuilder(_currentFormat._format.ToString());
			StringBuilder map = new StringBuilder(_currentFormat._formatMap.ToString());

			// integer part, filled from right to left with group separators
			int groupIndex = 0;
			int groupCounter = 0;
			// The counter starts one above the first group size because it is decremented before
			// each digit is placed. With group size 3, the separator goes in before the fourth
			// digit from the right. If there are no sizes or the first is 0, the counter goes
			// negative and no separator is ever added.
			if(_currentFormat._groupSizes.Length != 0 && _currentFormat._groupSizes[0] > 0)
			{
				groupCounter = _currentFormat._groupSizes[0] + 1;
			}

			int digitIndex = _value._intDigits.Length;
			int pos = text.Length;
			int firstDigitPos = -1;
			while(pos > 0)
			{
				pos--;
				if(map[pos] == HEXDIGIT)
				{
					if(digitIndex > 0)
					{
						groupCounter--;
						if(groupCounter == 0)
						{
							// The separator is inserted right of the digit now being placed and is
							// mapped as a literal. The last group size repeats for every further
							// group, so "1234567" with sizes {3} becomes "1,234,567".
							text.Insert(pos + 1, _currentFormat._groupSeparator);
							map.Insert(pos + 1, new string(DIGIT, _currentFormat._groupSeparator.Length));
							if(groupIndex != _currentFormat._groupSizes.Length - 1)
							{
								groupIndex++;
							}
							groupCounter = _currentFormat._groupSizes[groupIndex];
						}
						digitIndex--;
						text[pos] = _value._intDigits[digitIndex];
						firstDigitPos = pos;
					}
					else
					{
						// Integer slots left over after all digits are placed are removed, so the
						// template's extra slots show nothing.
						text.Remove(pos, 1);
						map.Remove(pos, 1);
					}
				}
			}

			// digits that don't fit into the format go before the first digit
			if(firstDigitPos >= 0)
			{
				while(digitIndex > 0)
				{
					groupCounter--;
					if(groupCounter == 0)
					{
						text.Insert(firstDigitPos, _currentFormat._groupSeparator);
						map.Insert(firstDigitPos, new string(DIGIT, _currentFormat._groupSeparator.Length));
						if(groupIndex != _currentFormat._groupSizes.Length - 1)
						{
							groupIndex++;
						}
						groupCounter = _currentFormat._groupSizes[groupIndex];
					}
					digitIndex--;
					text.Insert(firstDigitPos, _value._intDigits[digitIndex]);
					map.Insert(firstDigitPos, HEXDIGIT);
				}
			}

			// decimal and exponent parts, filled from left to right
			digitIndex = 0;
			pos = 0;
			int decCount = _value._decDigits.Length;
			bool insertSeparator = _decimalPresent;
			while(pos < text.Length)
			{
				if(map[pos] == DECIMAL)
				{
					// The decimal separator is inserted in front of the first decimal slot, and
					// pos moves past it so the same slot then takes the first decimal digit.
					if(insertSeparator)
					{
						insertSeparator = false;
						text.Insert(pos, _currentFormat._decimalSeparator);
						int separatorLength = _currentFormat._decimalSeparator.Length;
						map.Insert(pos, new string(DECIMALSEP, separatorLength));
						pos += separatorLength;
					}
					if(digitIndex < decCount)
					{
						text[pos] = _value._decDigits[digitIndex];
						digitIndex++;
						pos++;
					}
					else
					{
						// Unused decimal slots are removed. Decimal digits beyond the slot count
						// are not shown.
						text.Remove(pos, 1);
						map.Remove(pos, 1);
					}
				}
				else if(map[pos] == EXPONENT)
				{
					// The exponent placeholder is replaced by the positive or negative prefix
					// (only when an exponent is present) and then by the exponent digits.
					text.Remove(pos, 1);
					map.Remove(pos, 1);
					int expCount = _value._expDigits.Length;
					if(_expressPresent && !_value._isExpNegative)
					{
						text.Insert(pos, _currentFormat._positiveExponentPrefix);
						map.Insert(pos, new string(EXPONENT, _currentFormat._positiveExponentPrefix.Length));
						pos += _currentFormat._positiveExponentPrefix.Length;
					}
					else if(_expressPresent && _value._isExpNegative)
					{
						text.Insert(pos, _currentFormat._negativeExponentPrefix);
						map.Insert(pos, new string(EXPONENT, _currentFormat._negativeExponentPrefix.Length));
						pos += _currentFormat._negativeExponentPrefix.Length;
					}
					if(expCount > 0)
					{
						text.Insert(pos, _value._expDigits);
						map.Insert(pos, new string(EXPONENTDIGIT, expCount));
						pos += expCount;
					}
				}
				else
				{
					pos++;
				}
			}

			// The map becomes _digits before the text is set, so handlers run from the text change
			// already see the new map.
			_digits = map.ToString();
			InternalSetText(text.ToString());
		}

		/// <summary>
		/// Sets the text of the input control without reacting to the text change.
		/// </summary>
		internal void InternalSetText(string text)
		{
			// The previous flag is restored rather than cleared, so nested calls keep it set. The
			// finally block restores it even if SetText throws.
			bool oldInternalSetText = _InternalSetText;
			_InternalSetText = true;
			try
			{
				_galdaZoControl.SetText(text);
			}
			finally
			{
				_InternalSetText = oldInternalSetText;
			}
		}

		#endregion

		#region Properties (MaxValue, MinValue)
		[Obsolete("This property is disabled")]
		public decimal MaxValue
		{
			get
			{
				return _maxValue;
			}
			set
			{
				_maxValue = value;
			}
		}

		[Obsolete("This property is disabled")]
		public decimal MinValue
		{
			get
			{
				return _minValue;
			}
			set
			{
				_minValue = value;
			}
		}
		#endregion
		#region Methods (ChangeSign, DecimalSeparator, OnKeyDown, OnKeyPress)

		/// <summary>
		/// With invert, the sign is toggled; otherwise it is set to negative. The caret part
		/// decides whether the exponent sign or the number sign changes, and nothing happens when
		/// no digits are shown.
		/// </summary>
		private void ChangeSign(bool invert, bool negative)
		{
			SetSelection();
			if(_selIndex == 0)
			{// no change
				return;
			}
			else if(_selIndex == 3)
			{// caret is in exponent
				if (invert || (_value._isExpNegative != negative))
				{// change is required
					_value._isExpNegative = !_value._isExpNegative;
					InternalizeDigits();
				}
				else
				{// no change
					return;
				}
			}
			else if(_selIndex == 1 || _selIndex == 2)
			{// caret is in number
				if (invert || (_value._isNegative != negative))
				{// change is required
					_value.Negate(_valueType);
					// Changing the number's sign switches between the two formats. Non-zero hex
					// values are formatted again through FillPlaces after Negate.
					if(_value._isNegative) _currentFormat = _unicodeFormat;
					else                   _currentFormat = _asciiFormat;

					if(_value._isHex && !_value._isZero)
						FillPlaces();
				}
				else
				{// no change
					return;
				}
			}
			UpdateText();

			UpdateSelection();
		}


		/// <summary>
		/// IsAnyFormatSelected first resets the field when no digits are shown or the whole text is
		/// selected. _selIndex is the value left by the last SetSelection or UpdateSelection.
		/// </summary>
		private void DecimalSeparator()
		{
			int cursorPos = _galdaZoControl.GetSelStart();
			// first clear selection if it is
			IsAnyFormatSelected(cursorPos, _galdaZoControl.GetSelLength());

			if(_currentFormat._decimalPartAllowable && _selIndex < 2)
			{ 
				_selIndex = 2;
				_digitOrder = 0;

				if(_decimalPresent)
				{
					InternalizeDigits();
				}
				else
				{// the decimal separator is definitely not present in the text yet
					_decimalPresent = true;

					int delta = 0;
					// Integer digit slots right of the caret are counted, and those digits become
					// the decimal part. For example, "12345" with the caret before "45" gives
					// delta 2, integer "123" and decimals "45".
					for(int i = cursorPos; i < _digits.Length; i++)
					{
						if(_digits[i] == HEXDIGIT) delta++;
					}
					if(delta > 0)
					{// move fractional digits since we're typing decimal separator instead of one of them
						string intDigits = _value._intDigits.Substring(0, _value._intDigits.Length - delta);
						string decDigits = _value._intDigits.Substring(_value._intDigits.Length - delta, delta);
						_value = new UniversalNumber(_value._isNegative, intDigits, decDigits, 
													 _value._expDigits, _value._isExpNegative, 
													 _value._isHex, _value._scaleShift);
					}
				}
				UpdateText();

				UpdateSelection();
			}
		}

		private bool isNumberKeyAllowed(NumericInputKeyFlags necessaryKey)
		{
			// True only when every flag in necessaryKey is enabled on the owner.
			return ((_owner.NumericInputKeys & necessaryKey) == necessaryKey);
		}


		internal void OnKeyDown(KeyEventArgs e)
		{// process by key
			_reInit = false;
			Keys keyCode = e.KeyCode;
			int maximumNumberManagedControlTextLength = _galdaZoControl.GetMaxLength();
			switch(keyCode)
			{
				#region Home, End, arrows

				// Home and End return without setting Handled, so the control moves the caret
				// itself.
				case Keys.End:
				case Keys.Home:
					return;

				// Vertical and paging keys are marked handled, which suppresses them.
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.Down:
				case Keys.Up:
					break;

				case Keys.Left:
				{
					// While no digits are shown, the control handles the arrow itself.
					if(!this.isAnyFormatSelected()) return;

					int startPos = _galdaZoControl.GetSelStart();
					int pos;
					while(true) 
					{
						pos = 0;
						// Scans left for the nearest editable character. If it is directly left of
						// the caret, the caret steps one position left; otherwise the caret lands
						// right after it. The step repeats while it lands on a decimal separator
						// or exponent prefix that follows a literal or another such character.
						for(int i = startPos - 1; i >= 0; i--)
						{
							if(_digits[i] != DIGIT)
							{
								pos = i + 1;
								if(pos != startPos) break;
								pos--;
								break;
							}
						}
						startPos = pos;
						if(pos <= 0) break;
						if(_digits[pos] == DECIMALSEP && (_digits[pos - 1] == DIGIT || _digits[pos - 1] == DECIMALSEP)) continue;
						if(_digits[pos] != EXPONENT || (_digits[pos - 1] != DIGIT && _digits[pos - 1] != EXPONENT)) break;
					}
					// find nearest block of digits going from left

					// if there is no such, then stay at the same place
					// put cursor to the beginning of block
					_galdaZoControl.Select(pos, 0);
					break;
				}

				case Keys.Right:
				{
					if(!this.isAnyFormatSelected()) return;

					int startPos = _galdaZoControl.GetSelStart();
					int pos, i;
					while(true) 
					{
						pos = _digits.Length;
						// Mirror of the Left case. It scans right past literals to the next
						// editable character, or one step when the caret is already on one, and
						// repeats past a separator or exponent prefix that follows a literal.
						for(i = startPos; i < pos; i++)
						{
							if(_digits[i] != DIGIT)
							{
								if(i == startPos)
								{
									pos = i + 1;
									break;
								}
								pos = i;
								break;
							}
						}
						startPos = pos;
						if(pos >= _digits.Length) break;
						if(_digits[pos] == DECIMALSEP && (_digits[pos - 1] == DIGIT || _digits[pos - 1] == DECIMALSEP)) continue;
						if(_digits[pos] != EXPONENT || (_digits[pos - 1] != DIGIT && _digits[pos - 1] != EXPONENT)) break;
					}
					// find nearest block of digits going from right

					// if there is no such, then stay at the same place
					// put cursor to the beginning of block
					_galdaZoControl.Select(pos, 0);
					break;
				}

				#endregion

				#region Delete char
				case Keys.Delete:
				{
					// if text selected, then clear the selection
					int selStart = _galdaZoControl.GetSelStart();
					int selLength = _galdaZoControl.GetSelLength();
					string text = _galdaZoControl.GetText();
					// True when the caret is not at the end of the text. Together with the checks
					// below, it decides whether the whole field is emptied.
					bool isEndOfString = selStart < text.Length;

					if(this.isAnyFormatSelected() && isEndOfString)
					{
						// The field is emptied when the map has no editable character or the whole
						// text is selected. In the infinity or NaN state, Delete empties the field
						// unless the caret is at the end.
						for(int i = 0; i < _digits.Length; i++)
						{
							if(_digits[i] != DIGIT)
							{
								isEndOfString = false;
								break;
							}
						}
						isEndOfString = isEndOfString || selLength == _digits.Length;
					}
					if(isEndOfString)
					{// format is not selected
						ResetFields();
						_number = true;
					}

					this.SetSelection();

					if(_selIndex != 0)
					{
						if(selLength > 0)
						{// remove selection
							this.ModifyDigits(selStart, selLength);	
							break;
						}
						else if(_currentFormat._precededByMinus)
						{
							// MinusSignNative is supported
							int minusSignNativePosition = text.IndexOf(_nfi.NegativeSign);
					
							if((minusSignNativePosition != -1) && (selStart <= minusSignNativePosition))
							{
								ChangeSign(false, false);
								break;
							}
						}					
					}

					// At the right end of the integer part, Delete removes the decimal separator
					// when there are no decimal digits, or an exponent prefix with no digits when
					// the caret is before it.
					if(_selIndex == 1 && _digitOrder == 0)
					{
						if(_decimalPresent)
						{
							if(_value._decDigits.Length == 0)
								_decimalPresent = false;
						}
						else if(_expressPresent && _digitIndex <= _digits.IndexOf(EXPONENT))
						{
							if(_value._expDigits.Length == 0)
								_expressPresent = false;
						}
					}
					else if(_selIndex == 2 && _digitOrder == _value._decDigits.Length)
					{
						if(_expressPresent && _digitIndex <= _digits.IndexOf(EXPONENT))
						{
							if(_value._expDigits.Length == 0)
								_expressPresent = false;
						}
					}

					if(_selIndex == 1 && _digitOrder > 0)
					{
						// Removes the integer digit right of the caret. For "123" with the caret
						// before "3" (_digitOrder 1), index 2 is removed and _digitOrder drops to
						// 0, so the caret stays put.
						_value._intDigits = _value._intDigits.Remove(_value._intDigits.Length - _digitOrder, 1);
						_digitOrder--;
						InternalizeDigits();
					}
					else if(_selIndex == 2 && _digitOrder < _value._decDigits.Length)
					{
						// Decimal order counts from the left, so the digit right of the caret is
						// at index _digitOrder and the order does not change.
						_value._decDigits = _value._decDigits.Remove(_digitOrder, 1);
						InternalizeDigits();
					}
					else if(_selIndex == 3 && _digitOrder > 0)
					{
						_value._expDigits = _value._expDigits.Remove(_value._expDigits.Length - _digitOrder, 1);
						_digitOrder--;
						InternalizeDigits();
					}

					UpdateText();

					UpdateSelection();
					break;
				}
				#endregion

				#region Exponent key
				case Keys.X:
				{
					if(!isNumberKeyAllowed(NumericInputKeyFlags.X)) return;
					// maximum number of digits can't be exceeded 
					if(_galdaZoControl.GetText().Length + 1 >= maximumNumberManagedControlTextLength) return;

					ExponentSeparator();
					break;
				}

				#endregion

				#region Decimal comma
				case Keys.Decimal:
				{
					if(!isNumberKeyAllowed(NumericInputKeyFlags.Decimal)) return;
					// Ignored when decimals are not allowed or the caret is already in the decimal
					// part.
					if(!_currentFormat._decimalPartAllowable || _selIndex == 2) return;
					// maximum number of digits can't be exceeded 
					if(_galdaZoControl.GetText().Length >= maximumNumberManagedControlTextLength) return;

					DecimalSeparator();
					break;
				}
				#endregion

				#region Infinity keys
				case Keys.F2:
				case Keys.F3:
				case Keys.F4:
				{
					// F2, F3 and F4 set negative infinity, positive infinity and NaN, and are
					// accepted only for float and double and when their key flag is enabled.
					if(_valueType != typeof(float) && _valueType != typeof(double))
						return;
					if((e.KeyCode == Keys.F2 && !isNumberKeyAllowed(NumericInputKeyFlags.F2) || 
						e.KeyCode == Keys.F3 && !isNumberKeyAllowed(NumericInputKeyFlags.F3) ||
						e.KeyCode == Keys.F4 && !isNumberKeyAllowed(NumericInputKeyFlags.F4)))
						return;
					ResetFields();
					if(e.KeyCode == Keys.F2)
						_negInf = true;
					else if(e.KeyCode == Keys.F3)
						_posInf = true;
					else if(e.KeyCode == Keys.F4)
						_nan = true;
					UpdateText();
					_galdaZoControl.SelectAll();
					break;
				}
				#endregion

				#region Minus as a key
				case Keys.F9:
				{
					if(!isNumberKeyAllowed(NumericInputKeyFlags.F9)) return;
					
					ChangeSign(true, false);
					break;
				}
				#endregion

				// Unlisted keys return without setting Handled, leaving them to the control and to
				// OnKeyPress.
				default:
					return;
			}
			e.Handled = true;
		}

		internal void OnKeyPress(KeyPressEventArgs e)
		{
			int maximumNumberManagedControlTextLength = _galdaZoControl.GetMaxLength();
			char mapped = e.KeyChar;

			// process by characters
			if((mapped >= '0' && mapped <= '9') || (_currentFormat._isHex && 
				((mapped >= 'A' && mapped <= 'F') || 
				 (mapped >= 'a' && mapped <= 'f'))))
			{// 0..9  A..F  a..f
				// special handling needed to clear selection automatically
				int selStart = _galdaZoControl.GetSelStart();
				int selLength = _galdaZoControl.GetSelLength();
				bool updateInput = false;
	
				// A partial selection is deleted first, so the typed digit replaces it.
				if(!IsAnyFormatSelected(selStart, selLength))
				{
					if(selLength > 0)
					{
						SetSelection();
						ModifyDigits(selStart, selLength);
					}
				}

				if(_galdaZoControl.GetText().Length < maximumNumberManagedControlTextLength)
				{
					SetSelection();
					// Integer digits insert at a position counted from the right, so _digitOrder
					// stays the same and the caret ends right after the new digit. For "12" with
					// _digitOrder 0, typing 3 gives "123". Integer digits are capped by the
					// format's maximum and exponent digits by 4.
					if(_selIndex == 1 && _value._intDigits.Length < _currentFormat._maxIntDigitCount)
					{ 
						_value._intDigits = _value._intDigits.Insert(_value._intDigits.Length - _digitOrder, new string(mapped, 1));
						updateInput = true;
					}
					else if(_selIndex == 2 && _value._decDigits.Length < _currentFormat._maxDecDigitCount)
					{
						// Decimal order counts from the left, so it moves up by one to keep the
						// caret after the inserted digit.
						_value._decDigits = _value._decDigits.Insert(_digitOrder, new string(mapped, 1));
						_digitOrder++;
						updateInput = true;
					}
					else if(_selIndex == 3 && _value._expDigits.Length < 4)
					{
						_value._expDigits = _value._expDigits.Insert(_value._expDigits.Length - _digitOrder, new string(mapped, 1));
						updateInput = true;
					}
					if(updateInput)
						InternalizeDigits();

					UpdateText();

					UpdateSelection();
				}
			}
			else if(mapped == '+' || mapped == '-')
			{
				if((mapped == '-' && !isNumberKeyAllowed(NumericInputKeyFlags.Minus)) ||
				   (mapped == '+' && !isNumberKeyAllowed(NumericInputKeyFlags.Plus)))
					return;

				IsAnyFormatSelected(_galdaZoControl.GetSelStart(), _galdaZoControl.GetSelLength());
				// '-' can add a sign character, so only it needs room below the maximum length;
				// '+' can only remove one.
				if(mapped != '-' || _galdaZoControl.GetText().Length < maximumNumberManagedControlTextLength)
				{
					// '-' makes the number negative and '+' makes it positive, applied to
					// whichever part holds the caret.
					ChangeSign(false, mapped == '-');
				}
			}
			else if(_currentFormat._decimalPartAllowable && !_reInit && 
					_currentFormat._decimalSeparator.Length > 0 &&
					mapped == _currentFormat._decimalSeparator[0] &&
					isNumberKeyAllowed(NumericInputKeyFlags.Decimal))
			{
				// maximum number of digits can't be exceeded 
				if(_galdaZoControl.GetText().Length < maximumNumberManagedControlTextLength)
				{
					DecimalSeparator();
				}
			}
			else if(mapped == 'e' || mapped == 'E')
			{
				// maximum number of digits can't be exceeded 
				if(_galdaZoControl.GetText().Length + 1 < maximumNumberManagedControlTextLength)
					ExponentSeparator();
			}
			else if(mapped == '\b')
			{// special handling needed to clear selection automatically
				int selStart = _galdaZoControl.GetSelStart();
				int selLength = _galdaZoControl.GetSelLength();
				// Backspace can empty the field only when there is something left of the caret or
				// a selection. Inside a number it also needs the map to have no editable
				// character, or the whole text to be selected.
				bool isEndOfString = selStart > 0 || selLength > 0;

				if(this.isAnyFormatSelected() && isEndOfString)
				{
					for(int i = 0; i < _digits.Length; i++)
					{
						if(_digits[i] != DIGIT)
						{
							isEndOfString = false;
							break;
						}
					}
					isEndOfString = isEndOfString || selLength == _digits.Length;
				}
				if(isEndOfString)
				{// format is not selected
					ResetFields();
					_number = true;
				}

				SetSelection();
				if(_selIndex != 0)
				{			
					if(selLength > 0)
					{
						this.ModifyDigits(selStart, selLength);
						return;
					}
					else if(_currentFormat._precededByMinus)
					{
						// MinusSignNative is supported
						int minusSignNativePosition = _galdaZoControl.GetText().IndexOf(_nfi.NegativeSign);
					
						// Backspace right after a negative sign, with only literals before the
						// caret, makes the number positive instead of deleting a digit.
						if((minusSignNativePosition != -1) && (selStart > minusSignNativePosition))
						{
							bool ignore = true;
							// if char before next to the minus sign has leading zero only - ignore BS press
							for(int i = 0; i < selStart; i++)
							{
								if(_digits[i] != DIGIT)
								{
									ignore = false;
									break;
								}
							}
							if(ignore)
							{
								ChangeSign(false, false);
								return;
							}
						}
					}
				}

				// When the caret's part has no digits, Backspace removes that part's separator or
				// prefix.
				if(_selIndex == 2 && _value._decDigits.Length == 0)
				{
					_decimalPresent = false;
				}
				else if(_selIndex == 3 && _value._expDigits.Length == 0)
				{
					_expressPresent = false;
				}
				else if(_selIndex == 1 && _digitOrder < _value._intDigits.Length)
				{
					// Removes the integer digit left of the caret. For "123" with _digitOrder 0,
					// index 2 is removed.
					_value._intDigits = _value._intDigits.Remove(_value._intDigits.Length - _digitOrder - 1, 1);
					InternalizeDigits();
				}
				else if(_selIndex == 2 && _digitOrder > 0)
				{
					// The order drops first, so the removed decimal digit is the one left of the
					// caret.
					_digitOrder--;
					_value._decDigits = _value._decDigits.Remove(_digitOrder, 1);
					InternalizeDigits();
				}
				else if(_selIndex == 3 && _digitOrder < _value._expDigits.Length)
				{
					_value._expDigits = _value._expDigits.Remove(_value._expDigits.Length - _digitOrder - 1, 1);
					InternalizeDigits();
				}

				UpdateText();

				UpdateSelection();
			}
		}

		#endregion

		#region Methods (ExponentSeparator, ModifyDigits, OnTextChanged, Clear, Cut, Copy)

		private void ExponentSeparator()
		{
			if(!_currentFormat._exponentPartAllowable)
				return;
			
			IsAnyFormatSelected(_galdaZoControl.GetSelStart(), _galdaZoControl.GetSelLength());

			_selIndex = 3;
			_digitOrder = 0;

			// When an exponent already exists, its digits are cleared for new typing; otherwise
			// the prefix is turned on. In both cases the caret moves to the start of the exponent.
			if(_expressPresent)
			{
				_value._expDigits = "";
				InternalizeDigits();
			}
			else
			{
				_expressPresent = true;
			}
			UpdateText();

			UpdateSelection();
		}
		
		/// <summary>
		/// Modifies the digit block structure by removing the specified length of digits starting from the given position.
		/// </summary>
		/// <param name="selStart">Start position of the block to be modified.</param>
		/// <param name="selLength">Length of the block to be modified.</param>
		private void ModifyDigits(int selStart, int selLength)
		{
			// Records whether the selection covers the decimal separator or an exponent prefix
			// character, so that part can be dropped once it is empty.
			bool decimalCheck   = _digits.IndexOf(DECIMALSEP, selStart, selLength) != -1;
			bool exponentCheck  = _digits.IndexOf(EXPONENT, selStart, selLength) != -1;
	
			StringBuilder intDigitsObject = new StringBuilder(_value._intDigits);
			StringBuilder decDigitsObject = new StringBuilder(_value._decDigits);
			StringBuilder expDigitsObject = new StringBuilder(_value._expDigits);
					        
			int selEnd = selStart + selLength;

			int intDigits = intDigitsObject.Length;
			int decDigits = decDigitsObject.Length;
			int expDigits = expDigitsObject.Length;

			bool selIndexSetForInteger = false;
			bool selIndexSetForExponent = false;

			// Walks the map right to left with one index counter per part, kept aligned with that
			// part's digit string, and removes each digit whose text position falls in the
			// selection.
			for(int i = _digits.Length - 1; i >= 0; i--)
			{
				if(_digits[i] == HEXDIGIT)
				{
					intDigits--;
					if(i >= selStart && i < selEnd)
					{
						intDigitsObject.Remove(intDigits, 1);
						if(selIndexSetForInteger == false)
						{
							_selIndex = 1;
							// Counting from the right, the first integer digit removed fixes the
							// caret. For "12345" with "34" selected, removing "4" leaves length 4
							// at index 3, so _digitOrder is 1 and only "5" is right of the caret.
							_digitOrder = intDigitsObject.Length - intDigits;
							selIndexSetForInteger = true;
						}
					}
				}
				if(_digits[i] == DECIMAL)
				{
					decDigits--;
					if(i >= selStart && i < selEnd)
					{
						decDigitsObject.Remove(decDigits, 1);
						// For decimals, the leftmost removed digit is handled last, so its index
						// (the count of decimals left of it) sets the order. Because parts further
						// left are reached later, a selection spanning parts leaves the caret in
						// the leftmost part.
						_selIndex = 2;
						_digitOrder = decDigits;
					}
				}
				if(_digits[i] == EXPONENTDIGIT)
				{
					expDigits--;
					if(i >= selStart && i < selEnd)
					{
						expDigitsObject.Remove(expDigits, 1);
						if(selIndexSetForExponent == false)
						{
							_selIndex = 3;
							_digitOrder = expDigitsObject.Length - expDigits;
							selIndexSetForExponent = true;
						}
					}
				}
			}
			_value._intDigits = intDigitsObject.ToString();
			_value._decDigits = decDigitsObject.ToString();
			_value._expDigits = expDigitsObject.ToString();

			InternalizeDigits();

			if(decDigitsObject.Length==0 && decimalCheck)
			{
				_decimalPresent = false;
			}
			if(expDigitsObject.Length==0 && exponentCheck)
			{
				_expressPresent = false;
			}

			if(_currentFormat._precededByMinus)
			{
				int minusSignNativePosition = _galdaZoControl.GetText().IndexOf(_nfi.NegativeSign);
					
				// If the selection covered the negative sign, the number becomes positive.
				// ChangeSign redraws and places the caret itself, so the method returns.
				if(minusSignNativePosition != -1 && selStart <= minusSignNativePosition && (selStart + selLength > minusSignNativePosition))
				{
					ChangeSign(false, false);
					return;
				}
			}

			UpdateText();

			UpdateSelection();
		}

		/// <summary>
		/// Resets the value if no number is shown or the whole text is selected.
		/// </summary>
		/// <param name="selStart">Start position of selection</param>
		/// <param name="selLength">Length of selection</param>
		/// <returns>True if the value was reset, otherwise false.</returns>
		private bool IsAnyFormatSelected(int selStart, int selLength)
		{
			// Resets to an empty digit set that shows the bare format template when no digits are
			// shown or the whole map is selected. Returns true when it did so.
			if(!this.isAnyFormatSelected() || (selStart == 0 && selLength == _digits.Length))
			{
				ResetFields();
				_value = new UniversalNumber(false, "", "", "", false, _currentFormat._isHex, _currentFormat._scaleShift);
				UpdateText();
				UpdateSelection();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Updates the value as the text has changed.
		/// </summary>
		/// <returns>True if the text was empty, else false.</returns>
		internal bool OnTextChanged()
		{
			// Text written by InternalSetText reports true without touching the value.
			if (_InternalSetText)
				return true;

			// Non-empty text is redrawn from the held value, so any outside change is replaced by
			// the formatted value; empty text puts the field in the empty state.
			if (!Util.IsStringEmpty(_galdaZoControl.GetText()))
			{
				UpdateText();
				return false;
			}

			this.ResetFields();
			_number = true;
			return true;			
		}

		/// <summary>
		/// Clears the currently selected text if any and updates the NumericField object.
		/// </summary>
		internal void Clear()
		{
			int selLength = _galdaZoControl.GetSelLength();

			// With no selection, nothing happens. With the whole text selected, the field becomes
			// empty; otherwise the selected digits are removed through ModifyDigits.
			if(selLength > 0)
			{// something is selected
				if(selLength == _galdaZoControl.GetText().Length)
				{
					ResetFields();
					_number = true;
					UpdateText();
				}
				else
				{
					SetSelection();
					if(_selIndex != 0)
					{
						ModifyDigits(_galdaZoControl.GetSelStart(), selLength);
					}
				}
			}
		}

		/// <summary>
		/// Clears the currently selected text also copying it to the windows clipboard if any and
		/// updates the NumericField object.
		/// </summary>
		internal void Cut()
		{
			// Copy must run first, because Clear removes the selection it reads.
			this.Copy();
			this.Clear();
		}

		/// <summary>
		/// Copies the current value to the windows clipboard.
		/// </summary>
		internal void Copy()
		{
			int selLength = _galdaZoControl.GetSelLength();

			if(selLength > 0)
			{// something is selected
				int selStart = _galdaZoControl.GetSelStart();
				string text = _galdaZoControl.GetText();

				if(_galdaZoControl.GetCopyWithLiterals())
				{
					// With literals, the selected text is copied as shown. Otherwise, while digits
					// are shown, only editable characters are kept, plus the negative sign when
					// the selection covers it.
					text = text.Substring(selStart, selLength);
				}
				else
				{
					if(!this.isAnyFormatSelected()) return;

					StringBuilder newText = new StringBuilder(selLength);
					
					if(_currentFormat._precededByMinus)
					{
						// MinusSignNative is supported
						int minusSignNativePosition = text.IndexOf(_nfi.NegativeSign);
					
						if((minusSignNativePosition != -1) && (selStart <= minusSignNativePosition) && (selStart + selLength > minusSignNativePosition))
						{
							newText.Append(_nfi.NegativeSign);
						}
					}

					for(int i = selStart; i < (selStart + selLength); i++)
					{
						if(_digits[i] != DIGIT)
						{// remove all literals
							newText.Append(text[i]);
						}
					}

					text = newText.ToString();
				}

				if(text.Length > 0)
				{
					try
					{
						// Passing true keeps the data on the clipboard after the application
						// exits; any clipboard error is ignored.
						Clipboard.SetDataObject(text, true);
					}
                    catch (Exception)
					{
					}
				}
			}
		}

		#endregion

		#region Methods (SetSelection, UpdateSelection)


		/// <summary>
		/// Turns the caret position into _selIndex and _digitOrder by reading _digits, so it must
		/// run after UpdateText for the current text.
		/// </summary>
		private void SetSelection()
		{
			if(!this.isAnyFormatSelected())
			{
				_selIndex = 0;
				_digitOrder = -1;
				_digitIndex = 0;
				return;
			}

			// the purpose of this method is to fill these variable right:
			//             selIndex
			//             digitIndex
			//             digitOrder

		    _digitIndex = _galdaZoControl.GetSelStart();
		    _digitOrder = 0;

			if(_digitIndex>0)
			{
				// The caret is in the exponent when the character to its left is an exponent
				// prefix or digit. _digitOrder then counts the exponent digits to its right.
				if(_digits[_digitIndex-1]==EXPONENTDIGIT || _digits[_digitIndex-1]==EXPONENT)
				{// caret is in the exponent, count the exponent digits on the right
					int i2 = _digitIndex;
					_selIndex = 3;

					for(; i2 < _digits.Length && (_digits[i2]==EXPONENT || _digits[i2]==EXPONENTDIGIT); i2++)
					{
						if(_digits[i2]==EXPONENTDIGIT)
						{
							_digitOrder++;
						}
					}
					return;
				}
			}
			// The caret is in the decimal part when a separator lies to its left. Decimal digits
			// between the separator and the caret are counted.
			int i=_digits.IndexOf(DECIMALSEP);
			if(i!= -1 && i < _digitIndex)
			{
				_selIndex = 2;
				i++;
				// count the decimal digits before the caret
				for(;i < _digitIndex; i++)
				{
					if(_digits[i]==DECIMAL)
					{
						_digitOrder++;
					}
				}
				return;
			}

		    // caret is in the integer part
			_selIndex = 1;
			// Otherwise the caret is in the integer part, and integer digits from the caret up to
			// the separator or the end are counted. For map "1111" with the caret at 1,
			// _digitOrder is 3.
			if(i==-1) i=_digits.Length;
			i--;
			for(; i >= _digitIndex; i--)
			{
				if(_digits[i]==HEXDIGIT)
				{
					_digitOrder++;
				}
			}
		}

		/// <summary>
		/// Reverse of SetSelection: places the caret from _selIndex and _digitOrder, falling back
		/// from exponent to decimal to integer when a part is absent. With no digits shown, the
		/// whole text is selected.
		/// </summary>
		private void UpdateSelection()
		{
			if(!this.isAnyFormatSelected() )
			{
				_galdaZoControl.SelectAll();
				return;
			}
			if(_selIndex == 0)
			{
				_selIndex = 3;
				_digitOrder = 0;
			}

			int i;
			if(_selIndex == 3)
			{// restore selection in exponent part
				// find the position of the last exponent digit
				i = _digits.LastIndexOf(EXPONENTDIGIT);
				if(i == -1)
				{
					i = _digits.LastIndexOf(EXPONENT);
				}
				if(i != -1)
				{// if not found yet, no digits remaining here
					for(; _digitOrder > 0 && i>=0 && _digits[i] == EXPONENTDIGIT; i--)
							_digitOrder--;

					_galdaZoControl.Select(i + 1, 0);
					return;
				}
				_selIndex = 2;
				// With no exponent, int.MaxValue sends the caret to the end of the decimal digits.
				_digitOrder = int.MaxValue;
			}

			if(_selIndex == 2)
			{
				i = _digits.IndexOf(DECIMAL);
				if(i != -1)
				{// decimal digit found, go to end of decimal digits if none of needed
					int j = i;
					// Advances past _digitOrder decimal slots. If the map runs out first, the
					// caret goes right after the last decimal digit found.
					while (_digitOrder > 0)
					{
						i++;
						if(i==_digits.Length)
						{// if decimal digit requested is not found, put the cursor to the nearest right position
							i=j+1;
							break;
						}
						if(_digits[i] == DECIMAL)
						{
							_digitOrder--;
							j=i;
						}
					}
					_galdaZoControl.Select(i,0);
					return;
				}
				i = _digits.IndexOf(DECIMALSEP);
				if(i != -1)
				{
					_galdaZoControl.Select(i + 1, 0);
					return;
				}
				_selIndex = 1;
				_digitOrder = 0;
			}

			// _selIndex is 1
			i = _digits.LastIndexOf(HEXDIGIT);
			// With no integer digits, the caret goes after the template's leading literals.
			if(i == -1)
			{
				i=0;
				while(i < _currentFormat._formatMap.Length && _currentFormat._formatMap[i] == DIGIT) i++;
				_galdaZoControl.Select(i,0);
				return;
			}
			// _digitOrder 0 puts the caret after the last integer digit and 1 puts it before it.
			// Larger values walk left and stop before the _digitOrder-th digit from the right.
			if(_digitOrder <= 1)
			{
				_galdaZoControl.Select(i - _digitOrder + 1, 0);
				return;
			}
			//skip some digits on the right
			int oldI = i;
			_digitOrder--;

			for(i--; i >= 0; i--)
			{
				if(_digits[i] == HEXDIGIT)
				{
					oldI = i;
					_digitOrder--;
					if(_digitOrder==0) break;
				}
			}
			_galdaZoControl.Select(oldI,0);
		}

		#endregion	

		#region Misc Methods.

		/// <summary>
		/// Updates _value field assuming that hex field is changed
		/// </summary>
		private void InternalizeDigits()
		{
			// For hex values, the sign comes from the top bit at the value type's width. For
			// example, int digits "FFFFFFFF" parse to 4294967295, which is above int.MaxValue, so
			// the value is negative. The narrowing casts keep only the low bytes, and more than 16
			// significant hex digits make ulong.Parse throw an OverflowException.
			if(_value._isHex && _value._intDigits.Length > 0)
			{
				ulong uli = ulong.Parse(_value._intDigits, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				if(_valueType == typeof(sbyte))
				{
					_value._isNegative = (byte)uli > sbyte.MaxValue;
				}
				else if(_valueType == typeof(short))
				{
					_value._isNegative = (ushort)uli > short.MaxValue;
				}
				else if(_valueType == typeof(int))
				{
					_value._isNegative = (uint)uli > int.MaxValue;
				}
				else if(_valueType == typeof(long))
				{
					_value._isNegative = uli > long.MaxValue;
				}
			}
			// The UniversalNumber is rebuilt from its edited parts.
			_value = new UniversalNumber(_value._isNegative, _value._intDigits, _value._decDigits,
										 _value._expDigits, _value._isExpNegative, _value._isHex, _value._scaleShift);			
		}

        private bool isAnyFormatSelected()
        {
            // True only when digits are shown, that is, in none of the empty, infinity or NaN
            // states.
            return !(_number || _posInf || _negInf || _nan);
        }
		#endregion
	}
}
