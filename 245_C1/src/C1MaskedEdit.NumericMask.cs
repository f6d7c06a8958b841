/*
 * Turns a .NET numeric format string into an editing template for masked numeric entry.
 * integerBuffer holds the display characters, with '0' in each digit slot and literal text
 * elsewhere, and maskBuffer holds one mark per character of integerBuffer saying whether it is a
 * literal, an integer digit, a fraction digit or the exponent. The constructor takes either a
 * standard format letter with an optional precision, building the buffers through the small helper
 * methods, or a custom pattern, which it scans twice: once to count digits, separators, grouping,
 * scaling and exponent, and once to emit the buffers. The other fields carry what the template
 * alone does not show: digit limits, separators, grouping, scaling and where a sign goes.
 */
using System;
using System.Text;
using System.Collections;
using System.Globalization;
using C1.Win.GaldaZo;

internal class FormatMaskBuilder
{
	/// <summary>
	/// Literal characters such as symbols, signs and quoted text get this mark. maskBuffer stays
	/// index-aligned with integerBuffer because every append or insert adds the same number of
	/// characters to both buffers.
	/// </summary>
	internal const char DigitMark='0';     // literal character
	internal const char IntegerMark='1';   // integer digit
	internal const char FractionMark='2';  // fraction digit
	internal const char ExponentMark='3';  // exponent

	/// <summary>
	/// Minimum integer digits. In custom patterns it counts placeholders from the first '0' onward,
	/// so "#,##0" gives 1 and "00" gives 2.
	/// </summary>
	internal int integerDigits;
	/// <summary>
	/// Number of integer placeholders allowed; int.MaxValue means no limit, which every standard
	/// format except X uses.
	/// </summary>
	internal int maxIntegerDigits;
	/// <summary>
	/// Mandatory fraction digits, taken from the position of the last '0' after the point. For
	/// example ".0#0#" gives 3, with totalDigits 4.
	/// </summary>
	internal int fractionStart;
	/// <summary>
	/// Number of fraction digit slots after the decimal point.
	/// </summary>
	internal int totalDigits;
	/// <summary>
	/// Width of the exponent: the count of '0' after the exponent symbol in custom patterns, 3 for
	/// E and 2 for G and R.
	/// </summary>
	internal int exponentDigits;
	/// <summary>
	/// Percent adds 2, and each comma right after the last integer placeholder subtracts 3. For
	/// example "0,%" gives 2 - 3 = -1.
	/// </summary>
	internal int scaleFactor;				// power of ten the value is scaled by
	internal char formatChar;				// standard format character
	internal bool hasDecimal;				// do we have a decimal separator
	internal string decimalSeparator;		// decimal separator symbol
	/// <summary>
	/// Custom patterns get { 3 } only when a comma sits between integer placeholders. Otherwise
	/// this is a one-element zero array or the provider's sizes.
	/// </summary>
	internal int[] groupSizes;				// grouping positions
	internal string groupSeparator;			// group separator symbol
	internal bool isScientific;				// Scientific format
	internal string positiveExponentPrefix;
	internal string negativeExponentPrefix;
	internal bool isHexadecimal;
	internal int minWidth;
	internal int maxWidth;
	internal int leadingZeros;
	internal int trailingZeros;
	internal int significantDigits;
	/// <summary>
	/// Standard formats set this when the chosen pattern puts the sign before the digits. Custom
	/// patterns set it when the pattern holds the negative sign ahead of every placeholder, the
	/// point and the exponent.
	/// </summary>
	internal bool negativeAtStart;			// can the value be negative
	private NumberFormatInfo formatInfo;

	/// <summary>
	/// Both buffers start empty and are only appended to or inserted into, so each instance
	/// describes exactly one format.
	/// </summary>
	internal StringBuilder integerBuffer = new StringBuilder();
	internal StringBuilder maskBuffer = new StringBuilder();

	internal FormatMaskBuilder( 
		string format,
		bool formatType,        // true - predefined format, false - custom format
		bool negativeFormat,	// use the negative patterns of the format provider
		Type valueType,			// type of the value 
		NumberFormatInfo valueFormatProvider,
		bool canBeNegative
		)
	{
		// Kept when the format letter is not recognised, because the default case returns before
		// any other field is set.
		formatChar = '#';	// default symbol for value entry
		string negSign = valueFormatProvider.NegativeSign;
		string posSign = valueFormatProvider.PositiveSign;

		formatInfo = valueFormatProvider;
		negativeAtStart = canBeNegative;
		scaleFactor = 0;

		#region formatType == true
		if( formatType )			// standard predefined format
		{
			// The standard path needs a non-empty format. Everything after the letter is parsed as
			// the precision, so "N3" gives 3, and a non-numeric suffix makes Int32.Parse throw
			// FormatException.
			char format0=format[0];
			int prec = -1;
			if (format.Length > 1) 
			{
				prec = Int32.Parse(
					format.Substring(1), CultureInfo.InvariantCulture
					);
			}
			switch(format0)
			{
				#region format0 == 'c'

				case 'c':
				case 'C':
				{
					formatChar   = 'c';
					
					// Currency starts with one mandatory integer digit and no upper limit, then
					// adds prec fraction slots.
					AddDigitsLeft();
					if( prec == -1 ) prec = valueFormatProvider.CurrencyDecimalDigits;
					AddDecimalSeparator(prec, valueFormatProvider.CurrencyDecimalSeparator);

					groupSizes = valueFormatProvider.CurrencyGroupSizes;
					groupSeparator = valueFormatProvider.CurrencyGroupSeparator;

					string currSym = valueFormatProvider.CurrencySymbol;
					string sbegin="";
					string send="";

					// The sign, symbol and parentheses from the chosen pattern become a literal
					// prefix and suffix. negativeAtStart is set only for the patterns that place
					// the sign before the digits.
					if( negativeFormat )
					{
						switch (valueFormatProvider.CurrencyNegativePattern)
						{
							#region CurrencyNegativePattern

							case 0:
								sbegin = "(" + currSym;
								send = ")";
								break;

							case 1:
								sbegin = negSign + currSym;
								negativeAtStart = true;
								break;

							case 2:
								sbegin = currSym + negSign;
								negativeAtStart = true;
								break;

							case 3:
								sbegin = currSym;
								send = negSign;
								break;

							case 4:
								sbegin = "(";
								send = currSym + ")";
								break;

							case 5:
								sbegin = negSign;
								send = currSym;
								negativeAtStart = true;
								break;

							case 6:
								send = negSign + currSym;
								break;

							case 7:
								send = currSym + negSign;
								break;

							case 8:
								sbegin = negSign;
								send = " " + currSym;
								negativeAtStart = true;
								break;

							case 9:
								sbegin = negSign + currSym + " ";
								negativeAtStart = true;
								break;

							case 10:
								send = " " + currSym + negSign;
								break;

							case 11:
								sbegin = currSym + " ";
								send = negSign;
								break;

							case 12:
								sbegin = currSym + " " + negSign;
								negativeAtStart = true;
								break;

							case 13:
								send = negSign + " " + currSym;
								break;

							case 14:
								sbegin = "(" + currSym + " ";
								send = ")";
								break;

							case 15:
								sbegin = "(";
								send = " " + currSym + ")";
								break;

							default:
								break;

							#endregion
						}
					}
					else
					{
						// Positive patterns place only the currency symbol; no sign text is added.
						switch (valueFormatProvider.CurrencyPositivePattern)
						{
							#region CurrencyPositivePattern
							case 0:
								sbegin = currSym;
								break;

							case 1:
								send = currSym;
								break;

							case 2:
								sbegin = currSym + " ";
								break;

							case 3:
								send = " " + currSym;
								break;
							#endregion
						}

					}
					// With negative pattern 1, symbol "$", sign "-" and precision 2, the buffers
					// "000"/"122" become "-$000"/"00122". The decimal separator never enters the
					// buffers; it is kept in decimalSeparator.
					if( sbegin.Length>0 )
					{
						integerBuffer.Insert(0, sbegin);
						maskBuffer.Insert(0, new String('0',sbegin.Length));
					}
					if( send.Length>0 )
					{
						integerBuffer.Append(send);
						maskBuffer.Append('0',send.Length);
					}

					isScientific = false;
					return;
				}
				#endregion //format0 == 'c'

				#region format0 == 'd'

				case 'd':
				case 'D':
				{
					formatChar = 'd';
						
					// Every digit is mandatory and there is no fraction, so "D4" gives "0000" with
					// mask "1111".
					if( prec == -1 ) prec = 1;
					integerBuffer.Append('0', prec);
					maskBuffer.Append('1', prec);
					
					integerDigits = prec;
					maxIntegerDigits = int.MaxValue;
					hasDecimal = false;
					groupSizes = new int[1];
					groupSizes[0] = 0;
					// Prepends the negative sign only when negativeFormat is set.
					AddSignificance(negativeFormat);
					isScientific = false;
					return;
				}
				#endregion //format0 == 'd'

				#region format0 == 'e'

				case 'e':
				case 'E':
				{
					formatChar = 'e';
					
					AddDigitsLeft();
					// Defaults to six fraction digits. The exponent later takes a single '3' slot,
					// and exponentDigits records its width of 3.
					if( prec == -1 ) prec = 6;
					AddDecimalSeparator(prec, valueFormatProvider.NumberDecimalSeparator);

					groupSizes = new int[1];
					groupSizes[0] = 0;

					isScientific = true;
					// A lowercase format letter keeps a lowercase exponent letter.
					AddScientificSign(format0=='e');
					exponentDigits = 3;

					integerBuffer.Append('0');
					maskBuffer.Append('3');
					
					AddSignificance(negativeFormat);
					return;
				}
				#endregion //format0 == 'e'

				#region format0 == 'f'

				case 'f':
				case 'F':
				{
					formatChar = 'f';
					
					// Same as N but without grouping, symbols or sign patterns.
					AddDigitsLeft();
					if( prec == -1 ) prec = valueFormatProvider.NumberDecimalDigits;
					AddDecimalSeparator(prec, valueFormatProvider.NumberDecimalSeparator);

					groupSizes = new int[1];
					groupSizes[0] = 0;

					AddSignificance(negativeFormat);
					isScientific = false;
					return;
				}
				#endregion //format0 == 'f'

				#region format0 == 'g'

				case 'g':
				case 'G':
				{
					formatChar = 'g';
					
					AddDigitsLeft();
					// Without a precision, the significant digits follow the value type, for
					// example 10 for Int32 and 15 for double. Types not listed leave
					// significantDigits at 0, and an explicit 0 means 29.
					if( prec == -1)
					{
						if( valueType == typeof(byte) || valueType == typeof(sbyte) ) significantDigits = 3;
						else
						if( valueType == typeof(Int16) || valueType == typeof(UInt16) )	significantDigits = 5;
						else
						if( valueType == typeof(Int32) || valueType == typeof(UInt32) ) significantDigits = 10;
						else
						if( valueType == typeof(Int64) || valueType == typeof(UInt64) )	significantDigits = 19;
						else
						if( valueType == typeof(float) ) significantDigits = 7;
						else
						if( valueType == typeof(double) ) significantDigits = 15;
						else
						if( valueType == typeof(decimal) ) significantDigits = 29;
					}
					else
					if( prec == 0 ) significantDigits = 29;
					else
						significantDigits = prec;

					// One integer slot plus 29 optional fraction slots, since fractionStart is 0,
					// followed by a two-digit exponent.
					integerBuffer.Append('0', 29);
					maskBuffer.Append('2', 29);

					fractionStart = 0;
					totalDigits = 29;
					hasDecimal = true;
					decimalSeparator = valueFormatProvider.NumberDecimalSeparator;

					groupSizes = new int[1];
					groupSizes[0] = 0;

					isScientific = true;
					AddScientificSign(format0 == 'g');
					exponentDigits = 2;
					integerBuffer.Append('0');
					maskBuffer.Append('3');
					AddSignificance(negativeFormat);
					return;
				}
				#endregion //format0 == 'g'

				#region format0 == 'n'

				case 'n':
				case 'N':
				{
					formatChar  = 'n';
					AddDigitsLeft();
					if ( prec == -1 ) prec = valueFormatProvider.NumberDecimalDigits;
					AddDecimalSeparator(prec, valueFormatProvider.NumberDecimalSeparator);

					// Grouping comes from the provider. Only the negative patterns add sign text,
					// so positive N values get no prefix or suffix.
					groupSizes = valueFormatProvider.NumberGroupSizes;
					groupSeparator = valueFormatProvider.NumberGroupSeparator;
					
					string sbegin="";
					string send="";

					if( negativeFormat )
					{
						switch (valueFormatProvider.NumberNegativePattern)
						{
							#region NumericNegativePattern
							// Pattern 0 wraps the value in parentheses and leaves negativeAtStart
							// as passed in.
							case 0:
								sbegin = "(";
								send = ")";
								break;

							case 1:
								sbegin = negSign;
								negativeAtStart = true;
								break;

							case 2:
								sbegin = negSign + " ";
								negativeAtStart = true;
								break;

							case 3:
								send = negSign;
								break;

							case 4:
								send = " " + negSign;
								break;

							default:
								break;

							#endregion
						}
					}

					if( sbegin.Length>0 )
					{
						integerBuffer.Insert(0, sbegin);
						maskBuffer.Insert(0, new String('0',sbegin.Length));
					}
					if( send.Length>0 )
					{
						integerBuffer.Append(send);
						maskBuffer.Append('0',send.Length);
					}
					
					isScientific = false;
					return;
				}
				#endregion //format0 == 'n'

				#region format0 == 'p'
				
				case 'p':
				case 'P':
				{
					formatChar = 'p';
					AddDigitsLeft();
					if ( prec == -1 ) prec = valueFormatProvider.PercentDecimalDigits;
					AddDecimalSeparator(prec, valueFormatProvider.PercentDecimalSeparator);
					
					groupSizes = valueFormatProvider.PercentGroupSizes;
					groupSeparator = valueFormatProvider.PercentGroupSeparator;
					
					string percentSym = valueFormatProvider.PercentSymbol;
					string sbegin="";
					string send="";

					if( negativeFormat )
					{
						switch (valueFormatProvider.PercentNegativePattern)
						{
							#region PercentNegativePattern
							// Every negative percent pattern puts the sign first, so each one sets
							// negativeAtStart.
							case 0:
								sbegin = negSign;
								send = " " + percentSym;
								negativeAtStart = true;
								break;

							case 1:
								sbegin = negSign;
								send = percentSym;
								negativeAtStart = true;
								break;

							case 2:
								sbegin = negSign + percentSym;
								negativeAtStart = true;
								break;
							default:
								break;
							#endregion
						}
					}
					else
					{
						switch (valueFormatProvider.PercentPositivePattern)
						{
							#region PercentPositivePattern
							case 0:
								send = " " + percentSym;
								break;

							case 1:
								send = percentSym;
								break;

							case 2:
								sbegin = percentSym;
								break;

							default:
								break;
							#endregion
						}

					}
					if( sbegin.Length>0 )
					{
						integerBuffer.Insert(0, sbegin);
						maskBuffer.Insert(0, new String('0',sbegin.Length));
					}
					if( send.Length>0 )
					{
						integerBuffer.Append(send);
						maskBuffer.Append('0',send.Length);
					}
					
					// The value is shown multiplied by 10^2.
					scaleFactor = 2;
					
					isScientific = false;
					return;
				}
				#endregion //format0 == 'p'

				#region format0 == 'r' || format0 == 'R'

				case 'r':
				case 'R':
				{
					formatChar = 'r';

					// Only float and double are accepted here; any other value type throws
					// FormatException.
					if (valueType != typeof(float) &&
						valueType != typeof(double))
					{
						throw new FormatException(GaldaZoStrings.errInvalidRFormat);
					}

					AddDigitsLeft();
					
					// The precision is fixed by type, and 5 extra fraction slots are added, giving
					// 12 slots for float and 20 for double.
					prec = (valueType == typeof(float))?7:15;
					significantDigits = prec;
					int prec15 = prec+5;

					integerBuffer.Append('0', prec15);
					maskBuffer.Append('2', prec15);

					fractionStart = 0;
					totalDigits = prec15;
					hasDecimal = true;
					decimalSeparator = valueFormatProvider.NumberDecimalSeparator;

					groupSizes = new int[1];
					groupSizes[0] = 0;

					isScientific = true;
					AddScientificSign(format0 == 'r');
					exponentDigits = 2;
					integerBuffer.Append('0');
					maskBuffer.Append('3');
					AddSignificance(negativeFormat);
					return;

				}
				#endregion //format0 == 'r' || format0 == 'R'

				#region format0 == 'x' || format0 == 'X'
				case 'x':
				case 'X':
				{
					formatChar = format0;

					// Hexadecimal accepts only the integral types.
					if (valueType!=typeof(byte) && valueType!=typeof(sbyte) &&
						valueType != typeof(Int16) && valueType != typeof(UInt16) &&
						valueType != typeof(Int32) && valueType != typeof(UInt32) &&
						valueType != typeof(Int64) && valueType != typeof(UInt64))
					{
						throw new FormatException(GaldaZoStrings.errInvalidXFormat);
					}

					if (prec == -1)
					{
						prec = 1;
					}
					// At most 16 hex digits are allowed, enough for 64 bits; a larger precision
					// still pads.
					maxIntegerDigits = 16;
					integerBuffer.Append('0', prec);
					maskBuffer.Append('1', prec);
					
					integerDigits = prec;
					hasDecimal = false;

					groupSizes = new int[1];
					groupSizes[0] = 0;
					isScientific = false;
					isHexadecimal = true;
					// No sign is ever added here, whatever negativeFormat is.
					break;
				}
				#endregion //format0 == 'x' || format0 == 'X'

				// Unknown letters leave both buffers empty.
				default:
					return;
			}
		}
		#endregion // formatType == true

		#region formatType == false
		else						// custom format
		{
			int iValueSymbol = -1;		// position of the exponent symbol
			int iFirstchar = -1;		// first mask character both for left and right parts
			int iGroupSeparator = -1;	// position of the decimal separator
			int iLastCharDec = -1;		// last character before the decimal separator 
			int iLastChar = -1;			// last mask character
			bool bPercent = false;
			bool bIsQuote = false, bIsDoubleQuote	= false;
			ArrayList aGroupDivider = new ArrayList();
			bool bIsSymbol = false;

			// make a pre-run through the format string and collect some data
			// we need this data to convert the string format to the individual 
			// digit mask and sing mask

			int ls = format.Length;

			// The first pass only measures the pattern; the buffers are left untouched. Escaped
			// characters and quoted text are skipped so their '0', '#', '.' or ',' do not count.
			for( int i=0; i<ls; ++i )
			{
				char ch = (char)format[i];

				if( bIsSymbol )
				{
					bIsSymbol = false;
					continue;
				}

				if( ch=='\\' )
				{
					bIsSymbol = true;
					continue;
				}

				if( bIsQuote )
				{
					if( ch=='\'' )
						bIsQuote = false;
					continue;
				}

				if( bIsDoubleQuote )
				{
					if ( ch=='\"' )
						bIsDoubleQuote = false;
					continue;
				}

				if( ch=='0' || ch=='#' )
				{
					if( iFirstchar==-1 ) iFirstchar = i;

					// Before the first '.', placeholders count as integer digits, and iLastCharDec
					// tracks the last one.
					if( iGroupSeparator==-1 ) // left part
					{
						iLastCharDec = i;
						if( ch=='0' || integerDigits!=0 )
							integerDigits++;

						maxIntegerDigits++;
					}
					else	// right part
					{
						totalDigits++;
						if( ch == '0' )
							fractionStart = totalDigits;
					}
					iLastChar = i;
					continue;
				}

				// A comma is recorded only after the first placeholder and before the point.
				// Commas elsewhere are ignored.
				if( ch==',' )
				{
					if( iFirstchar!=-1 && iGroupSeparator==-1 )
						aGroupDivider.Add(i);
					continue;
				}

				if( ch=='.' )
				{
					if( iGroupSeparator==-1 )
						iGroupSeparator = i;
					
					continue;
				}

				// 'e' or 'E' is an exponent only when followed by '0', or by '+' or '-' and then
				// '0'. Otherwise it falls through as a literal.
				if( (ch == 'e' || ch == 'E') &&
					iValueSymbol == -1 &&
					i < ls-1)
				{
					int next = format[i+1];
					int next2;
					if(i < ls-2) next2 = format[i+2]; else next2 = 0;

					// we need also to check the next char: if it is not '0', '-' or 
					// '+' the symbol does not specify the exponent

					if (next=='0' || ((next=='+'||next=='-')&&next2=='0'))
					{
						// there is a problem with standard exponent char
						// we may have only one char as standard like 'E' or 'e' but
						// we may have '0' as continuation

						iValueSymbol = i;
						string chStr = format.Substring(i, 1);
						i++;

						// if next char is '0' we have exponent without sign

						if( format[i]=='0' )
						{
							// "E0" gives "E" and "E" plus the provider's negative sign, "E+0"
							// gives the positive prefix "E" plus the positive sign, and "E-0"
							// gives the positive prefix "E".
							positiveExponentPrefix = chStr;
							negativeExponentPrefix = chStr + negSign;
						}
						else
						{
							if( format[i]=='+' )
								positiveExponentPrefix = chStr + posSign;
							else
								positiveExponentPrefix = chStr;
							
							negativeExponentPrefix = chStr + negSign;
							i++;
						}

						// Counts the exponent zeros, so "0.0E+000" gives exponentDigits 3.
						for(; i<ls && format[i]=='0'; ++i) exponentDigits++;

						continue;
					}
				}
			
				if( ch=='\'' )
				{
					bIsQuote = true;
					continue;
				}

				if( ch=='\"' )
				{
					bIsDoubleQuote = true;
					continue;
				}

				if( ch=='%')
				{
					bPercent = true;
					continue;
				}
			}

			string custFormat = format;

			// now collect the actual data
			StringBuilder sf = new StringBuilder(custFormat);

			isScientific = iValueSymbol != -1;

			// A point counts as a decimal only when a placeholder follows it, so "0." has no
			// fraction.
			if (iGroupSeparator!=-1 && iLastChar>iGroupSeparator)
			{
				if (bPercent)
					decimalSeparator = valueFormatProvider.PercentDecimalSeparator;
				else
					decimalSeparator = valueFormatProvider.NumberDecimalSeparator; 
				hasDecimal = true; 
			}
			else
				hasDecimal = false;

			if (bPercent) scaleFactor = 2;

			if (iFirstchar!=-1)
			{
				// Grouping and scaling are worked out only when placeholders exist and the first
				// one comes before the point.
				if (!hasDecimal || iFirstchar<iGroupSeparator)
				{
					for (int i=0; i<aGroupDivider.Count; i++)
					{
						int j = (int)aGroupDivider[i];
						// For "#,##0," the first pass records commas at 1 and 5, and iLastCharDec
						// is 4. The comma at 1 turns on groups of 3, and the comma at 5 subtracts
						// 3 from scaleFactor.
						if (j>iFirstchar && j<iLastCharDec) 
						{
							groupSizes = new int[] { 3 };
							groupSeparator = bPercent?valueFormatProvider.PercentGroupSeparator: valueFormatProvider.NumberGroupSeparator;
						}
						else if (j>iLastCharDec)
						{
							if (!hasDecimal || j < iGroupSeparator)
								scaleFactor -= 3;
						}
					}

					if( groupSizes == null) groupSizes = new int[1];
				}
			}

			// A pattern with no integer placeholders, such as ".00", gets '#' inserted at the
			// point so the second pass emits one optional integer slot. This must happen before
			// the sign is inserted at index 0, because iGroupSeparator indexes the unshifted
			// string.
			if (maxIntegerDigits == 0)
			{
				if (hasDecimal && !isScientific)
				{
					integerDigits = 0;
					maxIntegerDigits = int.MaxValue;
					sf.Insert(iGroupSeparator, '#');
				}
				groupSizes = new int[1];
			}

			// In scientific patterns every integer placeholder is mandatory.
			if (isScientific) integerDigits = maxIntegerDigits;

			if( negativeAtStart ) 
			{
				// The prepended sign is emitted by the second pass as literal characters.
				sf.Insert(0, negSign);
			}
			else
			{
				int ni = format.IndexOf(negSign);
				negativeAtStart = ni != -1 && (iFirstchar==-1 || ni<iFirstchar) && (iGroupSeparator==-1 || ni<iGroupSeparator) && (iValueSymbol==-1 || ni < iValueSymbol);
			}

			// make mask out of the extended format
			ls = sf.Length;
			if (ls>0)
			{
				bIsSymbol = false;
				bIsQuote = false;
				bIsDoubleQuote = false;

				bool bAfterDecimal = false;
				iValueSymbol = -1;

				// The second pass emits the buffers. Quotes and escapes become literals without
				// their delimiters, and placeholders become '0' slots marked by their side of the
				// point.
				for( int i=0; i<ls; ++i )
				{
					char ch = (char)sf[i];

					if( bIsSymbol )
					{
						bIsSymbol = false;
						integerBuffer.Append(ch);
						maskBuffer.Append('0');
						continue;
					}

					if( ch=='\\' )
					{
						bIsSymbol = true;
						continue;
					}

					if( bIsQuote )
					{
						if( ch=='\'')
							bIsQuote = false;
						else
						{
							integerBuffer.Append(ch);
							maskBuffer.Append('0');
						}

						continue;
					}

					if( bIsDoubleQuote )
					{
						if( ch=='\"')
							bIsDoubleQuote = false;
						else
						{
							integerBuffer.Append(ch);
							maskBuffer.Append('0');
						}

						continue;
					}

					if( ch=='\'' )
					{
						bIsQuote = true;
						continue;
					}

					if( ch=='\"' )
					{
						bIsDoubleQuote = true;
						continue;
					}

					if( ch=='0' || ch=='#' )
					{
						integerBuffer.Append('0');
						if( !bAfterDecimal ) 
							maskBuffer.Append(IntegerMark);
						else
							maskBuffer.Append(FractionMark);
						continue;
					}

					// The whole exponent block of letter, optional sign and zeros collapses into
					// one '0'/'3' pair. The i-- undoes the loop's ++i so the first character after
					// the zeros is read next.
					if ((ch=='e' || ch=='E') &&
						iValueSymbol == -1 &&
						i < ls-1)
					{
						int next = sf[i+1];
						int next2;
						if(i < ls-2) next2 = sf[i+2]; else next2 = 0;
						// we need also to check the next char: if it is not '0', '-' or 
						// '+' the symbol does not specify the exponent

						if (next=='0' || ((next=='+'||next=='-')&&next2=='0'))
						{
							// there is a problem with standard exponent char
							// we may have only one char as standard like 'E' or 'e' but
							// we may have '0' as continuation

							iValueSymbol = i;
							i++;
							if(sf[i] != '0')
							{
								i++;
							}

							for(; i<ls && sf[i]=='0'; ++i);

							integerBuffer.Append('0');
							maskBuffer.Append(ExponentMark);
							i--;
							continue;
						}
					}

					// The point itself emits nothing; it only switches later placeholders to
					// fraction marks.
					if( ch=='.' )
					{
						bAfterDecimal = true;
						continue;
					}

					// The provider's percent symbol replaces '%' as literal text.
					if( ch=='%' )
					{
						integerBuffer.Append(formatInfo.PercentSymbol);
						maskBuffer.Append('0',formatInfo.PercentSymbol.Length);
						continue;
					}

					// Commas are dropped here; their effect lives in groupSizes and scaleFactor.
					if( ch==',' )
						continue;		// skip groups separators

					integerBuffer.Append(ch);
					maskBuffer.Append('0');
				}
			}
		}
		#endregion // formatType == false

	}
	/// <summary>
	/// Each standard format except D and X calls this first, so its integer slot sits at index 0
	/// before any prefix is inserted.
	/// </summary>
	private void AddDigitsLeft()
	{
		integerBuffer.Append("0");
		maskBuffer.Append('1');
		
		integerDigits = 1;
		maxIntegerDigits = int.MaxValue;
	}

	/// <summary>
	/// A precision of 0 or less adds no fraction slots and turns the decimal off.
	/// </summary>
	private void AddDecimalSeparator(int prec, string decimalSeparator)
	{
		if (prec > 0) 
		{
			integerBuffer.Append('0', prec);
			maskBuffer.Append('2', prec);
			
			fractionStart = prec;
			totalDigits = prec;

			this.hasDecimal = true;
			this.decimalSeparator = decimalSeparator;
		}
		else
			this.hasDecimal = false;
	}

	/// <summary>
	/// Pairs the exponent letter with the provider's signs, for example "E+" and "E-".
	/// </summary>
	private void AddScientificSign(bool formatE)
	{
			if(formatE) 
			{
				positiveExponentPrefix = "e" + formatInfo.PositiveSign;
				negativeExponentPrefix = "e" + formatInfo.NegativeSign;
			}
			else 
			{
				positiveExponentPrefix = "E" + formatInfo.PositiveSign;
				negativeExponentPrefix = "E" + formatInfo.NegativeSign;
			}
	}

	private void AddSignificance(bool negative)
	{
		// The sign is inserted as literal characters, so maskBuffer gets the same number of '0'
		// marks to stay aligned.
		if( negative )
		{
			integerBuffer.Insert(0, formatInfo.NegativeSign);
			maskBuffer.Insert(0, new String('0',formatInfo.NegativeSign.Length));
			negativeAtStart = true;
		}
	}
}
