using System;

namespace C1.FenleVel
{
    /// <summary>
    /// Collection of <see cref="C1Page" /> items.
    /// </summary>
    public class C1PageCollection : OwnedCollection
    {
        internal C1PageCollection(C1PrintDocument document) : base(document) {}

        #region ** utilities

        /// <summary>
        /// Recursively unlinks a fragment subtree from its render objects. The main-fragment
        /// reference is cleared only when it points at this exact fragment. Fragments with a null
        /// RenderObject are skipped, but their children are still visited.
        /// </summary>
        private void RemoveFragmentFromRenderObject(RenderFragment rf)
        {
            RenderObject ro = rf.RenderObject;
            if (ro != null)
            {
                // the object's main fragment is the first of its fragments: removing rf clears it
                ro.Fragments.Remove(rf);
            }
            if (rf.HasChildren)
            {
                foreach (RenderFragment crf in rf.Children)
                {
                    RemoveFragmentFromRenderObject(crf);
                }
            }
        }

        #endregion

        #region ** protected

        /// <summary>
        /// Assures correct X and Y for all items.
        /// </summary>
        /// <param name="index">Index of the removed item.</param>
        /// <param name="value">Removed item.</param>
        protected override void OnRemoveComplete(int index, object value)
        {
            // Page X/Y positions are compacted after removal. If the removed page's row still has
            // other pages, only pages to its right in that row shift left by one. Otherwise every
            // row below it moves up by one.
            C1Page page = value as C1Page;
            if (page != null)
            {
                int px = page.X;
                int py = page.Y;

                // First, test if we can remove only row with single Y (should not
                // decrement other Y values)
                bool sameLine = false;
                // Every page in the row is visited rather than stopping at the first match,
                // because several pages right of px may each need their X decremented. Example:
                // removing X=1 from row Y=2 turns X=2,3 into X=1,2.
                foreach (C1Page p in InnerList)
                {
                    if (p.Y == py)
                    {
                        sameLine = true;
                        if (p.X > px)
                            p.X--;
                        // Do not break -- need to process all pages in that row.
                    }
                }
                // The removed page was alone in its row, so the empty row is closed by shifting
                // later rows up. X values are left unchanged.
                if (!sameLine)
                {
                    foreach (C1Page p in InnerList)
                    {
                        if (p.Y > py) p.Y--;
                    }
                }
                // Remove fragments of the page
                if (page.HasFragments)
                {
                    // Detaches the removed page's fragments, and their children, from their render
                    // objects so those objects no longer list fragments of a page outside the
                    // collection.
                    foreach (RenderFragment rf in page.Fragments)
                        RemoveFragmentFromRenderObject(rf);
                }
            }
            base.OnRemoveComplete(index, value);
        }

        #endregion

        #region ** quick and hidden

        /// <summary>
        /// Goes straight to the base AddInt and does no X/Y adjustment. The caller must supply
        /// coordinates that fit the existing grid.
        /// </summary>
        internal int Add(C1Page page)
        {
            return AddInt(page);
        }

        #endregion

        #region ** public

        /// <summary>
        /// Returns <see cref="C1Page" /> by specified relative X and Y.
        /// </summary>
        /// <param name="pageX">X coordinate.</param>
        /// <param name="pageY">Y coordinate.</param>
        /// <returns>Existing page or null.</returns>
        public C1Page Find(int pageX, int pageY)
        {
            // Linear scan that returns the first page at (pageX, pageY), or null when no page
            // matches.
            foreach (C1Page page in InnerList)
            {
                if (page.X == pageX && page.Y == pageY)
                    return page;
            }
            return null;
        }

        /// <summary>
        /// Returns <see cref="C1Page" /> by specified page number (<see cref="C1Page.PageNo" />).
        /// </summary>
        /// <param name="pageNo">Page number.</param>
        /// <returns>Existing page or null.</returns>
        public C1Page Find(int pageNo)
        {
            // Returns the first page with that PageNo. A duplicate number never finds the later
            // pages.
            foreach (C1Page page in InnerList)
            {
                if (page.PageNo == pageNo)
                    return page;
            }
            return null;
        }

        #endregion

        #region ** properties

        /// <summary>
        /// Document which owns the collection.
        /// </summary>
        public C1PrintDocument Document { get { return (C1PrintDocument)Owner; } }

        public C1Page this[int index]
        {
            get
            {
                return (C1Page)this.InnerList[index];
            }
            set
            {
                this.InnerList[index] = value;
            }
        }

        public int MinPageNo
        {
            get
            {
                // An empty collection yields 0 rather than Int32.MaxValue.
                if (Count <= 0)
                    return 0;
                int pg = Int32.MaxValue;
                foreach (C1Page page in InnerList)
                    pg = Math.Min(pg, page.PageNo);
                return pg;
            }
        }

        public int MaxPageNo
        {
            get
            {
                // Starts at 0, so the result is 0 for an empty collection and never below 0, even
                // if every PageNo were negative.
                int pg = 0;
                foreach (C1Page page in InnerList)
                    pg = Math.Max(pg, page.PageNo);
                return pg;
            }
        }

        public int MaxPageX
        {
            get
            {
                // Starts at 0, so an empty collection reports 0, the same as a collection whose
                // pages are all in the first column.
                int x = 0;
                foreach (C1Page page in InnerList)
                    x = Math.Max(x, page.X);
                return x;
            }
        }

        public int MaxPageY
        {
            get
            {
                // Starts at 0, the same as MaxPageX, so an empty collection cannot be told apart
                // from a single-row one.
                int y = 0;
                foreach (C1Page page in InnerList)
                    y = Math.Max(y, page.Y);

                return y;
            }
        }

        #endregion
    }
}
