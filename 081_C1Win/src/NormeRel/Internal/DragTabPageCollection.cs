/*
 * Holds the pages of a DragTabControl in order and keeps the control in step with them. Each
 * insert, replace or clear adds or removes the page controls on the owner and calls its
 * ItemsChanged to rebuild the tab row. Move reorders a page without those child-control steps,
 * through a flag the insert and remove hooks check, then calls ItemsChanged once. Remove also
 * moves the selection to a nearby visible page.
 */
namespace C1.Win.NormeRel.Internal
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.Reflection;
				
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class DragTabPageCollection : CollectionBase
	{
		DragTabControl _owner;
		bool _moving;

		internal DragTabPageCollection(DragTabControl owner)
		{
			_owner = owner;
		}

		public DragTabPage this[int index]
		{
			get { return (DragTabPage)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(DragTabPage page)
		{
			return List.IndexOf(page);
		}

		public int Add(string text)
		{
			return Add(new DragTabPage(text));
		}

		public int Add(DragTabPage page)
		{
			return List.Add(page);
		}

		public void Insert(int index, DragTabPage page)
		{
			// Unlike Add, Insert rejects a page that is already in the list.
			if (IndexOf(page) > -1)
			{
				throw new ArgumentException("page is already a member of the tab");
			}
			List.Insert(index, page);
		}

		public void Remove(DragTabPage page)
		{
			int selectedIndex = _owner.SelectedIndex;
			List.Remove(page);
			// Picks the nearest visible page at or before the old selected index; failing that,
			// the first visible page after it.
			selectedIndex = Math.Min(selectedIndex, Count - 1);
			for (int i = selectedIndex; i > -1; i--)
			{
				if (this[i].TabVisible)
				{
					_owner.SelectedIndex = i;
					return;
				}
			}
			for (int i = Math.Max(selectedIndex, 0); i < Count; i++)
			{
				if (this[i].TabVisible)
				{
					_owner.SelectedIndex = i;
					return;
				}
			}
		}

		public void Move(DragTabPage page, int index)
		{
			// While set, the page stays a child of the owner and the hooks skip ItemsChanged
			// during the remove and re-insert.
			_moving = true;
			List.Remove(page);
			List.Insert(index, page);
			_moving = false;
			_owner.ItemsChanged();
		}

		public DragTabPage Find(object tag)
		{
			foreach (DragTabPage page in this)
			{
				if (object.Equals(tag, page.Tag))
				{
					return page;
				}
			}
			return null;
		}

		protected override void OnClear()
		{
			base.OnClear();
			foreach (DragTabPage page in this)
			{
				_owner.Controls.Remove(page);
			}
			_owner.ItemsChanged();
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			if (!_moving)
			{
				DragTabPage page = (DragTabPage)value;
				_owner.Controls.Add(page);
				_owner.ItemsChanged();
			}
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			if (!_moving)
			{
				_owner.ItemsChanged();
				DragTabPage page = (DragTabPage)value;
				_owner.Controls.Remove(page);
				// If the removed page was selected, the page now at its index, or the last one, is
				// selected.
				index = Math.Min(Count - 1, index);
				if (index > -1 && object.ReferenceEquals(page, _owner.SelectedTab))
				{
					_owner.SelectedIndex = index;
				}
			}
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			_owner.Controls.Remove((DragTabPage)oldValue);
			_owner.Controls.Add((DragTabPage)newValue);
			_owner.ItemsChanged();
		}
	}
}
