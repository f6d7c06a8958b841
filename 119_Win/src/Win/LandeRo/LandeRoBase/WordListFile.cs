using System;
using System.Collections.Specialized;

namespace Win.LandeRo.LandeRoBase
{
	/// <summary>
	/// Word list file that is kept in memory as a sorted collection.
	/// </summary>
	internal class WordListFile : DictionaryFile
	{
		/// <summary>
		/// Kept sorted with case ignored so that BinarySearchWord can both find words and give
		/// insert positions; stays null until TryLoad or TryCreate runs.
		/// </summary>
		private StringCollection m_WordsArray;
		public WordListFile(string filePath):base(filePath)
		{
			m_WordsArray = null;
		}
		public bool TryLoad()
		{
			// A fresh collection is made on every load attempt, so words from an earlier load
			// never carry over.
			m_WordsArray = new StringCollection();
			ScanScope result = OpenForRead(false);
			return (result == ScanScope.ScopeWords);
		}
		public bool TryCreate()
		{
			m_WordsArray = new StringCollection();
			// Opens through the native path, which is the path AddWord writes through; success is
			// the ScopeWords result only.
			ScanScope result = OpenForReadNative(false);
			return ( result == ScanScope.ScopeWords );	//file opened - no errors
		}
		public StringCollection ReadWords()
		{
			// ReadWords rebuilds the list from the file each time; the collection returned is the
			// same instance held by this object.
			m_WordsArray.Clear();
			SeekFirst();
			SkipEmptyStringsNative();
			while (CanGetLine())
			{
				string curWord = GetLine();
				// Lines are trimmed so that stray spaces do not make duplicate or mis-sorted
				// entries.
				curWord = curWord.Trim();
				//This block loads words into the sorted collection
				int insertPos;
				// Duplicates, compared ignoring case, are dropped, and every other word goes in at
				// its sorted position, keeping the list ordered for later binary searches.
				if (!TextHelper.BinarySearchWord(m_WordsArray, curWord, true, out insertPos))
				{
					m_WordsArray.Insert(insertPos , curWord);
				}
			}
			CloseRead();
			return m_WordsArray;
		}
		public bool AddWord(string word)
		{
			string wordBuff = word.Trim();
			// Blank or whitespace-only words are refused and nothing is written to the file.
			if (wordBuff.Length == 0)
			{
				return false;
			}
			PrepareForAdd();
			WriteNewWordNative(wordBuff);
			CloseAdd();
			return true;
		}
	}
}
