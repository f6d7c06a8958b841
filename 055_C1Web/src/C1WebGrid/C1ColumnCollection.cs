using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using C1.Web.C1WebGrid.Design;
using C1.Util.Localization;
using C1.Web.Data.WebControls;

namespace C1.Web.C1WebGrid
{
    /// <summary>
	/// Represents a collection of <see cref="C1Column"/> objects.
	/// </summary>
	public class C1ColumnCollection : System.Collections.CollectionBase, C1.Web.C1WebGrid.Data.IGridNodeProcessor, System.Web.UI.IStateManager
	{
        /// <summary>
        /// Set by TrackViewState and reported through IsTrackingViewState; nothing in this class
        /// clears it.
        /// </summary>
        bool bTracking = false;
		internal C1WebGrid Grid = null;
		/// <summary>
		/// When true, LoadViewState rebuilds the columns from the saved state instead of matching
		/// them to existing columns.
		/// </summary>
		bool bForce = false;

		internal C1ColumnCollection(C1WebGrid owner, bool force)
		{
			Grid = owner;
			bForce = force;
		}

		internal C1ColumnCollection(C1WebGrid owner)
		{
			Grid = owner;
		}

        /// <summary>
        /// Each data column the grid processor visits becomes a bound column appended straight to
        /// the list, without the owner and original-order setup that Add performs.
        /// </summary>
        void C1.Web.C1WebGrid.Data.IGridNodeProcessor.Process(C1.Web.C1WebGrid.Data.ColumnAccessor dc)
        {
            List.Add(new C1BoundColumn(dc));
        }

		/// <summary>
        /// Adds a C1Column object to the end of the collection.
		/// </summary>
		/// <param name="gridColumn"></param>
		public virtual void Add(C1Column gridColumn)
		{
			// Owner is set before insertion so that GroupColumnCollection.Add, which requires a
			// matching owner, accepts the column later.
			gridColumn.ColumnOwner = Grid;
			int index = List.Add(gridColumn);
			// OriginalOrder is set only the first time a column is added, so re-adding it
			// elsewhere keeps its first position; LoadViewState relies on it.
			if (gridColumn.OriginalOrder == -1)
				gridColumn.OriginalOrder = index;
		}

        /// <summary>
        /// Shares the same column objects with the source collection and leaves their owner and
        /// original order unchanged.
        /// </summary>
        internal void AddColumns(C1ColumnCollection columns)
        {
			foreach (C1Column col in columns)
				this.List.Add(col);			
        }

		/// <summary>
        /// Removes the C1Column object at the specified index.
		/// </summary>
        /// <param name="col"></param>
        public virtual void Remove(C1Column col)
		{
            // Matches by reference through InnerList, which bypasses the collection's own IndexOf
            // overrides.
            int index = InnerList.IndexOf(col);
			if (index < 0)
			{
				throw new ArgumentException();
			}
			RemoveAt(index);
		}

        /// <summary>
        /// Inserts a C1Column object in the specified position within the collection.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="col"></param>
        public virtual void Insert(int index, C1Column col)
        {
            // Goes straight to InnerList, so owner and OriginalOrder are not set and
            // CollectionBase insert hooks do not run.
            InnerList.Insert(index, col);
        }

        /// <summary>
        /// Gets or sets the C1Column at a specified index.
        /// </summary>
        public C1Column this[int index]
        {
            get
            {
                // Out-of-range reads return null instead of throwing; the setter does not check
                // and throws.
                if (index < 0 || index >= Count)
                {
                    return null;
                }
                return (C1Column)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

		/// <summary>
		/// Find column by column name
		/// </summary>
		/// <param name="name">Column name
		/// </param>
		/// <returns>
		/// <see cref="C1Column "/> object
		/// </returns>
		public C1Column ColumnByName(string name)
		{
            // Bound columns match on DataField first, then any column on HeaderText, both ignoring
            // case; the first match wins and no match throws.
            foreach (C1Column col in InnerList)
            {
                C1BoundColumn boundCol = col as C1BoundColumn;

                if (boundCol != null && boundCol.DataField.ToUpper() == name.ToUpper())
                {
                    return col;
                }

                if (col.HeaderText.ToUpper() == name.ToUpper())
                {
                    return col;
                }
            }
			throw new ArgumentException(Localizer.Text("Invalid Column Name"));
		}

		/// <summary>
		/// Returns index of <see cref="C1Column "/> object in the collection.
		/// </summary>
		/// <param name="col">Column to search for
		/// </param>
		/// <returns>Zero-based index of column, else -1
		/// </returns>
		public int IndexOf(C1Column col)
		{
            return InnerList.IndexOf(col);
		}

        /// <summary>
        /// Designer path: every non-null saved state becomes a new plain C1Column, appended after
        /// any columns already in the list.
        /// </summary>
        private void LoadDesignerState(object viewState)
        {
            object[] arrStates = (object[])viewState;            
            for (int x=0; x < arrStates.Length; ++x)
            {
                if(arrStates[x] != null)
                {
                    C1Column column = new C1Column();
                    ((IStateManager)column).LoadViewState(arrStates[x]);
                    InnerList.Add(column);
                }
            }
        }

		void IStateManager.LoadViewState(object state) 
		{
			if (state != null)
			{
                if (bForce)
                {
                    LoadDesignerState(state);
                    return;
                }
                object[] ar = (object[])state;
                // State is applied only when the saved count equals the current count; otherwise
                // it is ignored and the order is left as it is.
                if (ar.Length == InnerList.Count)
                {
                    int i = 0;
                    Hashtable hash = new Hashtable();
                    for (; i < ar.Length; i++)
                    {
                        if (ar[i] != null)
                        {
                            // A scratch column is loaded first only to read which existing column
                            // the state belongs to.
                            C1Column ref1 = new C1Column();
                            ((IStateManager)ref1).LoadViewState(ar[i]);
                            if (ref1.OriginalOrder < InnerList.Count)
                            {
                                ((IStateManager)InnerList[ref1.OriginalOrder]).LoadViewState(ar[i]);
                                // Maps saved position to the existing column's original index, for
                                // example saved slot 0 holding OriginalOrder 2 moves the third
                                // column first.
                                hash.Add(i, ref1.OriginalOrder);
                            }
                        }
                    }
                    ArrayList list = new ArrayList();
                    ArrayList unused = new ArrayList(InnerList);
                    foreach (int used in hash.Values)
                        unused.Remove(InnerList[used]);
                    int next = 0;
                    for (int i2 = 0; i2 < ar.Length; i2++)
                    {
                        // A slot left unmapped by a null state or an out-of-range OriginalOrder
                        // takes the next column not claimed by any mapped slot.
                        if (hash[i2] != null)
                            list.Add(InnerList[(int)hash[i2]]);
                        else
                            list.Add(unused[next++]);
                    }
                    InnerList.Clear();
                    InnerList.AddRange(list);
                }
			}
		}

		object IStateManager.SaveViewState()
		{
            bool hasState = false;
			int count = InnerList.Count;
			object[] states = new object[count];
			for (int i = 0; i < count; ++i)
			{
				states[i] = ((IStateManager)InnerList[i]).SaveViewState();
                if(states[i] != null)
                    hasState = true;
			}
			// Returns null when no column has state, so nothing is persisted for an unchanged
			// collection.
			return hasState ? states : null;
		}

		void IStateManager.TrackViewState()
		{
			bTracking = true;
			// Columns added after this call are not tracked by it.
			int count = this.Count;
			for (int i = 0; i < count; i++)
				((IStateManager)this[i]).TrackViewState();
        }

        bool IStateManager.IsTrackingViewState
        {
            get 
            {
                return bTracking;
            }
        }
	}
}
