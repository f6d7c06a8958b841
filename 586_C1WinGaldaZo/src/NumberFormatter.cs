/*
 * Builds an editing template for a .NET numeric format string as two parallel buffers of equal
 * length: DisplayBuffer holds the text shown, with '0' for every digit slot, and MaskBuffer holds
 * one flag per display character ('0' literal, '1' integer digit, '2' fraction digit, '3'
 * exponent). Standard formats are built in a switch by appending integer, fraction and exponent
 * slots in that order, then adding sign, currency or percent text at either end. Custom formats
 * take two passes: the first collects counts and positions, and the second emits the buffers. The
 * counting fields, such as digit limits, Scale, grouping and exponent prefixes, describe the rest
 * of the format.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Parses a numeric format string into an editing mask.
	/// </summary>
	internal class NumberFormatter
	{
		/// <summary>
		/// These four characters match the flag values written into MaskBuffer: literal, integer
		/// digit, fraction digit and exponent.
		/// </summary>
		internal const char ZeroPlaceholder = '0';
		internal const char OnePlaceholder = '1';
		internal const char TwoPlaceholder = '2';
		internal const char ThreePlaceholder = '3';

		/// <summary>
		/// Power-of-ten shift, as in .NET formatting: percent sets 2, and each scaling comma in a
		/// custom format subtracts 3 (for example, "0,," gives -6).
		/// </summary>
		internal int Scale;
		/// <summary>
		/// Stays '#' for custom formats; standard formats store the lowercase letter, except hex,
		/// which keeps its case.
		/// </summary>
		internal char FormatCode;
		internal bool HasDecimalPoint;
		internal string DecimalSeparator;
		internal int[] GroupSizes;
		internal string GroupSeparator;
		internal bool HasExponent;
		internal string PositiveExponentPrefix;
		internal string NegativeExponentPrefix;
		/// <summary>
		/// For the g and r formats this holds a per-type digit count (for example, 15 for Double),
		/// not an exponent width; the custom path never sets it.
		/// </summary>
		internal int ExponentDigits;
		/// <summary>
		/// True when the negative sign comes before the digits in the template.
		/// </summary>
		internal bool PrecededByMinus;
		/// <summary>
		/// Kept so the helper methods can read the culture's sign strings.
		/// </summary>
		private NumberFormatInfo numberFormat;

		//Format masking string
		internal StringBuilder DisplayBuffer = new StringBuilder();

		//Flag array corresponding to the text editing		
		internal StringBuilder MaskBuffer = new StringBuilder();

		//The minimum number of integer digits
		internal int MinIntegerDigits = 0;
		//The maximum number of integer digits
		internal int MaxIntegerDigits = 0;
		//The position of the last fraction zero
		internal int LastZeroPosition = 0;
		//The number of fraction digits
		internal int FractionDigits = 0;
		//The minimum number of digits in the exponent
		internal int ExponentDigitCount = 0;
		internal bool IsHexadecimal = false;
		internal int PaddingCount = 0;
		internal int SkipCount = 0;
		internal int Offset = 0;
		internal int Extent = 0;

		internal NumberFormatter(string format, bool isStandardFormat, bool isNegative, Type dataType, NumberFormatInfo nfi, bool precededByMinus)
		{
			// Default for custom formats; each standard case overwrites it.
			this.FormatCode = '#';

			string sNegative = nfi.NegativeSign;
			string sPositive = nfi.PositiveSign;
			this.numberFormat = nfi;
			this.PrecededByMinus = precededByMinus;

			this.Scale = 0;

			char standardChar;
			int precision;
			if (isStandardFormat)
			{
				standardChar = format[0];
				precision = -1;
				if (format.Length > 1)
				{
					// Parses the precision digits after the letter, so "N2" gives 2; text that is
					// not a number makes int.Parse throw FormatException.
					precision = int.Parse(
						format.Substring(1), CultureInfo.InvariantCulture);
				}
				switch (standardChar)
				{
					case 'c' :
					case 'C' :
						this.FormatCode = 'c';
						// Order matters: one integer slot comes first, then the fraction slots;
						// for "C2" that gives display "000" and mask "122" before the symbol is
						// added. The decimal separator never enters DisplayBuffer; HasDecimalPoint
						// and DecimalSeparator carry it.
						this.GenerateNormalEdtitMask();
						if (precision == -1)
							precision = nfi.CurrencyDecimalDigits;
						this.GenerateImagFormatString(precision, nfi.CurrencyDecimalSeparator);
						this.GroupSizes = nfi.CurrencyGroupSizes;
						this.GroupSeparator = nfi.CurrencyGroupSeparator;
					
						string strCY = nfi.CurrencySymbol;
						string prefixString = "";
						string postfixString = "";
						if (isNegative)
						{
							// Any pattern value outside 0–15 leaves both strings empty, so no sign
							// or symbol is added.
							switch (nfi.CurrencyNegativePattern)
							{
								case 0 :				// ($1)
									prefixString = "(" + strCY;
									postfixString = ")";
									break;
								case 1 :				// -$1
									prefixString = sNegative + strCY;
									// Set only for patterns where the sign comes before the
									// digits.
									this.PrecededByMinus = true;
									break;
								case 2 :				// $-1
									prefixString = strCY + sNegative;
									this.PrecededByMinus = true;
									break;
								case 3 :				// $1-
									prefixString = strCY;
									postfixString = sNegative;
									break;
								case 4 :				// (1$)
									prefixString = "(";
									postfixString = strCY + ")";
									break;
								case 5 :				// -1$
									prefixString = sNegative;
									postfixString = strCY;
									this.PrecededByMinus = true;
									break;
								case 6 :				// 1-$
									postfixString = sNegative + strCY;
									break;
								case 7 :				// 1$-
									postfixString = strCY + sNegative;
									break;
								case 8 :				//  -1 $
									prefixString = sNegative;
									postfixString = " " + strCY;
									this.PrecededByMinus = true;
									break;
								case 9 :				//  -$ 1
									prefixString = sNegative + strCY + " ";
									this.PrecededByMinus = true;
									break;
								case 10 :				// 1 $-
									postfixString = " " + strCY + sNegative;
									break;
								case 11 :				// $ 1-
									prefixString = strCY + " ";
									postfixString = sNegative;
									break;
								case 12 :				// $ -1
									prefixString = strCY + " " + sNegative;
									this.PrecededByMinus = true;
									break;
								case 13 :				// 1- $
									postfixString = sNegative + " " + strCY;
									break;
								case 14:				// ($ 1)
									prefixString = "(" + strCY + " ";
									postfixString = ")";
									break;
								case 15:				// (1 $)
									prefixString = "(";
									postfixString = " " + strCY + ")";
									break;
							}
						}
						else
						{
							switch (nfi.CurrencyPositivePattern)
							{
								case 0 :				// $1
									prefixString = strCY;
									break;
								case 1 :				// 1$
									postfixString = strCY;
									break;
								case 2 :				// $ 1
									prefixString = strCY + " ";
									break;
								case 3 :				//  1 $
									postfixString = " " + strCY;
									break;
							}
						}
						if (prefixString.Length > 0)
						{
							this.DisplayBuffer.Insert(0, prefixString);
							// Prefix text is inserted at the front of both buffers with literal
							// flags, which keeps the two buffers aligned.
							this.MaskBuffer.Insert(0, new string('0', prefixString.Length));
						}
						if (postfixString.Length > 0)
						{
							this.DisplayBuffer.Append(postfixString);
							this.MaskBuffer.Append('0', postfixString.Length);
						}
						this.HasExponent = false;
						break;
					case 'd' :
					case 'D' :
						this.FormatCode = 'd';
						if (precision == -1)
							precision = 1;
						// "D5" gives five integer slots, all required; with no precision, one slot
						// is required and there is no upper limit.
						this.DisplayBuffer.Append('0', precision);
						this.MaskBuffer.Append('1', precision);
						this.MinIntegerDigits = precision;
						this.MaxIntegerDigits = Int32.MaxValue;
						this.HasDecimalPoint = false;
						this.GroupSizes = new int[]{0};
						this.HasExponent = false;
						this.GenerateNormalFormatString(isNegative);
						break;
					case 'e' :
					case 'E' :
						this.FormatCode = 'e';
						this.GenerateNormalEdtitMask();
						if (precision == -1)
							precision = 6;
						this.GenerateImagFormatString(precision, nfi.NumberDecimalSeparator);
						this.GroupSizes = new int[]{0};
						this.HasExponent = true;
						// The case of the format letter picks 'e' or 'E' for both exponent
						// prefixes.
						this.GenerateExpFormatString(format[0] == 'e');
						this.ExponentDigitCount = 3;
						// The exponent always takes a single '0'/'3' slot; its width is kept in
						// ExponentDigitCount.
						this.DisplayBuffer.Append('0');
						this.MaskBuffer.Append('3');
						this.GenerateNormalFormatString(isNegative);
						break;
					case 'f' :
					case 'F' :
						this.FormatCode = 'f';
						this.GenerateNormalEdtitMask();
						if (precision == -1)
							precision = nfi.NumberDecimalDigits;
						this.GenerateImagFormatString(precision, nfi.NumberDecimalSeparator);
						this.GroupSizes = new int[]{0};
						this.HasExponent = false;
						this.GenerateNormalFormatString(isNegative);
						break;
					case 'g' :
					case 'G' :
						this.FormatCode = 'g';
						this.GenerateNormalEdtitMask();
						if (precision == -1)
						{
							// Without a precision, ExponentDigits takes the type's digit count; a
							// type not listed here leaves it 0.
							if ((dataType == typeof(Byte)) || (dataType == typeof(sbyte))) 
							{
								this.ExponentDigits = 3; 
							} 
							else if ((dataType == typeof(Int16)) || (dataType == typeof(UInt16))) 
							{
								this.ExponentDigits = 5; 
							}
							else if ((dataType == typeof(Int32)) || (dataType == typeof(UInt32))) 
							{
								this.ExponentDigits = 10; 
							}
							else if ((dataType == typeof(Int64)) || (dataType == typeof(UInt64))) 
							{
								this.ExponentDigits = 19; 
							}
							else if (dataType == typeof(Single)) 
							{
								this.ExponentDigits = 7; 
							}
							else if (dataType == typeof(Double))
							{
								this.ExponentDigits = 15; 
							}  
							else if (dataType == typeof(Decimal))
							{
								this.ExponentDigits = 29; 
							}  
						}
						else if (precision == 0)
							this.ExponentDigits = 29; 
						else
							this.ExponentDigits = precision; 

						// Provides 29 optional fraction slots; a LastZeroPosition of 0 means none
						// of them has to be filled.
						this.DisplayBuffer.Append('0', 29);
						this.MaskBuffer.Append('2', 29);
						this.LastZeroPosition = 0;
						this.FractionDigits = 29;
						this.HasDecimalPoint = true;
						this.DecimalSeparator = nfi.NumberDecimalSeparator;
						this.GroupSizes = new int[]{0};
						this.HasExponent = true;

						this.GenerateExpFormatString(format[0] == 'g');
						this.ExponentDigitCount = 2;
						this.DisplayBuffer.Append('0');
						this.MaskBuffer.Append('3');
						this.GenerateNormalFormatString(isNegative);
						break;
					case 'n' :
					case 'N' :
						this.FormatCode = 'n';
						this.GenerateNormalEdtitMask();
						if (precision == -1)
							precision = nfi.NumberDecimalDigits;
						this.GenerateImagFormatString(precision, nfi.NumberDecimalSeparator);
						this.GroupSizes = nfi.NumberGroupSizes;
						this.GroupSeparator = nfi.NumberGroupSeparator;
						string prefix = "";
						string postfix = "";
						if (isNegative)
						{
							switch (nfi.NumberNegativePattern)
							{
								case 0 :				// (1)
									prefix = "(";
									postfix = ")";
									break;
								case 1 :				// -1
									prefix = sNegative;
									this.PrecededByMinus = true;
									break;
								case 2 :				// - 1
									prefix = sNegative + " ";
									this.PrecededByMinus = true;
									break;
								case 3 :				// 1-
									postfix = sNegative;
									break;
								case 4 :				// 1 -
									postfix = " " + sNegative;
									break;
							}
						}
						if (prefix.Length > 0)
						{
							this.DisplayBuffer.Insert(0, prefix);
							this.MaskBuffer.Insert(0, new string('0', prefix.Length));
						}
						if (postfix.Length > 0)
						{
							this.DisplayBuffer.Append(postfix);
							this.MaskBuffer.Append('0', postfix.Length);
						}
						this.HasExponent = false;
						break;
					case 'p' :
					case 'P' :
						this.FormatCode = 'p';
						this.GenerateNormalEdtitMask();
						if (precision == -1)
							precision = nfi.PercentDecimalDigits;
						this.GenerateImagFormatString(precision, nfi.PercentDecimalSeparator);
						this.GroupSizes = nfi.PercentGroupSizes;
						this.GroupSeparator = nfi.PercentGroupSeparator;
						string strPer = nfi.PercentSymbol;
						prefixString = "";
						postfixString = "";
						if (isNegative)
						{
							switch (nfi.PercentNegativePattern)
							{
								case 0 :				// -n %
									prefixString = sNegative;
									postfixString = " " + strPer;
									this.PrecededByMinus = true;
									break;
								case 1 :				// -n%
									prefixString = sNegative;
									postfixString = strPer;
									this.PrecededByMinus = true;
									break;
								case 2 :				// -%n
									prefixString = sNegative + strPer;
									this.PrecededByMinus = true;
									break;
							}
						}
						else
						{
							switch (nfi.PercentPositivePattern)
							{
								case 0 :				// n %
									postfixString = " " + strPer;
									break;
								case 1 :				// n%
									postfixString = strPer;
									break;
								case 2 :				// %n
									prefixString = strPer;
									break;
							}
						}
						if (prefixString.Length > 0)
						{
							this.DisplayBuffer.Insert(0, prefixString);
							this.MaskBuffer.Insert(0, new string('0', prefixString.Length));
						}
						if (postfixString.Length > 0)
						{
							this.DisplayBuffer.Append(postfixString);
							this.MaskBuffer.Append('0', postfixString.Length);
						}
						this.Scale = 2;
						this.HasExponent = false;
						break;
					case 'r' :
					case 'R' :
						// Round-trip is accepted only for Single and Double; any other type throws
						// here.
						if ((dataType != typeof(Single)) && (dataType != typeof(Double))) 
						{
							throw new FormatException(GaldaZoStrings.errInvalidRFormat); 
						}

						this.FormatCode = 'r';
						this.GenerateNormalEdtitMask();					
						precision = (dataType == typeof(Single) ? 7 : 15);
						this.ExponentDigits = precision;
						// Adds five slots to the 7 or 15 digits, giving 12 or 20 fraction slots.
						precision += 5;
						this.DisplayBuffer.Append('0', precision);
						this.MaskBuffer.Append('2', precision);
						this.LastZeroPosition = 0;
						this.FractionDigits = precision;
						this.HasDecimalPoint = true;
						this.DecimalSeparator = nfi.NumberDecimalSeparator;
						this.GroupSizes = new int[]{0};
						this.HasExponent = true;

						this.GenerateExpFormatString(format[0] == 'r');
						this.ExponentDigitCount = 2;
						this.DisplayBuffer.Append('0');
						this.MaskBuffer.Append('3');
						this.GenerateNormalFormatString(isNegative);
						break;
					case 'x' :
					case 'X' :
						if ((dataType != typeof(Byte)) && (dataType != typeof(sbyte)) && 
							(dataType !=typeof(Int16)) && (dataType !=typeof(UInt16)) &&
							(dataType !=typeof(Int32)) && (dataType !=typeof(UInt32)) &&
							(dataType !=typeof(Int64)) && (dataType !=typeof(UInt64)))
						{
							throw new FormatException(GaldaZoStrings.errInvalidXFormat); 
						}
						// The letter keeps its case here, unlike the other codes, so the consumer
						// can still tell x from X.
						this.FormatCode = standardChar;
						if (precision == -1)
						{
							precision = 1;
							// Without a precision, up to 16 hex digits are allowed, enough for 64
							// bits. A precision only sets the minimum width; the maximum stays 16
							// unless the width is larger.
							this.MaxIntegerDigits = 16; 
						}
						else
						{
							this.MaxIntegerDigits = 
								(precision <= 16 ? 16 : precision); 
						}
						this.DisplayBuffer.Append('0', precision);
						this.MaskBuffer.Append('1', precision);
						this.MinIntegerDigits = precision;
						this.HasDecimalPoint = false;
						this.GroupSizes = new int[]{0};
						this.HasExponent = false;
						// The hex path adds no sign and no decimal point, since negative input is
						// never handled here.
						this.IsHexadecimal = true;
						break;
				}
			}
			else
			{
				int codeNumberChar = -1;
				int lastIntegerPos = -1;
				int lastDigitPos = -1;
				int codeDecimal = -1;
				int codeExp = -1;
				bool isPercent = false;
				bool isEscape = false;
				bool isOneQuote = false;
				bool isDbQuote = false;
				ArrayList arrayGroup = new ArrayList();

				int len = format.Length;

				// First pass: counts digit placeholders and records where the first digit, decimal
				// point and exponent appear. Escaped and quoted text is skipped so that literal
				// '0', '.' or 'E' characters are not counted.
				for (int i = 0; i < len; i++) 
				{
					char tokenOrgChar = format[i];

					if (isEscape)
					{
						isEscape = false;
						continue;
					}
					if (tokenOrgChar == '\\')
					{
						isEscape = true;
						continue;
					}
					if (isOneQuote)
					{
						if (tokenOrgChar == '\'')
							isOneQuote = false;
						continue;
					}
					if (isDbQuote)
					{
						if (tokenOrgChar == '\"')
							isDbQuote = false;
						continue;
					}
					if ((tokenOrgChar == '0')||(tokenOrgChar == '#'))
					{
						// digit mask
						if (codeNumberChar == -1)
							codeNumberChar = i;
						if (codeDecimal == -1)
						{
							lastIntegerPos = i;
							// MinIntegerDigits starts counting at the first '0', and after that
							// counts '#' too. For "#0#": min goes 0, 1, 2 while max goes 1, 2, 3.
							if ((tokenOrgChar == '0') || (this.MinIntegerDigits != 0))
								this.MinIntegerDigits ++;
							this.MaxIntegerDigits ++;
						}
						else
						{
							this.FractionDigits ++;
							// For ".0#": FractionDigits ends at 2 and LastZeroPosition at 1, so
							// only the first fraction digit is required.
							if (tokenOrgChar == '0') // #.## -> #.#0
								this.LastZeroPosition = this.FractionDigits;
						}
						lastDigitPos = i;
						continue;
					}
					// A comma counts only after the first digit placeholder and before the decimal
					// point; other commas are simply skipped.
					if ((tokenOrgChar == ',') && (codeNumberChar != -1) && (codeDecimal == -1))
					{
						arrayGroup.Add(i);
						continue;
					}
					if (tokenOrgChar == '.')
					{
						// Only the first '.' is recorded; later ones are ignored.
						if (codeDecimal == -1)
							codeDecimal = i;
						continue;
					}
					if (tokenOrgChar == 'e' || tokenOrgChar == 'E')
					{
						if (codeExp == -1)
						{
							if (i < len - 1)
							{
								// An exponent is 'E' or 'e' followed by '0', or by '+' or '-' and
								// then '0'. For "E+00" the prefixes become 'E' plus the positive
								// sign and 'E' plus the negative sign, and ExponentDigitCount
								// becomes 2. "E0" or "E-0" puts no sign on the positive prefix.
								if ((format[i + 1] == '0') || 
									(((format[i + 1] == '+') || (format[i + 1] == '-')) && 
									((i < len - 2 && format[i + 2] == '0'))))
								{
									string expChar = tokenOrgChar.ToString();
									codeExp = i;
									i ++;
									if (format[i] != '0')
									{
										if (format[i] == '+')
											this.PositiveExponentPrefix = expChar + sPositive;
										else
											this.PositiveExponentPrefix = expChar;
										this.NegativeExponentPrefix = expChar + sNegative;
										i ++;
									}
									else
									{
										this.PositiveExponentPrefix = expChar;
										this.NegativeExponentPrefix = expChar + sNegative;
									}
									while (i < len && format[i] == '0')
									{
										this.ExponentDigitCount ++;
										i ++;
									}
									// Steps back one place so the loop's increment lands on the
									// first character after the exponent digits.
									i --;
									continue;
								}
							}
						}
					}
					if (tokenOrgChar == '\'')
					{
						isOneQuote = true;
						continue;
					}
					if (tokenOrgChar == '\"')
					{
						isDbQuote = true;
						continue;
					}
					if (tokenOrgChar == '%')
					{
						isPercent = true;
						continue;
					}
					continue;
				}

				StringBuilder strBilder = new StringBuilder(format);
				this.HasExponent = (codeExp != -1);
				// A decimal point counts only when a digit placeholder follows it, so "0." has no
				// fraction part.
				if ((codeDecimal != -1) && (lastDigitPos > codeDecimal))
				{
					if (isPercent)
						this.DecimalSeparator = nfi.PercentDecimalSeparator;
					else
						this.DecimalSeparator = nfi.NumberDecimalSeparator;
					this.HasDecimalPoint = true;
				}
				else
					this.HasDecimalPoint = false;

				if (isPercent)
				{
					this.Scale = 2;
				}

				if (codeNumberChar != -1)
				{
					if ((!this.HasDecimalPoint) || (codeNumberChar < codeDecimal))
					{
						for (int i = 0; i < arrayGroup.Count; i ++)
						{
							int nPos = (int)arrayGroup[i];
							// A comma between the first and last integer placeholders turns on
							// grouping by 3, using the culture's separator. A comma after the last
							// integer placeholder adds scaling instead: "#,##0,," turns on
							// grouping and gives a Scale of -6.
							if ((nPos > codeNumberChar) && (nPos < lastIntegerPos))
							{
								this.GroupSizes = new int[]{3};
								this.GroupSeparator = (isPercent ? nfi.PercentGroupSeparator : nfi.NumberGroupSeparator);
							}
							else if (nPos > lastIntegerPos)
							{
								if ((!this.HasDecimalPoint) || (nPos < codeDecimal))
									this.Scale -= 3;
							}
						}
						// A format with commas but no grouping comma ends up with a GroupSizes of
						// {0}, meaning no grouping.
						if (this.GroupSizes == null)
							this.GroupSizes = new int[]{0};
					}
				}

				// With no integer placeholders, as in ".00", integer digits become unlimited and
				// optional. A '#' is inserted before the point so the second pass emits an integer
				// slot: display "000", mask "122". This insert must come before the sign insert
				// below, because codeDecimal indexes the unmodified format.
				if (this.MaxIntegerDigits == 0)
				{
					if (this.HasDecimalPoint && !this.HasExponent)
					{
						this.MinIntegerDigits = 0;
						this.MaxIntegerDigits = Int32.MaxValue;
						strBilder.Insert(codeDecimal, '#');
					}
					this.GroupSizes = new int[]{0};
				}

				if (this.HasExponent)
					this.MinIntegerDigits = this.MaxIntegerDigits;
				if (this.PrecededByMinus)
				{
					strBilder.Insert(0, sNegative);
				}
				else
				{
					// Otherwise a culture negative sign in the format counts as leading only if it
					// comes before every digit placeholder, decimal point and exponent.
					int minusPos = format.IndexOf(sNegative);
					this.PrecededByMinus = false;
					if (minusPos != -1)
					{
						if ((codeNumberChar == -1 || minusPos < codeNumberChar) &&
							(codeDecimal == -1 || minusPos < codeDecimal) &&
							(codeExp == -1 || minusPos < codeExp))
						{
							this.PrecededByMinus = true;
						}
					}
				}
		
				len = strBilder.Length;
				if (len > 0)
				{
					isEscape = false;
					isOneQuote = false;
					isDbQuote = false;
					bool afterDechrMask = false;
					codeExp = -1;
					// Second pass: emits the buffers from the adjusted copy. Quote and escape
					// characters are dropped, and the characters they protect become literals.
					for (int i = 0; i < len; i++)
					{
						char tokenFormattedChar = strBilder[i];

						if (isEscape)
						{
							isEscape = false;
							this.DisplayBuffer.Append(tokenFormattedChar);
							this.MaskBuffer.Append('0');
							continue;
						}
						if (tokenFormattedChar == '\\')
						{
							isEscape = true;
							continue;
						}
						if (isOneQuote)
						{
							if (tokenFormattedChar == '\'')
								isOneQuote = false;
							else
							{
								this.DisplayBuffer.Append(tokenFormattedChar);
								this.MaskBuffer.Append('0');
							}
							continue;
						}
						if (isDbQuote)
						{
							if (tokenFormattedChar == '\"')
								isDbQuote = false;
							else
							{
								this.DisplayBuffer.Append(tokenFormattedChar);
								this.MaskBuffer.Append('0');
							}
							continue;
						}
						if (tokenFormattedChar == '\'')
						{
							isOneQuote = true;
							continue;
						}
						if (tokenFormattedChar == '\"')
						{
							isDbQuote = true;
							continue;
						}
						if ((tokenFormattedChar == '0')||(tokenFormattedChar == '#'))
						{
							this.DisplayBuffer.Append('0');
							if (!afterDechrMask)
							{
								this.MaskBuffer.Append('1');
							}
							else
							{
								// after the decimal-point
								this.MaskBuffer.Append('2');
							}
							continue;
						}
						if (tokenFormattedChar == 'e' || tokenFormattedChar == 'E')
						{
							if (codeExp == -1 && i < len - 1)
							{
								// The same exponent test as the first pass is used, but the whole
								// exponent collapses to one '0'/'3' slot. Once codeExp is set, a
								// later 'E' falls through as a literal.
								if ((strBilder[i + 1] == '0') || 
									(((strBilder[i + 1] == '+') || (strBilder[i + 1] == '-')) && 
									((i < len - 2 && strBilder[i + 2] == '0'))))
								{
									codeExp = i;
									i ++;
									if (strBilder[i] == '0')
									{
										while (i < len && strBilder[i] == '0')
											i ++;
									}
									else
									{
										i ++;
										while (i < len && strBilder[i] == '0')
											i ++;
									}
									this.DisplayBuffer.Append('0');
									this.MaskBuffer.Append('3');
									i --;
									continue;
								}
							}
						}
						if (tokenFormattedChar == '.')
						{
							// The decimal point adds nothing to the display; it only switches
							// later digits to fraction flags.
							afterDechrMask = true;
							continue;
						}
						if (tokenFormattedChar == '%')
						{
							// '%' becomes the culture's percent symbol, with one literal flag for
							// each of its characters.
							this.DisplayBuffer.Append(nfi.PercentSymbol);
							this.MaskBuffer.Append('0', nfi.PercentSymbol.Length);
							continue;
						}
						if (tokenFormattedChar == ',')
						{
							// grouping-separator always "#"
							continue;
						}
						// Any other character, including an unquoted sign, becomes a literal with
						// flag '0'.
						this.DisplayBuffer.Append(tokenFormattedChar);
						this.MaskBuffer.Append('0');
						continue;
					}
				}
			}//if (isStandardFormat)
		}//.ctor

		/// <summary>
		/// Adds one required integer slot with no upper limit; standard formats call this before
		/// adding fraction or exponent slots.
		/// </summary>
		void GenerateNormalEdtitMask()
		{
			this.DisplayBuffer.Append('0');
			this.MaskBuffer.Append('1');
			this.MinIntegerDigits = 1;
			this.MaxIntegerDigits = Int32.MaxValue;
		}

		/// <summary>
		/// A precision of 0, as in "F0", adds no fraction slots and clears the decimal point.
		/// </summary>
		void GenerateImagFormatString(int nMinLen, string strDechr)
		{
			if (nMinLen > 0)
			{
				this.DisplayBuffer.Append('0', nMinLen);
				this.MaskBuffer.Append('2', nMinLen);
				this.LastZeroPosition = nMinLen;
				this.FractionDigits = nMinLen;
				this.HasDecimalPoint = true;
				this.DecimalSeparator = strDechr;
			}
			else
				this.HasDecimalPoint = false;
		}

		/// <summary>
		/// Both standard prefixes always include an explicit sign, such as "E+" and "E-" with
		/// invariant signs.
		/// </summary>
		void GenerateExpFormatString(bool isLowerCase)
		{
			if (isLowerCase)
			{
				this.PositiveExponentPrefix = "e" + this.numberFormat.PositiveSign;
				this.NegativeExponentPrefix = "e" + this.numberFormat.NegativeSign;
			}
			else
			{
				this.PositiveExponentPrefix = "E" + this.numberFormat.PositiveSign;
				this.NegativeExponentPrefix = "E" + this.numberFormat.NegativeSign;
			}
		}
		/// <summary>
		/// Inserts at position 0, so it has to run after every append; callers run it last. It is
		/// used by the d, e, f, g and r formats.
		/// </summary>
		void GenerateNormalFormatString(bool isNegative)
		{
			if (isNegative)
			{
				this.DisplayBuffer.Insert(0, this.numberFormat.NegativeSign);
				this.MaskBuffer.Insert(0, new string('0', this.numberFormat.NegativeSign.Length));
				this.PrecededByMinus = true;
			}
		}
	}
}
