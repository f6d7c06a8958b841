/*
 * Wraps a single string in a mutable holder, and keeps such holders in a list with a typed
 * indexer, Add and IndexOf.
 */
using System;
using System.Collections;

namespace C1.Win.C1List
{
	internal class C1StringVal
	{
		private String s = String.Empty;
		
		internal C1StringVal(String str)
		{ 
			s= str;
		}

		public String Value
		{
			get { return s; }
			set { s= value; }
		}
	}
	
	internal class C1StringDS: CollectionBase
	{
		internal C1StringDS()
		{
		}

		internal C1StringVal this[int index]
		{
			get { return (C1StringVal)InnerList[index];}
			set { InnerList[index] = value; }
		}

		internal int Add(C1StringVal m)
		{
			return InnerList.Add(m);
		}

		/// <summary>
		/// C1StringVal does not override Equals, so this finds the same holder object rather than
		/// an equal string.
		/// </summary>
		internal int IndexOf(C1StringVal m)
		{
			return InnerList.IndexOf(m);
		}
	}
}
