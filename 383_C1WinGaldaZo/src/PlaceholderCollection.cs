using System.Collections;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// A collection of placeholder objects.
    /// </summary>
    [System.ComponentModel.ListBindable(false)]
    [System.ComponentModel.Editor(typeof(C1.Win.GaldaZo.Design.GenericCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class PlaceholderCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// Characters that a custom placeholder may never use; set once by the constructor and
        /// checked on every add and insert.
        /// </summary>
        private string _reservedChars;

        /// <summary>
        /// Occurs when placeholder is changed.
        /// </summary>
        public event System.EventHandler Changed;

        internal PlaceholderCollection(string reservedChars)
        {
            _reservedChars = reservedChars;
        }

        /// <summary>
        /// Gets the <see cref="CustomPlaceholder" /> with the specified index.
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        public CustomPlaceholder this[int index]
        {
            get { return (CustomPlaceholder)List[index]; }
        }

        /// <summary>
        /// Adds the items of an array.
        /// </summary>
        /// <param name="c">The <see cref="CustomPlaceholder"/> array to be added to the end of the <see cref="PlaceholderCollection"/>.</param>
        public void AddRange(CustomPlaceholder[] c)
        {
            // Every item is checked before any is added; Changed is raised once for the whole
            // batch.
            for (int i = 0; i < c.Length; i++)
            {
                CheckItemBeforeAdding(c[i]);
                for (int j = 0; j < i; j++)
                {
                    if (c[j].Placeholder == c[i].Placeholder)
                    {
                        throw new System.Exception(GaldaZoStrings.errDuplicatePlaceholder);
                    }
                }
            }
            InnerList.AddRange(c);
            OnChanged(System.EventArgs.Empty);
        }

        #region Add / Contains

        /// <summary>
        /// Checks the placeholder item and throws exception if item is invalid.
        /// </summary>
        /// <param name="cph">Item to be checked.</param>
        public void CheckItemBeforeAdding(CustomPlaceholder cph)
        {
            // Checks run in this order, so an item that fails several rules reports only the first
            // one, and duplicates and missing lookup characters throw a plain Exception rather
            // than ArgumentException.
            if (cph.Placeholder == '\0')
            {
                throw new System.ArgumentException(GaldaZoStrings.errEmptyPlaceholder);
            }
            // A placeholder that is one of the reserved characters would clash with them in the
            // mask.
            if (_reservedChars.IndexOf(cph.Placeholder) != -1)
            {
                throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GaldaZoStrings.errReservedPlaceholder, cph.Placeholder));
            }
            // Placeholder characters must be unique, because Contains, IndexOf, GetItem and Remove
            // all stop at the first match.
            if (Contains(cph.Placeholder))
            {
                throw new System.Exception(GaldaZoStrings.errDuplicatePlaceholder);
            }
            if (Util.IsStringEmpty(cph.LookupChars))
            {
                throw new System.Exception(GaldaZoStrings.errLookupCharsWanted);
            }
        }

        /// <summary>
        /// Adds an item to the end of the <see cref="PlaceholderCollection"/>.
        /// </summary>
        /// <param name="cph">The CustomPlaceholder to be added to the end of the <see cref="PlaceholderCollection"/>.</param>
        public void Add(CustomPlaceholder cph)
        {
            CheckItemBeforeAdding(cph);
            // Writing to InnerList rather than List bypasses OnInsert, so the item is checked and
            // Changed is raised here only once.
            InnerList.Add(cph);
            OnChanged(System.EventArgs.Empty);
        }

        /// <summary>
        /// Inserts an item at a selected position.
        /// </summary>
        /// <param name="index">The index of inserted item.</param>
        /// <param name="cph">The inserted item.</param>
        public void Insert(int index, CustomPlaceholder cph)
        {
            CheckItemBeforeAdding(cph);
            InnerList.Insert(index, cph);
            OnChanged(System.EventArgs.Empty);
        }

        /// <summary>
        /// Inserts an element into the <see cref="T:System.Collections.CollectionBase"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="value">The <see cref="T:System.Object"/> to insert. The value can be null.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="index"/> is less than zero.
        /// -or-
        /// <paramref name="index"/> is equal to or greater than <see cref="P:System.Collections.CollectionBase.Count"/>.
        /// </exception>
        protected override void OnInsert(int index, object value)
        {
            // OnInsert runs only for inserts made through List or the IList interface. The check
            // comes after base.OnInsert but before the item is stored, so an invalid item throws
            // and is not added.
            base.OnInsert(index, value);
            CheckItemBeforeAdding((CustomPlaceholder)value);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            OnChanged(System.EventArgs.Empty);
        }

        /// <summary>
        /// Determines whether a placeholder is in the <see cref="PlaceholderCollection"/>.
        /// </summary>
        /// <param name="placeholder">The placeholder to locate in the <see cref="PlaceholderCollection"/>.</param>
        public bool Contains(char placeholder)
        {
            // Returns false on an empty collection, and this is also what lets the first item pass
            // the duplicate check.
            foreach (CustomPlaceholder cph in List)
            {
                if (cph.Placeholder == placeholder)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Remove / IndexOf
        /// <summary>
        /// Searches for the specified placeholder and returns the zero-based index of the first occurrence.
        /// </summary>
        /// <param name="placeholder">The placeholder to locate in the <see cref="PlaceholderCollection"/>.</param>
        public int IndexOf(char placeholder)
        {
            for (int i = 0; i < List.Count; i++)
            {
                if (((CustomPlaceholder)List[i]).Placeholder == placeholder)
                {
                    return i;
                }
            }
            // -1 means no item has this placeholder character.
            return -1;
        }

        /// <summary>
        /// Removes the placeholder item.
        /// </summary>
        /// <param name="placeholder">Placeholder item to be removed.</param>
        public void Remove(char placeholder)
        {
            // Only the first match is removed, which is enough while placeholders stay unique. A
            // character that is not present is ignored without raising Changed.
            for (int i = 0; i < InnerList.Count; i++)
            {
                if (((CustomPlaceholder)List[i]).Placeholder == placeholder)
                {
                    // Removing through InnerList skips the CollectionBase remove hooks, so Changed
                    // is raised only here.
                    InnerList.RemoveAt(i);
                    OnChanged(System.EventArgs.Empty);
                    return;
                }
            }
        }
        #endregion

        /// <summary>
        /// Copies the <see cref="PlaceholderCollection"/> or a portion of it to a one-dimensional array.
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="T:System.Array"></see> that is the destination of the elements copied from <see cref="PlaceholderCollection"/>.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        /// <exception cref="ArgumentNullException">Array is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="ArgumentOutOfRangeException">Index is less than zero. </exception>
        /// <exception cref="ArgumentException">The number of elements in the <paramref name="PlaceholderCollection"/> is greater than the available space from index to the end of the destination array.-or-Type <paramref name="CustomPlaceholder"/> cannot be cast automatically to the type of the destination array.</exception>
        public void CopyTo(CustomPlaceholder[] array, int index)
        {
            InnerList.CopyTo(array, index);
        }

        /// <summary>
        /// Retrieves the <see cref="CustomPlaceholder"/> with the specified placeholder.
        /// </summary>
        /// <param name="placeholder">Placeholder character of the requested CustomPlaceholder object.</param>
        public CustomPlaceholder GetItem(char placeholder)
        {
            foreach (CustomPlaceholder cph in List)
            {
                if (cph.Placeholder == placeholder)
                {
                    return cph;
                }
            }
            // Returns null rather than throwing when no item has this placeholder character.
            return null;
        }

        /// <summary>
        /// Raises the Changed event of the PlaceholderCollection.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected void OnChanged(System.EventArgs e)
        {
            // Reading the delegate and then calling it is not atomic. This assumes that
            // subscribers are added and removed on the same thread as the one raising the event.
            if (Changed != null)
            {
                Changed(this, e);
            }
        }
    }
}
