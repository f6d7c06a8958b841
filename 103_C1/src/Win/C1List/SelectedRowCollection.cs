/*
 * Holds the row indexes selected in a Frame. After each change it asks the owner's views to redraw
 * the affected rows, unless the frame is in range selection mode or the caller turned refresh off.
 * The overloads taking a bool set m_refresh for one call and then restore it to true.
 */
using System;
using System.Collections;
using C1.Win.C1List.ListBase;

namespace C1.Win.C1List
{
	public class SelectedRowCollection: CollectionBase
	{
		Frame m_owner;
		bool m_refresh = true;

		internal SelectedRowCollection(SelectedRowCollection other)
		{
			m_owner = other.m_owner;
			InnerList.AddRange(other.InnerList);
		}

		internal SelectedRowCollection(Frame owner)
		{
			m_owner = owner;
		}

		public int this[int index]
		{
			get { return (int)InnerList[index]; }
			set { InnerList[index] = value; }
		}

		internal void Clear(bool refresh)
		{
			m_refresh = refresh;
			Clear();
			m_refresh = true;
		}

		public new void Clear()
		{
			// The rows are copied before the list is emptied, so each one can still be refreshed
			// afterward.
			ArrayList saved = (ArrayList)this.InnerList.Clone();
			base.Clear();

			if (!m_owner.m_selRange && m_refresh)
			{
				for (int i = 0; i < saved.Count; i++)
				{
					int row = (int)saved[i];
					m_owner.m_views.RefreshRow(row);
				}
			}
		}

		internal void RemoveAt(int index, bool refresh)
		{
			m_refresh = refresh;
			RemoveAt(index);
			m_refresh = true;
		}

		public new void RemoveAt(int index)
		{
			int row = this[index];
			base.RemoveAt(index);

			if (!m_owner.m_selRange && m_refresh)
			{
				m_owner.m_views.RefreshRow(row);
			}
		}

		internal int Add(int row , bool refresh)
		{
			m_refresh = refresh;
			int ret = Add(row);
			m_refresh = true;
			return ret;
		}

		public int Add(int row)
		{
			// A missing owner or a row outside 0 to getMaxRows()-1 returns -1 and adds nothing.
			// For example, with 10 rows, Add(10) returns -1.
			if (m_owner==null || row < 0 || row >= m_owner.getMaxRows()) 
			{ return -1; } 

			int ret = InnerList.Add(row);
			
			if (!m_owner.m_selRange && m_refresh)
			{
				m_owner.m_views.RefreshRow(row);
			}
			return ret;
		}

		internal void Insert(int index, int row , bool refresh)
		{
			m_refresh = refresh;
			Insert(index, row);
			m_refresh = true;
		}

		public void Insert(int index, int row)
		{
			if (m_owner==null || row < 0 || row >= m_owner.getMaxRows()) 
			{ return; } 
			InnerList.Insert(index, row);
			
			if (!m_owner.m_selRange && m_refresh)
			{
				m_owner.m_views.RefreshRow(row);
			}
		}

		/// <summary>
		/// Adds the items without range checks and without refreshing any row.
		/// </summary>
		internal void AddRange(ICollection c)
		{
			InnerList.AddRange(c);
		}

		public int IndexOf(int row)
		{
			return InnerList.IndexOf(row);
		}

		public bool Contains(int row)
		{
			return InnerList.Contains(row);
		}
	}
}
