/*
 * Builds a table schema from an anonymous settings object. The constructor stores the name, turns
 * each settings property whose value is a supported Type into a column definition, and then
 * exposes the table and its columns by name through an ExpandoObject. Activate later creates the
 * storage table from those definitions, once. BaseTable is the concrete form; Execute and Update
 * are empty hooks.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime.Serialization;
using System.Reflection;

namespace C1.DataEngine
{
    [DataContract]
    abstract class TableDef
    {
        #region Schema types
        // Properties:
        [DataMember]
        public string Name { get; private set; }
        internal Table TableImpl { get; private set; }

        // Fields:
        [DataMember]
        internal List<ColumnDef> _columns = new List<ColumnDef>();
        #endregion

        #region Cross types
        internal Column[] _columnValues;
        internal ExpandoObject _expando = new ExpandoObject();
        #endregion

        #region Cross public

        [IgnoreDataMember]
        public Column[] ColumnValues { get { return _columnValues; } }
        [IgnoreDataMember]
        public ExpandoObject Settings { get { return _expando; } }
        #endregion

        // c'tor:
        internal TableDef(string name, object settings)
        {
            Name = name;
            // ParseSettings must run before FillExpando, because FillExpando reads the _columns
            // list it fills.
            ParseSettings(settings);
            FillExpando();
        }

        #region Internal

        // Initializes _columns collection, from settings properties of type System.Type.
        internal virtual void ParseSettings(object settings)
        {
            // Every public property of the settings object is a candidate column, named after the
            // property. The "as Type" cast yields null for a value that is not a Type.
            foreach (var prop in settings.GetType().GetProperties())
            {
                var colName = prop.Name;
                var type = prop.GetValue(settings, null) as Type;
                if (DataType.Supports(type))
                {
                    _columns.Add(new ColumnDef(this, colName, type));
                }
            }
        }

        internal virtual void FillExpando()
        {
            // IDictionary.Add throws on a duplicate key, so a column named "_obj" would make
            // construction fail.
            var settings = _expando as IDictionary<string, Object>;
            settings.Add("_obj", this);
            foreach (var col in _columns)
            {
                settings.Add(col.Name, col);
            }
        }
        #endregion

        #region Public

        public virtual void Activate()
        {
            // Repeated calls return early, so columns are created only on the first activation.
            if (TableImpl != null)
            {
                return;
            }
            TableImpl = new Table(Name);

            const long initialColumnSize = 10000;
            foreach (var colDef in _columns)
            {
                // The initial size scales with the element size. For example, if GetTypeSize
                // returns 4, then 10000 * 4 = 40000 is passed.
                var col = Column.Get(colDef.Name, colDef.Type, Name, initialColumnSize * Utils.GetTypeSize(colDef.Type), null);
                TableImpl.AddColumn(col);
            }
        }

        // For evaluation of derived columns. E.g. hash aggregator.
        public virtual void Execute()
        {
        }

        // Update row count and column rows size from the columns in the current table.
        public virtual void Update()
        {
        }
        #endregion
    }


    /// <summary>
    /// Represents a base table.
    /// </summary>
    [DataContract]
    class BaseTable : TableDef
    {
        public BaseTable(string name, object settings)
            : base(name, settings)
        {
        }
    }
}
