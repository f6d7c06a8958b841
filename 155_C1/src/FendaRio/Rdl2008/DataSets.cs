/*
 * Defines a report data set, with its fields, query, filters and collation options, plus the
 * DataSets collection that holds data sets under a report. BuildData turns the query into rows. It
 * finds the data source named by the query and has it build a DataTable. Then it replaces any
 * earlier runtime for this data set in the report's data runtime and applies the filters to get
 * the records. Other helpers collect the script host owners and the parameter names referenced by
 * query parameter expressions.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;

namespace C1.FendaRio.Rdl2008
{
	/// <summary>
	/// Represents a collection of data supplied to a report to control the data displayed in a report.
	/// </summary>
	[C1ClassSerialization(true)]
	public class DataSet : NamedCollectionItem, ICollectionOwner
	{
		const TriState c_DefCaseSensitivity = TriState.Auto;
		const TriState c_DefAccentSensitivity = TriState.Auto;
		const TriState c_DefKanatypeSensitivity = TriState.Auto;
		const TriState c_DefWidthSensitivity = TriState.Auto;
		const TriState c_DefInterpretSubtotalsAsDetails = TriState.Auto;

		[XmlElement("Fields")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		Fields _fields;
		[XmlElement("Query")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		Query _query;
		[XmlElement("CaseSensitivity")]
		[DefaultValue(c_DefCaseSensitivity)]
		TriState _caseSensitivity;
		[XmlElement("Collation")]
		string _collation;
		[XmlElement("AccentSensitivity")]
		[DefaultValue(c_DefAccentSensitivity)]
		TriState _accentSensitivity;
		[XmlElement("KanatypeSensitivity")]
		[DefaultValue(c_DefKanatypeSensitivity)]
		TriState _kanatypeSensitivity;
		[XmlElement("WidthSensitivity")]
		[DefaultValue(c_DefWidthSensitivity)]
		TriState _widthSensitivity;
		[XmlElement("Filters")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		Filters _filters;
		[XmlElement("InterpretSubtotalsAsDetails")]
		[DefaultValue(c_DefInterpretSubtotalsAsDetails)]
		TriState _interpretSubtotalsAsDetails;

		/// <summary>
		/// The child collections are created with this data set as their owner. Its
		/// ICollectionOwner handlers do nothing, so edits to them cause no side effects here.
		/// </summary>
		public DataSet()
		{
			_query = new Query(this);
			_fields = new Fields(this);
			_filters = new Filters(this);
		}

		/// <summary>
		/// Defers to the HasExpressions check on the query's parameters.
		/// </summary>
		internal bool HasExpressionsNeededToOpen()
		{
			return _query.Parameters.HasExpressions();
		}

		/// <summary>
		/// Names are appended for each expression-valued parameter without removing repeats, so two
		/// parameters that use the same report parameter list it twice. Literal-valued parameters
		/// add nothing.
		/// </summary>
		internal System.Collections.Generic.List<string> GetReferencedParameters()
		{
			var parameters = new System.Collections.Generic.List<string>();
			foreach (QueryParameter qp in _query.Parameters)
			{
				if (qp.Value.IsExpression)
				{
					var list = RdlReportScriptEngine.ReportRegularExpressions.Instance.GetReferencedParameters(qp.Value.Expression);
					if (list.Count > 0)
						parameters.AddRange(list);
				}
			}
			return parameters;
		}

		/// <summary>
		/// Appends to the caller's list in a fixed order: every field, then each filter followed by
		/// its values, then every query parameter.
		/// </summary>
		internal void GetScriptHostOwners(System.Collections.Generic.List<IScriptHostOwner> owners)
		{
			foreach (Field field in _fields)
				owners.Add(field);
			foreach (Filter filter in _filters)
			{
				owners.Add(filter);
				foreach (Value value in filter.Values)
					owners.Add(value);
			}
			foreach (QueryParameter qParam in _query.Parameters)
				owners.Add(qParam);
		}

		internal void ClearTemporaryInfo()
		{
		}

		internal bool BuildData()
		{
			FendaRioReport report = Report;
			// A missing data source adds a warning that names it, and the call fails without
			// touching the data runtime.
			DataSource dataSource = report.DataSources.FindByName(_query.DataSourceName);
			if (dataSource == null)
			{
				report.AddWarning(this, C1.FenleVel.Localization.Strings.FendaRioReportStrings.DataSet.Errors.DataSourceNotFound, _query.DataSourceName);
				return false;
			}
			DataTable dataTable = dataSource.BuildDataTable(_query);
			if (dataTable == null)
			{
				// The warning was alredy added while building datatable.
				return false;
			}
			// Any earlier runtime for this data set is removed before the new one is added, so a
			// rebuild replaces it instead of duplicating it.
			report.DataRuntime.RemoveDataSetRuntime(this);
			DataSetRuntime dsr = new DataSetRuntime(this, dataTable);
			report.DataRuntime.AddDataSetRuntime(dsr);

			// FilterNode receives the runtime, whose Records start as the unfiltered read-only
			// view of the table.
			var records = report.DataRuntime.FilterNode(dsr, _filters);

			// On a null result the new runtime stays registered with the unfiltered records, and
			// the call reports failure.
			if (records == null)
				return false;

			dsr.Records = records;
			return true;
		}

		#region public
		/// <summary>
		/// Copies the properties of the specified item to this data set.
		/// </summary>
		/// <param name="source">The item to copy from.</param>
		public override void AssignFrom(NamedCollectionItem source)
		{
			// A source that is not a DataSet is ignored. The child collections copy through their
			// own AssignFrom, and the other settings copy by assignment.
			DataSet s = source as DataSet;
			if (s != null)
			{
				_fields.AssignFrom(s._fields);
				_query.AssignFrom(s._query);
				_caseSensitivity = s._caseSensitivity;
				_collation = s._collation;
				_accentSensitivity = s._accentSensitivity;
				_kanatypeSensitivity = s._kanatypeSensitivity;
				_widthSensitivity = s._widthSensitivity;
				_filters.AssignFrom(s._filters);
				_interpretSubtotalsAsDetails = s._interpretSubtotalsAsDetails;
			}
		}

		/// <summary>
		/// Gets the owner report.
		/// </summary>
		public FendaRioReport Report
		{
			// Works only while the data set sits in a DataSets collection. With no owner, reading
			// Owner.Owner throws NullReferenceException.
			get { return Owner.Owner; }
		}
		/// <summary>
		/// Gets the owner <see cref="DataSets"/> collection.
		/// </summary>
        public new DataSets Owner
		{
			// Casts the untyped owner. A non-null owner that is not a DataSets throws
			// InvalidCastException.
			get { return (DataSets)base.Owner; }
		}
		/// <summary>
		/// Represents a field that can be returned.
		/// </summary>
		public Fields Fields
		{
			get { return _fields; }
		}
		/// <summary>
		/// Specifies a parameters of a query request.
		/// </summary>
		public Query Query
		{
			get { return _query; }
		}
		public TriState CaseSensitivity
		{
			get { return _caseSensitivity; }
			set { _caseSensitivity = value; }
		}
		public String Collation
		{
			get { return _collation; }
			set { _collation = value; }
		}
		public TriState AccentSensitivity
		{
			get { return _accentSensitivity; }
			set { _accentSensitivity = value; }
		}
		public TriState KanatypeSensitivity
		{
			get { return _kanatypeSensitivity; }
			set { _kanatypeSensitivity = value; }
		}
		public TriState WidthSensitivity
		{
			get { return _widthSensitivity; }
			set { _widthSensitivity = value; }
		}
		/// <summary>
		/// Gets a collection of filters that will be used when the report is rendered.
		/// </summary>
		public Filters Filters
		{
			get { return _filters; }
		}
		private TriState InterpretSubtotalsAsDetails
		{
			get { return _interpretSubtotalsAsDetails; }
			set { _interpretSubtotalsAsDetails = value; }
		}
		#endregion
		#region ICollectionOwner
		void ICollectionOwner.OnClear(object sender)
		{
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

		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}

		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}
		#endregion
	}

    #region serialization helpers
    /// <summary>
    /// Represents a list of <see cref="DataSet"/> objects.
    /// </summary>
    [C1ClassSerialization(true)]
    public class DataSets : NamedCollection
	{
		#region ctor
		public DataSets(ICollectionOwner owner)
			: base(owner)
		{
		}
		#endregion

		#region public
		/// <summary>
		/// Tells the base collection that its items are DataSet instances, which the typed
		/// FindByName and indexer rely on when they cast results.
		/// </summary>
		protected internal override Type GetItemType()
		{
			return typeof(DataSet);
		}

		public new DataSet FindByName(string name)
		{
			return (DataSet)base.FindByName(name);
		}
		/// <summary>
		/// Gets the owner report.
		/// </summary>
		public FendaRioReport Owner
		{
			get { return (FendaRioReport)base.Owner; }
		}
		public new DataSet this[int index]
		{
			get { return (DataSet)GetByIndex(index); }
			set { SetByIndex(index, value); }
		}
		#endregion
	}
    #endregion
}
