using System;
using System.Collections;
using System.Web.UI;

namespace C1.Web.UI.Controls.C1MultiPage
{
	/// <summary>
	/// Represents a collection of the <see cref="C1PageView"/> objects in a <see cref="C1MultiPage"/> control.
	/// </summary>
	public class C1PageViewCollection : ControlCollection, IList
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1PageViewCollection"/> class.
		/// </summary>
		/// <param name="owner">An object that represents the multi page.</param>
		public C1PageViewCollection(C1MultiPage owner) : base(owner)
		{
		}

		#region IList Members

		int IList.Add(object value)
		{
			// Every IList entry point except Clear and RemoveAt runs this check first, so a
			// non-C1PageView throws before the collection changes.
			this.EnsurePageView(value);
			base.Add((Control)value);
			// Returns the new Count, which is the added view's index plus one, not the index
			// itself.
			return this.Count;
		}

		void IList.Clear()
		{
			base.Clear();
		}

		bool IList.Contains(object value)
		{
			this.EnsurePageView(value);
			return this.Contains((Control)value);
		}

		int IList.IndexOf(object value)
		{
			this.EnsurePageView(value);
			return this.IndexOf((Control)value);
		}

		void IList.Insert(int index, object value)
		{
			this.EnsurePageView(value);
			// This calls the base AddAt directly, so unlike the public AddAt it does not shift the
			// owner's SelectedIndex.
			base.AddAt(index, (Control)value);
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool IList.IsReadOnly
		{
			get { return false; }
		}

		void IList.Remove(object value)
		{
			this.EnsurePageView(value);
			base.Remove((Control)value);
		}

		void IList.RemoveAt(int index)
		{
			base.RemoveAt(index);
		}

		/// <summary>
		/// Gets or sets <see cref="C1PageView"/> in specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the item to get or set.</param>
		public new C1PageView this[int index]
		{
			get { return (C1PageView)base[index]; }
		}

		object IList.this[int index]
		{
			get { return base[index]; }
			// The setter discards the value, so indexed assignment through IList never replaces a
			// page view.
			set { }
		}

		#endregion

		/// <summary>
		/// Adds an item to the end of the collection.
		/// </summary>
		/// <param name="child">The <see cref="C1PageView"/> controls to add to the collection.</param>
		public override void Add(Control child)
		{
			this.EnsurePageView(child);
			base.Add(child);
		}

		/// <summary>
		/// Inserts an item into the collection at a specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the child <see cref="C1PageView"/> should be inserted.</param>
		/// <param name="child">The <see cref="C1PageView"/> controls to add to the collection.</param>
		public override void AddAt(int index, Control child)
		{
			this.EnsurePageView(child);
			base.AddAt(index, child);

			C1MultiPage multiPage = this.MultiPage;
			int selectedIndex = multiPage.SelectedIndex;

			// Inserting at or before the selected view pushes it one place right; bumping the
			// index keeps the same view selected. Example: selected 2, insert at 1, selected
			// becomes 3.
			if (index <= selectedIndex)
				multiPage.SelectedIndex = selectedIndex + 1;
		}

		/// <summary>
		/// Removes all objects from the collection.
		/// </summary>
		public override void Clear()
		{
			base.Clear();

			C1MultiPage multiPage = this.MultiPage;
			multiPage.SelectedIndex = -1;
		}

		/// <summary>
		/// Removes the specified item from the collection.
		/// </summary>
		/// <param name="value">The <see cref="C1PageView" /> object to remove from the collection.</param>
		public override void Remove(Control value)
		{
			// The index has to be read before removal, because afterwards IndexOf no longer finds
			// the view.
			int index = this.IndexOf(value);
			int selected = this.MultiPage.SelectedIndex;
			if (index >= 0)
				base.RemoveAt(index);
			this.AjustIndex(index, selected);
		}

		/// <summary>
		/// Removes the child control at the specified index from the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the item to remove from the <see cref="C1PageViewCollection"/> collection.</param>
		public override void RemoveAt(int index)
		{
			int selected = this.MultiPage.SelectedIndex;
			base.RemoveAt(index);
			this.AjustIndex(index, selected);
		}

		/// <summary>
		/// The selection is read before the removal: afterwards a stored index past the new end
		/// reads as 0.
		/// </summary>
		private void AjustIndex(int index, int selected)
		{
			C1MultiPage multiPage = this.MultiPage;

			// An index of -1 means the control was not in the collection, so the selection is left
			// as it is.
			if (index < 0 || index > this.Count)
				return;
			if (selected >= 0)
			{
				// Removing a view before the selected one shifts it left by one; removing the
				// selected last view moves selection to the new last view, or -1 when the
				// collection is now empty.
				if (index < selected)
					multiPage.SelectedIndex = selected - 1;
				else if (index == selected && this.Count <= selected)
					multiPage.SelectedIndex = this.Count - 1;
			}
		}

		internal C1MultiPage MultiPage
		{
			get
			{
				return (C1MultiPage)this.Owner;
			}
		}

		internal void EnsurePageView(object child)
		{
			// Besides checking the type, this stamps the owner on the view, which Index and
			// Selected rely on.
			if(!(child is C1PageView))
				throw new Exception("Child can only be a C1PageView control.");
			((C1PageView)child).Owner = MultiPage;
		}
	}
}
