/*
 * Keeps an ordered list of PageColumnDef items in CollectionBase's InnerList, with Add overloads
 * that return the new item's index. CompareWith treats two collections as equal only when they
 * have the same count and every pair at the same position matches by PageColumnDef.Compare.
 */
using System;
using System.Collections;

namespace C1.FenleVelClient
{
    [Serializable]
	internal class PageColumnDefCollection : CollectionBase
	{
		#region Constructors

		internal PageColumnDefCollection()
		{
		}

		#endregion

		#region Indexer

		/// <exclude/>
		public PageColumnDef this[int index]
		{
			get
			{
				return (PageColumnDef)InnerList[index];
			}
			set
			{
				InnerList[index] = value;
			}
		}
		#endregion

		#region API

		/// <exclude/>
		public int Add(PageColumnDef colDef)
		{
			InnerList.Add(colDef);
			// Returns the index of the appended item, so a third Add on a two-item list returns 2.
			return InnerList.Count - 1;
		}

		/// <exclude/>
		public int Add(Unit width, Unit spacing)
		{
			return this.Add(new PageColumnDef(width, spacing));
		}

		/// <exclude/>
		public int Add()
		{
			return this.Add(new PageColumnDef());
		}

		/// <exclude/>
		public void Insert(int index, PageColumnDef colDef)
		{
			InnerList.Insert(index, colDef);
		}

		/// <exclude/>
		public void Remove(PageColumnDef colDef)
		{
			InnerList.Remove(colDef);
		}

		/// <exclude/>
		public int IndexOf(PageColumnDef colDef)
		{
			return InnerList.IndexOf(colDef);
		}

		/// <exclude/>
		public bool CompareWith(PageColumnDefCollection other)
		{
			if (Count != other.Count)
				return false;
			for (int i=0; i<Count; i++)
				if (!this[i].Compare(other[i]))
					return false;
			return true;
		}
		#endregion
	}
}
