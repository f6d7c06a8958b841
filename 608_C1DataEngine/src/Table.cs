/*
 * Abstract base for a named table whose columns come from a settings object, either a dictionary
 * or any object whose property values are Types. The same columns are exposed through an
 * ExpandoObject keyed by column name, plus a "Table" entry that points back to the table. Activate
 * lazily builds the engine TableImpl from workspace metadata, and ExecuteInternal activates the
 * table and wraps the TableImpl in a TableView. After restore, AfterRestore reattaches the
 * workspace to the table and its columns before it refills the expando.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
    [DataContract]
    public abstract partial class Table
    {
        protected ExpandoObject _expando;
        const long initialColumnSize = 10000;
        [DataMember]
        public string Name { get; private set; }
        /// <summary>
        /// By default the output columns are the declared Columns, and the setter ignores any value
        /// it is given.
        /// </summary>
        internal virtual List<Column> OutputColumns 
        { 
            get
            {
                return this.Columns;
            }
            set
            {
            }
        }

        internal Table(string name)
        {
            this.Columns = new List<Column>();
            _expando = new ExpandoObject();
            this.Name = name;
        }

        internal virtual void Init(object settings)
        {
            // Settings are parsed first because FillExpando enumerates the columns that parsing
            // creates.
            this.ParseSettings(settings);
            this.FillExpando();
        }

        internal virtual void Init(Workspace ws)
        {
            this.Workspace = ws;
            foreach (var c in this.Columns)
                c.Init(ws);
        }

        internal void AfterRestore(Workspace ws)
        {       
            // The workspace and the columns must be re-initialised before FillExpando runs.
            Init(ws);
            FillExpando();
        }

        [IgnoreDataMember]
        internal ColumnImpl[] ColumnValues { get { return _columnValues; } }

        [IgnoreDataMember]
        internal ExpandoObject Settings { get { return _expando; } }

        protected virtual void ParseSettings(object settings)
        {
            // A dictionary is read entry by entry; any other object is read through its public
            // properties, so new { Id = typeof(int) } declares a column Id.
            var dict = settings as IDictionary<string, object>;
            if(dict != null)
            {
                foreach (var prop in dict)
                    ParseProperty(prop.Key, prop.Value);
            }
            else
            {
                foreach (var prop in settings.GetType().GetProperties())
                    ParseProperty(prop.Name, prop.GetValue(settings, null));
            }
        }

        protected virtual void ParseProperty(string name, object value)
        {     
            // A value that is not a Type turns into null here. A column is added only when
            // Utils.IsSupportedType accepts the type, as for ("Id", typeof(int)).
            Type type = value as Type;
            if (!Utils.IsSupportedType(type))
                return;

            var col = new Column(this, name, type);
            this.Columns.Add(col);
        }

        protected virtual void FillExpando()
        {
            // Adding through IDictionary throws ArgumentException on a duplicate key, so two
            // columns with the same name, or a column named "Table", make this fail.
            IDictionary<string, object> d = _expando;
            foreach (var c in OutputColumns)
                d.Add(c.Name, c);
            d.Add("Table", this);
        }

        internal virtual void Activate()
        {
            // Runs only once per table. Workspace must already be set by Init(ws), because both
            // the TableImpl and each column lookup go through Workspace.Meta.
            if (this.TableImpl != null)
                return;
            TableImpl = new TableImpl(Workspace.Meta, Name);

            foreach (var col in Columns)
            {
                // Each column is resolved in the metadata by its full original name, with no query
                // context.
                ColumnImpl c = Workspace.Meta.Find(col.FullOriginalName, (BaseQueryImpl)null, true);
                TableImpl.AddColumn(c);
            }
        }

        internal virtual IDataList ExecuteInternal()
        {
            // Activation is idempotent, so repeated executions reuse one TableImpl, while each
            // call returns a new TableView.
            Activate();
            return new TableView(TableImpl, 0);
        }
    }
}
