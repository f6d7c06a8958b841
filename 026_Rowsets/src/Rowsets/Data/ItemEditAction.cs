/*
 * Marks an item for modification on its first change, in three phases: a pre-change hook whose
 * failure becomes a canceled-action exception, then the marking itself, then a post-change hook.
 */
using System;

namespace C1.Data
{
	class ItemEditAction : RowItemAction
	{
		internal ItemEditAction(DataItem dataItem, ResizeMode mode)
			: base(dataItem, mode)
		{
		}
		internal override RowAction CreateAction(RowsetBase owner, DataItem dataItem, int index, ResizeMode mode)
		{
			if (dataItem == null)
				return null;
			return new ItemEditAction(dataItem, mode);
		}
		internal override bool MatchesRelation(RowLink link)
		{
			return link.IsReadOnly();
		}
		internal override void Apply()
		{
			// A read-only rowset makes every phase do nothing, so no hooks fire and the item is
			// never marked.
			if (this.rowset.IsReadOnly())
				return;

			switch (this.phase)
			{
			case ResizeMode.Before:
				try
				{
					this.item.OnPreFirstChange();
					return;
				}
				catch (Exception ex)
				{
					throw DataActionCanceledException.a(this.rowset.GetClientTable(), null, ex);
				}
			case ResizeMode.Process:
				this.item.MarkForModification();
				return;
			case ResizeMode.After:
				this.item.OnPostFirstChange();
				return;
			default:
				return;
			}
		}
	}
}
