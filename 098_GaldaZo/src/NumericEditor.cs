/*
 * Keeps a numeric value as separate digit strings plus a sign and shows it in an input control
 * through a format string. It also maps each visible character back to its role so that keystrokes
 * edit the digits rather than the text. The constructor splits the format into positive and
 * negative sections. SetValue (or an edit) updates `digits`, PrepareDigits rounds it, and
 * UpdateText rebuilds both the display text and `textMap`. Around every edit, UpdateCaretPart
 * turns the caret index into a part and a digit offset, and RestoreCaret turns that pair back into
 * an index in the rebuilt text. The null, infinity and NaN flags bypass the digit handling and
 * show culture symbols instead.
 */
#region НАМЕСПЕЙСЫ

using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel.Design;
using C1.Win.GaldaZo;

#endregion

internal class NumericEditor
{
	#region ПОЛЯ

	/// <summary>
	/// These characters label each cell of `textMap`: '0' for group separators and other literal
	/// text, '1' for an integer digit, '2' for a fraction digit, '3' for the exponent symbol, '4'
	/// for an exponent digit and '5' for the decimal point. The methods below compare against the
	/// same character literals.
	/// </summary>
	private const char SeparatorMarker = '0';
	private const char IntegerDigitMarker = '1';
	private const char FractionDigitMarker = '2';
	private const char ExponentSymbolMarker = '3';
	private const char ExponentDigitMarker = '4';
	private const char DecimalPointMarker = '5';

	private InputOptions options;
	private InputControl control;
	private NumberFormatInfo numberFormat;
	private Type valueType;
	private FormatSection positiveFormat; // формат отображения для положительных чисел
	private FormatSection negativeFormat; // формат отображения отрицательных чисел
	/// <summary>
	/// Every path that sets one of these four flags calls Reset first, so at most one is set at a
	/// time. While any of them is set, IsNumber is false, the text is a fixed symbol and caret
	/// editing is disabled.
	/// </summary>
	private bool isNull;
	private bool isPositiveInfinity;
	private bool isNegativeInfinity;
	private bool isNaN;
	private NumberDigits digits;
	/// <summary>
	/// Points at either `positiveFormat` or `negativeFormat`, chosen from the sign of the current
	/// value. PrepareDigits writes its rounding fields, and UpdateText reads its template and
	/// symbols.
	/// </summary>
	private FormatSection currentFormat;
	/// <summary>
	/// Holds one marker per character of the displayed text and is rebuilt by UpdateText. Caret and
	/// selection indexes from the control are used directly as indexes into it, so it must stay the
	/// same length as the text.
	/// </summary>
	private string textMap;
	/// <summary>
	/// These two flags control whether UpdateText shows the decimal point or the exponent symbol
	/// even when no digits follow it, so a user can type "12." or "1E" before entering more digits.
	/// </summary>
	private bool hasDecimalPoint;
	private bool hasExponent;
	/// <summary>
	/// Stays true while SetEditorText is pushing text into the control, so TryAcceptEmpty can
	/// accept text changes made by the editor itself.
	/// </summary>
	private bool isSettingText;
	private bool suppressDecimalChar;
	/// <summary>
	/// caretPart is 0 when the value is not a number, 1 for the integer part, 2 for the fraction
	/// and 3 for the exponent. digitOffset counts integer or exponent digits to the right of the
	/// caret, or fraction digits to its left. Together they locate the caret independently of
	/// separators, so it can be restored after the text changes.
	/// </summary>
	private int caretPart;
	private int digitOffset;
	private int caretPosition;
	private decimal legacyMinimum;
	private decimal legacyMaximum;

	#endregion

	#region КОНСТРУКТОР

	// конструктор
	internal NumericEditor(InputOptions options, InputControl control, Type valueType, string format)
	{
		this.options = options;
		this.control = control;
		this.numberFormat = this.control.ca().NumberFormat;
		this.valueType = valueType;

		// A standard format is one letter followed by at most two digits, such as "G", "N2" or
		// "X16". Such a format is used for both signs without looking for ';' sections.
		int length = format.Length;
		// проверяем нужно ли разделять строку на положительное и отрицательное значение 
		bool isStandardFormat = ((format[0] >= 'A' && format[0] <= 'Z') || (format[0] >= 'a' && format[0] <= 'z'))
			&& (length == 1 || (format[1] >= '0' && format[1] <= '9' && (length == 2 || (format[2] >= '0' && format[2] <= '9' && length == 3))));

		string positivePattern;
		string negativePattern;
		bool negativeFromPositive = false;
		if (isStandardFormat)
		{
			positivePattern = format;
			negativePattern = format;
		}
		else
		{
			// Finds the first two unquoted, unescaped ';' characters. A ';' inside '...' or "..."
			// or after a backslash does not split sections, so "0';'0" stays a single section.
			int firstSeparator = -1;
			int secondSeparator = -1;
			bool escaped = false;
			bool inSingleQuotes = false;
			bool inDoubleQuotes = false;
			{
				char ch;
				for (int index = 0; index < format.Length; index++)
				{
					ch = format[index];
					if (escaped)
					{
						escaped = false;
					}
					else if (ch == '\\')
					{
						escaped = true;
					}
					else if (inSingleQuotes)
					{
						if (ch == '\'')
						{
							inSingleQuotes = false;
						}
					}
					else if (inDoubleQuotes)
					{
						if (ch == '\"')
						{
							inDoubleQuotes = false;
						}
					}
					else if (ch == '\'')
					{
						inSingleQuotes = true;
					}
					else if (ch == '\"')
					{
						inDoubleQuotes = true;
					}
					else if (ch == ';')
					{
						if (firstSeparator == -1)
						{
							firstSeparator = index;
						}
						else
						{
							secondSeparator = index;
							break;
						}
					}
				}
			}

			// With one section, the negative value reuses it, and negativeFromPositive tells
			// FormatSection to derive the negative form. With two sections, for example "0;(0)",
			// the parts before and after ';' are used.
			if (secondSeparator == -1)
			{
				if (firstSeparator == -1)
				{
					positivePattern = format;
					negativePattern = format;
					negativeFromPositive = true;
				}
				else
				{
					positivePattern = format.Substring(0, firstSeparator);
					negativePattern = format.Substring(firstSeparator + 1);
				}
			}
			else
			{
				// With three sections, anything after the second ';' is ignored. An empty middle
				// section, as in "0;;0", falls back to the positive pattern.
				positivePattern = format.Substring(0, firstSeparator);
				int negativeLength = secondSeparator - firstSeparator - 1;
				if (negativeLength == 0)
				{
					negativePattern = positivePattern;
					negativeFromPositive = true;
				}
				else
				{
					negativePattern = format.Substring(firstSeparator + 1, negativeLength);
				}
			}
		}

		this.positiveFormat = new FormatSection(positivePattern, isStandardFormat, false, this.valueType, this.numberFormat, false);
		this.negativeFormat = new FormatSection(negativePattern, isStandardFormat, true, this.valueType, this.numberFormat, negativeFromPositive);
		// When the positive section reports `aa`, the flag is cleared there and kept on the
		// negative section only when that section was derived from the positive one. The Delete,
		// Backspace, RemoveRange and CopySelection handling of the negative sign depends on this
		// flag.
		if (this.positiveFormat.aa)
		{
			this.positiveFormat.aa = false;
			this.negativeFormat.aa = negativeFromPositive;
		}
	}

	#endregion

	#region МЕТОДЫ ИНКАПСУЛИРУЮЩИЕ ТОЧКУ ИНТЕГРАЦИИ

	internal void Reset()
	{
		this.isNull = false;
		this.isPositiveInfinity = false;
		this.isNegativeInfinity = false;
		this.isNaN = false;
		this.currentFormat = this.positiveFormat;
		this.hasDecimalPoint = false;
		this.hasExponent = false;
		// Part 3 with offset 0 makes RestoreCaret try the exponent first. It then falls back to
		// the fraction and then the integer part when those markers are absent.
		this.caretPart = 3;
		this.digitOffset = 0;
	}

	internal void SetValue(object value)
	{
		this.Reset();
		// Null, or any value whose string form is empty, becomes the empty state rather than being
		// cast to the value type.
		if (StringHelper.p(value) || string.IsNullOrEmpty(value != null ? value.ToString() : null))
		{
			this.isNull = true;
		}
		else if (this.valueType == typeof(decimal))
		{
			decimal decimalValue = (decimal)value;
			this.digits = new NumberDigits(decimalValue);
			// Negative numbers switch to the negative section before rounding, because
			// PrepareDigits writes into whichever section is current.
			this.currentFormat = (decimalValue < 0m) ? this.negativeFormat : this.positiveFormat;
			this.PrepareDigits();
		}
		else if (this.valueType == typeof(double))
		{
			double doubleValue = (double)value;
			if (double.IsPositiveInfinity(doubleValue))
			{
				this.isPositiveInfinity = true;
			}
			else if (double.IsNegativeInfinity(doubleValue))
			{
				this.isNegativeInfinity = true;
			}
			else if (double.IsNaN(doubleValue))
			{
				this.isNaN = true;
			}
			else
			{
				this.digits = new NumberDigits(doubleValue);
				this.currentFormat = (doubleValue < 0d) ? this.negativeFormat : this.positiveFormat;
				this.PrepareDigits();
			}
		}
		else if (this.valueType == typeof(float))
		{
			float floatValue = (float)value;
			if (float.IsPositiveInfinity(floatValue))
			{
				this.isPositiveInfinity = true;
			}
			else if (float.IsNegativeInfinity(floatValue))
			{
				this.isNegativeInfinity = true;
			}
			else if (float.IsNaN(floatValue))
			{
				this.isNaN = true;
			}
			else
			{
				this.digits = new NumberDigits((double)floatValue);
				this.currentFormat = (floatValue < 0f) ? this.negativeFormat : this.positiveFormat;
				this.PrepareDigits();
			}
		}
		else
		{
			bool isNegative = false;
			ulong magnitude = 0;

			// Integer types are reduced to an unsigned magnitude plus a sign flag.
			if (this.valueType == typeof(byte))
			{
				magnitude = (byte)value;
			}
			else if (this.valueType == typeof(ushort))
			{
				magnitude = (ushort)value;
			}
			else if (this.valueType == typeof(uint))
			{
				magnitude = (uint)value;
			}
			else if (this.valueType == typeof(ulong))
			{
				magnitude = (ulong)value;
			}
			else if (this.valueType == typeof(sbyte))
			{
				sbyte sbyteValue = (sbyte)value;

				if (sbyteValue < 0)
				{
					isNegative = true;
					// When `positiveFormat.u` is set, a negative value keeps its two's-complement
					// bits: for example, sbyte -1 becomes 255. The MinValue case also uses the
					// unsigned cast, because negating int.MinValue or long.MinValue overflows,
					// while (uint)int.MinValue gives the correct magnitude 2147483648.
					if (this.positiveFormat.u || sbyteValue == sbyte.MinValue)
					{
						magnitude = (byte)sbyteValue;
					}
					else
					{
						magnitude = (ulong)-sbyteValue;
					}
				}
				else
				{
					magnitude = (ulong)sbyteValue;
				}
			}
			else if (this.valueType == typeof(short))
			{
				short shortValue = (short)value;

				if (shortValue < 0)
				{
					isNegative = true;
					if (this.positiveFormat.u || shortValue == short.MinValue)
					{
						magnitude = (ushort)shortValue;
					}
					else
					{
						magnitude = (ulong)-shortValue;
					}
				}
				else
				{
					magnitude = (ulong)shortValue;
				}
			}
			else if (this.valueType == typeof(int))
			{
				int intValue = (int)value;

				if (intValue < 0)
				{
					isNegative = true;
					if (this.positiveFormat.u || intValue == int.MinValue)
					{
						magnitude = (uint)intValue;
					}
					else
					{
						magnitude = (ulong)-intValue;
					}
				}
				else
				{
					magnitude = (ulong)intValue;
				}
			}
			else if (this.valueType == typeof(long))
			{
				long longValue = (long)value;

				if (longValue < 0)
				{
					isNegative = true;
					if (this.positiveFormat.u || longValue == long.MinValue)
					{
						magnitude = (ulong)longValue;
					}
					else
					{
						magnitude = (ulong)-longValue;
					}
				}
				else
				{
					magnitude = (ulong)longValue;
				}
			}

			this.digits = new NumberDigits(magnitude, isNegative, this.positiveFormat.u);
			this.currentFormat = isNegative ? this.negativeFormat : this.positiveFormat;
			this.PrepareDigits();
		}

		// The text is written first, and the caret part is then read back from the control's
		// position in the new text.
		this.UpdateText();
		this.UpdateCaretPart();
	}

	internal void PadToMaxLength()
	{
		// Runs only when the length of control.cr() is below control.bz(). It shows an empty value
		// under the negative section without notification, places the caret and then leaves
		// `textMap` as the single marker "0".
		if (this.control.cr().Length < this.control.bz())
		{
			this.textMap = "";
			this.Reset();
			this.currentFormat = this.negativeFormat;
			this.digits = new NumberDigits(true, "", "", "", false, this.currentFormat.u, this.currentFormat.l);
			this.UpdateText(false);
			this.RestoreCaret();
			this.textMap = "0";
		}
	}

	// передаём данные
	internal object GetValue()
	{
		if (this.isNull)
		{
			return DBNull.Value;
		}
		if (valueType == typeof(double))
		{
			if (isPositiveInfinity) return double.PositiveInfinity;
			if (isNegativeInfinity) return double.NegativeInfinity;
			if (isNaN) return double.NaN;
		}
		if (valueType == typeof(float))
		{
			if (isPositiveInfinity) return float.PositiveInfinity;
			if (isNegativeInfinity) return float.NegativeInfinity;
			if (isNaN) return float.NaN;
		}
		// Infinity and NaN are returned only for double and float. Every other numeric case is
		// converted by digits.h for the target type.
		return digits.h(valueType);
	}

	private void ApplyPrecision(NumberDigits number, int precision)
	{
		// Example: with precision 6 and cfm 2, x becomes 4 and y becomes 0. With cfm 8, which is
		// above 6, or -5, which is below -3, x becomes 5 and y takes `currentFormat.k`.
		if (number.cfm <= precision && number.cfm >= -3)
		{
			this.currentFormat.x = precision - number.cfm;
			this.currentFormat.y = 0;
		}
		else
		{
			this.currentFormat.x = precision - 1;
			this.currentFormat.y = this.currentFormat.k;
		}
		number.g(this.currentFormat);
	}

	// метод, устанавливающий правила округления дробных частей чисел и размещение разделителей в выходной строке
	internal void PrepareDigits()
	{
		// `v` and `w` are reset from `g` and `i` on every call, so a previous value's rounding
		// does not carry over.
		this.currentFormat.v = this.currentFormat.g;
		this.currentFormat.w = this.currentFormat.i;

		if (this.currentFormat.m == 'g')
		{   // если общий формат
			this.ApplyPrecision(this.digits, this.currentFormat.z);
		}
		else if (this.currentFormat.m == 'r')
		{
			// For the 'r' format, a rounded copy is tried at the section's precision first. The
			// copy is kept only if it compares equal to the original through e(); otherwise the
			// original is formatted with two more digits of precision.
			NumberDigits rounded = this.digits.c();
			this.ApplyPrecision(rounded, this.currentFormat.z);
			if (!rounded.e(this.digits))
			{   // если строки не равны, округляем на два десятичных знака больше
				this.ApplyPrecision(this.digits, this.currentFormat.z + 2);
			}
			else
			{
				this.digits = rounded;
			}
		}
		else
		{
			this.currentFormat.x = this.currentFormat.j;
			this.currentFormat.y = this.currentFormat.k;
			this.digits.g(this.currentFormat);
		}
		// These flags are derived again from the rounded digits, so a value without fraction
		// digits shows no decimal point.
		this.hasDecimalPoint = this.digits.cfs.Length > 0;
		this.hasExponent = this.digits.j.Length > 0;
	}

	// метод размещения в выходной строке вывода данных
	internal void UpdateText(bool notify = true)
	{
		if (!this.IsNumber())
		{
			if (this.isNull)
			{
				SetEditorText("", notify);
				return;
			}
			if (this.isPositiveInfinity)
			{
				SetEditorText(this.numberFormat.PositiveInfinitySymbol, notify);
				return;
			}
			if (this.isNegativeInfinity)
			{
				SetEditorText(this.numberFormat.NegativeInfinitySymbol, notify);
				return;
			}
			SetEditorText(this.numberFormat.NaNSymbol, notify);
			return;
		}
		// Starts from the section's template text `e` and its parallel marker string `f`, then
		// fills digit slots in place, keeping text and map the same length at every step.
		StringBuilder text = new StringBuilder(this.currentFormat.e.ToString());
		StringBuilder map = new StringBuilder(this.currentFormat.f.ToString());
		int groupIndex = 0;
		int groupCounter = 0;
		// groupCounter starts one above the first group size because it is decremented before each
		// digit. With p = {3} and digits "1234567", a separator is inserted when the 4th and 7th
		// digits from the right are placed, giving "1,234,567". When p is empty or starts with 0,
		// the counter never reaches zero and no grouping happens.
		if (this.currentFormat.p.Length != 0 && this.currentFormat.p[0] > 0)
		{
			groupCounter = this.currentFormat.p[0] + 1;
		}

		int digitIndex = this.digits.cfr.Length;
		int position = text.Length;
		int firstDigitPosition = -1;
		// Integer slots are filled right to left from the last digit. Slots left over once the
		// digits run out are removed from both text and map.
		while (position > 0)
		{
			position--;

			if (map[position] == '1')
			{
				if (digitIndex > 0)
				{
					groupCounter--;
					if (groupCounter == 0)
					{
						text.Insert(position + 1, this.currentFormat.q);
						map.Insert(position + 1, new string('0', this.currentFormat.q.Length));
						// groupIndex stops at the last group size, so that size repeats for all
						// remaining digits.
						if (groupIndex != this.currentFormat.p.Length - 1)
						{
							groupIndex++;
						}
						groupCounter = this.currentFormat.p[groupIndex];
					}
					digitIndex--;
					text[position] = this.digits.cfr[digitIndex];
					firstDigitPosition = position;
				}
				else
				{
					text.Remove(position, 1);
					map.Remove(position, 1);
				}
			}
		}
		// When there are more integer digits than '1' slots, the extra digits are inserted in
		// front of the leftmost filled slot, still grouped.
		if (firstDigitPosition >= 0)
		{
			while (digitIndex > 0)
			{
				groupCounter--;
				if (groupCounter == 0)
				{
					text.Insert(firstDigitPosition, this.currentFormat.q);
					map.Insert(firstDigitPosition, new string('0', this.currentFormat.q.Length));
					if (groupIndex != this.currentFormat.p.Length - 1)
					{
						groupIndex++;
					}
					groupCounter = this.currentFormat.p[groupIndex];
				}
				digitIndex--;
				text.Insert(firstDigitPosition, this.digits.cfr[digitIndex]);
				map.Insert(firstDigitPosition, '1');
			}
		}

		digitIndex = 0;
		position = 0;
		int fractionLength = this.digits.cfs.Length;
		// The decimal point goes before the first fraction slot whenever `hasDecimalPoint` is set,
		// even if no fraction digits follow, which lets "12." be shown while typing. Unused
		// fraction slots are removed.
		bool needDecimalPoint = this.hasDecimalPoint;
		while (position < text.Length)
		{
			if (map[position] == '2')
			{
				if (needDecimalPoint)
				{
					needDecimalPoint = false;
					text.Insert(position, this.currentFormat.o);
					int pointLength = this.currentFormat.o.Length;
					map.Insert(position, new string('5', pointLength));
					position += pointLength;
				}
				if (digitIndex < fractionLength)
				{
					text[position] = this.digits.cfs[digitIndex];
					digitIndex++;
					position++;
				}
				else
				{
					text.Remove(position, 1);
					map.Remove(position, 1);
				}
			}
			else if (map[position] == '3')
			{
				// The template's exponent cell is replaced by symbol `s` or `t`, chosen by
				// `digits.k`, each character marked '3', followed by the characters of `digits.j`
				// marked '4'.
				text.Remove(position, 1);
				map.Remove(position, 1);
				int exponentLength = this.digits.j.Length;
				if (this.hasExponent && !this.digits.k)
				{
					text.Insert(position, this.currentFormat.s);
					map.Insert(position, new string('3', this.currentFormat.s.Length));
					position += this.currentFormat.s.Length;
				}
				else if (this.hasExponent && this.digits.k)
				{
					text.Insert(position, this.currentFormat.t);
					map.Insert(position, new string('3', this.currentFormat.t.Length));
					position += this.currentFormat.t.Length;
				}
				if (exponentLength > 0)
				{
					text.Insert(position, this.digits.j);
					map.Insert(position, new string('4', exponentLength));
					position += exponentLength;
				}
			}
			else
			{
				position++;
			}
		}

		this.textMap = map.ToString();
		this.SetEditorText(text.ToString(), notify);
	}

	internal void SetEditorText(string text, bool notify = true)
	{
		// The previous flag value is restored in finally, so a nested call made while text is
		// being set does not clear the flag early, and an exception does not leave it set.
		bool wasSettingText = this.isSettingText;
		this.isSettingText = true;
		try
		{
			this.control.cs(text, notify);
		}
		finally
		{
			this.isSettingText = wasSettingText;
		}
	}

	private bool IsNumber()
	{
		return !this.isNull && !this.isPositiveInfinity && !this.isNegativeInfinity && !this.isNaN;
	}

	// метод для инкапсуляции функциональности относительно положения курсора ввода в выходной строке
	private void UpdateCaretPart()
	{
		if (this.IsNumber())
		{
			this.caretPosition = this.control.cu();
			this.digitOffset = 0;

			// When the character left of the caret belongs to the exponent, digitOffset counts
			// exponent digits to the right of the caret.
			if (this.caretPosition > 0 && (this.textMap[this.caretPosition - 1] == '4' || this.textMap[this.caretPosition - 1] == '3'))
			{

				for (int position = this.caretPosition; position < this.textMap.Length && (this.textMap[position] == '4' || this.textMap[position] == '3'); position++)
				{
					if (this.textMap[position] == '4')
					{
						this.digitOffset++;
					}
				}
				this.caretPart = 3;
				return;
			}

			// When the caret is right of the decimal point, digitOffset counts fraction digits
			// between the point and the caret. For "1,234.56" (map "10111522") with the caret at
			// 7, the offset is 1.
			int pointPosition = this.textMap.IndexOf('5');
			if (pointPosition != -1 && pointPosition < this.caretPosition)
			{
				for (pointPosition++; pointPosition < this.caretPosition; pointPosition++)
				{
					if (this.textMap[pointPosition] == '2')
					{
						this.digitOffset++;
					}
				}
				this.caretPart = 2;
				return;
			}

			// Otherwise digitOffset counts integer digits from the caret up to the point or the
			// end of the text. For "1,234" with the caret at 3, the digits "3" and "4" give offset
			// 2.
			if (pointPosition == -1)
			{
				pointPosition = this.textMap.Length;
			}
			pointPosition--;
			for (; pointPosition >= this.caretPosition; pointPosition--)
			{
				if (this.textMap[pointPosition] == '1')
				{
					this.digitOffset++;
				}
			}
			this.caretPart = 1;
			return;
		}
		this.caretPart = 0;
		this.digitOffset = -1;
		this.caretPosition = 0;
	}

	// метод для инкапсуляции действий по установке положения точки ввода
	private void RestoreCaret()
	{
		if (!this.IsNumber())
		{
			this.control.cx();
			return;
		}

		// The empty-state part 0 is treated like a fresh Reset, so the caret goes to the exponent,
		// fraction or integer part, whichever exists.
		if (this.caretPart == 0)
		{
			this.caretPart = 3;
			this.digitOffset = 0;
		}
		int position;
		if (this.caretPart == 3)
		{
			// Steps left from the last exponent digit once per counted digit and places the caret
			// after the stop. With no exponent digits it lands just after the symbol.
			position = this.textMap.LastIndexOf('4');

			if (position == -1)
			{
				position = this.textMap.LastIndexOf('3');
			}

			if (position != -1)
			{
				while ((this.digitOffset > 0) && (position >= 0) && this.textMap[position] == '4')
				{
					this.digitOffset--;
					position--;
				}
				this.control.cw(position + 1, 0);
				return;
			}

			// With no exponent in the text, the fallback is the end of the fraction: int.MaxValue
			// makes the loop below run until the map ends.
			this.caretPart = 2;
			this.digitOffset = int.MaxValue;
		}
		if (this.caretPart == 2)
		{
			// Moves right across digitOffset fraction cells. Running past the end puts the caret
			// just after the last fraction digit.
			position = this.textMap.IndexOf('2');
			if (position != -1)
			{
				int lastFraction = position;
				while (this.digitOffset > 0)
				{
					position++;
					if (position == this.textMap.Length)
					{
						position = lastFraction + 1;
						break;
					}
					if (this.textMap[position] == '2')
					{
						this.digitOffset--;
						lastFraction = position;
					}
				}

				this.control.cw(position, 0);
				return;
			}

			position = this.textMap.IndexOf('5');
			if (position != -1)
			{
				this.control.cw(position + 1, 0);
				return;
			}

			this.caretPart = 1;
			this.digitOffset = 0;
		}

		// With no integer slots, the caret goes to the first non-'0' cell of the template map `f`,
		// skipping leading literal text.
		position = this.textMap.LastIndexOf('1');

		if (position == -1)
		{
			position = 0;
			while (position < this.currentFormat.f.Length && this.currentFormat.f[position] == '0')
			{
				position++;
			}

			this.control.cw(position, 0);
			return;
		}

		// Offset 0 places the caret after the last integer digit, and offset 1 places it before
		// that digit. Larger offsets walk left counting '1' cells. For "1,234" and offset 2, the
		// target is index 3, before the "3".
		if (this.digitOffset <= 1)
		{
			this.control.cw(position - this.digitOffset + 1, 0);
			return;
		}

		int target = position;
		this.digitOffset--;
		position--;

		while (position >= 0)
		{
			if (this.textMap[position] == '1')
			{
				target = position;
				this.digitOffset--;

				if (this.digitOffset == 0)
				{
					break;
				}
			}
			position--;
		}

		this.control.cw(target, 0);
	}

	private void NormalizeDigits()
	{
		// When `digits.cfp` is set, the integer digits are read as hexadecimal and the sign is
		// recomputed from the value type's width. For example, "FF" for sbyte gives 255, which is
		// above 127, so the value is negative.
		if (this.digits.cfp && this.digits.cfr.Length > 0)
		{
			ulong raw = ulong.Parse(this.digits.cfr, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			if (this.valueType == typeof(sbyte))
			{
				this.digits.cfo = (byte)raw > 127;
			}
			else if (this.valueType == typeof(short))
			{
				this.digits.cfo = (ushort)raw > 32767;
			}
			else if (this.valueType == typeof(int))
			{
				this.digits.cfo = (uint)raw > 2147483647;
			}
			else if (this.valueType == typeof(long))
			{
				this.digits.cfo = (raw > 9223372036854775807);
			}
		}
		// Rebuilds the digit object from its own parts after every edit, so any normalization the
		// constructor performs applies to the edited digits.
		this.digits = new NumberDigits(this.digits.cfo, this.digits.cfr, this.digits.cfs, this.digits.j, this.digits.k, this.digits.cfp, this.digits.cfq);
	}

	#endregion

	#region СВОЙСТВА

	// устарели
	[Obsolete("This property is disabled")]
	public decimal LegacyMinimum
	{
		get { return this.legacyMinimum; }
		set { this.legacyMinimum = value; }
	}

	[Obsolete("This property is disabled")]
	public decimal LegacyMaximum
	{
		get { return this.legacyMaximum; }
		set { this.legacyMaximum = value; }
	}

	#endregion

	#region МЕТОДЫ ДЛЯ ИНКАПСУЛЯЦИИ ФУНКЦИОНАЛЬНОСТИ ABSTRACT ТИПОВ

	private void ToggleSign(bool force, bool negative)
	{
		this.UpdateCaretPart();
		if (caretPart == 0)
		{
			return;
		}

		// In the exponent part only the exponent sign flips. Unless forced, nothing happens when
		// `digits.k` already equals the requested sign, so '+' and '-' set a sign while F9 toggles
		// it.
		if (caretPart == 3)
		{
			if (!force && (this.digits.k == negative))
			{
				return;
			}

			this.digits.k = !this.digits.k;
			this.NormalizeDigits();
		}
		else if (caretPart == 1 || caretPart == 2)
		{
			if (!force && (this.digits.cfo == negative))
			{
				return;
			}

			// In the integer or fraction part, the value's sign goes through digits.i and the
			// display section is switched to match. PrepareDigits runs again only when `cfp` is
			// set and `cfn` is not.
			this.digits.i(this.valueType);
			this.currentFormat = (this.digits.cfo) ? this.negativeFormat : this.positiveFormat;
			if (this.digits.cfp && !this.digits.cfn)
			{
				this.PrepareDigits();
			}
		}
		this.UpdateText();
		this.RestoreCaret();
	}

	private void InsertDecimalPoint()
	{
		int start = this.control.cu();
		this.ClearIfReplacingAll(start, this.control.cv());
		// Acts only when the format allows a decimal point and the last known caret part is before
		// the fraction.
		if (this.currentFormat.n && this.caretPart < 2)
		{
			this.caretPart = 2;
			this.digitOffset = 0;
			if (this.hasDecimalPoint)
			{
				this.NormalizeDigits();
			}
			else
			{
				this.hasDecimalPoint = true;
				// When the caret is inside the integer digits, the digits to its right move into
				// the fraction. Example: with `cfr` "12345", `cfl` 5 and the caret at 3,
				// movedCount is 2, giving integer part "123" and fraction "45".
				if (start < this.digits.cfl)
				{
					int movedCount = this.digits.cfl - start;
					string integerPart = this.digits.cfr.Substring(0, this.digits.cfr.Length - movedCount);
					string fractionPart = this.digits.cfr.Substring(this.digits.cfr.Length - movedCount, movedCount);
					this.digits = new NumberDigits(this.digits.cfo, integerPart, fractionPart, this.digits.j, this.digits.k, this.digits.cfp, this.digits.cfq);
				}
			}
			this.UpdateText();
			this.RestoreCaret();
		}
	}

	// метод, определяющий есть ли такие флаги для обработки нажатых пользователем клавиш
	private bool HasKeyFlag(NumericInputKeyFlags flag)
	{
		// True only when every bit of the flag is present in `options.i`.
		return (options.i & flag) == flag;
	}

	// метод, обрабатывающий нажатия клавиш с кодами отличными от клавиш с символами
	internal void OnKeyDown(KeyEventArgs e)
	{
		this.suppressDecimalChar = false;
		int maxLength = this.control.bz();

		switch (e.KeyCode)
		{
			case Keys.F9:	// смена знака
				if (!this.HasKeyFlag(NumericInputKeyFlags.F9))
				{
					return;
				}
				this.ToggleSign(true, false);
				break;
			case Keys.F2:
			case Keys.F3:
			case Keys.F4:
				// Infinity and NaN keys apply only to double and float values, and each key needs
				// its own option flag.
				if ((this.valueType != typeof(double) && this.valueType != typeof(float))
					|| (e.KeyCode == Keys.F2 && !this.HasKeyFlag(NumericInputKeyFlags.F2))
					|| (e.KeyCode == Keys.F3 && !this.HasKeyFlag(NumericInputKeyFlags.F3))
					|| (e.KeyCode == Keys.F4 && !this.HasKeyFlag(NumericInputKeyFlags.F4)))
				{
					return;
				}
				this.Reset();
				if (e.KeyCode == Keys.F2)
				{
					this.isNegativeInfinity = true;
				}
				else if (e.KeyCode == Keys.F3)
				{
					this.isPositiveInfinity = true;
				}
				else if (e.KeyCode == Keys.F4)
				{
					this.isNaN = true;
				}
				this.UpdateText();
				this.control.cx();
				break;
			case Keys.Left:	// стрелка влево
				{
					if (!this.IsNumber())
					{
						return;
					}

					int position = this.control.cu();
					int target;
					while (true)
					{
						// Moves the caret to just after the nearest non-separator cell on the
						// left, or one cell further left if it is already there, so separators are
						// skipped in one step.
						target = 0;
						int index;
						for (index = position - 1; index >= 0; index--)
						{
							if (this.textMap[index] != '0')
							{
								target = index + 1;
								if (target == position)
								{
									target--;
								}
								break;
							}
						}

						if ((position = target) <= 0)
						{
							break;
						}

						// Keeps moving when the target is inside a multi-character decimal point
						// or exponent symbol, or directly after a separator, so the caret does not
						// stop in those places.
						if ((textMap[target] == '5') && ((textMap[target - 1] == '0') || (textMap[target - 1] == '5')))
						{
							continue;
						}

						if ((textMap[target] == '3') && ((textMap[target - 1] == '0') || (textMap[target - 1] == '3')))
							continue;
						break;
					}

					this.control.cw(target, 0);
				}
				break;
			case Keys.Right:	// стрелка вправо
				{
					if (!this.IsNumber())
					{
						return;
					}

					int position = this.control.cu();
					int target;
					while (true)
					{
						// Mirrors the Left handling: the caret jumps over separators to the next
						// content cell and does not stop inside point or exponent symbols.
						target = this.textMap.Length;
						for (int index = position; index < target; index++)
						{
							if (this.textMap[index] != '0')
							{
								if (index == position)
								{
									target = index + 1;
								}
								else
								{
									target = index;
								}
								break;
							}
						}
						if ((position = target) >= this.textMap.Length)
						{
							break;
						}

						if ((textMap[target] == '5') && ((textMap[target - 1] == '0') || (textMap[target - 1] == '5')))
						{
							continue;
						}

						if ((textMap[target] == '3') && ((textMap[target - 1] == '0') || (textMap[target - 1] == '3')))
							continue;
						break;
					}

					this.control.cw(target, 0);
				}
				break;
			case Keys.Delete:	// удалить символ справа от курсора ввода
				{
					int start = this.control.cu();
					int selectionLength = this.control.cv();
					string text = this.control.cr();
					// The whole value is cleared when the caret is before the end and either the
					// map has no content cells or the selection spans the whole map. For a
					// non-number, the caret only has to be before the end.
					bool clearAll = start < text.Length;

					if (this.IsNumber() & clearAll)
					{
						for (int index = 0; index < this.textMap.Length; index++)
						{
							if (this.textMap[index] != '0')
							{
								clearAll = false;
								break;
							}
						}
						clearAll |= (selectionLength == this.textMap.Length);
					}
					if (clearAll)
					{
						this.Reset();
						this.isNull = true;
					}

					this.UpdateCaretPart();

					if (this.caretPart != 0)
					{
						if (selectionLength > 0)
						{
							this.RemoveRange(start, selectionLength);
							break;
						}

						// Deleting at or before the negative sign of a section with `aa` makes the
						// value positive instead of deleting a digit.
						if (currentFormat.aa)
						{
							int signIndex = text.IndexOf(this.numberFormat.NegativeSign);
							if (signIndex != -1 && start <= signIndex)
							{
								this.ToggleSign(false, false);
								break;
							}
						}
					}

					// Deleting at the end of the integer part removes a bare decimal point that
					// has no fraction digits. Failing that, an exponent symbol with no digits is
					// removed, so empty markers disappear before any digit does.
					if ((this.caretPart == 1) && (this.digitOffset == 0))
					{
						if (this.hasDecimalPoint)
						{
							if (this.digits.cfs.Length == 0)
							{
								this.hasDecimalPoint = false;
							}
						}
						else if (this.hasExponent && (this.caretPosition <= this.textMap.IndexOf('3')) && (this.digits.j.Length == 0))
						{
							this.hasExponent = false;
						}
					}
					else if ((this.caretPart == 2) && (this.digitOffset == this.digits.cfs.Length) && (this.hasExponent && (this.caretPosition <= this.textMap.IndexOf('3')) && (this.digits.j.Length == 0)))
					{
						this.hasExponent = false;
					}

					// Deletes the digit just right of the caret and decrements the offset so the
					// caret stays put. With `cfr` "1234" and offset 2, "3" is removed, giving
					// "124" with offset 1.
					if ((this.caretPart == 1) && (this.digitOffset > 0))
					{
						this.digits.cfr = this.digits.cfr.Remove(this.digits.cfr.Length - this.digitOffset, 1);
						this.digitOffset--;
						this.NormalizeDigits();
					}
					else if ((this.caretPart == 2) && (this.digitOffset < this.digits.cfs.Length))
					{
						this.digits.cfs = this.digits.cfs.Remove(this.digitOffset, 1);
						this.NormalizeDigits();
					}
					else if ((this.caretPart == 3) && (this.digitOffset > 0))
					{
						this.digits.j = this.digits.j.Remove(this.digits.j.Length - this.digitOffset, 1);
						this.digitOffset--;
						this.NormalizeDigits();
					}
					this.UpdateText();
					this.RestoreCaret();
				}
				break;
			case Keys.X:
				{
					if (!this.HasKeyFlag(NumericInputKeyFlags.X))
					{
						return;
					}

					// The exponent key needs room for at least two more characters within
					// control.bz().
					if (this.control.cr().Length + 1 >= maxLength)
					{
						return;
					}

					this.StartExponent();
				}
				break;
			case Keys.Decimal:
				{
					if (!this.HasKeyFlag(NumericInputKeyFlags.Decimal) || !this.currentFormat.n || (this.caretPart == 2))
						return;

					if (this.control.cr().Length >= maxLength)
					{
						return;
					}

					this.InsertDecimalPoint();
				}
				break;
			case Keys.PageUp:
			case Keys.PageDown:
			case Keys.Up:
			case Keys.Down:
				// The arrow and page keys are marked handled without changing anything, while
				// Home, End and any other key return unhandled.
				break;
			case Keys.Home:
			case Keys.End:
				return;
			default:
				return;
		}
		e.Handled = true;
	}

	// метод, обрабатывающий события KeyPress
	internal void OnKeyPress(KeyPressEventArgs e)
	{
		int maxLength = this.control.bz();
		char ch = e.KeyChar;

		// Hex letters are accepted only when the current section has `u` set.
		if ((ch >= '0' && ch <= '9') || (this.currentFormat.u && ((ch >= 'A' && ch <= 'F') || (ch >= 'a' && ch <= 'f'))))
		{
			int start = this.control.cu();
			int selectionLength = this.control.cv();
			// A selection that does not cover the whole value is removed first, so the typed digit
			// replaces it.
			if (!this.ClearIfReplacingAll(start, selectionLength))
			{
				if (selectionLength > 0)
				{
					this.UpdateCaretPart();
					this.RemoveRange(start, selectionLength);
				}
			}

			if (this.control.cr().Length >= maxLength)
			{
				return;
			}

			this.UpdateCaretPart();
			// Each part has its own length cap: `h` integer digits, `j` fraction digits and 4
			// exponent digits. A keystroke beyond the cap changes nothing, but the text is still
			// redrawn.
			if (this.caretPart == 1 && (this.digits.cfr.Length < this.currentFormat.h))
			{
				// Inserting to the left of the digitOffset digits keeps the same count right of
				// the caret, so the caret ends up after the new digit.
				this.digits.cfr = this.digits.cfr.Insert(this.digits.cfr.Length - this.digitOffset, new string(ch, 1));
				this.NormalizeDigits();
			}
			else if (this.caretPart == 2 && (this.digits.cfs.Length < this.currentFormat.j))
			{
				// In the fraction part the offset counts from the left, so it is incremented to
				// move past the new digit.
				this.digits.cfs = this.digits.cfs.Insert(this.digitOffset, new string(ch, 1));
				this.digitOffset++;
				this.NormalizeDigits();
			}
			else if (this.caretPart == 3 && (this.digits.j.Length < 4))
			{
				this.digits.j = this.digits.j.Insert(this.digits.j.Length - this.digitOffset, new string(ch, 1));
				this.NormalizeDigits();
			}

			this.UpdateText();
			this.RestoreCaret();
		}
		else if (ch == '+')
		{
			if (!this.HasKeyFlag(NumericInputKeyFlags.Plus))
			{
				return;
			}

			this.ClearIfReplacingAll(this.control.cu(), this.control.cv());

			this.ToggleSign(false, false);
		}
		else if (ch == '-')
		{
			if (!this.HasKeyFlag(NumericInputKeyFlags.Minus))
			{
				return;
			}

			int start = this.control.cu();
			int selectionLength = this.control.cv();
			this.ClearIfReplacingAll(start, selectionLength);

			if (this.control.cr().Length >= maxLength)
			{
				return;
			}

			// '-' only makes the value (or the exponent, when the caret is in it) negative,
			// because force is false.
			this.ToggleSign(false, true);
		}
		else if ((this.currentFormat.n && !this.suppressDecimalChar && this.currentFormat.o.Length > 0 && ch == this.currentFormat.o[0] && this.HasKeyFlag(NumericInputKeyFlags.Decimal)))
		{
			if (this.control.cr().Length >= maxLength)
			{
				return;
			}

			this.InsertDecimalPoint();
		}
		else if (ch == 'e' || ch == 'E')
		{
			if (this.control.cr().Length + 1 >= maxLength)
			{
				return;
			}

			this.StartExponent();
		}
		else if (ch == '\b') // для символа backspace
		{
			int start = this.control.cu();
			int selectionLength = this.control.cv();
			// Backspace clears the value when something lies before the caret or a selection
			// exists and the map has no content cells, or when the selection spans the whole map.
			bool clearAll = (start > 0 || selectionLength > 0);

			if (this.IsNumber() & clearAll)
			{
				for (int index = 0; index < this.textMap.Length; index++)
				{
					if (this.textMap[index] != '0')
					{
						clearAll = false;
						break;
					}
				}

				clearAll |= (selectionLength == this.textMap.Length);
			}
			if (clearAll)
			{
				this.Reset();
				this.isNull = true;
			}

			this.UpdateCaretPart();

			if (this.caretPart != 0)
			{
				if (selectionLength > 0)
				{
					this.RemoveRange(start, selectionLength);
					return;
				}

				if (this.currentFormat.aa)
				{
					int signIndex = this.control.cr().IndexOf(this.numberFormat.NegativeSign);
					if (signIndex != -1 && start > signIndex)
					{
						// Backspace right after the negative sign, with only separators before the
						// caret, makes the value positive instead of deleting a digit.
						bool onlySeparatorsBefore = true;
						for (int index = 0; index < start; index++)
						{
							if (this.textMap[index] != '0')
							{
								onlySeparatorsBefore = false;
								break;
							}
						}

						if (onlySeparatorsBefore)
						{
							this.ToggleSign(false, false);
							return;
						}
					}
				}
			}

			if (this.caretPart == 2 && this.digits.cfs.Length == 0)
			{
				this.hasDecimalPoint = false;
			}
			else if (this.caretPart == 3 && this.digits.j.Length == 0)
			{
				this.hasExponent = false;
			}

			// Removes the digit left of the caret. With `cfr` "1234" and offset 1, index 2 ("3")
			// goes, giving "124". The offset is unchanged and still counts the "4".
			if ((this.caretPart == 1) && (this.digitOffset < this.digits.cfr.Length))
			{
				this.digits.cfr = this.digits.cfr.Remove(this.digits.cfr.Length - this.digitOffset - 1, 1);
				this.NormalizeDigits();
			}
			else if ((this.caretPart == 2) && (this.digitOffset > 0))
			{
				this.digitOffset--;
				this.digits.cfs = this.digits.cfs.Remove(this.digitOffset, 1);
				this.NormalizeDigits();
			}
			else if (this.caretPart == 3 && (this.digitOffset < this.digits.j.Length))
			{
				this.digits.j = this.digits.j.Remove(this.digits.j.Length - this.digitOffset - 1, 1);
				this.NormalizeDigits();
			}
			this.UpdateText();
			this.RestoreCaret();
		}
	}

	private void StartExponent()
	{
		// Exponent input is ignored when the section has no `r` flag. Otherwise a second 'E'
		// clears the existing exponent digits instead of adding another symbol.
		if (!this.currentFormat.r)
		{
			return;
		}
		this.ClearIfReplacingAll(this.control.cu(), this.control.cv());
		this.caretPart = 3;
		this.digitOffset = 0;
		if (this.hasExponent)
		{
			this.digits.j = "";
			this.NormalizeDigits();
		}
		else
		{
			this.hasExponent = true;
		}
		this.UpdateText();
		this.RestoreCaret();
	}

	// метод, вырезающий часть строки и применяющий эту часть к действующему объекту, иначе говоря метод устанавливающий новое значение, в зависимости от вырезаного куска
	private void RemoveRange(int start, int length)
	{
		// Notes whether the range covers the decimal point or exponent symbol, so those markers
		// can be dropped below if no digits remain after them.
		bool hadDecimalPoint = !(this.textMap.IndexOf('5', start, length) == -1);
		bool hadExponentSymbol = !(this.textMap.IndexOf('3', start, length) == -1);

		StringBuilder integerDigits = new StringBuilder(this.digits.cfr);
		StringBuilder fractionDigits = new StringBuilder(this.digits.cfs);
		StringBuilder exponentDigits = new StringBuilder(this.digits.j);
		int end = start + length;
		int integerIndex = integerDigits.Length;
		int fractionIndex = fractionDigits.Length;
		int exponentIndex = exponentDigits.Length;
		bool integerFound = false;
		bool exponentFound = false;

		// Walks the map right to left, counting down a digit index for each part in step with the
		// cells. Each digit inside [start, end) is removed from its own string.
		for (int index = this.textMap.Length - 1; index >= 0; index--)
		{
			if (this.textMap[index] == '1')
			{
				integerIndex--;
				if (index >= start && index < end)
				{
					integerDigits.Remove(integerIndex, 1);
					if (!integerFound)
					{
						// Because the scan runs right to left and later matches overwrite
						// caretPart, the caret ends in the leftmost part the range touched. For
						// integer and exponent parts, the offset comes from their rightmost
						// removed digit; for the fraction, from its leftmost removed digit.
						this.caretPart = 1;
						this.digitOffset = integerDigits.Length - integerIndex;
						integerFound = true;
					}
				}
			}
			if (this.textMap[index] == '2')
			{
				fractionIndex--;
				if (index >= start && index < end)
				{
					fractionDigits.Remove(fractionIndex, 1);
					this.caretPart = 2;
					this.digitOffset = fractionIndex;
				}
			}
			if (this.textMap[index] == '4')
			{
				exponentIndex--;
				if (index >= start && index < end)
				{
					exponentDigits.Remove(exponentIndex, 1);
					if (!exponentFound)
					{
						this.caretPart = 3;
						this.digitOffset = exponentDigits.Length - exponentIndex;
						exponentFound = true;
					}
				}
			}
		}

		this.digits.cfr = integerDigits.ToString();
		this.digits.cfs = fractionDigits.ToString();
		this.digits.j = exponentDigits.ToString();
		this.NormalizeDigits();

		if (fractionDigits.Length == 0 & hadDecimalPoint)
		{
			this.hasDecimalPoint = false;
		}

		if (exponentDigits.Length == 0 & hadExponentSymbol)
		{
			this.hasExponent = false;
		}

		// When the range covers the negative sign, ToggleSign makes the value positive and
		// redraws, so the redraw below is skipped.
		if (this.currentFormat.aa)
		{
			int signIndex = this.control.cr().IndexOf(this.numberFormat.NegativeSign);
			if (signIndex != -1 && start <= signIndex && start + length > signIndex)
			{
				this.ToggleSign(false, false);
				return;
			}
		}
		this.UpdateText();
		this.RestoreCaret();
	}

	private bool ClearIfReplacingAll(int start, int length)
	{
		// A non-number, or a selection from 0 spanning the whole map, is reset to an empty
		// positive value with no notification. Later typing then starts from scratch.
		if (!this.IsNumber() || start == 0 && length == this.textMap.Length)
		{
			this.Reset();
			this.digits = new NumberDigits(false, "", "", "", false, this.currentFormat.u, this.currentFormat.l);
			this.UpdateText(false);
			this.RestoreCaret();
			return true;
		}
		return false;
	}

	internal bool TryAcceptEmpty()
	{
		if (this.isSettingText)
		{
			return true;
		}
		// Empty-looking text (per StringHelper.n) is taken as null. Any other text is overwritten
		// with the editor's own rendering and rejected by returning false.
		if (!StringHelper.n(this.control.cr()))
		{
			this.UpdateText();
			return false;
		}
		else
		{
			this.Reset();
			this.isNull = true;
		}

		return true;
	}

	internal void DeleteSelection()
	{
		int length = this.control.cv();
		if (length > 0)
		{
			// Selecting the whole text clears the value to null rather than removing digits one by
			// one.
			if (length == this.control.cr().Length)
			{
				this.Reset();
				this.isNull = true;
				this.UpdateText();
				return;
			}

			this.UpdateCaretPart();
			if (this.caretPart != 0)
			{
				this.RemoveRange(this.control.cu(), length);
			}
		}
	}

	internal void CutSelection()
	{
		this.CopySelection();
		this.DeleteSelection();
	}

	internal void CopySelection()
	{
		int length = this.control.cv();
		if (length > 0)
		{
			int start = this.control.cu();
			string text = this.control.cr();

			// When control.cf() is true the selected text is copied as shown. Otherwise only
			// non-separator cells are copied, so "1,234" copies as "1234", with the negative sign
			// prepended when the selection covers it.
			if (this.control.cf())
			{
				text = text.Substring(start, length);
			}
			else
			{
				if (!this.IsNumber())
				{
					return;
				}

				StringBuilder builder = new StringBuilder(length);
				if (currentFormat.aa)
				{
					int signIndex = text.IndexOf(this.numberFormat.NegativeSign);
					if (signIndex != -1 && start <= signIndex && start + length > signIndex)
					{
						builder.Append(this.numberFormat.NegativeSign);
					}
				}

				for (int index = start; index < start + length; index++)
				{
					if (this.textMap[index] != '0')
					{
						builder.Append(text[index]);
					}
				}
				text = builder.ToString();
			}

			if (text.Length > 0)
			{
				// Passing true keeps the data on the clipboard after the application exits. Any
				// exception from the clipboard is ignored, so a failed copy leaves the editor
				// unchanged.
				try
				{
					Clipboard.SetDataObject(text, true);
				}
				catch (Exception)
				{
				}
			}
		}
	}

	#endregion
}
