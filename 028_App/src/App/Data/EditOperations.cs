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
}
