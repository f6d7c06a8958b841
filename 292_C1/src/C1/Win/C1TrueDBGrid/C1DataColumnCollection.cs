using System;
using System.Collections;
using System.Configuration.Assemblies;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1TrueDBGrid.BaseGrid;
using C1.Win.C1TrueDBGrid.Designer;
using App.Design.Editors;
using a.c;

namespace C1.Win.C1TrueDBGrid {
	[Editor(typeof(GridColumnEditor), typeof(UITypeEditor))]
	public class C1DataColumnCollection : CollectionBase {
		internal Frame GridFrame;
				
		/// <summary>
		/// While false, Add, Insert, RemoveAt and Clear skip the ru registration calls; derived
		/// collections turn it off around base calls.
		/// </summary>
		internal bool LinkedToGrid = true;

		internal C1DataColumnCollection() {		
		}

		internal C1DataColumnCollection(Frame owner) {
			GridFrame = owner;
		}

		internal void AttachColumn(C1DataColumn dc) {
			dc.ut = GridFrame;
			GridFrame.ta =  LayoutEnum.Modified;
			GridFrame.ru.d(dc);
		}

        /// <summary>
        /// Handles the Insert event of the CollectionBase control.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted</param>
        /// <param name="value">The Object to insert</param>
		protected override void OnInsert(int index, object value) {			
			C1DataColumn dc = value as C1DataColumn;
			// CollectionBase raises OnInsert only for IList inserts; a column whose ut is already
			// set belongs to a frame and is not attached twice.
			if(GridFrame != null && dc != null && dc.ut == null) {
				AttachColumn(dc);				
			}
		}

        /// <summary>
        /// Gets or sets the DataColumn by its index.
        /// </summary>
		public C1DataColumn this[int index] {
			get {
				// An out-of-range index returns null instead of throwing, so RemoveAt on a bad
				// index fails later, in the frame calls or base.RemoveAt.
				if(index < 0 || index > this.InnerList.Count - 1)
					return null;
				return (C1DataColumn)InnerList[index];
			}
			set {
				InnerList[index] = value;
			}
		}

        /// <summary>
        /// Gets DataColumn by its name.
        /// </summary>
		public C1DataColumn this[string name] {
			get {
				// Matching is case-insensitive on DataField first, then Caption; the first column
				// that matches either one wins.
				foreach(C1DataColumn dc in this.InnerList) {
					if(string.Compare(dc.DataField, name, true) == 0 || string.Compare(dc.Caption, name, true) == 0)
						return dc;
				}
				throw new ArgumentException(Documentation.LocalizedText.ary("DataField or Caption not found"));
			}
		}

        /// <summary>
        /// Removes all objects from the collection.
        /// </summary>
        public void Clear() {
			if(GridFrame != null) {
				// Each column is passed to GridFrame.i before the list is emptied, while the
				// columns can still be read.
				for(int i = 0; i < this.InnerList.Count; i++) {
					C1DataColumn dc = this[i];
					GridFrame.i(dc);
				}
			}

			if(LinkedToGrid && GridFrame != null)
				GridFrame.ru.ab();
			
			base.Clear();
		}		

        /// <summary>
        /// Adds DataColumn to the collection.
        /// </summary>
		public virtual int Add(C1DataColumn dc) {			
			int ret = InnerList.Add(dc);		   	
			// Ordinal is set to the list position at add time only; Insert and RemoveAt do not
			// renumber the other columns.
			dc.Ordinal = ret;
			if(LinkedToGrid && GridFrame != null) {
				AttachColumn(dc);
			}				

			if(GridFrame != null) {
				GridFrame.i(dc);
				GridFrame.f(dc);			   
			}

			return ret;
		}

        /// <summary>
        /// Removes the object at the specified index.
        /// </summary>
		public void RemoveAt(int index) {
			C1DataColumn dc = this[index];
			if(LinkedToGrid && GridFrame != null) {
				GridFrame.ru.b(dc);
			} 

			if(GridFrame != null) {
				GridFrame.i(dc);
			}

			base.RemoveAt(index);
		}
		
        /// <summary>
        /// Inserts the DataColumn to the collection at the specified index.
        /// </summary>
		public virtual void Insert(int index, C1DataColumn dc) {			
			InnerList.Insert(index, dc);
			if(LinkedToGrid && GridFrame != null) {
				AttachColumn(dc);
			}
			if(GridFrame != null) {
				GridFrame.f(dc);			   
			}
		}

        /// <summary>
        /// Gets the zero-based index of the supplied DataColumn in the collection.
        /// </summary>
        public int IndexOf(C1DataColumn dc) {	
			return InnerList.IndexOf (dc);
		}

        /// <summary>
        /// Gets the zero-based index of the DataColumn by its name in the collection.
        /// </summary>
        public int IndexOf(string dataField) {
			int index = -1;
			for(int i = 0; i < InnerList.Count; i++) {
				// Unlike the string indexer, this compares case-sensitively and checks DataField
				// only, so it can return -1 for a name that indexer finds.
				if(string.Compare(((C1DataColumn)InnerList[i]).DataField, dataField, false) == 0) {
					index = i;
					break;
				}
			}
			return index;
		}
	}


	/// <summary>
    /// Provides access to the columns currently in the selection. Indexing the collection accesses each of the columns in the selection. 
    /// To access each column in the grid, use the C1TrueDBGrid.Columns collection.
    /// </summary>
	public class SelectedColumnCollection : C1DataColumnCollection {
#region SelectedColumns

		internal SelectedColumnCollection (Frame owner)
			: base(owner) {		
		}

		private bool raiseEvents = true;

		internal void ResetSelection() {
			for(int i = 0; i < this.InnerList.Count; i ++) {
				this[i].ah = false;
			}
			this.LinkedToGrid = false;
			if(base.GridFrame != null)
				base.GridFrame.bx = false;
			// LinkedToGrid is turned off so that base.Clear does not call GridFrame.ru.ab on the
			// whole grid column set.
			base.Clear();
			this.LinkedToGrid = true;
		}

		internal void ClearWithRefresh(bool value) {
			// When value is false, Clear skips the t/a7 calls; raiseEvents is restored to true
			// afterwards.
			raiseEvents = value;
			this.Clear();			
			raiseEvents = true;
		}


        /// <summary>
        /// Removes all objects from the collection.
        /// </summary>
        public void Clear() {
			for(int i = 0 ;i < this.InnerList.Count; i ++) {
				C1DataColumn dc = this[i];
				dc.ah = false;
				GridFrame.ru.a(dc);
			}
			
			GridFrame.bx = false;
			this.LinkedToGrid = false;

			// Count is taken before base.Clear so that t and a7 run only when something was
			// actually removed.
			bool fireEvents = this.Count > 0;

			if(fireEvents && raiseEvents)
				GridFrame.t();

			base.Clear();

			if(fireEvents && raiseEvents)
			    GridFrame.a7();

			this.LinkedToGrid = true;
		}

        /// <summary>
        /// Removes the object at the specified index.
        /// </summary>
		public void RemoveAt(int index) {
			this[index].ah = false;
			C1DataColumn dc = this[index];
			GridFrame.ru.a(dc);

			// Turned off so that base.RemoveAt does not call ru.b, which only grid columns should
			// receive.
			this.LinkedToGrid = false; 

			GridFrame.t();

			base.RemoveAt(index);

			GridFrame.a7();
						
			// The bx flag is cleared once the last selected column is gone.
			if(this.InnerList.Count == 0 && GridFrame != null)
				GridFrame.bx = false;
			this.LinkedToGrid = true;
		}
				
		internal int AddSelected(C1DataColumn dc) {			
			// Adds without calling t/a7, so selection events do not fire.
			dc.ah = true;
			return InnerList.Add(dc);
		}

		internal int AddSelectedWithRefresh(C1DataColumn dc, bool autoHScroll) {
			// autoHScroll is stored into raiseEvents, but the override Add below calls t and a7
			// whatever that field holds.
			raiseEvents = autoHScroll;
			try {
				return this.Add(dc);
			} finally {
				raiseEvents = true;
			}
		}

        /// <summary>
        /// Adds DataColumn to the collection.
        /// </summary>
        public override int Add(C1DataColumn dc) {
			dc.ah = true;
			GridFrame.ru.a(dc);
			GridFrame.t();
			int res = InnerList.Add(dc);

			// A true result from a7 undoes the ah flag, but the column stays in the list.
			if(GridFrame.a7())
				dc.ah = false;
			return res;
		}

        /// <summary>
        /// Inserts the DataColumn to the collection at the specified index.
        /// </summary>
		public override void Insert(int index, C1DataColumn dc) {
                dc.ah = true;
                GridFrame.ru.a(dc);
                LinkedToGrid = false;
                GridFrame.t();
                base.Insert(index, dc);
                LinkedToGrid = true;

                if (GridFrame.a7())
                    dc.ah = false;
		}

#endregion SelectedColumns
	}

	/// <summary>
    /// Provides access to the columns currently in the group. There must be at least one column outside the group!
    /// </summary>
	[Editor(typeof(ColumnCollectionEditor), typeof(UITypeEditor))]
	public class GroupedColumnCollection : C1DataColumnCollection {
		#region ClientMethods
		internal GroupedColumnCollection (Frame owner) 
			: base(owner) {
		}

		
		internal void ResetGroups() {			
			InnerList.Clear();
		}

        /// <summary>
        /// Removes all objects from the collection.
        /// </summary>
        public void Clear() {			
			// Each column is passed to ru.b with false before the list is emptied.
			for(int i = 0; i < InnerList.Count; i ++) {
				C1DataColumn dc = this[i];
				GridFrame.ru.b(dc, false);
			}
			InnerList.Clear();

			if(GridFrame != null) {		
				((C1TrueDBGrid)GridFrame).i();
			}
		}

		internal void MoveColumn(int srcIdx, int dstIdx, C1DataColumn dc) {
			// The insert is done before the remove, so when dstIdx <= srcIdx the item to remove
			// has moved to srcIdx + 1, and that position is removed instead.
			InnerList.Insert(dstIdx, dc);
			InnerList.RemoveAt(dstIdx <= srcIdx ? srcIdx + 1 : srcIdx);			
		}

		internal void RemoveGroupedAt(int index) {
			C1DataColumn dc = this[index];
			GridFrame.ru.b(dc, false);
			InnerList.RemoveAt(index);
		}

		internal int AddGrouped(C1DataColumn dc) {
			int res = InnerList.Add(dc);			
			GridFrame.ru.b(dc, true);
			return res;
		}

		internal void InsertGrouped(int index, C1DataColumn dc) {			
			InnerList.Insert(index, dc);
			GridFrame.ru.b(dc, true);
		}

        /// <summary>
        /// Switches positions of columns specified by existing indexes.
        /// </summary>
		public void Exchange(int src, int dst) {						
			// dst is applied after the removal, so its meaning shifts by one when dst > src.
			object dc = InnerList[src];			
			InnerList.RemoveAt(src);
			InnerList.Insert(dst, dc);
			((C1TrueDBGrid)GridFrame).i();
		}
		#endregion ClientMethods

        /// <summary>
        /// Removes the object at the specified index.
        /// </summary>
		public void RemoveAt(int index) {			
			C1DataColumn dc = this[index];
			GridFrame.ru.b(dc, false);
			// A column that leaves the group has its group sort direction reset.
			dc.ab = SortDirEnum.None;
			InnerList.RemoveAt(index);
			((C1TrueDBGrid)GridFrame).i();
		}

        /// <summary>
        /// Adds DataColumn to the collection.
        /// </summary>
		public override int Add(C1DataColumn dc) {			
			// Checked before the list changes, so a rejected column leaves the collection and the
			// frame untouched.
			this.ValidateNewColumn(dc);
			int res = InnerList.Add(dc);			
			GridFrame.ru.b(dc, true);
			((C1TrueDBGrid)GridFrame).i();
			return res;
		}

		private void ValidateNewColumn(C1DataColumn dc) {
			// A duplicate is rejected: the same column may be grouped only once.
			if(InnerList.Contains(dc))
				throw new ArgumentException(Documentation.LocalizedText.ary("Column already exists in collection"));
			bool all = true;
			// Example: with 3 grid columns and 2 already grouped, grouping the third throws;
			// grouping one of the two already grouped is caught by the duplicate check above.
			foreach(C1DataColumn cdc in ((C1TrueDBGrid)GridFrame).Columns) {
				if(cdc != dc && !InnerList.Contains(cdc)) {
					all = false;
					break;
				}
			}
			if(all)
				throw new InvalidOperationException(Documentation.LocalizedText.ary("Last column can not be grouped."));
		}

        /// <summary>
        /// Inserts the DataColumn to the collection at the specified index.
        /// </summary>
		public override void Insert(int index, C1DataColumn dc) {
			ValidateNewColumn(dc);
			InnerList.Insert(index, dc);			
			GridFrame.ru.b(dc, true);
			// Only Insert sets Ascending; Add leaves ab as it was.
			dc.ab = SortDirEnum.Ascending;
			((C1TrueDBGrid)GridFrame).i();
		}
	}
}
