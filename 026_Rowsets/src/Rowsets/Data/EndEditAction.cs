/*
 * Commits an item's edit in three phases: a pre-end hook, a commit, and a post-end hook. In the
 * Before phase, Prepare first adds a dependent child action for each client constraint validator,
 * then chains another Before action for the item.
 */
using System;

namespace C1.Data
{
	class EndEditAction : RowItemAction
	{
		internal EndEditAction(DataItem dataItem, ResizeMode mode)
			: base(dataItem, mode)
		{
		}
		internal override RowAction CreateAction(RowsetBase owner, DataItem dataItem, int index, ResizeMode mode)
		{
			if (dataItem == null)
				return null;
			return new EndEditAction(dataItem, mode);
		}
		internal override void Prepare()
		{
			if (this.phase != ResizeMode.Before)
				return;

			// Without client constraints, only the chain step runs.
			if (this.rowset.GetClientConstraints() != null)
			{
				foreach (ConstraintValidator validator in this.rowset.GetClientConstraints().c())
				{
					DependentAction action = new DependentAction(this.item, validator, ResizeMode.Before);
					base.AddChild(action, true, true);
				}
			}
			base.ChainAction(this.item.Rowset, this.item, -1, ResizeMode.Before, true, true);
		}
		internal override bool MatchesRelation(RowLink link)
		{
			return true;
		}
		internal override void Apply()
		{
			// A null or empty modified-field set counts as no changes, so both hooks get false
			// when nothing was edited.
			bool hasChanges = (this.item.ModifiedFields != null) && (this.item.ModifiedFields.Count != 0);
			switch (this.phase)
			{
			case ResizeMode.Before:
				try
				{
					this.item.OnPreEndEdit(hasChanges);
				}
				catch (Exception ex)
				{
					throw DataActionCanceledException.a(this.rowset.GetClientTable(), null, ex);
				}
				break;

			case ResizeMode.Process:
				this.item.CommitEdit(this.item.Rowset, this.item, null);
				break;

			case ResizeMode.After:
				this.item.OnPostEndEdit(hasChanges);
				break;
			}
		}		
	}

}
