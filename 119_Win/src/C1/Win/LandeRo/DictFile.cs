namespace C1.Win.LandeRo
{
	using System;

	using WordIndexType = System.Int64;
	using WordLenType = System.Int16;

	// Dictionary class
	internal class DictFile : BaseIOFile
	{
		private const int HEADLENGTH = 132;
		private const int MAXWORDLEN = 50;
		private const int MAXBUFFSIZE = 1024;
		private const int MAINCASHEWORDS = 512;

		private WordArray _wordCasheArr;
		private WordIndexType _fileTotalSize;

		// Informations got from the dictionary header
		internal WordLenType _dictVersion;
		internal bool _dictIsProtected;
		internal LanguageEnum _dictLanguage;

		public DictFile(string FilePath) : base(FilePath)
		{
			_wordCasheArr = new WordArray(MAINCASHEWORDS);
		}

		// Opens the dictionary .DIC file
		public FileOpenResult OpenDictionaryFile()
		{
			FileOpenResult result = OpenExistReadOnlyFile(true);

			if(result == FileOpenResult.Ok)
				FillMainCasheArr();
			return result;
		}

		// Checks if the given word is in the dictionary .DIC
		public bool IsWordInDictionary(string searchWord)
		{
			searchWord = util.ToNormalWord(searchWord);

			// The sentinel word used past the last cached slot and at end of file must never count
			// as a match.
			if(string.Compare("ZZZZZ", searchWord, true, new System.Globalization.CultureInfo("")) == 0)
				return false;

			int mainCasheIndx;
			if(CanFindWordFromMainCashe(searchWord, out mainCasheIndx))
				return true;

			string word1, word2;
			WordIndexType foundPos;

			// Now search between the two cached words
			WordIndexType pos1 = _wordCasheArr.GetStartPos(mainCasheIndx);
			WordIndexType pos2;
			word1 = _wordCasheArr.GetWord(mainCasheIndx);
			pos2 = _wordCasheArr.GetEndPos(mainCasheIndx);

			// Slot 511 has no following cached word, so the sentinel serves as the upper bound.
			if(mainCasheIndx < 511)
				word2 = _wordCasheArr.GetWord(mainCasheIndx + 1);
			else
				word2 = "Zzzzz";

			WordIndexType newPos1, newPos2;
			string newWord1, newWord2;
			while(GetTwoNormalWords(searchWord, pos1, pos2, word1, word2, out newPos1, out newPos2, out newWord1, out newWord2, out foundPos))
			{
				if(foundPos > -1)
					return true;

				pos1 = newPos1;
				pos2 = newPos2;
				word1 = newWord1;
				word2 = newWord2;

				// Stops once the bisection bounds cross, and the final scan is then skipped as
				// well.
				if(pos1 > pos2)
					break;
			}

			// Bisection only narrows the range down to two neighbouring normal words; the
			// compressed words between them are scanned linearly.
			if((pos1 <= pos2) && (CanFindFromAdjointNormalWords(searchWord, pos1, word1, pos2, word2)))
				return true;

			return false;
		}

		private WordIndexType GetNormalWordPos(string normalWord)
		{
			int mainCasheIndx;

			if(CanFindWordFromMainCashe(normalWord, out mainCasheIndx))
				return _wordCasheArr.GetStartPos(mainCasheIndx);

			string word1, word2;
			WordIndexType foundPos;

			// Now search between the two cached words
			WordIndexType pos1 = _wordCasheArr.GetStartPos(mainCasheIndx);
			WordIndexType pos2;
			word1 = _wordCasheArr.GetWord(mainCasheIndx);
			pos2 = _wordCasheArr.GetEndPos(mainCasheIndx);
			
			if(mainCasheIndx < 511)
				word2 = _wordCasheArr.GetWord(mainCasheIndx + 1);
			else
				word2 = "Zzzzz";

			WordIndexType newPos1, newPos2;
			string newWord1, newWord2;
			while(GetTwoNormalWords(normalWord, pos1, pos2, word1, word2, out newPos1, out newPos2, out newWord1, out newWord2, out foundPos))
			{
				if(foundPos > -1)
					return foundPos;

				pos1 = newPos1;
				pos2 = newPos2;
				word1 = newWord1;
				word2 = newWord2;
			}

			return -1;
		}

		// This fills the MainCasheArr singly once, at the first time
		// the dictionary is opened.

		// Reads the header and the MAINCASHEWORDS words evenly from
		// the whole file to the wordCasheArr.
		private void FillMainCasheArr()
		{
			byte[] buff = new byte[1];
			WordIndexType bytesRead = 0;
			buff = this.ReadBytes(126, 1, out bytesRead);
			// A space byte at offset 126 marks the dictionary as protected.
			_dictIsProtected = (buff[0] == ' ');

			buff = this.ReadBytes(127, 1, out bytesRead);
			int byt = buff[0];
			// Codes above 8 leave the language unchanged.
			switch(byt)
			{
				case 0:
					_dictLanguage = LanguageEnum.LangEnglish;
					break;
				case 1:
					_dictLanguage = LanguageEnum.LangSpanish;
					break;
				case 2:
					_dictLanguage = LanguageEnum.LangGerman;
					break;
				case 3:
					_dictLanguage = LanguageEnum.LangFrench;
					break;
				case 4:
					_dictLanguage = LanguageEnum.LangItalian;
					break;
				case 5:
					_dictLanguage = LanguageEnum.LangDutch;
					break;
				case 6:
					_dictLanguage = LanguageEnum.LangSwedish;
					break;
				case 7:
					_dictLanguage = LanguageEnum.LangNorway;
					break;
				case 8:
					_dictLanguage = LanguageEnum.LangIceland;
					break;
			}
			_dictVersion = this.ReadShort(128);

			_fileTotalSize = this.GetFileSize();

			this.MoveToStreamPos(HEADLENGTH);
			int x;
			string foundWord;
			long foundPos;

			for(x = 0; x < MAINCASHEWORDS; x ++)
			{
				// Spreads 512 probes evenly over the word area; for a 51332-byte file the step is
				// (51332-132)/512 = 100, so probe x starts at 132 + 100*x.
				WordIndexType searchPos = x * ((_fileTotalSize - HEADLENGTH) / MAINCASHEWORDS) + HEADLENGTH;
				foundPos = this.GetNextWord(searchPos, true, out foundWord);

				if(foundPos >= 0)
				{
					_wordCasheArr.SetWordItem(x, foundWord, foundPos, 0);
					// Each cached word's end position is the start of the next cached word, so
					// every slot covers one contiguous slice of the file.
					if(x > 0)
						_wordCasheArr.SetEndPos(x - 1, foundPos);
				}
			}

			// The last slot always runs to the end of the file.
			_wordCasheArr.SetEndPos(511, _fileTotalSize);
		}

		// This is the hart of many search operations.
		// This function searches for the next word in the dictionary
		// beginning at an absolute stream position index. isNormal
		// indicates if we're interested in either bitted normal or compressed
		// words.
		private WordIndexType GetNextWord(WordIndexType searchPos, bool isNormal, out string foundWord)
		{
			// Before 132 are only header informations.
			if(searchPos < HEADLENGTH)
			{
				foundWord = null;
				return -1;
			}

			int lookX = 0;
			byte[] buffArr = new byte[MAXBUFFSIZE];
			WordIndexType bytesRead = 0;
			buffArr = this.ReadBytes(searchPos, MAXBUFFSIZE, out bytesRead);

			// A position inside a word is skipped forward to the next word start; a read from
			// exactly the header end is taken as a word start.
			if((searchPos > HEADLENGTH) && !Char.IsUpper((char)buffArr[0]))
			{
				for(lookX = 0; lookX < bytesRead; lookX ++)
				{
					if(isNormal)
					{
						if(buffArr[lookX] != 0)
							continue;
						// In normal mode only a zero followed by an uppercase letter or digit
						// counts as a boundary; other zeros end compressed words.
						if(lookX + 1 >= bytesRead)
							continue;
						if(char.IsUpper((char)buffArr[lookX + 1]) || char.IsNumber((char)buffArr[lookX + 1]))
							break;
					}
					else
					{
						if(buffArr[lookX] == 0)
							break;
					}
				}
				lookX ++;
			}

			// Running off the buffer yields the sentinel at file size, which sits above every real
			// position.
			if(lookX >= bytesRead)
			{
				foundWord = "Zzzzz";
				return _fileTotalSize;
			}
			
			WordIndexType returnPos = searchPos + lookX;
			foundWord = GetNextWordFromArr(buffArr, lookX);
			return returnPos;
		}

		// This is the hart of many search operations.
		// This function searches for the previous normal word in the dictionary
		// before an absolute stream position index.
		private WordIndexType GetPreviousNormalWord(WordIndexType searchPos, out string foundWord)
		{
			byte[] buffArr = new byte[MAXBUFFSIZE];

			int buffCntr = MAINCASHEWORDS;

			// Makes a word position limit
			WordIndexType buffPos = searchPos - buffCntr;
			WordIndexType lookX = 0;
			if(buffPos < HEADLENGTH)
				buffPos = HEADLENGTH;

			WordIndexType bytesRead = 0;
			buffArr = this.ReadBytes(buffPos, MAXBUFFSIZE, out bytesRead);

			WordIndexType relPos = searchPos - buffPos;
			// Scans backwards for the nearest uppercase letter or digit before the position, which
			// marks a normal word start.
			for(lookX = relPos - 1; lookX >= 0 ; lookX --)
			{
				if(char.IsUpper((char)buffArr[lookX]) || char.IsNumber((char)buffArr[lookX]))
					break;
			}
			if(lookX < 0)
			{
				foundWord = null;
				return -1;
			}

			foundWord = GetNextWordFromArr(buffArr, lookX);
			return buffPos + lookX;
		}

		// This bisects the dictionary between two given positions with their words.
		// newPos1, newWord1 and newPos2, newWord2 are the limits of another search
		// while foundWord means that the matching word has been found.
		private bool GetTwoNormalWords(string searchWord, WordIndexType pos1, WordIndexType pos2, string word1, string word2, out WordIndexType newPos1, out WordIndexType newPos2, out string newWord1, out string newWord2, out WordIndexType foundPos)
		{
			string compWord;
			WordIndexType middle = (pos1 + pos2) / 2;

			// Adjacent positions cannot be split further, so the bisection stops.
			if((middle == pos1) || (middle == pos2))
			{
				newPos1 = pos1;
				newPos2 = pos2;
				newWord1 = word1;
				newWord2 = word2;
				foundPos = -1;
				return false;
			}

			WordIndexType middlePos1 = GetNextWord(middle, true, out compWord);

			// Landing on the upper bound means the gap holds no further word forward, so it falls
			// back to the preceding normal word.
			if(string.Compare(word2, compWord, true, new System.Globalization.CultureInfo("")) == 0)
			{
				middlePos1 = GetPreviousNormalWord(middle, out compWord);
				if(compWord == null)
				{
					newPos1 = pos1;
					newPos2 = pos2;
					newWord1 = word1;
					newWord2 = word2;
					foundPos = -1;
					return false;
				}

				if(middlePos1 < pos1)
					pos1 = GetNormalWordPos(word1);
			} 

			// Reaching the lower bound again means no progress, which ends the loop.
			if(string.Compare(word1, compWord, true, new System.Globalization.CultureInfo("")) != 0)
			{
				if(string.Compare(searchWord, compWord, true, new System.Globalization.CultureInfo("")) == 0)
				{
					newPos1 = pos1;
					newWord1 = word1;
					newPos2 = middlePos1;
					newWord2 = compWord;
					foundPos = middlePos1;
					return true;
				}
				else if(string.Compare(searchWord, compWord, true, new System.Globalization.CultureInfo("")) < 0)
				{
					newPos1 = pos1;
					newWord1 = word1;
					newPos2 = middlePos1;
					newWord2 = compWord;
				}
				else
				{
					newPos1 = middlePos1;
					newWord1 = compWord;
					newPos2 = pos2;
					newWord2 = word2;
				}
				foundPos = -1;
				return true;
			}
			else
			{
				newPos1 = pos1;
				newPos2 = pos2;
				newWord1 = word1;
				newWord2 = word2;
				foundPos = -1;
				return false;
			}
		}

		// This gets all words between two adjoint normal words in the stream
		// and compares them to the wanted word. It is the first "real" search op.
		private bool CanFindFromAdjointNormalWords(string searchWord, WordIndexType pos1, string word1, WordIndexType pos2, string word2)
		{
			if((string.Compare(searchWord, word1, true, new System.Globalization.CultureInfo("")) == 0) || (string.Compare(searchWord, word2, true, new System.Globalization.CultureInfo("")) == 0))
				return true;

			string word = word1;
			WordIndexType compPos;
			string compWord;
			compPos = GetNextWord(pos1 + 1, false, out compWord);

			while(compPos < pos2)
			{
				if(compWord != "")
				{
					// A leading byte of '_'+n means reuse the first n characters of the previous
					// word, e.g. "_2ple" after "apple" gives "ap"+"ple".
					int diff = compWord[0] - '_';
					if(!char.IsNumber(compWord[0]) && (diff >= 0) && (diff <= MAXWORDLEN))
						compWord = word.Substring(0, diff) + compWord.Substring(1);

					int compRes = string.Compare(searchWord, compWord, true, new System.Globalization.CultureInfo(""));
					if(compRes == 0)
						return true;
					else if(compRes < 0)
					{
						char c1 = '\'', c2 = '-';
						if(!util.HasCharacter(compWord, c1) && !util.HasCharacter(compWord, c2))
							return false;
					}
					// Keeps the expanded word as the prefix source for the next compressed entry.
					word = compWord;
				}

				compPos = GetNextWord(compPos+1, false, out compWord);
			}

			return false;
		}

		// This function constructs strings from the given buffArr, a starting index
		// and a given maximal word length.
		private string GetNextWordFromArr(byte[] buffArr, WordIndexType startPos)
		{
			string returnStr = "";
			// Words are cut at 50 bytes or at the first zero byte.
			for(int X = 0; X < MAXWORDLEN && startPos + X < buffArr.Length; X ++)
			{
				if(buffArr[startPos + X] == 0)
					break;

				returnStr += System.Convert.ToChar(buffArr[startPos + X]).ToString(System.Globalization.CultureInfo.InvariantCulture);
			}

			return returnStr;
		}

		private bool CanFindWordFromMainCashe(string word, out int index)
		{
			return _wordCasheArr.CanFindWord(word, out index);
		}
	}
}
