/*
 * Gives business logic a way to hook into the row and field life cycle of a schema's data tables
 * through paired before/after events, packaged as an abstract designable component. The internal
 * Raise and On methods first check for subscribers. When there are any, they build an argument
 * object and call the handlers with the table as sender. For field changes and row updates, values
 * that handlers set on the arguments are passed back to the caller through ref parameters or the
 * return value. The component links to a schema in two separate ways: a C1SchemaDef field managed
 * by AttachSchema, and a SchemaBase property. Each link registers the component with its target
 * and unregisters it again, Schema picks which link to report, and Dispose removes both.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using C1.Util.Localization;

namespace C1.Data
{
    /// <summary>
    /// Abstract base for logic components. Subclasses supply StandardName, and all event plumbing
    /// and schema registration lives here.
    /// </summary>
    [Designer("C1.Data.Design.C1DataComponentDesigner, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b")]
    public abstract class BaseLogic : BaseComponent
    {
        /// <summary>
        /// Direct schema link set through AttachSchema or SchemaPersist. Schema checks it first, so
        /// it wins over schemaComponent whenever both are set.
        /// </summary>
        private C1SchemaDef schemaDef;

        /// <summary>
        /// Second schema link, independent of schemaDef. It is set only through the SchemaComponent
        /// property, which keeps its registration in step with the value.
        /// </summary>
        private SchemaBase schemaComponent;

        /// <summary>
        /// Plain flag behind the internal Valid property. Setting it has no side effects here.
        /// </summary>
        private bool valid;

        /// <summary>
        /// Backing delegates for the public events below. Each holds a combined invocation list and
        /// stays null until a handler is added, which is what the null checks in the Raise methods
        /// rely on.
        /// </summary>
        private FieldChangeEventHandler beforeFieldChange;

        private FieldChangeEventHandler afterFieldChange;

        private RowChangeEventHandler beforeAddNew;

        private RowChangeEventHandler afterAddNew;

        private RowChangeEventHandler afterChanges;

        private RowChangeEventHandler beforeBeginEdit;

        private RowChangeEventHandler afterBeginEdit;

        private RowChangeEventHandler beforeEndEdit;

        private RowChangeEventHandler afterEndEdit;

        private RowChangeEventHandler beforeCancelEdit;

        private RowChangeEventHandler afterCancelEdit;

        private RowChangeEventHandler beforeEndAddNew;

        private RowChangeEventHandler afterEndAddNew;

        private RowChangeEventHandler beforeFirstChange;

        private RowChangeEventHandler afterFirstChange;

        private RowChangeEventHandler beforeDelete;

        private RowChangeEventHandler afterDelete;

        /// <summary>
        /// Update events use a separate handler type because their arguments carry the session,
        /// status, error and command objects rather than just the row.
        /// </summary>
        private RowUpdateEventHandler beforeUpdateRow;

        private RowUpdateEventHandler afterUpdateRow;

        /// <summary>
        /// Fired from RaiseChangesAccepted and RaiseChangesRejected, which take the table
        /// explicitly instead of reading it from a row.
        /// </summary>
        private RowChangeEventHandler changesAccepted;

        private RowChangeEventHandler changesRejected;

        /// <summary>
        /// Base name for the designer site name. ApplySiteName passes it to the unique-name
        /// generator, which may alter it to avoid clashes in the container.
        /// </summary>
        protected internal abstract string StandardName();

        /// <summary>
        /// Unregisters from both schema links before base disposal, so no schema keeps a reference
        /// to a disposed component.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.schemaDef != null)
            {
                // Removal comes before the field is cleared, because afterwards the old schema
                // would no longer be reachable.
                this.schemaDef.RemoveComponent(this);
            }
            this.schemaDef = null;
            // Goes through the property setter rather than the field, so the current SchemaBase
            // also gets its RemoveComponent call.
            this.SchemaComponent = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Moves the component from its old C1SchemaDef to a new one: it is removed from the old
        /// one first, then added to the new one. Passing null only detaches. Passing the schema
        /// already held removes the component and adds it back, leaving it registered once.
        /// </summary>
        internal void AttachSchema(C1SchemaDef schemaDef)
        {
            if (this.schemaDef != null)
            {
                this.schemaDef.RemoveComponent(this);
            }
            this.schemaDef = schemaDef;
            if (this.schemaDef != null)
            {
                this.schemaDef.AddComponent(this);
            }
        }

        /// <summary>
        /// Gives the designer site a name not used by any other component in the container. The
        /// name starts from StandardName and is checked through SiteOnChanged. Without a site there
        /// is nothing to name, so the method returns at once.
        /// </summary>
        internal void ApplySiteName()
        {
            if (base.Site == null)
            {
                return;
            }
            IdentifierHelper uniqueName = new IdentifierHelper();
            // SiteOnChanged is hooked in only for this one call. It answers the helper's requests
            // about whether a candidate name is free.
            uniqueName.AddNameRequestHandler(new ItemChangedEventHandler(this.SiteOnChanged));
            string availableName = uniqueName.GenerateUniqueName(this.StandardName(), true, null, this);
            // A new delegate built on the same target and method compares equal to the one added,
            // so this removes the handler added above.
            uniqueName.RemoveNameRequestHandler(new ItemChangedEventHandler(this.SiteOnChanged));
            base.Site.Name = availableName;
        }

        /// <summary>
        /// Accepts a proposed name when no component in the container has it, or when the component
        /// holding it is the one being named. Renaming a component to its own current name
        /// therefore succeeds. It casts args.Value to IComponent and reads its Site and Container
        /// without null checks, so it needs a sited component.
        /// </summary>
        private void SiteOnChanged(object sender, UniqueNameEventArgs args)
        {
            IComponent objSite = (IComponent)args.Value;
            ISite site = objSite.Site;
            IComponent component = site.Container.Components[args.Name];
            args.Accepted = (component == null ? true : component == objSite);
        }

        /// <summary>
        /// Every event below follows the same pattern. Add and remove are marked Synchronized,
        /// which locks on this instance, and they combine or remove the delegate on the private
        /// field. Combining onto null yields the new handler alone. Removing a handler that was
        /// never added leaves the list unchanged.
        /// </summary>
        [LocalizedCategory("Modification")]
        [LocalizedDescription("BaseLogic.BeforeFieldChange", "Fired before a field value is set.")]
        public event FieldChangeEventHandler BeforeFieldChange
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.beforeFieldChange = (FieldChangeEventHandler)Delegate.Combine(this.beforeFieldChange, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.beforeFieldChange = (FieldChangeEventHandler)Delegate.Remove(this.beforeFieldChange, value);
            }
        }

        [LocalizedCategory("Modification")]
        [LocalizedDescription("BaseLogic.AfterFieldChange", "Fired after a field value is set.")]
        public event FieldChangeEventHandler AfterFieldChange
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.afterFieldChange = (FieldChangeEventHandler)Delegate.Combine(this.afterFieldChange, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.afterFieldChange = (FieldChangeEventHandler)Delegate.Remove(this.afterFieldChange, value);
            }
        }

        /// <summary>
        /// Its arguments carry the table but no row, because OnPreAddNew raises it before any row
        /// exists.
        /// </summary>
        [LocalizedCategory("AddNew")]
        [LocalizedDescription("BaseLogic.BeforeAddNew", "Fired before a new (empty) row is added.")]
        public event RowChangeEventHandler BeforeAddNew
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.beforeAddNew = (RowChangeEventHandler)Delegate.Combine(this.beforeAddNew, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.beforeAddNew = (RowChangeEventHandler)Delegate.Remove(this.beforeAddNew, value);
            }
        }

        /// <summary>
        /// Its arguments carry both the current row and the newly created row. See
        /// RaiseAfterAddNew.
        /// </summary>
        [LocalizedCategory("AddNew")]
        [LocalizedDescription("BaseLogic.AfterAddNew", "Fired after a new (empty) row is added.")]
        public event RowChangeEventHandler AfterAddNew
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.afterAddNew = (RowChangeEventHandler)Delegate.Combine(this.afterAddNew, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.afterAddNew = (RowChangeEventHandler)Delegate.Remove(this.afterAddNew, value);
            }
        }

        [LocalizedCategory("Modification")]
        [LocalizedDescription("BaseLogic.AfterChanges", "Fired when all changes initiated by a field change are done and handled by the business logic code.")]
        public event RowChangeEventHandler AfterChanges
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.afterChanges = (RowChangeEventHandler)Delegate.Combine(this.afterChanges, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.afterChanges = (RowChangeEventHandler)Delegate.Remove(this.afterChanges, value);
            }
        }

        [LocalizedCategory("Edit")]
        [LocalizedDescription("BaseLogic.BeforeBeginEdit", "Fired when the user starts editing a row, before the row enters edit mode.")]
        public event RowChangeEventHandler BeforeBeginEdit
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.beforeBeginEdit = (RowChangeEventHandler)Delegate.Combine(this.beforeBeginEdit, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.beforeBeginEdit = (RowChangeEventHandler)Delegate.Remove(this.beforeBeginEdit, value);
            }
        }

        [LocalizedCategory("Edit")]
        [LocalizedDescription("BaseLogic.AfterBeginEdit", "Fired when the user starts editing a row, after the row enters edit mode.")]
        public event RowChangeEventHandler AfterBeginEdit
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.afterBeginEdit = (RowChangeEventHandler)Delegate.Combine(this.afterBeginEdit, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.afterBeginEdit = (RowChangeEventHandler)Delegate.Remove(this.afterBeginEdit, value);
            }
        }

        [LocalizedCategory("Edit")]
        [LocalizedDescription("BaseLogic.BeforeEndEdit", "Fired when the user finishes editing a row, before the row leaves edit mode.")]
        public event RowChangeEventHandler BeforeEndEdit
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.beforeEndEdit = (RowChangeEventHandler)Delegate.Combine(this.beforeEndEdit, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.beforeEndEdit = (RowChangeEventHandler)Delegate.Remove(this.beforeEndEdit, value);
            }
        }

        [LocalizedCategory("Edit")]
        [LocalizedDescription("BaseLogic.AfterEndEdit", "Fired when the user finishes editing a row, after the row leaves edit mode.")]
        public event RowChangeEventHandler AfterEndEdit
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.afterEndEdit = (RowChangeEventHandler)Delegate.Combine(this.afterEndEdit, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.afterEndEdit = (RowChangeEventHandler)Delegate.Remove(this.afterEndEdit, value);
            }
        }

        [LocalizedDescription("BaseLogic.BeforeCancelEdit", "Fired when the user cancels editing a row, before reverting the changes made to the row.")]
        [LocalizedCategory("Edit")]
        public event RowChangeEventHandler BeforeCancelEdit
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.beforeCancelEdit = (RowChangeEventHandler)Delegate.Combine(this.beforeCancelEdit, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.beforeCancelEdit = (RowChangeEventHandler)Delegate.Remove(this.beforeCancelEdit, value);
            }
        }

        [LocalizedCategory("Edit")]
        [LocalizedDescription("BaseLogic.AfterCancelEdit", "Fired when the user cancels editing a row, after reverting the changes made to the row.")]
        public event RowChangeEventHandler AfterCancelEdit
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.afterCancelEdit = (RowChangeEventHandler)Delegate.Combine(this.afterCancelEdit, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.afterCancelEdit = (RowChangeEventHandler)Delegate.Remove(this.afterCancelEdit, value);
            }
        }

        /// <summary>
        /// Before and after variants share the EndAddNew action, so handlers can tell them apart
        /// only by which event they subscribed to.
        /// </summary>
        [LocalizedCategory("AddNew")]
        [LocalizedDescription("BaseLogic.BeforeEndAddNew", "Fired before a newly added row becomes a regular row in the rowset, that is, when its primary key and other required (AllowDbNull=false) fields are specified.")]
        public event RowChangeEventHandler BeforeEndAddNew
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.beforeEndAddNew = (RowChangeEventHandler)Delegate.Combine(this.beforeEndAddNew, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.beforeEndAddNew = (RowChangeEventHandler)Delegate.Remove(this.beforeEndAddNew, value);
            }
        }

        [LocalizedDescription("BaseLogic.AfterEndAddNew", "Fired after a newly added row becomes a regular row in the rowset, that is, when its primary key and other required (AllowDbNull=false) fields are specified.")]
        [LocalizedCategory("AddNew")]
        public event RowChangeEventHandler AfterEndAddNew
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.afterEndAddNew = (RowChangeEventHandler)Delegate.Combine(this.afterEndAddNew, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.afterEndAddNew = (RowChangeEventHandler)Delegate.Remove(this.afterEndAddNew, value);
            }
        }

        [LocalizedDescription("BaseLogic.BeforeFirstChange", "Fired before first change is made to a row (a field value changes) after the row last entered edit mode.")]
        [LocalizedCategory("Edit")]
        public event RowChangeEventHandler BeforeFirstChange
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.beforeFirstChange = (RowChangeEventHandler)Delegate.Combine(this.beforeFirstChange, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.beforeFirstChange = (RowChangeEventHandler)Delegate.Remove(this.beforeFirstChange, value);
            }
        }

        [LocalizedCategory("Edit")]
        [LocalizedDescription("BaseLogic.AfterFirstChange", "Fired after first change is made to a row (a field value changes) after the row last entered edit mode.")]
        public event RowChangeEventHandler AfterFirstChange
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.afterFirstChange = (RowChangeEventHandler)Delegate.Combine(this.afterFirstChange, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.afterFirstChange = (RowChangeEventHandler)Delegate.Remove(this.afterFirstChange, value);
            }
        }

        [LocalizedCategory("Delete")]
        [LocalizedDescription("BaseLogic.BeforeDelete", "Fired before a row is deleted.")]
        public event RowChangeEventHandler BeforeDelete
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.beforeDelete = (RowChangeEventHandler)Delegate.Combine(this.beforeDelete, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.beforeDelete = (RowChangeEventHandler)Delegate.Remove(this.beforeDelete, value);
            }
        }

        [LocalizedDescription("BaseLogic.AfterDelete", "Fired after a row is deleted.")]
        [LocalizedCategory("Delete")]
        public event RowChangeEventHandler AfterDelete
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.afterDelete = (RowChangeEventHandler)Delegate.Combine(this.afterDelete, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.afterDelete = (RowChangeEventHandler)Delegate.Remove(this.afterDelete, value);
            }
        }

        /// <summary>
        /// Handlers can read the session, status and commands on the arguments and replace them.
        /// RaiseBeforeUpdateRow copies the commands and status back.
        /// </summary>
        [LocalizedDescription("BaseLogic.BeforeUpdateRow", "Fired before modifications made to a row are committed to the database.")]
        [LocalizedCategory("Update")]
        public event RowUpdateEventHandler BeforeUpdateRow
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.beforeUpdateRow = (RowUpdateEventHandler)Delegate.Combine(this.beforeUpdateRow, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.beforeUpdateRow = (RowUpdateEventHandler)Delegate.Remove(this.beforeUpdateRow, value);
            }
        }

        /// <summary>
        /// Handlers can change the error, SQL status and status, and RaiseAfterUpdateRow passes
        /// these back to the caller.
        /// </summary>
        [LocalizedDescription("BaseLogic.AfterUpdateRow", "Fired after modifications made to a row are commited to the database.")]
        [LocalizedCategory("Update")]
        public event RowUpdateEventHandler AfterUpdateRow
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.afterUpdateRow = (RowUpdateEventHandler)Delegate.Combine(this.afterUpdateRow, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.afterUpdateRow = (RowUpdateEventHandler)Delegate.Remove(this.afterUpdateRow, value);
            }
        }

        [LocalizedCategory("Misc")]
        [LocalizedDescription("BaseLogic.ChangesAccepted", "Fired when AcceptChanges has been performed for a table or for the whole data set.")]
        public event RowChangeEventHandler ChangesAccepted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.changesAccepted = (RowChangeEventHandler)Delegate.Combine(this.changesAccepted, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.changesAccepted = (RowChangeEventHandler)Delegate.Remove(this.changesAccepted, value);
            }
        }

        [LocalizedCategory("Misc")]
        [LocalizedDescription("BaseLogic.ChangesRejected", "Fired when RejectChanges has been performed for a table or for the whole data set.")]
        public event RowChangeEventHandler ChangesRejected
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.changesRejected = (RowChangeEventHandler)Delegate.Combine(this.changesRejected, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.changesRejected = (RowChangeEventHandler)Delegate.Remove(this.changesRejected, value);
            }
        }

        /// <summary>
        /// Virtual so subclasses can extend it. The table is both sender and argument, and the row
        /// is null. The action is the same AddNew used later by RaiseAfterAddNew.
        /// </summary>
        protected internal virtual void OnPreAddNew(C1DataTable rowset)
        {
            if (this.beforeAddNew != null)
            {
                RowChangeEventArgs rowChangeEventArg = new RowChangeEventArgs(rowset, null, DataRowActionEnum.AddNew, false);
                this.beforeAddNew(rowset, rowChangeEventArg);
            }
        }

        /// <summary>
        /// Lets handlers see and replace a value before it is stored in a field. The old value
        /// comes from the row: null for a detached row, otherwise the proposed version if the row
        /// has one, else the current version. For example, current 5, pending proposed 7, incoming
        /// val 9: handlers see old 7 and new 9. If one sets NewValue to 10, val comes back as 10.
        /// </summary>
        internal void RaiseBeforeFieldChange(C1DataRow row, int fieldNo, ref object val)
        {
            if (this.beforeFieldChange == null)
            {
                // With no subscribers, val is left exactly as passed in and no row versions are
                // read.
                return;
            }
            DataField item = row.DataTable.Fields[fieldNo];
            object item1 = null;
            // A detached row is not read, and old value stays null, even if it has stored values.
            if (row.RowState != DataRowStateEnum.Detached)
            {
                // A proposed version exists while the row holds uncommitted edits. Reading it
                // gives the value that the next change actually replaces.
                if (row.HasVersion(DataRowVersionEnum.Proposed))
                {
                    item1 = row[item, DataRowVersionEnum.Proposed];
                }
                else
                {
                    item1 = row[item, DataRowVersionEnum.Current];
                }
            }
            FieldChangeEventArgs fieldChangeEventArg = new FieldChangeEventArgs(row.DataTable, row, item, val, item1);
            this.beforeFieldChange(row.DataTable, fieldChangeEventArg);
            // The write-back is what makes this event able to change the value. A handler that
            // leaves NewValue alone returns the original val.
            val = fieldChangeEventArg.NewValue;
        }

        /// <summary>
        /// Virtual and notification-only: the caller supplies both values, and changes made to the
        /// arguments are not read back. The field is looked up by index in the row's table.
        /// </summary>
        protected internal virtual void OnPostFieldChanged(C1DataRow row, int fieldNo, object val, object oldVal)
        {
            if (this.afterFieldChange == null)
            {
                return;
            }
            FieldChangeEventArgs fieldChangeEventArg = new FieldChangeEventArgs(row.DataTable, row, row.DataTable.Fields[fieldNo], val, oldVal);
            this.afterFieldChange(row.DataTable, fieldChangeEventArg);
        }

        /// <summary>
        /// Raised with the AfterChanges action and committed always false. The row's table is the
        /// sender.
        /// </summary>
        internal void RaiseAfterChanges(C1DataRow row)
        {
            if (this.afterChanges != null)
            {
                RowChangeEventArgs rowChangeEventArg = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.AfterChanges, false);
                this.afterChanges(row.DataTable, rowChangeEventArg);
            }
        }

        /// <summary>
        /// The before and after begin-edit methods build identical arguments with the BeginEdit
        /// action. Only the invoked delegate differs.
        /// </summary>
        internal void RaiseBeforeBeginEdit(C1DataRow row)
        {
            if (this.beforeBeginEdit != null)
            {
                RowChangeEventArgs rowChangeEventArg = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.BeginEdit, false);
                this.beforeBeginEdit(row.DataTable, rowChangeEventArg);
            }
        }

        internal void RaiseAfterBeginEdit(C1DataRow row)
        {
            if (this.afterBeginEdit != null)
            {
                RowChangeEventArgs rowChangeEventArg = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.BeginEdit, false);
                this.afterBeginEdit(row.DataTable, rowChangeEventArg);
            }
        }

        /// <summary>
        /// Passes the caller's committed flag into the arguments. The begin, cancel, add and delete
        /// paths always pass false.
        /// </summary>
        internal void RaiseBeforeEndEdit(C1DataRow row, bool committed)
        {
            if (this.beforeEndEdit != null)
            {
                RowChangeEventArgs rowChangeEventArg = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.EndEdit, committed);
                this.beforeEndEdit(row.DataTable, rowChangeEventArg);
            }
        }

        /// <summary>
        /// Same arguments as RaiseBeforeEndEdit, including the caller's committed flag, sent to the
        /// after-end-edit handlers.
        /// </summary>
        internal void RaiseAfterEndEdit(C1DataRow row, bool committed)
        {
            if (this.afterEndEdit != null)
            {
                RowChangeEventArgs rowChangeEventArg = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.EndEdit, committed);
                this.afterEndEdit(row.DataTable, rowChangeEventArg);
            }
        }

        /// <summary>
        /// Both cancel-edit methods use the CancelEdit action. Whether the row has been reverted
        /// yet is known only from which event is raised.
        /// </summary>
        internal void RaiseBeforeCancelEdit(C1DataRow row)
        {
            if (this.beforeCancelEdit != null)
            {
                RowChangeEventArgs rowChangeEventArg = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.CancelEdit, false);
                this.beforeCancelEdit(row.DataTable, rowChangeEventArg);
            }
        }

        internal void RaiseAfterCancelEdit(C1DataRow row)
        {
            if (this.afterCancelEdit != null)
            {
                RowChangeEventArgs rowChangeEventArg = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.CancelEdit, false);
                this.afterCancelEdit(row.DataTable, rowChangeEventArg);
            }
        }

        /// <summary>
        /// The before and after end-add-new methods each raise the EndAddNew action for the given
        /// row.
        /// </summary>
        internal void RaiseBeforeEndAddNew(C1DataRow row)
        {
            if (this.beforeEndAddNew != null)
            {
                RowChangeEventArgs rowChangeEventArg = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.EndAddNew, false);
                this.beforeEndAddNew(row.DataTable, rowChangeEventArg);
            }
        }

        internal void RaiseAfterEndAddNew(C1DataRow row)
        {
            if (this.afterEndAddNew != null)
            {
                RowChangeEventArgs rowChangeEventArg = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.EndAddNew, false);
                this.afterEndAddNew(row.DataTable, rowChangeEventArg);
            }
        }

        /// <summary>
        /// The before and after first-change methods share the FirstChange action, following the
        /// same pairing as the edit events.
        /// </summary>
        internal void RaiseBeforeFirstChange(C1DataRow row)
        {
            if (this.beforeFirstChange != null)
            {
                RowChangeEventArgs rowChangeEventArg = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.FirstChange, false);
                this.beforeFirstChange(row.DataTable, rowChangeEventArg);
            }
        }

        internal void RaiseAfterFirstChange(C1DataRow row)
        {
            if (this.afterFirstChange != null)
            {
                RowChangeEventArgs rowChangeEventArg = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.FirstChange, false);
                this.afterFirstChange(row.DataTable, rowChangeEventArg);
            }
        }

        /// <summary>
        /// Uses the argument constructor that takes a second row. The sender is the table of row,
        /// not of newRow.
        /// </summary>
        internal void RaiseAfterAddNew(C1DataRow row, C1DataRow newRow)
        {
            if (this.afterAddNew != null)
            {
                RowChangeEventArgs rowChangeEventArg = new RowChangeEventArgs(row.DataTable, row, newRow, DataRowActionEnum.AddNew, false);
                this.afterAddNew(row.DataTable, rowChangeEventArg);
            }
        }

        internal void RaiseBeforeDelete(C1DataRow row)
        {
            if (this.beforeDelete != null)
            {
                RowChangeEventArgs rowChangeEventArg = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.Delete, false);
                this.beforeDelete(row.DataTable, rowChangeEventArg);
            }
        }

        /// <summary>
        /// Passes the caller's origRows array through to the arguments unchanged, together with the
        /// deleted row.
        /// </summary>
        internal void RaiseAfterDelete(C1DataRow row, object[] origRows)
        {
            if (this.afterDelete != null)
            {
                RowChangeEventArgs rowChangeEventArg = new RowChangeEventArgs(row.DataTable, row, origRows, DataRowActionEnum.Delete, false);
                this.afterDelete(row.DataTable, rowChangeEventArg);
            }
        }

        /// <summary>
        /// The sender and argument table come from the table parameter, so row itself is never read
        /// here. The session parameter is not passed to the arguments.
        /// </summary>
        internal void RaiseChangesAccepted(C1.Data.InternalImpl.DiagramSession session, C1DataTable table, C1DataRow row)
        {
            if (this.changesAccepted != null)
            {
                RowChangeEventArgs rowChangeEventArg = new RowChangeEventArgs(table, row, DataRowActionEnum.AcceptChanges, false);
                this.changesAccepted(table, rowChangeEventArg);
            }
        }

        /// <summary>
        /// Mirrors RaiseChangesAccepted with the RejectChanges action and the changesRejected
        /// delegate.
        /// </summary>
        internal void RaiseChangesRejected(C1.Data.InternalImpl.DiagramSession session, C1DataTable table, C1DataRow row)
        {
            if (this.changesRejected != null)
            {
                RowChangeEventArgs rowChangeEventArg = new RowChangeEventArgs(table, row, DataRowActionEnum.RejectChanges, false);
                this.changesRejected(table, rowChangeEventArg);
            }
        }

        /// <summary>
        /// Returns the status handlers leave on the arguments and copies back the four command
        /// objects they may have replaced. With no subscribers it returns Continue, whatever status
        /// was passed in, and every ref argument keeps its value.
        /// </summary>
        internal RowEventStatusEnum RaiseBeforeUpdateRow(C1.Data.InternalImpl.DiagramSession session, C1DataRow row, RowEventStatusEnum status, ref Exception error, ref SqlResultStatusEnum sqlTimestampStatus, ref object insertCommand, ref object deleteCommand, ref object updateCommand, ref object selectCommand)
        {
            if (this.beforeUpdateRow != null)
            {
                RowUpdateEventArgs item = new RowUpdateEventArgs(session, row, status, error, sqlTimestampStatus, insertCommand, deleteCommand, updateCommand, selectCommand);
                this.beforeUpdateRow(row.DataTable, item);
                insertCommand = item.InsertCommand;
                deleteCommand = item.DeleteCommand;
                updateCommand = item.UpdateCommand;
                selectCommand = item.SelectCommand;
                return item.Status;
            }
            // The incoming status is not consulted on this path. The after-update counterpart
            // behaves differently and echoes its input.
            return RowEventStatusEnum.Continue;
        }

        /// <summary>
        /// The command objects are passed by value, since only error, SQL status and the returned
        /// status travel back. With no subscribers the incoming status is returned unchanged, and
        /// error and sqlStatus stay as they were.
        /// </summary>
        internal RowEventStatusEnum RaiseAfterUpdateRow(C1.Data.InternalImpl.DiagramSession session, C1DataRow row, RowEventStatusEnum status, ref Exception error, ref SqlResultStatusEnum sqlStatus, object insertCommand, object deleteCommand, object updateCommand, object selectCommand)
        {
            if (this.afterUpdateRow != null)
            {
                RowUpdateEventArgs item = new RowUpdateEventArgs(session, row, status, error, sqlStatus, insertCommand, deleteCommand, updateCommand, selectCommand);
                this.afterUpdateRow(row.DataTable, item);
                // These write-backs let a handler clear or replace an update error and adjust the
                // SQL status the caller sees.
                error = item.Error;
                sqlStatus = item.SqlStatus;
                return item.Status;
            }
            return status;
        }

        /// <summary>
        /// Setting a new value unregisters the component from the old SchemaBase and registers it
        /// with the new one. Null just unregisters. This link is separate from the schemaDef field.
        /// </summary>
        [LocalizedCategory("Schema")]
        [LocalizedDescription("BaseLogic.SchemaComponent", "Returns or sets the C1SchemaDef component holding the owner schema.")]
        public SchemaBase SchemaComponent
        {
            get
            {
                return this.schemaComponent;
            }
            set
            {
                if (this.schemaComponent != null)
                {
                    this.schemaComponent.RemoveComponent(this);
                }
                this.schemaComponent = value;
                if (this.schemaComponent != null)
                {
                    this.schemaComponent.AddComponent(this);
                }
            }
        }

        [Browsable(false)]
        [LocalizedDescription("BaseLogic.Schema", "Returns or sets the C1SchemaDef component holding the owner schema.")]
        [LocalizedCategory("Schema")]
        public C1SchemaDef Schema
        {
            // Resolution order is the direct schemaDef first, then a C1SchemaRef component through
            // its SchemaDefComp, then a component that is itself a C1SchemaDef. Any other
            // SchemaBase, or none, gives null. Read-only, so links are changed only through
            // SchemaComponent or SchemaPersist.
            get
            {
                if (this.schemaDef != null)
                {
                    return this.schemaDef;
                }
                if (this.schemaComponent is C1SchemaRef)
                {
                    return ((C1SchemaRef)this.schemaComponent).SchemaDefComp;
                }
                if (this.schemaComponent is C1SchemaDef)
                {
                    return (C1SchemaDef)this.schemaComponent;
                }
                return null;
            }
        }

        /// <summary>
        /// Exposes only the direct schemaDef link, not the resolved Schema. Hidden from the
        /// property grid and from code completion.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public C1SchemaDef SchemaPersist
        {
            get
            {
                return this.schemaDef;
            }
            set
            {
                // Routed through AttachSchema so that assigning a schema also moves this
                // component's registration.
                this.AttachSchema(value);
            }
        }

        /// <summary>
        /// Read and written freely with no checks or side effects.
        /// </summary>
        internal bool Valid
        {
            get
            {
                return this.valid;
            }
            set
            {
                this.valid = value;
            }
        }

        /// <summary>
        /// Protected because the class is abstract: only subclasses construct it, starting with no
        /// schema links, no handlers and Valid false.
        /// </summary>
        protected BaseLogic()
        {
        }
    }
}
