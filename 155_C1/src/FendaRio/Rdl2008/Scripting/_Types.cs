/*
 * Base types that generated expression code derives from, plus the objects that code sees as
 * Globals, User, Fields, Parameters, DataSources, DataSets and Variables. Script hosts form a
 * parent/child tree, and each exposed member resolves through GetContext, which climbs the tree to
 * the nearest host holding a context. The named collections look up entries case-insensitively
 * and, on a miss, return a shared static placeholder whose properties yield null or defaults
 * instead of throwing. Field values come either from the owning collection's abstract data-field
 * read or from the field definition's own calculation, with DBNull turned into null.
 */
namespace C1.FendaRio.Rdl2008.Scripting
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.IO;
	using System.Text;

	#region ReportRuntimeBase

	/// <summary>
	/// The constructor calls the abstract CreateCode, so a derived override runs before the derived
	/// constructor body and must not depend on state that body sets.
	/// </summary>
	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class ReportRuntimeBase
	{
		#region CodeHost and Hosts list

		private CodeHostBase _code;
		private List<ExpressionHostBase> _hosts = new List<ExpressionHostBase>();
		private List<AggregateHostBase> _aggregates = new List<AggregateHostBase>();

		public ReportRuntimeBase()
		{
			_code = this.CreateCode();
		}

		protected abstract CodeHostBase CreateCode();

		internal List<ExpressionHostBase> Hosts
		{
			get { return _hosts; }
		}

		internal List<AggregateHostBase> Aggregates
		{
			get { return _aggregates; }
		}

		internal CodeHostBase CodeHost
		{
			get { return _code; }
		}

		/// <summary>
		/// Appends to Hosts without checking for duplicates.
		/// </summary>
		protected void AddCodeHost(ExpressionHostBase host)
		{
			_hosts.Add(host);
		}

		protected CodeHostBase Code
		{
			get { return _code; }
		}

		#endregion

		#region Emited code constatnts

		/// <summary>
		/// Values referenced by emitted code: the recursion modes and the aggregate function names
		/// as strings.
		/// </summary>
		public static readonly AggregateRecursive Recursive = AggregateRecursive.Recursive;
		public static readonly AggregateRecursive Simple = AggregateRecursive.Simple;

		public static readonly string Sum = "Sum";
		public static readonly string Avg = "Avg";
		public static readonly string Max = "Max";
		public static readonly string Min = "Min";
		public static readonly string Count = "Count";
		public static readonly string CountDistinct = "CountDistinct";
		public static readonly string StDev = "StDev";
		public static readonly string StDevP = "StDevP";
		public static readonly string Var = "Var";
		public static readonly string VarP = "VarP";

		public static readonly string First = "First";
		public static readonly string Last = "Last";

		#endregion
	}

	#endregion

	#region ScriptHostBase

	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class ScriptHostBase
	{
		private List<ScriptHostBase> _children = new List<ScriptHostBase>();
		private IScriptContext _context;
		private ScriptHostBase _parent;

		protected ScriptHostBase()
		{
		}

		/// <summary>
		/// Setting ParentHost lets the child fall back to this host's context in GetContext.
		/// </summary>
		protected void AddChild(ScriptHostBase child)
		{
			child.ParentHost = this;
			_children.Add(child);
		}

		/// <summary>
		/// Resolves through the context chain to the report runtime's code host; it throws if no
		/// host in the chain has a context.
		/// </summary>
		public CodeHostBase CodeInt
		{
			get { return this.GetContext().Report.Runtime.CodeHost; }
		}

		#region Internal and helper methods (available only in code)

		internal IScriptContext Context
		{
			get { return _context; }
			set { _context = value; }
		}

		internal ScriptHostBase ParentHost
		{
			get { return _parent; }
			set { _parent = value; }
		}

		/// <summary>
		/// Returns this host's own context if set, otherwise the parent's, recursively, and null at
		/// a root without one. Every exposed member below dereferences the result, so a host with
		/// no context in its chain throws NullReferenceException.
		/// </summary>
		internal IScriptContext GetContext()
		{
			if (_context != null)
				return _context;
			else if (_parent != null)
				return _parent.GetContext();
			else
				return null;
		}

		/// <summary>
		/// Passes a null scope to CalculateLevel.
		/// </summary>
		public int Level()
		{
			return Level(null);
		}

		public int Level(string scope)
		{
			return this.GetContext().CalculateLevel(scope);
		}

		public bool InScope(string scope)
		{
			return this.GetContext().CalculateInScope(scope);
		}

		/// <summary>
		/// A null value gives an empty string, and a non-array value gives its ToString. For an
		/// array, the strings of the non-null elements are each followed by the delimiter, and one
		/// trailing delimiter is then cut off. For example, {1, null, 2} with ", " builds "1, 2, "
		/// and returns "1, 2". A null delimiter counts as empty, and an empty or all-null array
		/// gives an empty string because nothing was appended.
		/// </summary>
		public string Join(object value, string delimiter)
		{
			if (value == null)
				return string.Empty;

			Array array = value as Array;
			if (array == null)
				return ((object)value).ToString();

			if (delimiter == null)
				delimiter = string.Empty;

			StringBuilder sb = new StringBuilder();
			foreach (object o in array)
			{
				if (o != null)
				{
					sb.Append(o.ToString());
					sb.Append(delimiter);
				}
			}

			if (sb.Length > 0)
				sb.Remove(sb.Length - delimiter.Length, delimiter.Length);

			return sb.ToString();
		}

		/// <summary>
		/// Uses a single space as the delimiter.
		/// </summary>
		public string Join(object value)
		{
			return Join(value, " ");
		}

		#endregion

		#region Exposed members

		public List<ScriptHostBase> Children
		{
			get { return _children; }
		}

		public GlobalsBase Globals
		{
			get { return this.GetContext().Globals; }
		}

		public UserBase User
		{
			get { return this.GetContext().User; }
		}

		public FieldsBase Fields
		{
			get { return this.GetContext().Fields; }
		}

		public ParametersBase Parameters
		{
			get { return this.GetContext().Parameters; }
		}

		public ReportItemsBase ReportItems
		{
			get { return this.GetContext().ReportItems; }
		}

		public DataSourcesBase DataSources
		{
			get { return this.GetContext().DataSources; }
		}

		public DataSetsBase DataSets
		{
			get { return this.GetContext().DataSets; }
		}

		public VariablesBase Variables
		{
			get { return this.GetContext().Variables; }
		}

		#endregion
	}

	#endregion

	#region ExpressionHostBase

	/// <summary>
	/// The constructor caches the delegates from the abstract GetProps, which again runs before any
	/// derived constructor body. GetPropValue(i) invokes the i-th delegate, so an index outside the
	/// array throws.
	/// </summary>
	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class ExpressionHostBase : ScriptHostBase
	{
		private GetPropertyValue[] _props;

		public ExpressionHostBase()
			: base()
		{
			_props = GetProps();
		}

		internal abstract GetPropertyValue[] GetProps();

		internal object GetPropValue(int prop)
		{
			return _props[prop]();
		}

		internal GetPropertyValue[] Props
		{
			get { return _props; }
		}
	}

	#endregion

	#region CustomCodeHostBase

	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class CustomCodeHostBase : ScriptHostBase
	{
		protected CustomCodeHostBase()
			: base()
		{
		}
	}

	#endregion

	#region GlobalsBase

	/// <summary>
	/// Names are lowered before matching, so "PageNumber" and "pagenumber" are the same, while
	/// empty or unknown names give null. ReportServerUrl returns the FileName itself, and
	/// ReportFolder/ReportName split it with Path, e.g. "reports\sales.rdl" gives "reports" and
	/// "sales.rdl".
	/// </summary>
	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class GlobalsBase
	{
		private IScriptContext _scriptContext;

		internal GlobalsBase(IScriptContext scriptContext)
		{
			_scriptContext = scriptContext;
		}

		public virtual object this[string name]
		{
			get
			{
				if (string.IsNullOrEmpty(name))
					return null;

				switch (name.ToLower())
				{
					case "pagenumber":
						return _scriptContext.GetPageNumber();
					case "totalpages":
						return _scriptContext.GetTotalPages();
					case "executiontime":
						return _scriptContext.Report.ExecutionTime;
					case "reportserverurl":
						return _scriptContext.Report.FileName;
					case "reportfolder":
						return Path.GetDirectoryName(_scriptContext.Report.FileName);
					case "reportname":
						return Path.GetFileName(_scriptContext.Report.FileName);

					default:
						return null;
				}
			}
		}
	}

	#endregion

	#region UserBase

	/// <summary>
	/// UserID joins the domain and user name with a backslash; Language is the current culture's
	/// name, e.g. "en-US"; empty or unknown names give null.
	/// </summary>
	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class UserBase
	{
		public virtual object this[string name]
		{
			get
			{
				if (string.IsNullOrEmpty(name))
					return null;

				switch (name.ToLower())
				{
					case "userid":
						return Environment.UserDomainName + @"\" + Environment.UserName;
					case "language":
						return System.Globalization.CultureInfo.CurrentCulture.ToString();

					default:
						return null;
				}
			}
		}
	}

	#endregion

	#region FieldsImplBase

	/// <summary>
	/// Keeps one FieldImplBase per dataset field; the derived class supplies the raw value, the
	/// missing flag and the script context used for calculated fields.
	/// </summary>
	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class FieldsImplBase : FieldsBase
	{
		private List<FieldImplBase> _fields;

		internal FieldsImplBase()
			: base()
		{
			_fields = new List<FieldImplBase>();
		}

		internal FieldsImplBase(Fields dataSetFields)
			: this()
		{
			BuildFieldsList(dataSetFields);
		}

		internal void Clear()
		{
			_fields.Clear();
		}

		/// <summary>
		/// Clears first, so calling it again rebuilds the list instead of appending duplicates.
		/// </summary>
		internal void BuildFieldsList(Fields dataSetFields)
		{
			_fields.Clear();
			foreach (Field field in dataSetFields)
				_fields.Add(new FieldImplBase(this, field));
		}

		internal abstract bool GetIsMissing(FieldImplBase field);

		internal abstract object GetDataFieldValue(FieldImplBase field);

		internal abstract IScriptContext FieldScriptContext { get; }

		/// <summary>
		/// A linear search that ignores case; with duplicate names the first match wins, and an
		/// unknown name returns s_NullField rather than null.
		/// </summary>
		public override FieldBase this[string name]
		{
			get
			{
				foreach (FieldImplBase field in _fields)
					if (string.Compare(field.FieldDef.Name, name, true) == 0)
						return field;
				return s_NullField;
			}
		}

		/// <summary>
		/// With no owner, this placeholder's Value is null and IsMissing is true.
		/// </summary>
		private static readonly FieldImplBase s_NullField = new FieldImplBase(null, null);
	}

	#endregion

	#region FieldImplBase

	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class FieldImplBase : FieldBase
	{
		private FieldsImplBase _owner;
		private Field _fieldDef;

		internal FieldImplBase(FieldsImplBase owner, Field fieldDef)
			: base()
		{
			_owner = owner;
			_fieldDef = fieldDef;
		}

		internal FieldsImplBase Owner
		{
			get { return _owner; }
		}

		internal Field FieldDef
		{
			get { return _fieldDef; }
		}

		/// <summary>
		/// A field with a DataField reads its value through the owner. Otherwise it is a calculated
		/// field whose definition computes the value in the owner's script context, and a false
		/// result from GetValue gives null. DBNull becomes null on both paths.
		/// </summary>
		public override object Value
		{
			get
			{
				if (_owner == null)
					return null;

				if (!string.IsNullOrEmpty(_fieldDef.DataField))
				{
					object val = _owner.GetDataFieldValue(this);
					return val is DBNull ? null : val;
				}
				else
				{
					object val;
					if (_fieldDef.GetValue(_owner.FieldScriptContext, out val))
						return val is DBNull ? null : val;
					return null;
				}
			}
		}

		/// <summary>
		/// Calculated fields, which have no DataField, are never reported missing; data fields ask
		/// the owner.
		/// </summary>
		public override bool IsMissing
		{
			get
			{
				if (_owner == null)
					return true;
				if (string.IsNullOrEmpty(_fieldDef.DataField))
					return false;
				else
					return _owner.GetIsMissing(this);
			}
		}
	}

	#endregion

	#region FieldsBase

	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class FieldsBase
	{
		public abstract FieldBase this[string name]
		{
			get;
		}
	}

	#endregion

	#region FieldBase

	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class FieldBase
	{
		public abstract object Value
		{
			get;
		}

		public abstract bool IsMissing
		{
			get;
		}
	}

	#endregion

	#region ParametersBase

	/// <summary>
	/// The list is a snapshot of the resolved parameters taken at construction; lookup is
	/// case-insensitive and falls back to s_NullParameter.
	/// </summary>
	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class ParametersBase
	{
		private List<ParameterBase> _parameters = new List<ParameterBase>();

		internal ParametersBase(ResolvedParameters resolvedParameters)
		{
			BuildParametersList(resolvedParameters);
		}

		private void BuildParametersList(ResolvedParameters resolvedParameters)
		{
			_parameters.Clear();
			for (int i = 0; i < resolvedParameters.Count; i++)
				_parameters.Add(new ParameterBase(resolvedParameters[i]));
		}

		public ParameterBase this[string name]
		{
			get
			{
				foreach (ParameterBase parameter in _parameters)
					if (string.Compare(parameter.ResolvedParameter.Name, name, true) == 0)
						return parameter;
				return s_NullParameter;
			}
		}

		private static readonly ParameterBase s_NullParameter = new ParameterBase(null);
	}

	#endregion

	#region ParameterBase

	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class ParameterBase
	{
		/// <summary>
		/// When this is null (the placeholder), Value is null, Label is empty, Count is 1 and
		/// IsMultiValue is false.
		/// </summary>
		private ResolvedParameter _resolvedParameter;

		internal ParameterBase(ResolvedParameter resolvedParameter)
		{
			_resolvedParameter = resolvedParameter;
		}

		internal ResolvedParameter ResolvedParameter
		{
			get { return _resolvedParameter; }
		}

		public object Value
		{
			get { return _resolvedParameter != null ? _resolvedParameter.Value : null; }
		}

		public object Label
		{
			get { return _resolvedParameter != null ? _resolvedParameter.Label : string.Empty; }
		}

		public int Count
		{
			get { return _resolvedParameter != null ? _resolvedParameter.Count : 1; }
		}

		public bool IsMultiValue
		{
			get { return _resolvedParameter != null && _resolvedParameter.IsMultiValue; }
		}
	}

	#endregion

	#region ReportItemsBase

	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class ReportItemsBase
	{
		public abstract ReportItemBase this[string name]
		{
			get;
		}
	}

	#endregion

	#region ReportItemBase

	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class ReportItemBase
	{
		public abstract object Value
		{
			get;
		}
	}

	#endregion

	#region DataSourcesBase

	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class DataSourcesBase
	{
		private FendaRioReport _report;
		private List<DataSourceBase> _data;

		/// <summary>
		/// Wraps each of the report's data sources once, at construction.
		/// </summary>
		internal DataSourcesBase(FendaRioReport report)
		{
			_report = report;
			_data = new List<DataSourceBase>();
			foreach (DataSource dataSource in _report.DataSources)
				_data.Add(new DataSourceBase(dataSource));
		}

		/// <summary>
		/// Case-insensitive lookup by definition name; a miss returns the placeholder, whose Type
		/// and DataSourceReference are null.
		/// </summary>
		public DataSourceBase this[string name]
		{
			get
			{
				foreach (DataSourceBase dataSource in _data)
					if (string.Compare(dataSource.DataSourceDef.Name, name, true) == 0)
						return dataSource;
				return s_NullDataSource;
			}
		}

		private static readonly DataSourceBase s_NullDataSource = new DataSourceBase(null);
	}

	#endregion

	#region DataSourceBase

	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class DataSourceBase
	{
		private DataSource _dataSourceDef;

		internal DataSourceBase(DataSource dataSourceDef)
		{
			_dataSourceDef = dataSourceDef;
		}

		internal DataSource DataSourceDef
		{
			get { return _dataSourceDef; }
		}

		/// <summary>
		/// Reports the data provider from the definition's connection properties.
		/// </summary>
		public string Type
		{
			get
			{
				if (_dataSourceDef == null)
					return null;
				return _dataSourceDef.ConnectionProperties.DataProvider;
			}
		}

		public string DataSourceReference
		{
			get
			{
				if (_dataSourceDef == null)
					return null;
				return _dataSourceDef.DataSourceReference;
			}
		}
	}

	#endregion

	#region DataSetsBase

	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class DataSetsBase
	{
		private FendaRioReport _report;
		private List<DataSetBase> _data;

		/// <summary>
		/// Wraps each dataset currently in the report's data runtime; later additions are not
		/// picked up.
		/// </summary>
		internal DataSetsBase(FendaRioReport report)
		{
			_report = report;
			_data = new List<DataSetBase>();
			for (int i = 0; i < _report.DataRuntime.DataSets.Count; i++)
				_data.Add(new DataSetBase(_report.DataRuntime.DataSets[i]));
		}

		public DataSetBase this[string name]
		{
			get
			{
				foreach (DataSetBase dataSet in _data)
					if (string.Compare(dataSet.DataSetDef.Name, name, true) == 0)
						return dataSet;
				return s_NullDataSet;
			}
		}

		private static readonly DataSetBase s_NullDataSet = new DataSetBase(null);
	}

	#endregion

	#region DataSetBase

	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class DataSetBase
	{
		private DataSetRuntimeBase _dataSet;

		internal DataSetBase(DataSetRuntimeBase dataSet)
		{
			_dataSet = dataSet;
		}

		internal DataSetRuntimeBase DataSet
		{
			get { return _dataSet; }
		}

		internal DataSet DataSetDef
		{
			get { return _dataSet != null ? _dataSet.DataSetDef : null; }
		}

		/// <summary>
		/// Returns the command text of the definition's query; the placeholder returns null.
		/// </summary>
		public string CommandText
		{
			get
			{
				if (_dataSet == null)
					return null;

				return _dataSet.DataSetDef.Query.CommandText;
			}
		}
	}

	#endregion

	#region VariablesBase

	/// <summary>
	/// Declares no members here, so expressions can reach the object but read nothing from it.
	/// </summary>
	[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class VariablesBase
	{
		public VariablesBase()
		{
		}
	}

	#endregion

}
