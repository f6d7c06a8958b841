/*
 * Lets a text control edit one numeric value. Each displayed character is tracked in a parallel
 * map that marks it as a literal, an integer digit, a decimal digit, a decimal separator, an
 * exponent prefix or an exponent digit. SetData loads a value into a UniversalNumber and picks the
 * positive or negative format by sign, then FillPlaces and UpdateText render both the text and the
 * map. Each editing handler records the caret as a part plus a digit count (PushCursorPosition),
 * edits the number's digit strings, rebuilds the number, re-renders, and puts the caret back at
 * the same digit (PopCursorPosition). Null, infinity and NaN states replace the number; the text
 * then shows culture symbols and GetData returns the matching special value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace C1.Win.GaldaZo
{
	#region class NumericField
	internal class NumericField
	{
		#region class NumericField - ctor & fields

		//characters of the format map:
		private const char nfLiteral = '0';
		/// <summary>
		/// Codes stored in the map, one per displayed character. Caret movement, deletion and copy
		/// treat every '0' position as not part of the number; this includes the group separators
		/// that UpdateText inserts.
		/// </summary>
		private const char nfIntegerPartDigit = '1';
		private const char nfDecimalPartDigit = '2';
		private const char nfExponentPartPrefix = '3';
		private const char nfExponentPartDigit = '4';
		/// <summary>
		/// UpdateText writes one of these codes for each character of the decimal separator, so a
		/// separator of several characters fills several map positions.
		/// </summary>
		private const char nfDecimalDotSign = '5';

		/// <summary>
		/// Supplies the NumericInputKeys flags that Test checks before any optional key is acted
		/// on.
		/// </summary>
		private NumericInputHelper _owner;
		private IGaldaZoControl _galdaZoControl;
		/// <summary>
		/// Source of the infinity, NaN and negative-sign strings, taken from the control's culture
		/// when the field is built.
		/// </summary>
		private NumberFormatInfo _nfi;
		private Type _dataType;

		/// <summary>
		/// Both formats are built once in the constructor; _fieldFormat is switched between them
		/// whenever the sign of _number changes.
		/// </summary>
		private NumericFieldFormat _positiveFormat;	//format for a positive number
		private NumericFieldFormat _negativeFormat;	//format for a negative number

		//this flags are true only if a number has a fields defined by format
		private bool _isDbNull;
		/// <summary>
		/// When any of these flags or _isDbNull is set, IsNumberSet is false: _number is then
		/// ignored by UpdateText and GetData, and the caret logic treats the text as a whole.
		/// </summary>
		private bool _isPositiveInfinity;
		private bool _isNegativeInfinity;
		private bool _isNaN;

		/// <summary>
		/// Key handlers edit its _intDigits, _decDigits and _expDigits strings directly, then call
		/// UpdateNumber to rebuild it.
		/// </summary>
		private UniversalNumber _number;	//number to edit (may be zero as well)

		private NumericFieldFormat _fieldFormat;	//current format, equals to _positiveFormat or _negativeFormat depending on sign of _number
		/// <summary>
		/// UpdateText builds this map character for character alongside the text, so index i of the
		/// map describes character i of the text that was rendered at the same time.
		/// </summary>
		private string _formatStr;					//current format mask, has no trailing zeroes. Length may be less than Text

		/// <summary>
		/// Can be true while _decDigits is empty, in which case the separator is shown with no
		/// digits after it.
		/// </summary>
		private bool _decPartVisible;		//if decimal separator has been already displayed
		private bool _expPartVisible;		//if exponent character has been already displayed

		/// <summary>
		/// Set only for the duration of SetText by InternalSetText, so that OnTextChanged can tell
		/// programmatic changes from user edits.
		/// </summary>
		private bool _internalTextChange;	//if data manager wants to set the text then we shouldn't parse it

		/// <summary>
		/// Cleared at the start of every OnKeyDown; while it is set, OnKeyPress ignores the decimal
		/// separator character.
		/// </summary>
		private bool _skipNextSeparator;

		//last knoun position of cursor:
		private int _partUnderCursor;		//0=none,1=integer,2=decimal,3=exponent
		/// <summary>
		/// For the integer and exponent parts this counts digits to the right of the caret; for the
		/// decimal part PushCursorPosition counts digits from the separator up to the caret, that
		/// is, from the left.
		/// </summary>
		private int _cursorPosition;		//number of character from right end of the part (not counting formatting symbols)
		private int _selStart;				//start of selection

		/// <summary>
		/// The format must have at least one character, because format[0] is read unconditionally.
		/// </summary>
		internal NumericField(NumericInputHelper owner, IGaldaZoControl galdaZoControl, Type dataType, string format)
		{
			_owner = owner;
			_galdaZoControl = galdaZoControl;
			_nfi = _galdaZoControl.GetCultureInfo().NumberFormat;
			_dataType = dataType;

			int len = format.Length;
			// A standard format is one letter followed by at most two digits: "N2", "g" and "X8"
			// qualify, while "N123" and "0.00" do not.
			bool isStdFormat = 
				(format[0] >= 'A' && format[0] <= 'Z' ||
				format[0] >= 'a' && format[0] <= 'z') &&
				(len == 1 || 
				 format[1] >= '0' && format[1] <= '9' && (len == 2 ||
														  format[2] >= '0' && format[2] <= '9' && len == 3));

			string positiveFormat, negativeFormat;
			bool isSingleFormatMask = false;

			if (isStdFormat) {
				positiveFormat = format;
				negativeFormat = format;
			}
			else {
				//find sections:
				int firstSection = -1;
				int secondSection = -1;

				bool escaped = false;
				bool singleQuoted = false;
				bool doubleQuoted = false;
				// Finds the first two ';' that are not escaped by a backslash and not inside
				// single or double quotes, so a quoted ';' does not start a new section.
				for (int i = 0; i < format.Length; i++) {
					char sc = format[i];
					if (escaped) {
						escaped = false;
					}
					else if (sc == '\\') {
						escaped = true;
					}
					else if (singleQuoted) {
						if (sc == '\'') {
							singleQuoted = false;
						}
					}
					else if (doubleQuoted) {
						if (sc == '"') {
							doubleQuoted = false;
						}
					}
					else if (sc == '\'') {
						singleQuoted = true;
					}
					else if (sc == '"') {
						doubleQuoted = true;
					}
					else if (sc == ';') {
						if (firstSection == -1) {
							firstSection = i;
						}
						else {
							secondSection = i;
							break;
						}
					}
				}

				//extract sections:
				if (secondSection == -1) {
					if (firstSection == -1) {
						positiveFormat = format;
						negativeFormat = format;
						isSingleFormatMask = true;
					}
					else {
						positiveFormat = format.Substring(0, firstSection);
						negativeFormat = format.Substring(firstSection + 1);
					}
				}
				else {
					positiveFormat = format.Substring(0, firstSection);
					int negativeFormatLen = secondSection - firstSection - 1;
					// An empty second section, as in "0.0;;0", means that negative numbers reuse
					// the positive mask; this is treated like a single mask.
					if (negativeFormatLen == 0) {
						negativeFormat = positiveFormat;
						isSingleFormatMask = true;
					}
					else {
						negativeFormat = format.Substring(firstSection + 1, negativeFormatLen);
					}
				}
			}

			_positiveFormat = new NumericFieldFormat(positiveFormat, isStdFormat, false, _dataType, _nfi, false);
			_negativeFormat = new NumericFieldFormat(negativeFormat, isStdFormat, true, _dataType, _nfi, isSingleFormatMask);

			// A leading minus in the positive mask never applies to positive numbers. It is moved
			// to the negative format only when that format is the same single mask.
			if (_positiveFormat._precededByMinus) {
				_positiveFormat._precededByMinus = false;
				_negativeFormat._precededByMinus = isSingleFormatMask;
			}
		}

		/// <summary>
		/// Leaves _number and _formatStr as they are; callers that need an empty number create one
		/// afterwards. Part 3 with position 0 makes PopCursorPosition place the caret after the
		/// last exponent, decimal or integer digit.
		/// </summary>
		internal void ResetFields()
		{
			_isDbNull = false;
			_isPositiveInfinity = false;
			_isNegativeInfinity = false;
			_isNaN = false;

			_fieldFormat = _positiveFormat;

			_decPartVisible = false;
			_expPartVisible = false;

			_partUnderCursor = 3;
			_cursorPosition = 0;
		}

		#endregion

		#region Data & Format Management

		/// <summary>
		/// The value must be boxed as exactly _dataType, because each unboxing cast below throws
		/// for any other type. Null, DBNull and any value whose ToString is empty all become the
		/// null state.
		/// </summary>
		internal void SetData(object value)
		{
			ResetFields();

			if (Util.IsObjectDbNull(value) || String.IsNullOrEmpty(value != null ? value.ToString() : null)) {
				_isDbNull = true;
			}
			else if (_dataType == typeof(decimal)) {
				decimal number = (decimal)value;
				_number = new UniversalNumber(number);
				if (number < 0) {
					_fieldFormat = _negativeFormat;
				}
				else {
					_fieldFormat = _positiveFormat;
				}
				FillPlaces();
			}
			else if (_dataType == typeof(double)) {
				double number = (double)value;
				if (Double.IsPositiveInfinity(number)) {
					_isPositiveInfinity = true;
				}
				else if (Double.IsNegativeInfinity(number)) {
					_isNegativeInfinity = true;
				}
				else if (Double.IsNaN(number)) {
					_isNaN = true;
				}
				else {
					_number = new UniversalNumber(number);
					// Negative zero fails number < 0, so it is shown with the positive format.
					if (number < 0) {
						_fieldFormat = _negativeFormat;
					}
					else {
						_fieldFormat = _positiveFormat;
					}
					FillPlaces();
				}
			}
			else if (_dataType == typeof(float)) {
				float number = (float)value;
				if (Single.IsPositiveInfinity(number)) {
					_isPositiveInfinity = true;
				}
				else if (Single.IsNegativeInfinity(number)) {
					_isNegativeInfinity = true;
				}
				else if (Single.IsNaN(number)) {
					_isNaN = true;
				}
				else {
					_number = new UniversalNumber((double)number);
					if (number < 0) {
						_fieldFormat = _negativeFormat;
					}
					else {
						_fieldFormat = _positiveFormat;
					}
					FillPlaces();
				}
			}
			else {
				// Integers are passed to UniversalNumber as an unsigned magnitude plus a sign
				// flag.
				bool isNegative = false;
				ulong bits = 0;

				if (_dataType == typeof(byte)) {
					bits = (byte)value;
				}
				else if (_dataType == typeof(ushort)) {
					bits = (ushort)value;
				}
				else if (_dataType == typeof(uint)) {
					bits = (uint)value;
				}
				else if (_dataType == typeof(ulong)) {
					bits = (ulong)value;
				}
				else if (_dataType == typeof(sbyte)) {
					sbyte number = (sbyte)value;
					if (number < 0) {
						isNegative = true;
						// For hex masks, and for MinValue whose negation does not fit the type,
						// the bits are the same-width two's complement pattern: (byte)(sbyte)-5 is
						// 0xFB, and (byte)SByte.MinValue is 128, which equals its magnitude. Other
						// negatives store the plain magnitude: -5 becomes 5.
						if (_positiveFormat._isHex || number == SByte.MinValue)
						{
							bits = (byte)number;
						}
						else {
							bits = (ulong)-number;
						}
					}
					else {
						bits = (ulong)number;
					}
				}
				else if (_dataType == typeof(short)) {
					short number = (short)value;
					if (number < 0) {
						isNegative = true;
						if (_positiveFormat._isHex || number == Int16.MinValue)
						{
							bits = (ushort)number;
						}
						else {
							bits = (ulong)-number;
						}
					}
					else {
						bits = (ulong)number;
					}
				}
				else if (_dataType == typeof(int)) {
					int number = (int)value;
					if (number < 0) {
						isNegative = true;
						if (_positiveFormat._isHex || number == Int32.MinValue)
						{
							bits = (uint)number;
						}
						else {
							bits = (ulong)-number;
						}
					}
					else {
						bits = (ulong)number;
					}
				}
				else if (_dataType == typeof(long)) {
					long number = (long)value;
					if (number < 0) {
						isNegative = true;
						if (_positiveFormat._isHex || number == Int64.MinValue)
						{
							bits = (ulong)number;
						}
						else {
							bits = (ulong)-number;
						}
					}
					else {
						bits = (ulong)number;
					}
				}
				// The sign is still passed for hex values; UpdateNumber later derives it from the
				// top bit of the hex digits.
				_number = new UniversalNumber(bits, isNegative, _positiveFormat._isHex);
				if (isNegative) {
					_fieldFormat = _negativeFormat;
				}
				else {
					_fieldFormat = _positiveFormat;
				}
				FillPlaces();
			}

			// The map must be rendered before PushCursorPosition reads it to record where the
			// caret now stands.
			UpdateText(true);
			PushCursorPosition();
		}

		/// <summary>
		/// Does nothing when the text has already reached MaxLength. Otherwise it shows an empty
		/// negative number and places the caret without raising TextChanged.
		/// </summary>
		internal void SetMinusValue()
		{
			if (_galdaZoControl.GetText().Length >= _galdaZoControl.GetMaxLength()) {
				return;
			}
			_formatStr = "";
			ResetFields();
			_fieldFormat = _negativeFormat;
			_number = new UniversalNumber(true, "", "", "", false, _fieldFormat._isHex, _fieldFormat._scaleShift);
			UpdateText(false);
			PopCursorPosition();
			// If the negative mask renders to nothing, a one-character literal map is left so that
			// later code reading _formatStr sees an entry.
			if (_formatStr.Length == 0) {
				_formatStr = "0";
			}
			return;
		}

		[Obsolete("This property is disabled")]
		public decimal MinValue { get; set; }
		[Obsolete("This property is disabled")]
		public decimal MaxValue { get; set; }

		/// <summary>
		/// Special states are checked before _number, because _number keeps whatever value it held
		/// last and is meaningless in those states.
		/// </summary>
		internal object GetData()
		{
			if (_isDbNull) {
				return DBNull.Value;
			}
			if (_dataType == typeof(double)) {
				if (_isPositiveInfinity) {
					return Double.PositiveInfinity;
				}
				if (_isNegativeInfinity) {
					return Double.NegativeInfinity;
				}
				if (_isNaN) {
					return Double.NaN;
				}
			}
			else if (_dataType == typeof(float)) {
				if (_isPositiveInfinity) {
					return Single.PositiveInfinity;
				}
				if (_isNegativeInfinity) {
					return Single.NegativeInfinity;
				}
				if (_isNaN) {
					return Single.NaN;
				}
			}
			return _number.GetValue(_dataType);
		}

		/// <summary>
		/// The number's _scale decides the layout. If it lies between -3 and digitCount, the number
		/// is shown in fixed notation: with 15 digits and _scale 3, up to 12 decimals and no
		/// exponent. Otherwise it is shown in exponent form with digitCount - 1 decimals, so _scale
		/// 20 gives 14 decimals and an exponent.
		/// </summary>
		private void FormatDouble(UniversalNumber number, int digitCount)
		{
			if (number._scale <= digitCount && number._scale >= -3) {
				_fieldFormat._currentMaxDec = digitCount - number._scale;
				_fieldFormat._currentMinExp = 0;
			}
			else {
				_fieldFormat._currentMaxDec = digitCount - 1;
				_fieldFormat._currentMinExp = _fieldFormat._minExpDigitCount;
			}
			number.Format(_fieldFormat);
		}

		/// <summary>
		/// Sets the current digit limits on _fieldFormat, then lets the number format itself. Must
		/// run after _fieldFormat is chosen for the sign.
		/// </summary>
		internal void FillPlaces()
		{
			_fieldFormat._currentMinInt = _fieldFormat._minIntDigitCount;
			_fieldFormat._currentMinDec = _fieldFormat._minDecDigitCount;

			if (_fieldFormat._stdFormat == 'g') {
				FormatDouble(_number, _fieldFormat._significantDigitCount);
			}
			else if (_fieldFormat._stdFormat == 'r') {
				// Round-trip formatting: a copy is formatted with the normal significant-digit
				// count. If the result no longer equals the original, the original is formatted
				// again with two more digits; otherwise the shorter copy is kept.
				UniversalNumber orig = _number.Clone();
				FormatDouble(orig, _fieldFormat._significantDigitCount);
				if (!orig.Equals(_number)) {
					FormatDouble(_number, _fieldFormat._significantDigitCount + 2);
				}
				else {
					_number = orig;
				}
			}
			else {
				_fieldFormat._currentMaxDec = _fieldFormat._maxDecDigitCount;
				_fieldFormat._currentMinExp = _fieldFormat._minExpDigitCount;
				_number.Format(_fieldFormat);
			}

			// After formatting, the separator and the exponent are visible exactly when the number
			// produced digits for them.
			_decPartVisible = _number._decDigits.Length > 0;
			_expPartVisible = _number._expDigits.Length > 0;
		}

		//places text in control according to _number and _fieldFormat
		internal void UpdateText(bool raiseTextChanged = true)
		{
			//get default display value and exit:
			if (!IsNumberSet()) {
				// With no number, the text becomes "" or the culture's infinity or NaN symbol.
				// _formatStr is left unchanged, so map-based code must check IsNumberSet first.
				if (_isDbNull) {
					InternalSetText("", raiseTextChanged);
				}
				else if (_isPositiveInfinity) {
					InternalSetText(_nfi.PositiveInfinitySymbol, raiseTextChanged);
				}
				else if (_isNegativeInfinity) {
					InternalSetText(_nfi.NegativeInfinitySymbol, raiseTextChanged);
				}
				else //NaN
				{
					InternalSetText(_nfi.NaNSymbol, raiseTextChanged);
				}
				return;
			}

			//fill value according to format map:
			StringBuilder text = new StringBuilder(_fieldFormat._format.ToString());
			//_format doesn't contain a tailing zeroes
			StringBuilder map = new StringBuilder(_fieldFormat._formatMap.ToString());

			//fill integer part:
			int group = 0;
			// gNext counts down once per digit and triggers a separator when it hits zero.
			// Starting at size + 1 puts the first separator after that many digits. With sizes
			// {3}, digits 1234567 give 1,234,567. With no sizes, or a first size of 0, gNext goes
			// negative and never groups; a later size of 0 stops grouping the same way. The last
			// size repeats.
			int gNext = 0;
			if (_fieldFormat._groupSizes.Length != 0 && _fieldFormat._groupSizes[0] > 0) {
				gNext = _fieldFormat._groupSizes[0] + 1;
			}

			// Integer placeholders are filled from the right, so the digit string is consumed from
			// its last character.
			int i = _number._intDigits.Length;
			int caret = text.Length;

			int fChar = -1;	//index of first digit of integer part in format string, +1
			while (caret > 0) {
				caret--;
				if (map[caret] == nfIntegerPartDigit) {
					if (i > 0) {
						gNext--;
						if (gNext == 0) {
							text.Insert(caret + 1, _fieldFormat._groupSeparator);
							map.Insert(caret + 1, new string('0', _fieldFormat._groupSeparator.Length));
							if (group != _fieldFormat._groupSizes.Length - 1) {
								group++;
							}
							gNext = _fieldFormat._groupSizes[group];
						}
						i--;
						text[caret] = _number._intDigits[i];
						fChar = caret;
					}
					else {
						// Placeholders beyond the number's digit count are dropped from both text
						// and map, keeping the two aligned.
						text.Remove(caret, 1);
						map.Remove(caret, 1);
					}
				}
			}
			// Digits left over after every placeholder is filled are inserted before the leftmost
			// filled placeholder, grouping as they go. If no placeholder was filled, fChar stays
			// -1 and nothing is inserted.
			if (fChar >= 0) {
				//insert more leading digits:
				while (i > 0) {
					gNext--;
					if (gNext == 0) {
						text.Insert(fChar, _fieldFormat._groupSeparator);
						map.Insert(fChar, new string('0', _fieldFormat._groupSeparator.Length));
						if (group != _fieldFormat._groupSizes.Length - 1) {
							group++;
						}
						gNext = _fieldFormat._groupSizes[group];
					}

					i--;
					text.Insert(fChar, _number._intDigits[i]);
					map.Insert(fChar, nfIntegerPartDigit);
				}
			}

			//fill decimal:
			i = 0;
			// The second pass runs left to right over the text as already grown by the integer
			// pass.
			caret = 0;
			int dLim = _number._decDigits.Length;
			bool decDotVisible = _decPartVisible;
			while (caret < text.Length) {
				if (map[caret] == nfDecimalPartDigit) {
					// The separator goes before the first decimal placeholder, and only when
					// _decPartVisible is set. A mask with no decimal placeholders never shows it.
					if (decDotVisible) {
						decDotVisible = false;
						text.Insert(caret, _fieldFormat._decimalSeparator);
						int sepLen = _fieldFormat._decimalSeparator.Length;
						map.Insert(caret, new string(nfDecimalDotSign, sepLen));
						caret += sepLen;
					}
					if (i < dLim) {
						text[caret] = _number._decDigits[i];
						i++;
						caret++;
					}
					else {
						text.Remove(caret, 1);
						map.Remove(caret, 1);
					}
				}
				else if (map[caret] == nfExponentPartPrefix) {
					// The single prefix marker is replaced by the positive or negative prefix when
					// the exponent is visible, followed by all exponent digits; caret skips over
					// the inserted text.
					text.Remove(caret, 1);
					map.Remove(caret, 1);

					int eLim = _number._expDigits.Length;
					//insert exponent:
					if (_expPartVisible && !_number._isExpNegative) {
						text.Insert(caret, _fieldFormat._positiveExponentPrefix);
						map.Insert(caret, new string(nfExponentPartPrefix, _fieldFormat._positiveExponentPrefix.Length));
						caret += _fieldFormat._positiveExponentPrefix.Length;
					}
					else if (_expPartVisible && _number._isExpNegative) {
						text.Insert(caret, _fieldFormat._negativeExponentPrefix);
						map.Insert(caret, new string(nfExponentPartPrefix, _fieldFormat._negativeExponentPrefix.Length));
						caret += _fieldFormat._negativeExponentPrefix.Length;
					}
					if (eLim > 0) {
						text.Insert(caret, _number._expDigits);
						map.Insert(caret, new string(nfExponentPartDigit, eLim));
						caret += eLim;
					}
				}
				else {
					caret++;
				}
			}

			// Taken together with the text, so map and text index the same characters.
			_formatStr = map.ToString();
			InternalSetText(text.ToString(), raiseTextChanged);
		}

		//sets text without raising the OnTextChanged (_internalTextChange is checked during refresh)
		internal void InternalSetText(string s, bool raiseTextChanged = true)
		{
			// The previous flag value is restored rather than cleared, so nested calls keep the
			// outer call's state, even when SetText throws.
			bool oldReentrantFlag = _internalTextChange;
			_internalTextChange = true;
			try {
				_galdaZoControl.SetText(s, raiseTextChanged);
			}
			finally {
				_internalTextChange = oldReentrantFlag;
			}
		}

		/// <summary>
		/// False for the null, infinity and NaN states.
		/// </summary>
		private bool IsNumberSet()
		{
			return !_isDbNull && !_isPositiveInfinity && !_isNegativeInfinity && !_isNaN;
		}

		//finds character under caret and determines: which part/line of format is active (_partUnderCursor) and what is its position (_cursorPosition)
		private void PushCursorPosition()
		{
			// Example: for map "1111522" (text "1234.56"), caret 2 gives part 1 with position 2
			// (two integer digits to the right); caret 6 gives part 2 with position 1.
			if (IsNumberSet()) {
				_selStart = _galdaZoControl.GetSelStart();
				_cursorPosition = 0;

				//after exponent prefix or digit:
				if (_selStart > 0 && 
				    (_formatStr[_selStart - 1] == nfExponentPartDigit || _formatStr[_selStart - 1] == nfExponentPartPrefix)) {
					_partUnderCursor = 3;
					for (int i = _selStart; i < _formatStr.Length && (_formatStr[i] == nfExponentPartDigit || _formatStr[i] == nfExponentPartPrefix); i++) {
						if (_formatStr[i] == nfExponentPartDigit) {
							_cursorPosition++;
						}
					}
					return;
				}

				// The test before this one makes a caret right after the exponent prefix or an
				// exponent digit belong to the exponent, even when it also follows decimals.
				int decSepIndex = _formatStr.IndexOf(nfDecimalDotSign);
				//after decimal dot:
				if (decSepIndex != -1 && decSepIndex < _selStart) {
					_partUnderCursor = 2; //decimal
					for (int i = decSepIndex + 1; i < _selStart; i++) {
						if (_formatStr[i] == nfDecimalPartDigit) {
							_cursorPosition++;
						}
					}
				}
				else //not selected decimal part at all, or integer digits are selected
				{
					// Counts integer digits from the caret up to the separator, or up to the end
					// when there is no separator; group separators are skipped because they are
					// literals.
					_partUnderCursor = 1; //integer
					if (decSepIndex == -1) {
						decSepIndex = _formatStr.Length;
					}
					for (int i = decSepIndex - 1; i >= _selStart; i--) {
						if (_formatStr[i] == nfIntegerPartDigit) {
							_cursorPosition++;
						}
					}
				}
			}
			else {
				// Position -1 and part 0 tell callers such as ChangeSign that there is no digit to
				// act on.
				_partUnderCursor = 0; //none
				_cursorPosition = -1;
				_selStart = 0;
			}
		}

		private void PopCursorPosition()
		{
			// Reverses PushCursorPosition against the freshly rendered map. When a part has no
			// digits, the caret falls back to the next part on the left.
			if (!IsNumberSet()) {
				_galdaZoControl.SelectAll();
			}
			else {
				if (_partUnderCursor == 0) {
					_partUnderCursor = 3;
					_cursorPosition = 0;
				}

				int i;
				//exponent part:
				if (_partUnderCursor == 3) {
					// Steps left over _cursorPosition exponent digits from the last one, then puts
					// the caret after the digit it stopped on; when there are no digits, after the
					// prefix.
					i = _formatStr.LastIndexOf(nfExponentPartDigit);
					if (i == -1) {
						i = _formatStr.LastIndexOf(nfExponentPartPrefix);
					}
					if (i != -1) {
						for (; _cursorPosition > 0 && i >= 0 && _formatStr[i] == nfExponentPartDigit; i--) {
							_cursorPosition--;
						}
						_galdaZoControl.Select(i + 1, 0);
						return;
					}
					// With no exponent shown, the caret goes to the end of the decimal part.
					_partUnderCursor = 2;
					_cursorPosition = Int32.MaxValue;
					//continue parsing decimal part...
				}

				//decimal part:
				if (_partUnderCursor == 2) {
					// Walks right from the first decimal digit, counting decimal digits. If the
					// map ends first, as with the MaxValue fallback, the caret lands after the
					// last decimal digit found.
					i = _formatStr.IndexOf(nfDecimalPartDigit);
					if (i != -1) {
						int j = i;
						while (_cursorPosition > 0) {
							i++;
							if (i == _formatStr.Length) {
								i = j + 1;
								break;
							}
							if (_formatStr[i] == nfDecimalPartDigit) {
								_cursorPosition--;
								j = i;
							}
						}
						_galdaZoControl.Select(i, 0);
						return;
					}
					i = _formatStr.IndexOf(nfDecimalDotSign);
					if (i != -1) {
						_galdaZoControl.Select(i + 1, 0);
						return;
					}
					// With neither decimals nor a separator, the caret goes to the right end of
					// the integer part.
					_partUnderCursor = 1;
					_cursorPosition = 0;
					//continue parsing integer part...
				}

				//integer part:
				i = _formatStr.LastIndexOf(nfIntegerPartDigit);
				// No integer digits at all: the caret goes after the leading literals of the
				// format template.
				if (i == -1) {
					for (i = 0; i < _fieldFormat._formatMap.Length && _fieldFormat._formatMap[i] == nfLiteral; i++) {
					}
					_galdaZoControl.Select(i, 0);
				}
				else if (_cursorPosition <= 1) {
					// Position 0 puts the caret after the last integer digit, and position 1 puts
					// it before that digit.
					_galdaZoControl.Select(i - _cursorPosition + 1, 0);
				}
				else {
					// Walks left counting integer digits. For "1,234" (map "10111") with position
					// 3, the caret stops before the "2".
					int j = i;
					_cursorPosition--;
					i--;
					for (; i >= 0; i--) {
						if (_formatStr[i] == nfIntegerPartDigit) {
							j = i;
							_cursorPosition--;
							if (_cursorPosition == 0) {
								break;
							}
						}
					}
					_galdaZoControl.Select(j, 0);
				}
			}
		}

		/// <summary>
		/// Must be called after any direct change to the digit strings, so that _number is rebuilt
		/// from them through the constructor.
		/// </summary>
		private void UpdateNumber()
		{
			if (_number._isHex && _number._intDigits.Length > 0) {
				// For signed types, the sign of a hex value comes from the top bit of the type's
				// width: "FFFFFFFB" with int gives a uint above Int32.MaxValue, so it is negative.
				// Unsigned types keep their flag.
				ulong bits = UInt64.Parse(_number._intDigits, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				if (_dataType == typeof(sbyte)) {
					_number._isNegative = (byte)bits > SByte.MaxValue;
				}
				else if (_dataType == typeof(short)) {
					_number._isNegative = (ushort)bits > Int16.MaxValue;
				}
				else if (_dataType == typeof(int)) {
					_number._isNegative = (uint)bits > Int32.MaxValue;
				}
				else if (_dataType == typeof(long)) {
					_number._isNegative = bits > Int64.MaxValue;
				}
			}

			// Rebuilt from its own parts together with the current scale shift.
			_number = new UniversalNumber(_number._isNegative, _number._intDigits, _number._decDigits, _number._expDigits, _number._isExpNegative, _number._isHex, _number._scaleShift);
		}

		#region Sign change

		//sets _fieldFormat=negative or positive depending on result (if needed)
		//if inverse==true then "negative" parameter is ignored
		private void ChangeSign(bool inverse, bool negative)
		{
			// Acts on the part under the caret: in the exponent it flips the exponent sign, and in
			// the integer or decimal part it flips the number's sign.
			PushCursorPosition();
			if (_partUnderCursor == 0) {
				return;
			}

			if (_partUnderCursor == 3) //exponent:
			{
				// With inverse false, nothing changes when the current sign already equals the
				// requested one; the XOR is false exactly when they match.
				if (!inverse && !(_number._isExpNegative ^ negative)) {
					return;
				}
				_number._isExpNegative = !_number._isExpNegative;
				UpdateNumber();
			}
			else if (_partUnderCursor == 1 || _partUnderCursor == 2) {
				if (!inverse && !(_number._isNegative ^ negative)) {
					return;
				}
				// After Negate, the format is chosen again from the resulting sign, so a negative
				// mask appears or disappears.
				_number.Negate(_dataType);
				if (_number._isNegative) {
					_fieldFormat = _negativeFormat;
				}
				else {
					_fieldFormat = _positiveFormat;
				}

				// Non-zero hex values are laid out again, because the digit string of a negated
				// hex value is different.
				if (_number._isHex && !_number._isZero) {
					FillPlaces();
				}
			}

			UpdateText(true);
			PopCursorPosition();
		}

		#endregion

		/// <summary>
		/// CheckAndClearText runs first, so typing the separator over special text or a full
		/// selection starts from an empty number.
		/// </summary>
		private void DisplayDecimalSeparator()
		{
			int selStart = _galdaZoControl.GetSelStart();
			CheckAndClearText(selStart, _galdaZoControl.GetSelLength());

			// Uses the part recorded by the last PushCursorPosition, or by CheckAndClearText. The
			// separator is added only from the integer part.
			if (_fieldFormat._decimalPartAllowable && _partUnderCursor < 2) {
				_partUnderCursor = 2;
				_cursorPosition = 0;
				if (_decPartVisible) {
					UpdateNumber();
				}
				else {
					_decPartVisible = true;
					//translate position of cursor above the dec. separator
					//into the position of cursor in the fractional part of number:
					int off = 0;
					// Integer digits right of the caret become the decimal digits. For "12345"
					// with the caret after "123", off is 2, giving 123 with decimals 45 and the
					// caret just after the separator.
					for (int i = selStart; i < _formatStr.Length; i++) {
						if (_formatStr[i] == nfIntegerPartDigit) off++;
					}
					if (off > 0) {
						string intDigits = _number._intDigits.Substring(0, _number._intDigits.Length - off);
						string decDigits = _number._intDigits.Substring(_number._intDigits.Length - off, off);
						_number = new UniversalNumber(_number._isNegative, intDigits, decDigits, _number._expDigits, _number._isExpNegative, _number._isHex, _number._scaleShift);
					}
				}
				UpdateText(true);
				PopCursorPosition();
			}
		}

		/// <summary>
		/// True only when every bit of key is enabled in the owner's flags.
		/// </summary>
		private bool Test(NumericInputKeyFlags key)
		{
			return (_owner.NumericInputKeys & key) == key;
		}

		#endregion

		#region OnKeyDown, OnKeyPress

		/// <summary>
		/// e.Handled is set only for keys this method acts on. Keys that return early keep the
		/// control's default behaviour.
		/// </summary>
		internal void OnKeyDown(KeyEventArgs e)
		{
			_skipNextSeparator = false;
			int max = _galdaZoControl.GetMaxLength();
			switch (e.KeyCode) {
				case Keys.Left:
				{
					if (!IsNumberSet()) {
						return;
					}
					// find non-literal position to the left:
					// first, find previous non-literal char:
					int selStart = _galdaZoControl.GetSelStart();
					// k ends as the new caret. Landing just before a separator or exponent prefix
					// whose left neighbour is a literal or part of the same marker repeats the
					// search further left, so the caret never stops at that position.
					int k;
					while (true) {
						k = 0;
						for (int i = selStart - 1; i >= 0; i--) {
							if (_formatStr[i] != nfLiteral) {
								k = i + 1;

								// don't skip within selection
								if (k == selStart) {
									// If the nearest non-literal is directly left of the caret,
									// the caret moves before it instead of staying put.
									k--;
								}
								break;
							}
						}
						selStart = k;
						if (k <= 0) {
							break;
						}
						// skip decimal separator:
						if (_formatStr[k] == nfDecimalDotSign) {
							if (_formatStr[k - 1] == nfLiteral || _formatStr[k - 1] == nfDecimalDotSign) {
								continue;
							}
							break;
						}
						// skip first 'E':
						if (_formatStr[k] != nfExponentPartPrefix) {
							break;
						}
						if (_formatStr[k - 1] != nfLiteral && _formatStr[k - 1] != nfExponentPartPrefix) {
							break;
						}
					}
					_galdaZoControl.Select(k, 0);
				}
					break;
				case Keys.Right:
				{
					if (!IsNumberSet()) {
						return;
					}
					// find non-literal position to the right:
					// first, find next non-literal char:
					int selStart = _galdaZoControl.GetSelStart();
					int k;
					while (true) {
						k = _formatStr.Length;
						for (int i = selStart; i < _formatStr.Length; i++) {
							if (_formatStr[i] != nfLiteral) {
								// A non-literal at the caret itself is stepped over; one found
								// further right puts the caret just before it.
								if (i == selStart) {
									k = i + 1;
								}
								else {
									k = i;
								}
								break;
							}
						}
						selStart = k;
						if (k >= _formatStr.Length) {
							break;
						}
						// skip decimal separator:
						if (_formatStr[k] == nfDecimalDotSign) {
							if (_formatStr[k - 1] == nfLiteral || _formatStr[k - 1] == nfDecimalDotSign) {
								continue;
							}
							break;
						}
						// skip first 'E':
						if (_formatStr[k] != nfExponentPartPrefix) {
							break;
						}
						if (_formatStr[k - 1] != nfLiteral && _formatStr[k - 1] != nfExponentPartPrefix) {
							break;
						}
					}
					_galdaZoControl.Select(k, 0);
				}
					break;
				case Keys.Delete:
				{
					int selStart = _galdaZoControl.GetSelStart();
					int selLen = _galdaZoControl.GetSelLength();
					string origText = _galdaZoControl.GetText();
					// whole-text deleting:
					bool wordStyle = selStart < origText.Length;
					// Delete empties the field when the caret is before the end and either the map
					// has no digit positions or the whole text is selected. In a special state,
					// any caret before the end clears it.
					if (IsNumberSet() & wordStyle) {
						// only if the text has no digit places or all of it is selected:
						for (int i = 0; i < _formatStr.Length; i++) {
							if (_formatStr[i] != nfLiteral) {
								wordStyle = false;
								break;
							}
						}
						wordStyle |= selLen == _formatStr.Length;
					}
					if (wordStyle) {
						ResetFields();
						_isDbNull = true;
					}
					PushCursorPosition();

					// A selection is removed as a whole. A caret at or before a leading minus
					// removes the sign instead of a digit.
					if (_partUnderCursor != 0) {
						if (selLen > 0) {
							ClearSelection(selStart, selLen);
							break;
						}
						if (_fieldFormat._precededByMinus) {
							int minusPos = origText.IndexOf(_nfi.NegativeSign);
							if (minusPos != -1 && selStart <= minusPos) {
								ChangeSign(false, false);
								break;
							}
						}
					}

					// Deleting at the end of a part with nothing after it hides an empty separator
					// or exponent, so the next part does not linger with no digits.
					if (_partUnderCursor == 1 && _cursorPosition == 0) {
						if (_decPartVisible) {
							if (_number._decDigits.Length == 0) {
								_decPartVisible = false;
							}
						}
						else if (_expPartVisible && selStart <= _formatStr.IndexOf('3') && _number._expDigits.Length == 0) {
							_expPartVisible = false;
						}
					}
					else if (_partUnderCursor == 2 && _cursorPosition == _number._decDigits.Length &&
					         _expPartVisible && selStart <= _formatStr.IndexOf('3') && _number._expDigits.Length == 0) {
						_expPartVisible = false;
					}
					// The digit right of the caret is removed. With integer digits "1234" and
					// position 2, index 2 goes, leaving "124" with position 1, still right of the
					// "3"'s old place.
					if (_partUnderCursor == 1 && _cursorPosition > 0) {
						_number._intDigits = _number._intDigits.Remove(_number._intDigits.Length - _cursorPosition, 1);
						_cursorPosition--;
						UpdateNumber();
					}
					else if (_partUnderCursor == 2 && _cursorPosition < _number._decDigits.Length) {
						_number._decDigits = _number._decDigits.Remove(_cursorPosition, 1);
						UpdateNumber();
					}
					else if (_partUnderCursor == 3 && _cursorPosition > 0) {
						_number._expDigits = _number._expDigits.Remove(_number._expDigits.Length - _cursorPosition, 1);
						_cursorPosition--;
						UpdateNumber();
					}
					UpdateText(true);
					PopCursorPosition();
				}
					break;
				// These keys are marked handled without any action, so the control does not
				// process them either.
				case Keys.Prior:
				case Keys.Next:
				case Keys.Up:
				case Keys.Down:
					break;
				case Keys.End:
				case Keys.Home:
					return;
				case Keys.X:
					if (!Test(NumericInputKeyFlags.X)) {
						return;
					}
					// The exponent needs room for a prefix and a digit, so it is refused when
					// fewer than two characters remain below MaxLength.
					if (_galdaZoControl.GetText().Length + 1 >= max) {
						return;
					}
					DisplayExponent();
					break;
				case Keys.F2:
				case Keys.F3:
				case Keys.F4:
					// Infinity and NaN are entered only for float and double fields, and only when
					// the matching key flag is enabled.
					if (_dataType != typeof(float) && _dataType != typeof(double) ||
					    e.KeyCode == Keys.F2 && !Test(NumericInputKeyFlags.F2) ||
					    e.KeyCode == Keys.F3 && !Test(NumericInputKeyFlags.F3) ||
					    e.KeyCode == Keys.F4 && !Test(NumericInputKeyFlags.F4)) {
						return;
					}
					ResetFields();
					if (e.KeyCode == Keys.F2) {
						_isNegativeInfinity = true;
					}
					else if (e.KeyCode == Keys.F3) {
						_isPositiveInfinity = true;
					}
					else if (e.KeyCode == Keys.F4) {
						_isNaN = true;
					}
					UpdateText(true);
					_galdaZoControl.SelectAll();
					break;
				case Keys.F9:
					if (!Test(NumericInputKeyFlags.F9)) {
						return;
					}
					// F9 always flips the sign of the part under the caret.
					ChangeSign(true, false);
					break;
				case Keys.Decimal:
					// The keypad decimal key is ignored when the caret is already in the decimal
					// part or the text is at MaxLength.
					if (!Test(NumericInputKeyFlags.Decimal) || !_fieldFormat._decimalPartAllowable || _partUnderCursor == 2) {
						return;
					}
					if (_galdaZoControl.GetText().Length >= max) {
						return;
					}
					DisplayDecimalSeparator();
					break;
				default:
					return;
			}
			e.Handled = true;
		}

		internal void OnKeyPress(KeyPressEventArgs e)
		{
			int max = _galdaZoControl.GetMaxLength();
			char keyChar = e.KeyChar;
			if (keyChar >= '0' && keyChar <= '9' || _fieldFormat._isHex &&
			    (keyChar >= 'A' && keyChar <= 'F' || keyChar >= 'a' && keyChar <= 'f')) {
				int selStart = _galdaZoControl.GetSelStart();
				int selLen = _galdaZoControl.GetSelLength();
				// Typing over special text or a full selection starts from an empty number. Any
				// other selection is removed first, and the digit then goes where the selection
				// was.
				if (CheckAndClearText(selStart, selLen) == false && selLen > 0) {
					PushCursorPosition();
					ClearSelection(selStart, selLen);
				}

				if (_galdaZoControl.GetText().Length < max) {
					PushCursorPosition();
					// Integer digits go in at Length - position, so the count of digits to the
					// right stays correct without changing it. Decimal digits go in at the
					// position, which then moves past the new digit.
					if (_partUnderCursor == 1 && _number._intDigits.Length < _fieldFormat._maxIntDigitCount) {
						_number._intDigits = _number._intDigits.Insert(_number._intDigits.Length - _cursorPosition, keyChar.ToString());
						UpdateNumber();
					}
					else if (_partUnderCursor == 2 && _number._decDigits.Length < _fieldFormat._maxDecDigitCount) {
						_number._decDigits = _number._decDigits.Insert(_cursorPosition, keyChar.ToString());
						_cursorPosition++;
						UpdateNumber();
					}
					else if (_partUnderCursor == 3 && _number._expDigits.Length < 4) {
						_number._expDigits =
							_number._expDigits.Insert(_number._expDigits.Length - _cursorPosition, keyChar.ToString());
						UpdateNumber();
					}
					UpdateText(true);
					PopCursorPosition();
				}
			}
			else if (keyChar == '+' || keyChar == '-') {
				if (keyChar == '-' && !Test(NumericInputKeyFlags.Minus) || keyChar == '+' && !Test(NumericInputKeyFlags.Plus)) {
					return;
				}
				CheckAndClearText(_galdaZoControl.GetSelStart(), _galdaZoControl.GetSelLength());
				// '-' needs one free character for the sign; '+' can only shorten the text, so it
				// is always allowed.
				if (keyChar != '-' || _galdaZoControl.GetText().Length < max) {
					ChangeSign(false, keyChar == '-');
				}
			}
			else if (_fieldFormat._decimalPartAllowable && !_skipNextSeparator && _fieldFormat._decimalSeparator.Length > 0 &&
			         keyChar == _fieldFormat._decimalSeparator[0] && Test(NumericInputKeyFlags.Decimal)) {
				// The separator is matched on its first character only.
				if (_galdaZoControl.GetText().Length < max) {
					DisplayDecimalSeparator();
				}
			}
			else if (keyChar == 'e' || keyChar == 'E') {
				// As with the X key, two free characters are required.
				if (_galdaZoControl.GetText().Length + 1 < max) {
					DisplayExponent();
				}
			}
			else if (keyChar == '\b') {
				int selStart = _galdaZoControl.GetSelStart();
				int selLen = _galdaZoControl.GetSelLength();

				// whole-text deleting:
				bool wordStyle = selStart > 0 || selLen > 0;
				// Backspace empties the field when the map has no digit positions or the whole
				// text is selected. In a special state, anything except a caret at 0 with no
				// selection clears it.
				if (IsNumberSet() & wordStyle) {
					// only if the text has no digit places or all of it is selected:
					for (int i = 0; i < _formatStr.Length; i++) {
						if (_formatStr[i] != nfLiteral) {
							wordStyle = false;
							break;
						}
					}
					wordStyle |= selLen == _formatStr.Length;
				}
				if (wordStyle) {
					ResetFields();
					_isDbNull = true;
				}
				PushCursorPosition();

				if (_partUnderCursor != 0) {
					if (selLen > 0) {
						ClearSelection(selStart, selLen);
						return;
					}
					if (_fieldFormat._precededByMinus) {
						string origText = _galdaZoControl.GetText();
						int minusPos = origText.IndexOf(_nfi.NegativeSign);
						// When only literals precede the caret and it is right of the minus sign,
						// backspace removes the sign.
						if (minusPos != -1 && selStart > minusPos) {
							bool backBeforeMinus = true;
							for (int i = 0; i < selStart; i++) {
								if (_formatStr[i] != nfLiteral) {
									backBeforeMinus = false;
									break;
								}
							}
							if (backBeforeMinus) {
								ChangeSign(false, false);
								return;
							}
						}
					}
				}

				// Backspace right after an empty separator or exponent prefix hides it instead of
				// removing a digit.
				if (_partUnderCursor == 2 && _number._decDigits.Length == 0) {
					_decPartVisible = false;
				}
				else if (_partUnderCursor == 3 && _number._expDigits.Length == 0) {
					_expPartVisible = false;
				}
				else if (_partUnderCursor == 1 && _cursorPosition < _number._intDigits.Length) {
					// The digit left of the caret is removed: with integer digits "1234" and
					// position 1, index 2 goes, leaving "124".
					_number._intDigits = _number._intDigits.Remove(_number._intDigits.Length - _cursorPosition - 1, 1);
					UpdateNumber();
				}
				else if (_partUnderCursor == 2 && _cursorPosition > 0) {
					_cursorPosition--;
					_number._decDigits = _number._decDigits.Remove(_cursorPosition, 1);
					UpdateNumber();
				}
				else if (_partUnderCursor == 3 && _cursorPosition < _number._expDigits.Length) {
					_number._expDigits = _number._expDigits.Remove(_number._expDigits.Length - _cursorPosition - 1, 1);
					UpdateNumber();
				}
				UpdateText(true);
				PopCursorPosition();
			}
		}

		/// <summary>
		/// Pressing the exponent key again while the exponent is shown clears its digits, with the
		/// caret at the end.
		/// </summary>
		private void DisplayExponent()
		{
			if (_fieldFormat._exponentPartAllowable) {
				CheckAndClearText(_galdaZoControl.GetSelStart(), _galdaZoControl.GetSelLength());
				_partUnderCursor = 3;
				_cursorPosition = 0;
				if (_expPartVisible) {
					_number._expDigits = "";
					UpdateNumber();
				}
				else {
					_expPartVisible = true;
				}
				UpdateText(true);
				PopCursorPosition();
			}
		}

		#endregion

		#region Selection Behavior

		/// <summary>
		/// Removes every digit inside the selection from its part, then places the caret where the
		/// selection was.
		/// </summary>
		private void ClearSelection(int selStart, int selLen)
		{
			bool decSepSelected = _formatStr.IndexOf(nfDecimalDotSign, selStart, selLen) != -1;
			bool expSelected = _formatStr.IndexOf(nfExponentPartPrefix, selStart, selLen) != -1;

			StringBuilder intDigits = new StringBuilder(_number._intDigits);
			StringBuilder decDigits = new StringBuilder(_number._decDigits);
			StringBuilder expDigits = new StringBuilder(_number._expDigits);

			int selEnd = selStart + selLen;
			int iNext = intDigits.Length;
			int dNext = decDigits.Length;
			int eNext = expDigits.Length;

			bool intPartUsed = false;
			bool expPartUsed = false;

			// The map is scanned from the right, and each part's counter indexes its digit string
			// from the end. Example: map "11522" ("12.34") with "2.3" selected leaves 1.4. The
			// decimal hit sets part 2, but the later integer hit wins and puts the caret after
			// "1".
			for (int i = _formatStr.Length - 1; i >= 0; i--) {
				if (_formatStr[i] == nfIntegerPartDigit) {
					iNext--;
					if (i >= selStart && i < selEnd) {
						intDigits.Remove(iNext, 1);
						if (!intPartUsed) {
							_partUnderCursor = 1;
							// The rightmost removed integer digit decides the position: the digits
							// still to its right.
							_cursorPosition = intDigits.Length - iNext;
							intPartUsed = true;
						}
					}
				}
				if (_formatStr[i] == nfDecimalPartDigit) {
					dNext--;
					if (i >= selStart && i < selEnd) {
						decDigits.Remove(dNext, 1);
						_partUnderCursor = 2;
						// Overwritten at each hit, so the leftmost removed decimal digit decides
						// the position.
						_cursorPosition = dNext;
					}
				}
				if (_formatStr[i] == nfExponentPartDigit) {
					eNext--;
					if (i >= selStart && i < selEnd) {
						expDigits.Remove(eNext, 1);
						if (!expPartUsed) {
							_partUnderCursor = 3;
							_cursorPosition = expDigits.Length - eNext;
							expPartUsed = true;
						}
					}
				}
			}

			_number._intDigits = intDigits.ToString();
			_number._decDigits = decDigits.ToString();
			_number._expDigits = expDigits.ToString();
			UpdateNumber();

			// The separator or exponent prefix disappears only when it was selected and its part
			// ended up with no digits.
			if (decDigits.Length == 0 && decSepSelected) {
				_decPartVisible = false;
			}

			if (expDigits.Length == 0 && expSelected) {
				_expPartVisible = false;
			}

			// A selection covering the leading minus also removes the sign; ChangeSign then
			// renders the text and places the caret itself.
			if (_fieldFormat._precededByMinus) {
				string origText = _galdaZoControl.GetText();
				int minusPos = origText.IndexOf(_nfi.NegativeSign);
				if (minusPos != -1 && selStart <= minusPos && selStart + selLen > minusPos) {
					ChangeSign(false, false);
					return;
				}
			}

			UpdateText(true);
			PopCursorPosition();
		}

		/// <summary>
		/// Returns true after replacing special text, or a selection spanning the whole map, with
		/// an empty positive number. The render does not raise TextChanged.
		/// </summary>
		private bool CheckAndClearText(int selStart, int selLen)
		{
			if (!IsNumberSet() || (selStart == 0 && selLen == _formatStr.Length)) {
				ResetFields();
				_number = new UniversalNumber(false, "", "", "", false, _fieldFormat._isHex, _fieldFormat._scaleShift);
				UpdateText(false);
				PopCursorPosition();
				return true;
			}
			return false;
		}

		#endregion

		#region OnTextChanged, Clear, Cut, Copy..

		/// <summary>
		/// Returns true for changes made through InternalSetText and for text the user emptied,
		/// which becomes null. Any other user change is overwritten by rendering _number again, and
		/// false is returned.
		/// </summary>
		internal bool OnTextChanged()
		{
			if (_internalTextChange) {
				return true;
			}
			//otherwise, text was changed by user:
			if (!Util.IsStringEmpty(_galdaZoControl.GetText())) {
				UpdateText(true);
				return false;
			}
			ResetFields();
			_isDbNull = true;
			return true;
		}

		/// <summary>
		/// A full selection makes the value null. A partial one is removed like typing over it.
		/// Without a selection, or in a special state, nothing happens.
		/// </summary>
		internal void Clear()
		{
			int selLen = _galdaZoControl.GetSelLength();
			if (selLen > 0) {
				if (selLen == _galdaZoControl.GetText().Length) {
					ResetFields();
					_isDbNull = true;
					UpdateText(true);
					return;
				}
				PushCursorPosition();
				if (_partUnderCursor != 0) {
					ClearSelection(_galdaZoControl.GetSelStart(), selLen);
					return;
				}
			}
		}

		/// <summary>
		/// Copy must run first, because Clear changes the text and the selection it reads.
		/// </summary>
		internal void Cut()
		{
			Copy();
			Clear();
		}

		internal void Copy()
		{
			int selLen = _galdaZoControl.GetSelLength();
			if (selLen > 0) {
				int selStart = _galdaZoControl.GetSelStart();
				string text = _galdaZoControl.GetText();
				// With literals on, the selected text is copied as shown. Otherwise only digit,
				// separator and exponent characters are copied, plus the minus sign when it lies
				// inside the selection; a special state copies nothing.
				if (_galdaZoControl.GetCopyWithLiterals()) {
					text = text.Substring(selStart, selLen);
				}
				else {
					if (!IsNumberSet()) {
						return;
					}
					StringBuilder sb = new StringBuilder(selLen);
					if (_fieldFormat._precededByMinus) {
						int minusPos = text.IndexOf(_nfi.NegativeSign);
						if (minusPos != -1 && selStart <= minusPos && selStart + selLen > minusPos) {
							sb.Append(_nfi.NegativeSign);
						}
					}
					for (int i = selStart; i < selStart + selLen; i++) {
						if (_formatStr[i] != nfLiteral) {
							sb.Append(text[i]);
						}
					}
					text = sb.ToString();
				}
				if (text.Length > 0) {
					// Clipboard failures, such as the clipboard being held by another process, are
					// swallowed so that copying never breaks editing.
					try {
						Clipboard.SetDataObject(text, true);
					}
					catch (Exception) {
						//ignored
					}
				}
			}
		}

		#endregion
	}
	#endregion
}
