/*
 * A typed list of PageColumnDef items on top of CollectionBase. The Add overloads build a
 * definition when needed and return its index, and Compare checks two collections item by item in
 * order.
 */
using System;
using System.Collections;     
using System.ComponentModel;
using System.Drawing.Design;
using C1.Util.Licensing;

namespace C1.FenleVel
{
	[Editor("C1.FenleVel.Design.PageColumnDefCollectionEditor, " + C1.BuildInfo.VsixAssembly, typeof(UITypeEditor)), Serializable()]
	public class PageColumnDefCollection : CollectionBase
	{
		internal PageColumnDefCollection() 
		{
		}

		public int Add(PageColumnDef pageColumnDef)
		{
			InnerList.Add(pageColumnDef);
			// The item is appended, so its index is Count - 1 after the add; the third item added
			// returns 2. Going through InnerList skips CollectionBase's OnInsert and OnValidate
			// hooks.
			return InnerList.Count - 1;
		}

		public int Add(Unit columnWidth, Unit columnSpacing)
		{
			return this.Add(new PageColumnDef(columnWidth, columnSpacing));
		}

		public int Add()
		{
			return this.Add(new PageColumnDef());
		}

		public void Insert(int index, PageColumnDef pageColumnDef)
		{
			InnerList.Insert(index, pageColumnDef);
		}

		public void Remove(PageColumnDef pageColumnDef)
		{
			InnerList.Remove(pageColumnDef);
		}
		public int IndexOf(PageColumnDef pageColumnDef)
		{
			return InnerList.IndexOf(pageColumnDef);
		}

		/// <summary>
		/// Collections with the same definitions in a different order compare as unequal.
		/// </summary>
		public bool Compare(PageColumnDefCollection other)
		{
			if (this.Count != other.Count)
				return false;
			for (int i = 0; i < this.Count; ++i)
			{
				if (!this[i].Compare(other[i]))
					return false;
			}
			return true;
		}
		public PageColumnDef this[int index]
		{
			get
			{
				return (PageColumnDef)(InnerList[index]);
			}
			set
			{
				InnerList[index] = value;
			}
		}
	}
}
