/*
 * Checks whether a word is in a sorted word file by pairing a coarse in-memory index with searches
 * over the file's bytes. Open must succeed first. ReadHeader then reads the flags that follow the
 * 132-byte header and samples 512 evenly spaced positions into m_ContextInfo, moving each sample
 * forward to the start of the next full entry. Contains uses that index to pick a byte range and
 * narrows it with repeated midpoint probes in GetClosestsIndexesForWord. It finishes with a
 * forward scan in IsInRange that expands prefix-coded entries. Entries end with a zero byte, and a
 * full entry starts with an uppercase letter or a digit.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Win.LandeRo.LandeRoBase
{
	/// <summary>
	/// Represent main dictionary.
	/// </summary>
	internal class MainDictionary : DictionaryFile
	{
		#region Private Constants

		/// <summary>
		/// Bytes before the word data. GetNextLine and ReadHeader write the same value as a literal
		/// 132, so a change here must be made in those places too.
		/// </summary>
		private const int m_HeaderSize = 132;
		/// <summary>
		/// Longest word that getWordAt decodes, and the highest prefix count IsInRange accepts.
		/// </summary>
		private const int m_BuffSize = 50;
		/// <summary>
		/// Size of each read window. A probe that finds no entry start inside one window is treated
		/// as past the end of the data.
		/// </summary>
		private const int m_ReadSize = (1024);
		/// <summary>
		/// Number of index slots that ReadHeader samples. GetPreviousWord also uses it as how many
		/// bytes back it starts reading.
		/// </summary>
		private const int GRID = 512;

		#endregion

		#region Private fields

		/// <summary>
		/// Slot i holds the first full word found at or after sample i, with its file position. Its
		/// end position is the start of slot i+1.
		/// </summary>
		private DictionaryIndex m_ContextInfo;
		/// <summary>
		/// Total file length from the base class. It serves as the end of the last slot and as the
		/// position returned together with the end marker.
		/// </summary>
		private long m_DataLength;

		#endregion

		#region Internal fields
		/// <summary>
		/// SpellEngine.Initialize reports WrongDictVersion for any other value.
		/// </summary>
		internal short version; // Should be 2.
		internal bool accentSensitive;
		internal LanguageEnum language;
		#endregion

		#region Constructor

		public MainDictionary(string FilePath) : base(FilePath)
		{
			// The index is only allocated here. ReadHeader fills it, so Contains depends on a
			// successful Open.
			m_ContextInfo = new DictionaryIndex(GRID);
		}

		#endregion

		#region Methods

		public ScanScope Open()
		{
			// ScopeWords is the success value. Any other result leaves the header unread and the
			// index empty.
			ScanScope result = OpenForRead(true);
			if (ScanScope.ScopeWords == result)
			{
				ReadHeader();
			}

			return result;
		}
		public bool Contains(string searchWord)
		{
			int closestIndex;

			// Lowercases the word and raises its first letter, e.g. "hELLO" becomes "Hello", so it
			// starts with the uppercase letter that full entries start with.
			searchWord = TextHelper.CapitalizeFirst(searchWord);

			// "Zzzzz" is the end marker that GetNextLine returns and that serves as the last
			// slot's upper word. A search word equal to it, ignoring case, is rejected rather than
			// matched against that marker.
			if (WordComparer.CompareWords("ZZZZZ", searchWord) == 0)
			{
				return false;
			}

			// True when the word equals an indexed slot word. Otherwise closestIndex names the
			// slot whose byte range is searched.
			if (GetIndexesForWord(searchWord, out closestIndex))
			{
				return true;
			}

			long lowPosition = m_ContextInfo.GetPosition(closestIndex);
			string lowWord = m_ContextInfo.GetWord(closestIndex);

			// The slot ends where the next slot begins, or at the data length for the last slot.
			long highPosition = m_ContextInfo.GetEndPosition(closestIndex);
			string highWord;

			// The last slot has no following slot word, so the end marker is its upper word.
			if (closestIndex < (GRID - 1))
			{
				highWord = m_ContextInfo.GetWord(closestIndex + 1);
			}
			else
			{
				highWord = "Zzzzz";
			}

			long newLowPosition;
			long newHighPosition;
			string newLowWord;
			string newHighWord;
			long foundPosition;
			// Each pass probes the middle of the range and returns narrower bounds. It returns
			// false once the range can't shrink, or when the probe lands on the lower word again.
			while (GetClosestsIndexesForWord(searchWord, lowPosition, highPosition, lowWord, highWord,
				out newLowPosition, out newHighPosition, out newLowWord, out newHighWord, out foundPosition))
			{
				if (foundPosition > -1)
				{
					return true;
				}
				lowPosition = newLowPosition;
				highPosition = newHighPosition;
				lowWord = newLowWord;
				highWord = newHighWord;
				// Bounds can cross after GetClosestsIndexesForWord steps backward. In that case
				// the scan below is skipped and the word is reported missing.
				if (lowPosition > highPosition)
				{
					break;
				}
			}
			if (lowPosition <= highPosition)
			{
				// Linear scan of what is left of the range. It also sees the prefix-coded entries
				// that the midpoint probes step over.
				if (IsInRange(searchWord, lowPosition, highPosition, lowWord, highWord))
				{
					return true;
				}
			}
			return false;
		}

		#endregion

		#region Private Methods Read/Write Dictionary members

		/// <summary>
		/// Same narrowing as Contains but with no final scan. It returns the position of an exact
		/// full-entry match, or -1. GetClosestsIndexesForWord calls it back, so the two can
		/// recurse.
		/// </summary>
		private long FindWordPosition(string searchWord)
		{
			int closestIndex;

			if (GetIndexesForWord(searchWord, out closestIndex))
			{
				return m_ContextInfo.GetPosition(closestIndex);
			}

			long lowPosition = m_ContextInfo.GetPosition(closestIndex);
			string lowWord = m_ContextInfo.GetWord(closestIndex);

			long highPosition = m_ContextInfo.GetEndPosition(closestIndex);
			string highWord;

			if (closestIndex < (GRID - 1))
			{
				highWord = m_ContextInfo.GetWord(closestIndex + 1);
			}
			else
			{
				highWord = "Zzzzz";
			}

			long newLowPosition;
			long newHighPosition;
			string newLowWord;
			string newHighWord;
			long foundPosition;
			while (GetClosestsIndexesForWord(searchWord, lowPosition, highPosition, lowWord, highWord,
				out newLowPosition, out newHighPosition, out newLowWord, out newHighWord, out foundPosition))
			{
				if (foundPosition > -1)
				{
					return foundPosition;
				}
				lowPosition = newLowPosition;
				highPosition = newHighPosition;
				lowWord = newLowWord;
				highWord = newHighWord;
			}
			return -1;
		}

        private void ReadHeader()
        {
            byte[] byteContext = new byte[1];
            long ActuallyReadedBytesNumber = 0;
            // Byte 126 is the accent flag. A space byte means accent sensitive; any other value
            // means not.
            byteContext = Read(126L, 1L, out ActuallyReadedBytesNumber);
            accentSensitive = (byteContext[0] == (byte)' ');

            byteContext = Read(127L, 1L, out ActuallyReadedBytesNumber);

            // Byte 127 is the language code. Codes 0 to 8 map in the order below, and any other
            // value gives LangUnknown.
            switch (byteContext[0])
            {
                case 0:
                    language = LanguageEnum.LangEnglish;
                    break;
                case 1:
                    language = LanguageEnum.LangSpanish;
                    break;
                case 2:
                    language = LanguageEnum.LangGerman;
                    break;
                case 3:
                    language = LanguageEnum.LangFrench;
                    break;
                case 4:
                    language = LanguageEnum.LangItalian;
                    break;
                case 5:
                    language = LanguageEnum.LangDutch;
                    break;
                case 6:
                    language = LanguageEnum.LangSwedish;
                    break;
                case 7:
                    language = LanguageEnum.LangNorway;
                    break;
                case 8:
                    language = LanguageEnum.LangIceland;
                    break;
                default:
                    language = LanguageEnum.LangUnknown;
                    break;
            }
            version = GetShort(128L);
            // This must be set before the sampling loop, because GetNextLine returns it when a
            // sample runs past the last entry.
            m_DataLength = GetDictionaryLength();
            Seek(132L);
            // Example: a data length of 1,048,708 gives (1,048,708 - 132) / 512 = 2048, so samples
            // start at 132, 2180, 4228 and so on.
            long gap = (m_DataLength - 132) / GRID;

            string subWord;
            for (int i = 0; i < GRID; i++)
            {
                long dataPosition = i * gap + 132;
                // First-search mode moves forward to the next full entry, so slot words are whole
                // words rather than prefix-coded tails. A sample past the last entry yields the
                // end marker and the data length.
                dataPosition = GetNextLine(dataPosition , true , out subWord);
                if (dataPosition >= 0)
                {
                    m_ContextInfo.SetEntry(i , subWord , dataPosition , 0);
                    if (i > 0)
                    {
                        // Closes the previous slot at this slot's start, so neighbouring ranges
                        // meet with no gap.
                        m_ContextInfo.SetEndPosition(i - 1, dataPosition);
                    }
                }
            }
            m_ContextInfo.SetEndPosition(GRID - 1, m_DataLength);
        }
        /// <summary>
        /// Returns the absolute position and text of the entry at or after searchPosition. It reads
        /// one m_ReadSize window, and firstSearch chooses whether only full entries or any entries
        /// count.
        /// </summary>
        private long GetNextLine(long searchPosition, bool firstSearch, out string subWord)
        {
            // Positions inside the header hold no entries, so these return -1 and a null word.
            if (searchPosition < 132)
            {
                subWord = null;
                return -1;
            }
            int pos = 0;
            byte[] searchedBytes = new byte[m_ReadSize];

            long ActuallyReadedBytesNumber = 0;
            searchedBytes = Read(searchPosition, (long)m_ReadSize, out ActuallyReadedBytesNumber);

            // At the very start of the data, or on an uppercase byte, the word is taken from the
            // read position itself. Otherwise the window is scanned for a zero terminator.
            if ((searchPosition > 132) && (!IsUpperCaseByte(searchedBytes[0])))
            {
                pos = 0;
                while (pos < ActuallyReadedBytesNumber)
                {
                    if (firstSearch)
                    {
                        if (searchedBytes[pos] == 0)
                        {
                            // Only a terminator followed by an uppercase letter or a digit counts
                            // here, so entries that start with a lowercase prefix code are
                            // skipped.
                            if ((pos + 1 < ActuallyReadedBytesNumber) && ((IsUpperCaseByte(searchedBytes[pos + 1])) || (Char.IsNumber((char)searchedBytes[pos + 1]))))
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Any terminator is accepted here, which lets IsInRange visit every entry,
                        // prefix-coded ones included.
                        if (searchedBytes[pos] == 0)
                        {
                            break;
                        }
                    }
                    pos++;
                }
                // Steps past the zero byte onto the first byte of the entry.
                pos++;
            }

            // No entry start was found inside the window. The end marker and the data length are
            // returned, and callers treat them as the upper bound.
            if (pos >= ActuallyReadedBytesNumber)
            {
                subWord = @"Zzzzz";
                return (m_DataLength);
            }
            long Found = (long)(searchPosition + pos);
            subWord = getWordAt(searchedBytes, pos);
            return Found;
        }
		/// <summary>
		/// Decodes one byte with the process's default encoding, so non-ASCII capitals also count.
		/// A byte that decodes to nothing is not uppercase.
		/// </summary>
		private bool IsUpperCaseByte(byte testByte)
		{
			Encoding encoding = Encoding.Default;
			byte[] byteBuff = new byte[1];
			byteBuff[0] = testByte;
			string decoded = encoding.GetString(byteBuff, 0, 1);
			return decoded.Length != 0 && Char.IsUpper(decoded[0]);
		}
		/// <summary>
		/// Finds the full entry before searchPosition. It reads a window starting GRID bytes
		/// earlier, or at the header end if that is later, and scans it backwards.
		/// </summary>
		private long GetPreviousWord(long searchPosition, out string subWord)
		{
			byte[] searchedBytes = new byte[m_ReadSize];

			const int offset = GRID;
			long prevSearchPosition = searchPosition - offset;
			long ActuallyReadedBytesNumber = 0;

			//get the beginning of the block before actual word found
			if (prevSearchPosition < m_HeaderSize)
			{
				prevSearchPosition = m_HeaderSize;
			}
			//read this block from file for searching 
			searchedBytes = Read(prevSearchPosition, 1024L, out ActuallyReadedBytesNumber);

			// Example: searchPosition 5000 gives a window at 4488 and a start index of 511, the
			// byte just before searchPosition.
			long pos = searchPosition - prevSearchPosition - 1;	//this is position to look for previous word
			//go from the end, until capital char reached, save this char and word from this char
			for (; pos >= 0; pos--)
			{
				// Stops at an uppercase byte, or at a digit that directly follows a zero
				// terminator.
				if ((IsUpperCaseByte(searchedBytes[pos]) ||
					(Char.IsNumber((char)searchedBytes[pos]) && (pos > 0) && (searchedBytes[pos - 1] == 0))))
				{
					break;
				}
			}
			//check if the begginning of the file has reached
			if (pos < 0)
			{
				// A null word tells GetClosestsIndexesForWord to stop narrowing.
				subWord = null;
				return -1;
			}
			subWord = getWordAt(searchedBytes, pos);
			return prevSearchPosition + pos;
		}
		private string getWordAt(byte[] source, long Index)
		{
			int sizeString = 0;
			// Reads at most m_BuffSize bytes and stops early at a zero byte or the end of the
			// buffer; e.g. the bytes C, a, t, 0 give "Cat".
			for (sizeString = 0; (sizeString < m_BuffSize) && (Index + sizeString < source.Length); sizeString++)
			{
				if (source[Index + sizeString] == 0)
				{
					break;
				}
			}
			return Encoding.Default.GetString(source, (int)Index, sizeString);
		}
		private bool GetClosestsIndexesForWord(string searchWord, long lowPosition, long highPosition,
										  string lowWord, string highWord, out long newLowPosition, out long newHighPosition,
										  out string newLowWord, out string newHighWord, out long foundPosition)
		{
			string subWord;
			// Example: low 1000 and high 3000 probe at 2000. If the next full entry is "Market" at
			// 2010 and the search word is "Apple", the new range is 1000 to 2010 with "Market" as
			// the upper word.
			long pos = (lowPosition + highPosition) / 2 ;

			// A range of one byte or less can't be split, so narrowing ends here with the bounds
			// unchanged.
			if ((pos == lowPosition) || (pos == highPosition))
			{
				newLowPosition = lowPosition;
				newHighPosition = highPosition;
				newLowWord = lowWord;
				newHighWord = highWord;

				foundPosition = -1;

				return false;
			}
			long linePos = GetNextLine(pos, true, out subWord);

			// The probe ran into the upper word itself. The full entry before the midpoint is used
			// instead, so the range still shrinks.
			if (WordComparer.CompareWords(highWord, subWord) == 0)
			{
				linePos = GetPreviousWord(pos, out subWord);

				if (subWord == null)
				{
					newLowPosition = lowPosition;
					newHighPosition = highPosition;
					newLowWord = lowWord;
					newHighWord = highWord;

					foundPosition = -1;

					return false;
				}
				// When that earlier entry lies below the lower bound, the lower bound is moved to
				// where a search for the lower word finds it.
				if (linePos < lowPosition)
				{
					lowPosition = FindWordPosition(lowWord);
				}
			}
			// A probe that returns the lower word again makes no progress. The method returns
			// false and the caller falls back to the linear scan.
			if (WordComparer.CompareWords(lowWord, subWord) != 0)
			{
				int neword = WordComparer.CompareWords(searchWord, subWord);
				if (neword == 0)
				{
					newLowPosition = lowPosition;
					newLowWord = lowWord;
					newHighPosition = linePos;
					newHighWord = subWord;
					foundPosition = linePos;

					return (true);
				}
				if (neword < 0)
				{
					newLowPosition = lowPosition;
					newLowWord = lowWord;
					newHighPosition = linePos;
					newHighWord = subWord;
				}
				else
				{
					newLowPosition = linePos;
					newLowWord = subWord;
					newHighPosition = highPosition;
					newHighWord = highWord;
				}
				foundPosition = -1;

				return true;
			}
			newLowPosition = lowPosition;
			newHighPosition = highPosition;
			newLowWord = lowWord;
			newHighWord = highWord;

			foundPosition = -1;

			return false;
		}
        /// <summary>
        /// Walks every entry after lowPosition up to highPosition and rebuilds prefix-coded entries
        /// from the entry before them. Because entries are sorted, it can stop as soon as it passes
        /// the search word.
        /// </summary>
        private bool IsInRange(string searchWord, long lowPosition, long highPosition, string lowWord , string highWord)
        {
            if ((WordComparer.CompareWords(searchWord , lowWord) == 0) || 
                 (WordComparer.CompareWords(searchWord , highWord) == 0)) { return (true) ; }

		    string lowWord1 = lowWord;
		    string highWord1;

		    // Starts one byte past the lower bound so that the lower word itself is skipped, and
		    // accepts entries of any kind.
		    long pos = GetNextLine((long)lowPosition + 1, false, out highWord1);

		    while (pos < highPosition)
		    {
			    if (highWord1.Length > 0)
			    {
				    // A first character at or above '_' gives how many leading characters to take
				    // from the previous word. Example: previous "Apple" and entry "cly" give 'c' -
				    // '_' = 4, so "Appl" + "y" = "Apply". Uppercase initials give a negative
				    // count, so those entries are kept whole.
				    int charpos = highWord1[0] - '_';
			        if ( (!Char.IsNumber(highWord1[0]) ) && (charpos >= 0) && (charpos <= m_BuffSize) )
				    {
                        highWord1 = lowWord1.Substring(0, charpos) + highWord1.Substring(1);
				    }
				    int neword = WordComparer.CompareWords(searchWord, highWord1);
				    if (neword == 0)
				    {
					    return (true);
				    }
				    // A word that sorts after the search word ends the scan, unless it contains an
				    // apostrophe or a hyphen; then scanning goes on.
				    if ((neword < 0) && ((highWord1.IndexOf('\'') == -1) && (highWord1.IndexOf('-') == -1)))
				    {
					    return (false);
				    }
                    else { lowWord1 = highWord1; }
			    }
                pos = GetNextLine(pos + 1, false, out highWord1);
             }
             return false;
		}
		private bool GetIndexesForWord(string searchWord, out int fr)
		{
			// fr receives the slot to search when there is no exact match.
			return m_ContextInfo.Find(searchWord, out fr);
		}

		#endregion
	}
}
