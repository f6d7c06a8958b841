/*
 * Supplies the design-time behaviour of a C1ExpressTable: four context-menu verbs, each routed to
 * a handler that casts the component to C1ExpressTable and hands it to ExpressDesignerHelpers or
 * to a DataAdapterConfigurator. Each verb is created lazily the first time Verbs is read and then
 * reused. Initialize must run before any verb is invoked, because the field-collection verb relies
 * on the configurator it creates. Dispose detaches that configurator's handlers.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using C1.Data.Design;


namespace C1.Data.Express.Designers
{
	public class C1ExpressTableComponentDesigner : C1.Data.Design.BaseFormAwareDesigner
	{
		
		/// <summary>
		/// Built in Initialize for this component and designer, used only by OnFieldCollection, and
		/// detached and cleared in Dispose.
		/// </summary>
		private C1.Data.Design.DataAdapterConfigurator configurator;

		private System.ComponentModel.Design.DesignerVerb refreshTableVerb;
		private System.ComponentModel.Design.DesignerVerb resetTableNameVerb;
		private System.ComponentModel.Design.DesignerVerb unlinkTableVerb;
		private System.ComponentModel.Design.DesignerVerb fieldCollectionVerb;
		
		public C1ExpressTableComponentDesigner()
      : base()
		{
		
		}
		
		public override System.ComponentModel.Design.DesignerVerbCollection Verbs
		{
			get
			{
				// Each verb is appended only when IndexOf finds it missing, so a collection that
				// is returned again on later reads never gets a verb twice.
				System.ComponentModel.Design.DesignerVerbCollection verbs = base.Verbs;
				if (this.resetTableNameVerb == null)
				{
					this.resetTableNameVerb = new System.ComponentModel.Design.DesignerVerb(C1.Data.Design.DesignStrings.strAddField, new System.EventHandler(ResetTableName));
				}
				if (verbs.IndexOf(this.resetTableNameVerb) == -1)
				{
					verbs.Add(this.resetTableNameVerb);
				}
				if (this.unlinkTableVerb == null)
				{
					this.unlinkTableVerb = new System.ComponentModel.Design.DesignerVerb(C1.Data.Design.DesignStrings.strAssociateTable, new System.EventHandler(UnlinkTable));
				}
				if (verbs.IndexOf(this.unlinkTableVerb) == -1)
				{
					verbs.Add(this.unlinkTableVerb);
				}
				if (this.refreshTableVerb == null)
				{
					this.refreshTableVerb = new System.ComponentModel.Design.DesignerVerb(C1.Data.Design.DesignStrings.strResync, new System.EventHandler(RefreshTable));
				}
				if (verbs.IndexOf(this.refreshTableVerb) == -1)
				{
					verbs.Add(this.refreshTableVerb);
				}
				if (this.fieldCollectionVerb == null)
				{
					this.fieldCollectionVerb = new System.ComponentModel.Design.DesignerVerb(C1.Data.Design.DesignStrings.strEditTableColumnCollection, new System.EventHandler(OnFieldCollection));
				}
				if (verbs.IndexOf(this.fieldCollectionVerb) == -1)
				{
					verbs.Add(this.fieldCollectionVerb);
				}
				return verbs;
			}
		}
		
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			// Created after base initialization so the configurator is bound to the component this
			// designer now serves.
			this.configurator = new C1.Data.Design.DataAdapterConfigurator(component, this);
		}
		
		 protected override void Dispose(bool disposing)
		{
			// The null check means a second Dispose call skips DetachHandlers instead of calling
			// it on a cleared field.
			if (disposing && this.configurator != null)
			{
				this.configurator.DetachHandlers();
				this.configurator = null;
			}
			base.Dispose (disposing);
		}
		 
		internal void ResetTableName(object A_0, System.EventArgs A_1)
		{
			C1ExpressTable expressTable = this.Component as C1ExpressTable;
			System.Windows.Forms.DialogResult gd = System.Windows.Forms.DialogResult.Yes;
			// The question is asked only for a non-composite table that already has fields;
			// otherwise gd keeps its Yes default and editing starts at once. For example, a
			// composite table with three fields is edited without a prompt.
			if (!C1ExpressDesignTimeHelper.IsComposite(expressTable) && expressTable.Fields.Count > 0)
			{
				gd = System.Windows.Forms.MessageBox.Show(C1.Data.Design.DesignStrings.strReSyncMsg, C1.Data.Design.DesignStrings.strReSyncCaption, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
			}
			if (gd == System.Windows.Forms.DialogResult.Yes)
			{
				// The name is held in an object local because EditTableDesign takes it by ref.
				object tableName = expressTable.DbTableName;
				ExpressDesignerHelpers.EditTableDesign(expressTable, ref tableName);
			}
		}
		
		internal void UnlinkTable(object A_0, System.EventArgs A_1)
		{
			C1ExpressTable expressTable = this.Component as C1ExpressTable;
			ExpressDesignerHelpers.EditFields(expressTable, (System.ComponentModel.ISite)null);
		}
		
		internal void RefreshTable(object A_0, System.EventArgs A_1)
		{
			C1ExpressTable expressTable = this.Component as C1ExpressTable;
			ExpressDesignerHelpers.RefreshTable(expressTable);
			// Null member and values report a general change to the host after the refresh, rather
			// than a change to one property.
			this.RaiseComponentChanged(null, null, null);
		}
		
		private void OnFieldCollection(object A_0, System.EventArgs A_1)
		{
			this.configurator.ConfigureDataAdapter();
		}
		
		
	}
}
