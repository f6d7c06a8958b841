using System;
using System.Collections;
using C1.Util.Localization;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Collection of C1DisplayColumn objects.
	/// </summary>
	[System.ComponentModel.Editor("C1.Win.C1TrueDBGrid.Design.DisplayColumnCollectionEditor, C1.Win.C1TrueDBGrid.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
	public class C1DisplayColumnCollection: System.Collections.CollectionBase
	{
		/// <summary>
		/// The view notified of additions, removals and clears; when it is null, changes happen
		/// without notification.
		/// </summary>
		private C1.Win.C1TrueDBGrid.BaseGrid.View m_owner;
		internal C1DisplayColumnCollection()
		{
			// no impl
		}
		
		internal C1DisplayColumnCollection(C1.Win.C1TrueDBGrid.BaseGrid.View owner)
		{
			m_owner = owner;
		} // end of ctor.

		/// <summary>
		/// Builds a copy for view v, with a new display column made from each of the other
		/// collection's columns.
		/// </summary>
		internal C1DisplayColumnCollection(C1.Win.C1TrueDBGrid.BaseGrid.View v, C1DisplayColumnCollection other)
		{
			m_owner = v;
			for(int i = 0; i < other.Count; i++)
			{
				Add(new C1DisplayColumn(v, other[i]));
			}
		}
		/// <summary>
		/// [SILVER] Get a C1DisplayColumn object at position index of this collection.
		/// </summary>
		public C1DisplayColumn this[int index]
		{
			get 
			{
				// An index out of range returns null instead of throwing.
				if (index < 0 || index > InnerList.Count -1)
                {
					return null;
                }
				return (C1DisplayColumn)List[index];
			}
		}

		/// <summary>
		/// Get the C1DisplayColumn by given C1DataColumn
		/// </summary>
		public C1DisplayColumn this[C1DataColumn dc]
		{
			get
			{
				foreach(C1DisplayColumn sobj in List)
				{
					if(sobj.m_dataCol == dc) 
						return sobj;
				}
				throw new ArgumentException(C1Localizer.GetString("DataColumn not found"));
			}
		}

		/// <summary>
		/// Get the C1DisplayColumn by given column name/caption
		/// </summary>
		public C1DisplayColumn this[string name]
		{
			get
			{
				foreach(C1DisplayColumn sobj in List)
				{
					// Matches the data field or the caption, ignoring case; the first column that
					// matches either one wins.
					if(sobj.m_dataCol.DataField.ToUpper() == name.ToUpper()
					   || sobj.m_dataCol.Caption.ToUpper() == name.ToUpper() ) 
						return sobj;
				}
				throw new ArgumentException(C1Localizer.GetString("DataField or Caption not found"));
			}
		}

		/// <summary>
		/// Add a new C1DisplayColumn object to this collection. 
		/// </summary>
		internal int Add(C1DisplayColumn vc)
		{
			int ret = List.Add(vc);

			// Only visible columns trigger the owner's add notification, so hidden columns change
			// the list silently.
			if (m_owner != null && vc != null && vc.Visible)
			{
				m_owner.displayCollectionAdded(this);
			}
			
			return ret;
		}

		/// <summary>
		/// [SILVER] Insert new C1DisplayColumn at position "index" of the collection.
		/// </summary>
		public void Insert(int index, C1DisplayColumn vc)
		{
			List.Insert(index, vc);

            if (m_owner != null && vc != null && vc.Visible)
            {
				m_owner.displayCollectionAdded(this);
			}
		}

		/// <summary>
		/// Get the C1DisplayColumn position of this collection. 
		/// </summary>
		public int IndexOf(C1DisplayColumn vc)
		{
			return List.IndexOf(vc);
		}
		/// <summary>
		/// Returns -1 when no display column is bound to the given data column.
		/// </summary>
		public int IndexOf(C1DataColumn dc)
		{
			foreach(C1DisplayColumn sobj in InnerList)
			{
				if(sobj.m_dataCol == dc) return InnerList.IndexOf(sobj);
			}
			return -1;
		}

		/// <summary>
		/// Perform if removed
		/// </summary>
		protected override void OnRemove(int index, object value)
		{
			// CollectionBase calls this before the item leaves the list, so the owner still sees
			// it at this index.
			if(m_owner != null)
			{
				m_owner.displayCollectionRemoved(this, index, value);
			}
		}

		/// <summary>
		/// Perform if remove site is completed
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			if(m_owner != null)
			{
				m_owner.displayCollectionRemoveComplete(this);
			}
		}

		/// <summary>
		/// Perform if cleared
		/// </summary>
		protected override void OnClear()
		{
			if(m_owner != null)
			{
				m_owner.displayCollectionCleared(this);
			}
		}

		/// <summary>
		/// Perform if clear site is completed
		/// </summary>
		protected override void OnClearComplete()
		{
			if(m_owner != null)
			{
				m_owner.displayCollectionClearedComplete(this);
			}
		}
	}
}
