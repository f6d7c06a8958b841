using System;
using System.Collections.ObjectModel;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Represents the ordered collection of groups.
	/// </summary>
	public class GroupModelCollection : Collection<BaseGroup>
	{
		#region ListChanged
		/// <summary>
		/// A public delegate field rather than an event, so internal code can also assign or invoke
		/// it directly.
		/// </summary>
		internal EventHandler ListChanged;

		/// <summary>
		/// Invokes the <see cref="ListChanged"/> handler.
		/// </summary>
		/// <param name="e">Event args.</param>
		protected virtual void OnListChanged(EventArgs e)
		{
			if (this.ListChanged != null)
				this.ListChanged(this, e);
		}

		private void OnListChanged()
		{
			this.OnListChanged(EventArgs.Empty);
		}

		#region overrides
		/// <summary>
		/// Inserts an element into the <see cref="GroupModelCollection"/> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="item">The object to insert.</param>
		protected override void InsertItem(int index, BaseGroup item)
		{
			// Every mutation notifies after the base change, so handlers always see the updated
			// list.
			base.InsertItem(index, item);
			OnListChanged();
		}

		/// <summary>
		/// Removes the element at the specified index of the <see cref="GroupModelCollection"/>.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			OnListChanged();
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="item">The new value for the element at the specified index.</param>
		protected override void SetItem(int index, BaseGroup item)
		{
			base.SetItem(index, item);
			OnListChanged();
		}

		/// <summary>
		/// Removes all elements from the <see cref="GroupModelCollection"/>.
		/// </summary>
		protected override void ClearItems()
		{
			// Clear notifies once even when the collection was already empty.
			base.ClearItems();
			OnListChanged();
		}
		#endregion
		#endregion
	}
}
