using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.C1List.ListBase;
using C1.Win.C1List.Serialization;
using C1.Util.Localization;

namespace C1.Win.C1List
{
	#region C1DataColumnCollection
	/// <summary>
	/// C1DataColumnCollection is a collection which holds
	/// <see cref="C1.Win.C1List.C1DataColumn">C1DataColumn</see> objects and controls their ordering.
	/// </summary>
	/// <remarks>
	/// <para>Set <see cref="C1.Win.C1List.C1List.SplitCollection.DisplayColumns">DisplayColumns</see> property in order 
	/// to specify detail columns for the <see cref="C1.Win.C1List.SplitCollection">splits</see>.</para>
	/// </remarks>
	[Editor("C1.Win.C1List.Design.GridColumnEditor, C1.Win.C1List.4.Design", typeof(UITypeEditor))]
	public class C1DataColumnCollection : CollectionBase
	{
		internal C1.Win.C1List.ListBase.Frame m_owner;
		internal bool m_updateViews = true;

		internal C1DataColumnCollection()
		{
		}

		internal C1DataColumnCollection(C1.Win.C1List.ListBase.Frame owner)
		{
			m_owner = owner;
		}

		// design-time clone
		internal C1DataColumnCollection DesignClone()
		{
			C1DataColumnCollection nc = new C1DataColumnCollection();

			foreach (C1DataColumn dc in this)
				nc.Add(dc.DesignClone());

			return nc;
		}

		/// <summary>
		/// Attaches the column to the owner, marks the layout modified, then adds a display column
		/// for it in every split.
		/// </summary>
		internal void addColToView(C1DataColumn dc)
		{
			m_owner._attachDataColumn(dc);
			m_owner.m_layout = LayoutEnum.Modified;
			m_owner.m_views.AddDisplayCol(dc);
		}

		/// <summary>
		/// Inserts through the base list reach views here only for columns without an owner, so an
		/// already attached column is not added to the views twice.
		/// </summary>
		protected override void OnInsert(int index, Object value)
		{
			C1DataColumn col = value as C1DataColumn;
			if (m_owner != null && col != null && col.m_owner == null)
				addColToView (col);
		}

		// Properties
		/// <summary>
		/// C1DataColumn collection indexer. 
		/// </summary>
		public C1DataColumn this[int index] 
		{
			get {
				// An index out of range returns null instead of throwing.
				if(index < 0 || index > InnerList.Count - 1)
					return null;

				return (C1DataColumn)InnerList[index];
			}
			set { InnerList[index] = value;}
		}

		/// <summary>
		/// C1DataColumn collection indexer. 
		/// </summary>
		public C1DataColumn this[string name] 
		{
			get {
				// DataField is searched first across all columns, then Caption, so a DataField
				// match wins over an earlier column's caption match.
				foreach(C1DataColumn rc in InnerList)
				{
					if (string.Equals(rc.DataField, name, StringComparison.OrdinalIgnoreCase))
						return rc;
				}
				foreach(C1DataColumn rc in InnerList)
				{
					if (string.Equals(rc.Caption, name, StringComparison.OrdinalIgnoreCase))
						return rc;
				}
				throw new ArgumentException(C1Localizer.GetString("DataField or Caption not found."));
			}
		}
  
		/// <summary>
		/// Clears the collection.
		/// </summary>
		public void Clear()
		{
			// Display columns go before the data columns they refer to.
			if (m_updateViews && m_owner != null)
				m_owner.m_views.clearDisplayCols();
			base.Clear ();
		}
    
		internal void Attach(C1.Win.C1List.ListBase.Frame frame)
		{
			m_owner = frame;
		}

		/// <summary>
		/// Adds a new C1DataColumn to the collection.
		/// </summary>
		/// <param name="dc">C1DataColumn to add to the collection.</param>
		/// <returns>The index in the collection where the item was added.</returns>
 		public virtual int Add(C1DataColumn dc) 
 		{
			int index = InnerList.Add(dc);
			// Ordinal is set only here; Insert leaves it, so ordinals can differ from list
			// position after an insert.
			dc.Ordinal = index;

 			if (m_updateViews && m_owner != null) 
			{
				addColToView(dc);
 			}

 			return (index);
		}
		
		/// <summary>
		/// Removes the column at the specified index.
		/// </summary>
		/// <param name="index">Number that represents the zero-based index of the column.</param>
 		public void RemoveAt(int index) 
 		{
 			C1DataColumn vc = this[index];

 			// Display columns are removed while the data column is still in the list.
 			if (m_updateViews && m_owner != null) 
			{
 				m_owner.m_views.RemoveDisplayCol(vc);
 			}

			base.RemoveAt (index);
		}

		/// <summary>
		/// Inserts a C1DataColumn into the collection.
		/// </summary>
		/// <param name="index">Position where the item will be inserted.</param>
		/// <param name="dc">The <see cref="C1.Win.C1List.C1DataColumn"/> to be inserted.</param>
 		public virtual void Insert(int index, C1DataColumn dc) 
		{
			// InnerList is used directly, which skips OnInsert, so views are updated only when
			// m_updateViews is set.
			InnerList.Insert(index, dc);

			if (m_updateViews && m_owner != null) 
			{
				addColToView(dc);
			}
		}

		/// <summary>
		/// Returns the index of the specified <see cref="C1.Win.C1List.C1DataColumn">C1DataColumn</see>.
		/// </summary>
		/// <param name="dc">Column whose index to find.</param>
		/// <returns>The zero-based index of the specified <see cref="C1.Win.C1List.C1DataColumn">C1DataColumn</see>, or -1 if it is not found.</returns>
		public int IndexOf(C1DataColumn dc)
		{
			return InnerList.IndexOf(dc);
		}

	}
	#endregion

	#region C1DisplayColumnCollection
	/// <summary>
	/// C1DisplayColumnCollection is a collection which holds
	/// <see cref="C1.Win.C1List.C1DisplayColumn">C1DisplayColumn</see> objects and controls their ordering.
	/// </summary>
	[Editor("C1.Win.C1List.Design.DisplayColumnCollectionEditor, C1.Win.C1List.4.Design", typeof(UITypeEditor))]
	public class C1DisplayColumnCollection : CollectionBase
	{
		/// <summary>
		/// The view this collection lays out; null for a collection with no owner, which then never
		/// triggers a layout.
		/// </summary>
		private C1.Win.C1List.ListBase.View	_owner;
		private bool _initializing;

		/* constructor(s) */
		#region Constructor(s)
		internal C1DisplayColumnCollection()
		{
		}

		internal C1DisplayColumnCollection(C1.Win.C1List.ListBase.View owner)
		{
			_owner = owner;
		}

		internal C1DisplayColumnCollection(C1.Win.C1List.ListBase.View view, C1DisplayColumnCollection other)
		{
			_owner = view;
			// Copying is done with _initializing set so the view is not laid out once per added
			// column.
			_initializing = true;

			for (int i = 0; i < other.Count; i++)
				this.Add(new C1DisplayColumn(view, other[i]));

			_initializing = false;
		}
		#endregion
	
		/*interface */
		#region Interface
		/// <summary>
		/// <see cref="C1.Win.C1List.C1DisplayColumn">C1DisplayColumn</see> collection indexer. 
		/// </summary>
		public C1DisplayColumn this[int index]
		{
			get
			{
				if(index < 0 || index > InnerList.Count - 1)
					return null;

				return (C1DisplayColumn)InnerList[index];
			}
		}

		/// <summary>
		/// <see cref="C1.Win.C1List.C1DisplayColumn">C1DisplayColumn</see> collection indexer. 
		/// </summary>
		/// <param name="dc">The data column whose display column is returned.</param>
		/// <returns>The display column that corresponds to the data column.</returns>
		public C1DisplayColumn this[C1DataColumn dc]
		{
			get
			{
				foreach(C1DisplayColumn vc in InnerList)
				{
					if (vc.m_dataCol == dc)
						return vc;
				}

				// Throws instead of returning null, unlike the integer indexer.
				throw new ArgumentException("DataColumn not found");
			}
		}
  
		/// <summary>
		/// <see cref="C1.Win.C1List.C1DisplayColumn">C1DisplayColumn</see> collection indexer. 
		/// </summary>
		/// <param name="name">The name of this column <see cref="C1.Win.C1List.C1DataColumn.DataField">C1DataColumn.DataField</see> or
		/// <see cref="C1.Win.C1List.C1DataColumn.Caption">C1DataColumn.Caption</see> property value, used for Hide/Show</param>
		public C1DisplayColumn this[string name]
		{
			get
			{
				foreach(C1DisplayColumn vc in InnerList)
				{
					// DataField and Caption are tested together for each column, so the first
					// column matching either name wins.
					if (string.Equals(vc.m_dataCol.DataField, name, StringComparison.OrdinalIgnoreCase) ||
						string.Equals(vc.m_dataCol.Caption, name, StringComparison.OrdinalIgnoreCase))
						return vc;
				}

				throw new ArgumentException(C1Localizer.GetString("DataField or Caption not found."));
			}
		}

		internal int Add(C1DisplayColumn vc)
		{
			int index = InnerList.Add(vc);

			if (!_initializing && _owner != null && vc != null && vc.Visible)
			{
				_owner.LayoutColumns();
				_owner.Invalidate();
			}

			return index;
		}

		/// <summary>
		/// Inserts a <see cref="C1.Win.C1List.C1DisplayColumn">C1DisplayColumn</see> into the collection.
		/// </summary>
		/// <param name="index">Position where the item will be inserted.</param>
		/// <param name="vc">The <see cref="C1.Win.C1List.C1DisplayColumn"/> to be inserted.</param>
		public void Insert(int index, C1DisplayColumn vc)
		{
			InnerList.Insert(index, vc);
			// Unlike Add, an insert lays out even while initializing.
			if (_owner != null && vc != null && vc.Visible)
			{
				_owner.LayoutColumns();
				_owner.Invalidate();
			}
		}

		/// <summary>
		/// Returns the index of the specified C1DisplayColumn.
		/// </summary>
		/// <param name="vc">The <see cref="C1.Win.C1List.C1DisplayColumn">C1DisplayColumn</see> whose index to find.</param>
		/// <returns>The zero-based index of the specified <see cref="C1.Win.C1List.C1DisplayColumn">C1DisplayColumn</see>, or -1 if it is not found.</returns>
		public int IndexOf(C1DisplayColumn vc)
		{
			return InnerList.IndexOf(vc);
		}

		/// <summary>
		/// Returns the index of the specified DisplayColumn.
		/// </summary>
		/// <param name="dc">The <see cref="C1.Win.C1List.C1DataColumn">C1DataColumn</see> whose index to find.</param>
		/// <returns>The zero-based index of the display column for the specified <see cref="C1.Win.C1List.C1DataColumn">C1DataColumn</see>, or -1 if it is not found.</returns>
		public int IndexOf(C1DataColumn dc)
		{
			foreach(C1DisplayColumn vc in InnerList)
				if (vc.m_dataCol == dc)
					return InnerList.IndexOf(vc);
			return -1;
		}
		#endregion

		/* overridable methods */
		#region Overridable Methods
		protected override void OnRemove(int index, object value)
		{
			// Layout runs both before and after removal; only the run after removal sees the final
			// column set.
			if (_owner != null)
			{
				_owner.LayoutColumns();
				_owner.Invalidate();
			}
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			if (_owner != null)
			{
				_owner.LayoutColumns();
				_owner.Invalidate();
			}
		}

		protected override void OnClear()
		{
		}

		/// <summary>
		/// Clearing notifies the view once when done instead of once per column.
		/// </summary>
		protected override void OnClearComplete()
		{
			if (_owner != null)
			{
				_owner.displayCollectionClearedComplete(this);
			}
		}
		#endregion
	}
	#endregion
}
