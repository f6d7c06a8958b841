#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
	using System.ComponentModel;
	using System.Data;

	/// <summary>
	/// Contains information about the connection information.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public struct DataLinkParams
	{
		/// <summary>
		/// Gets or sets the data source factory to be used.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataProvider DataProvider;

		/// <summary>
		/// Gets or sets the connection string.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ConnectionString;

		/// <summary>
		/// Gets or sets the factory name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string FactoryName;

		/// <summary>
		/// Gets or sets the isolation level.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IsolationLevel IsolationLevel;

		/// <summary>
		/// Gets or sets the maximum time in seconds.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int CommandTimeOut;

		/// <summary>
		/// Gets or sets the maximum number of records to be read.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int MaxRecords;

		/// <summary>
		/// Gets or sets the type of the source of the records (Table, Query, SQL)
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RecordSourceType RecordSourceType;

		/// <summary>
		/// Gets or sets the source of the records (e.g. table name, SQL statement).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string RecordSource;

		/// <summary>
		/// Gets or sets the report that contains all parameters.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public BraneLia Report;

		/// <summary>
		/// Gets or sets the parameter passing mode.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ParameterPassingMode ParameterPassingMode;

		/// <summary>
		/// Gets or sets whether to enclose parameters in quotes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool EncloseParameterValues;

		/// <summary>
		/// Creates a new instance of the DataLinkParams struct using the specified data source.
		/// </summary>
		/// <param name="dataSource">DataSource object to use.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataLinkParams(DataSource dataSource)
		{
			// Snapshot of the data source settings; later changes to the data source are not
			// reflected in this struct.
			this.FactoryName = dataSource.FactoryName;
			this.DataProvider = dataSource.DataProvider;
			this.ConnectionString = dataSource.ConnectionString;
			this.IsolationLevel = dataSource.IsolationLevel;
			this.CommandTimeOut = dataSource.CommandTimeOut;
			this.MaxRecords = dataSource.MaxRecords;
			this.RecordSourceType = dataSource.RecordSourceType;
			this.RecordSource = dataSource.RecordSource;
			this.ParameterPassingMode = dataSource.ParameterPassingMode;
			this.EncloseParameterValues = dataSource.EncloseParameterValues;
			// Report is stored as a reference; Parameters reads it live, so parameter changes
			// after construction are seen.
			this.Report = dataSource.ParentReport;
		}

		/// <summary>
		/// Creates a new instance of the DataLinkParams struct with the specified parameter values.
		/// </summary>
		/// <param name="dataProvider">The data provider of the DataSource object.</param>
		/// <param name="connectionString">The connection string of the DataSource object.</param>
		/// <param name="factoryName">The factory name of the DataSource object.</param>
		/// <param name="isolationLevel">The isolation level of the DataSource object.</param>
		/// <param name="commandTimeOut">The timeout of the DataSource object.</param>
		/// <param name="maxRecords">A value specifying the maximum number of records of the DataSource object.</param>
		/// <param name="recordSourceType">The recordsource type of the DataSource object.</param>
		/// <param name="recordSource">The recordsource of the DataSource object.</param>
		/// <param name="parameterPassingMode">A value specifying the parameter passing mode of the DataSource object.</param>
		/// <param name="encloseParameterValues">A value determining whether to enclose parameter values.</param>
		/// <param name="report">The BraneLia object that contains all report parameters.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataLinkParams(
			DataProvider dataProvider,
			string connectionString,
			string factoryName, IsolationLevel isolationLevel,
			int commandTimeOut, int maxRecords,
			RecordSourceType recordSourceType, string recordSource,
			ParameterPassingMode parameterPassingMode, bool encloseParameterValues,
			BraneLia report)
		{
			// Fields are set one to one from the arguments; no value is checked or defaulted.
			this.DataProvider = dataProvider;
			this.ConnectionString = connectionString;
			this.FactoryName = factoryName;
			this.IsolationLevel = isolationLevel;
			this.CommandTimeOut = commandTimeOut;
			this.MaxRecords = maxRecords;
			this.RecordSourceType = recordSourceType;
			this.RecordSource = recordSource;
			this.Report = report;
			this.EncloseParameterValues = encloseParameterValues;
			this.ParameterPassingMode = parameterPassingMode;
		}

		/// <summary>
		/// Gets the parameters list from within the report.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ReportParameterCollection Parameters
		{
			get
			{
				// The object cast compares the reference with null directly rather than going
				// through any equality operator the report type might define.
				if ((object)Report != null)
				{
					return Report.Parameters;
				}
				// Without a report there are no parameters, so callers must handle null.
				return null;
			}
		}
	}
}
