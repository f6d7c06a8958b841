/*
 * Holds a fixed-size table of words, each with a start and end position, and finds words in it by
 * binary search. WordRange carries one entry and orders entries by comparing their text through
 * IgnoreCaseComparer.CompareIgnoreCase. DictionaryIndex keeps entries in an array, and each of its
 * Get and Set methods checks the index against Size first. Both search routes assume the array is
 * already in ascending order under that comparison, since nothing here sorts it.
 */
using System;
using System.Drawing;

namespace C1.Win.LandeRo.LandeRoBase
{
	internal class WordRange	: IComparable
	{
		protected string Word;
		protected long StartPos;
		protected long EndPos;

		public WordRange()
		{
			Word		= "";
			StartPos= 0;
			EndPos	 = 0;
		}

		public WordRange(string word)
		{
			Word		= word;
			StartPos= 0;
			EndPos	 = 0;
		}

		/// <summary>
		/// Positions must be non-negative; the end position stays 0 until it is set.
		/// </summary>
		public WordRange(string word, 
				 long startPos)
		{	
			if(startPos<0)
				throw(new ArgumentException("Augument Out of Range"));

			Word			 = word;
			StartPos= startPos;
			EndPos	 = 0;
		}

		public WordRange(string word, 
				 long startPos, 
				 long endPos)
		{	
			if(startPos<0 || endPos<0)
				throw(new ArgumentException("Augument Out of Range"));

			Word			 = word;
			StartPos= startPos;
			EndPos	 = endPos;
		}

		#region public propertites
		public string Text
		{
			get		{ return Word;	}	
			set		{ Word = value;}
		}
		public long Start
		{
			get		{ return StartPos;	}	
			set		
			{ 
				if(value<0)
					throw(new ArgumentException("Augument Out of Range"));
				StartPos = value;
			}
		}
		public long End
		{
			get		{ return EndPos;	}	
			set		
			{ 
				if(value<0)
					throw(new ArgumentException("Augument Out of Range"));
				EndPos = value;
			}
		}
		#endregion public propertites

		public int CompareWord(WordRange anotherRange)
		{
			return IgnoreCaseComparer.CompareIgnoreCase(this.Text, anotherRange.Text);
		}

		/// <summary>
		/// Lets Array.BinarySearch order entries; obj must be a WordRange or the cast throws.
		/// </summary>
		int IComparable.CompareTo(Object obj)
		{
			return this.CompareWord((WordRange)obj);
		}
	}

	internal class DictionaryIndex
	{
		protected int Size;
		protected WordRange[] Items;

		public DictionaryIndex()
		{
			Size			= 0;
			Items			= null;
		}

		public DictionaryIndex(int iSize)
		{
			if(iSize<0)
				throw(new ArgumentException("Augument Out of Range"));
			Size			= iSize;
			Items			= new WordRange[(uint)Size];
			// Each slot gets an empty WordRange so SetEntry, SetText, SetStart and SetEnd can
			// write into Items[iPos] without meeting null.
			for(int i=0;i<Size;i++)
				Items[i]		= new WordRange();
		}

		#region Public Properties
		public int Count {		get		{ return Size; }		}
		#endregion

		#region Public Methods
		public WordRange GetItem(int iPos)
		{
			if(iPos<0 || iPos>=Size)
				throw(new ArgumentException("Augument Out of Range"));
			return Items[iPos];
		}
		public string GetWord(int iPos)
		{
			if(iPos<0 || iPos>=Size)
				throw(new ArgumentException("Augument Out of Range"));
			return Items[iPos].Text;
		}
		public long GetStart(int iPos)
		{
			if(iPos<0 || iPos>=Size)
				throw(new ArgumentException("Augument Out of Range"));
			return Items[iPos].Start;
		}
		public long GetEnd(int iPos)
		{
			if(iPos<0 || iPos>=Size)
				throw(new ArgumentException("Augument Out of Range"));
			return Items[iPos].End;
		}
		public void SetItem(int iPos, WordRange range)
		{
			if(iPos<0 || iPos>=Size)
				throw(new ArgumentException("Augument Out of Range"));
			Items[iPos]= range;
		}
		public void SetEntry(int iPos, string sWord, 
							 long iStartUserDictPos, long iEndUserDictPos)
		{
			if(iPos<0 || iPos>=Size)
				throw(new ArgumentException("Augument Out of Range"));
			Items[iPos].Text		  = sWord;
			Items[iPos].Start= iStartUserDictPos;
			Items[iPos].End  = iEndUserDictPos;
		}
		public void SetText(int iPos, string sWord)
		{
			if(iPos<0 || iPos>=Size)
				throw(new ArgumentException("Augument Out of Range"));
			Items[iPos].Text = sWord;
		}
		public void SetStart(int iPos, long iPos1)
		{
			if(iPos<0 || iPos>=Size)
				throw(new ArgumentException("Augument Out of Range"));
			Items[iPos].Start = iPos1;
		}
		public void SetEnd(int iPos, long iPos1)
		{
			if(iPos<0 || iPos>=Size)
				throw(new ArgumentException("Augument Out of Range"));
			Items[iPos].End = iPos1;
		}
		public bool Find(string sWord, out int pos)
		{
			WordRange range    = new WordRange(sWord);
			return BinarySearch(range, out pos);
		}
		/// <summary>
		/// Searches the half-open window [iLower, iUpper). On a match, pos is that index; otherwise
		/// pos is the last index probed, not an insertion point. Example with a, c, e, g and the
		/// word d: mid 2 (e) moves iUpper to 2, mid 1 (c) moves iLower to 1, then mid 1 again
		/// leaves a one-item window, so it returns false with pos 1.
		/// </summary>
		public bool BinarySearch(WordRange range, out int pos)
		{
			int iIndex;
			int iLower = 0;
			int iUpper = Size;
			if(Size==0)
			{
				pos = 0;
				return false;
			}
			
			while(true)
			{
				// When the window holds one item, this midpoint equals iLower and the check below
				// ends the loop, so the loop cannot spin forever.
				iIndex = (iLower+iUpper)/2;
				int itemp = range.CompareWord(Items[iIndex]);
				if(itemp==0)
				{
					pos = iIndex;
					return true;
				}
				if(iLower+1>=iUpper)
				{
					pos = iIndex;
					return false;
				}
				if(itemp>0)
					iLower = iIndex;
				if(itemp<0)
					iUpper = iIndex;
			}
			
		}
		/// <summary>
		/// Array.BinarySearch returns the match index, or a negative number (the bitwise complement
		/// of the insertion point) when the word is absent; Contains tests only the sign.
		/// </summary>
		public int BinarySearchItem(WordRange rangeForSearch)
		{
			return Array.BinarySearch(Items, rangeForSearch);
		}
		public int IndexOfWord(string word)
		{
			WordRange range    = new WordRange(word);
			return BinarySearchItem(range);
		}
		public bool Contains(string sWord)
		{
			if(IndexOfWord(sWord)<0)
				return false;
			return true;
		}
		#endregion
	}
}
