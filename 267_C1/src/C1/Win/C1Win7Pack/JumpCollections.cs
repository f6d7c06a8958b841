using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.C1Win7Pack.Design;

namespace C1.Win.C1Win7Pack
{
	/// <summary>
	/// The custom-category items of a <see cref="C1JumpList"/>. Items added are attached to the list, and
	/// every change marks the list modified.
	/// </summary>
	[Editor(typeof(JumpItemCollectionEditor), typeof(UITypeEditor))]
	public class JumpItemCollection : Collection<C1JumpItem>
	{
		private C1JumpList _owner;

		internal JumpItemCollection(C1JumpList owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Adds the items in order.
		/// </summary>
		public void AddRange(C1JumpItem[] items)
		{
			foreach (C1JumpItem item in items)
				Add(item);
		}

		protected override void InsertItem(int index, C1JumpItem item)
		{
			base.InsertItem(index, item);
			item.AttachToList(_owner);
			_owner.MarkModified();
		}

		protected override void SetItem(int index, C1JumpItem item)
		{
			this[index].AttachToList(null);
			base.SetItem(index, item);
			item.AttachToList(_owner);
			_owner.MarkModified();
		}

		protected override void RemoveItem(int index)
		{
			this[index].AttachToList(null);
			base.RemoveItem(index);
			_owner.MarkModified();
		}

		protected override void ClearItems()
		{
			foreach (C1JumpItem item in this)
				item.AttachToList(null);
			base.ClearItems();
			_owner.MarkModified();
		}
	}

	/// <summary>
	/// The tasks of a <see cref="C1JumpList"/>. Tasks added are attached to the list, and every change
	/// marks the list modified.
	/// </summary>
	[Editor(typeof(JumpTaskCollectionEditor), typeof(UITypeEditor))]
	public class JumpTaskCollection : Collection<C1JumpTask>
	{
		private C1JumpList _owner;

		internal JumpTaskCollection(C1JumpList owner)
		{
			_owner = owner;
		}

		protected override void InsertItem(int index, C1JumpTask item)
		{
			base.InsertItem(index, item);
			item.SetOwner(_owner);
			_owner.MarkModified();
		}

		protected override void SetItem(int index, C1JumpTask item)
		{
			this[index].SetOwner(null);
			base.SetItem(index, item);
			item.SetOwner(_owner);
			_owner.MarkModified();
		}

		protected override void RemoveItem(int index)
		{
			this[index].SetOwner(null);
			base.RemoveItem(index);
			_owner.MarkModified();
		}

		protected override void ClearItems()
		{
			foreach (C1JumpTask item in this)
				item.SetOwner(null);
			base.ClearItems();
			_owner.MarkModified();
		}
	}
}
