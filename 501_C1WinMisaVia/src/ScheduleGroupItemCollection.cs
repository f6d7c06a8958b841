using System;
using System.Linq;
using C1.MisaVia;

namespace C1.Win.MisaVia
{
	/// <summary>
	/// Represents the collection of <see cref="ScheduleGroupItem"/> objects.
	/// </summary>
	public class ScheduleGroupItemCollection : C1ObservableCollection<ScheduleGroupItem>
	{
		/// <summary>
		/// Gets the <see cref="ScheduleGroupItem"/> object with the specified index.
		/// </summary>
		public ScheduleGroupItem this[int index]
		{
			get
			{
				// Negative indexes are not range-checked here and fall through to the base
				// indexer; an index at or past Count returns null.
				if (index < this.Count)
					return base[index];
				return null;
			}
		}

		/// <summary>
		/// Gets the <see cref="ScheduleGroupItem"/> object with the specified owner.
		/// </summary>
		public ScheduleGroupItem this[object owner]
		{
			get
			{
				foreach (ScheduleGroupItem item in this.Items)
				{
					// Compared by reference, so an equal but distinct owner finds nothing; the
					// first match wins when owners repeat, and null is returned if none matches.
					if ((object)item.Owner == owner)
						return item;
				}
				return null;
			}
		}
	}
}
