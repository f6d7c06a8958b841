using System.Linq;
#if WINFORMS
using C1.Win.BeldaTor.Serialization;
#else
using C1.Xaml.Document.Serialization;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
	/// <summary>
	/// Represents the collection of allowed values for a report parameter that are
	/// calculated on the fly based on a dataset.
	/// </summary>
	public class BoundLabeledValues : IC1Serializable
	{
		/// <summary>
		/// The owner is fixed at construction; Parameter and ParentReport walk up from it, so it is
		/// expected to be non-null.
		/// </summary>
		private AllowedValuesDefinition _owner;
		private string _dataSourceName;
		private string _valueExpression;
		private string _labelExpression;

		internal BoundLabeledValues(AllowedValuesDefinition owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// True if any one of the three strings is set, so a partly filled binding is still written
		/// out even though Resolve ignores it.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return !string.IsNullOrEmpty(_dataSourceName) ||
				!string.IsNullOrEmpty(_valueExpression) ||
				!string.IsNullOrEmpty(_labelExpression);
		}

		internal void Reset()
		{
			_dataSourceName = null;
			_valueExpression = null;
			_labelExpression = null;
		}

		internal void OnPropertyChanged()
		{
			// A detached parameter has no report, so changes are silently not propagated.
			if (ParentReport != null)
				ParentReport.OnReportDefinitionChanged();
		}

		/// <summary>
		/// Only a complete binding (source name, value and label expressions, and a source that
		/// resolves) counts as a reference; a half-configured binding never creates a dependency.
		/// </summary>
		internal bool IsParameterReferenced(ReportParameter rp)
		{
			if (string.IsNullOrEmpty(_dataSourceName))
				return false;
			if (string.IsNullOrEmpty(_valueExpression) || string.IsNullOrEmpty(_labelExpression))
				return false;
			DataSource ds = DataSource;
			if (ds == null)
				return false;
			// A reference inside the data source itself counts as well as one in either
			// expression.
			if (ds.IsParameterReferenced(rp))
				return true;
			return
				StringParser.ContainsIdent(_valueExpression, rp.Name) ||
				StringParser.ContainsIdent(_labelExpression, rp.Name);
		}

		/// <summary>
		/// Copies values of L<see cref="BoundLabeledValues"/> object passed as a source to current one.
		/// </summary>
		/// <param name="source">L<see cref="BoundLabeledValues"/> object to get values from.</param>
		public void AssignFrom(BoundLabeledValues source)
		{
			_dataSourceName = source._dataSourceName;
			_valueExpression = source._valueExpression;
			_labelExpression = source._labelExpression;
		}

		/// <summary>
		/// Gets the <see cref="AllowedValuesDefinition"/> that owns the collection of values.
		/// </summary>
		public AllowedValuesDefinition Owner
		{
			get { return _owner; }
		}

		/// <summary>
		/// Gets the <see cref="ReportParameter"/> that owns the collection of values.
		/// </summary>
		public ReportParameter Parameter
		{
			get { return _owner.Owner; }
		}

		/// <summary>
		/// Gets the <see cref="BraneLia"/> object this object belongs to.
		/// </summary>
		public BraneLia ParentReport
		{
			get { return Parameter == null ? null : Parameter.ParentReport; }
		}

		/// <summary>
		/// Gets the <see cref="DataSource"/> object used to query the values and labels for the parameter.
		/// </summary>
		public DataSource DataSource
		{
			get
			{
				// Looked up by name on every read, so renaming or removing the data source makes
				// this null without touching the stored name.
				if (string.IsNullOrEmpty(_dataSourceName) || ParentReport == null)
					return null;
				return ParentReport.DataSources.FindByName(_dataSourceName);
			}
		}

		/// <summary>
		/// Gets or sets the name of the <see cref="DataSource"/> object used to query the values and labels for the parameter.
		/// </summary>
		public string DataSourceName
		{
			get { return _dataSourceName; }
			set
			{
				if (_dataSourceName == value)
					return;
				_dataSourceName = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the expression to query the values for the parameter.
		/// </summary>
		/// <remarks>
		/// The expressions used here are evaluated at the moment of the report data sources are open.
		/// In other words, the processing of this point takes place before the initial
		/// generate pass.
		/// </remarks>
		public string ValueExpression
		{
			get { return _valueExpression; }
			set
			{
				if (_valueExpression == value)
					return;
				_valueExpression = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the expression to query the labels for the parameter.
		/// </summary>
		/// <remarks>
		/// The expressions used here are evaluated at the moment of the report data sources are open.
		/// In other words, the processing of this point takes place before the initial
		/// generate pass.
		/// </remarks>
		public string LabelExpression
		{
			get { return _labelExpression; }
			set
			{
				if (_labelExpression == value)
					return;
				_labelExpression = value;
				OnPropertyChanged();
			}
		}

		#region Serialization

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<BoundLabeledValues>
		{
			/// <summary>
			/// These strings are the property names in saved reports; changing them breaks loading
			/// of existing files.
			/// </summary>
			private const string c_DataSourceName = "DataSourceName";
			private const string c_ValueExpression = "ValueExpression";
			private const string c_LabelExpression = "LabelExpression";

			public PropsTable()
			{
				RegisterProp(
					c_DataSourceName,
					(w, o) => w.WriteIfNotNullOrEmpty(c_DataSourceName, o._dataSourceName),
					(r, o) => o._dataSourceName = r.ReadString());

				RegisterProp(
					c_ValueExpression,
					(w, o) => w.WriteString(c_ValueExpression, o._valueExpression),
					(r, o) => o._valueExpression = r.ReadString());

				RegisterProp(
					c_LabelExpression,
					(w, o) => w.WriteString(c_LabelExpression, o._labelExpression),
					(r, o) => o._labelExpression = r.ReadString());
			}
		}

		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			s_PropsTable.Serialize(writer, this);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			s_PropsTable.Deserialize(reader, this);
		}

		/// <summary>
		/// Intentionally empty: all properties are read through the props table in Deserialize.
		/// </summary>
		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
		}

		#endregion
	}
}
