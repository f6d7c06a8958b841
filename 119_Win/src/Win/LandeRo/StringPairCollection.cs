/*
 * Stores string pairs that stay distinct under a case-insensitive, invariant-culture comparison of
 * both strings, and finds pairs by both strings or by one side alone. Both Add overloads append
 * only when IndexOf returns -1 and report whether they appended; each lookup scans from the start
 * and returns the first match.
 */
using System;
using System.Collections;
using System.Globalization;

namespace Win.LandeRo
{
	/// <summary>
	/// Represents a collection contains StringPair objects.
	/// </summary>
	public class StringPairCollection : CollectionBase
	{
		public StringPair this[int index]
		{
			get 
			{
				// An index at or past Count yields null instead of throwing, but a negative index
				// still reaches InnerList and throws.
				if(index < this.InnerList.Count)return(StringPair)this.InnerList[index];
				else return null;
			}
		}
 
		#region Add,Clear,IndexOf,Remove,IndexOfStr1,IndexOfStr2
		public bool Add(string str1, string str2)
		{
			if(IndexOf(str1,str2)==-1)
			{
				StringPair sp = new StringPair(str1,str2);
				this.InnerList.Add(sp);
				return true;
			}
			else 
				return false;
		}
		public bool Add(StringPair item)
		{
			if(item != null && IndexOf(item)==-1)
			{
				this.InnerList.Add(item);
				return true;
			}
			else 
				return false;
		}
		public void Clear()
		{
			this.InnerList.Clear();
		}
		/// <summary>
		/// String.Compare treats two nulls as equal, so pairs holding null strings still match each
		/// other.
		/// </summary>
		public int IndexOf(string str1,string str2)
		{
			for(int i=0; i<this.InnerList.Count; i++)
			{
				if(String.Compare(this[i].String1, 
					str1, true, CultureInfo.InvariantCulture)==0 &&
					String.Compare(this[i].String2, 
					str2, true, CultureInfo.InvariantCulture)==0)
				{
					return i;
				}
			}
			return -1;
		}
		public int IndexOf(StringPair item)
		{
			if(item==null) return -1;
			return IndexOf(item.String1,item.String2);
		}
		public int IndexOfStr1(string str1)
		{
			for(int i=0; i<this.InnerList.Count; i++)
			{
				if(String.Compare(this[i].String1, 
					str1, true, CultureInfo.InvariantCulture)==0)
				{
					return i;
				}
			}
			return -1;
		}
		public int IndexOfStr2(string str2)
		{
			for(int i=0; i<this.InnerList.Count; i++)
			{
				if(String.Compare(this[i].String2, 
					str2, true, CultureInfo.InvariantCulture)==0)
				{
					return i;
				}
			}
			return -1;
		}

		#endregion
	} 
}
