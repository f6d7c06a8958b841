/*
 * Keeps the editing state of a numeric value shown as formatted text in an editable control, and
 * turns keys, clipboard actions and programmatic values into changes of that state. The
 * constructor splits the format into positive and negative sections. SetValue loads a value,
 * ApplyFormat fits its digits to the active section, and UpdateText renders the text together with
 * a map string that tags every displayed character by its role. Each edit runs LocateCursor to
 * turn the caret into a part and digit offset, changes the digit strings, calls RefreshNumber,
 * re-renders with UpdateText and restores the caret with PlaceCursor, so the map must be rebuilt
 * before the next caret lookup. Flag type converters and the event data for manual parsing follow.
 */
using System;

namespace C1.Win.GaldaZo
{
	#region NumericEditState
	/// <summary>
	/// The NumericEditState class handles numeric value parsing and conversion
	/// to and from a string based on the format parameters.
	/// </summary>
	internal class NumericEditState	// numeric manager
	{
		// Map characters
		private const char MapLiteral = '0';			// Literal character
		/// <summary>
		/// These map tags, together with MapLiteral above, must stay distinct, because the edit
		/// paths compare map characters against them to find integer, fraction, exponent and
		/// separator positions.
		/// </summary>
		private const char MapInteger = '1';			// Integer digit
		private const char MapFraction = '2';			// Fraction digit
		private const char MapExponentSign = '3';		// Exponent symbol or sign
		private const char MapExponentDigit = '4';		// Exponent digit
		private const char MapDecimalSeparator = '5';	// Decimal separator

		// Members
		private NumericInputController controller;		// The owning numeric input controller
		/// <summary>
		/// Supplies the culture, text, caret and selection; this class writes the text only through
		/// SetControlText.
		/// </summary>
		private EditableControl control;				// The edited control
		/// <summary>
		/// Read once from the control's culture in the constructor; the infinity, NaN and
		/// negative-sign symbols used below come from here.
		/// </summary>
		private System.Globalization.NumberFormatInfo numberFormat;	// The numeric format info
		private System.Type valueType;					// The numeric type
		/// <summary>
		/// Parse info built from the first format section; SetValue also takes IsHexadecimal from
		/// it for integer values of either sign.
		/// </summary>
		private NumberFormatter positiveFormat;			// The positive portion parse info structure
		/// <summary>
		/// Parse info for the second section, or for a copy of the first when no distinct negative
		/// section exists.
		/// </summary>
		private NumberFormatter negativeFormat;			// The negative portion parse info structure
		/// <summary>
		/// This flag and the next three mark a value with no digits. Every path that sets one of
		/// them calls Reset first, and HasNumber is false while any is set, so the digit state and
		/// the map are ignored.
		/// </summary>
		private bool isEmpty;							// Indicates if the display string is empty
		private bool isPositiveInfinity;				// Indicates if the value is positive infinity
		private bool isNegativeInfinity;				// Indicates if the value is negative infinity
		private bool isNaN;								// Indicates if the value is NaN
		/// <summary>
		/// Holds the integer, fraction and exponent digit strings that edits change; it is rendered
		/// only while HasNumber is true.
		/// </summary>
		private DigitNumber number;						// The current numeric value being parsed
		/// <summary>
		/// Switches between positiveFormat and negativeFormat whenever the sign changes, and
		/// supplies the template, separators and digit limits used for rendering and input.
		/// </summary>
		private NumberFormatter currentFormat;			// The current numeric info being used
		/// <summary>
		/// Rebuilt by UpdateText with exactly one tag per displayed character, so map indices and
		/// text indices coincide; it is not rebuilt for empty, infinite or NaN values.
		/// </summary>
		private string map;								// The current numeric map
		/// <summary>
		/// Set by ApplyFormat when fraction digits exist and by the separator key; UpdateText
		/// inserts the separator only while this is true.
		/// </summary>
		private bool showDecimalSeparator;				// Indicates if the decimal separator is shown
		/// <summary>
		/// Set by ApplyFormat when exponent digits exist and by InsertExponent; the exponent prefix
		/// is rendered only while this is true.
		/// </summary>
		private bool showExponent;						// Indicates if the exponent is shown
		/// <summary>
		/// Lets ValidateText accept text that this class writes itself.
		/// </summary>
		private bool settingText = false;				// Used to indicate programmatic setting of the Text property
		/// <summary>
		/// Set by OnKeyDown for the numeric keypad Decimal key, so the matching KeyPress character
		/// does not insert the separator a second time; every KeyDown clears it first.
		/// </summary>
		private bool decimalKeyPressed = false;			// Indicates that a decimal separator key was pressed during this run

		/// <summary>
		/// Together with partPosition this is the caret position in number terms. It is set by
		/// LocateCursor, DeleteRange and the insert paths and read by PlaceCursor; the value 3 left
		/// by Reset makes PlaceCursor fall through to the end of the number.
		/// </summary>
		private int currentPart;						// The current numeric part being modified:
														// 0: no numeric data, 1: integer, 2: fraction, 3: exponent

		private int partPosition;						// The digit offset of the cursor within the current numeric part
		/// <summary>
		/// Selection start captured by LocateCursor; the Delete key compares it with the position
		/// of the exponent sign.
		/// </summary>
		private int cursorPosition;						// The cursor position used to locate the current numeric part

		// Methods
		internal NumericEditState(NumericInputController owner, EditableControl galdaZoControl, System.Type dataType, string format)
		{
			controller = owner;
			control = galdaZoControl;
			numberFormat = control.GetCulture().NumberFormat;
			valueType = dataType;

			// format must be non-empty, since format[0] is read without a check.
			int length = format.Length;
			// A standard format is one letter followed by up to two digits: "N2", "e" and "G17"
			// qualify, while "N123" (length 4) and "#,##0.00" go on to section splitting.
			bool isStandard = (format[0] >= 'A' && format[0] <= 'Z' || (format[0] >= 'a' && format[0] <= 'z')) && (length == 1 || ((format[1] >= '0' && format[1] <= '9') && (length == 2 || ((format[2] >= '0' && format[2] <= '9') && length == 3))));

			string positive, negative;
			bool noNegativeSection = false;
			// Standard formats have no sections, so both parsers get the same string.
			if (isStandard)
			{
				positive = format;
				negative = format;
			}
			else
			{
				// The loop finds the first two ';' that are neither escaped with a backslash nor
				// inside single or double quotes, so "0';'0" stays one section.
				int firstSeparator = -1;
				int secondSeparator = -1;
				bool escaped = false;
				bool inSingleQuote = false;
				bool inDoubleQuote = false;

				for (int i = 0; i < format.Length; i++)
				{
					char ch = format[i];
					// The character after a backslash is skipped whatever it is, including a quote
					// or ';'.
					if (escaped)
					{
						escaped = false;
					}
					else if (ch == '\\')
					{
						escaped = true;
					}
					else if (inSingleQuote)
					{
						if (ch == '\'')
						{
							inSingleQuote = false;
						}
					}
					else if (inDoubleQuote)
					{
						if (ch == '"')
						{
							inDoubleQuote = false;
						}
					}
					else if (ch == '\'')
					{
						inSingleQuote = true;
					}
					else if (ch == '"')
					{
						inDoubleQuote = true;
					}
					else if (ch == ';')
					{
						if (firstSeparator == -1)
						{
							firstSeparator = i;
						}
						else
						{
							secondSeparator = i;
							break;
						}
					}
				}

				// Examples: "0.00" gives both parsers the whole string and sets noNegativeSection;
				// "0.00;(0.00)" splits at index 4; "0.00;;0" has firstSeparator 4 and
				// secondSeparator 5, so negativeLength is 0 and the negative section reuses the
				// positive one.
				if (secondSeparator == -1)
				{
					if (firstSeparator == -1)
					{
						positive = format;
						negative = format;
						noNegativeSection = true;
					}
					else
					{
						positive = format.Substring(0, firstSeparator);
						negative = format.Substring(firstSeparator + 1);
					}
				}
				else
				{
					// With two separators, the negative section is only the text between them.
					positive = format.Substring(0, firstSeparator);
					int negativeLength = secondSeparator - firstSeparator - 1;
					if (negativeLength == 0)
					{
						negative = positive;
						noNegativeSection = true;
					}
					else
					{
						negative = format.Substring(firstSeparator + 1, negativeLength);
					}
				}
			}

			positiveFormat = new NumberFormatter(positive, isStandard, false, valueType, numberFormat, false);
			// The negative parser learns through noNegativeSection whether its section is a copy
			// of the positive one.
			negativeFormat = new NumberFormatter(negative, isStandard, true, valueType, numberFormat, noNegativeSection);
			// When the positive section yields PrecededByMinus, the positive parser drops it, and
			// the negative parser keeps it only if it shares the positive section; with a distinct
			// negative section its flag is cleared as well.
			if (positiveFormat.PrecededByMinus)
			{
				positiveFormat.PrecededByMinus = false;
				negativeFormat.PrecededByMinus = noNegativeSection;
			}
		}

		internal void Reset()
		{
			// Reset clears only the flags, the format choice and the caret offsets; number and map
			// are left untouched, so callers either set a flag or build a new number before
			// rendering.
			isEmpty = false;
			isPositiveInfinity = false;
			isNegativeInfinity = false;
			isNaN = false;
			currentFormat = positiveFormat;
			showDecimalSeparator = false;
			showExponent = false;
			// Part 3 with offset 0 makes PlaceCursor aim at the end of the exponent, then the end
			// of the fraction, then the spot after the last integer digit, whichever exists.
			currentPart = 3; // exponent
			partPosition = 0;
		}

        internal void SetValue(object c)
        {
            // Each branch below unboxes c with a cast to valueType, so c must be null, DBNull or
            // boxed as exactly that type; a boxed int passed for a long, for example, throws
            // InvalidCastException.
            Reset();

            if (InternalUtils.IsNullOrDBNull(c))	// DBNull
            {
                // number keeps its previous contents here; it is ignored while isEmpty is set.
                isEmpty = true;
            }
            else if (valueType == typeof(decimal))
            {
                decimal decimalValue = (decimal)c;
                number = new DigitNumber(decimalValue);
                // The sign picks the format section before ApplyFormat runs, because the padding
                // and skip counts are read from the chosen section.
                if (decimalValue < 0)
                {
                    currentFormat = negativeFormat;
                }
                else
                {
                    currentFormat = positiveFormat;
                }
                ApplyFormat();
            }
            else if (valueType == typeof(double))
            {
                double doubleValue = (double)c;
                // Infinity and NaN only set a flag; no digits are built, and UpdateText shows the
                // culture symbol instead.
                if (double.IsPositiveInfinity(doubleValue))
                {
                    isPositiveInfinity = true;
                }
                else if (double.IsNegativeInfinity(doubleValue))
                {
                    isNegativeInfinity = true;
                }
                else if (double.IsNaN(doubleValue))
                {
                    isNaN = true;
                }
                else
                {
                    number = new DigitNumber(doubleValue);
                    if (doubleValue < 0)
                    {
                        currentFormat = negativeFormat;
                    }
                    else
                    {
                        currentFormat = positiveFormat;
                    }
                    ApplyFormat();
                }
            }
            else if (valueType == typeof(float))
            {
                float floatValue = (float)c;
                if (float.IsPositiveInfinity(floatValue))
                {
                    isPositiveInfinity = true;
                }
                else if (float.IsNegativeInfinity(floatValue))
                {
                    isNegativeInfinity = true;
                }
                else if (float.IsNaN(floatValue))
                {
                    isNaN = true;
                }
                else
                {
                    // The float is widened to double, so its digits come from the double form of
                    // the value.
                    number = new DigitNumber((double)floatValue);
                    if (floatValue < 0)
                    {
                        currentFormat = negativeFormat;
                    }
                    else
                    {
                        currentFormat = positiveFormat;
                    }
                    ApplyFormat();
                }
            }
            else
            {
                // Integer types are split into a sign and an unsigned magnitude; a type not listed
                // here leaves magnitude at 0 and shows zero.
                bool negative = false;
                ulong magnitude = 0;

                if (valueType == typeof(byte))
                {
                    magnitude = (byte)c;
                }
                else if (valueType == typeof(ushort))
                {
                    magnitude = (ushort)c;
                }
                else if (valueType == typeof(uint))
                {
                    magnitude = (uint)c;
                }
                else if (valueType == typeof(ulong))
                {
                    magnitude = (ulong)c;
                }
                else if (valueType == typeof(sbyte))
                {
                    sbyte sbyteValue = (sbyte)c;
                    if (sbyteValue < 0)
                    {
                        negative = true;
                        // For hexadecimal formats the magnitude is the two's complement bit
                        // pattern, so -1 becomes 255 (FF); -128 gives 128 by either route.
                        if (positiveFormat.IsHexadecimal || sbyteValue == -128)
                        {
                            magnitude = (byte)sbyteValue;
                        }
                        else
                        {
                            magnitude = (ulong)(-sbyteValue);
                        }
                    }
                    else
                    {
                        magnitude = (ulong)(sbyteValue);
                    }
                }
                else if (valueType == typeof(short))
                {
                    short shortValue = (short)c;
                    if (shortValue < 0)
                    {
                        negative = true;
                        if (positiveFormat.IsHexadecimal || shortValue == -32768)
                        {
                            magnitude = (ushort)shortValue;
                        }
                        else
                        {
                            magnitude = (ulong)(-shortValue);
                        }
                    }
                    else
                    {
                        magnitude = (ulong)(shortValue);
                    }
                }
                else if (valueType == typeof(int))
                {
                    int intValue = (int)c;
                    if (intValue < 0)
                    {
                        negative = true;
                        // For Int32.MinValue, -intValue overflows back to MinValue in an unchecked
                        // context, while (uint)intValue gives 2147483648, the true magnitude;
                        // Int64.MinValue is handled the same way below.
                        if (positiveFormat.IsHexadecimal || intValue == Int32.MinValue)
                        {
                            magnitude = (uint)intValue;
                        }
                        else
                        {
                            magnitude = (ulong)(-intValue);
                        }
                    }
                    else
                    {
                        magnitude = (ulong)(intValue);
                    }
                }
                else if (valueType == typeof(long))
                {
                    long longValue = (long)c;
                    if (longValue < 0)
                    {
                        negative = true;
                        if (positiveFormat.IsHexadecimal || longValue == Int64.MinValue)
                        {
                            magnitude = (ulong)longValue;
                        }
                        else
                        {
                            magnitude = (ulong)(-longValue);
                        }
                    }
                    else
                    {
                        magnitude = (ulong)(longValue);
                    }
                }

                // The hex flag comes from the positive section whatever the sign, and later edits
                // keep it through RefreshNumber.
                number = new DigitNumber(magnitude, negative, positiveFormat.IsHexadecimal);
                if (negative)
                {
                    currentFormat = negativeFormat;
                }
                else
                {
                    currentFormat = positiveFormat;
                }
                ApplyFormat();
            }

            // Runs on every branch, so null, infinity and NaN also replace the control text.
            UpdateText();
        }

		internal object GetValue()
		{
			// Empty wins over the type and gives DBNull even for value types; the infinity and NaN
			// flags become values only for double and float, and every other case goes through
			// number.ConvertTo.
			if (isEmpty)
			{
				return System.DBNull.Value;
			}
			if (valueType == typeof(double))
			{
				if (isPositiveInfinity)
				{
					return Double.PositiveInfinity;
				}
				if (isNegativeInfinity)
				{
					return Double.NegativeInfinity;
				}
				if (isNaN)
				{
					return Double.NaN;
				}
			}
			if (valueType == typeof(float))
			{
				if (isPositiveInfinity)
				{
					return Single.PositiveInfinity;
				}
				if (isNegativeInfinity)
				{
					return Single.NegativeInfinity;
				}
				if (isNaN)
				{
					return Single.NaN;
				}
			}
			return number.ConvertTo(valueType);
		}

		private void ApplyGeneralFormat(DigitNumber c, int e)
		{
			// e is the precision in digits. When DecimalPoint lies between -3 and e, the number
			// keeps fixed notation with Offset e - DecimalPoint and no exponent digits; otherwise
			// it gets Offset e - 1 and ExponentDigitCount exponent digits. With e = 6,
			// DecimalPoint 2 gives Offset 4 and Extent 0, and DecimalPoint 9 gives Offset 5 with
			// an exponent. Offset plays the role that FractionDigits plays in the fixed branch of
			// ApplyFormat.
			if (c.DecimalPoint <= e && c.DecimalPoint >= -3)
			{
				currentFormat.Offset = e - c.DecimalPoint;
				currentFormat.Extent = 0;
			}
			else
			{
				currentFormat.Offset = e - 1;
				currentFormat.Extent = currentFormat.ExponentDigitCount;
			}
			c.FormatDigits(currentFormat);
		}

		internal void ApplyFormat()
		{
			// Needs number and currentFormat already set for the value's sign; the padding and
			// skip counts are reset from the section on every call, before FormatDigits reads
			// them.
			currentFormat.PaddingCount = currentFormat.MinIntegerDigits;
			currentFormat.SkipCount = currentFormat.LastZeroPosition;

			// 'g' and 'r' pass the section's ExponentDigits as the precision; any other code
			// formats with the section's fraction digit count directly.
			if (currentFormat.FormatCode == 'g')		// General
			{
				ApplyGeneralFormat(number, currentFormat.ExponentDigits);
			}
			else if (currentFormat.FormatCode == 'r')
			{
				// For 'r' the copy is formatted at the plain precision first. If that changes the
				// value, the original is formatted again with two more digits; otherwise the
				// formatted copy replaces number.
				DigitNumber copy = number.Clone();	// A standard copy won't do, need deep copy because values may differ when scientific rounding is used
				ApplyGeneralFormat(copy, currentFormat.ExponentDigits);
				if (!copy.IsSameValue(number))
				{
					ApplyGeneralFormat(number, currentFormat.ExponentDigits + 2);	// Scientific kicks in only 2 numbers after the precision
				}
				else
				{
					number = copy;
				}
			}
			else
			{
				currentFormat.Offset = currentFormat.FractionDigits;
				currentFormat.Extent = currentFormat.ExponentDigitCount;
				number.FormatDigits(currentFormat);
			}
			// Both are derived from the formatted digits, so a value without fraction digits hides
			// the separator and one without exponent digits hides the exponent.
			showDecimalSeparator = number.FractionDigits.Length > 0;
			showExponent = number.ExponentDigits.Length > 0;
		}

		internal void UpdateText()
		{
			// Non-numbers replace the text without touching map, which keeps the last number
			// rendering; LocateCursor and PlaceCursor check HasNumber before reading it.
			if (!HasNumber())
			{
				if (isEmpty)	// Null value passed to data setter
				{
					SetControlText("");
					return;
				}

				if (isPositiveInfinity)
				{
					SetControlText(numberFormat.PositiveInfinitySymbol);
					return;
				}

				if (isNegativeInfinity)
				{
					SetControlText(numberFormat.NegativeInfinitySymbol);
					return;
				}

				SetControlText(numberFormat.NaNSymbol);
				return;
			}

			// The display template and its mask are walked with one shared index, so both must
			// have equal length; every insert or removal below is applied to both builders to keep
			// them aligned.
			System.Text.StringBuilder text = new System.Text.StringBuilder(currentFormat.DisplayBuffer.ToString());
			System.Text.StringBuilder mapBuilder = new System.Text.StringBuilder(currentFormat.MaskBuffer.ToString());
			int groupIndex = 0;
			int groupCounter = 0;					// Group counter
			// The counter starts one above the first group size because it is decremented before
			// each digit, and a separator goes to the right of the digit that brings it to zero.
			// With sizes {3}, "1234" becomes "1,234"; with sizes {3,2}, "1234567" becomes
			// "12,34,567". An empty size list or a first size of 0 leaves the counter below zero,
			// so no separator is ever inserted.
			if (currentFormat.GroupSizes.Length > 0 && currentFormat.GroupSizes[0] > 0)
			{
				groupCounter = currentFormat.GroupSizes[0] + 1;		// Algorithm starts from end, so it's best not to hard-code it
			}
			int digitIndex = number.IntegerDigits.Length;
			int pos = text.Length;
			int firstDigit = -1;

			// Walking right to left means inserts and removals at or after pos never shift the
			// positions still to be visited; integer slots with no digit left are removed.
			while (pos > 0)
			{
				pos--;
				if (mapBuilder[pos] == MapInteger)
				{
					if (digitIndex > 0)
					{
						groupCounter--;
						if (groupCounter == 0)
						{
							text.Insert(pos + 1, currentFormat.GroupSeparator);
							mapBuilder.Insert(pos + 1, new String(MapLiteral, currentFormat.GroupSeparator.Length));
							// Once the list is used up, the last group size repeats for all
							// further groups.
							if (groupIndex != currentFormat.GroupSizes.Length - 1)
							{
								groupIndex++;
							}
							groupCounter = currentFormat.GroupSizes[groupIndex];
						}
						digitIndex--;
						text[pos] = number.IntegerDigits[digitIndex];
						firstDigit = pos;
					}
					else
					{
						text.Remove(pos, 1);
						mapBuilder.Remove(pos, 1);
					}
				}
			}

			// Digits beyond the template's integer slots are inserted in front of the leftmost
			// placed digit, with grouping continued; this runs only when at least one slot
			// received a digit.
			if (firstDigit >= 0)
			{
				while (digitIndex > 0)
				{
					groupCounter--;
					if (groupCounter == 0)
					{
						text.Insert(firstDigit, currentFormat.GroupSeparator);
						mapBuilder.Insert(firstDigit, new String(MapLiteral, currentFormat.GroupSeparator.Length));
						if (groupIndex != currentFormat.GroupSizes.Length - 1)
						{
							groupIndex++;
						}
						groupCounter = currentFormat.GroupSizes[groupIndex];
					}
					digitIndex--;
					text.Insert(firstDigit, number.IntegerDigits[digitIndex]);
					mapBuilder.Insert(firstDigit, MapInteger);
				}
			}

			// A second, left-to-right pass fills the fraction slots and expands the exponent slot;
			// pos advances only past characters that are kept.
			digitIndex = 0;
			pos = 0;
			int fractionLength = number.FractionDigits.Length;
			bool insertSeparator = showDecimalSeparator;

			while (pos < text.Length)
			{
				if (mapBuilder[pos] == MapFraction)
				{
					// The separator goes in before the first fraction slot even when no fraction
					// digit follows, which keeps "12." visible after the separator key.
					if (insertSeparator)	// Insert the decimal separator before the first fraction digit
					{
						insertSeparator = false;
						text.Insert(pos, currentFormat.DecimalSeparator);
						int separatorLength = currentFormat.DecimalSeparator.Length;
						mapBuilder.Insert(pos, new String(MapDecimalSeparator, separatorLength));
						pos += separatorLength;
					}
					if (digitIndex < fractionLength)
					{
						text[pos] = number.FractionDigits[digitIndex];
						digitIndex++;
						pos++;
					}
					else
					{
						// Removing shifts the next character into pos, so pos is not advanced.
						text.Remove(pos, 1);
						mapBuilder.Remove(pos, 1);
					}
				}
				else if (mapBuilder[pos] == MapExponentSign)
				{
					// The single exponent slot is replaced by the positive or negative prefix,
					// tagged as exponent sign, followed by the exponent digits; with showExponent
					// false and no digits, nothing of it remains.
					text.Remove(pos, 1);		// Remove the exponent symbol from the map
					mapBuilder.Remove(pos, 1);

					int exponentLength = number.ExponentDigits.Length;
					if (showExponent && !number.IsExponentNegative)
					{
						text.Insert(pos, currentFormat.PositiveExponentPrefix);
						mapBuilder.Insert(pos, new String(MapExponentSign, currentFormat.PositiveExponentPrefix.Length));
						pos += currentFormat.PositiveExponentPrefix.Length;
					}
					else if (showExponent && number.IsExponentNegative)
					{
						text.Insert(pos, currentFormat.NegativeExponentPrefix);
						mapBuilder.Insert(pos, new String(MapExponentSign, currentFormat.NegativeExponentPrefix.Length));
						pos += currentFormat.NegativeExponentPrefix.Length;
					}
					if (exponentLength > 0)
					{
						text.Insert(pos, number.ExponentDigits);
						mapBuilder.Insert(pos, new String(MapExponentDigit, exponentLength));
						pos += exponentLength;
					}
				}
				else
				{
					pos++;
				}
			}
			// Stored only after both passes, so map and text match character for character.
			map = mapBuilder.ToString();
			SetControlText(text.ToString());
		}

		internal void SetControlText(string c)
		{
			// The previous value is restored rather than false, so a nested call cannot clear the
			// flag early, and finally restores it even if SetText throws.
			bool previous = settingText;
			settingText = true;
			try
			{
				control.SetText(c);
			}
			finally
			{
				settingText = previous;
			}
		}

		private bool HasNumber()
		{
			return !isEmpty && !isPositiveInfinity && !isNegativeInfinity && !isNaN;
		}

		private void LocateCursor()
		{
			// Turns the selection start into a part and a digit offset. Integer and exponent
			// offsets count digits to the right of the caret, and fraction offsets count digits to
			// its left, so an offset stays valid when digits change on its other side. With text
			// "1,234.56" (map "10111522"), a caret at 3 gives integer offset 2 and a caret at 7
			// gives fraction offset 1.
			if (HasNumber())
			{
				cursorPosition = control.GetSelectionStart();
				partPosition = 0;

				int index;
				if (cursorPosition > 0)
				{
					// A caret just after an exponent sign or digit belongs to the exponent; the
					// offset counts exponent digits from the caret to the end of that run.
					if (map[cursorPosition - 1] == MapExponentDigit || map[cursorPosition - 1] == MapExponentSign) // cursor at end of exponent
					{
						index = cursorPosition;
						currentPart = 3;
						while (index < map.Length && (map[index] == MapExponentDigit || map[index] == MapExponentSign)) // count following positions in exponent
						{
							if (map[index] == MapExponentDigit)
							{
								partPosition++;
							}
							index++;
						}
						return;
					}
				}

				// Any caret after the decimal separator is in the fraction; every other caret,
				// including one before the separator, is in the integer part.
				int separator = map.IndexOf(MapDecimalSeparator);
				if (separator != -1 && separator < cursorPosition)	// cursor after fraction decimal separator
				{
					currentPart = 2;
					separator++;
					while (separator < cursorPosition)	// count preceding positions in the decimal fraction
					{
						if (map[separator] == MapFraction)
						{
							partPosition++;
						}
						separator++;
					}
					return;
				}
				currentPart = 1;
				if (separator == -1)
				{
					// Without a separator the count starts at the end of the map; only integer
					// tags are counted, so group separators and literals do not change the offset.
					separator = map.Length;
				}
				separator--;
				while (separator >= cursorPosition)
				{
					if (map[separator] == MapInteger)
					{
						partPosition++;
					}
					separator--;
				}
			}
			else
			{
				// Non-numbers get part 0, which makes the edit paths skip their digit changes.
				currentPart = 0;
				partPosition = -1;
				cursorPosition = 0;
			}
		}

		private void PlaceCursor()
		{
			// Inverts LocateCursor after a re-render, falling back from exponent to fraction to
			// integer part when the target part is not shown. Without digits the whole text is
			// selected, so the next key replaces it through ResetIfReplacingAll.
			if (!HasNumber())
			{
				control.SelectAll();
				return;
			}
			if (currentPart == 0)
			{
				currentPart = 3;
				partPosition = 0;
			}
			int index;
			if (currentPart == 3)
			{
				// The caret starts after the last exponent digit, or after the sign when there are
				// no digits, and steps left one position per offset, stopping at the sign.
				index = map.LastIndexOf(MapExponentDigit);
				if (index == -1)
				{
					index = map.LastIndexOf(MapExponentSign);
				}
				if (index != -1)
				{
					while (partPosition > 0 && index >= 0 && map[index] == MapExponentDigit)	// There can be missing characters, skip those
					{
						partPosition--;
						index--;
					}
					control.SetSelection(index + 1, 0);
					return;
				}
				// No exponent is shown: Int32.MaxValue asks for the end of the fraction.
				currentPart = 2;
				partPosition = Int32.MaxValue;
			}
			int lastFraction;
			if (currentPart == 2)
			{
				index = map.IndexOf(MapFraction);
				if (index != -1)
				{
					lastFraction = index;
					// Steps over partPosition fraction tags from the first one; running off the
					// end of the map puts the caret right after the last fraction digit found.
					while (partPosition > 0)
					{
						index++;
						if (index == map.Length)
						{
							index = lastFraction + 1;
							break;
						}
						if (map[index] == MapFraction)
						{
							partPosition--;
							lastFraction = index;
						}
					}
					control.SetSelection(index, 0);
					return;
				}
				// A shown separator with no fraction digits puts the caret right after it.
				index = map.IndexOf(MapDecimalSeparator);
				if (index != -1)
				{
					control.SetSelection(index + 1, 0);
					return;
				}
				currentPart = 1;
				partPosition = 0;
			}
			// With no integer digits shown, the caret goes after the leading literals of the
			// format mask, not of the rendered map.
			index = map.LastIndexOf(MapInteger);
			if (index == -1)
			{
				index = 0;
				while (index < currentFormat.MaskBuffer.Length && currentFormat.MaskBuffer[index] == MapLiteral)
				{
					index++;
				}
				control.SetSelection(index, 0);
				return;
			}
			// Offset 0 puts the caret after the last integer digit, and offset 1 just before it.
			if (partPosition <= 1)
			{
				control.SetSelection(index - partPosition + 1, 0);
				return;
			}
			// Larger offsets walk left counting only integer tags, so group separators are
			// skipped. Offset 2 in map "10111522" starts at the last integer tag, index 4, and
			// ends at 3, between "2" and "3".
			int target = index;
			partPosition--;
			index--;
			while (index >= 0)
			{
				if (map[index] == MapInteger)
				{
					target = index;
					partPosition--;
					if (partPosition == 0)
					{
						break;
					}
				}
				index--;
			}
			control.SetSelection(target, 0);
		}

		private void RefreshNumber()
		{
			// For hex digits the sign comes from the top bit of the value type's width, so "FF" is
			// negative for sbyte and "7F" is not; unsigned types keep the stored sign.
			// IntegerDigits must fit in a ulong here, since ulong.Parse throws OverflowException
			// otherwise.
			if (number.IsHex && number.IntegerDigits.Length > 0)
			{
				ulong hexValue = ulong.Parse(number.IntegerDigits, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
				if (valueType == typeof(sbyte))
				{
					number.IsNegative = (byte)(hexValue) > 127;
				}
				else if (valueType == typeof(short))
				{
					number.IsNegative = (ushort)(hexValue) > 32767;
				}
				else if (valueType == typeof(int))
				{
					number.IsNegative = (uint)(hexValue) > 2147483647;
				}
				else if (valueType == typeof(long))
				{
					number.IsNegative = hexValue > 9223372036854775807;
				}
			}
			// The number is rebuilt from its own strings and flags, and the new instance replaces
			// the edited one.
			number = new DigitNumber(number.IsNegative, number.IntegerDigits, number.FractionDigits, number.ExponentDigits, number.IsExponentNegative, number.IsHex, number.Scale);
		}

        private void ToggleSign(bool c, bool e)
        {
            // c forces a toggle; otherwise the sign changes only when it differs from e, where e
            // true asks for negative. So '-' (false, true) negates a positive value and leaves a
            // negative one alone, '+' (false, false) makes a value positive, and F9 (true, false)
            // always flips it. Inside the exponent, the exponent's sign changes instead of the
            // number's.
            LocateCursor();
            
            if (currentPart == 0)
            {
                return;
            }

            if (currentPart == 3)
            {
                if (!c && !(number.IsExponentNegative ^ e))
                {
                    return;
                }
                number.IsExponentNegative = !number.IsExponentNegative;
                RefreshNumber();
            }
            else
            {
                if (currentPart == 1 || currentPart == 2)
                {
                    if (!c && !(number.IsNegative ^ e))
                    {
                        return;
                    }
                    number.NegateFor(valueType);
                    // The format section follows the new sign, so the negative pattern is used for
                    // negative values.
                    if (number.IsNegative)
                    {
                        currentFormat = negativeFormat;
                    }
                    else
                    {
                        currentFormat = positiveFormat;
                    }
                    // Nonzero hex values are reformatted after negation; other values keep their
                    // digits and are only re-rendered.
                    if (number.IsHex && !number.IsZero)
                    {
                        ApplyFormat();
                    }
                }
            }

            UpdateText();
            PlaceCursor();
        }

        private void InsertDecimalSeparator()
        {
            // A fresh empty number replaces the value when everything is selected or no number
            // exists. Pressing the separator again while one is shown clears the fraction digits,
            // so "12.34" becomes "12." with the caret after the separator.
            ResetIfReplacingAll(control.GetSelectionStart(), control.GetSelectionLength());
            if (currentFormat.HasDecimalPoint && currentPart < 2)
            {
                currentPart = 2;
                partPosition = 0;
                if (showDecimalSeparator)
                {
                    number.FractionDigits = "";
                    RefreshNumber();
                }
                else
                {
                    showDecimalSeparator = true;
                }
                UpdateText();
                PlaceCursor();
            }
        }

        private bool IsKeyEnabled(NumericInputKeyFlags c)
        {
            // Every bit of c must be set in the controller's KeyFlags, so a combined flag needs
            // all of its bits.
            return (controller.KeyFlags & c) == c;
        }

        internal void OnKeyDown(System.Windows.Forms.KeyEventArgs c)
        {
            // Only cases that break reach Handled = true; those that return, including Home, End
            // and unlisted keys, are left to the control. Up, Down, PageUp and PageDown are marked
            // handled without any change.
            decimalKeyPressed = false;
            switch (c.KeyCode)
            {
                case System.Windows.Forms.Keys.PageUp:
                case System.Windows.Forms.Keys.PageDown:
                case System.Windows.Forms.Keys.Up:
                case System.Windows.Forms.Keys.Down:
                    break;
                case System.Windows.Forms.Keys.Left:
                    // Left moves the caret to just after the nearest non-literal character on its
                    // left, or before that character if the caret was already there. It repeats
                    // while the landing spot is the start of a decimal separator or exponent sign
                    // preceded by a literal, or the middle of a multi-character one. From caret 2
                    // in map "10111522" it moves to 1, then to 0.
                    if (!HasNumber())
                    {
                        return;
                    }
                    int leftStart = control.GetSelectionStart();
                    int leftTarget;
                    while (true)
                    {
                        leftTarget = 0;
                        for (int i = leftStart - 1; i >= 0; i--)    // Move until reaching a non-missing char next to the current position
                        {
                            if (map[i] != MapLiteral)
                            {
                                leftTarget = i + 1;
                                if (leftTarget == leftStart)
                                {
                                    leftTarget--;    // Position before non-missing char
                                }
                                break;
                            }
                        }
                        leftStart = leftTarget;
                        if (leftTarget <= 0)
                        {
                            break;          // Start reached
                        }
                        if (map[leftTarget] == MapDecimalSeparator)  // Skip past missing characters
                        {
                            if (map[leftTarget - 1] == MapLiteral)
                            {
                                continue;
                            }
                            if (map[leftTarget - 1] == MapDecimalSeparator)
                            {
                                continue;
                            }
                        }
                        if (map[leftTarget] == MapExponentSign && (map[leftTarget - 1] == MapLiteral || map[leftTarget - 1] == MapExponentSign))
                        {
                            continue;
                        }
                        break;
                    }
                    control.SetSelection(leftTarget, 0);
                    break;
                case System.Windows.Forms.Keys.Right:
                    // Right mirrors Left: it stops just before the next non-literal, or after it
                    // when the caret is already beside it, and repeats on the same separator and
                    // exponent cases.
                    if (!HasNumber())
                    {
                        return;
                    }
                    int rightStart = control.GetSelectionStart();
                    int rightTarget;
                    while (true)
                    {
                        rightTarget = map.Length;
                        for (int i = rightStart; i < rightTarget; i++)    // Move until reaching a non-missing char next to the current position
                        {
                            if (map[i] != MapLiteral)
                            {
                                if (i == rightStart)
                                {
                                    rightTarget = i + 1; // Position after non-missing char
                                }
                                else
                                {
                                    rightTarget = i;
                                }
                                break;
                            }
                        }
                        rightStart = rightTarget;
                        if (rightTarget >= map.Length)
                        {
                            break;              // End reached
                        }
                        if (map[rightTarget] == MapDecimalSeparator)  // Skip past missing characters
                        {
                            if (map[rightTarget - 1] == MapLiteral)
                            {
                                continue;
                            }
                            if (map[rightTarget - 1] == MapDecimalSeparator)
                            {
                                continue;
                            }
                        }
                        if (map[rightTarget] == MapExponentSign && (map[rightTarget - 1] == MapLiteral || map[rightTarget - 1] == MapExponentSign))
                        {
                            continue;
                        }
                        break;
                    }
                    control.SetSelection(rightTarget, 0);
                    break;
                case System.Windows.Forms.Keys.Delete:
                    int selectionStart = control.GetSelectionStart();
                    int selectionLength = control.GetSelectionLength();
                    string text = control.GetText();
                    // With the caret before the end, Delete clears a non-number outright; a number
                    // is cleared only when its map is all literals or the whole map is selected.
                    bool clearAll = selectionStart < text.Length;
                    if (HasNumber())
                    {
                        if (clearAll)
                        {
                            for (int i = 0; i < map.Length; i++)
                            {
                                if (map[i] != MapLiteral)
                                {
                                    clearAll = false;
                                    break;
                                }
                            }
                            clearAll |= selectionLength == map.Length;
                        }
                    }
                    if (clearAll)
                    {
                        Reset();
                        isEmpty = true;
                    }
                    // LocateCursor runs after a possible clear, which yields part 0 and skips
                    // every digit change.
                    LocateCursor();
                    if (currentPart != 0)
                    {
                        if (selectionLength > 0)
                        {
                            DeleteRange(selectionStart, selectionLength);
                            break;
                        }
                        // With the caret on or before the minus sign, Delete makes the value
                        // positive instead of removing a digit.
                        if (currentFormat.PrecededByMinus)
                        {
                            int minusIndex = text.IndexOf(numberFormat.NegativeSign);
                            if (minusIndex != -1 && selectionStart <= minusIndex)
                            {
                                ToggleSign(false, false);
                                break;
                            }
                        }
                    }
                    // Integer offset 0 means the caret sits after the last integer digit, so
                    // Delete there hides an empty separator or, when no separator is shown, an
                    // empty exponent behind the caret.
                    if (currentPart == 1 && partPosition == 0)
                    {
                        if (showDecimalSeparator)
                        {
                            if (number.FractionDigits.Length == 0)
                            {
                                showDecimalSeparator = false;
                            }
                        }
                        else if (showExponent && cursorPosition <= map.IndexOf(MapExponentSign) && number.ExponentDigits.Length == 0)
                        {
                            showExponent = false;
                        }
                    }
                    else if (currentPart == 2 && partPosition == number.FractionDigits.Length && showExponent && cursorPosition <= map.IndexOf(MapExponentSign) && number.ExponentDigits.Length == 0)
                    {
                        showExponent = false;
                    }
                    // The digit right of the caret is removed: integer "1234" with offset 2 loses
                    // index 2 and becomes "124", and the offset drops to 1 so the caret stays
                    // before "4". Fraction offsets count from the left and need no change.
                    if (currentPart == 1 && partPosition > 0)
                    {
                        number.IntegerDigits = number.IntegerDigits.Remove(number.IntegerDigits.Length - partPosition, 1);
                        partPosition--;
                        RefreshNumber();
                    }
                    else if (currentPart == 2 && partPosition < number.FractionDigits.Length)
                    {
                        number.FractionDigits = number.FractionDigits.Remove(partPosition, 1);
                        RefreshNumber();
                    }
                    else if (currentPart == 3 && partPosition > 0)
                    {
                        number.ExponentDigits = number.ExponentDigits.Remove(number.ExponentDigits.Length - partPosition, 1);
                        partPosition--;
                        RefreshNumber();
                    }
                    UpdateText();
                    PlaceCursor();
                    break;
                case System.Windows.Forms.Keys.F2:
                case System.Windows.Forms.Keys.F3:
                case System.Windows.Forms.Keys.F4:
                    // The infinity and NaN keys work only for float and double, and only when
                    // their key flag is enabled: F2 gives negative infinity, F3 positive infinity
                    // and F4 NaN.
                    if ((!(valueType == typeof(float) || valueType == typeof(double))) ||
                        (c.KeyCode == System.Windows.Forms.Keys.F2 && !IsKeyEnabled(NumericInputKeyFlags.F2) ||
                        c.KeyCode == System.Windows.Forms.Keys.F3 && !IsKeyEnabled(NumericInputKeyFlags.F3) ||
                        c.KeyCode == System.Windows.Forms.Keys.F4 && !IsKeyEnabled(NumericInputKeyFlags.F4)))
                    {
                        return;
                    }
                    Reset();
                    if (c.KeyCode == System.Windows.Forms.Keys.F2)
                    {
                        isNegativeInfinity = true;
                    }
                    else if (c.KeyCode == System.Windows.Forms.Keys.F3)
                    {
                        isPositiveInfinity = true;
                    }
                    else if (c.KeyCode == System.Windows.Forms.Keys.F4)
                    {
                        isNaN = true;
                    }
                    UpdateText();
                    // Everything is selected, so the next digit starts a new number.
                    control.SelectAll();
                    break;
                case System.Windows.Forms.Keys.F9:
                    if (!IsKeyEnabled(NumericInputKeyFlags.F9))
                    {
                        return;
                    }
                    ToggleSign(true, false);
                    break;
                case System.Windows.Forms.Keys.X:
                    if (!IsKeyEnabled(NumericInputKeyFlags.X))
                    {
                        return;
                    }
                    InsertExponent();
                    break;
                case System.Windows.Forms.Keys.Decimal:
                    // Ignored when the key is disabled, when the section has no decimal point, or
                    // when the part left by the last edit is the fraction.
                    if (!IsKeyEnabled(NumericInputKeyFlags.Decimal) || !currentFormat.HasDecimalPoint || currentPart == 2)
                    {
                        return;
                    }
                    decimalKeyPressed = true;
                    InsertDecimalSeparator();
                    break;
                case System.Windows.Forms.Keys.Home:
                case System.Windows.Forms.Keys.End:
                case System.Windows.Forms.Keys.Divide:
                case System.Windows.Forms.Keys.F1:
                    return;
                default:
                    return;
            }
            c.Handled = true;
        }

        internal void OnKeyPress(System.Windows.Forms.KeyPressEventArgs c)
        {
            char keyChar = c.KeyChar;
            // Hex letters count as digits only when the active section is hexadecimal.
            if ((keyChar >= '0' && keyChar <= '9') || (currentFormat.IsHexadecimal && ((keyChar >= 'A' && keyChar <= 'F') || (keyChar >= 'a' && keyChar <= 'f'))))
            {
                int start = control.GetSelectionStart();
                int length = control.GetSelectionLength();
                // A full selection or a non-number is replaced by an empty number; a partial
                // selection is deleted first, and the caret is located again because DeleteRange
                // moves it.
                if (!ResetIfReplacingAll(start, length) && length > 0)
                {
                    LocateCursor();
                    DeleteRange(start, length);
                }
                LocateCursor();
                // Integer digits are inserted at IntegerDigits.Length - partPosition, and the
                // offset stays because it counts digits to the caret's right: "1234" with offset 2
                // and key 9 becomes "12934". Input beyond MaxIntegerDigits, the section's fraction
                // digit count or four exponent digits is dropped, yet the text is still
                // re-rendered.
                if (currentPart == 1 && number.IntegerDigits.Length < currentFormat.MaxIntegerDigits)
                {
                    number.IntegerDigits = number.IntegerDigits.Insert(number.IntegerDigits.Length - partPosition, new String(keyChar, 1));
                    RefreshNumber();
                }
                else if (currentPart == 2 && number.FractionDigits.Length < currentFormat.FractionDigits)
                {
                    number.FractionDigits = number.FractionDigits.Insert(partPosition, new String(keyChar, 1));
                    // Fraction offsets count from the left, so the offset grows to keep the caret
                    // after the new digit.
                    partPosition++;
                    RefreshNumber();
                }
                else if (currentPart == 3 && number.ExponentDigits.Length < 4)
                {
                    number.ExponentDigits = number.ExponentDigits.Insert(number.ExponentDigits.Length - partPosition, new String(keyChar, 1));
                    RefreshNumber();
                }
                UpdateText();
                PlaceCursor();
                return;
            }
            if (keyChar == '+' || keyChar == '-')
            {
                // '-' and '+' each need their own key flag; '-' asks ToggleSign for negative and
                // '+' for positive.
                if (keyChar == '-' && !IsKeyEnabled(NumericInputKeyFlags.Minus) || keyChar == '+' && !IsKeyEnabled(NumericInputKeyFlags.Plus))
                {
                    return;
                }
                ResetIfReplacingAll(control.GetSelectionStart(), control.GetSelectionLength());
                ToggleSign(false, keyChar == '-');
                return;
            }
            // Only the first character of the section's decimal separator is matched.
            if (currentFormat.HasDecimalPoint && !decimalKeyPressed && currentFormat.DecimalSeparator.Length > 0 && keyChar == currentFormat.DecimalSeparator[0]) // decimalKeyPressed avoids inserting the separator again after the Decimal key was handled
            {
                InsertDecimalSeparator();
                return;
            }
            if (keyChar == 'e' || keyChar == 'E')
            {
                // 'e' and 'E' start the exponent with no key flag check; InsertExponent itself
                // requires an exponent in the format.
                InsertExponent();
                return;
            }
            // Character 8 is Backspace.
            if (keyChar == 8)
            {
                int start = control.GetSelectionStart();
                int length = control.GetSelectionLength();
                // With the caret after the start or with a selection, Backspace clears a
                // non-number; a number is cleared only when its map is all literals or the whole
                // map is selected.
                bool clearAll = start > 0 || length > 0;
                if (HasNumber())
                {
                    if (clearAll)
                    {
                        for (int i = 0; i < map.Length; i++)
                        {
                            if (map[i] != MapLiteral)
                            {
                                clearAll = false;
                                break;
                            }
                        }
                        clearAll |= length == map.Length;
                    }
                }
                if (clearAll)
                {
                    Reset();
                    isEmpty = true;
                }
                LocateCursor();
                if (currentPart != 0)
                {
                    if (length > 0)
                    {
                        DeleteRange(start, length);
                        return;
                    }
                    // When the caret is past the minus sign and only literals lie before the
                    // caret, Backspace makes the value positive.
                    if (currentFormat.PrecededByMinus)
                    {
                        string text = control.GetText();
                        int minusIndex = text.IndexOf(numberFormat.NegativeSign);
                        if (minusIndex != -1 && start > minusIndex)
                        {
                            bool onlyLiterals = true;
                            for (int i = 0; i < start; i++)
                            {
                                if (map[i] != MapLiteral)
                                {
                                    onlyLiterals = false;
                                    break;
                                }
                            }
                            if (onlyLiterals)
                            {
                                ToggleSign(false, false);
                                return;
                            }
                        }
                    }
                }
                // An empty fraction or exponent at the caret is hidden first; otherwise the digit
                // left of the caret goes. Integer "1234" with offset 2 loses index 1 and becomes
                // "134" with the offset unchanged, while a fraction offset drops by one before its
                // digit is removed.
                if (currentPart == 2 && number.FractionDigits.Length == 0)
                {
                    showDecimalSeparator = false;
                }
                else if (currentPart == 3 && number.ExponentDigits.Length == 0)
                {
                    showExponent = false;
                }
                else if (currentPart == 1 && partPosition < number.IntegerDigits.Length)
                {
                    number.IntegerDigits = number.IntegerDigits.Remove(number.IntegerDigits.Length - partPosition - 1, 1);
                    RefreshNumber();
                }
                else if (currentPart == 2 && partPosition > 0)
                {
                    partPosition--;
                    number.FractionDigits = number.FractionDigits.Remove(partPosition, 1);
                    RefreshNumber();
                }
                else if (currentPart == 3 && partPosition < number.ExponentDigits.Length)
                {
                    number.ExponentDigits = number.ExponentDigits.Remove(number.ExponentDigits.Length - partPosition - 1, 1);
                    RefreshNumber();
                }
                UpdateText();
                PlaceCursor();
            }
        }

        private void InsertExponent()
        {
            // Ignored when the section has no exponent; a second press clears the exponent digits,
            // leaving the caret right after the exponent sign.
            if (currentFormat.HasExponent)
            {
                ResetIfReplacingAll(control.GetSelectionStart(), control.GetSelectionLength());
                currentPart = 3;
                partPosition = 0;
                if (showExponent)
                {
                    number.ExponentDigits = "";
                    RefreshNumber();
                }
                else
                {
                    showExponent = true;
                }
                UpdateText();
                PlaceCursor();
            }
        }

        private void DeleteRange(int c, int e)
        {
            // c is the start and e the length of the text range. These are recorded before the
            // digit removal: the separator and the exponent are hidden only when the range covered
            // them and their part ends up empty.
            bool hadDecimalSeparator = (map.IndexOf(MapDecimalSeparator, c, e) != -1);
            bool hadExponentSign = (map.IndexOf(MapExponentSign, c, e) != -1);

            System.Text.StringBuilder integer = new System.Text.StringBuilder(number.IntegerDigits);
            System.Text.StringBuilder fraction = new System.Text.StringBuilder(number.FractionDigits);
            System.Text.StringBuilder exponent = new System.Text.StringBuilder(number.ExponentDigits);

            int end = c + e;
            int integerIndex = integer.Length;
            int fractionIndex = fraction.Length;
            int exponentIndex = exponent.Length;
            bool integerFound = false;
            bool exponentFound = false;

            // Walking the map right to left with one countdown index per part keeps each tag
            // paired with its digit, and digits whose positions fall in [c, c+e) are removed.
            // Integer and exponent caret offsets come from the rightmost deleted digit, fraction
            // offsets from the leftmost, and the part touched furthest left is the one kept.
            // Selecting "2.3" in "12.34" (c 1, e 3) leaves "1.4" with the caret after "1".
            for (int i = map.Length - 1; i >= 0; i--)
            {
                if (map[i] == MapInteger)
                {
                    integerIndex--;
                    if (i >= c && i < end)
                    {
                        integer.Remove(integerIndex, 1);
                        if (!integerFound)
                        {
                            currentPart = 1;
                            partPosition = integer.Length - integerIndex;
                            integerFound = true;
                        }
                    }
                }
                if (map[i] == MapFraction)
                {
                    fractionIndex--;
                    if (i >= c && i < end)
                    {
                        fraction.Remove(fractionIndex, 1);
                        currentPart = 2;
                        partPosition = fractionIndex;
                    }
                }
                if (map[i] == MapExponentDigit)
                {
                    exponentIndex--;
                    if (i >= c && i < end)
                    {
                        exponent.Remove(exponentIndex, 1);
                        if (!exponentFound)
                        {
                            currentPart = 3;
                            partPosition = exponent.Length - exponentIndex;
                            exponentFound = true;
                        }
                    }
                }
            }
            number.IntegerDigits = integer.ToString();
            number.FractionDigits = fraction.ToString();
            number.ExponentDigits = exponent.ToString();
            RefreshNumber();
            if (fraction.Length == 0)
            {
                if (hadDecimalSeparator)
                {
                    showDecimalSeparator = false;
                }
            }
            if (exponent.Length == 0)
            {
                if (hadExponentSign)
                {
                    showExponent = false;
                }
            }
            // A range covering the minus sign also makes the value positive; ToggleSign then
            // re-renders and places the caret itself.
            if (currentFormat.PrecededByMinus)
            {
                string text = control.GetText();
                int minusIndex = text.IndexOf(numberFormat.NegativeSign);
                if (minusIndex != -1 && c <= minusIndex && c + e > minusIndex)
                {
                    ToggleSign(false, false);
                    return;
                }
            }
            UpdateText();
            PlaceCursor();
        }

		private bool ResetIfReplacingAll(int c, int e)
		{
			// c is the selection start and e its length. This returns true when there was no
			// number or the whole map was selected; the value then becomes an empty positive
			// number with the positive section's hex flag and scale, and callers skip deleting the
			// selection.
			if (!HasNumber() || (c == 0 && e == map.Length))
			{
				Reset();
				number = new DigitNumber(false, "", "", "", false, currentFormat.IsHexadecimal, currentFormat.Scale);
				UpdateText();
				PlaceCursor();
				return true;
			}
			return false;
		}

		internal bool ValidateText()
		{
			// Writes made through SetControlText always pass. Any other non-empty text is rejected
			// and re-rendered from the state, so only clearing the control changes the value, and
			// it changes it to empty.
			if (settingText) // Text is being set programmatically
			{
				return true;
			}

			string text = control.GetText();
			if (!InternalUtils.IsNullOrEmpty(text))
			{
				UpdateText();
				return false;
			}

			Reset();
			isEmpty = true;
			return true;
		}

		internal void DeleteSelection()
		{
			// Selecting the whole text empties the value; a partial selection goes through
			// DeleteRange, and a non-number with a partial selection is left as it is.
			int length = control.GetSelectionLength();
			if (length > 0)
			{
				if (length == control.GetText().Length)
				{
					Reset();
					isEmpty = true;
					UpdateText();
					return;
				}
				LocateCursor();
				if (currentPart != 0)
				{
					DeleteRange(control.GetSelectionStart(), length);
				}
			}
		}

		internal void CutSelection()
		{
			// Copy runs first because deleting changes the text and selection that it reads.
			CopySelection();
			DeleteSelection();
		}

		internal void CopySelection()
		{
			int length = control.GetSelectionLength();
			if (length > 0)
			{
				int start = control.GetSelectionStart();
				string text = control.GetText();

				// With literals included, the raw selected text is copied. Otherwise only
				// characters not tagged literal are kept, so "1,234.5" copies as "1234.5", and the
				// negative sign is put first when it lies inside the selection; non-numbers copy
				// nothing in this mode.
				if (control.ClipboardIncludesLiterals())
				{
					text = text.Substring(start, length);
				}
				else
				{
					if (!HasNumber())
					{
						return;
					}

					System.Text.StringBuilder builder = new System.Text.StringBuilder(length);
					if (currentFormat.PrecededByMinus)
					{
						int minusIndex = text.IndexOf(numberFormat.NegativeSign);
						if (minusIndex != -1 && start <= minusIndex && start + length > minusIndex)
						{
							builder.Append(numberFormat.NegativeSign);
						}
					}
					for (int i = start; i < start + length; i++)
					{
						if (map[i] != MapLiteral)
						{
							builder.Append(text[i]);
						}
					}
					text = builder.ToString();
				}

				if (text.Length > 0)
				{
					try
					{
						// Passing true keeps the text on the clipboard after the application
						// exits; any exception from the clipboard is caught, so copying never
						// interrupts editing.
						System.Windows.Forms.Clipboard.SetDataObject(text, true);
					}
					catch (System.Exception)
					{
					}
				}
			}
		}
	}

	#endregion
	#region ParseInfoInheritConverter
	/// <summary>
	/// TypeConverter for ParseInfoInheritFlags.
	/// </summary>
	internal class ParseInfoInheritConverter : C1.Util.Design.FlagsConverter
	{
		/// <summary>
		/// Pairs ParseInfoInheritFlags with its resource table; the flags converter base class does
		/// the conversion.
		/// </summary>
		public ParseInfoInheritConverter() :
			base(typeof(ParseInfoInheritFlags), InputResources.ParseInfoInheritTable) { }
	}
	#endregion
	#region NumberStylesConverter
	/// <summary>
	/// TypeConverter for NumberStyleFlags.
	/// </summary>
	internal class NumberStylesConverter : C1.Util.Design.FlagsConverter
	{
		/// <summary>
		/// Pairs NumberStyleFlags with its resource table for the flags converter base class.
		/// </summary>
		public NumberStylesConverter() :
			base(typeof(NumberStyleFlags), InputResources.NumberStyleTable) { }
	}
	#endregion
	#region DateTimeStylesConverter
	/// <summary>
	/// TypeConverter for DateTimeStyleFlags.
	/// </summary>
	internal class DateTimeStylesConverter : C1.Util.Design.FlagsConverter
	{
		/// <summary>
		/// Pairs DateTimeStyleFlags with its resource table for the flags converter base class.
		/// </summary>
		public DateTimeStylesConverter() :
			base(typeof(DateTimeStyleFlags), InputResources.DateTimeStyleTable) { }
	}
	#endregion

	#region ParseEventArgs
	/// <summary>
	/// Provides data for manual parsing of the input text.
	/// </summary>
	public class ParseEventArgs : System.EventArgs
	{
		/// <summary>
		/// Only resultValue and succeeded change after construction; the other fields are fixed by
		/// the constructor.
		/// </summary>
		private string sourceText;
		private System.Type targetType;
		private object resultValue;
		private ErrorInfo errorData;
		private ParseInfo parseData;
		private EditableControl inputControl;
		/// <summary>
		/// Succeeded starts true, so a handler only needs to clear it to report a failure.
		/// </summary>
		private bool succeeded = true;

		internal ParseEventArgs(string text, System.Type destinationType, object value, ErrorInfo errorInfo, ParseInfo parseInfo, EditableControl galdaZoControl)
		{
			sourceText = text;
			targetType = destinationType;
			resultValue = value;
			errorData = errorInfo;
			parseData = parseInfo;
			inputControl = galdaZoControl;
		}

		/// <summary>
		/// The string being parsed.
		/// </summary>
		public string Text
		{
			get
			{
				return sourceText;
			}
		}

		/// <summary>
		/// The type to which the <i>Text</i> will be converted.
		/// </summary>
		public System.Type DestinationType
		{
			get
			{
				return targetType;
			}
		}

		/// <summary>
		/// Indicates if the value is valid or not.
		/// </summary>
		public bool Succeeded
		{
			get
			{
				return succeeded;
			}
			set
			{
				succeeded = value;
			}
		}

		/// <summary>
		/// The value representing the text. If the new <i>value</i> is set, 
		/// casting will be performed against <i>destinationType</i>.
		/// </summary>
		public object Value
		{
			get
			{
				return resultValue;
			}
			set
			{
				// The comparison is by reference, so an equal value in a different box still goes
				// through conversion; null and DBNull are both stored as DBNull.
				if (value != resultValue)
				{
					if (!InternalUtils.IsNullOrDBNull(value))
					{
						System.Type valueType = value.GetType();
						// A value already of the destination type, or any value when the
						// destination is object, is kept as given; any other value is converted
						// using the control's culture.
						if (valueType.Equals(targetType) || targetType.Equals(typeof(object)))
						{
							resultValue = value;
						}
						else
						{
							resultValue = InternalUtils.ConvertValue(value, targetType, inputControl.GetCulture());
						}
					}
					else
					{
						resultValue = System.DBNull.Value;
					}
				}
			}
		}

		/// <summary>
		/// Contains the error info being generated.
		/// </summary>
		public ErrorInfo ErrorInfo
		{
			get
			{
				return errorData;
			}
		}

		/// <summary>
		/// Contains the parsing information.
		/// </summary>
		public ParseInfo ParseInfo
		{
			get
			{
				return parseData;
			}
		}
	}
	#endregion
}
