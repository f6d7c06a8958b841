using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;


namespace C1.Win.LandeRo.LandeRoBase
{
    /// <summary>
    /// Text helper methods.
    /// </summary>
	internal sealed class FileNameFormatter
	{
		/// <summary>
		/// Determines whether a character is whitespace using given chars.
		/// </summary>
		/// <param name="c">Character to check.</param>
		/// <returns>Returns true if character is whitespace.</returns>
		public static bool IsBlankChar(char c)
		{
			// Only tab, newline, carriage return and space count as blanks.
			return (c == '\t' || c == '\n' || c == '\r' || c == ' ');
		}
		/// <summary>
		/// Replaces typographic apostrophes with plain ones.
		/// </summary>
		/// <param name="s">Input string.</param>
		/// <returns>String with plain apostrophes.</returns>
		public static string NormalizeWord(string s)
		{
			if (s == null) return null;
			// The typographic right single quote is mapped to the plain apostrophe that the
			// dictionaries and m_BasicLetters use.
			return s.Replace('’', '\''); 
		}
		/// <summary>
		/// Returns the index of the first word character, or the index just past a tag opener with
		/// index set to that tag; -1 when only delimiters remain.
		/// </summary>
		public static int FindWordStart(string s, int beginIndex, char[] extArray, CharPairCollection htmlTags, out int index)
		{
			index = -1;
			int strLength = s.Length;
			for (int j = beginIndex; j < strLength; j++)
			{
				if (htmlTags != null)
				{
					for (int i = 0; i < htmlTags.Count; i++)
					{
						if (htmlTags[i].Char1 == s[j])
						{
							index = i;
							return (j + 1);
						}
					}
				}

				if (!IsContain(extArray, s[j]))
				{								
					return (j);
				}
			}

			return (-1);
		}
		/// <summary>
		/// With a tag, returns the index of its closing char, trying other pairs that share the
		/// opener; without one, returns the first delimiter after the word, or the length.
		/// </summary>
		public static int FindWordEnd(string s, int beginIndex, char[] extArray, CharPairCollection htmlTags, int index)
		{
			int result = 0;
			if (index != -1)
			{
				result = s.IndexOf(htmlTags[index].Char2, beginIndex);
				if (result == -1)
				{
					for (int i = 0; i < htmlTags.Count; i++)
					{
						if ((i != index) && (htmlTags[i].Char1 == htmlTags[index].Char1))
						{
							result = s.IndexOf(htmlTags[i].Char2, beginIndex);
							if (result != -1)
							{
								break;
							}
						}
					}
				}
			}
			else
			{
				int strLength = s.Length;
				result = beginIndex;
				for (; result < strLength; result++)
				{
					if (IsContain(extArray, s[result]))
					{
						break;
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Skips over quoted runs: a char from unWantedChars opens a run that ends at the same
		/// char, and testChar inside it is ignored.
		/// </summary>
		public static int IndexOfUnquoted(string s, int beginIndex, char testChar, char[] unWantedChars)
		{
			bool IsWantedChar = false;
			char wantedChar = '\0';
			int length = s.Length;

			while (beginIndex < length)
			{
				if (IsWantedChar)
				{
					if (s[beginIndex] == wantedChar)
					{
						IsWantedChar = false;
					}
				}
				else
				{
					if (s[beginIndex] == testChar)
					{
						return beginIndex;
					}

					if (IsContain(unWantedChars, s[beginIndex]))
					{
						IsWantedChar = true;
						wantedChar = s[beginIndex];
					}
				}
				beginIndex++;
			}

			return -1;
		}
		public static SpellOptions GetPattern(string s)
		{
			SpellOptions result = SpellOptions.None;
			int digitsCount = 0;
			int upperCaseCount = 0;
			int lowerCaseCount = 0;
			int strLength = s.Length;
			for (int i = 0; i < strLength; i++)
			{
				if (Char.IsDigit(s[i]))
				{
					digitsCount++;
				}
				if (Char.IsLower(s[i]))
				{
					lowerCaseCount++;
				}
				if (Char.IsUpper(s[i]))
				{
					upperCaseCount++;
				}
			}
			if (digitsCount > 0)
			{
				result |= SpellOptions.Option1;
			}
			// An empty string has zero digits and zero length, so it is flagged DigitsOnly.
			if (digitsCount == strLength)
			{
				result |= SpellOptions.Option2;
			}
			if (upperCaseCount > 0)
			{
				result |= SpellOptions.Option5;
			}
			if (lowerCaseCount > 0)
			{
				result |= SpellOptions.Option3;
			}
			// Mixed case is two or more capitals with any lower-case letter, or any capital after
			// a lower-case first letter, e.g. "McDonald" or "iPhone"; "Paris" is not mixed.
			if (((upperCaseCount > 1) && (lowerCaseCount > 0)) || ((upperCaseCount > 0) && Char.IsLower(s[0])))
			{
				result |= SpellOptions.Option4;
			}
			return result;
		}
		/// <summary>
		/// Makes the word lowercase with an uppercase first letter.
		/// </summary>
		/// <param name="word">Input word.</param>
		/// <returns>Capitalized word.</returns>
		public static string CapitalizeFirst(string word)
		{
			word = word.ToLower(CultureInfo.InvariantCulture);
			int wordLength = word.Length;
			char[] charBuff = new char[wordLength];
			word.CopyTo(0, charBuff, 0, wordLength);
			// An empty word throws here because there is no first character.
			charBuff[0] = Char.ToUpper(charBuff[0]);
			return new string(charBuff);
		}
		/// <summary>
		/// Changes case of the word.
		/// </summary>
		/// <param name="toFit">Input word to change case.</param>
		/// <param name="theOriginal">Input word with original case.</param>
		/// <returns>Input word with replaced case.</returns>
		public static string MatchCase(string toFit, string theOriginal)
		{
			// Copies the case pattern of the original: all lower, all upper, or a capital first
			// letter; the original must not be empty.
			char lastChar = theOriginal[0];
			if (Char.IsLower(lastChar))
				return toFit.ToLower();
			if (Char.IsUpper(lastChar))
			{
				bool A1 = true;
				int charLen = theOriginal.Length;
				// Stops at the first lower-case character after the first; A1 is left false only
				// when a later character is not upper case.
				for (int i = 1; i < charLen && A1 != false; A1 = Char.IsUpper(theOriginal[i]), i++) ;
				if (!A1)
				{
					return CapitalizeFirst(toFit);
				}
				return toFit.ToUpper();
			}
			return toFit;
		}

		public static string ReplaceAt(string inputString, int replace_pos, string wordBeforeCorrection , string wordAfterCorrection)
		{
		    string result = inputString.Remove(replace_pos, wordBeforeCorrection.Length).Insert(replace_pos, wordAfterCorrection);
		    return result;
		}
		//algorithm for getting clear html string with using html tags map
		public static string ReplaceWordsSkipHtml(char[] extArray, string htmlString, int startPos, string wordToReplace,
										 string replacement, CharPairCollection htmlTags, bool ignoreMixedCase, bool ignoreUpperCase,
										 bool ignoreDigits)
		{
			StringBuilder result = new StringBuilder();
			result.Append(htmlString.Substring(0, startPos));
			int htmlTagEndPos = 0;
			bool caseCorrection = false;
			string wordBuf = String.Empty;
			// caseCorrection ends the loop after an unterminated script or tag has been copied to
			// the end.
			while ((startPos < htmlString.Length) && (startPos != -1 && !caseCorrection))
			{
				int wordPos = startPos;
				int tagBeginPos = 0;

				startPos = FindWordStart(htmlString, startPos, extArray, htmlTags, out tagBeginPos); //after skipping html
				if (startPos != -1)
				{
					result.Append(htmlString.Substring(wordPos, startPos - wordPos));
					htmlTagEndPos = FindWordEnd(htmlString, startPos, extArray, htmlTags, tagBeginPos);//find end of html tag
					//if it is end of html we just return string after last html tage as last word
					if (htmlTagEndPos == -1)
					{
						result.Append(htmlString.Substring(startPos, htmlString.Length - startPos));
						startPos = -1;//end of process
					}
					//html <? node is to be skiped
					else if (tagBeginPos != -1)
					{
						result.Append(htmlString.Substring(startPos, htmlTagEndPos + 1 - startPos));
						startPos = htmlTagEndPos + 1;
					}
					else
					{
						wordBuf = htmlString.Substring(startPos, htmlTagEndPos - startPos);//scan for char
					// own tags are to be skiped
						if (startPos != 0 && htmlString[startPos - 1] == '<')
						{
							wordPos = startPos;
							//skipping script section
							if (wordBuf.ToUpper(CultureInfo.InvariantCulture) == "SCRIPT")
							{
								const int scriptPos = 5;
								// Searches from 5 characters past the tag name start for the
								// closing script tag, then its '>', so script bodies are never
								// replaced.
								int indOfEndTag = htmlString.ToUpper(CultureInfo.InvariantCulture).IndexOf("</SCRIPT", startPos + scriptPos);
								if (indOfEndTag != -1)
								{
									const int scriptEndTagPos = 7;
									indOfEndTag = htmlString.IndexOf('>', indOfEndTag + scriptEndTagPos);
									if (indOfEndTag != -1)//has end of tag
									{
										startPos = indOfEndTag + 1;
									}
									else
									{
										startPos = htmlString.Length;//to skip if 
										caseCorrection = true;			// there isn't
									}
								}
								else
								{
									// invalid string - script must have </script> tag
									throw new Exception("Invalid HTML string");
								}
							}
							else
							{
								//skiping general tags
								startPos = htmlString.IndexOf('>', startPos);
								startPos += 1;
								// IndexOf gave -1, so with no closing '>' the rest of the string
								// is copied and processing stops.
								if (startPos == 0)
								{
									startPos = htmlString.Length;
									caseCorrection = true;
								}
							}

							result.Append(htmlString.Substring(wordPos, startPos - wordPos));

						}
						else
						{
							// Words match ignoring case, but the same ignore rules as CheckWord
							// keep ignored words from being replaced.
							bool toFitString = String.Compare(wordBuf, wordToReplace, true, CultureInfo.InvariantCulture) == 0;
							if (toFitString)
							{
								SpellOptions sT = GetPattern(wordBuf);
								if ((((sT & SpellOptions.Option2) != 0) || (ignoreDigits && ((sT & SpellOptions.Option1) != 0)) || (ignoreUpperCase && ((sT & SpellOptions.Option3) == 0)) || (ignoreMixedCase && ((sT & SpellOptions.Option4) != 0))))
								{
									toFitString = false;
								}
							}
							if (toFitString)
							{
								result.Append(replacement);
							}
							else
							{
								result.Append(wordBuf);
							}
							startPos += wordBuf.Length;
						}
					}
				}
			}
			return result.ToString();
		}
		//algorithm for not html string processing
		public static string ReplaceWords(char[] extArray, string htmlString, int startPos, string wordToReplace,
										 string replacement, CharPairCollection htmlTags, bool ignoreMixedCase, bool ignoreUpperCase,
										 bool ignoreDigits)
		{
			StringBuilder result = new StringBuilder();
			result.Append(htmlString.Substring(0, startPos));
			int htmlTagEndPos = 0;
			string wordBuf = string.Empty;
			while (startPos < htmlString.Length && startPos != -1)
			{
				int wordPos = startPos;
				int tagBeginPos;
				startPos = FindWordStart(htmlString, startPos, extArray, htmlTags, out tagBeginPos); //after skipping html
				if (startPos != -1)
				{
					result.Append(htmlString.Substring(wordPos, startPos - wordPos));
					htmlTagEndPos = FindWordEnd(htmlString, startPos, extArray, htmlTags, tagBeginPos);//find end of html tag
					//if it is end of html we just return string after last html tag as last word
					if (htmlTagEndPos == -1)
					{
						result.Append(htmlString.Substring(startPos, htmlString.Length - startPos));
						startPos = -1;//end of process
					}
					//html <? node is to be skiped
					else if (tagBeginPos != -1)
					{
						result.Append(htmlString.Substring(startPos, htmlTagEndPos + 1 - startPos));
						startPos = htmlTagEndPos + 1;
					}
					else 
					{
						wordBuf = htmlString.Substring(startPos, htmlTagEndPos - startPos);//scan for char
						bool toFitString = String.Compare(wordBuf, wordToReplace, true, CultureInfo.InvariantCulture) == 0;
						if (toFitString)
						{
							SpellOptions sT = GetPattern(wordBuf);
							if ((((sT & SpellOptions.Option2) != 0) || (ignoreDigits && ((sT & SpellOptions.Option1) != 0)) || (ignoreUpperCase && ((sT & SpellOptions.Option3) == 0)) || (ignoreMixedCase && ((sT & SpellOptions.Option4) != 0))))
							{
								toFitString = false;
							}
						}
						if (toFitString)
						{
							result.Append(replacement);
						}
						else
						{
							result.Append(wordBuf);
						}
						startPos += wordBuf.Length;
					}
				}
			}
			return result.ToString();
		}

		public static bool AddSorted(StringCollection list, string newPair, bool ignoreCase)
		{
			bool wordExist = false;
			if (ignoreCase)
			{
				foreach (string word in list)
				{
					// Comparison uses the invariant culture, since the culture named by an empty
					// string is the invariant culture.
					if (String.Compare(word, newPair, true, new CultureInfo("")) == 0)
					{
						wordExist = true;
						break;
					}
				}
			}
			else
			{
				wordExist = list.Contains(newPair);
			}
			if (!wordExist)
			{
				list.Add(newPair);
			}
			return (!wordExist);
		}
		public static bool ContainsCommonWord(string[] vector, int nCommonWords, string inputWord)
		{
		    // Upper-casing matches the upper-case sort of the common-word arrays.
		    string searchWord = inputWord.ToUpper(new CultureInfo(""));
		
			if ((Array.BinarySearch(vector, 0, nCommonWords , searchWord , null)) < 0) 
			{
				return(false);
			}
			return (true);
		}
		/// <summary>
		/// Finds word in the sorted word list.
		/// </summary>
		/// <param name="wordList">Collection of words to search.</param>
		/// <param name="wordToFind">Word to find.</param>
		/// <param name="ignoreCase">Specifies whether or not to ignore case.</param>
		/// <param name="findIndex">Index of the word, or the index to insert it at.</param>
		/// <returns>Boolean value of whether the word was found.</returns>
		public static bool FindSorted(StringCollection wordList, string wordToFind, bool ignoreCase , out int findIndex)
		{
			bool result = false;
			findIndex = 0;
			if (wordList != null)
			{
				int upper = wordList.Count - 1;
				while (findIndex <= upper)
				{
					int midpoint = (upper + findIndex) >> 1;
					int cmpResult = String.Compare(wordToFind, wordList[midpoint], ignoreCase , CultureInfo.InvariantCulture);
					if (cmpResult < 0)
					{
						upper = midpoint - 1;
					}
					else if (cmpResult > 0)
					{
						findIndex = midpoint + 1;
					}
					else
					{
						result = true;
						findIndex = midpoint;
						break;
					}
				}
			}
			return (result);
		}
		/// <summary>
		/// Determines whether word existing in words collection.
		/// </summary>
		/// <param name="wordList">Collection of words.</param>
		/// <param name="wordToFind">Word to find.</param>
		/// <param name="ignoreCase">Specifies whether or not to ignore case.</param>
		/// <returns>True if word existing.</returns>
		public static bool SearchWord(StringCollection wordList, string wordToFind, bool ignoreCase)
		{
			if(wordList != null)
			{
				if (!ignoreCase)
				{
					return wordList.Contains(wordToFind);
				}
				foreach(string word in wordList)
				{
					if(String.Compare(word , wordToFind , true , new CultureInfo("")) == 0) 
						return (true);
				}
			}
			return (false);
		}
		public static string GetFileName(string path)
		{
			int charPos = path.LastIndexOfAny(new char[] { '\\', System.IO.Path.DirectorySeparatorChar });
			return path.Substring(charPos + 1);
		}
		/// <summary>
		/// Expands around oStart to the word bounded by delimiter chars from arrayToCheck; starting
		/// one back lets a cursor just after the word still find it.
		/// </summary>
		public static string GetWordAt(string source, int oStart, char[] arrayToCheck, out int oFirstIndex, out int oLength)
		{
			oFirstIndex = oStart;
			oLength = 0;
			if (oFirstIndex > 0)
			{
				oFirstIndex--;
			}
			int a = source.IndexOfAny(arrayToCheck, oStart);
			if (a < 0)
			{
				a = source.Length;
			}

			while (((oFirstIndex > 0) && !IsContain(arrayToCheck, source[oFirstIndex])))
			{
				oFirstIndex--;
			}

			// Steps off the delimiter found by the backward scan; at index 0 a non-delimiter is
			// kept as the word start.
			if (IsContain(arrayToCheck, source[oFirstIndex]))
			{
				oFirstIndex++;
			}

			oLength = a - oFirstIndex;
			if (oLength < 0)
			{
				oLength = 0;
			}

			return source.Substring(oFirstIndex, oLength);
		}
		public static bool IsContain(char[] extArray, char checkChar)
		{
			int extArrayLength = extArray.Length;
			for(int i = 0; i < extArrayLength; i++)
			{
				if(extArray[i] == checkChar)
				{
					return (true);
				}
			}
			return (false);
		}
		//cuts the file name from the end of the path
		public static string GetDriveName(string path)
		{
			// With no separator, LastIndexOfAny gives -1 and Substring throws.
			int charPos = path.LastIndexOfAny(new char[] { '\\', System.IO.Path.DirectorySeparatorChar });
			return path.Substring(0, charPos);
		}
		//gives back path to assemblies
		public static string GetLibDir(object obj)
		{
			System.Reflection.Assembly assembly = System.Reflection.Assembly .GetAssembly(obj .GetType ());
			return GetDriveName(assembly.Location );
		}
		#region		Constructors
		public FileNameFormatter()
		{

		}

		#endregion
	}
}
