/*
 * Keeps a list of character pairs in which no two pairs match when both characters are compared
 * after invariant lower-casing. Add calls IndexOf first and appends only when no match exists,
 * then returns whether it appended.
 */
using System;
using System.Collections;
using System.Globalization;

namespace Win.LandeRo
{
	public class CharPair
	{
		private char _char1;
		private char _char2;
		public CharPair(char char1, char char2)
		{
			_char1 = char1;
			_char2 = char2;
		}

		public char Char1
		{
			get{return _char1;}
			set{_char1 = value;}
		}
		public char Char2
		{
			get{return _char2;}
			set{_char2 = value;}
		}
	}


	/// <summary>
	/// Represents a collection contains CharPair object.
	/// </summary>
	public class CharPairCollection:CollectionBase
	{
		#region methods
		public bool Add(char char1, char char2)
		{
			return Add(new CharPair(char1,char2));
		}
		public bool Add(CharPair item)
		{
			// Example: with ('A','b') stored, adding ('a','B') finds index 0, so nothing is
			// appended and false is returned.
			bool tmp = (IndexOf(item)>=0);
			if(!tmp)
				this.InnerList.Add(item);
			return !tmp;
		}
		public CharPair this[int index]
		{
			get
			{
				return (CharPair)InnerList[index];
			}
		}
		public void Clear()
		{
			this.InnerList.Clear();
		}
	
		public int IndexOf(char char1, char char2)
		{
			int index = -1;
			// The index<0 condition ends the scan at the first match, so the lowest matching index
			// is returned, or -1 when nothing matches or the list is empty.
			for(int i=0; i<this.InnerList.Count && index<0; i++)
			{
				CharPair obj = InnerList[i] as CharPair;
				if(Char.ToLower(obj.Char1, CultureInfo.InvariantCulture) == Char.ToLower(char1, CultureInfo.InvariantCulture) && Char.ToLower(obj.Char2, CultureInfo.InvariantCulture) == Char.ToLower(char2, CultureInfo.InvariantCulture))
					index =  i;
			}
			return index;
		}

		public int IndexOf(CharPair item)
		{
			if(item==null) return -1;
			return IndexOf(item.Char1,item.Char2);
		}
		#endregion
	}
}
