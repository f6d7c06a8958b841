/*
 * Adds a row to a rowset in three phases: Before refreshes the client table, Process appends a row
 * and records it on the root action, and After finds that row in this rowset and runs its post-add
 * hook.
 */
using System;

namespace C1.Data {
	internal class AddNewAction:RowItemAction {
		protected DataItem newRow;
		internal AddNewAction(RowsetBase owner, ResizeMode mode) : base(owner,mode) {
		}
		internal override RowAction CreateAction(RowsetBase owner, DataItem dataItem, int index, ResizeMode mode) {
			return new AddNewAction(owner,mode);
		}
		internal override bool MatchesRelation(RowLink link) {
			return link.CanAddNew()&&link.AllowsSource(this);
		}
		internal override void Apply() {
			AddNewAction root = (AddNewAction)this.RootAction();
			switch(this.phase) {
				case ResizeMode.Before: {
					try {
						this.rowset.RefreshClientTable();
						return;
					} catch(Exception e) {
						throw DataActionCanceledException.a(this.rowset.GetClientTable(),null,e);
					}
				}
				case ResizeMode.Process: {
					root.item = this.rowset.AddAndGetLast();
					return;
				}
				case ResizeMode.After: {
					// This relies on the root action's item, which Process set. A result of -1
					// means the row is absent from this rowset, so the hook is skipped.
					int index = root.Rowset().IndexOfRowset(this.rowset,root.Item().RowNo);
					if(index!=-1) {
						DataItem addedItem = (DataItem)this.rowset.GetItems()[index];
						addedItem.OnPostAddNew(this.newRow);
					}
					return;
				}
			}
		}
	}
}
