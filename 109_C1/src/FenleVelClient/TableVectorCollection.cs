/*
 * Stores only the rows or columns that were explicitly created, ordered by ordinal, and answers
 * queries for any other ordinal with default values, so a table can have many more vectors than
 * stored objects. Count is derived from the explicit count, the highest stored ordinal, and the
 * extents reported by cells, groups and user groups. Insert and remove first shift the stored
 * ordinals, then notify cells, groups and user groups so they stay aligned. Row and column
 * subclasses supply the vector type, the extents, the notification hooks and the fallback sizing
 * mode.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using C1.FenleVelClient;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.Util;

namespace C1.FenleVelClient
{
    /// <summary>
    /// Represents the collection of columns or rows of a table.
    /// </summary>
    [C1ClassSerialization(true)]
    internal abstract class TableVectorCollection : FastList
    {
    
        [C1ParentReference]
        private RenderTable m_owner;	// the table that owns me

        /// <summary>
        /// -1 means no explicit count; Count then relies on the other sources, and -1 never wins
        /// its Math.Max.
        /// </summary>
        private int m_count = -1;

        internal TableVectorCollection() { }
        internal TableVectorCollection(RenderTable owner) { this.m_owner = owner; }

        protected TableCellCollection Cells { get { return m_owner.Cells; } }
        protected UserCellGroupCollection UserGroups
        {
            get
            {
                return m_owner.UserCellGroups;
            }
        }

        /// <summary>
        /// Creates the vector on demand when it is missing, so calling this for an ordinal makes it
        /// explicit and raises GetExplicitCount; use Lookup for read-only queries.
        /// </summary>
        internal TableVector GetByOrdinal(int ordinal)
        {
            int pos;
            if (a(ordinal, out pos))
            {
                // exists: return it
                return (TableVector) InnerList[pos];
            }
            TableVector tv = CreateVector(ordinal);
            InnerList.Insert(pos, tv);
            return tv;
        }
		
        internal int GetExplicitCount()
        {
            // Returns -1 when empty so Count ignores it; otherwise the last entry's ordinal plus
            // one, e.g. last ordinal 4 gives 5.
            if (InnerList.Count == 0) { return -1; }
            return ((TableVector)InnerList[InnerList.Count - 1]).Ordinal + 1;
        }

        /// <summary>
        /// An explicit size always means not auto-sized; otherwise the vector's SizingMode is used,
        /// with Default falling back to the table policy. For example, a stored column with auto
        /// Size and Default mode resolves to Fixed through TableColCollection, while such a row
        /// resolves to Auto.
        /// </summary>
        internal bool IsAutoSized(int ordinal)
        {
            TableVector m = Lookup(ordinal);
            if (m == null)
            {
                return GetRenderTableSizingMode() == TableSizingModeEnum.Auto; /* policy */
            }
                    
            if (!m.Size.IsAuto)
            {
                return false;
            }

            TableSizingModeEnum mode = m.SizingMode;
            if (mode == TableSizingModeEnum.Default)
            {
                mode = GetRenderTableSizingMode();
            }
            return mode == TableSizingModeEnum.Auto;
        }

        internal int CountInt { get { return this.m_count; } set { this.m_count = value; } }

        /// <summary>
        /// Returns the <see cref="TableVector"/> with the specified ordinal if it exists, otherwise <c>null</c>.
        /// </summary>
        /// <returns></returns>
        public TableVector Lookup(int ordinal)
        {
            int pos;
            if (a(ordinal, out pos))
            {
                // exists: return it
                return (TableVector)InnerList[pos];
            }

            return null;
        }

        /// <summary>
        /// Each ByOrdinal query below returns a fixed default when no vector object exists: Auto
        /// size, not splittable, visible, default page break behavior.
        /// </summary>
        public LengthBase GetSizeByOrdinal(int ordinal)
        {
            TableVector m = Lookup(ordinal);
            if (m == null)
            {
                return LengthBase.Auto;
            }
            return m.Size.AsUnit;
        }

        public bool CanSplitByOrdinal(int ordinal)
        {
            TableVector m = Lookup(ordinal);
            if (m == null)
            {
                return false;  // can't split explicitly nonexistent vectors
            }
            return m.CanSplit;
        }

        public bool IsVisibleByOrdinal(int ordinal)
        {
            TableVector m = Lookup(ordinal);
            if (m == null)
            {
                return true;
            }
            return m.Visible;
        }

        public PageBreakBehaviorEnum GetPageBreakBehaviorByOrdinal(int ordinal)
        {
            TableVector m = Lookup(ordinal);
            if (m == null)
            {
                return TableVector.PageBreakBehaviorDefault;
            }
            return m.PageBreakBehavior;
        }
		
        public TableSizingModeEnum GetSizingModeByOrdinal(int ordinal)
        {
            TableVector m = Lookup(ordinal);

            if (m == null)
            {
                return GetRenderTableSizingMode();
            }

            if (m.SizingMode != TableSizingModeEnum.Default)
            {
                return m.SizingMode;
            }

			return GetRenderTableSizingMode();
        }

        /// <summary>
        /// Syncronize all the vectors from the source vectors
        /// </summary>
        /// <param name="source"></param>
        public virtual void Synchronize(TableVectorCollection source)
        {
            a1();
            // Vectors are rebuilt through CreateVector so they belong to this collection and carry
            // the source ordinal, which Synchronize itself does not copy.
            this.m_count = source.m_count;

            TableVector newVector;
            foreach (TableVector sourceVector in source)
            {
                newVector = CreateVector(sourceVector.Ordinal);
                newVector.Synchronize(sourceVector);
                InnerList.Add(newVector);
            }
        }
    
        /// <summary>
        /// Inserts a range of vectors at the specified ordinal, shifting the following vectors.
        /// </summary>
        /// <param name="ordinal"></param>
        /// <param name="range"></param>
        public void InsertRange(int ordinal, int range)
        {
            // Count is the derived value, so ordinal may equal it to append past the last existing
            // vector.
            int count = Count;
            // Inserting past Count throws; inserting at Count appends at the end.
            if (ordinal < 0 || ordinal > count)
            {
                throw new ArgumentException();
            }

            int pos;
            a(ordinal, out pos);
            // An unset count stays -1, so Count keeps being derived.
            if (this.m_count != -1)
            {
                this.m_count += range;
            }

            // Shifts every stored vector from the looked-up position onward, e.g. stored ordinals
            // {1, 4} with InsertRange(2, 3) become {1, 7}.
            for (; pos < InnerList.Count; ++pos)
            {
                ((TableVector)InnerList[pos]).OrdinalInt += range;
            }

            // Notifications run after the ordinals are shifted, in the order cells, groups, user
            // groups.
            OnCellsInserted(ordinal, range);
            Groups.g(ordinal, range);
            OnUserGroupsInserted(ordinal, range);
        }
	
        /// <summary>
        /// Removes a vector with a specified ordinal and range.
        /// </summary>
        /// <param name="ordinal"></param>
        /// <param name="range"></param>
        public void RemoveRange(int ordinal, int range)
        {
            int count = Count;
            // The whole range must lie below Count; a range of zero removes nothing and shifts
            // nothing.
            if (ordinal < 0 || ordinal + range > count)
            {
                throw new ArgumentException();
            }

            if (this.m_count != -1)
            {
                this.m_count -= range;
            }

            int pos;
            a(ordinal, out pos);
            // pos advances only when an item is kept, because RemoveAt moves the next item into
            // pos. Example: {1, 3, 6} with RemoveRange(2, 2) removes 3 and turns 6 into 4.
            while (pos < InnerList.Count)
            {
                if (((TableVector)InnerList[pos]).Ordinal < ordinal + range)
                {
                    InnerList.RemoveAt(pos);
                }
                else
                {
                    // shift elements
                    ((TableVector) InnerList[pos]).OrdinalInt -= range;
                    pos++;
                }
            }

            OnCellsRemoved(ordinal, range);
            Groups.f(ordinal, range);
            OnUserGroupsRemoved(ordinal, range);
        }

        /// <summary>
        /// Removes a the vector with the specified ordinal.
        /// </summary>
        /// <param name="ordinal"></param>
        public void RemoveAt(int ordinal)
        {
            RemoveRange(ordinal, 1);
        }

        /// <summary>
        /// Inserts a vetor a the specified ordinal.
        /// </summary>
        /// <param name="ordinal"></param>
        public void InsertAt(int ordinal)
        {
            this.InsertRange(ordinal, 1);
        }

        /// <summary>
        /// Returns the <see cref="RenderTable" /> object that owns this collection.
        /// </summary>
        /// <returns>A <see cref="RenderTable" /> object.</returns>
        public RenderTable Owner { get { return this.m_owner; } }

        /// <summary>
        /// Gets the group collection.
        /// </summary>
        public abstract TableVectorGroupCollection Groups { get; }

        public int Count
        {
            // Example: m_count -1, last stored ordinal 4 (explicit count 5) and cells 8 wide give
            // 8, so Count never drops below the cell extent.
            get { return Math.Max(GetUserGroupVectorCount(), Math.Max(Groups.aq(), Math.Max(GetCellVectorCount(), Math.Max(this.m_count, GetExplicitCount())))); }
            set
            {
                if (value == this.m_count)
                {
                    return;
                }

                // -1 only clears the explicit count and leaves stored vectors and cells untouched.
                if (value == -1)
                {
                    this.m_count = value;
                    return;
                }

                int pos;
                // Any other value truncates: stored vectors at or past value are dropped; a larger
                // value removes nothing and only sets m_count.
                a(value, out pos);
                while (pos < InnerList.Count)
                {
                    InnerList.RemoveAt(pos);
                }
                // The range int.MaxValue - value makes value plus range equal int.MaxValue without
                // overflow, covering everything past the new count.
                OnCellsRemoved(value, int.MaxValue - value);
                OnUserGroupsRemoved(value, int.MaxValue - value);
                Groups.f(value, int.MaxValue - value);

                this.m_count = value;
            }
        }
        /// <summary>
        /// Counts stored objects only, which can be less than Count.
        /// </summary>
        public int VectorCount { get { return InnerList.Count; } }

        protected abstract int GetCellVectorCount();
        protected abstract int GetUserGroupVectorCount();
    
        protected abstract TableVector CreateVector(int ordinal);
    
        /// <summary>
        /// Column collections pass ordinal and range in the first pair of the cell and user group
        /// calls, row collections in the second pair.
        /// </summary>
        protected abstract void OnCellsInserted(int ordinal, int range);
        protected abstract void OnCellsRemoved(int ordinal, int range);
    
        protected abstract void OnUserGroupsInserted(int ordinal, int range);
        protected abstract void OnUserGroupsRemoved(int ordinal, int range);
    
        /// <summary>
        /// Gets the <see cref="TableSizingModeEnum"/> of the <see cref="RenderTable"/> object.
        /// </summary>
        /// <returns><see cref="TableSizingModeEnum"/></returns>
        protected internal abstract TableSizingModeEnum GetRenderTableSizingMode();
    }
}
