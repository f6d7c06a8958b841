using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using Extender = System.ComponentModel.Design.Serialization.CodeDomSerializer;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Globalization;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;


namespace C1.Win.GaldaZo
{
	/// <summary>
    /// A collection of CustomPlaceholder objects.
    /// </summary>
	[Editor(typeof(C1.Win.GaldaZo.Design.GenericCollectionEditor),typeof(UITypeEditor))]
	[ListBindable(false)]
    public class PlaceholderCollection : CollectionBase
    {
        /// <summary>
        /// Characters that may not be used as placeholders; IndexOf on it at the check below means
        /// a null string throws on every validation.
        /// </summary>
        private string _reservedChars;

        /// <summary>
        /// Occurs when items are added, removed, or modified.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Only code inside the assembly can create the collection, so each owner supplies its own
        /// reserved set.
        /// </summary>
        internal PlaceholderCollection(string reservedChars)
        {
            _reservedChars = reservedChars;
        }

		/// <summary>
        /// Gets a specific member of the collection.
        /// </summary>
        /// <param name="index">The index of the member to retrieve.</param>
        /// <returns>The CustomPlaceholder item.</returns>
        public CustomPlaceholder this[int index]
		{
			get
			{
                return (CustomPlaceholder)List[index];
			}
		}

        /// <summary>
        /// Adds a range of CustomPlaceholder objects from an array to the collection.
        /// </summary>
        /// <param name="c">An array of CustomPlaceholder objects.</param>
		public void AddRange(CustomPlaceholder[] c)
		{
			// Goes straight to InnerList, so CheckItemBeforeAdding never runs: items may be empty,
			// reserved or duplicate, and one Changed is raised for the whole range.
			InnerList.AddRange(c);
            OnChanged(EventArgs.Empty);
		}

        /// <summary>
        /// Checks whether a placeholder can be inserted into the colleciton.
        /// </summary>
        /// <param name="cph"></param>
        public void CheckItemBeforeAdding(CustomPlaceholder cph)
        {
            // Rules run in this order: empty, reserved, duplicate, then no lookup characters; the
            // first failure throws and nothing is added.
            if (cph.Placeholder == '\0')
                throw new ArgumentException(GaldaZoStrings.errEmptyPlaceholder);
            if (_reservedChars.IndexOf(cph.Placeholder) != -1)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errReservedPlaceholder, cph.Placeholder));
            // Duplicates are found by placeholder character, not by reference, so two separate
            // objects with the same character clash.
            if (Contains(cph.Placeholder))
                throw new Exception(GaldaZoStrings.errDuplicatePlaceholder);
            if (Util.IsStringEmpty(cph.LookupChars))
                throw new Exception(GaldaZoStrings.errLookupCharsWanted);
        }

        /// <summary>
        /// Adds a CustomPlaceholder object to the collection.
        /// </summary>
        /// <param name="cph"></param>
		public void Add(CustomPlaceholder cph)
		{
            CheckItemBeforeAdding(cph);
			// Validation comes before the InnerList write, so a rejected item leaves the list
			// unchanged and raises no event.
			InnerList.Add(cph);
            OnChanged(EventArgs.Empty);
		}

        /// <summary>
        /// Inserts a CustomPlaceholder at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index to insert cph.</param>
        /// <param name="cph">A CustomPlaceholder object.</param>
		public void Insert(int index, CustomPlaceholder cph)
		{
            CheckItemBeforeAdding(cph);
			InnerList.Insert(index, cph);
            OnChanged(EventArgs.Empty);
		}

        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="value">The Object to insert.</param>
        protected override void OnInsert(int index, object value)
        {
            // Reached through the IList interface of CollectionBase, which writes to the list
            // after this hook returns; a throw here cancels that insert.
            base.OnInsert(index, value);
            // By this point the new item is not yet in the list, so the duplicate check compares
            // it only with the existing items.
            CheckItemBeforeAdding((CustomPlaceholder)value);
            // Changed is raised before the item is actually stored, so handlers that read the
            // collection will not see it yet.
            OnChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Specifies whether a CustomPlaceholder object is found within the collection.
        /// </summary>
        /// <param name="placeholder">The value to locate in the CustomPlaceholderCollection.</param>
        /// <returns>true if the value is found in the collection; otherwise, false.</returns>
        public bool Contains(char placeholder)
        {
            // Linear scan; with unique placeholders at most one item can match.
            foreach (CustomPlaceholder cph in InnerList)
            {
                if (cph.Placeholder == placeholder)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the zero-based index of the first occurrence of a CustomPlaceholder object within the CustomPlaceholderCollection.
        /// </summary>
        /// <param name="placeholder">The value to locate in the CustomPlaceholderCollection.</param>
        /// <returns>The zero-based index of the first occurrence of the value parameter within the entire CustomPlaceholderCollection, if found; otherwise -1.</returns>
        public int IndexOf(char placeholder)
        {
            for (int i = 0; i < InnerList.Count; ++i)
            {
                if (((CustomPlaceholder)InnerList[i]).Placeholder == placeholder)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Removes a CustomPlaceholder object from the collection.
        /// </summary>
        /// <param name="placeholder"></param>
        public void Remove(char placeholder)
        {
            // Removes only the first match and raises Changed only when something was removed; an
            // absent character is ignored silently.
            for (int i = 0; i < InnerList.Count; ++i)
            {
                if (((CustomPlaceholder)InnerList[i]).Placeholder == placeholder)
                {
                    InnerList.RemoveAt(i);
                    OnChanged(EventArgs.Empty);
                    return;
                }
            }
        }

        /// <summary>
        /// Copies all the elements of the current CustomPlaceholderCollection to the specified one-dimensional Array starting at the specified destination Array index.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination of the elements copied from CustomPlaceholderCollection.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        public void CopyTo(CustomPlaceholder[] array, int index)
        {
            // Copies the stored references, so items in the array are the same objects as in the
            // collection.
            InnerList.CopyTo(array, index);
        }

        /// <summary>
        /// Get the CustomPlaceholder object in the collection which has a specific placeholder.
        /// </summary>
        /// <param name="placeholder">The placeholder to be looked for.</param>
        /// <returns>null if none is found; Otherwise it would return the CustomPlaceholder object.</returns>
        public CustomPlaceholder GetItem(char placeholder)
        {
            foreach (CustomPlaceholder cph in InnerList)
            {
                if (cph.Placeholder == placeholder)
                    return cph;
            }
            return null;
        }
        
        /// <summary>
        /// Raises the Changed event.
        /// </summary>
        /// <param name="e">A System.EventArgs containing event data.</param>
        protected void OnChanged(EventArgs e)
        {
            // Testing for null first avoids a NullReferenceException when no handler is attached.
            if (null != this.Changed)
                Changed(this, e);
        }
    }
}
