/*
 * Holds a fixed-size array of WordItem entries, each a word with start and end positions that may
 * not be negative. Items compare case-insensitively under the invariant culture.
 * CanFindWord(WordItem) runs a hand-written binary search that also reports the last index probed,
 * and FindWord uses Array.BinarySearch. Both rely on the array already being sorted by that same
 * comparison, which nothing here does.
 */
using System;
using System.Globalization;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using System.Resources;

// localization
using C1.Util.Localization;


namespace C1.Win.LandeRo
{
	/// <summary>
	/// Summary description for WordArray.
	/// </summary>
	internal class WordItem:IComparable
	{
		/// <summary>
		/// The constructors and setters reject negative positions with ArgumentException; an unset
		/// position stays 0.
		/// </summary>
		protected string _word;
		protected long _startPos;
		protected long _endPos;

		public WordItem()
		{
			_word = "";
			_startPos = 0;
			_endPos = 0;
		}

		public WordItem(string word)
		{
			_word = word;
			_startPos = 0;
			_endPos = 0;
		}

		public WordItem(string word, long startPos)
		{
			if(startPos < 0)
				throw new ArgumentException("Augument Out of Range");

			_word = word;
			_startPos = startPos;
			_endPos = 0;
		}

		public WordItem(string word, long startPos, long endPos)
		{
			if(startPos < 0 || endPos < 0)
				throw new ArgumentException("Augument Out of Range");
			_word = word;
			_startPos = startPos;
			_endPos = endPos;
		}

		public string Word 
		{
			get { return _word;}
			set { _word = value;}
		}

		public long StartPos
		{
			get {return _startPos;}
			set 
			{ 
				if(value < 0)
					throw new ArgumentException("Augument Out of Range");
				_startPos = value;
			}
		}

		public long EndPos
		{
			get{return _endPos;}
			set 
			{
				if(value < 0)
					throw new ArgumentException("Augument Out of Range");
				_endPos = value;

			}
		}

		/// <summary>
		/// An empty culture name gives the invariant culture, and ignoreCase is true, so "Apple"
		/// and "apple" compare equal.
		/// </summary>
		public int CompareTo(WordItem newItem)
		{
			CultureInfo curInfo = new CultureInfo("");
			return String.Compare(Word, newItem.Word, true, curInfo);
		}

		/// <summary>
		/// A non-WordItem argument makes the cast throw InvalidCastException; Array.BinarySearch
		/// calls this overload.
		/// </summary>
		int IComparable.CompareTo(Object obj)
		{
			return CompareTo((WordItem) obj);
		}
	}

	internal class WordArray
	{
		/// <summary>
		/// _arrSize always equals the length of _itemArr. The parameterless constructor leaves the
		/// array null with size 0, so every index-checked accessor throws.
		/// </summary>
		protected int _arrSize;
		protected WordItem[] _itemArr;
		
		public WordArray()
		{
			_arrSize = 0;
			_itemArr = null;
		}

		/// <summary>
		/// Each slot starts as an empty WordItem, so the field setters below never reach a null
		/// slot unless SetWordItem stores a null item.
		/// </summary>
		public WordArray(int iSize)
		{
			if(iSize < 0)
				throw new ArgumentException("Augument Out of Range");
			_arrSize = iSize;
			_itemArr = new WordItem[_arrSize];

			for(int i = 0; i < _arrSize; i++)
				_itemArr[i] = new WordItem();

		}

		public int GetArrSize
		{
			get{ return _arrSize;}
		}

		public WordItem GetWordItem(int index)
		{
			if(index < 0 || index >= _arrSize)
				throw new ArgumentException("Augument Out of Range");
			return _itemArr[index];
		}

		public string GetWord(int index)
		{
			if(index < 0 || index >= _arrSize)
				throw new ArgumentException("Augument Out of Range");
			return _itemArr[index].Word;
		}

		public long GetStartPos(int index)
		{
			if(index < 0 || index >= _arrSize)
				throw new ArgumentException("Augument Out of Range");
			return _itemArr[index].StartPos;
		}

		public long GetEndPos(int index)
		{
			if(index < 0 || index >= _arrSize)
				throw new ArgumentException("Augument Out of Range");
			return _itemArr[index].EndPos;
		}

		public void SetWordItem(int index, WordItem item)
		{
			if(index < 0 || index >= _arrSize)
				throw new ArgumentException("Augument Out of Range");
			_itemArr[index] = item;
		}

		/// <summary>
		/// Changes the existing item in place, in order; if a position is negative, Word has
		/// already changed before the throw.
		/// </summary>
		public void SetWordItem(int index, string word, long startPos, long endPos)
		{
			if(index < 0 || index >= _arrSize)
				throw new ArgumentException("Augument Out of Range");
			_itemArr[index].Word = word;
			_itemArr[index].StartPos = startPos;
			_itemArr[index].EndPos = endPos;
		}

		public void SetWord(int index, string word)
		{
			if(index < 0 || index >= _arrSize)
				throw new ArgumentException("Augument Out of Range");
			_itemArr[index].Word = word;
		}

		public void SetStartPos(int index, long startPos)
		{
			if(index < 0 || index >= _arrSize)
				throw new ArgumentException("Augument Out of Range");
			_itemArr[index].StartPos = startPos;
		}

		public void SetEndPos(int index, long endPos)
		{
			if(index < 0 || index >= _arrSize)
				throw new ArgumentException("Augument Out of Range");
			_itemArr[index].EndPos = endPos;

		}
		
		public bool CanFindWord(string word, out int index)
		{
			WordItem item = new WordItem(word); 
			return CanFindWord(item, out index);
		}

		/// <summary>
		/// min is inclusive and max exclusive. On a match it returns true with that index; once the
		/// range narrows to one slot, it returns false with the last index probed. Example:
		/// searching "blue" in [apple, banana, cherry] probes 1, then 2, then 1 again and returns
		/// false with index 1. The array needs at least one element, because the first probe always
		/// reads index 0 or higher.
		/// </summary>
		public bool CanFindWord(WordItem searchItem, out int index)
		{
			int findIndex;
			int min = 0, max = _arrSize;        
			
			while (true)
			{
				findIndex = (min + max)/2;

				int compareVal = searchItem.CompareTo(_itemArr[findIndex]);
				
				if (compareVal == 0)        
				{
					index = findIndex;
					return true;
				}
				if(min + 1 >= max)
				{
					index = findIndex;
					return false;
				}
				if(compareVal > 0)
				{
					min = findIndex;
				}
				if(compareVal < 0)
				{
					max = findIndex;
				}
			}
		}

		/// <summary>
		/// Array.BinarySearch returns the match index, or a negative number that is the bitwise
		/// complement of the insertion point.
		/// </summary>
		public int FindWord(WordItem searchItem)
		{
			return Array.BinarySearch(_itemArr, searchItem);
		}

		public int FindWord(string word)
		{
			WordItem item = new WordItem(word);
			return FindWord(item);
		}

		/// <summary>
		/// Any negative result from FindWord, meaning no match, gives false.
		/// </summary>
		public bool CanFindWord(string word)
		{
			int index = FindWord(word);
			if(index < 0)
				return false;
			return true;
		}
	}
}
