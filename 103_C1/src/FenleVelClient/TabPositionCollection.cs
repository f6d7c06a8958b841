#region Using directives
using System;
using System.Collections;
using System.Linq;
using SmartAssembly.Attributes;
using C1.FenleVel;
#endregion

namespace C1.FenleVelClient
{
#region Class TabPositionCollection

    /// <summary>
    /// The TabPositionCollection class defines a collection of TabPosition instances.
    /// </summary>
    [DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class TabPositionCollection : CollectionBase
    {
        #region Public interface

        /// <summary>
        /// Initializes a new instance of the TabPositionCollection class.
        /// </summary>
        public TabPositionCollection()
        {
        }

        /// <summary>
        /// Adds a new instance of the TabPosition class with the specified value to the collection.
        /// </summary>
        /// <param name="tabPosition">A TabPosition with the specified tab position.</param>
        /// <returns>The position into which the new TabPosition was inserted.</returns>
        public int Add(Unit tabPosition)
        {
            // Goes through Add(TabPosition), so the auto-position check in the TabPosition
            // constructor applies before anything is added.
            return Add(new TabPosition(tabPosition));
        }

        /// <summary>
        /// Adds a new instance of the TabPosition class with the specified values to the collection.
        /// </summary>
        /// <param name="tabPosition">A TabPosition with the specified tab position.</param>
        /// <param name="tabAlignment">One of the TabAlignment values that specifies where the edge of the tab lies.</param>
        /// <returns>The position into which the new TabPosition was inserted.</returns>
        public int Add(Unit tabPosition, TabAlignmentEnum tabAlignment)
        {
            // Same path as Add(Unit): the new TabPosition is built first, so an auto position
            // throws and nothing is added.
            return Add(new TabPosition(tabPosition, tabAlignment));
        }

        /// <summary>
        /// Adds a new instance of the TabPosition class with the specified values to the collection.
        /// </summary>
        /// <param name="tabPosition">A TabPosition with the specified tab position.</param>
        /// <param name="tabAlignment">One of the TabAlignment values that specifies where the edge of the tab lies.</param>
        /// <param name="fillChar">The char that indicates the tab leader.</param>
        /// <returns>The position into which the new TabPosition was inserted.</returns>
        public int Add(Unit tabPosition, TabAlignmentEnum tabAlignment, char fillChar)
        {
            // Returns the index the ArrayList assigns, which is the count before the add.
            return InnerList.Add(new TabPosition(tabPosition, tabAlignment, fillChar));
        }

        /// <summary>
        /// Adds a new TabPosition instance to the collection.
        /// </summary>
        /// <param name="tabPosition"> A TabPosition instance to add to the collection.</param>
        /// <returns>The position into which the new TabPosition was inserted.</returns>
        public int Add(TabPosition tabPosition)
        {
            // Adds straight to InnerList, so CollectionBase's OnInsert and OnValidate hooks are
            // not called; null and duplicate entries are accepted.
            return InnerList.Add(tabPosition);
        }

        /// <summary>
        /// Inserts the specified tabPosition into the CollectionBase at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the specified tabPosition should be inserted. </param>
        /// <param name="tabPosition">The specified TabPosition instance to insert into the collection.</param>
        public void Insert(int index, TabPosition tabPosition)
        {
            // Inserts through InnerList, so no validation hooks run; an index outside 0..Count
            // throws ArgumentOutOfRangeException.
            InnerList.Insert(index, tabPosition);
        }

        /// <summary>
        /// Removes the first occurrence of a specific TabPosition instance from the collection.
        /// </summary>
        /// <param name="tabPosition">The TabPosition to remove from the collection.</param>
        public void Remove(TabPosition tabPosition)
        {
            // Removes only the first match and does nothing when the item is absent; TabPosition
            // does not override Equals, so matching is by reference.
            InnerList.Remove(tabPosition);
        }

        /// <summary>
        /// Determines the index of a specific TabPosition instance in the collection.
        /// </summary>
        /// <param name="tabPosition">The TabPosition to locate in the collection.</param> 
        public int IndexOf(TabPosition tabPosition)
        {
            // Returns -1 when the item is not found; matching is by reference.
            return InnerList.IndexOf(tabPosition);
        }

        /// <summary>
        /// Returns the instance with the specified index from the collection.
        /// </summary>
        /// <param name="index">Index of the instance.</param>
        /// <returns>Tab position instance with the specified index.</returns>
        public TabPosition this[int index]
        {
            // The cast throws InvalidCastException if something other than a TabPosition was put
            // into the list through the base class.
            get { return (TabPosition)InnerList[index]; }
            // Replaces through InnerList, so null is accepted and no hooks run.
            set { InnerList[index] = value; }
        }
        #endregion
    }
    #endregion
}
