/*
 * Tracks a Frame's selected columns. Adding or inserting a column sets its m_selected flag and
 * refreshes that column in the owner's views, and removing or clearing resets the flag and
 * refreshes. internalAdd and internalClear change flags and the list without any refresh.
 */
using C1.Win.C1List.ListBase;

namespace C1.Win.C1List
{
	public class SelectedColumnCollection: C1DataColumnCollection
	{
		internal SelectedColumnCollection(Frame owner)			
			: base(owner)
		{
		}

        internal void internalClear()
        {
            for (int x = 0; x < this.InnerList.Count; x++)
            {
                C1DataColumn c = this[x];
                c.m_selected = false;
            }

            m_updateViews = false;
            base.Clear();
            m_updateViews = true;
        }

        /// <summary>
        /// The empty override replaces the base class's clear hook, so base.Clear here runs no
        /// OnClear handling of C1DataColumnCollection.
        /// </summary>
        protected override void OnClear()
        {
        }

		public new void Clear()
		{
			for (int x = 0; x < this.InnerList.Count; x++)
			{
				C1DataColumn c = this[x];
				c.m_selected = false;
				m_owner.m_views.RefreshColumn(c);
			}
			m_updateViews = false;
			base.Clear();
			m_updateViews = true;
		}

		public new void RemoveAt(int index)
		{
			this[index].m_selected = false;
			C1DataColumn c = this[index];
			m_owner.m_views.RefreshColumn(c);
			m_updateViews = false;
			base.RemoveAt(index);
			m_updateViews = true;
		}

		internal int internalAdd(C1DataColumn dc)
		{
			dc.m_selected = true;
			return base.InnerList.Add(dc);
		}

		public override int Add(C1DataColumn dc)
		{
			dc.m_selected = true;
			m_owner.m_views.RefreshColumn(dc);
			return base.InnerList.Add(dc);
		}

		public override void Insert(int index, C1DataColumn dc)
		{
			dc.m_selected = true;
			m_owner.m_views.RefreshColumn(dc);
			m_updateViews = false;
			base.Insert(index, dc);
			m_updateViews = true;
		}
	}
}
