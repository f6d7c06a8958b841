using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Represents the collection of <see cref="WorkWeek"/> objects.
	/// </summary>
	[ListBindable(false)]
	public class WorkWeekCollection : BindingList<WorkWeek>
	{
		#region fields

		private Schedule _schedule;

		#endregion

		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="WorkWeekCollection"/> class.
		/// </summary>
		public WorkWeekCollection()
		{ }

		#endregion

		#region internal members

		internal void SaveToXml(XmlWriter writer, string name)
		{
			// When the collection is empty, no wrapper element is written at all.
			if (Count > 0)
			{
				writer.WriteStartElement(name);
				foreach (WorkWeek workWeek in Items)
				{
					workWeek.SaveToXml(writer, "workWeek");
				}
				writer.WriteEndElement();
			}
		}

		internal void LoadFromXml(XmlNode node)
		{
			// Clear goes through ClearItems, so the weeks it removes are detached from the
			// schedule before the loaded ones are added.
			this.Clear();
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element
					&& child.Name == "workWeek")
				{
					WorkWeek workWeek = new WorkWeek();
					workWeek.LoadFromXml(child);
					// Add goes through InsertItem, which attaches the current schedule to each
					// loaded week.
					this.Add(workWeek);
				}
			}
		}

		#endregion

		#region public members

		/// <summary>
		/// Searches the collection for the <see cref="WorkWeek"/> with the specified name.
		/// Performs case-sensitive search.
		/// </summary>
		/// <param name="name">The name of <see cref="WorkWeek"/> to search for.</param>
		/// <returns>If successful, <see cref="WorkWeek"/> with the specified name,
		/// otherwise <b>null</b>.</returns>
		public WorkWeek Search(string name)
		{
			// The comparison is ordinal and case-sensitive, and the first match wins when names
			// are duplicated.
			IList<WorkWeek> list = Items;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Name == name)
					return list[i];
			}
			return null;
		}

		/// <summary>
		/// Returns the index of the first occurrence of the <see cref="WorkWeek"/> with
		/// the specified name. Performs case-sensitive search.
		/// </summary>
		/// <param name="name">The name of <see cref="WorkWeek"/> to search for.</param>
		/// <returns>The zero-based index of the first occurrence of <see cref="WorkWeek"/>
		/// in the collection.</returns>
		public int IndexOf(string name)
		{
			IList<WorkWeek> list = Items;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Name == name)
					return i;
			}
			return -1;
		}

		#region overrides

		/// <summary>
		/// Inserts an element into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="newItem">The <see cref="WorkWeek"/> to insert.</param>
		protected override void InsertItem(int index, WorkWeek newItem)
		{
			// The owner is set before insertion so that list-change listeners already see an
			// attached week.
			newItem.SetSchedule(_schedule);
			base.InsertItem(index, newItem);
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be set.</param>
		/// <param name="newItem">The new value for the element at the specified index.</param>
		protected override void SetItem(int index, WorkWeek newItem)
		{
			WorkWeek oldItem = this.Items[index];
			// Assigning the same instance is a no-op; without this check, the final line would
			// detach a week that is still in the list.
			if (!object.ReferenceEquals(oldItem, newItem))
			{
				newItem.SetSchedule(_schedule);
				base.SetItem(index, newItem);
				oldItem.SetSchedule(null);
			}
		}

		/// <summary>
		/// Removes item at specified index from collection.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			// The item is captured before removal, because the index no longer refers to it
			// afterwards.
			WorkWeek item = this.Items[index];
			base.RemoveItem(index);
			item.SetSchedule(null);
		}

		/// <summary>
		/// Removes all items from colleciton.
		/// </summary>
		protected override void ClearItems()
		{
			// A snapshot is taken because the base clear empties Items, and the removed weeks must
			// still be detached afterwards.
			WorkWeek[] items = new WorkWeek[this.Count];
			this.Items.CopyTo(items, 0);
			base.ClearItems();
			for (int i = 0; i < items.Length; i++)
			{
				items[i].SetSchedule(null);
			}
		}

		#endregion

		#endregion

		#region internal members

		internal void SetSchedule(Schedule schedule)
		{
			// The schedule is pushed down to existing weeks so that weeks added earlier pick up
			// the new owner.
			_schedule = schedule;
			foreach (WorkWeek workWeek in Items)
			{
				workWeek.SetSchedule(schedule);
			}
		}

		internal string CreateDefaultName()
		{
			// Counting starts at 1 and returns the first formatted name not already in use, so the
			// loop always ends once a free number is found.
			for (int i = 1; ; i++)
			{
				string name = string.Format(Strings.WorkTime.WorkWeekDefaultName, i);
				bool found = true;
				foreach (WorkWeek workWeek in this)
				{
					if (workWeek.Name == name)
					{
						found = false;
						break;
					}
				}
				if (found)
					return name;
			}
		}

		#endregion
	}
}
