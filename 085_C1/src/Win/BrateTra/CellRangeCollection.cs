using System.Collections;
using System;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms.Design;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Represents a collection of <see cref="CellRange"/> objects.
    /// </summary>
    public partial class CellRangeCollection : System.Collections.IEnumerable
    {
        /// <summary>
        /// Holds boxed CellRange values. Indexing returns a copy, so mutating a returned range does
        /// not change the stored entry.
        /// </summary>
        private ArrayList innerArray;
        private BrateTra parent;

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.innerArray.GetEnumerator();
        }
        /// <overload>Constructs a new instance of the <see cref="CellRangeCollection"/> class.</overload>
        /// <summary>
        /// Initializes a new instance of the <see cref="CellRangeCollection"/> class.
        /// </summary>
        public CellRangeCollection(BrateTra flexGrid)
        {
            this.parent = flexGrid;
            this.innerArray = new ArrayList();
        }

        #endregion

        #region CellRangeCollection Members

        /// <summary>
        /// Gets the <see cref="CellRange"/> in the <see cref="CellRangeCollection"/> at a specified index.
        /// </summary>
        public CellRange this[int index]
        {
            // Unboxes a copy of the stored range.
            get { return (CellRange)this.innerArray[index]; }
        }

        /// <summary>
        /// Returns the number of <see cref="CellRange"/> objects in the <see cref="CellRangeCollection" />.
        /// </summary>
        public int Count
        {
            get { return this.innerArray.Count; }
        }

        /// <overload>Adds a <see cref="CellRange"/> to the list of selected ranges.</overload>
        /// <summary>
        /// Adds a <see cref="CellRange"/> to the list of selected ranges.
        /// </summary>
        public int Add(CellRange value)
        {
            // fix range
            value.Normalize();
            // The range is normalized before it is stored, so ranges added here are always
            // top-left to bottom-right. The two-argument overload stores its range as given.
            return Add(value, false);
        }
        /// <summary>
        /// Adds a <see cref="CellRange"/> to the list of selected ranges and
        /// allows you to control whether to clear previously selected ranges that overlap the new range.
        /// </summary>
        /// <param name="value"><see cref="CellRange"/> object to add to the Selections collection.</param>
        /// <param name="clearOverlappingRanges">True to clear the ranges that overlap the range specified in the value parameter; false to maintain 
        /// previosly selecetd ranges. </param>
        public int Add(CellRange value, bool clearOverlappingRanges)
        {
            if (clearOverlappingRanges)
            {
                // i is decremented after RemoveAt so the element that shifts into slot i is still
                // checked. Each removal also fires the merge refresh.
                for (int i = 0; i < this.Count; i++)
                {
                    if (value.Intersects(this[i]))
                    {
                        this.RemoveAt(i);
                        i--;
                    }
                }
            }

            // done
            int rc = this.innerArray.Add(value);
            // Every change is followed by the refresh, so adding n ranges toggles merging n times.
            this.panel_CollectionChanged();
            return rc;
        }

        /// <summary>
        /// Removes all ranges from the <see cref="CellRangeCollection" />.
        /// </summary>
        public void Clear()
        {
            this.innerArray.Clear();
            this.panel_CollectionChanged();
        }
        /// <overloads>Determines whether a <see cref="CellRange"/> is in the <see cref="CellRangeCollection" />.</overloads>
        /// <summary>
        /// Determines whether a <see cref="CellRange"/> is in the <see cref="CellRangeCollection" />.
        /// </summary>
        /// <param name="item">The <see cref="CellRange"/> to locate in the <see cref="CellRangeCollection" />. The <see cref="CellRange"/> is a structure
        /// that identifies cell range containg any combination of rows and columns.</param>
        /// <returns><b>true</b> if item is in the <see cref="CellRangeCollection"/>; otherwise, <b>false</b>.</returns>
        public bool Contains(CellRange item)
        {
            // ArrayList matches by the struct's default Equals, which compares all fields,
            // including the panel.
            return this.innerArray.Contains(item);
        }

        /// <overload>Determines the index of a specified <see cref="CellRange"/> in the <see cref="CellRangeCollection" />.</overload>
        /// <summary>
        /// Determines the index of a specified <see cref="CellRange"/> in the <see cref="CellRangeCollection" />.
        /// </summary>
        /// <param name="item">The <see cref="CellRange"/> for which to get the index. The <see cref="CellRange"/> is a structure
        /// that identifies cell range containg any combination of rows and columns.</param>
        /// <returns>The index of item if item is found in the list; otherwise, -1.</returns>
        public int IndexOf(CellRange item)
        {
            return this.innerArray.IndexOf(item);
        }

        /// <summary>
        /// Determines the index of a specfified column or row in the <see cref="CellRangeCollection" />.
        /// </summary>
        /// <param name="row">An index of a row.</param>
        /// <param name="col">An index of a column.</param>
        /// <returns>The index of <see cref="CellRange"/> that the row or column is in. If it is
        /// not found, -1 is returned.</returns>
        public int IndexOf(int row, int col)
        {
            // Returns the first range holding the cell. When ranges overlap, the earlier entry
            // wins.
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Contains(row, col))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Inserts a <see cref="CellRange"/> to the <see cref="CellRangeCollection" /> at the specified 
        /// index.
        /// </summary>
        /// <param name="index">The index at which to insert item.</param>
        /// <param name="value">The <see cref="CellRange"/> to insert. The <see cref="CellRange"/> is a structure
        /// that identifies cell range containg any combination of rows and columns.</param>
        public void Insert(int index, CellRange value)
        {
            this.innerArray.Insert(index, value);
            this.panel_CollectionChanged();
        }

        /// <summary>
        /// Removes the specified <see cref="CellRange"/> from the <see cref="CellRangeCollection" />.
        /// </summary>
        /// <param name="obj">the <see cref="CellRange"/> to remove from the <see cref="CellRangeCollection" />.
        /// The <see cref="CellRange"/> is a structure that identifies cell range containg any combination of
        /// rows and columns.</param>
        public void Remove(CellRange obj)
        {
            this.innerArray.Remove(obj);
            this.panel_CollectionChanged();
        }

        /// <summary>
        /// Removes the element at a specific index of the <see cref="CellRangeCollection" />.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        public void RemoveAt(int index)
        {
            this.innerArray.RemoveAt(index);
            this.panel_CollectionChanged();
        }
        #region ** private

        // Support code for custom merging strategies:
        // if we have a custom merging strategy, we want to refresh the 
        // display when the selection changes to eliminate cells that are 
        // no longer merged. We do this by simulating changes in the 
        // merge strategy.

        void panel_CollectionChanged()
        {
            // Toggling the property away and back is meant to make the grid recompute custom
            // merges after a selection change. It has no effect under any other merging mode.
            if (this.parent.AllowMerging == AllowMergingEnum.Custom)
            {
                this.parent.AllowMerging = AllowMergingEnum.None;
                this.parent.AllowMerging = AllowMergingEnum.Custom;
            }
        }

        #endregion

        #endregion
    }
}
