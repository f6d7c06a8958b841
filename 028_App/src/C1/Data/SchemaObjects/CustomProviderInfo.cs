using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Util.Xml.Serialization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Contains information about native data provider (it is like "named connection" in generic ADO.NET).
	/// Allows you to use any ADO.NET provider with DataEngine.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class CustomProviderInfo
	{
		/// <summary>
		/// Creates an instance of the CustomProviderInfo.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CustomProviderInfo()
		{
		}

		/// <summary>
		/// Creates an instance of the CustomProviderInfo.
		/// </summary>
		/// <param name="connection">Connection object the CustomProviderInfo lives in.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CustomProviderInfo(Connection connection)
		{
			// The owning connection supplies the schema that each setter below flags as modified;
			// without it no change is recorded.
			this.connection = connection;
		}

		/// <summary>
		/// Null until a connection is assigned, so setters called on a detached instance pass null
		/// to NotifyModified.
		/// </summary>
		internal Schema Schema
		{
			get
			{
				return connection == null ? null : connection.Schema;
			}
		}
		private Connection connection;
		/// <summary>
		/// Settable after construction so a deserialized instance, built with the parameterless
		/// constructor, can be attached to its connection later.
		/// </summary>
		internal Connection Connection
		{
			get
			{
				return connection;
			}
			set
			{
				this.connection = value;
			}
		}

		/// <summary>
		/// Empty string rather than null keeps the value equal to the DefaultValue attribute, so an
		/// unset name is left out of the XML.
		/// </summary>
		private string assemblyName = "";

		/// <summary>
		/// Gets or sets the name of the assembly containing native data provider.
		/// </summary>
		[DefaultValue(""), XmlAttribute, LocalizedDescription("CustomProviderInfo.AssemblyName", "Gets or sets the name of the assembly implementing the .NET data provider."), LocalizedCategory("Data")]
		public string AssemblyName
		{
			get
			{
				return assemblyName;
			}
			set
			{
				// Every setter stores first and then notifies, so anything reacting to the
				// modified flag sees the new value.
				this.assemblyName = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

		private string connectionTypeName = "";

		/// <summary>
		/// Gets or sets the full name of a provider implementation of IDbConnection interface.
		/// </summary>
		[DefaultValue(""), XmlAttribute, LocalizedDescription("CustomProviderInfo.ConnectionTypeName", "Gets or sets the full name of the type implementing the IDbConnection interface."), LocalizedCategory("Data")]
		public string ConnectionTypeName
		{
			get
			{
				return this.connectionTypeName;
			}
			set
			{
				this.connectionTypeName = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}
		
		private string commandTypeName = "";

		/// <summary>
		/// Gets or sets the full name of a provider implementation of IDbCommand interface.
		/// </summary>
		[DefaultValue(""), XmlAttribute, LocalizedDescription("CustomProviderInfo.CommandTypeName", "Gets or sets the full name of the type implementing the IDbCommand interface."), LocalizedCategory("Data")]
		public string CommandTypeName
		{
			get
			{
				return commandTypeName;
			}
			set
			{
				this.commandTypeName = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}
			
		private string parameterTypeName = "";

		/// <summary>
		/// Gets or sets the full name of a provider implementation of IDbParameter interface.
		/// </summary>
		[DefaultValue(""), XmlAttribute, LocalizedDescription("CustomProviderInfo.ParameterTypeName", "Gets or sets the full name of the type implementing the IDbDataParameter interface."), LocalizedCategory("Data")]
		public string ParameterTypeName
		{
			get
			{
				return parameterTypeName;
			}
			set
			{
				this.parameterTypeName = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

		private string nativeTypeTypeName = "";

		/// <summary>
		/// Gets or sets a full name of an enumeration containing native data types.
        /// This information is used only for the design-time editing so DataEngine can display
        /// the meaningful native data type name when editing connections.
		/// </summary>
		[DefaultValue(""), XmlAttribute, LocalizedDescription("CustomProviderInfo.NativeTypeTypeName", "Gets or sets the full type name of the native database type enumeration."), LocalizedCategory("Data")]
		public string NativeTypeTypeName
		{
			get
			{
				return nativeTypeTypeName;
			}
			set
			{
				this.nativeTypeTypeName = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}
			
		private string dataAdapterTypeName = "";

		/// <summary>
		/// Gets or sets the full name of a provider implementation of IDbDataAdapter interface.
		/// </summary>
		[DefaultValue(""), XmlAttribute, LocalizedDescription("CustomProviderInfo.DataAdapterTypeName", "Gets or sets the full name of the type implementing the IDbDataAdapter interface."), LocalizedCategory("Data")]
		public string DataAdapterTypeName
		{
			get
			{
				return this.dataAdapterTypeName;
			}
			set
			{
				this.dataAdapterTypeName = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

		private string parameterNativeTypeProperty = "";

		/// <summary>
		/// Gets or sets the name of property in parameter class, specifying the parameter native data type.
		/// This information is used for when DataEngine creates parameters automatically, in design time.
		/// </summary>
		[DefaultValue(""), XmlAttribute, LocalizedDescription("CustomProviderInfo.ParameterNativeTypeProperty", "Gets or sets the name of the property of the parameter class specifying parameter native data type."), LocalizedCategory("Data")]
		public string ParameterNativeTypeProperty
		{
			get
			{
				return this.parameterNativeTypeProperty;
			}
			set
			{
				this.parameterNativeTypeProperty = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

		/// <summary>
		/// Default "?" ignores both the number and the name, so every parameter appears in SQL as a
		/// bare positional marker.
		/// </summary>
		private string sqlParameterNameFormat = "?";

		/// <summary>
        /// This format string is used to generate parameter names in SQL statements from parameter number ({0})
		/// and parameter name ({1}).
		/// </summary>
		[DefaultValue("?"), XmlAttribute, LocalizedDescription("CustomProviderInfo.SqlParameterNameFormat", "Gets or sets a format string used to generate parameter names in SQL statements from parameter number {0} and name {1}."), LocalizedCategory("Data")]
		public string SqlParameterNameFormat
		{
			get
			{
				return sqlParameterNameFormat;
			}
			set
			{
				this.sqlParameterNameFormat = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}
			
		/// <summary>
		/// Default "Param{0}" uses only the parameter number: the third parameter becomes "Param3"
		/// if numbering starts at one. The name argument is not used.
		/// </summary>
		private string parameterNameFormat = "Param{0}";

		/// <summary>
        /// This format string is used to generate the value of the parameter's ParameterName property from parameter number ({0})
		/// and parameter name ({1}).
		/// </summary>
		[DefaultValue("Param{0}"), XmlAttribute, LocalizedDescription("CustomProviderInfo.ParameterNameFormat", "Gets or sets a format string used to generate the value of parameter.ParameterName from parameter number {1} and name {2}."), LocalizedCategory("Data")]
		public string ParameterNameFormat
		{
			get
			{
				return parameterNameFormat;
			}
			set
			{
				this.parameterNameFormat = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}
	}
}
