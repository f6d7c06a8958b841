/*
 * Cancels an item's pending edit in three phases: a pre-cancel hook whose failure becomes a
 * canceled-action exception, then a rollback of the item's changes, then a post-cancel hook.
 */
using System;

namespace C1.Data
{
	class CancelEditAction : RowItemAction
	{
		internal CancelEditAction(DataItem dataItem, ResizeMode mode)
			: base(dataItem, mode)
		{
		}
		internal override RowAction CreateAction(RowsetBase owner, DataItem dataItem, int index, ResizeMode mode)
		{
			if (dataItem == null)
				return null;
			return new CancelEditAction(dataItem, mode);
		}
		internal override bool MatchesRelation(RowLink link)
		{
			return true;
		}
		internal override void Apply()
		{
			switch (this.phase)
			{
			case ResizeMode.Before:
				try
				{
					this.item.OnPreCancelEdit();
					return;
				}
				catch (Exception ex)
				{
					throw DataActionCanceledException.a(this.rowset.GetClientTable(), null, ex);
				}
			case ResizeMode.Process:
				// The rollback gets the item's own rowset rather than this action's rowset field.
				this.item.RollbackEdit(this.item.Rowset, this.item, null);
				return;
			case ResizeMode.After:
				this.item.OnPostCancelEdit();
				return;
			default:
				return;
			}
		}		
	}

}
