/*
 * Starts editing a single item in three phases: a pre-edit hook whose exceptions become a
 * canceled-action exception, then preparing the item for editing, then a post-edit hook.
 */
using System;

namespace C1.Data
{
	class BeginEditAction : RowItemAction
	{
		internal BeginEditAction(DataItem dataItem, ResizeMode mode)
			: base(dataItem, mode)
		{
		}
		internal override RowAction CreateAction(RowsetBase owner, DataItem dataItem, int index, ResizeMode mode)
		{
			// No action is created without an item, since every phase works on it.
			if (dataItem == null)
				return null;
			return new BeginEditAction(dataItem, mode);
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
					this.item.OnPreBeginEdit();
					return;
				}
				catch (Exception ex)
				{
					throw DataActionCanceledException.a(this.rowset.GetClientTable(), null, ex);
				}
			case ResizeMode.Process:
				this.item.PrepareForEdit();
				return;
			case ResizeMode.After:
				this.item.OnPostBeginEdit();
				return;
			default:
				return;
			}
		}		
	}

}
