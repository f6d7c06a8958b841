using System;

namespace C1.Data
{
	/// <summary>
	/// Begins the edit of a row: the row's OnPreBeginEdit, the row and its child rows put in
	/// edit mode, then OnPostBeginEdit; the related rows take part too. Ported from
	/// 026_Rowsets' BeginEditAction to the data actions of this engine (phases Pre, Main, Post
	/// given by the rowsets' AttachReferences); called from DataItem.BeginEditCore.
	/// </summary>
	internal class BeginEditOperation : DataItemAction
	{
		internal BeginEditOperation(DataItem item, ChangeReason kind) : base(item, kind)
		{
		}

		internal override DataAction CreateChild(RowsetBase rowset, DataItem item, int index, ChangeReason kind)
		{
			if (item == null)
				return null;
			return new BeginEditOperation(item, kind);
		}

		internal override bool Accepts(RowBinding binding)
		{
			return true;
		}

		internal override void Perform()
		{
			switch (this.ActionKind)
			{
				case ChangeReason.Pre:
					try
					{
						this.Target.OnPreBeginEdit();
					}
					catch (Exception ex)
					{
						// A failing pre-edit hook cancels the whole begin-edit action.
						throw DataActionCanceledException.Create(this.TargetRowset.GetExtendedTable(), null, ex);
					}
					return;
				case ChangeReason.Main:
					this.Target.StartEditing();
					return;
				case ChangeReason.Post:
					this.Target.OnPostBeginEdit();
					return;
			}
		}
	}

	/// <summary>
	/// Ends the edit of a row: OnPreEndEdit, the proposed values committed (EndEditCore), then
	/// OnPostEndEdit, each told whether fields were changed. Ported from 026_Rowsets'
	/// EndEditAction; called from DataItem's EndEdit.
	/// </summary>
	internal class EndEditOperation : DataItemAction
	{
		internal EndEditOperation(DataItem item, ChangeReason kind) : base(item, kind)
		{
		}

		internal override DataAction CreateChild(RowsetBase rowset, DataItem item, int index, ChangeReason kind)
		{
			if (item == null)
				return null;
			return new EndEditOperation(item, kind);
		}

		internal override bool Accepts(RowBinding binding)
		{
			return true;
		}

		internal override void Perform()
		{
			bool hasChanges = this.Target.ModifiedFields != null && this.Target.ModifiedFields.Count != 0;
			switch (this.ActionKind)
			{
				case ChangeReason.Pre:
					try
					{
						this.Target.OnPreEndEdit(hasChanges);
					}
					catch (Exception ex)
					{
						throw DataActionCanceledException.Create(this.TargetRowset.GetExtendedTable(), null, ex);
					}
					return;
				case ChangeReason.Main:
					this.Target.EndEditCore(this.Target.Rowset, this.Target, null);
					return;
				case ChangeReason.Post:
					this.Target.OnPostEndEdit(hasChanges);
					return;
			}
		}
	}

	/// <summary>
	/// Cancels the edit of a row: OnPreCancelEdit, the pending values discarded (CancelEditCore),
	/// then OnPostCancelEdit. Ported from 026_Rowsets' CancelEditAction; called from DataItem's
	/// CancelEdit.
	/// </summary>
	internal class CancelEditOperation : DataItemAction
	{
		internal CancelEditOperation(DataItem item, ChangeReason kind) : base(item, kind)
		{
		}

		internal override DataAction CreateChild(RowsetBase rowset, DataItem item, int index, ChangeReason kind)
		{
			if (item == null)
				return null;
			return new CancelEditOperation(item, kind);
		}

		internal override bool Accepts(RowBinding binding)
		{
			return true;
		}

		internal override void Perform()
		{
			switch (this.ActionKind)
			{
				case ChangeReason.Pre:
					try
					{
						this.Target.OnPreCancelEdit();
					}
					catch (Exception ex)
					{
						// An exception from this hook cancels the cancel-edit action itself.
						throw DataActionCanceledException.Create(this.TargetRowset.GetExtendedTable(), null, ex);
					}
					return;
				case ChangeReason.Main:
					this.Target.CancelEditCore(this.Target.Rowset, this.Target, null);
					return;
				case ChangeReason.Post:
					this.Target.OnPostCancelEdit();
					return;
			}
		}
	}

	/// <summary>
	/// First change of a row: OnPreFirstChange, the row and its child rows marked as being
	/// modified (EnterModificationMode), then OnPostFirstChange; read-only rowsets are left
	/// alone. Ported from 026_Rowsets' ItemEditAction; called from DataItem and FieldChangeAction.
	/// </summary>
	internal class RequestModificationOperation : DataItemAction
	{
		internal RequestModificationOperation(DataItem item, ChangeReason kind) : base(item, kind)
		{
		}

		internal override DataAction CreateChild(RowsetBase rowset, DataItem item, int index, ChangeReason kind)
		{
			if (item == null)
				return null;
			return new RequestModificationOperation(item, kind);
		}

		internal override bool Accepts(RowBinding binding)
		{
			return binding.IsReadOnly();
		}

		internal override void Perform()
		{
			if (this.Target.Rowset.IsReadOnly())
				return;
			switch (this.ActionKind)
			{
				case ChangeReason.Pre:
					try
					{
						this.Target.OnPreFirstChange();
					}
					catch (Exception ex)
					{
						throw DataActionCanceledException.Create(this.TargetRowset.GetExtendedTable(), null, ex);
					}
					return;
				case ChangeReason.Main:
					this.Target.EnterModificationMode();
					return;
				case ChangeReason.Post:
					this.Target.OnPostFirstChange();
					return;
			}
		}
	}

	/// <summary>
	/// Adds a new row to a rowset: the rowset's AddNew in the main phase, then OnPostAddNew of
	/// the new row. Ported from 026_Rowsets' AddNewAction; called from RowsetBase.GetNewItem.
	/// </summary>
	internal class AddNewAction : DataItemAction
	{
		private DataItem newItem;

		internal AddNewAction(RowsetBase rowset, ChangeReason kind) : base(rowset, kind)
		{
		}

		internal override DataAction CreateChild(RowsetBase rowset, DataItem item, int index, ChangeReason kind)
		{
			return new AddNewAction(rowset, kind);
		}

		internal override bool Accepts(RowBinding binding)
		{
			return true;
		}

		internal override void Perform()
		{
			// The new row is kept on the root action, so that the later phases see it.
			AddNewAction root = (AddNewAction)this.RootAction;
			switch (this.ActionKind)
			{
				case ChangeReason.Main:
				case ChangeReason.Direct:
				case ChangeReason.AddNew:
					if (root.newItem == null)
						root.newItem = this.TargetRowset.AddNew();
					return;
				case ChangeReason.Post:
					if (root.newItem != null)
						root.newItem.OnPostAddNew(null);
					return;
			}
		}

		internal DataItem Item()
		{
			return ((AddNewAction)this.RootAction).newItem;
		}
	}

	/// <summary>
	/// Adds a new row through a view: the row is added to the rowset and tracked by the view.
	/// </summary>
	internal class AddNewOperation : AddNewAction
	{
		private InternalView view;

		internal AddNewOperation(InternalView view, DataItem parentRow, RowsetBase rowset, ChangeReason kind) : base(rowset, kind)
		{
			this.view = view;
		}

		internal void Execute(bool useCurrentMode, ExecutionModeKind mode)
		{
			this.Dispatch(useCurrentMode, mode);
			if (this.Item() != null)
				this.view.TrackNewRow(this.Item());
		}

		internal DataItem GetResult()
		{
			return this.Item();
		}
	}

	/// <summary>
	/// Puts a row (or the current row of a rowset) into modification mode before its changes are
	/// committed. Ported from 026_Rowsets' ItemEditAction.
	/// </summary>
	internal class ForceEditOperation : DataItemAction
	{
		internal ForceEditOperation(DataItem item, ChangeReason kind) : base(item, kind)
		{
		}

		internal ForceEditOperation(RowsetBase rowset, ChangeReason kind) : base(rowset, kind)
		{
			this.Target = rowset.GetCurrentItem();
		}

		internal ForceEditOperation(ItemChangeEntry entry, ChangeReason kind) : this(entry.Item, kind)
		{
		}

		internal override DataAction CreateChild(RowsetBase rowset, DataItem item, int index, ChangeReason kind)
		{
			if (item == null)
				return null;
			return new ForceEditOperation(item, kind);
		}

		internal override void Perform()
		{
			if (this.Target != null && !this.Target.Detached && !this.Target.ModificationMode)
				this.Target.EnterModificationMode();
		}
	}

	/// <summary>
	/// Ends the adding of a new row: OnPreEndAddNew, the row no longer new, then OnPostEndAddNew.
	/// </summary>
	internal class CommitNewRowOperation : DataItemAction
	{
		internal CommitNewRowOperation(DataItem item, ChangeReason kind, bool recursive) : base(item, kind)
		{
		}

		internal override DataAction CreateChild(RowsetBase rowset, DataItem item, int index, ChangeReason kind)
		{
			if (item == null)
				return null;
			return new CommitNewRowOperation(item, kind, false);
		}

		internal override bool Accepts(RowBinding binding)
		{
			return true;
		}

		internal override void Perform()
		{
			switch (this.ActionKind)
			{
				case ChangeReason.Pre:
					try
					{
						this.Target.OnPreEndAddNew();
					}
					catch (Exception ex)
					{
						throw DataActionCanceledException.Create(this.TargetRowset.GetExtendedTable(), null, ex);
					}
					return;
				case ChangeReason.Main:
					this.Target.NewlyAdded = false;
					return;
				case ChangeReason.Post:
					this.Target.OnPostEndAddNew();
					return;
			}
		}
	}

	/// <summary>
	/// Deletes a row: OnPreDelete, the row deleted (DeleteRow), then OnPostDelete with the key
	/// values it had.
	/// </summary>
	internal class DeleteOperation : DataItemAction
	{
		internal DeleteOperation(DataItem item, ChangeReason kind) : base(item, kind)
		{
		}

		internal override DataAction CreateChild(RowsetBase rowset, DataItem item, int index, ChangeReason kind)
		{
			if (item == null)
				return null;
			return new DeleteOperation(item, kind);
		}

		internal override bool Accepts(RowBinding binding)
		{
			return true;
		}

		internal override void Perform()
		{
			switch (this.ActionKind)
			{
				case ChangeReason.Pre:
					try
					{
						this.Target.OnPreDelete();
					}
					catch (Exception ex)
					{
						throw DataActionCanceledException.Create(this.TargetRowset.GetExtendedTable(), null, ex);
					}
					return;
				case ChangeReason.Main:
					this.Target.DeleteRow();
					return;
				case ChangeReason.Post:
					this.Target.OnPostDelete(this.Target.PKBeforeDelete);
					return;
			}
		}
	}

	/// <summary>
	/// Commits the pending values of a row (EndEditCore); the relation bindings tell it apart
	/// from the other row actions.
	/// </summary>
	internal class UpdateRowOperation : DataItemAction
	{
		internal UpdateRowOperation(DataItem item, ChangeReason kind) : base(item, kind)
		{
		}

		internal override DataAction CreateChild(RowsetBase rowset, DataItem item, int index, ChangeReason kind)
		{
			if (item == null)
				return null;
			return new UpdateRowOperation(item, kind);
		}

		internal override void Perform()
		{
			if (this.ActionKind == ChangeReason.Main)
				this.Target.EndEditCore(this.Target.Rowset, this.Target, null);
		}
	}

	/// <summary>
	/// The changes of one row in a batch: OnPreEndEdit before, OnPostEndEdit after, each told
	/// that fields were changed.
	/// </summary>
	internal class ItemChangesAction : DataItemAction
	{
		private ItemChangeEntry entry;

		internal ItemChangesAction(ItemChangeEntry entry, ChangeReason kind) : base(entry.Item, kind)
		{
			this.entry = entry;
		}

		internal override DataAction CreateChild(RowsetBase rowset, DataItem item, int index, ChangeReason kind)
		{
			return null;
		}

		internal override void Perform()
		{
			bool modified = this.entry.Count != 0;
			switch (this.ActionKind)
			{
				case ChangeReason.Pre:
					this.Target.OnPreEndEdit(modified);
					return;
				case ChangeReason.Post:
					this.Target.OnPostEndEdit(modified);
					return;
			}
		}
	}
}
