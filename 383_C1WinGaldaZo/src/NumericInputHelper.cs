/*
 * Turns a numeric format choice into an editable template of digit slots for numeric text input.
 * NumericInputHelper maps a FormatTypeEnum to a format string, accepts only eleven numeric data
 * types and builds a NumericField from them. It forwards key, key-press and text-change events to
 * that field only while Active is true: SetFormat clears Active and SetData or SetMinusData set
 * it. NumericFieldFormat parses a standard or custom format string against a NumberFormatInfo into
 * two parallel buffers, display characters and a per-position kind map. It also records
 * digit-count limits, separators, grouping, exponent prefixes and decimal scale. The three
 * converter classes only hand a flag enum type, and for two of them a string resource, to
 * FlagsConverter.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Text;
using System.Reflection;
using System.Collections;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Passes MaskInfoInheritFlags and the flagsMaskInfoInherit string resource to the
	/// FlagsConverter base constructor.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class MaskInfoInheritConverter : FlagsConverter
	{
		public MaskInfoInheritConverter() : base(typeof(MaskInfoInheritFlags), GaldaZoStrings.flagsMaskInfoInherit){}
	}

	/// <summary>
	/// Uses the single-argument base constructor, so only the CharCategory enum type is supplied.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class CharCategoryConverter : FlagsConverter
	{
		public CharCategoryConverter() : base(typeof(CharCategory)) {}
	}

	/// <summary>
	/// Passes NumericInputKeyFlags and the flagsNumericInputKeys string resource to the
	/// FlagsConverter base constructor.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class NumericInputKeyConverter : FlagsConverter
	{
		public NumericInputKeyConverter()
			: base(typeof(NumericInputKeyFlags), GaldaZoStrings.flagsNumericInputKeys)
		{
		}
	}

	/// <summary>
	/// SetFormat must have returned true at least once before SetData, SetMinusData or GetData is
	/// called, because these dereference _numericField without a null check. The event handlers
	/// need no such care, since they return early until Active is true.
	/// </summary>
	internal class NumericInputHelper
	{
		private IGaldaZoControl _galdaZoControl;

		private NumericField _numericField;

		/// <summary>
		/// False after construction and after every SetFormat call, including a failing one; set to
		/// true by SetData and SetMinusData.
		/// </summary>
		private bool _active;

		private bool _suspended;

		private NumericInputKeyFlags _numericInputKeys = NumericInputKeyFlags.Standard;

		internal NumericInputHelper(Control control)
		{
			// The control must implement IGaldaZoControl, otherwise an ArgumentException is
			// thrown.
			if (!(control is IGaldaZoControl))
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");			
			_galdaZoControl = (IGaldaZoControl)control;
		}


		#region Properties

		internal bool Active
		{
			get { return _active; }
			set { _active = value; }
		}

		internal bool Suspended
		{
			get { return _suspended; }
			set { _suspended = value; }
		}

		internal NumericField NumericField
		{
			get { return _numericField; }
		}

		internal NumericInputKeyFlags NumericInputKeys
		{
			get { return _numericInputKeys; }
			set { _numericInputKeys = value; }
		}
		#endregion
	
		/// <summary>
		/// DefaultFormat, and CustomFormat with an empty string, produce uppercase "G", while
		/// GeneralNumber produces lowercase "g". The case reaches NumericFieldFormat, where it
		/// picks 'E' or 'e' as the exponent prefix. On a false return, Active is already false and
		/// any earlier NumericField is kept unchanged.
		/// </summary>
		internal bool SetFormat(FormatTypeEnum formatType, string customFormat, Type dataType)
		{
			_active = false;
			switch (formatType)
			{
				case FormatTypeEnum.DefaultFormat: customFormat = "G"; break;
				case FormatTypeEnum.CustomFormat: if (Util.IsStringEmpty(customFormat)) customFormat = "G"; break;
				case FormatTypeEnum.GeneralNumber: customFormat = "g"; break;
				case FormatTypeEnum.Currency: customFormat = "c"; break;
				case FormatTypeEnum.FixedPoint: customFormat = "f"; break;
				case FormatTypeEnum.StandardNumber: customFormat = "n"; break;
				case FormatTypeEnum.Percent: customFormat = "p"; break;
				case FormatTypeEnum.Scientific: customFormat = "e"; break;
				case FormatTypeEnum.RoundTrip: customFormat = "r"; break;
				case FormatTypeEnum.Integer: customFormat = "d"; break;
				case FormatTypeEnum.Hexadecimal: customFormat = "X"; break;
				default: return false;
			}
			// This check does not match the specifier to the type: for example, Hexadecimal with
			// double passes here, while NumericFieldFormat throws FormatException for 'x' on
			// non-integer types and for 'r' on anything except float and double.
			if (dataType != typeof(byte) && dataType != typeof(ushort) && dataType != typeof(uint) && dataType != typeof(ulong) &&
				dataType != typeof(sbyte) && dataType != typeof(short) && dataType != typeof(int) && dataType != typeof(long) &&
				dataType != typeof(decimal) && dataType != typeof(float) && dataType != typeof(double)) return false;

			// Replaces any previous field. The field gets this helper and the control, so both can
			// be reached from inside it.
			_numericField = new NumericField(this, _galdaZoControl, dataType, customFormat);
			return true;
		}

		/// <summary>
		/// Activates before storing the value, so the value is set while event forwarding is
		/// already enabled.
		/// </summary>
		internal void SetData(object value)
		{
			_active = true;
			_numericField.SetData(value);
		}

		/// <summary>
		/// Activates the field in the same way as SetData, but asks it to put in a negative value
		/// instead of a given one.
		/// </summary>
		internal void SetMinusData() 
		{
			_active = true;
			_numericField.SetMinusValue();
		}

		internal object GetData()
		{
			return _numericField.GetData();
		}

		#region Event Handlers
		/// <summary>
		/// A key with any modifier held, such as Shift, Control or Alt, skips the field entirely.
		/// </summary>
		internal void OnKeyDown(KeyEventArgs e)
		{
			if (!_active || e.Modifiers != Keys.None) return;
			_numericField.OnKeyDown(e);
		}

		/// <summary>
		/// Handled is set to true after the field has run, whatever it did. In WinForms this stops
		/// the control from inserting the character itself, so only the field changes the text.
		/// </summary>
		internal void OnKeyPress(KeyPressEventArgs e)
		{
			if (!_active) return;
			_numericField.OnKeyPress(e);
			e.Handled = true;
		}

		/// <summary>
		/// Returns true when inactive; otherwise the field's own result is passed through
		/// unchanged.
		/// </summary>
		internal bool OnTextChanged()
		{
			if (!_active) return true;
			return _numericField.OnTextChanged();
		}
		#endregion
	}

	/// <summary>
	/// _format and _formatMap are always grown or prepended in lockstep, so they keep equal length.
	/// Each map character tags the display character at the same index as Literal, IntDigit,
	/// DecDigit or Exponent. Within _format, a '0' marks a slot that takes a digit. Decimal and
	/// group separators are never written into _format; they are kept in _decimalSeparator and
	/// _groupSeparator.
	/// </summary>
	internal class NumericFieldFormat
	{
		internal const char Literal = '0';
		internal const char IntDigit = '1';
		internal const char DecDigit = '2';
		internal const char Exponent = '3';

		/// <summary>
		/// Display template: literal text plus one '0' per digit slot and one '0' for the whole
		/// exponent.
		/// </summary>
		internal StringBuilder _format = new StringBuilder();
		internal StringBuilder _formatMap = new StringBuilder();
		/// <summary>
		/// int.MaxValue in _maxIntDigitCount means the integer part has no upper limit on digits.
		/// </summary>
		internal int _minIntDigitCount;
		internal int _maxIntDigitCount;
		internal int _minDecDigitCount;
		internal int _maxDecDigitCount;
		internal int _minExpDigitCount;
		/// <summary>
		/// Power-of-ten shift of the value: 2 for percent formats, and minus 3 for each scaling
		/// comma in a custom format.
		/// </summary>
		internal int _scaleShift;
		/// <summary>
		/// '#' for custom formats; otherwise the lowercase specifier, except hex, which keeps 'x'
		/// or 'X'.
		/// </summary>
		internal char _stdFormat;
		internal bool _decimalPartAllowable;
		internal string _decimalSeparator;
		internal int[] _groupSizes;
		internal string _groupSeparator;
		internal bool _exponentPartAllowable;
		internal string _positiveExponentPrefix;
		internal string _negativeExponentPrefix;
		internal bool _isHex;

		internal int _currentMinInt;
		internal int _currentMinDec;
		internal int _currentMaxDec;
		internal int _currentMinExp;
		internal int _significantDigitCount;

		/// <summary>
		/// True when the negative sign comes before the digits. It is either passed in or set by a
		/// negative pattern, and it is never reset to false here.
		/// </summary>
		internal bool _precededByMinus;
		private NumberFormatInfo _nfi;

		/// <summary>
		/// isStandardFormat chooses between parsing the string as a specifier with an optional
		/// precision and parsing it as a custom pattern. isNegative picks the culture's negative
		/// layout where a pattern exists.
		/// </summary>
		internal NumericFieldFormat(string format, bool isStandardFormat, bool isNegative, Type dataType, NumberFormatInfo nfi, bool precededByMinus)
		{
			_stdFormat = '#';

			string negativeSign = nfi.NegativeSign;
			string positiveSign = nfi.PositiveSign;
			_nfi = nfi;

			_precededByMinus = precededByMinus;
			_scaleShift = 0;

			if (isStandardFormat)
			{
				// For "C2" the specifier is 'C' and prec is 2. A non-numeric tail such as "Cx"
				// makes int.Parse throw FormatException, and an empty format string fails on
				// format[0].
				char specifier = format[0];
				int prec = -1;
				if (format.Length > 1)
				{
					prec = int.Parse(format.Substring(1), CultureInfo.InvariantCulture);
				}
				switch (specifier)
				{
					// Worked example: with prec 2, symbol "$", sign "-" and
					// CurrencyNegativePattern 1, the steps give _format "-$000" and _formatMap
					// "00122". The decimal point itself is not a slot.
					case 'c':
					case 'C':
						_stdFormat = 'c';
						AddIntegerPart();

						if (prec == -1) prec = nfi.CurrencyDecimalDigits;
						AddDecimalPart(prec, nfi.CurrencyDecimalSeparator);

						_groupSizes = nfi.CurrencyGroupSizes;
						_groupSeparator = nfi.CurrencyGroupSeparator;

						string currencySymbol = nfi.CurrencySymbol;
						string prefix = "";
						string postfix = "";
						// Only patterns where the sign leads set _precededByMinus; the others,
						// such as 0 and 3, leave the value that was passed in.
						if (isNegative)
						{
							switch (nfi.CurrencyNegativePattern)
							{
								case 0: // ($currency)
									prefix = "(" + currencySymbol;
									postfix = ")";
									break;
								case 1: // -$currency
									prefix = negativeSign + currencySymbol;
									_precededByMinus = true;
									break;
								case 2: // $-currency
									prefix = currencySymbol + negativeSign;
									_precededByMinus = true;
									break;
								case 3: // $currency-
									prefix = currencySymbol;
									postfix = negativeSign;
									break;
								case 4: // (currency$)
									prefix = "(";
									postfix = currencySymbol + ")";
									break;
								case 5: // -currency$
									prefix = negativeSign;
									postfix = currencySymbol;
									_precededByMinus = true;
									break;
								case 6: // currency-$
									postfix = negativeSign + currencySymbol;
									break;
								case 7: // currency$-
									postfix = currencySymbol + negativeSign;
									break;
								case 8: // -currency $
									prefix = negativeSign;
									postfix = " " + currencySymbol;
									_precededByMinus = true;
									break;
								case 9: // -$ currency
									prefix = negativeSign + currencySymbol + " ";
									_precededByMinus = true;
									break;
								case 10: // currency $-
									postfix = " " + currencySymbol + negativeSign;
									break;
								case 11: // $ currency-
									prefix = currencySymbol + " ";
									postfix = negativeSign;
									break;
								case 12: // $ -currency
									prefix = currencySymbol + " " + negativeSign;
									_precededByMinus = true;
									break;
								case 13: // currency- $
									postfix = negativeSign + " " + currencySymbol;
									break;
								case 14: // ($ currency)
									prefix = "(" + currencySymbol + " ";
									postfix = ")";
									break;
								case 15: // (currency $)
									prefix = "(";
									postfix = " " + currencySymbol + ")";
									break;
							}
						}
						else
						{
							switch (nfi.CurrencyPositivePattern)
							{
								case 0: // $currency
									prefix = currencySymbol;
									break;
								case 1: // currency$
									postfix = currencySymbol;
									break;
								case 2: // $ currency
									prefix = currencySymbol + " ";
									break;
								case 3: // currency $
									postfix = " " + currencySymbol;
									break;
							}
						}
						// The prefix is inserted only after the digit slots exist, so the literals
						// land in front of them and the map stays aligned.
						if (prefix.Length > 0)
						{
							_format.Insert(0, prefix);
							_formatMap.Insert(0, new string('0', prefix.Length));
						}
						if (postfix.Length > 0)
						{
							_format.Append(postfix);
							_formatMap.Append('0', postfix.Length);
						}
						_exponentPartAllowable = false;
						break;

					// "D4" gives four integer slots with a minimum of four digits and no maximum,
					// with no decimal or exponent part.
					case 'd':
					case 'D':
						_stdFormat =  'd';
						if (prec == -1) prec = 1;
						_format.Append('0', prec);
						_formatMap.Append(IntDigit, prec);
						_minIntDigitCount = prec;
						_maxIntDigitCount = int.MaxValue;
						_decimalPartAllowable = false;
						_groupSizes = new int[] { 0 };

						AddMinusIfNegative(isNegative);
						_exponentPartAllowable = false;
						break;

					// "E2" gives _format "0000" and map "1223": one integer slot, two decimal
					// slots and a single Exponent slot with at least 3 exponent digits. Only
					// lowercase 'e' gives a lowercase prefix.
					case 'e':
					case 'E':
						_stdFormat = 'e';
						AddIntegerPart();

						if (prec == -1) prec = 6;
						AddDecimalPart(prec, nfi.NumberDecimalSeparator);

						_groupSizes = new int[] { 0 };

						_exponentPartAllowable = true;
						SetEPrefix(specifier == 'e');
						_minExpDigitCount = 3;
						_format.Append('0');
						_formatMap.Append(Exponent);

						AddMinusIfNegative(isNegative);

						break;

					case 'f':
					case 'F':
						_stdFormat = 'f';
						AddIntegerPart();

						if (prec == -1) prec = nfi.NumberDecimalDigits;
						AddDecimalPart(prec, nfi.NumberDecimalSeparator);

						_groupSizes = new int[] { 0 };

						AddMinusIfNegative(isNegative);

						_exponentPartAllowable = false;
						break;

					// Always lays out 29 optional decimal slots, whatever the precision. The
					// precision only sets _significantDigitCount, with 0 meaning 29.
					case 'g':
					case 'G':
						_stdFormat = 'g';
						AddIntegerPart();
						// The defaults follow the data type, for example 10 for int and 15 for
						// double.
						if (prec == -1)
						{
							if ((dataType == typeof(byte)) || (dataType == typeof(sbyte))) _significantDigitCount = 3;
							else if ((dataType == typeof(short)) || (dataType == typeof(ushort))) _significantDigitCount = 5;
							else if ((dataType == typeof(int)) || (dataType == typeof(uint))) _significantDigitCount = 10;
							else if ((dataType == typeof(long)) || (dataType == typeof(ulong))) _significantDigitCount = 19;
							else if (dataType == typeof(float)) _significantDigitCount = 7;
							else if (dataType == typeof(double)) _significantDigitCount = 15;
							else if (dataType == typeof(decimal)) _significantDigitCount = 29;
						}
						else if (prec == 0) _significantDigitCount = 29;
						else _significantDigitCount = prec;

						_format.Append('0', 29);
						_formatMap.Append(DecDigit, 29);
						_minDecDigitCount = 0;
						_maxDecDigitCount = 29;
						_decimalPartAllowable = true;
						_decimalSeparator = nfi.NumberDecimalSeparator;
						_groupSizes = new int[] { 0 };

						_exponentPartAllowable = true;
						SetEPrefix(specifier == 'g');
						_minExpDigitCount = 2;
						_format.Append('0');
						_formatMap.Append(Exponent);

						AddMinusIfNegative(isNegative);

						break;

					// Grouping uses the culture's sizes and separator, unlike 'f', which disables
					// grouping with a size of 0.
					case 'n':
					case 'N':
						_stdFormat = 'n';
						AddIntegerPart();

						if (prec == -1) prec = nfi.NumberDecimalDigits;
						AddDecimalPart(prec, nfi.NumberDecimalSeparator);

						_groupSizes = nfi.NumberGroupSizes;
						_groupSeparator = nfi.NumberGroupSeparator;

						prefix = "";
						postfix = "";
						if (isNegative)
						{
							switch (nfi.NumberNegativePattern)
							{
								case 0: // (n)
									prefix = "(";
									postfix = ")";
									break;
								case 1: // -n
									prefix = negativeSign;
									_precededByMinus = true;
									break;
								case 2: // - n
									prefix = negativeSign + " ";
									_precededByMinus = true;
									break;
								case 3: // n-
									postfix = negativeSign;
									break;
								case 4: // n -
									postfix = " " + negativeSign;
									break;
							}
						}

						if (prefix.Length > 0)
						{
							_format.Insert(0, prefix);
							_formatMap.Insert(0, new string('0', prefix.Length));
						}
						if (postfix.Length > 0)
						{
							_format.Append(postfix);
							_formatMap.Append('0', postfix.Length);
						}

						_exponentPartAllowable = false;
						break;

					// _scaleShift of 2 matches the standard percent format, which shows the value
					// times 100.
					case 'p':
					case 'P':
						_stdFormat = 'p';
						AddIntegerPart();

						if (prec == -1) prec = nfi.PercentDecimalDigits;
						AddDecimalPart(prec, nfi.PercentDecimalSeparator);

						_groupSizes = nfi.PercentGroupSizes;
						_groupSeparator = nfi.PercentGroupSeparator;

						string percentSymbol = nfi.PercentSymbol;
						prefix = "";
						postfix = "";
						if (isNegative)
						{
							switch (nfi.PercentNegativePattern)
							{
								case 0: // -n %
									prefix = negativeSign;
									postfix = " " + percentSymbol;
									_precededByMinus = true;
									break;
								case 1: // -n%
									prefix = negativeSign;
									postfix = percentSymbol;
									_precededByMinus = true;
									break;
								case 2: // -%n
									prefix = negativeSign + percentSymbol;
									_precededByMinus = true;
									break;
							}
						}
						else
						{
							switch (nfi.PercentPositivePattern)
							{
								case 0: // n %
									postfix = " " + percentSymbol;
									break;
								case 1: // n%
									postfix = percentSymbol;
									break;
								case 2: // %n
									prefix = percentSymbol;
									break;
							}
						}
						if (prefix.Length > 0)
						{
							_format.Insert(0, prefix);
							_formatMap.Insert(0, new string('0', prefix.Length));
						}
						if (postfix.Length > 0)
						{
							_format.Append(postfix);
							_formatMap.Append('0', postfix.Length);
						}

						_scaleShift = 2;

						_exponentPartAllowable = false;
						break;

					// Throws FormatException for any data type other than float or double.
					case 'r':
					case 'R':
						if (!((dataType == typeof(float)) || (dataType == typeof(double))))
							throw new FormatException(GaldaZoStrings.errInvalidRFormat);

						_stdFormat = 'r';
						AddIntegerPart();

						if (dataType == typeof(float))
							prec = 7;
						else
							prec = 15;
						_significantDigitCount = prec;
                        // The decimal slots exceed the significant digits by 5, so a double gets
                        // 15 significant digits and 20 decimal slots.
                        prec += 5;

						_format.Append('0', prec);
						_formatMap.Append(DecDigit, prec);
						_minDecDigitCount = 0;
						_maxDecDigitCount = prec;
						_decimalPartAllowable = true;
						_decimalSeparator = nfi.NumberDecimalSeparator;
						_groupSizes = new int[] { 0 };

						_exponentPartAllowable = true;
						SetEPrefix(specifier == 'r');
						_minExpDigitCount = 2;
						_format.Append('0');
						_formatMap.Append(Exponent);

						AddMinusIfNegative(isNegative);

						break;

					case 'x':
					case 'X':
						if(!((dataType == typeof(byte)) || (dataType == typeof(sbyte)) || (dataType == typeof(short)) || 
							(dataType == typeof(ushort)) || (dataType == typeof(int)) || (dataType == typeof(uint)) || 
							(dataType == typeof(long)) || (dataType == typeof(ulong))) ) 
							throw new FormatException(GaldaZoStrings.errInvalidXFormat);

						_stdFormat = specifier;
						// 'x' allows at most 16 hex digits, enough for a 64-bit value. A given
						// precision sets the minimum width, for example "X4" gives 4 slots, and the
						// maximum stays 16 unless the width is larger.
						if (prec == -1)
						{
							prec = 1;
							_maxIntDigitCount = 16;
						}
						else
						{
							_maxIntDigitCount = prec <= 16 ? 16 : prec;
						}
						_format.Append('0', prec);
						_formatMap.Append(IntDigit, prec);
						_minIntDigitCount = prec;
						_decimalPartAllowable = false;
						_groupSizes = new int[] { 0 };
						_exponentPartAllowable = false;
						_isHex = true;
						break;

					// An unknown specifier leaves both buffers empty and _stdFormat as '#'.
					default:
						break;
				}
			}
			else
			{
				// Custom formats take two passes. The first pass collects digit counts and
				// positions, skipping escaped characters and quoted text. The second pass writes
				// the buffers from a copy of the format that may have been adjusted.
				int firstDigitPos = -1;
				int lastIntDigitPos = -1;
				int lastDigitPos = -1;
				int decimalSeparatorPos = -1;
				int exponentPos = -1;
				bool percent = false;
				ArrayList groupSeparatorPos = new ArrayList();
				bool nextCharIsLiteral = false;
				bool inString1 = false;
				bool inString2 = false;

				int formatLen = format.Length;
				for (int i = 0; i < formatLen; ++i)
				{
					char c = format[i];

					if (nextCharIsLiteral)
					{
						nextCharIsLiteral = false;
					}
					else if (c == '\\')
					{
						nextCharIsLiteral = true;
					}
					else if (inString1)
					{
						if (c == '\'') inString1 = false;
					}
					else if (inString2)
					{
						if (c == '\"') inString2 = false;
					}
					else
					{
						// Both '0' and '#' count toward the maximum. Before '.', the minimum grows
						// at the first '0' and at every placeholder after it, so "#,##0" gives a
						// minimum of 1 and a maximum of 4.
						if (c == '0' || c == '#')
						{
							if (firstDigitPos == -1)
								firstDigitPos = i;
							if (decimalSeparatorPos == -1)
							{
								lastIntDigitPos = i;
								if (c == '0' || _minIntDigitCount != 0)
									_minIntDigitCount++;
								_maxIntDigitCount++;
							}
							else
							{
								// After '.', the minimum becomes the index of the last '0'; for
								// example, "0.#0#" gives a minimum of 2 and a maximum of 3.
								_maxDecDigitCount++;
								if (c == '0') _minDecDigitCount = _maxDecDigitCount;
							}
							lastDigitPos = i;
						}
						else if (c == ',')
						{
							// Only commas after the first placeholder and before '.' matter for
							// grouping or scaling.
							if (firstDigitPos != -1 && decimalSeparatorPos == -1)
							{
								groupSeparatorPos.Add(i);
							}
						}
						else if (c == '.')
						{
							if (decimalSeparatorPos == -1)
								decimalSeparatorPos = i;
						}
						else if ((c == 'e' || c == 'E') && exponentPos == -1)
						{
							if (i < formatLen - 1)
							{
								char nextChar;
								nextChar = format[i + 1];
								if (nextChar == '0' || ((nextChar == '+' || nextChar == '-') && i < formatLen - 2 && format[i + 2] == '0'))
								{
									exponentPos = i;
									string expPrefix = format.Substring(i, 1);
									i++;
									if (format[i] == '0')
									{
										_positiveExponentPrefix = expPrefix;
										_negativeExponentPrefix = expPrefix + negativeSign;
									}
									else
									{
										if (format[i] == '+')
											_positiveExponentPrefix = expPrefix + positiveSign;
										else
											_positiveExponentPrefix = expPrefix;
										_negativeExponentPrefix = expPrefix + negativeSign;
										i++;
									}
									while (i < formatLen && format[i] == '0')
									{
										_minExpDigitCount++;
										i++;
									}
								}
							}
						}
						else if (c == '\'')
							inString1 = true;
						else if (c == '"')
							inString2 = true;
						else if (c == '%')
							percent = true;
					}
				}

				// Insertions below go into this copy, so the positions recorded from the original
				// format stay valid.
				StringBuilder form = new StringBuilder(format);

				_exponentPartAllowable = exponentPos != -1;

				// A separator with no placeholder after it, as in "0.", gives no decimal part.
				if (decimalSeparatorPos != -1 && lastDigitPos > decimalSeparatorPos)
				{
					if (percent)
						_decimalSeparator = nfi.PercentDecimalSeparator;
					else
						_decimalSeparator = nfi.NumberDecimalSeparator;
					_decimalPartAllowable = true;
				}
				else
				{
					_decimalPartAllowable = false;
				}

				if (percent)
				{
					_scaleShift = 2;
				}

				if (firstDigitPos != -1)
				{
					// A comma strictly between the first and the last integer placeholder turns on
					// grouping by 3 with the culture separator. Each comma right after the last
					// integer placeholder, and before any '.', divides the value by 1000. "#,##0,"
					// therefore groups by 3 and sets _scaleShift to -3.
					if (!_decimalPartAllowable || firstDigitPos < decimalSeparatorPos)
					{
						foreach (int pos in groupSeparatorPos)
						{
							if (pos > firstDigitPos && pos < lastIntDigitPos)
							{
								_groupSizes = new int[] { 3 };
								_groupSeparator = percent ? nfi.PercentGroupSeparator : nfi.NumberGroupSeparator;
							}
							else if (pos > lastIntDigitPos)
							{
								if (!_decimalPartAllowable || pos < decimalSeparatorPos)
									_scaleShift -= 3;
							}
						}
						if (_groupSizes == null) _groupSizes = new int[] { 0 };
					}
				}

				// With no integer placeholders, as in ".00" without an exponent, a '#' is inserted
				// before the separator. The second pass then emits one optional integer slot with
				// no upper limit.
				if (_maxIntDigitCount == 0)
				{
					if (_decimalPartAllowable && !_exponentPartAllowable)
					{
						_minIntDigitCount = 0;
						_maxIntDigitCount = int.MaxValue;
						form.Insert(decimalSeparatorPos, '#');
					}
					_groupSizes = new int[] { 0 };
				}

				// With an exponent, the number of integer digits is fixed, so the minimum equals
				// the maximum.
				if (_exponentPartAllowable)
				{
					_minIntDigitCount = _maxIntDigitCount;
				}

				// When the sign is given as leading, it is prepended to the copy as ordinary text.
				// Otherwise a negative sign counts as leading only if it appears before the first
				// placeholder, the separator and the exponent.
				if (_precededByMinus)
				{
					form.Insert(0, negativeSign);
				}
				else
				{
					int posMinus = format.IndexOf(negativeSign);
					_precededByMinus = (posMinus != -1 && (firstDigitPos == -1 || posMinus < firstDigitPos) && (decimalSeparatorPos == -1 || posMinus < decimalSeparatorPos) && (exponentPos == -1 || posMinus < exponentPos));
				}

				// Second pass: both placeholder kinds become a '0' slot, tagged as integer or
				// decimal by whether a '.' has been seen. '.' and ',' emit nothing, '%' emits the
				// culture percent symbol, and quoted or escaped characters become literals.
				// "#,##0.00" yields _format "000000" and map "111122".
				formatLen = form.Length;
				if (formatLen > 0)
				{
					nextCharIsLiteral = false;
					inString1 = false;
					inString2 = false;
					bool inIntegerPart = true;
					exponentPos = -1;
					for (int i = 0; i < formatLen; ++i)
					{
						char c = form[i];

						if (nextCharIsLiteral)
						{
							nextCharIsLiteral = false;
							_format.Append(c);
							_formatMap.Append(Literal);
						}
						else if (c == '\\')
						{
							nextCharIsLiteral = true;
						}
						else if (inString1)
						{
							if (c == '\'') 
							{
								inString1 = false;
							}
							else
							{
								_format.Append(c);
								_formatMap.Append(Literal);
							}
						}
						else if (inString2)
						{
							if (c == '\"') 
							{
								inString2 = false;
							}
							else
							{
								_format.Append(c);
								_formatMap.Append(Literal);
							}
						}
						else if (c == '\'')
						{
							inString1 = true;
						}
						else if (c == '\"')
						{
							inString2 = true;
						}
						else if (c == '0' || c == '#')
						{
							_format.Append('0');
							if (inIntegerPart)
								_formatMap.Append(IntDigit);
							else
								_formatMap.Append(DecDigit);
						}
						else if ((c == 'e' || c == 'E') && exponentPos == -1 && i < formatLen - 1 &&
							(form[i + 1] == '0' || ((form[i + 1] == '+' || form[i + 1] == '-') && i < (formatLen - 2) && form[i + 2] == '0')))
						{
							// e[+|-]00..0
							exponentPos = i;
							// The run "e", optional sign and zeros collapses to one Exponent slot.
							i++;
							if (form[i] != '0')
								i++;
							while (i < formatLen && form[i] == '0')
								i++;

							_format.Append('0');
							_formatMap.Append(Exponent);
							// The decrement, together with continue, cancels the loop's ++i, so
							// the character right after the exponent zeros is still processed.
							i--;
							continue;
						}
						else if (c == '.')
						{
							inIntegerPart = false;
						}
						else if (c == '%')
						{
							// One Literal map entry is added per character of the percent symbol,
							// so the map stays aligned with _format.
							_format.Append(_nfi.PercentSymbol);
							_formatMap.Append('0', _nfi.PercentSymbol.Length);
						}
						else if (c != ',')
						{
							// Any other unquoted character, such as a space or a currency sign,
							// becomes a literal.
							_format.Append(c);
							_formatMap.Append('0');
						}
					}
				}
			}
		}

		#region Auxiliary

		/// <summary>
		/// Adds one required integer slot with no upper limit; standard formats leave it to the
		/// user to extend the integer part.
		/// </summary>
		private void AddIntegerPart()
		{
			_format.Append("0");
			_formatMap.Append(IntDigit);
			_minIntDigitCount = 1;
			_maxIntDigitCount = int.MaxValue;
		}

		/// <summary>
		/// A precision of 0 or less disables the decimal part and leaves the separator unset.
		/// </summary>
		private void AddDecimalPart(int precision, string separator)
		{
			if (precision > 0)
			{
				_format.Append('0', precision);
				_formatMap.Append(DecDigit, precision);
				_minDecDigitCount = precision;
				_maxDecDigitCount = precision;
				_decimalPartAllowable = true;
				_decimalSeparator = separator;
			}
			else
				_decimalPartAllowable = false;
		}

		/// <summary>
		/// Combines the case letter with the culture's sign strings, so both prefixes always carry
		/// an explicit sign.
		/// </summary>
		private void SetEPrefix(bool lowerCase)
		{
			if (lowerCase)
			{
				_positiveExponentPrefix = "e" + _nfi.PositiveSign;
				_negativeExponentPrefix = "e" + _nfi.NegativeSign;
			}
			else
			{
				_positiveExponentPrefix = "E" + _nfi.PositiveSign;
				_negativeExponentPrefix = "E" + _nfi.NegativeSign;

			}
		}

		/// <summary>
		/// Prepends the culture's negative sign as a literal and marks it as leading; this is used
		/// by 'd', 'e', 'f', 'g' and 'r'.
		/// </summary>
		private void AddMinusIfNegative(bool isNegative)
		{
			if (isNegative)
			{
				_format.Insert(0, _nfi.NegativeSign);
				_formatMap.Insert(0, new string('0', _nfi.NegativeSign.Length));
				_precededByMinus = true;
			}
		}

		#endregion Auxiliary
	}
}
