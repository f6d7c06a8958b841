using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Collections;
using C1.Web.UI.Collections;

namespace C1.Web.UI.Controls.C1ComboBox
{
	/// <summary>
	/// Collection class that contains <see cref="C1ComboBoxItem"/> objects.
	/// </summary>
	public class C1ComboBoxItemCollection : C1ObservableItemCollection<C1ComboBox, C1ComboBoxItem>
	{

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ComboBoxItemCollection"/> class.
		/// </summary>
		/// <param name="owner">The owner of t current instance.</param>
		public C1ComboBoxItemCollection(C1ComboBox owner)
			: base(owner)
		{
		}

		#endregion

		#region Properties
		/// <summary>
		/// Gets a value indicating whether <see cref="C1ComboBox"/> collection is empty.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return this.Count <= 0;
			}
		}

		/// <summary>
		/// Gets or sets indexes of the selected items.
		/// </summary>
		public ArrayList SelectedIndices
		{
			get
			{
				ArrayList result = new ArrayList();
				// Collects the indices of items whose Selected reads true.
				foreach(C1ComboBoxItem listItem in Items)
				{
					if (listItem.Selected)
					{						
						result.Add(listItem.Index);
					}
				}
				// The item whose text matches the owner's current text also counts as selected;
				// the list is re-sorted after adding it so indices stay in ascending order.
				C1ComboBoxItem listItem1 = Owner.FindItemByText(Owner.Text);
				if (listItem1 != null)
				{
					int index = listItem1.Index;
					if (!result.Contains(index))
					{
						result.Add(listItem1.Index);
						result.Sort();
					}
				}
				// An empty selection is reported as a single -1, never as an empty list.
				if(result.Count == 0)
				{
					result.Add(-1);
				}
				return result;
			}
			set
			{
				// Assigning replaces the selection: everything is cleared first, then the listed
				// indices are selected.
				InternalClearSelection();
				C1ComboBoxItem item;
				foreach (int i in value)
				{
					// keep last item as template.
					if ((i >= 0) && (i < (Items.Count - 1)))
					{
						item = Items[i];
						item.Selected = true;
					}
				}

			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Removes all list items.
		/// </summary>
		public void Clear()
		{
			ClearItems();
		}

		/// <summary>
		/// Adds a list item to the <see cref="C1ComboBoxItemCollection"/>.
		/// </summary>
		/// <param name="child"><see cref="C1ComboBoxItem"/> to be added to the collection.</param>
		public void Add(C1ComboBoxItem child)
		{
			// Null items are ignored rather than added.
			if (child != null)
			{
				Insert(this.Count, child);
			}
		}

		/// <summary>
		/// Inserts a specified <see cref="C1ComboBoxItem"/> to the collection, at a specific index.
		/// </summary>
		/// <param name="index">Position of the list item into the collection.</param>
		/// <param name="child"><see cref="C1ComboBoxItem"/> to be inserted at the specified position.</param>
		public void Insert(int index, C1ComboBoxItem child)
		{
			// The owner is set before insertion, so the item can reach its combo box from the
			// moment it is in the collection.
			child.SetParent(Owner);
			// In an empty collection the item always goes to position 0, whatever index was given.
			if (Count == 0)
			{
				InsertItem(0, child);
				return;
			}
			InsertItem(index, child);
		}
		/// <summary>
		/// Remove the specified <see cref="C1ComboBoxItem"/> from the collection.
		/// </summary>
		/// <param name="child"><see cref="C1ComboBoxItem"/> to be removed from the collection.</param>
		public void Remove(C1ComboBoxItem child)
		{
			// An item not in the collection gives index -1, which is passed on to RemoveItem.
			RemoveAt(IndexOf(child));
		}

		/// <summary>
		/// Remove the specified <see cref="C1ComboBoxItem"/> from the collection.
		/// </summary>
		/// <param name="index">Index of the item to be removed.</param>
		public void RemoveAt(int index)
		{
			RemoveItem(index);
		}
		/// <summary>
		/// Deselects all items in the <see cref="C1ComboBoxItemCollection"/>.
		/// </summary>
		internal void InternalClearSelection()
		{
			foreach (C1ComboBoxItem item in Items)
			{
				item.Selected = false;
			}
		}

		/// <summary>
		/// Returns an array containing selected items.
		/// </summary>
		/// <returns>A <see cref="C1ComboBoxItem"/> array containing selected items.</returns>
		internal C1ComboBoxItem[] GetSelectedItems()
		{
			C1ComboBoxItem[] items = new C1ComboBoxItem[] { };

			foreach (C1ComboBoxItem item in Items)
			{
				if (item.Selected)
				{
					// Grows the array one slot at a time, so the result is always exactly as long
					// as the number of selected items, and empty when none are.
					Array.Resize(ref items, items.Length + 1);
					items[items.Length - 1] = item;
				}
			}
			return items;
		}

		/// <summary>
		/// Sorts first level items of current collection
		/// using the specified comparer.
		/// </summary>
		/// <param name="comparer">The <see cref="IComparer"/> to use for the sorting.</param>
		internal void Sort(IComparer comparer)
		{
			// Copies items out first so the collection can be cleared and refilled in sorted
			// order.
			ArrayList list = new ArrayList(Items.Count);

			foreach (C1ComboBoxItem item in Items)
				list.Add(item);

			// Without a comparer, the items' IComparable implementation is used, which sorts by
			// Text per the owner's Sort settings.
			if (comparer == null)
				list.Sort();
			else
				list.Sort(comparer);

			Clear();

			foreach (C1ComboBoxItem item in list)
				Items.Add(item);
		}

		/// <summary>
		/// Sorts first level items of current collection.
		/// </summary>
		internal void Sort()
		{
			Sort(null);
		}

		/// <summary>
		/// Turns a list of property tables from JSON into new items; a null list gives an empty
		/// result. Created items have no owner until added to a collection.
		/// </summary>
		internal static ArrayList CrateCollectionFromJson(ArrayList list)
		{
			ArrayList resultCol = new ArrayList();

			if (list == null)
			{
				return resultCol;
			}

			C1ComboBoxItem listItem;

			// Every entry must be a Hashtable, otherwise the cast in the loop throws.
			foreach (Hashtable itemProperties in list)
			{
				listItem = new C1ComboBoxItem();
				listItem.AssignProperties(itemProperties);
				resultCol.Add(listItem);
			}
			return resultCol;
		}
		#endregion
	}
}
