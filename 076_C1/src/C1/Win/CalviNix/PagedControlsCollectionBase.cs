using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters;
using System.ComponentModel;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Base class for paged collections.
	/// </summary>
    [ListBindable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class PagedControlsCollectionBase : IList
	{
		/// <summary>
		/// selectedPage and selectionIdx describe a page held outside owner.Controls while it keeps
		/// its logical index in the collection.
		/// </summary>
		private Control owner = null;
		private Control selectedPage = null;
		private int selectionIdx = -1;
		/// <summary>
		/// This flag is set between SuspendPage/SetHiddenPage and ResumePage/ReleasePage.
		/// </summary>
		private bool moreUpdated = false;

		// exposed for the IDE smartags and designers, paged collections
		// may not be directly exposed to the public programming model.
		protected internal PagedControlsCollectionBase(Control owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Signifies the beginning of a batch update to the collection.
		/// </summary>
		protected internal virtual void BeginUpdate()
		{
		}

		/// <summary>
		/// Signifies the end of a batch update to the collection.
		/// </summary>
		protected internal virtual void EndUpdate()
		{
		}

		// index here has to be mapped to with reference to the suspended pages.
		protected internal void set_page(Control value, int index)
		{
			// A result of -1 means the index names the suspended page, which is not inside
			// owner.Controls.
			int subview = SuspSubviewIndex(index);
			if (subview >= 0)
			{
				// Remove, Add, then SetChildIndex: Add appends at the end, so the index must be
				// restored afterwards to keep the order.
				owner.Controls.RemoveAt(subview);
				owner.Controls.Add(value);
				owner.Controls.SetChildIndex(value, subview);

				return;
			}

			// implies resumed page or special case which is handled that same way.
			// remove previous page and register the new one
			OnPageRemoved(selectedPage, selectionIdx);
			selectedPage = value;
			OnPageAdded(value);
		}

		protected internal Control get_page(int index)
		{
			int idx;
			return PageView(index, out idx);
		}

		protected internal Control Owner
		{
			get { return owner; }
		}

		protected internal abstract Control check_page(object o);
		protected internal abstract void OnPageAdded(Control page);
		protected internal abstract void OnPageRemoved(Control page, int pageIdx);

		#region helper functions to deal with suspended page handling

		private bool HasSuspendedPage()
		{
			if (selectedPage == null)
				return false;

			// A held page counts as suspended unless moreUpdated is set and the page is already
			// back in owner.Controls. This prevents it from being counted twice.
			return !moreUpdated || !owner.Controls.Contains(selectedPage);
		}

		// this is for indexed operations outside the collection and hence
		// the index received takes the suspended item into account (if any)
		private int SuspSubviewIndex(int index)
		{
			if (HasSuspendedPage())
			{
				// When a page is held aside, logical indexes above it are one higher than their
				// Controls index. For example, with the held page at 2, logical 4 maps to Controls
				// index 3.
				if (index == selectionIdx) // index of suspended.
					return -1;

				// have reduce one since the suspended page has an out of collection index
				if (index > selectionIdx)
					return index - 1;
			}

			return index;
		}

		// this is for indexed operations within even the core control collection and hence
		// the index received has to take the suspended item into account (if any)
		private int MoreSubviewIndex(int index)	
		{
			// This is the inverse of SuspSubviewIndex. A Controls index at or after the held slot
			// is moved up by one.
			if (HasSuspendedPage() && (selectionIdx >= 0) && (index >= selectionIdx))
				++index;

			return index;
		}

		private Control PageView(int index, out int subviewIdx)
		{
			subviewIdx = SuspSubviewIndex(index);

			// find the element in the suspended page, if that's where the handle points to
			if (subviewIdx == -1)
				return selectedPage;

			// otherwise a normal subview index, so obtain from the collection (but validate the control type first)
			if (subviewIdx < owner.Controls.Count)
				return check_page(owner.Controls[subviewIdx]);

			// An out-of-range index yields null instead of throwing. get_page, the indexers and
			// Current all inherit this behaviour.
			return null;
		}

		#endregion

		#region methods for internal update, removal etc. that suppress the notifications

		/// <summary>
		///	Notifies the collection that the page will be updated.
		/// </summary>
		/// <param name="page">The page which will be updated.</param>
		/// <param name="more">Whether the page belongs to the "more" page, but not a resume item</param>
		internal void SuspendPage(Control page, bool more)
		{
			check_page(page);
			moreUpdated = true; // getting a valid control out means it's the selected page (resume/more)
		}

		/// <summary>
		///	Notifies the collection that updating the page has completed. A recovery action
		///  								is handled/performed if the update fails though.
		/// </summary>
		/// <param name="page">The page which has completed updating.</param>
		/// <param name="more">Whether the page belongs to the "more" page, but not a resume item</param>
		internal void ResumePage(Control page, bool more)
		{
			Control cp = check_page(page);
			moreUpdated = false;
	
			// When more is true, the held page is released back to its remembered slot. This
			// assumes the page is already in owner.Controls at that point.
			if (more)
			{
				int temp = selectionIdx;
				selectedPage = null;
				selectionIdx = -1;
				// temp keeps the index because selectionIdx is reset before the child index is
				// set.
				owner.Controls.SetChildIndex(cp, temp);
			}
			else
				OnPageAdded(cp);
		}

		// suspends the update of the collection

		/// <summary>
		///	Suspends collection update notifications.
		/// </summary>
		/// <param name="page">The page to suspend notifications for.</param>
		/// <param name="pageIdx">The suspended index.</param>
		/// <param name="more">Whether the page belongs to the "more" page, but not a suspend item</param>
		internal void SetHiddenPage(Control page, int pageIdx, bool more)
		{
			Control cp = check_page(page);
			// Only the more case records the held page. Otherwise just the flag is set, with no
			// index bookkeeping.
			if (more)
			{
				selectedPage = cp;
				selectionIdx = pageIdx;
			}
		
			moreUpdated = true;
		}

		/// <summary>
		///	Resumes collection update notifications.
		/// </summary>
		/// <param name="page">The page to resume notifications for.</param>
		/// <param name="pageIdx">The original index of the page before suspending.</param>
		/// <param name="more">Whether the page belongs to the "more" page, but not a suspend item</param>
		internal void ReleasePage(Control page, int pageIdx, bool more)
		{
			moreUpdated = false;
			if (!more)
				OnPageRemoved(check_page(page), pageIdx);
		}

		#endregion

		#region property/method implementations for IList.

		public bool IsReadOnly
		{
			get { return false; }
		}

		object IList.this[int index]
		{
			get { return get_page(index); }
			set { set_page(check_page(value), index); }
		}

		public void Remove(object value)
		{
			int index = IndexOf(value);
			if(index < 0)
				throw new CalviNixException(UiStrings.ItemNotFoundInCollectionError);

			RemoveAt(index);
		}

		public bool Contains(object value)
		{
			// Null is never contained. The held page counts even though it is outside
			// owner.Controls.
			return value != null &&
				(value == selectedPage || owner.Controls.Contains(value as Control));
		}

		/// <summary>
		/// Searches for the item inside the collection, starting from the beginning of the collection.
		/// </summary>
		/// <param name="value">The value to search for.</param>
		/// <returns>The index of the item or -1 if the item isn't found.</returns>
		public int IndexOf(object value)
		{
			if(value == null)
				return -1;

			// page is in view, so return the suspended index (outside collection)
			if (HasSuspendedPage() && value == selectedPage)
				return selectionIdx;

			// not suspended, search inside collection and compensate index
            return MoreSubviewIndex(owner.Controls.IndexOf(value as Control));
        }

		public bool IsFixedSize
		{
			get { return false; }
		}

		public int Add(object value)
		{
			try
			{
				// regardless of suspension, the control is added (and never suspended)
				// the pages are stored as expected and hence
				owner.Controls.Add(check_page(value));
				// New pages always go to the end of owner.Controls, and the returned index is
				// converted to a logical index.
				return MoreSubviewIndex(owner.Controls.Count - 1);
			}
			catch // hack for handling invalid collection item for controls because it's the easiest way
			{
				// In the designer, an invalid page shows a message and Add returns -1; at run time
				// the exception is rethrown.
				if ((owner is C1DockingTab) && ((C1DockingTab)owner).IsDesignMode)
					System.Windows.Forms.MessageBox.Show(UiStrings.DockingTabPageContainerError);
				else if ((owner is C1OutBar) && ((C1OutBar)owner).IsDesignMode)
					System.Windows.Forms.MessageBox.Show(UiStrings.OutPageContainerError);
				else
					throw;
			}
			return -1;
		}

		/// <summary>
		/// Removes all elements from the <see cref="C1.Win.CalviNix.PagedControlsCollectionBase"/>.
		/// </summary>
		public void Clear()
		{
			BeginUpdate();

			// remove the pending page if in suspended state
			if (selectedPage != null)
			{
				// The held page gets a removal notification of its own, because Controls.Clear
				// never sees it.
				OnPageRemoved(selectedPage, selectionIdx);
				selectedPage = null;
				selectionIdx = -1;
			}

			// clear everything else residing in the collection anyway
			owner.Controls.Clear();

			EndUpdate();
		}
		
		public virtual void Insert(int index, object value)
		{
			try
			{
				// types checked in Controls.Add, which has proper exception messages
				Control page = check_page(value);

				BeginUpdate();
				owner.Controls.Add(page);
				
				// set the child index of it is with in bounds
				if (index >= 0 && index < owner.Controls.Count)
				{
					owner.Controls.SetChildIndex(page, SuspSubviewIndex(index));
					EndUpdate();
				}
				else // or remove and throw an exception otherwise
				{
					owner.Controls.Remove(page);
					EndUpdate();
					throw new ArgumentOutOfRangeException();
				}
			}
			catch // hack for handling invalid collection item for controls because it's the easiest way
			{
				if ((owner is C1DockingTab) && ((C1DockingTab)owner).IsDesignMode)
					System.Windows.Forms.MessageBox.Show(UiStrings.DockingTabPageContainerError);
				else if ((owner is C1OutBar) && ((C1OutBar)owner).IsDesignMode)
					System.Windows.Forms.MessageBox.Show(UiStrings.OutPageContainerError);
				else
					throw;
			}
		}

		public void RemoveAt(int index)
		{
			// with null controls, always remove and re-add to the it's
			// location rather than using the base RemoveAt with collection

			get_page(index); // validity check of index

			// Comparing with selectionIdx is only meaningful while a page is held; with no page
			// held it is -1 and never matches a valid index.
			if (index == selectionIdx)
			{
				OnPageRemoved(selectedPage, selectionIdx);
				selectedPage = null;
				selectionIdx = -1;
			}
			else
				owner.Controls.RemoveAt(SuspSubviewIndex(index));
		}

		/// <summary>
		/// Gets the value that specifies whether the <see cref="PagedControlsCollectionBase"/> is
		/// synchronized.
		/// </summary>
		/// <value>Always false.</value>
		public bool IsSynchronized
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the number of elements contained in the <see cref="C1.Win.CalviNix.PagedControlsCollectionBase"/>.
		/// </summary>
		/// <value>The number of elements contained in the <see cref="C1.Win.CalviNix.PagedControlsCollectionBase"/>.</value>
		public int Count
		{
			// A held page adds one to the count of owner.Controls.
			get { return owner.Controls.Count + (HasSuspendedPage() ? 1 : 0); }
		}

		/// <summary>
		/// Copies the entire <see cref="C1.Win.CalviNix.PagedControlsCollectionBase"/> to a one-dimensional array.
		/// </summary>
		/// <param name="array">The one-dimensional array to copy to.</param>
		/// <param name="index">The zero-based index in array at which copying begins.</param>
		public void CopyTo(System.Array array, int index)
		{
			this.CopyTo(0, array, index, this.Count);
		}

		/// <summary>
		/// Gets the object to be used to synchronize access to the <see cref="C1.Win.CalviNix.PagedControlsCollectionBase"/>.
		/// </summary>
		/// <value>Always null.</value>
		public object SyncRoot
		{
			// Callers must not lock on this, since it is null.
			get { return null; }
		}

		/// <summary>
		/// Gets an enumerator that can iterate through the <see cref="C1.Win.CalviNix.PagedControlsCollectionBase"/>.
		/// </summary>
		/// <returns>An <see cref="System.Collections.IEnumerator"/> for the entire <see cref="C1.Win.CalviNix.PagedControlsCollectionBase"/>.</returns>
		public IEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}
		
		/// <summary>
		/// Copies a range of elements from the <see cref="C1.Win.CalviNix.PagedControlsCollectionBase"/> to a one-dimensional array.
		/// </summary>
		/// <param name="array">The one-dimensional array to copy to.</param>
		public void CopyTo(System.Array array)
		{
			this.CopyTo(0, array, 0, this.Count);
		}

		/// <summary>
		/// Copies a range of elements from the <see cref="C1.Win.CalviNix.PagedControlsCollectionBase"/> to a one-dimensional array.
		/// </summary>
		/// <param name="index">The zero-based index in the source <see cref="C1.Win.CalviNix.PagedControlsCollectionBase"/> at which copying begins.</param>
		/// <param name="array">The one-dimensional array to copy to.</param>
		/// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
		/// <param name="count">The number of elements to copy.</param>
		public void CopyTo(int index, System.Array array, int arrayIndex, int count)
		{
			// There are no bounds checks: indexes past the end copy null into the array.
			for(int i = index; i < index + count; i++)
			{
				array.SetValue(get_page(i), arrayIndex++);
			}
		}

		/// <summary>
		/// Adds the elements of an <see cref="System.Collections.ICollection"/> to the end of the <see cref="C1.Win.CalviNix.PagedControlsCollectionBase"/>.
		/// </summary>
		/// <param name="c">
		/// The <see cref="System.Collections.ICollection"/> whose elements should be added to 
		/// the end of the <see cref="C1.Win.CalviNix.PagedControlsCollectionBase"/>.
		/// </param>
		public void AddRange(ICollection c)
		{
			foreach(object o in c)
				this.Add(o);
		}

		/// <summary>
		/// Removes a range of elements from the <see cref="C1.Win.CalviNix.PagedControlsCollectionBase"/>.
		/// </summary>
		/// <param name="index">The zero-based starting index of the range of elements to remove.</param>
		/// <param name="count">The number of elements to remove.</param>
		public void RemoveRange(int index, int count)
		{
			int limit = index + count - 1;
			// Removing from the highest index down keeps the lower indexes in the range valid
			// while items are removed.
			while(limit >= index)
			{
				RemoveAt(limit);
				--limit;
			}
		}

        /// <summary>
        /// Enumerator for a paged controls collection.
        /// </summary>
		public class Enumerator : IEnumerator
		{
			private PagedControlsCollectionBase owner = null;
			private int idx = -1;

			internal Enumerator(PagedControlsCollectionBase owner)
			{
				this.owner = owner;
			}

			/// <summary>
			/// Resets the enumerator to its initial position,
			/// which is before the first element in the collection.
			/// </summary>
			public void Reset()
			{
				idx = -1;
			}

			/// <summary>
			/// Gets the current element in the collection.
			/// </summary>
			/// <returns>The current element in the collection.</returns>
			public object Current
			{
				// Reading Current before MoveNext, or after it returns false, gives null from
				// get_page instead of throwing.
				get { return owner.get_page(idx); }
			}

			/// <summary>
			/// Advances the enumerator to the next element of the collection.
			/// </summary>
			/// <returns>
			/// <see langword="true"/> if the enumerator was successfully advanced 
			/// to the next element; <see langword="false"/> if the enumerator has 
			/// passed the end of the collection.
			/// </returns>
			public bool MoveNext()
			{
				// Count is read on every step, so adding or removing pages during enumeration
				// shifts what is visited.
				return (++idx) < owner.Count;
			}
		}

		#endregion
	}
}
