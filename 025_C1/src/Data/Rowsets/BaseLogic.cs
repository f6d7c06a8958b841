/*
 * Raises the business-logic events for rows of linked rowsets and keeps this component registered
 * with its schema components. Each public event is a thin add/remove wrapper over a private
 * delegate field. The row classes call the internal Raise and On methods, and each of these builds
 * an args object only when a handler is subscribed. For the field-change and update-row events,
 * values that handlers set are handed back to the caller through ref parameters or the return
 * value. Schema links go through SetSchema and the SchemaComponent setter, which unregister from
 * the previous component before registering with the new one, and Dispose clears both links.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Util;
using C1.Util.Localization;
using C1.Data.SchemaObjects;
using C1.Data.InternalImpl;
using System.Data;

namespace C1.Data
{
	/// <summary>
	/// Base class for business logic anchor components such as C1TableLogic and C1DataSetLogic.
	/// Raises field-level and row-level events for the rows of the rowsets it is linked to.
	/// </summary>
	[
	 Designer("C1.Data.Design.C1DataComponentDesigner, C1.Data.Design"),
	]
	public abstract class BaseLogic : BaseComponent
	{
        #region fields

        /// <summary>
        /// Schema definition set directly through SetSchema or SchemaPersist. While it is non-null
        /// this component is registered with it, and the Schema getter prefers it over schemaOwner.
        /// </summary>
        private C1SchemaDef schemaDef;
        /// <summary>
        /// Schema component set through SchemaComponent, which may be a C1SchemaRef or a
        /// C1SchemaDef. The Schema getter resolves it only when schemaDef is null, and this
        /// component stays registered with it while it is non-null.
        /// </summary>
        private SchemaBase schemaOwner;

        /// <summary>
        /// Backing field for IsSiteNaming, stored and returned as given.
        /// </summary>
        private bool newInDesign = false;

		#endregion

		#region logic events

        /// <summary>Fired before a field value is set.</summary>
        [C1Description("BaseLogic.BeforeFieldChange", "Fired before a field value is set.")]
        [C1Category("Modification")]
        public event FieldChangeEventHandler BeforeFieldChange
        {
            // Every public event in this region only adds to or removes from a private delegate
            // field declared further down. The matching Raise or On method invokes that same
            // field, so subscribers and the row classes that raise the event meet at one delegate.
            add { eventFieldChange += value; }
            remove { eventFieldChange -= value; }
        }

        /// <summary>Fired after a field value is set.</summary>
        [C1Description("BaseLogic.AfterFieldChange", "Fired after a field value is set.")]
        [C1Category("Modification")]
        public event FieldChangeEventHandler AfterFieldChange
        {
            add { eventFieldChanged += value; }
            remove { eventFieldChanged -= value; }
        }

        /// <summary>Fired before a new (empty) row is added.</summary>
        [C1Description("BaseLogic.BeforeAddNew", "Fired before a new (empty) row is added.")]
        [C1Category("AddNew")]
        public event RowChangeEventHandler BeforeAddNew
        {
            add { eventRowAddNew += value; }
            remove { eventRowAddNew -= value; }
        }

        /// <summary>Fired after a new (empty) row is added.</summary>
        [C1Description("BaseLogic.AfterAddNew", "Fired after a new (empty) row is added.")]
        [C1Category("AddNew")]
        public event RowChangeEventHandler AfterAddNew
        {
            add { eventRowAddedNew += value; }
            remove { eventRowAddedNew -= value; }
        }


        /// <summary>Fired when all changes initiated by a field change are done and handled by the business logic code.</summary>
        [C1Description("BaseLogic.AfterChanges", "Fired when all changes initiated by a field change are done and handled by the business logic code.")]
        [C1Category("Modification")]
        public event RowChangeEventHandler AfterChanges
        {
            add { eventAfterChanges += value; }
            remove { eventAfterChanges -= value; }
        }


        /// <summary>Fired when the user starts editing a row, before the row enters edit mode.</summary>
        [C1Description("BaseLogic.BeforeBeginEdit", "Fired when the user starts editing a row, before the row enters edit mode.")]
        [C1Category("Edit")]
        public event RowChangeEventHandler BeforeBeginEdit
        {
            add { eventRowBeginEdit += value; }
            remove { eventRowBeginEdit -= value; }
        }

        /// <summary>Fired when the user starts editing a row, after the row enters edit mode.</summary>
        [C1Description("BaseLogic.AfterBeginEdit", "Fired when the user starts editing a row, after the row enters edit mode.")]
        [C1Category("Edit")]
        public event RowChangeEventHandler AfterBeginEdit
        {
            add { eventRowBeganEdit += value; }
            remove { eventRowBeganEdit -= value; }
        }


        /// <summary>Fired when the user finishes editing a row, before the row leaves edit mode.</summary>
        [C1Description("BaseLogic.BeforeEndEdit", "Fired when the user finishes editing a row, before the row leaves edit mode.")]
        [C1Category("Edit")]
        public event RowChangeEventHandler BeforeEndEdit
        {
			add { eventRowEndingEdit += value; }
			remove { eventRowEndingEdit -= value; }
		}

        /// <summary>Fired when the user finishes editing a row, after the row leaves edit mode.</summary>
        [C1Description("BaseLogic.AfterEndEdit", "Fired when the user finishes editing a row, after the row leaves edit mode.")]
        [C1Category("Edit")]
        public event RowChangeEventHandler AfterEndEdit
        {
            add { eventRowEndedEdit += value; }
            remove { eventRowEndedEdit -= value; }
        }


        /// <summary>Fired when the user cancels editing a row, before reverting the changes made to the row.</summary>
        [C1Description("BaseLogic.BeforeCancelEdit", "Fired when the user cancels editing a row, before reverting the changes made to the row.")]
        [C1Category("Edit")]
        public event RowChangeEventHandler BeforeCancelEdit
        {
            add { eventRowCancelingEdit += value; }
            remove { eventRowCancelingEdit -= value; }
        }

        /// <summary>Fired when the user cancels editing a row, after reverting the changes made to the row.</summary>
        [C1Description("BaseLogic.AfterCancelEdit", "Fired when the user cancels editing a row, after reverting the changes made to the row.")]
        [C1Category("Edit")]
        public event RowChangeEventHandler AfterCancelEdit
        {
            add { eventRowCanceledEdit += value; }
            remove { eventRowCanceledEdit -= value; }
        }

        /// <summary>Fired before a newly added row becomes a regular row in the rowset, that is, when its primary key and other required (AllowDbNull=false) fields are specified.</summary>
        [C1Description("BaseLogic.BeforeEndAddNew", "Fired before a newly added row becomes a regular row in the rowset, that is, when its primary key and other required (AllowDbNull=false) fields are specified.")]
        [C1Category("AddNew")]
        public event RowChangeEventHandler BeforeEndAddNew
        {
            add { eventRowEndingAddNew += value; }
            remove { eventRowEndingAddNew -= value; }
        }

        /// <summary>Fired after a newly added row becomes a regular row in the rowset, that is, when its primary key and other required (AllowDbNull=false) fields are specified.</summary>
        [C1Description("BaseLogic.AfterEndAddNew", "Fired after a newly added row becomes a regular row in the rowset, that is, when its primary key and other required (AllowDbNull=false) fields are specified.")]
        [C1Category("AddNew")]
        public event RowChangeEventHandler AfterEndAddNew
        {
            add { eventRowEndedAddNew += value; }
            remove { eventRowEndedAddNew -= value; }
        }


        /// <summary>Fired before first change is made to a row (a field value changes) after the row last entered edit mode.</summary>
        [C1Description("BaseLogic.BeforeFirstChange", "Fired before first change is made to a row (a field value changes) after the row last entered edit mode.")]
        [C1Category("Edit")]
        public event RowChangeEventHandler BeforeFirstChange
        {
            add { eventRowFirstChange += value; }
            remove { eventRowFirstChange -= value; }
        }

        /// <summary>Fired after first change is made to a row (a field value changes) after the row last entered edit mode.</summary>
        [C1Description("BaseLogic.AfterFirstChange", "Fired after first change is made to a row (a field value changes) after the row last entered edit mode.")]
        [C1Category("Edit")]
        public event RowChangeEventHandler AfterFirstChange
        {
            add { eventRowFirstChanged += value; }
            remove { eventRowFirstChanged -= value; }
        }


        /// <summary>Fired before a row is deleted.</summary>
        [C1Description("BaseLogic.BeforeDelete", "Fired before a row is deleted.")]
        [C1Category("Delete")]
        public event RowChangeEventHandler BeforeDelete
        {
            add { eventRowDelete += value; }
            remove { eventRowDelete -= value; }
        }

        /// <summary>Fired after a row is deleted.</summary>
        [C1Description("BaseLogic.AfterDelete", "Fired after a row is deleted.")]
        [C1Category("Delete")]
        public event RowChangeEventHandler AfterDelete
        {
            add { eventRowDeleted += value; }
            remove { eventRowDeleted -= value; }
        }

        /// <summary>Fired before modifications made to a row are committed to the database.</summary>
        [C1Description("BaseLogic.BeforeUpdateRow", "Fired before modifications made to a row are committed to the database.")]
        [C1Category("Update")]
        public event RowUpdateEventHandler BeforeUpdateRow
        {
            // The update-row pair use RowUpdateEventHandler because their args carry the session,
            // row status, error, SQL status and the four commands, some of which flow back to the
            // caller after handlers run.
            add { eventRowUpdate += value; }
            remove { eventRowUpdate -= value; }
        }

        /// <summary>Fired after modifications made to a row are commited to the database.</summary>
        [C1Description("BaseLogic.AfterUpdateRow", "Fired after modifications made to a row are commited to the database.")]
        [C1Category("Update")]
        public event RowUpdateEventHandler AfterUpdateRow
        {
            add { eventRowUpdated += value; }
            remove { eventRowUpdated -= value; }
        }


        /// <summary>Fired when AcceptChanges has been performed for a table or for the whole data set.</summary>
        [C1Description("BaseLogic.ChangesAccepted", "Fired when AcceptChanges has been performed for a table or for the whole data set.")]
        [C1Category("Misc")]
        public event RowChangeEventHandler ChangesAccepted
        {
            // ChangesAccepted and ChangesRejected are raised with a rowset supplied by the caller
            // rather than one read from a row, so they also serve table-wide or data-set-wide
            // accept and reject.
            add { eventChangesAccepted += value; }
            remove { eventChangesAccepted -= value; }
        }

        /// <summary>Fired when RejectChanges has been performed for a table or for the whole data set.</summary>
        [C1Description("BaseLogic.ChangesRejected", "Fired when RejectChanges has been performed for a table or for the whole data set.")]
        [C1Category("Misc")]
        public event RowChangeEventHandler ChangesRejected
        {
            add { eventChangesRejected += value; }
            remove { eventChangesRejected -= value; }
        }


        #endregion

        #region overrideables

        /// <summary>
        /// Base name from which AssignStandardName derives the designer site name. For example,
        /// C1TableLogic builds it from a prefix followed by its Table name.
        /// </summary>
        protected internal abstract string StandardName();

        #endregion

        #region implementation

        /// <summary>
        /// Unregisters from the directly set schema and then assigns null to SchemaComponent, so
        /// that setter also unregisters from the owner component. Both links are cleared before the
        /// base component is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.schemaDef != null)
            {
                this.schemaDef.UnregisterComponent(this);
            }
            this.schemaDef = null;
            this.SchemaComponent = null;
            base.Dispose(disposing);
        }


        /// <summary>
        /// Moves this component's registration from the previous schema definition to the new one,
        /// and passing null only unregisters. Passing the schema already held unregisters it and
        /// registers it again, leaving one registration.
        /// </summary>
        internal void SetSchema(C1SchemaDef schemaDef)
        {
            if (this.schemaDef != null)
            {
                this.schemaDef.UnregisterComponent(this);
            }
            this.schemaDef = schemaDef;
            if (this.schemaDef != null)
            {
                this.schemaDef.RegisterComponent(this);
            }
        }

        /// <summary>
        /// Gives the designer site a unique name derived from StandardName, and returns at once
        /// when the component has no site. Filter is subscribed to the namer's OnDUP only around
        /// the DuplicateFormat call, so it answers the namer's uniqueness checks for this call
        /// alone and is not left attached afterwards.
        /// </summary>
        internal void AssignStandardName()
        {
            if (this.Site == null)
            {
                return;
            }

            ComponentNamer t = new ComponentNamer();
            t.OnDUP += new NameCheckHandler(this.Filter);
            string standardName = t.DuplicateFormat(this.StandardName(), true, null, this);
            t.OnDUP -= new NameCheckHandler(this.Filter);
            // The chosen name is applied by renaming the site itself, which is why the method
            // needs a site to exist.
            Site.Name = standardName;
        }


        /// <summary>
        /// A candidate name counts as unique when the checked item's container has no component
        /// under that name, or when the component found there is the item itself. So a component
        /// keeping its current name is not reported as a duplicate. For example, if this component
        /// is already sited as "tableLogic1", checking that name finds the component itself and
        /// gives true. The item must be a sited IComponent in a container, because its site and
        /// container are read without checks.
        /// </summary>
        private void Filter(object sender, NameCheckArgs e)
        {
            IComponent component = (IComponent)e.Item;
            ISite site = component.Site;
            IComponent component2 = site.Container.Components[e.Name];

            e.IsUnique = component2 == null || component2 == component;
        }

		#endregion

		#region logic events

        /// <summary>
        /// Delegate fields behind the public events, each null until a handler subscribes. The
        /// Raise and On methods test them for null before building any event args.
        /// </summary>
        private FieldChangeEventHandler eventFieldChange;
        private FieldChangeEventHandler eventFieldChanged;
        private RowChangeEventHandler eventRowAddNew;
        private RowChangeEventHandler eventRowAddedNew;
        private RowChangeEventHandler eventAfterChanges;
        private RowChangeEventHandler eventRowBeginEdit;
        private RowChangeEventHandler eventRowBeganEdit;
        private RowChangeEventHandler eventRowEndingEdit;
        private RowChangeEventHandler eventRowEndedEdit;
        private RowChangeEventHandler eventRowCancelingEdit;
        private RowChangeEventHandler eventRowCanceledEdit;
        private RowChangeEventHandler eventRowEndingAddNew;
        private RowChangeEventHandler eventRowEndedAddNew;
        private RowChangeEventHandler eventRowFirstChange;
        private RowChangeEventHandler eventRowFirstChanged;
        private RowChangeEventHandler eventRowDelete;
        private RowChangeEventHandler eventRowDeleted;
        private RowUpdateEventHandler eventRowUpdate;
        private RowUpdateEventHandler eventRowUpdated;
        private RowChangeEventHandler eventChangesAccepted;
        private RowChangeEventHandler eventChangesRejected;
        #endregion

		#region protected internals

        #region functions called from within notification events

        /// <summary>
        /// Raised before any row exists, so the args carry the rowset and a null row. This method
        /// is virtual, so derived logic classes can override what happens before BeforeAddNew
        /// handlers would run.
        /// </summary>
        protected internal virtual void OnPreAddNew(C1DataTable rowset)
        {
            if (eventRowAddNew != null)
            {
                RowChangeEventArgs args = new RowChangeEventArgs(
                    rowset, null, DataRowActionEnum.AddNew, false);
                eventRowAddNew(rowset, args);
            }
        }

        #endregion

        #region functions called from within C1DataRow overrides

        /// <summary>
        /// Lets BeforeFieldChange handlers inspect, and possibly replace, a value that is about to
        /// be written. The event's sender and args table are row.DataTable, and the field is looked
        /// up by its number in that table's Fields.
        /// </summary>
        internal void RaiseBeforeFieldChange(C1DataRow row, int fieldNo, ref object val)
        {
            if (this.eventFieldChange != null)
            {
                DataField field = row.DataTable.Fields[fieldNo];

                object oldVal = null;
                // The old value reported to handlers is the Proposed version when one exists and
                // otherwise the Current version. For example, if Current is 3, an earlier edit
                // proposed 5, and 7 is now being written, handlers see old 5 and new 7.
                if (row.HasVersion(DataRowVersionEnum.Proposed))
                {
                    //it must be edit if proposed version exists
                    oldVal = row[field, DataRowVersionEnum.Proposed];
                }
                else
                {
                    oldVal = row[field, DataRowVersionEnum.Current];
                }
                FieldChangeEventArgs args = new FieldChangeEventArgs(
                    row.DataTable, row, field, val, oldVal);
                this.eventFieldChange(row.DataTable, args);
                // Whatever handlers leave in NewValue replaces val through the ref parameter, so
                // the calling row continues with the handler's value instead of the original one.
                val = args.NewValue;
            }
        }

        /// <summary>
        /// Reports a completed write with both the new and previous values. Unlike the
        /// before-change raiser, nothing a handler changes here flows back to the caller. The
        /// method is virtual so derived logic can extend it.
        /// </summary>
        protected internal virtual void OnPostFieldChanged(C1DataRow row, int fieldNo, object val, object oldVal)
        {
            if (this.eventFieldChanged != null)
            {
                FieldChangeEventArgs args = new FieldChangeEventArgs(
                    row.DataTable, row, row.DataTable.Fields[fieldNo], val, oldVal);
                this.eventFieldChanged(row.DataTable, args);
            }
        }

        /// <summary>
        /// Called from the row's OnAfterChanges hook and uses the AfterChanges action with modified
        /// set to false.
        /// </summary>
        internal void RaiseAfterChanges(C1DataRow row)
        {
            if (this.eventAfterChanges != null)
            {
                RowChangeEventArgs args = new RowChangeEventArgs(
                    row.DataTable, row, DataRowActionEnum.AfterChanges, false);
                this.eventAfterChanges(row.DataTable, args);
            }
        }

        /// <summary>
        /// Each before/after pair builds identical args with the same action value and differs only
        /// in which delegate it invokes. Handlers therefore tell the two phases apart by the event
        /// they subscribed to, not by the args.
        /// </summary>
        internal void RaiseBeforeBeginEdit(C1DataRow row)
        {
            if (eventRowBeginEdit != null)
            {
                RowChangeEventArgs args = new RowChangeEventArgs(
                    row.DataTable, row, DataRowActionEnum.BeginEdit, false);
                eventRowBeginEdit(row.DataTable, args);
            }
        }

        internal void RaiseAfterBeginEdit(C1DataRow row)
        {
            if (eventRowBeganEdit != null)
            {
                RowChangeEventArgs args = new RowChangeEventArgs(
                    row.DataTable, row, DataRowActionEnum.BeginEdit, false);
                eventRowBeganEdit(row.DataTable, args);
            }
        }

        /// <summary>
        /// The EndEdit pair are the only row raisers here that pass a caller-supplied modified flag
        /// into the args; every other one passes false.
        /// </summary>
        internal void RaiseBeforeEndEdit(C1DataRow row, bool modified)
        {
            if (eventRowEndingEdit != null)
            {
                RowChangeEventArgs args = new RowChangeEventArgs(
                    row.DataTable, row, DataRowActionEnum.EndEdit, modified);
                eventRowEndingEdit(row.DataTable, args);
            }
        }

        internal void RaiseAfterEndEdit(C1DataRow row, bool modified)
        {
            if (eventRowEndedEdit != null)
            {
                RowChangeEventArgs args = new RowChangeEventArgs(
                    row.DataTable, row, DataRowActionEnum.EndEdit, modified);
                eventRowEndedEdit(row.DataTable, args);
            }
        }

        internal void RaiseBeforeCancelEdit(C1DataRow row) 
        {
            if (eventRowCancelingEdit != null)
            {
                RowChangeEventArgs args = new RowChangeEventArgs(
                    row.DataTable, row, DataRowActionEnum.CancelEdit, false);
                eventRowCancelingEdit(row.DataTable, args);
            }
        }

        internal void RaiseAfterCancelEdit(C1DataRow row)
        {
            if (eventRowCanceledEdit != null)
            {
                RowChangeEventArgs args = new RowChangeEventArgs(
                    row.DataTable, row, DataRowActionEnum.CancelEdit, false);
                eventRowCanceledEdit(row.DataTable, args);
            }
        }

        internal void RaiseBeforeEndAddNew(C1DataRow row)
        {
            if (eventRowEndingAddNew != null)
            {
                RowChangeEventArgs args = new RowChangeEventArgs(
                    row.DataTable, row, DataRowActionEnum.EndAddNew, false);
                eventRowEndingAddNew(row.DataTable, args);
            }
        }

        internal void RaiseAfterEndAddNew(C1DataRow row)
        {
            if (eventRowEndedAddNew != null)
            {
                RowChangeEventArgs args = new RowChangeEventArgs(
                    row.DataTable, row, DataRowActionEnum.EndAddNew, false);
                eventRowEndedAddNew(row.DataTable, args);
            }
        }

        internal void RaiseBeforeFirstChange(C1DataRow row)
        {
            if (eventRowFirstChange != null)
            {
                RowChangeEventArgs args = new RowChangeEventArgs(
                    row.DataTable, row, DataRowActionEnum.FirstChange, false);
                eventRowFirstChange(row.DataTable, args);
            }
        }

        internal void RaiseAfterFirstChange(C1DataRow row)
        {
            if (eventRowFirstChanged != null)
            {
                RowChangeEventArgs args = new RowChangeEventArgs(
                    row.DataTable, row, DataRowActionEnum.FirstChange, false);
                eventRowFirstChanged(row.DataTable, args);
            }
        }

        /// <summary>
        /// Unlike the other row events, these args also carry the parent row, which is null when
        /// the row was added without a parent.
        /// </summary>
        internal void RaiseAfterAddNew(C1DataRow row, C1DataRow parentRow)
        {
            if (eventRowAddedNew != null)
            {
                RowChangeEventArgs args = new RowChangeEventArgs(
                    row.DataTable, row, parentRow, DataRowActionEnum.AddNew, false);
                eventRowAddedNew(row.DataTable, args);
            }
        }

        internal void RaiseBeforeDelete(C1DataRow row)
        {
            if (eventRowDelete != null)
            {
                RowChangeEventArgs args = new RowChangeEventArgs(
                    row.DataTable, row, DataRowActionEnum.Delete, false);
                eventRowDelete(row.DataTable, args);
            }
        }

        /// <summary>
        /// The values array supplied by the deleting row is placed in the args next to the row, so
        /// AfterDelete handlers receive those values.
        /// </summary>
        internal void RaiseAfterDelete(C1DataRow row, object[] values)
        {
            if (eventRowDeleted != null)
            {
                RowChangeEventArgs args = new RowChangeEventArgs(
                    row.DataTable, row, values, DataRowActionEnum.Delete, false);
                eventRowDeleted(row.DataTable, args);
            }
        }

        #endregion

        #region functions called from within DataSession overrides

        /// <summary>
        /// These take the rowset explicitly and use it as both the sender and the args table,
        /// rather than reading the table from the row as the row-level raisers do.
        /// </summary>
        internal void RaiseChangesAccepted(DiagramSession context, C1DataTable rowset, C1DataRow row)
        {
            if (eventChangesAccepted != null)
            {
                RowChangeEventArgs args = new RowChangeEventArgs(
                    rowset, row, DataRowActionEnum.AcceptChanges, false);
                eventChangesAccepted(rowset, args);
            }
        }

        internal void RaiseChangesRejected(DiagramSession context, C1DataTable rowset, C1DataRow row)
        {
            if (eventChangesRejected != null)
            {
                RowChangeEventArgs args = new RowChangeEventArgs(
                    rowset, row, DataRowActionEnum.RejectChanges, false);
                eventChangesRejected(rowset, args);
            }
        }

        /// <summary>
        /// Gives BeforeUpdateRow handlers the session, row, status, error, SQL status and the four
        /// commands. After the handlers run, the insert, delete, update and select commands are
        /// copied back so a handler can substitute any of them. The Status that handlers leave in
        /// the args is returned to the caller.
        /// </summary>
        internal RowEventStatusEnum RaiseBeforeUpdateRow(DiagramSession context, C1DataRow row, RowEventStatusEnum status, ref Exception ex, ref SqlResultStatusEnum sqlStatus, ref object insertCommand, ref object deleteCommand, ref object updateCommand, ref object selectCommand)
        {
            if (eventRowUpdate != null)
            {
                RowUpdateEventArgs args = new RowUpdateEventArgs(
                    context, row, status, ex, sqlStatus, insertCommand, deleteCommand, updateCommand, selectCommand);
                eventRowUpdate(row.DataTable, args);
                insertCommand = args.InsertCommand;
                deleteCommand = args.DeleteCommand;
                updateCommand = args.UpdateCommand;
                selectCommand = args.SelectCommand;
                return args.Status;
            }
            // With no handler the result is Continue, whatever status was passed in.
            return RowEventStatusEnum.Continue;
        }

        /// <summary>
        /// After the update, handlers may replace the error and the SQL status, which are copied
        /// back through ex and sqlStatus, and the returned Status tells the caller how to go on.
        /// The commands are taken by value here, so handler changes to them do not reach the
        /// caller. With no handler the incoming status is returned unchanged, unlike the
        /// before-update raiser, which falls back to Continue.
        /// </summary>
        internal RowEventStatusEnum RaiseAfterUpdateRow(DiagramSession context, C1DataRow row, RowEventStatusEnum status, ref Exception ex, ref SqlResultStatusEnum sqlStatus, object insertCommand, object deleteCommand, object updateCommand, object selectCommand)
        {
            if (eventRowUpdated != null)
            {
                RowUpdateEventArgs args = new RowUpdateEventArgs(
                    context, row, status, ex, sqlStatus, insertCommand, deleteCommand, updateCommand, selectCommand);
                eventRowUpdated(row.DataTable, args);
                ex = args.Error;
                sqlStatus = args.SqlStatus;
                return args.Status;
            }
            return status;
        }

        #endregion

        #endregion

		#region internals

        /// <summary>
        /// Returns the component containing the schema this component logic was built for.
        /// </summary>
        [C1Description("BaseLogic.SchemaComponent", "Returns or sets the C1SchemaDef component holding the owner schema.")]
        [C1Category("Schema")]
        public SchemaBase SchemaComponent
        {
            get { return this.schemaOwner; }
            // Unregisters from the old owner before storing and registering with the new one.
            // Setting null, as Dispose does, only unregisters.
            set
            {
                if (this.schemaOwner != null)
                {
                    this.schemaOwner.UnregisterComponent(this);
                }

                this.schemaOwner = value;

                if (this.schemaOwner != null)
                {
                    this.schemaOwner.RegisterComponent(this);
                }
            }
        }

        /// <summary>
		/// Returns the component containing the schema this component logic was built for.
		/// </summary>
		[
		 Browsable(false), 
		 C1Description("BaseLogic.Schema", "Returns or sets the C1SchemaDef component holding the owner schema."),
         C1Category("Schema"),
		]
		public C1SchemaDef Schema
		{
			// Resolves the effective schema definition in this priority order: the directly set
			// schemaDef first, then ResolvedSchemaDef if the owner is a C1SchemaRef, then the
			// owner itself if it is a C1SchemaDef, and otherwise null. C1TableLogic.SchemaTable
			// looks up its table through this getter.
			get
			{
                if (this.schemaDef != null)
                {
                    return this.schemaDef;
                }
                if (this.schemaOwner != null && this.schemaOwner is C1SchemaRef)
                    return ((C1SchemaRef)this.schemaOwner).ResolvedSchemaDef;
                if (this.schemaOwner != null && this.schemaOwner is C1SchemaDef)
                    return (C1SchemaDef)this.schemaOwner;
                return null;
			}
		}
		
		/// <summary>
		/// Returns or sets the component containing the schema this component logic was built for.
		/// </summary>
		[
		 Browsable(false), 
		 EditorBrowsable(EditorBrowsableState.Never),
		]
		public C1SchemaDef SchemaPersist
		{
            // Returns only the directly set definition, never one resolved through
            // SchemaComponent, so it reflects exactly what SetSchema stored.
            get
            {
                return this.schemaDef;
            }
            set
            {
                // Going through SetSchema keeps the registration with the schema in step with the
                // stored value.
                SetSchema(value);
            }
		}

        /// <summary>
        /// Read/write wrapper over newInDesign; this class only stores the value and returns it.
        /// </summary>
        internal bool IsSiteNaming
        {
            get { return this.newInDesign; }
            set { this.newInDesign = value; }
        }

		#endregion
	}
}
