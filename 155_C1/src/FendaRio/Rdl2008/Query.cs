using System;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using SmartAssembly.Attributes;
using System.Xml.Serialization;
using System.ComponentModel;
using C1.FendaRio.Rdl2008.Scripting;

namespace C1.FendaRio.Rdl2008
{
	/// <summary>
	/// Represents a parameter which should be passed with a query.
	/// </summary>
	[C1ClassSerialization(true)]
	public class QueryParameter : NamedCollectionItem, IScriptHostOwner
	{
		/// <summary>
		/// A string or expression that should be converted into a parameter value.
		/// </summary>
		[XmlElement("Value")]
		private RdlObject _value;

		/// <summary>
		/// Set through IScriptHostOwner.SetHost; GetValue evaluates the value expression through
		/// it.
		/// </summary>
		private QueryParameterHostBase _host;

		internal bool GetValue(IScriptContext context, out object v)
		{
			return RdlReportScriptEngine.GetObject(this, _value, context, _host, 0, out v);
		}

		#region NamedCollectionItem
		/// <summary>
		/// Assigns all properties for the specified <see cref="NamedCollectionItem"/>.
		/// </summary>
		/// <param name="source">The source of assignation.</param>
		public override void AssignFrom(NamedCollectionItem source)
		{
			// A source of another item type is ignored and leaves the value unchanged.
			QueryParameter qp = source as QueryParameter;
			if (qp != null)
			{
				_value = qp._value;
			}
		}

		#endregion NamedCollectionItem

		/// <summary>
		/// A string or expression that should be converted into a parameter value.
		/// </summary>
		public RdlObject Value
		{
			get { return _value; }
			set { _value = value; }
		}

		Type IScriptHostOwner.HostType
		{
			get { return typeof(QueryParameterHostBase); }
		}

		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			_host = (QueryParameterHostBase)host;
		}

		System.Collections.Generic.IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			return null;
		}
	}

	/// <summary>
	/// Specifies a list of <see cref="QueryParameter"/> objects.
	/// </summary>
	/// <seealso cref="FendaRio.Rdl2008.QueryParameter">QueryParameter class</seealso>
	/// <seealso cref="FendaRio.Rdl2008.DataSet">DataSet class</seealso>
	[C1ClassSerialization(true)]
	public class QueryParameters : NamedCollection
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="QueryParameters"/> class
		/// with the specified owner of the collection.
		/// </summary>
		/// <param name="owner">The specified owner of the collection.</param>
		public QueryParameters(ICollectionOwner owner)
			: base(owner)
		{
		}

		protected internal override Type GetItemType()
		{
			return typeof(QueryParameter);
		}

		#region Indexer

		/// <summary>
		/// Get or set a <see cref="QueryParameter"/> through the index member.
		/// </summary>
		/// <param name="index">Index of a <see cref="QueryParameter"/> in the collection.</param>
		/// <returns></returns>
		public new QueryParameter this[int index]
		{
			get
			{
				return (QueryParameter)GetByIndex(index);
			}
			set
			{
				SetByIndex(index, value);
			}
		}
		#endregion

        internal bool HasExpressions()
        {
            foreach (QueryParameter qp in this)
            {
                // Assumes every parameter has a Value; one set to null throws here.
                if (qp.Value.IsExpression)
                {
                    return true;
                }
            }
            return false;
        }
	}

	/// <summary>
	/// Represents a query on a particular <see cref="ConnectionProperties">connection objects</see>.
	/// </summary>
#pragma warning disable CS0618 // Type or member is obsolete
	[C1ClassSerialization(true)]
	public class Query : ICollectionOwner
	{
		// defaults
		private const FendaRio.Rdl2008.CommandType c_DefCommandType = FendaRio.Rdl2008.CommandType.Text;
		/// <summary>
		/// A zero timeout is the default and is left out of serialization.
		/// </summary>
		private const int c_DefTimeout = 0;

		[C1ParentReference]
		private DataSet _owner;
		/// <summary>
		/// The name of a DataSource element to which the command is directed.
		/// </summary>
		[XmlElement("DataSourceName")]
		private string _dataSourceName;
		/// <summary>
		/// An enumeration that indicates the type of text or command specified in CommandText.
		/// </summary>
		[XmlElement("CommandType")]
		[DefaultValue(c_DefCommandType)]
		private FendaRio.Rdl2008.CommandType _commandType;
		/// <summary>
		/// Specifies the command to be executed against the DataSource. If CommandType is Text, the text is the query command to be evaluated. If CommandType is Stored Procedure, CommandText is stored procedure name.May be a StringLiteral or an expression.
		/// </summary>
		[XmlElement("CommandText")]
		private string _commandText;
		/// <summary>
		/// A list of <see cref="QueryParameter"/>s to be passed to <see cref="CommandText"/>.
		/// </summary>
		[XmlElement("QueryParameters")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private QueryParameters _parameters;
		/// <summary>
		/// Maximum time to wait while trying to execute the query.
		/// </summary>
		[XmlElement("Timeout")]
		[DefaultValue(c_DefTimeout)]
		private int _timeout;

		#region Constructors
		internal Query(DataSet owner)
		{
			_owner = owner;
			// The query owns its parameter collection and is its collection owner; the collection
			// is created once and never replaced.
			_parameters = new QueryParameters(this);
		}

		#endregion

		#region Methods
		/// <summary>
		/// Assigns all properties for the specified <see cref="Query"/>.
		/// </summary>
		/// <param name="source">The source of assignation.</param>
		public void AssignFrom(Query source)
		{
			_dataSourceName = source._dataSourceName;
			_commandType = source._commandType;
			_commandText = source._commandText;
			_timeout = source._timeout;
			// Parameters are copied through the collection's AssignFrom rather than by sharing the
			// source collection; the owner stays as it was.
			_parameters.AssignFrom(source._parameters);
		}

		#endregion Methods

		#region Properties
		/// <summary>
		/// Gets the owner of the current <see cref="Query"/>.
		/// </summary>
		public DataSet Owner
		{
			get { return _owner; }
		}
		/// <summary>
		/// Indicates the name of a <see cref="DataSource"/> element to which the command is directed.
		/// </summary>
		public string DataSourceName
		{
			get { return _dataSourceName; }
			set { _dataSourceName = value; }
		}
		/// <summary>
		/// <para>Gets or sets a value that indicates the type of <see cref="CommandText">text or command specified in CommandText.</see>:
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// <list type="table">
		/// <item>
		/// <term><see cref="CommandType.Text">CommandType.Text</see></term>
		/// <description>Query command to be evaluated is specified in CommandText.</description>
		/// </item>
		/// <item>
		/// <term><see cref="CommandType.StoredProcedure">CommandType.StoredProcedure</see></term>
		/// <description>Stored procedure name is specified in CommandText.</description>
		/// </item>
		/// <item>
		/// <term><see cref="CommandType.TableDirect">CommandType.TableDirect</see></term>
		/// <description>CommandText refers to a table for which all the columns should be returned.</description>
		/// </item>
		/// </list>
		/// </para>
		/// </value>
		public CommandType CommandType
		{
			get { return _commandType; }
			set { _commandType = value; }
		}
		/// <summary>
		/// Specifies the command to be executed against the <see cref="DataSource"/>.
		/// <para>
		/// If <see cref="CommandType">CommandType</see> is <see cref="CommandType.Text">Text</see>, the text is the query command
		/// to be evaluated.
		/// </para>
		/// <para>
		/// If <see cref="CommandType">CommandType</see> is <see cref="CommandType.StoredProcedure">Stored Procedure</see>,
		/// the <see cref="CommandText">CommandText</see> is the stored procedure name.
		/// </para>
		/// </summary>
		public string CommandText
		{
			get { return _commandText; }
			set { _commandText = value; }
		}
		/// <summary>
		/// Gets a <see cref="QueryParameter">list of parameters</see> to be passed to <see cref="CommandText">CommandText</see>.
		/// </summary>
		public QueryParameters Parameters
		{
			get { return _parameters; }
		}
		/// <summary>
		/// Maximum time to wait while trying to execute the query.
		/// </summary>
		public int Timeout
		{
			get { return _timeout; }
			set { _timeout = value; }
		}
		#endregion

		#region ICollectionOwner

		/// <summary>
		/// A query keeps no state about its parameters, so collection changes need no handling.
		/// </summary>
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
#pragma warning restore CS0618 // Type or member is obsolete
}
