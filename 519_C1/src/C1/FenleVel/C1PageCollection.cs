using System;
using System.Collections;
using System.Drawing;

namespace C1.FenleVel
{

    /// <summary>
    /// Specifies collection of <see cref="C1Page"/> objects.
    /// </summary>
    public class C1PageCollection : OwnedFastList
    {
        internal C1PageCollection(C1PrintDocument owner) : base(owner)
        {
        }

        /// <summary>
        /// Unlinks a fragment and all its children from their render objects; _fragment is cleared
        /// only while it still points at this fragment.
        /// </summary>
        private void RecursiveDispose(RenderFragment r) {
            RenderObject ro = r.RenderObject;
            if (ro != null) {
                if (ro._fragment == r) {
                    ro._fragment = null;
                }
                ro.Fragments.Remove(r);
            }
            if (r.HasChildren) {
                foreach (RenderFragment ch in r.Children) {
                    RecursiveDispose(ch);
                }
            }
        }

        /// <summary>
        /// Called after removing a page.
        /// </summary>
        /// <remarks>If you override this module please be sure you call the base class method.</remarks>
        /// <seealso cref="OwnedFastList.OnRemoveComplete"/>
        /// <param name="index">Index of the page to remove.</param>
        /// <param name="value">Page to remove.</param>
        protected override void OnRemoveComplete(int index, object value)
        {
            // The page is already out of the list, so index now holds the page that followed it.
            C1Page page = (C1Page)value;
			// maintain page x/y index
			if ((index > 0 && this[index-1].Y == page.Y) || 
				(index < this.Count && this[index].Y == page.Y)) {
				for (int i = index; i < this.Count && this[i].Y == page.Y; i++) {
					this[i].X--;
				}
			}
			else {
				// The page was alone in its row, so that row vanishes and every later page moves
				// up one row.
				for (int i = index; i < this.Count; i++) {
					this[i].Y--;
				}
			}
            // Fragments are unlinked only after the grid is renumbered, so their render objects no
            // longer list them.
            if (page.HasFragments) {
                foreach (RenderFragment r in page.Fragments) {
                    RecursiveDispose(r);
                }
            }
            base.OnRemoveComplete(index, value);
        }

        internal int GetPageIndex(C1Page value)
        {
			for (int i = 0; i < this.Count; i++) {
				if (this[i] == value) return i;
			}
			return -1;
        }

        internal void InsertPage(int index, C1Page value)
        {
            base.Insert(index, value);
        }

        internal bool FindPageIndex(int pageX, int pageY, out int index) 
		{
			// Pages are located by grid position: X is the column, Y the row.
			return base.FindObjectIndex(new Point(pageX, pageY), out index);
        }

		/// <summary>
		/// Finds the page with the given page indices (both X and Y).
		/// </summary>
		/// <param name="pageX">X index.</param>
		/// <param name="pageY">Y index.</param>
		/// <returns><see cref="C1Page"/> object.</returns>
		public C1Page Find(int pageX, int pageY)
		{
			int index;
			if (base.FindObjectIndex(new Point(pageX, pageY), out index)) 
			{
				return this[index];
			}
			return null;
		}

		/// <summary>
		/// Finds the page with the given page number.
		/// </summary>
		/// <remarks>The operation will scan the entire collection to find a match.</remarks>
		/// <param name="pageNo">Page number.</param>
		/// <returns><see cref="C1Page"/> object.</returns>
		public C1Page Find(int pageNo)
		{
			// A linear scan returns the first page with that number, or null when none has it.
			foreach (C1Page page in this.InnerList) 
			{
				if (page.PageNo == pageNo) return page;
			}
			return null;
		}

        /// <summary>
        /// Removes page at the specified index.
        /// </summary>
        /// <seealso cref="IList.RemoveAt"/>
        /// <param name="index">Index of which page to remove.</param>
        public void RemoveAt(int index)
        {
            base.RemoveAt(index);
        }

        /// <summary>
        /// Gets the document object that owns the collection.
        /// </summary>
        public C1PrintDocument Document
        {
            get
            {
                return (C1PrintDocument) this.Owner;
            }
        }

		/// <summary>
		/// Gets the page at the given zero-based index.
		/// </summary>
		public C1Page this[int index]
		{
			get
			{
                return (C1Page) InnerList[index];
			}
		}

		/// <summary>
		/// Gets the least page number in the collection.
		/// </summary>
		/// <remarks>The operation will scan the entire collection to find a match.</remarks>
		public int MinPageNo
		{
			get
			{
			    // Without this check an empty collection would report int.MaxValue.
			    if (InnerList.Count <= 0) return 0;
				int pageNo = int.MaxValue;
				foreach (C1Page page in this.InnerList) 
				{
					pageNo = Math.Min(pageNo, page.PageNo);
				}
				return pageNo;
			}
		}

		/// <summary>
		/// Gets the greatest page number in the collection.
		/// </summary>
		/// <remarks>The operation will scan the entire collection to find a match.</remarks>
		public int MaxPageNo
		{
			get
			{
				// Starting at 0 means an empty collection yields 0 and the result is never below
				// 0.
				int pageNo = 0;
				foreach (C1Page page in this.InnerList) 
				{
					pageNo = Math.Max(pageNo, page.PageNo);
				}
				return pageNo;
			}
		}

		/// <summary>
		/// Gets the greatest page X in the collection.
		/// </summary>
		/// <remarks>The operation will scan the entire collection to find a match.</remarks>
		public int MaxPageX
		{
			get
			{
				// As with MaxPageNo, an empty collection gives 0 and the result is never negative.
				int pageX = 0;
				foreach (C1Page page in this.InnerList) 
				{
					pageX = Math.Max(pageX, page.X);
				}
				return pageX;
			}
		}

		/// <summary>
		/// Gets the greatest page Y in the collection.
		/// </summary>
		/// <remarks>The operation will scan the entire collection to find a match.</remarks>
		public int MaxPageY
		{
			get
			{
				// As with MaxPageNo, an empty collection gives 0 and the result is never negative.
				int pageY = 0;
				foreach (C1Page page in this.InnerList) 
				{
					pageY = Math.Max(pageY, page.Y);
				}
				return pageY;
			}
		}

        /// <summary>
        /// Gets the number of pages in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return InnerList.Count;
            }
        }
    }
}
