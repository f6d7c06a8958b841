/*
 * Presents a control's child Controls as an IList of pages, plus at most one hidden page kept
 * outside Controls that still counts at its recorded position. List indices skip over that pending
 * page: shiftIndexToInternal and shiftIndexFromInternal convert between list positions and
 * Controls positions, and reads, inserts and removals go through them. HidePage and SuspendPage
 * set an updating flag, and ShowPage and ResumePage clear it, so a page still inside Controls
 * during that window is not counted twice. Subclasses supply check_page to validate items and
 * OnPageAdded/OnPageRemoved to react to changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.CalviNix
{
	[ListBindable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class PagedControlsCollectionBase : IList
	{
		private Control owner;
		/// <summary>
		/// The pending page kept out of owner.Controls. pageIndex is its list position, and -1 when
		/// there is none.
		/// </summary>
		private Control page;
		/// <summary>
		/// True between a hide or suspend and the matching show or resume.
		/// </summary>
		private bool updating;
		private readonly object syncRoot = new object();
		private int pageIndex = -1;

		protected internal abstract Control check_page(object o);
		protected internal abstract void OnPageAdded(Control page);
		protected internal abstract void OnPageRemoved(Control page, int pageIdx);

		protected internal PagedControlsCollectionBase(Control owner)
		{
			this.owner = owner;
		}

		protected internal virtual void BeginUpdate()
		{
		}

		protected internal virtual void EndUpdate()
		{
		}

		protected internal void set_page(Control value, int index)
		{
			// A position backed by Controls is replaced in place: the old child is removed, and
			// the new one is appended and then moved back to the same child index. Otherwise the
			// pending page is swapped, and pageIndex is kept.
			int i = shiftIndexToInternal(index);
			if (i >= 0)
			{
				owner.Controls.RemoveAt(i);
				owner.Controls.Add(value);
				owner.Controls.SetChildIndex(value, i);
				resync();
			}
			else
			{
				OnPageRemoved(page, pageIndex);
				page = value;
				OnPageAdded(value);
			}
		}

		protected internal Control get_page(int index)
		{
			int internalIndex;
			return find_page(index, out internalIndex);
		}

		protected internal Control Owner
		{
			get { return owner; }
		}

		private bool hasPendingPage
		{
			// A null page means there is none. While updating, a page still present in Controls is
			// not pending, so Count and the index shifts do not count it twice.
			get
			{
				if (page == null)
					return false;
				return !updating || !owner.Controls.Contains(page);
			}
		}

		private int shiftIndexToInternal(int index)
		{
			// Example: with the pending page at 2, list index 2 gives -1 (the pending page), 3
			// gives Controls index 2, and 1 stays 1.
			if (hasPendingPage)
			{
				if (index == pageIndex)
					return -1;
				if (index > pageIndex)
					return index - 1;
			}
			return index;
		}

		private int shiftIndexFromInternal(int index)
		{
			// The inverse of shiftIndexToInternal. With the pending page at 2, Controls index 2
			// becomes list index 3. A not-found -1 stays -1 because it is below any valid
			// pageIndex.
			if (hasPendingPage && pageIndex >= 0 && index >= pageIndex)
				index++;
			return index;
		}

		private Control find_page(int index, out int internalIndex)
		{
			internalIndex = shiftIndexToInternal(index);
			if (internalIndex == -1)
				return page;
			// Indices past the end return null.
			if (internalIndex < owner.Controls.Count)
				return check_page(owner.Controls[internalIndex]);
			return null;
		}

		private void resync()
		{
			if (owner is IRefreshable)
				((IRefreshable)owner).Refresh();
		}

		internal void SuspendPage(Control value, bool arg)
		{
			// Only validates the page and enters updating mode; the pending record is unchanged.
			check_page(value);
			updating = true;
		}

		internal void ResumePage(Control value, bool arg)
		{
			Control p = check_page(value);
			updating = false;
			if (arg)
			{
				// Drops the pending record and moves the control back to the position it held. The
				// check and move are repeated once in case the first move did not land on prevIdx.
				int prevIdx = pageIndex;
				page = null;
				pageIndex = -1;
				// move page to specified index
				if (owner.Controls.GetChildIndex(p) != prevIdx)
					owner.Controls.SetChildIndex(p, prevIdx);
				if (owner.Controls.GetChildIndex(p) != prevIdx)
					owner.Controls.SetChildIndex(p, prevIdx);
				resync();
			}
			else
				OnPageAdded(p);
		}

		internal void HidePage(Control value, int index, bool cond)
		{
			Control p = check_page(value);
			// The page is recorded as pending at index only when cond is set; updating mode is
			// entered either way.
			if (cond)
			{
				page = p;
				pageIndex = index;
			}
			updating = true;
		}

		internal void ShowPage(Control value, int index, bool arg)
		{
			updating = false;
			// Without arg, subclasses are told the page was removed; the pending record is left as
			// it is.
			if (!arg)
				OnPageRemoved(check_page(value), index);
		}

		public bool IsReadOnly { get { return false; } }

		object IList.this[int index]
		{
			get { return get_page(index); }
			set { set_page(check_page(value), index); }
		}

		public void Remove(object value)
		{
			int i = IndexOf(value);
			if (i < 0)
				throw new C1.Win.CalviNix.CalviNixException(C1.Win.CalviNix.Localization.Strings.ObjectNotInCollection);
			RemoveAt(i);
		}

		public bool Contains(object value)
		{
			// The pending page matches even while updating. A value that is not a Control becomes
			// null for the Controls check.
			return value != null && (value == page || owner.Controls.Contains(value as Control));
		}

		public int IndexOf(object value)
		{
			if (value == null)
				return -1;
			if (this.hasPendingPage && page == value)
				return pageIndex;
			// A value not found in Controls gives -1, which the shift leaves as -1.
			return shiftIndexFromInternal(owner.Controls.IndexOf(value as Control));
		}

		public bool IsFixedSize
		{
			get { return false; }
		}

		public int Add(object value)
		{
			try 
			{
			owner.Controls.Add(check_page(value));
			resync();
			// The new control is appended to Controls. Example: three controls and a pending page
			// at 1 give internal index 3 and list index 4.
			return shiftIndexFromInternal(owner.Controls.Count - 1);
			}
			catch
			{
				// Any failure in the try block, including one from check_page, is shown as a
				// message box in design mode for C1DockingTab or C1OutBar owners, and Add returns
				// -1. Elsewhere the exception is rethrown.
				if (owner is C1DockingTab && ((C1DockingTab)owner).IsInDesignMode)
					MessageBox.Show(C1.Win.CalviNix.Localization.Strings.DockingTabInvalidTabPageType);
				else if (owner is C1OutBar && ((C1OutBar)owner).IsDesignMode)
					MessageBox.Show(C1.Win.CalviNix.Localization.Strings.OnlyOutPagesInOutPages);
				else
					throw;
			}
			return -1;
		}

		public virtual void Clear()
		{
			// BeginUpdate and EndUpdate are empty hooks here that subclasses may override to
			// bracket the clear.
			BeginUpdate();
			if (page != null)
			{
				// The pending page is reported as removed and forgotten before Controls is
				// emptied.
				OnPageRemoved(page, pageIndex);
				page = null;
				pageIndex = -1;
			}
			owner.Controls.Clear();
			resync();
			EndUpdate();
		}

		public virtual void Insert(int index, object value)
		{
			try
			{
				Control c = check_page(value);

				owner.Controls.Add(c);
				int currentIndexOfNewPage = owner.Controls.IndexOf(c);
				// The range check uses the count after the add, so an index equal to the old count
				// appends. An out-of-range index undoes the add before throwing.
				if (index >= 0 && index < owner.Controls.Count)
				{
					owner.Controls.SetChildIndex(c, shiftIndexToInternal(index));
					resync();
				}
				else
				{
					owner.Controls.Remove(c);
					resync();
					throw new ArgumentOutOfRangeException();
				}
			}
			catch
			{
				// Handled the same way as in Add, including the ArgumentOutOfRangeException thrown
				// above.
				if (owner is C1DockingTab && ((C1DockingTab)owner).IsInDesignMode)
					MessageBox.Show(C1.Win.CalviNix.Localization.Strings.DockingTabInvalidTabPageType);
				else if (owner is C1OutBar && ((C1OutBar)owner).IsDesignMode)
					MessageBox.Show(C1.Win.CalviNix.Localization.Strings.OnlyOutPagesInOutPages);
				else
					throw;
			}
		}

		public virtual void RemoveAt(int index)
		{
			get_page(index);
			// The pending page is not in Controls, so it is removed by dropping its record and
			// notifying subclasses.
			if (index == pageIndex)
			{
				OnPageRemoved(page, pageIndex);
				page = null;
				pageIndex = -1;
			} 
			else
			{
				owner.Controls.RemoveAt(shiftIndexToInternal(index));
				resync();
			}
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public int Count
		{
			// Adds one for a pending page.
			get { return owner.Controls.Count + (hasPendingPage ? 1 : 0); }
		}

		public void CopyTo(Array array, int index)
		{
			// Copies every item, starting at array position index.
			CopyTo(0, array, index, Count);
		}

		public object SyncRoot
		{
			get { return syncRoot; }
		}

		public IEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}

		public void CopyTo(Array array)
		{
			CopyTo(0, array, 0, this.Count);
		}

		public void CopyTo(int index, Array array, int arrayIndex, int count)
		{
			// Each item is fetched through get_page, so the pending page appears at its list
			// position.
			for (int i = index; i < index + count; i++)
				array.SetValue(get_page(i), arrayIndex++);
		}

		/// <summary>
		/// Add a range of items to the collection.
		/// </summary>
		/// <param name="c">An ICollection containing the items to be added to the collection.</param>
		public void AddRange(ICollection c)
		{
			foreach (object o in c)
				Add(o);
		}

		/// <summary>
		/// Removes a range of items from the collection.
		/// </summary>
		/// <param name="index">The index of the first item in the range to remove.</param>
		/// <param name="count">The number of items to remove.</param>
		public void RemoveRange(int index, int count)
		{
			// Removing from the highest index down keeps the lower indices of the range valid as
			// items shift.
			for (int i = index + count - 1; i >= index; i--)
				RemoveAt(i);
		}

		/// <summary>
		/// Reads the live collection through get_page on each Current, with no snapshot. The index
		/// starts before the first item, and MoveNext increments it before comparing with Count.
		/// </summary>
		public class Enumerator : IEnumerator
		{
			private PagedControlsCollectionBase pages;
			private int index = -1;

			internal Enumerator(PagedControlsCollectionBase c)
			{
				pages = c;
			}

			public void Reset()
			{
				index = -1;
			}

			public object Current
			{
				get { return pages.get_page(index); }
			}

			public bool MoveNext()
			{
				return ++index < pages.Count;
			}
		}
	}
}
