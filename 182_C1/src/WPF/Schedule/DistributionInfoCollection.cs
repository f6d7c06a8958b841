/*
 * Expands distribution entries into a per-element lookup. GetWorkingInfo snapshots the collection
 * into a WorkingInfo list whose constructor sorts the entries and fills one slot per element index
 * up to the highest ElementIndex. GetElementDistribution then answers for any element, including
 * indexes past the last slot that the last entry still reaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace C1.WPF.Schedule
{
	public class DistributionInfoCollection : ObservableCollection<DistributionInfo>
	{
		internal WorkingInfo GetWorkingInfo()
		{
			return new WorkingInfo(this);
		}

		internal class WorkingInfo : List<DistributionInfo>
		{
			private readonly DistributionInfoCollection _baseCollection;

			public WorkingInfo(DistributionInfoCollection baseCollection)
			{
				if (baseCollection == null)
					throw new ArgumentNullException("baseCollection");
				_baseCollection = baseCollection;
				Build();
			}

			public DistributionInfo GetElementDistribution(int elementIndex)
			{
				if (Count == 0)
					return null;

				// Slots inside the list may hold null where no entry covers them. Past the end, a
				// negative Propagate on the last entry covers every index. For example, with Count
				// 4 and Propagate 2, indexes 4 and 5 return the last entry and index 6 returns
				// null.
				if (elementIndex < Count)
				{
					return this[elementIndex];
				}
				else
				{
					DistributionInfo lastItem = this[Count - 1];
					if (lastItem.Propagate < 0 || elementIndex < Count + lastItem.Propagate)
					{
						return lastItem;
					}
				}
				
				return null;
			}

			private DistributionInfoCollection BaseCollection
			{
				get { return _baseCollection; }
			}

			private void Build()
			{
				List<DistributionInfo> calc = new List<DistributionInfo>(BaseCollection.Count);
				this.Clear();
				if (BaseCollection.Count > 0)
				{
					calc.AddRange(BaseCollection);
					calc.Sort(ItemComparison);

					DistributionInfo last = calc[calc.Count - 1];
					for (int i = 0; i <= last.ElementIndex; i++)
						Add(null);

					int end = last.ElementIndex;
					this[end] = last;

					// Each entry fills from its own index for Propagate + 1 slots, cut off at the
					// next entry. For example, A at 0 with Propagate 1 and B at 3 give slots A, A,
					// null, B. A negative Propagate fills all the way to the next entry.
					for (int i = calc.Count - 2; i >= 0; i--)
					{
						DistributionInfo item = calc[i];
						int index = item.ElementIndex;
						// With duplicate indexes, the entry later in the collection is placed
						// first, so earlier duplicates are skipped.
						if (index != end)
						{
							int propEnd;
							if (item.Propagate >= 0)
								propEnd = Math.Min(end, index + item.Propagate + 1);
							else
								propEnd = end;
							for (int j = index; j < propEnd; j++)
								this[j] = item;
							end = index;
						}
					}
				}
			}

			int ItemComparison(DistributionInfo x, DistributionInfo y)
			{
				// Ties keep their collection order.
				int rez = x.ElementIndex - y.ElementIndex;
				if (rez == 0)
					rez = BaseCollection.IndexOf(x) - BaseCollection.IndexOf(y);
				return rez;
			}
		}
	}

	public class DistributionInfo
	{
		int? _row = null;
		int? _column = null;
		int _rowSpan = 1;
		int _columnSpan = 1;
		int _elementIndex;
		int _propagate;

		public int ElementIndex
		{
			get { return _elementIndex; }
			set { _elementIndex = value; }
		}

		public int? Row
		{
			get { return _row; }
			set { _row = value; }
		}

		public int? Column
		{
			get { return _column; }
			set { _column = value; }
		}

		public int RowSpan
		{
			get { return _rowSpan; }
			set { _rowSpan = value; }
		}

		public int ColumnSpan
		{
			get { return _columnSpan; }
			set { _columnSpan = value; }
		}

		public int Propagate
		{
			get { return _propagate; }
			set { _propagate = value; }
		}
	}
}
