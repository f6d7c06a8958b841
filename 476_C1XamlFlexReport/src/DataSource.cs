using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
	/// <summary>
	/// Represents a data source of report.
	/// </summary>
	public partial class DataSource : StrongNamedReportObject
	{

		public const IsolationLevel c_DefIsolationLevel = IsolationLevel.ReadCommitted;
		
#if WINFORMS
		const DataProvider c_DefDataProvider = C1.Win.FlexReport.DataProvider.Auto;
#else
		const DataProvider c_DefDataProvider = C1.Xaml.FlexReport.DataProvider.Auto;
#endif
		const int c_DefCommandTimeout = -1;
#if WINFORMS
		const RecordSourceType c_DefRecordSourceType = C1.Win.FlexReport.RecordSourceType.Auto;
#else
		const RecordSourceType c_DefRecordSourceType = C1.Xaml.FlexReport.RecordSourceType.Auto;
#endif
		const FilterExpressionSyntax c_DefFilterSyntax = FilterExpressionSyntax.DataView;
		const int c_DefMaxRecords = 0;
		const bool c_DefEncloseParameterValues = true;
		const ParameterPassingMode c_DefParameterPassingMode = ParameterPassingMode.Default;

		static readonly StringParser.Params s_ReportParameterParams = new StringParser.Params()
		{
			IdentOpenBracket = '[',
			IdentCloseBracket = ']',
			IgnoreCase = true,
			QuotesChar = null
		};

		static readonly DataSource.PropsTable s_PropsTable = new DataSource.PropsTable();

		#region Read/write properties/fields

		BraneLia _owner;

		DataProvider _dataProvider;

		string _connectionString;

        ParameterPassingMode _parameterPassingMode;

		string _recordSource;

		RecordSourceType _recordSourceType;
		
		string _filter;
		
		FilterExpressionSyntax _filterSyntax;
		
		int _maxRecords;
		
        SortDefinitionCollection _sortDefinitions;

        CalculatedFieldCollection _calculatedFields;

		bool _encloseParameterValues = c_DefEncloseParameterValues;

		int _commandTimeOut = c_DefCommandTimeout;

		IsolationLevel _isolationLevel = c_DefIsolationLevel;

		#endregion

		#region Non-persistent properties/fields
		object _dataObject;
		
		string _factoryName;

		DataLinkBase _dataLink;

		DataSourceInfo _dataSourceInfo;

		DataHandler _dataHandler;

		object _cachedData;

		#endregion
		
		
		/// <summary>
		/// Initializes a new instance of the DataSource class. 
		/// </summary>
		public DataSource()
		{			
			_sortDefinitions = new SortDefinitionCollection(this);
			_calculatedFields = new CalculatedFieldCollection(this);
		}		

#if WINFORMS
        internal override C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
#else
        internal override C1.Xaml.Document.Serialization.IC1PropsTable GetPropsTable()
#endif
        {
            return s_PropsTable;
        }
	
		internal void BeforeRender()
		{			
			foreach (SortDefinition sortDef in _sortDefinitions)
				sortDef.BeforeRender();
		}

		internal void AfterRender()
		{			
			foreach (SortDefinition sortDef in _sortDefinitions)
				sortDef.AfterRender();
		}

		internal void ResetCachedData()
		{
			_cachedData = null;
		}

		/// <summary>
		/// Opens the data source.
		/// </summary>
		/// <param name="externalFilterExpression">External filter expression.</param>
		public void Open(string externalFilterExpression)
		{			
			// A recordset set through SetRecordset or Recordset takes priority over the provider,
			// so the connection settings and the cache are not used while it is set.
			object dataObject = _dataObject;
			
				if (dataObject == null)
				{
					// A report with no owner fetches directly and does not use the cache; only an
					// owned report stores and reuses the fetched object.
					if (_owner.Owner == null)
						dataObject = DataLink.GetDataObject(new DataLinkParams(this));
					else
					{
						if (_cachedData != null)
							dataObject = _cachedData;
						else
						{
							dataObject = DataLink.GetDataObject(new DataLinkParams(this));
							_cachedData = dataObject;
						}
					}
					// This fetch runs on every path where no recordset is set, so the value chosen
					// from the cache just above is replaced by a fresh fetch each time.
					dataObject = DataLink.GetDataObject(new DataLinkParams(this));
				}

			// A missing data object is not an error: the source opens as empty, and Empty then
			// reports true.
			if (dataObject == null)
			{
				_dataHandler = EmptyDataHandler.Instance;
				return;
			}
		
#if WINFORMS
			if (dataObject is System.Data.DataTable)
				dataObject = new DataTableRecordset((System.Data.DataTable)dataObject);
#endif
			if (dataObject is IBraneLiaRecordset)
			{
				dataObject = new FlexReportRecordsetDataHandler(this, (IBraneLiaRecordset)dataObject);
			}
			else
			{
				// An empty list is treated like a null data object instead of being wrapped, so an
				// IList with Count 0 ends with the empty handler.
				if (dataObject is System.Collections.IList)
				{ 
					System.Collections.IList lst = (System.Collections.IList)dataObject;
                    if (lst.Count == 0)
                    {
                        _dataHandler = EmptyDataHandler.Instance;
                        return;
                    }
                    dataObject = new ListDataHandler(this, lst);
				}
			}
			DataHandler dh = dataObject as DataHandler;
			if (dh != null)
			{
				// The plain handler is used only when there is nothing to sort, filter or
				// calculate; any sort definition, calculated field, Filter or external filter
				// needs the advanced handler wrapped around it.
				if (SortDefinitions.Count == 0 && 
                    string.IsNullOrEmpty(externalFilterExpression) && 
                    string.IsNullOrEmpty(Filter) && 
                    _calculatedFields.Count == 0)
				{
					_dataHandler = dh;
					return;
				}
				else
				{
					_dataHandler = new AdvancedDataHandler(this, dh, externalFilterExpression);
					return;				
				}
			}
			else
				throw new DataAccessException(string.Format(Strings.DataSourceObjectCannotUsed, dataObject.ToString()));
		}

		/// <summary>
		/// Closes the data source.
		/// </summary>
		public void Close()
		{
			// Close can be called more than once, or before Open; the handler is disposed once and
			// cleared so a second call does nothing.
			if (_dataHandler != null)
			{
				_dataHandler.Dispose();
				_dataHandler = null;
			}
		}

		internal override INamedList Collection
		{
			get	{ 
				return (_owner != null) ? _owner.DataSources : null;
			}
		}
		
		/// <summary>
		/// Gets a data handler of the data source object.
		/// </summary>
		public DataHandler DataHandler
		{
			get { return _dataHandler; }
		}

		internal bool Empty
		{
			get {
				// True both before Open and when the handler reports zero or fewer rows.
				return _dataHandler == null || _dataHandler.Count <= 0; 
			}
		}

		/// <summary>
		///  Sets the recordset object to process as data source.		
		/// </summary>
		/// <param name="value">An <see cref="IBraneLiaRecordset"/> or an <see cref="System.Collections.IList"/> object.</param>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetRecordset(object value)
		{
			// Only null, an IBraneLiaRecordset or an IList is accepted; null clears the
			// recordset so the next Open goes back to the provider.
			if (value != null && 
				!(value is IBraneLiaRecordset) &&
#if WINFORMS // a Windows Forms report also reads a DataTable
				!(value is System.Data.DataTable) &&
#endif
				!(value is System.Collections.IList))				
				throw new ArgumentException();

			_dataObject = value;
			// The schema depends on the data object, so it is cleared and fetched again on the
			// next request. The fetched-data cache is not cleared here.
			ResetDataSourceInfo();
		}

		
		/// <summary>
		/// Determines whether the specified data object is referened (directly or not) by the specifed report parameter
		/// </summary>
		/// <param name="rp">A <see cref="ReportParameter"/> object to check</param>
		/// <returns>True if the data object is referencd by the specified reported parameter,
		/// otherwise False</returns>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsParameterReferenced(ReportParameter rp)
		{
			// The record source and filter are checked first, then each sort and calculated-field
			// expression; the first match returns true.
			if (StringParser.ContainsIdent(_recordSource, rp.Name) ||
				StringParser.ContainsIdent(_filter, rp.Name))
				return true;
			
			foreach (SortDefinition item in _sortDefinitions)			
				if (StringParser.ContainsIdent(item.Expression, rp.Name))
					return true;

            foreach (CalculatedField item in _calculatedFields)
                if (StringParser.ContainsIdent(item.Expression, rp.Name))
                    return true;

			return false;
		}


		/// <summary>
		/// Reset the information about the data source.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetDataSourceInfo()
		{
			_dataSourceInfo = null;
		}

		/// <summary>
		/// Performs an assingment from the specified source.
		/// </summary>
		/// <param name="source">A <see cref="DataSource"/> object that other to assing properties</param>
		public void AssignFrom(DataSource source)
		{
			AssignFrom(source, false);			
		}

		/// <summary>
		/// Copies another object to this one. 
		/// </summary>
		/// <param name="source">Source object.</param>
		/// <param name="assignName">Specifies whether name should be assigned by source object or not.</param>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom (source, assignName);
			DataSource src = source as DataSource;
			if (src != null)
			{
				_dataProvider = src._dataProvider;
				_connectionString = src._connectionString;
				_factoryName = src._factoryName;
				_recordSource = src._recordSource;
				_recordSourceType = src._recordSourceType;
				_filter =  src._filter;
				_filterSyntax	= src._filterSyntax;
				_maxRecords = src._maxRecords;
				_commandTimeOut = src._commandTimeOut;
				_isolationLevel = src._isolationLevel;
				// The collections are copied into this object's own instances rather than shared,
				// so later edits to the source do not change this object.
				_sortDefinitions.AssignFrom(src._sortDefinitions);
				_calculatedFields.AssignFrom(src._calculatedFields);
				_encloseParameterValues = src._encloseParameterValues;
				_parameterPassingMode = src._parameterPassingMode;
				
				// Schema and data link are rebuilt lazily from the copied settings. The recordset
				// and the cached data are not copied.
				_dataSourceInfo = null;
				_dataLink = null;
			}
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return _name;
		}

		/// <summary>
		/// Fetches a schema information about the current data source.
		/// </summary>
		/// <param name="force">The value, determines whether operation must be perfromed
		/// even if the information has been fetched already</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FetchDataSourceInfo(bool force)
		{
			// Forcing only clears the schema; the fetch below then runs as it would on first use.
			if (force)
				_dataSourceInfo = null;

			if (_dataSourceInfo == null)
			{
				// Without a recordset the schema comes from the data link, which means from the
				// provider and connection settings.
				if (_dataObject == null)
					_dataSourceInfo = DataLink.GetDataSourceInfo(new DataLinkParams(this));
				else
				{
					_dataSourceInfo = new DataSourceInfo();
					DataLinkBase.GetDataSourceInfo(_dataObject, _dataSourceInfo);
				}
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="BraneLia"/> that owenes this object.
		/// </summary>
		public override BraneLia ParentReport
		{
			get
			{
				return _owner;
			}
			internal set
			{
				_owner = value;
			}
		}

        /// <summary>
        /// Gets or sets the value that determines the method of passing parameter values
        /// to query and dataset data providers.
        /// </summary>
		[DefaultValue(c_DefParameterPassingMode)]
		public ParameterPassingMode ParameterPassingMode 
		{ 
			get 
			{
                return _parameterPassingMode; 
			} 
			set 
			{
				// Each setter below returns early on an equal value, so no property change is
				// raised and no cache is cleared.
				if (_parameterPassingMode == value)
					return;
                
				_parameterPassingMode = value;
				ResetDataSourceInfo();
				// Parameter passing changes the query result, so both the schema and the fetched
				// data must be thrown away.
				ResetCachedData();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the value that determines the enclosing the displaying string values
		/// passed as the parameter values.
		/// </summary>
		[DefaultValue(c_DefEncloseParameterValues)]
		public bool EncloseParameterValues 
        { 
            get 
            {
                return _encloseParameterValues; 
            } 
            set 
            {
                if (_encloseParameterValues == value)
                    return;

                _encloseParameterValues = value;                
                ResetDataSourceInfo();
                ResetCachedData();
                OnPropertyChanged();
            }
        }

		/// <summary>
		/// Gets a <see cref="DataLinkBase"/> object for the current report.
		/// </summary>
		public DataLinkBase DataLink
		{
			get
			{
				// Created on first use and cleared by the provider, connection string and factory
				// name setters, so it always reflects the current settings.
				if (_dataLink == null)
					_dataLink = DataLinkBase.GetDataLink(new DataLinkParams(this));
				return _dataLink;
			}
		}


		/// <summary>
		/// Gets a <see cref="DataSourceInfo"/> that contains information about the current data source.
		/// </summary>
		public DataSourceInfo DataSourceInfo
		{
			get
			{
				FetchDataSourceInfo(false);
				return _dataSourceInfo;
			}
		}


		/// <summary>
		/// Gets a value that determines whether a <see cref="DataSourceInfo"/> object is fetched and ready.
		/// </summary>
		public bool IsDataSourceInfoFetched
		{
			get
			{
				return _dataSourceInfo != null;
			}
		}

        /// <summary>
        /// Gets or sets a <see cref="DataProvider"/> enumaration.
        /// </summary>
		public DataProvider DataProvider
		{
            get
            {
                return _dataProvider;
            }
            set
            {
                if (_dataProvider == value)
                    return;
                _dataProvider = value;
				// The data link is chosen from the provider, so it is cleared along with the
				// schema and the cached data.
				_dataLink = null;
				ResetDataSourceInfo();
				ResetCachedData();
                OnPropertyChanged();
            }
		}

        /// <summary>
        /// Gets or sets a connection string.
        /// </summary>
		public string ConnectionString
		{
            get
            {
                return _connectionString;
            }
            set
            {
                if (_connectionString == value)
                    return;
                _connectionString = value;
                _dataLink = null;
                ResetDataSourceInfo();
                ResetCachedData();
                OnPropertyChanged();
            }
		}

        /// <summary>
        /// Gets or sets a .NET data provider factory fully qualified type name.
        /// </summary>
        /// <remarks>Used with custom .NET data providers not listed in the <see cref="DataProvider"/>
        /// enumeration.
        /// </remarks>
		public string FactoryName
		{
            get
            {
                return _factoryName;
            }
            set
            {
                if (_factoryName == value)
                    return;
                _factoryName = value;
				_dataLink = null;
				ResetDataSourceInfo();
				ResetCachedData();
                OnPropertyChanged();
            }
		}

        /// <summary>
        /// Gets or sets a string specifying a record source that retrieves data for the report.
        /// The format of string depends on data provider defined by the <see cref="DataProvider"/> property.
        /// </summary>
        public string RecordSource
		{
            get
            {
                return _recordSource;
            }
            set
            {
                if (_recordSource == value)
                    return;
                // The data link is kept, because only the query changes and not the provider.
                _recordSource = value;
                ResetDataSourceInfo();
                ResetCachedData();
                OnPropertyChanged();
            }
		}

        
        /// <summary>
        /// Gets or sets a <see cref="RecordSourceType"/> enumeration.
        /// </summary>
        public RecordSourceType RecordSourceType
		{
            get
            {
                return _recordSourceType;
            }
            set
            {
                if (_recordSourceType == value)
                    return;
                _recordSourceType = value;
                ResetDataSourceInfo();
				ResetCachedData();
                OnPropertyChanged();
            }
		}

        /// <summary>
        /// Gets or sets a <see cref="FilterExpressionSyntax"/> enumartion.
        /// </summary>
		[DefaultValue(c_DefFilterSyntax)]
		public FilterExpressionSyntax FilterSyntax
		{
			get
			{
				return _filterSyntax; 
			}
			set
			{
				if (_filterSyntax == value)
					return;
				// Filter syntax and Filter are applied when Open builds its handler, so the cache
				// and schema are left as they are.
				_filterSyntax = value;
				OnPropertyChanged();
			}
		}

        /// <summary>
        /// Gets or sets a filter expression to filter out data from the data loaded from the record source.
        /// </summary>
		[DefaultValue(null)]
		public string Filter
		{
			get
			{
				return _filter;
			}
			set
			{
				if (_filter == value)
					return;
				// This setter does not clear the cache; whether the advanced handler is used is
				// decided again on the next Open.
				_filter = value;
				OnPropertyChanged();
			}
		}

        /// <summary>
        /// Gets or sets a maximum records that can be retrieved from the data source.
        /// </summary>
		[DefaultValue(c_DefMaxRecords)]
		public int MaxRecords
		{
			get
			{
				return _maxRecords;
			}
			set
			{
				if (_maxRecords == value)
					return;
				// The record limit changes which rows are fetched, so the cache is cleared, but
				// the schema is kept.
				_maxRecords = value;
				ResetCachedData();
				OnPropertyChanged();
			}
		}

        /// <summary>
        /// Gets or sets a wait time before terminating an attempt to execute a command and generating an error.
        /// </summary>
		[DefaultValue(c_DefCommandTimeout)]
		public int CommandTimeOut
		{
			get
			{
				return _commandTimeOut;
			}
			set
			{
				if (_commandTimeOut == value)
					return;
				// The timeout affects only how a command runs, so neither the schema nor the data
				// is reset.
				_commandTimeOut = value;
				OnPropertyChanged();
			}
		}

        /// <summary>
        /// Gets or sets a recordset.
        /// </summary>
		public object Recordset
		{
			get
			{
				return _dataObject;
			}
			set
			{
				// This compares references, so assigning the same list again does not raise a
				// change.
				if (_dataObject == value)
					return;
				// just an alias for SetRecordset so that it can be assigned in Xaml markup
                SetRecordset(value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a isolation level of transaction.
		/// </summary>
		[DefaultValue(c_DefIsolationLevel)]
		public IsolationLevel IsolationLevel { get { return _isolationLevel; } set { if (_isolationLevel == value) return; _isolationLevel = value; OnPropertyChanged(); } }

        /// <summary>
        /// Gets a <see cref="SortDefinitionCollection"/> collection that defines 
        /// the sorting rules used for the current data source.
        /// </summary>		
		public SortDefinitionCollection SortDefinitions
		{
			get
			{
				return _sortDefinitions;
			}
		}

        /// <summary>
        /// Gets a <see cref="CalculatedFieldCollection"/> collection that defines a custom
        /// calculated columns used for the current data source.
        /// </summary>
		public CalculatedFieldCollection CalculatedFields
		{
			get
			{
				return _calculatedFields;
			}
		}
	}
}
