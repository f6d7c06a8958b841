// In no part: the document's data schema (C1.FenleVel.DataBinding), the data sources and data sets a document's
// bindings, script aggregates and imported reports read: written from their callers (018's C1PrintDocument, which
// creates, clears and saves it; 155's RdlImporter, which fills it from a report's data sources, data sets, queries
// and fields; 017's ScriptManagerBase, which finds a data set by name or index; 015's DataSetHandler
// (FieldDataHandler.cs), which loads a data set's rows through its query; 015's DataSetFieldScriptExpression,
// which walks from a data set up to its document).
using System;
using System.Data;
using System.Data.Common;

namespace C1.FenleVel.DataBinding
{
    /// <summary>The data sources and data sets of a document.</summary>
    public partial class C1DataSchema : ICollectionOwner
    {
        private readonly C1PrintDocument _owner;
        private readonly DataSourceCollection _dataSources;
        private readonly DataSetCollection _dataSets;

        internal C1DataSchema(C1PrintDocument owner)
        {
            _owner = owner;
            _dataSources = new DataSourceCollection(this);
            _dataSets = new DataSetCollection(this);
        }

        /// <summary>The document the schema belongs to.</summary>
        public C1PrintDocument Owner
        {
            get { return _owner; }
        }

        public DataSourceCollection DataSources
        {
            get { return _dataSources; }
        }

        public DataSetCollection DataSets
        {
            get { return _dataSets; }
        }

        /// <summary>Whether the schema holds anything to save.</summary>
        public bool ShouldSerialize()
        {
            return _dataSources.Count > 0 || _dataSets.Count > 0;
        }

        /// <summary>Removes the data sets, then the data sources.</summary>
        public void Clear()
        {
            _dataSets.Clear();
            _dataSources.Clear();
        }

        #region ICollectionOwner: a data source removed leaves the queries that read it without a source

        void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
        {
            if (sender == _dataSources)
                DetachDataSource((DataSource)item);
        }

        void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
        {
            if (sender == _dataSources && oldValue != newValue)
                DetachDataSource((DataSource)oldValue);
        }

        void ICollectionOwner.OnClear(object sender)
        {
            if (sender == _dataSources)
                foreach (DataSource source in _dataSources)
                    DetachDataSource(source);
        }

        private void DetachDataSource(DataSource source)
        {
            if (source == null)
                return;
            foreach (DataSet dataSet in _dataSets)
                if (dataSet.Query.DataSource == source)
                    dataSet.Query.DataSource = null;
        }

        void ICollectionOwner.OnClearComplete(object sender)
        {
        }

        void ICollectionOwner.OnInsert(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnRemove(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
        {
        }

        #endregion
    }

    /// <summary>How a data source connects: the provider and the connection string (for XmlFile, the file).</summary>
    public class ConnectionProperties
    {
        private DataProviderEnum _dataProvider = DataProviderEnum.OLEDB;
        private string _connectString;
        private bool _integratedSecurity = true;

        public DataProviderEnum DataProvider
        {
            get { return _dataProvider; }
            set { _dataProvider = value; }
        }

        public string ConnectString
        {
            get { return _connectString; }
            set { _connectString = value; }
        }

        /// <summary>Whether the connection logs on with the Windows account (a report's data source says so): see
        /// GetConnectionString.</summary>
        public bool IntegratedSecurity
        {
            get { return _integratedSecurity; }
            set { _integratedSecurity = value; }
        }

        /// <summary>The ADO.NET factory of the provider; null for an XML file, which is read without one.</summary>
        internal DbProviderFactory GetFactory()
        {
            switch (_dataProvider)
            {
                case DataProviderEnum.SQL:
                    return System.Data.SqlClient.SqlClientFactory.Instance;
                case DataProviderEnum.OLEDB:
                    return System.Data.OleDb.OleDbFactory.Instance;
                case DataProviderEnum.ODBC:
                    return System.Data.Odbc.OdbcFactory.Instance;
                case DataProviderEnum.Oracle:
                    return DbProviderFactories.GetFactory("System.Data.OracleClient");
                default:
                    return null;
            }
        }

        /// <summary>A connection of the provider over the connection string (not opened).</summary>
        public DbConnection CreateConnection()
        {
            DbProviderFactory factory = GetFactory();
            if (factory == null)
                return null;
            DbConnection connection = factory.CreateConnection();
            connection.ConnectionString = GetConnectionString();
            return connection;
        }

        /// <summary>The connection string, asking for the Windows account's logon (Integrated Security=SSPI) where
        /// the data source says so and the string names no logon of its own (SQL and OLE DB providers).</summary>
        internal string GetConnectionString()
        {
            if (!_integratedSecurity || string.IsNullOrEmpty(_connectString)
                || (_dataProvider != DataProviderEnum.SQL && _dataProvider != DataProviderEnum.OLEDB))
                return _connectString;
            var builder = new DbConnectionStringBuilder();
            builder.ConnectionString = _connectString;
            foreach (string key in new[] { "Integrated Security", "Trusted_Connection", "User ID", "UID", "Password", "PWD" })
                if (builder.ContainsKey(key))
                    return _connectString;
            builder["Integrated Security"] = "SSPI";
            return builder.ConnectionString;
        }

        /// <summary>An adapter of the provider that fills tables through the command.</summary>
        public DbDataAdapter CreateDataAdapter(DbCommand command)
        {
            DbProviderFactory factory = GetFactory();
            if (factory == null)
                return null;
            DbDataAdapter adapter = factory.CreateDataAdapter();
            adapter.SelectCommand = command;
            return adapter;
        }

        public void AssignFrom(ConnectionProperties source)
        {
            _dataProvider = source._dataProvider;
            _connectString = source._connectString;
            _integratedSecurity = source._integratedSecurity;
        }
    }

    /// <summary>A named data source: where data sets' queries get their data.</summary>
    public class DataSource : NamedCollectionItem
    {
        private readonly ConnectionProperties _connectionProperties = new ConnectionProperties();
        private bool _transaction;

        public DataSource()
        {
        }

        /// <summary>Whether the data sets over the source are read in one transaction (a report's data source
        /// says so).</summary>
        public bool Transaction
        {
            get { return _transaction; }
            set { _transaction = value; }
        }

        public ConnectionProperties ConnectionProperties
        {
            get { return _connectionProperties; }
        }

        /// <summary>The schema's collection holding the source.</summary>
        public new DataSourceCollection Owner
        {
            get { return (DataSourceCollection)base.Owner; }
        }

        public override void AssignFrom(NamedCollectionItem source)
        {
            base.AssignFrom(source);
            DataSource ds = source as DataSource;
            if (ds != null)
            {
                _connectionProperties.AssignFrom(ds._connectionProperties);
                _transaction = ds._transaction;
            }
        }
    }

    public class DataSourceCollection : NamedCollection
    {
        internal DataSourceCollection(C1DataSchema owner)
            : base(owner)
        {
        }

        protected internal override Type GetItemType()
        {
            return typeof(DataSource);
        }

        public new C1DataSchema Owner
        {
            get { return (C1DataSchema)base.Owner; }
        }

        public new DataSource this[int index]
        {
            get { return (DataSource)base[index]; }
        }

        public new DataSource this[string name]
        {
            get { return (DataSource)FindByName(name); }
        }
    }

    /// <summary>A named set of rows: a query over a data source, its fields, a row filter and a row limit.</summary>
    public class DataSet : NamedCollectionItem
    {
        private readonly Query _query;
        private readonly DataSetFieldCollection _fields;
        private readonly ExpressionCollection _filters = new ExpressionCollection(null);
        private string _rowFilter;
        private int _maxRecords = -1;

        public DataSet()
        {
            _query = new Query(this);
            // the fields and the query's parameters need nothing of their set: their collections have no owner
            _fields = new DataSetFieldCollection(null);
        }

        public Query Query
        {
            get { return _query; }
        }

        public DataSetFieldCollection Fields
        {
            get { return _fields; }
        }

        /// <summary>The expressions the set's rows are filtered by (an RDL data set's Filters).</summary>
        public ExpressionCollection Filters
        {
            get { return _filters; }
        }

        /// <summary>The filter the loaded rows are shown through (a DataView row filter), or null.</summary>
        public string RowFilter
        {
            get { return _rowFilter; }
            set { _rowFilter = value; }
        }

        /// <summary>How many rows are loaded at most: a negative number loads all, zero none.</summary>
        public int MaxRecords
        {
            get { return _maxRecords; }
            set { _maxRecords = value; }
        }

        /// <summary>The schema's collection holding the set.</summary>
        public new DataSetCollection Owner
        {
            get { return (DataSetCollection)base.Owner; }
        }

        public override void AssignFrom(NamedCollectionItem source)
        {
            base.AssignFrom(source);
            DataSet ds = source as DataSet;
            if (ds == null)
                return;
            _query.AssignFrom(ds._query);
            _rowFilter = ds._rowFilter;
            _maxRecords = ds._maxRecords;
            _filters.AssignFrom(ds._filters);
            _fields.Clear();
            foreach (DataSetField field in ds._fields)
                _fields.Add(field.Clone());
        }
    }

    public class DataSetCollection : NamedCollection
    {
        internal DataSetCollection(C1DataSchema owner)
            : base(owner)
        {
        }

        protected internal override Type GetItemType()
        {
            return typeof(DataSet);
        }

        public new C1DataSchema Owner
        {
            get { return (C1DataSchema)base.Owner; }
        }

        public new DataSet this[int index]
        {
            get { return (DataSet)base[index]; }
        }

        /// <summary>The set of the name (case ignored), or null.</summary>
        public new DataSet this[string name]
        {
            get { return (DataSet)FindByName(name); }
        }

        public new DataSet FindByName(string name)
        {
            return (DataSet)base.FindByName(name);
        }

        /// <summary>The index of the set of the name (case ignored), or -1.</summary>
        public int IndexByName(string name)
        {
            return IndexOfName(name);
        }
    }

    /// <summary>A field of a data set: a column of its rows (DataField) or an expression over them.</summary>
    public class DataSetField : NamedCollectionItem
    {
        private string _dataField;
        private string _expressionText;

        public DataSetField()
        {
        }

        public string DataField
        {
            get { return _dataField; }
            set { _dataField = value; }
        }

        public string ExpressionText
        {
            get { return _expressionText; }
            set { _expressionText = value; }
        }

        public override void AssignFrom(NamedCollectionItem source)
        {
            base.AssignFrom(source);
            DataSetField f = source as DataSetField;
            if (f != null)
            {
                _dataField = f._dataField;
                _expressionText = f._expressionText;
            }
        }
    }

    public class DataSetFieldCollection : NamedCollection
    {
        internal DataSetFieldCollection(ICollectionOwner owner)
            : base(owner)
        {
        }

        protected internal override Type GetItemType()
        {
            return typeof(DataSetField);
        }

        public new DataSetField this[int index]
        {
            get { return (DataSetField)base[index]; }
        }

        public new DataSetField this[string name]
        {
            get { return (DataSetField)FindByName(name); }
        }
    }

    /// <summary>A named parameter of a query; its value is the text given for it.</summary>
    public class QueryParameter : NamedCollectionItem
    {
        private string _value;

        public QueryParameter()
        {
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public override void AssignFrom(NamedCollectionItem source)
        {
            base.AssignFrom(source);
            QueryParameter p = source as QueryParameter;
            if (p != null)
                _value = p._value;
        }
    }

    public class QueryParameterCollection : NamedCollection
    {
        internal QueryParameterCollection(ICollectionOwner owner)
            : base(owner)
        {
        }

        protected internal override Type GetItemType()
        {
            return typeof(QueryParameter);
        }

        public new QueryParameter this[int index]
        {
            get { return (QueryParameter)base[index]; }
        }
    }

    /// <summary>What a data set reads: a command of a data source and its parameters.</summary>
    public partial class Query
    {
        private readonly DataSet _owner;
        private DataSource _dataSource;
        private CommandTypeEnum _commandType = CommandTypeEnum.Text;
        private string _commandText;
        private int _timeout = 30;
        private readonly QueryParameterCollection _parameters;

        internal Query(DataSet owner)
        {
            _owner = owner;
            _parameters = new QueryParameterCollection(null);
        }

        /// <summary>The data set of the query.</summary>
        public DataSet Owner
        {
            get { return _owner; }
        }

        public DataSource DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        public CommandTypeEnum CommandType
        {
            get { return _commandType; }
            set { _commandType = value; }
        }

        public string CommandText
        {
            get { return _commandText; }
            set { _commandText = value; }
        }

        /// <summary>The command's time-out in seconds.</summary>
        public int Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        public QueryParameterCollection Parameters
        {
            get { return _parameters; }
        }

        /// <summary>The command over a new connection of the data source, with the parameters (null without a
        /// source or for an XML file).</summary>
        public DbCommand CreateCommand()
        {
            if (_dataSource == null)
                return null;
            DbConnection connection = _dataSource.ConnectionProperties.CreateConnection();
            if (connection == null)
                return null;
            DbCommand command = connection.CreateCommand();
            command.CommandText = _commandText;
            command.CommandTimeout = _timeout;
            switch (_commandType)
            {
                case CommandTypeEnum.StoredProcedure:
                    command.CommandType = System.Data.CommandType.StoredProcedure;
                    break;
                case CommandTypeEnum.TableDirect:
                    command.CommandType = System.Data.CommandType.TableDirect;
                    break;
                default:
                    command.CommandType = System.Data.CommandType.Text;
                    break;
            }
            foreach (QueryParameter p in _parameters)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = p.Name;
                parameter.Value = (object)p.Value ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        public void AssignFrom(Query source)
        {
            _dataSource = source._dataSource;
            _commandType = source._commandType;
            _commandText = source._commandText;
            _timeout = source._timeout;
            _parameters.Clear();
            foreach (QueryParameter p in source._parameters)
                _parameters.Add(p.Clone());
        }
    }
}
