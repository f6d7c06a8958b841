/*
 * Typed list of ViewRow entries. The copy constructor fills the new list with a clone of each row
 * of the other list, in the same order.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.C1List.ListBase
{	
	internal class ViewRowList: CollectionBase
	{					   
		//should only be called internally
		internal ViewRowList() {}

		internal ViewRowList(ViewRowList other)
		{
			for (int i = 0; i < other.Count; ++i)
			{
				Add(other[i].Clone());
			}
		}

        internal ViewRow this[int index]
		{
			get { return (ViewRow)InnerList[index]; }
			set { InnerList[index] = value; }
		}

		internal int Add(ViewRow vr) { return InnerList.Add(vr); }

		internal void Insert(int index, ViewRow vr) { InnerList.Insert(index, vr); }

        internal int IndexOf(ViewRow vr)
		{
			return InnerList.IndexOf(vr);
		}
	}
}
