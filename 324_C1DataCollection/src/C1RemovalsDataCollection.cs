/*
 * Hides items the user removes from a wrapped source until the removals are committed or undone.
 * Removed items are kept as source indexes in a sorted set. A view index becomes a source index by
 * skipping the removals at or below it, and a source index becomes a view index by subtracting the
 * removals below it. Remove calls only record indexes and raise Remove events on this collection.
 * CommitChangesAsync later deletes the items from the source, and UndoChangesAsync brings them
 * back as Add events. Source change events are translated: stored removals are shifted to follow
 * the source, and events are re-raised in view coordinates without the hidden items.
 */
using C1.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
	/// <summary>
	/// A data collection keeping track of removed items so the user still sees a consistent collection when items are removed asynchronously.
	/// </summary>
	internal class C1RemovalsDataCollection<T> : C1WrapDataCollection<T> where T : class
	{
		/// <summary>
		/// Source indexes of items hidden from the view but still present in the source, kept in
		/// ascending order so the index scans can stop early.
		/// </summary>
		private SortedSet<int> _removals = new SortedSet<int>();
		/// <summary>
		/// One permit, so only one CommitChangesAsync runs at a time.
		/// </summary>
		private SemaphoreSlim _commitSemaphore = new SemaphoreSlim(1);

		public C1RemovalsDataCollection(IEnumerable source) : base(source)
		{
		}

		#region IC1AsyncCollection<T>/IList<T>/ICollection<T> implementation

		public override int Count => base.Count - _removals.Count;

		public override T this[int index] => base[GetSourceIndex(index)];

		private int GetSourceIndex(int index) => GetSourceIndex(index, _removals);

		/// <summary>
		/// Walks the removals in ascending order, and each one at or below the running index pushes
		/// the index one further. With removals {1,3} and view index 2: removal 1 gives 3, removal
		/// 3 gives 4, so the result is 4. Any ascending sequence works, which lets RemoveRangeAsync
		/// pass a snapshot.
		/// </summary>
		private static int GetSourceIndex(int index, IEnumerable<int> removals)
		{
			foreach(var r in removals)
			{
				if (r > index)
					break;
				index++;
			}
			return index;
		}

		private int GetIndex(int sourceIndex)
		{
			// Counts removals strictly below sourceIndex; with removals {1,3}, source 4 maps to
			// view 2. Source index 0 and below have no removals beneath them, and GetViewBetween
			// throws when the upper bound is below the lower one.
			return sourceIndex <= 0 ? sourceIndex : sourceIndex - _removals.GetViewBetween(0, sourceIndex - 1).Count;
		}

		/// <summary>
		/// An item whose source slot is pending removal reports -1, as if it were absent.
		/// </summary>
		public override int IndexOf(T item)
		{
			var index = base.IndexOf(item);
			if (index >= 0 && !_removals.Contains(index))
			{
				return GetIndex(index);
			}
			return -1;
		}

		/// <summary>
		/// Removal only marks an index, so the source is not asked whether it can remove anything
		/// until commit.
		/// </summary>
		public override bool CanRemove(int index) => true;
		public override bool CanRemoveRange(int index, int count) => true;

		/// <summary>
		/// The index is recorded before the event is raised, so handlers already see the reduced
		/// Count. The event carries the view index, and the method waits for the handlers'
		/// deferrals.
		/// </summary>
		public override async Task RemoveAsync(int index, CancellationToken cancellationToken)
		{
			var sourceIndex = GetSourceIndex(index);
			var item = Source[sourceIndex];
			if (item == null)
				throw new Exception("Unexpected null item found in RemoveAsync method of C1RemovalsDataCollection.");
			_removals.Add(sourceIndex);

			NotifyCollectionChangedDeferralsAwaiter notifyCollectionChange = NotifyCollectionChangedAsyncEventArgs.Create(
				NotifyCollectionChangedAction.Remove,
				item,
				index,
				cancellationToken);
			OnCollectionChanged(this, notifyCollectionChange.EventArgs);

			await notifyCollectionChange.WaitDeferralsAsync();
		}

		public override async Task RemoveRangeAsync(int index, int count, CancellationToken cancellationToken = default)
		{
			// Start and end are the source indexes of the first and last view items in the range.
			// With a count of zero the end falls below the start, and GetViewBetween throws.
			var removalsStart = GetSourceIndex(index);
			var removalsEnd = GetSourceIndex(index + count - 1);
			// The snapshot holds only the earlier removals inside the span. The item list is
			// evaluated lazily, so it must not see the indexes added by the loop below. With start
			// 2 and snapshot {3}, item 1 maps to source 3, which is skipped to give source 4.
			var sourceremovals = _removals.GetViewBetween(removalsStart, removalsEnd).ToArray();
			var items = new C1DelegateList<T>(count, i => Source[GetSourceIndex(removalsStart + i, sourceremovals)]);

			// Steps through source indexes from the start, skipping already-hidden ones, until
			// count new indexes have been hidden.
			var j = 0;
			var srcIndex = removalsStart;
			while(j < count)
			{
				if (_removals.Contains(srcIndex))
				{
					srcIndex++;
					continue;
				}

				_removals.Add(srcIndex);
				srcIndex++;
				j++;
			}

			NotifyCollectionChangedDeferralsAwaiter notifyCollectionChange = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove,
				items,
				index,
				cancellationToken);
			OnCollectionChanged(this, notifyCollectionChange.EventArgs);

			await notifyCollectionChange.WaitDeferralsAsync();
		}

		/// <summary>
		/// View bounds are turned into source bounds, so the load can include hidden items that
		/// stay invisible.
		/// </summary>
		public override Task LoadAsync(int? fromIndex = null, int? toIndex = null, CancellationToken cancellationToken = default)
		{
			if (fromIndex.HasValue) fromIndex = GetSourceIndex(fromIndex.Value);
			if (toIndex.HasValue) toIndex = GetSourceIndex(toIndex.Value);

			return base.LoadAsync(fromIndex, toIndex, cancellationToken);
		}

		/// <summary>
		/// Hidden items are filtered out, and each remaining item is reported at its view index.
		/// </summary>
		public override IEnumerable<ILoadedItem<T>> GetLoadedItems(int? fromIndex = null, int? toIndex = null)
		{
			if(fromIndex.HasValue)fromIndex = GetSourceIndex(fromIndex.Value);
			if (toIndex.HasValue) toIndex = GetSourceIndex(toIndex.Value);

			foreach (var item in base.GetLoadedItems(fromIndex, toIndex))
			{
				if(!_removals.Contains(item.Index))
				{
					yield return new LoadedItem<T>(GetIndex(item.Index), item.Item);
				}
			}
		}

		#endregion IC1AsyncCollection<T>/IList<T>/ICollection<T> implementation

		#region source events

		/// <summary>
		/// With no removals, view and source indexes match, so events pass through unchanged.
		/// Otherwise each case takes a deferral, adjusts the stored removals, raises a translated
		/// event and then completes the deferral.
		/// </summary>
		[SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
		protected override async void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (_removals.Count == 0)
			{
				base.OnSourceCollectionChanged(sender, e);
				return;
			}

			var t = e.Action;
			AsyncEventArgsDeferral deferral;

			switch (t)
			{
				case NotifyCollectionChangedAction.Add:
				deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
				{
					try
					{
						// Source.Count already includes the new items, so this is the last index
						// that existed before the insert. Removals from the insertion point onward
						// shift up by the number of items added. Working in reverse avoids
						// collisions: with {2,3} and one item inserted at 2, 3 becomes 4 before 2
						// becomes 3.
						var maxSourceIndex = Source.Count - e.NewItems.Count - 1;
						if (e.NewStartingIndex <= maxSourceIndex)
						{
							foreach (var r in _removals.GetViewBetween(e.NewStartingIndex, maxSourceIndex).ToArray().Reverse())
							{
								_removals.Remove(r);
								_removals.Add(r + e.NewItems.Count);
							}
						}

						// The index is computed after the shift, so it counts only the hidden
						// items before the insertion point.
						NotifyCollectionChangedDeferralsAwaiter notifyCollectionChange = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add,
							e.NewItems,
							GetIndex(e.NewStartingIndex),
							deferral.CancellationToken);
						OnCollectionChanged(this, notifyCollectionChange.EventArgs);
						await notifyCollectionChange.WaitDeferralsAsync();
					}
					catch (Exception exception)
					{
						deferral.Complete(exception);
					}
					finally
					{
						deferral.Complete(null);
					}
				}
					break;

				case NotifyCollectionChangedAction.Remove:
				deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
				{
					try
					{
						// The view index is taken before the set changes. The source has already
						// shrunk, so the last old index is Count plus the number of removed items
						// minus one. Hidden indexes inside the removed block are dropped, and
						// those after it shift down.
						var removalIndex = GetIndex(e.OldStartingIndex);
						var removalSourceStart = e.OldStartingIndex;
						var removalSourceEnd = e.OldStartingIndex + e.OldItems.Count - 1;
						var removalSourceMoveStart = e.OldStartingIndex + e.OldItems.Count;
						var removalSourceMoveEnd = Source.Count + e.OldItems.Count - 1;

						var removals = _removals.GetViewBetween(removalSourceStart, removalSourceEnd).ToList();
						var moved = removalSourceMoveStart > removalSourceMoveEnd ? Array.Empty<int>() : _removals.GetViewBetween(removalSourceMoveStart, removalSourceMoveEnd).ToArray();

						foreach (var removed in removals)
						{
							_removals.Remove(removed);
						}

						// All moved indexes are taken out before any is re-added, so a shifted
						// value never clashes with one not yet moved.
						foreach (var removal in moved)
						{
							_removals.Remove(removal);
						}

						foreach (var removal in moved)
						{
							_removals.Add(removal - e.OldItems.Count);
						}

						// The event is raised only if some removed item was visible. The lazy list
						// skips hidden positions: with start 4, three items and removals {5}, it
						// has two entries, which map to old items 0 and 2.
						if (e.OldItems.Count - removals.Count > 0)
						{
							NotifyCollectionChangedDeferralsAwaiter notifyCollectionChange = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove,
									new C1DelegateList<object>(
										() => e.OldItems.Count - removals.Count,
										i =>
										{
											foreach (var removal in removals)
											{
												if ((removal - e.OldStartingIndex) > i) break;
												i++;
											}

											return e.OldItems[i];
										}),
									removalIndex,
									deferral.CancellationToken);
							OnCollectionChanged(this, notifyCollectionChange.EventArgs);
							await notifyCollectionChange.WaitDeferralsAsync();
						}
					}
					catch (Exception exception)
					{
						deferral.Complete(exception);
					}
					finally
					{
						deferral.Complete(null);
					}
				}
					break;

				case NotifyCollectionChangedAction.Replace:
				deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
				{
					try
					{
						// Hidden indexes inside the replaced range are cleared, so every new item
						// shows. The old-item list again leaves out the items that were hidden.
						var removals = e.OldItems.Count > 0 ? _removals.GetViewBetween(e.OldStartingIndex, e.OldStartingIndex + e.OldItems.Count - 1).ToList() : new List<int>();
						foreach (var removed in removals)
						{
							_removals.Remove(removed);
						}

						if (e.NewItems.Count > 0 || e.OldItems.Count - removals.Count > 0)
						{
							NotifyCollectionChangedDeferralsAwaiter notifyCollectionChange = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace,
									e.NewItems,
									new C1DelegateList<object>(
										() => e.OldItems.Count - removals.Count,
										i =>
										{
											foreach (var removal in removals)
											{
												if ((removal - e.OldStartingIndex) > i) break;
												i++;
											}
											return e.OldItems[i];
										}),
									GetIndex(e.NewStartingIndex),
									deferral.CancellationToken);
							OnCollectionChanged(this, notifyCollectionChange.EventArgs);
							await notifyCollectionChange.WaitDeferralsAsync();
						}
					}
					catch (Exception exception)
					{
						deferral.Complete(exception);
					}
					finally
					{
						deferral.Complete(null);
					}
				}
					break;

				case NotifyCollectionChangedAction.Move:
				deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
				{
					try
					{
						// Both view indexes are taken before the set changes. Hidden indexes
						// inside the moved block are dropped.
						var to = GetIndex(e.NewStartingIndex);
						var add = GetIndex(e.OldStartingIndex);

						var removals = _removals.GetViewBetween(e.OldStartingIndex, e.OldStartingIndex + e.OldItems.Count - 1).ToList();
						foreach (var removed in removals)
						{
							_removals.Remove(removed);
						}

						// Items between the old and new positions shift opposite to the move.
						// Moving two items from 1 to 5 gives span 3..5 with delta -2. Moving them
						// from 5 to 1 gives span 1..4 with delta +2, which is applied in reverse
						// so no values collide.
						var dstart = Math.Min(e.OldStartingIndex + e.OldItems.Count, e.NewStartingIndex);
						var dend = Math.Max(e.NewStartingIndex, e.OldStartingIndex - 1);
						var delta = e.OldItems.Count * (-Math.Sign(e.NewStartingIndex - e.OldStartingIndex));
						var affected = _removals.GetViewBetween(dstart, dend).ToList();

						if (delta > 0)
						{
							foreach (var removal in Enumerable.Reverse(affected))
							{
								_removals.Remove(removal);
								_removals.Add(removal + delta);
							}
						}
						else
						{
							foreach (var removal in affected)
							{
								_removals.Remove(removal);
								_removals.Add(removal + delta);
							}
						}

						// Visible moved items are reported with the view destination followed by
						// the view origin.
						if (e.OldItems.Count - removals.Count > 0)
						{
							var notifyCollectionChange = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move,
									new C1DelegateList<object>(
										() => e.OldItems.Count - removals.Count,
										i =>
										{
											foreach (var removal in removals)
											{
												if ((removal - e.OldStartingIndex) > i) break;
												i++;
											}
											return e.OldItems[i];
										}),
									to,
									add,
									deferral.CancellationToken);
							OnCollectionChanged(this, notifyCollectionChange.EventArgs);
							await notifyCollectionChange.WaitDeferralsAsync();
						}
					}
					catch (Exception exception)
					{
						deferral.Complete(exception);
					}
					finally
					{
						deferral.Complete(null);
					}
				}
					break;

				case NotifyCollectionChangedAction.Reset:
					// Pending removals refer to source indexes that no longer hold, so they are dropped.
					_removals.Clear();
					base.OnSourceCollectionChanged(sender, e);
					break;
			}
		}

		#endregion source events

		#region removal feature

		/// <summary>
		/// True while any removal is pending.
		/// </summary>
		public bool HasChanges => _removals.Count > 0;

		/// <summary>
		/// Items are deleted from the source in descending index order, so each deletion leaves the
		/// lower pending indexes valid. Each index leaves the set only after its source removal
		/// finishes. Source notifications are held back during the loop. Afterwards only the
		/// non-Remove notifications are raised, because listeners were already told of the
		/// removals.
		/// </summary>
		public async Task CommitChangesAsync(CancellationToken cancellationToken = default)
		{
			await _commitSemaphore.WaitAsync(cancellationToken);
			try
			{
				using (var context = SuppressSourceNotifications())
				{
					foreach (var removal in _removals.Reverse().ToArray())
					{
						await base.RemoveAsync(removal, cancellationToken);
						_removals.Remove(removal);
					}

					await context.RaiseNotificationsAsync(context.Notifications.Where(n => n.Item2.Action != NotifyCollectionChangedAction.Remove), cancellationToken);
				}
			}
			finally
			{
				_commitSemaphore.Release();
			}
		}

		/// <summary>
		/// Works in descending order, dropping each index before computing its view position, so
		/// every item is re-added where it belongs. With {1,3}, source 3 returns at view 2 and then
		/// source 1 returns at view 1.
		/// </summary>
		public async Task UndoChangesAsync(CancellationToken cancellationToken = default)
		{
			foreach (var removal in _removals.Reverse().ToArray())
			{
				var item = Source[removal];
				_removals.Remove(removal);

				NotifyCollectionChangedDeferralsAwaiter notifyCollectionChange = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add,
					item,
					GetIndex(removal),
					cancellationToken);
				OnCollectionChanged(this, notifyCollectionChange.EventArgs);

				await notifyCollectionChange.WaitDeferralsAsync();
			}
		}

		#endregion

		/// <summary>
		/// Releases the removal set when disposing; the base class then disposes its own state.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_removals = null;
			}
			base.Dispose(disposing);
		}
	}
}
