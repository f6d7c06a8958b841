/*
 * Queues pending synchronization actions, each pairing a source map row with a collection item and
 * recording which side started the change. It also keeps a nesting counter for deferred processing
 * and a separate three-step state for a reset. Reset is never queued as an action; NotifyReset
 * instead empties the queue and marks the reset Pending, and callers then report when processing
 * has started and when it has finished. Lookups scan the queue in order and return the first entry
 * matching by reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.MisaVia
{
	// This class keeps the pending synchronization actions between a source implementing IList
	// and the collection of BaseObject items, together with the processing state of a reset.
	internal class SyncBatchInfo
	{
		/// <summary>
		/// Queues an action started by the source side. A Reset action returns null and adds
		/// nothing.
		/// </summary>
		public SyncActionItem AddSourceAction(ActionEnum action, ItemsMapTableRow sourceItemMap, BasePersistableObject collectionItem)
		{
			if (action == ActionEnum.Reset)
			{
				return null;
			}

			SyncActionItem item = new SyncActionItem();
			item.InitiatorIsCollection = false;
			item.Action = action;
			item.CollectionItem = collectionItem;
			item.SourceItemMap = sourceItemMap;

			ActionItems.Add(item);

			return item;
		}

		/// <summary>
		/// Queues an action started by the collection side. As with the source side, a Reset action
		/// is ignored.
		/// </summary>
		public SyncActionItem AddCollectionAction(ActionEnum action, BasePersistableObject collectionItem, ItemsMapTableRow sourceItemMap)
		{
			if (action == ActionEnum.Reset)
			{
				return null;
			}

			SyncActionItem item = new SyncActionItem();
			item.InitiatorIsCollection = true;
			item.Action = action;
			item.CollectionItem = collectionItem;
			item.SourceItemMap = sourceItemMap;

			ActionItems.Add(item);

			return item;
		}

		// This method exists to substitute data map in case of switch event receiving from CollectionChanged event handler
		// to walk around the problem of exceptions in CollectionChanged
		public void NotifyCorrespondence(BasePersistableObject collectionItem, ItemsMapTableRow sourceItemMap)
		{
			// Merges the first entry holding this item with the first entry holding this row into
			// a single pairing.
			if ((collectionItem == null) || (sourceItemMap == null))
			{
				return;
			}

			int
				colIdx = -1,
				rowIdx = -1;
			for (int i = 0; i < ActionItems.Count && (colIdx < 0 || rowIdx < 0); i++)
			{
				SyncActionItem item = ActionItems[i];
				if (colIdx < 0)
				{
					if (item.CollectionItem == collectionItem)
					{
						colIdx = i;
					}
				}
				if (rowIdx < 0)
				{
					if (item.SourceItemMap == sourceItemMap)
					{
						rowIdx = i;
					}
				}
			}
			// For example, if the item is in entry 2 and the row in entry 0, entry 2 takes the row
			// and entry 0 is dropped. If only the row is found, that entry takes the item. Equal
			// indices, meaning the same entry or no match at all, leave the queue unchanged.
			if (colIdx != rowIdx)
			{
				// Swap right record
				if (colIdx >= 0)
				{
					// Collection first
					ActionItems[colIdx].SourceItemMap = sourceItemMap;
					if (rowIdx >= 0)
					{
						// Duplicated correspondence - remove the map's one
						ActionItems.RemoveAt(rowIdx);
					}
				}
				else
				{
					// Second is map
					if (rowIdx >= 0)
					{
						ActionItems[rowIdx].CollectionItem = collectionItem;
					}
				}
			}

		}

		public SyncActionItem GetActionItemForCollectionItem(BasePersistableObject collectionItem)
		{
			if (collectionItem == null)
			{
				return null;
			}

			for (int i = 0; i < ActionItems.Count; i++)
			{
				if (ActionItems[i].CollectionItem == collectionItem)
				{
					return ActionItems[i];
				}
			}
			return null;
		}

		public SyncActionItem GetActionItemForSourceItemMap(ItemsMapTableRow sourceItemMap)
		{
			if (sourceItemMap == null)
			{
				return null;
			}

			for (int i = 0; i < ActionItems.Count; i++)
			{
				if (ActionItems[i].SourceItemMap == sourceItemMap)
				{
					return ActionItems[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Deferral nests: two starts need two finishes before IsDeferred becomes false.
		/// </summary>
		public void StartDeferredState()
		{
			_deferProcessingState++;
		}

		/// <summary>
		/// Returns true once the counter reaches zero. Extra calls never push it below zero and
		/// keep returning true.
		/// </summary>
		public bool FinishDeferredState()
		{
			if (_deferProcessingState > 0)
			{
				_deferProcessingState--;
			}
			return (_deferProcessingState == 0);
		}

		public bool IsDeferred
		{
			get
			{
				return _deferProcessingState > 0;
			}
		}

		public void Clear()
		{
			ActionItems.Clear();
		}

		public int Count
		{
			get
			{
				return ActionItems.Count;
			}
		}

		/// <summary>
		/// The index must lie between 0 and Count - 1, or the list indexer throws.
		/// </summary>
		public SyncActionItem GetItemAt(int index)
		{
			return ActionItems[index];
		}

		/// <summary>
		/// Matches by reference, because SyncActionItem does not override Equals.
		/// </summary>
		public bool RemoveActionItem(SyncActionItem item)
		{
			return ActionItems.Remove(item);
		}

		public ProcessingStateEnum ResetState
		{
			get
			{
				return processingState;
			}
		}

		/// <summary>
		/// Pending actions are discarded because the reset supersedes them.
		/// </summary>
		public void NotifyReset()
		{
			ActionItems.Clear();
			processingState = ProcessingStateEnum.Pending;
		}
		public void ResetProcessingStarted()
		{
			processingState = ProcessingStateEnum.Processing;
		}
		public void ResetProcessingFinished()
		{
			processingState = ProcessingStateEnum.Finished;
		}

		// Arrangement link actions - source - collection item
		private List<SyncActionItem> ActionItems
		{
			get
			{
				return _actionItems;
			}
		}
		// Action link source - collection item
		private readonly List<SyncActionItem> _actionItems = new List<SyncActionItem>();
		/// <summary>
		/// Starts as Finished, so no reset is pending until NotifyReset is called.
		/// </summary>
		private ProcessingStateEnum processingState = ProcessingStateEnum.Finished;

		private int _deferProcessingState = 0;

		#region ** public types
		
		/// <summary>
		/// One queued action, created with Action None and ProcessingState Pending until its fields
		/// are set.
		/// </summary>
		public class SyncActionItem
		{
			private BasePersistableObject item;
			private ActionEnum action = ActionEnum.None;
			private ItemsMapTableRow mapRow;
			private ProcessingStateEnum stateOfProcessing = ProcessingStateEnum.Pending;
			// IEnumerable - initiator of event
			private bool initiatorIsCollection = false;

			public ActionEnum Action
			{
				get
				{
					return action;
				}
				set
				{
					action = value;
				}
			}

			public BasePersistableObject CollectionItem
			{
				get
				{
					return item;
				}
				set
				{
					item = value;
				}
			}

			public ItemsMapTableRow SourceItemMap
			{
				get
				{
					return mapRow;
				}
				set
				{
					mapRow = value;
				}
			}

			public ProcessingStateEnum ProcessingState
			{
				get
				{
					return stateOfProcessing;
				}
				set
				{
					stateOfProcessing = value;
				}
			}

			public bool InitiatorIsCollection
			{
				get
				{
					return initiatorIsCollection;
				}
				set { 
					initiatorIsCollection = value;
				}
			}
		}

		public enum ActionEnum
		{
			None,
			Add,
			Change,
			Delete,
			Reset
		}
		public enum ProcessingStateEnum
		{
			Pending,
			Processing,
			Finished
		}

		#endregion
	}
}
