using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Contains various necessary information for generic .NET data provider.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class CustomProviderInfo
	{
		/// <summary>
		/// Each initializer must equal the DefaultValue on its property. XmlSerializer omits a
		/// value equal to the default when saving, so on loading the initializer supplies it.
		/// </summary>
		private string fAssemblyName = string.Empty;
		private string fConnectionTypeName = string.Empty;
		private string fCommandTypeName = "";
		private string fParameterTypeName = "";
		private string fNativeTypeTypeName = "";
		private string fDataAdapterTypeName = "";
		private string fParameterNativeTypeProperty = "";
		/// <summary>
		/// "?" gives every parameter the same positional marker in SQL text.
		/// </summary>
		private string fSqlParameterNameFormat = "?";
		/// <summary>
		/// {0} is the parameter number, so the default yields "Param1", "Param2" and so on.
		/// </summary>
		private string fParameterNameFormat = "Param{0}";
		/// <summary>
		/// Null when created by the parameterless constructor, which XmlSerializer uses.
		/// C1CustomConnection sets it when the object is assigned.
		/// </summary>
		private Connection fConnection = null;

		#region Initialization

		/// <summary>
		/// Initializes a new instance of the CustomProviderInfo class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CustomProviderInfo()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the CustomProviderInfo class.
		/// </summary>
		/// <param name="connection">Connection</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CustomProviderInfo(Connection connection)
		{
			fConnection = connection;
		}

		#endregion
		
		#region Miscellaneous Functions

		/// <summary>
		/// Null until the info is attached to a connection; the setters then pass null to
		/// SchemaManager.NotifyDirty.
		/// </summary>
		internal Schema Schema
		{
			get
			{
				if (fConnection == null)
					return null;
				return fConnection.Schema;
			}
		}

		internal Connection Connection
		{
			get { return fConnection; }
			set { fConnection = value; }
		}

		#endregion

		#region Properties

		/// <summary>
		/// Name of the .NET data provider assembly.
		/// </summary>
		/// <value>The name of the .NET data provider assembly</value>
		[DefaultValue(typeof(string), "")]
		[LocalizedDescription("CustomProviderInfo.AssemblyName", "Gets or sets the name of the assembly implementing the .NET data provider.")]
		[XmlAttribute]
		[LocalizedCategory("Data")]
		public string AssemblyName
		{
		    get { return fAssemblyName; }
			set
			{
				fAssemblyName = value;
				// Every setter marks the owning schema dirty, even when the value is unchanged.
				SchemaManager.NotifyDirty(Schema);
			}
		}

		/// <summary>
		/// Full name for the external connection class.
		/// </summary>
		/// <value>The full name of the .NET connection class</value>
		[LocalizedCategory("Data")]
		[XmlAttribute]
		[DefaultValue(typeof(string), "")]
		[LocalizedDescription("CustomProviderInfo.ConnectionTypeName", "Gets or sets the full name of the type implementing the IDbConnection interface.")]
		public string ConnectionTypeName
		{
			get { return fConnectionTypeName; }
			set
			{
				fConnectionTypeName = value;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		/// <summary>
		/// Full name for the external command class.
		/// </summary>
		/// <value>The full name for the external command class</value>
		[LocalizedCategory("Data")]
		[XmlAttribute]
		[DefaultValue(typeof(string), "")]
		[LocalizedDescription("CustomProviderInfo.CommandTypeName", "Gets or sets the full name of the type implementing the IDbCommand interface.")]
		public string CommandTypeName
		{
			get { return fCommandTypeName; }
			set 
			{
				fCommandTypeName = value;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		/// <summary>
		/// Full name for the external parameter class.
		/// </summary>
		/// <value>The full name for the external parameter class</value>
		[LocalizedDescription("CustomProviderInfo.ParameterTypeName", "Gets or sets the full name of the type implementing the IDbDataParameter interface.")]
		[LocalizedCategory("Data")]
		[XmlAttribute]
		[DefaultValue(typeof(string), "")]
		public string ParameterTypeName
		{
			get { return fParameterTypeName; }
			set
			{
				fParameterTypeName = value;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		/// <summary>
		/// Full type name of the enumeration for the native parameter type.
		/// </summary>
		/// <value>The enumeration for the native parameter type name</value>
		[LocalizedDescription("CustomProviderInfo.NativeTypeTypeName", "Gets or sets the full type name of the native database type enumeration.")]
		[DefaultValue(typeof(string), "")]
		[XmlAttribute]
		[LocalizedCategory("Data")]
		public string NativeTypeTypeName
		{
			get { return fNativeTypeTypeName; }
			set
			{
				fNativeTypeTypeName = value;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		/// <summary>
		/// Full name for the external data adapter class.
		/// </summary>
		/// <value>The full name for the external data adapter class</value>
		[LocalizedCategory("Data")]
		[DefaultValue(typeof(string), "")]
		[XmlAttribute]
		[LocalizedDescription("CustomProviderInfo.DataAdapterTypeName", "Gets or sets the full name of the type implementing the IDbDataAdapter interface.")]
		public string DataAdapterTypeName
		{
			get { return fDataAdapterTypeName; }
			set
			{
				fDataAdapterTypeName = value;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		/// <summary>
		/// Name of the property of the parameter class specifying parameter native data type.
		/// </summary>
		/// <value>The name of the parameter native type parameter</value>
		[LocalizedDescription("CustomProviderInfo.ParameterNativeTypeProperty", "Gets or sets the name of the property of the parameter class specifying parameter native data type.")]
		[LocalizedCategory("Data")]
		[XmlAttribute]
		[DefaultValue(typeof(string), "")]
		public string ParameterNativeTypeProperty
		{
			get { return fParameterNativeTypeProperty; }
			set
			{
				fParameterNativeTypeProperty = value;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		/// <summary>
		/// The string is used to produce SQL parameter name using parameter index and name.
		/// </summary>
		/// <value>The string used to produce SQL parameter name using parameter index and name</value>
		[LocalizedCategory("Data")]
		[DefaultValue(typeof(string), "?")]
		[XmlAttribute]
		[LocalizedDescription("CustomProviderInfo.SqlParameterNameFormat", "Gets or sets a format string used to generate parameter names in SQL statements from parameter number {0} and name {1}.")]
		public string SqlParameterNameFormat
		{
			// Formatted with {0} as the parameter number and {1} as its name. An empty string
			// makes C1CustomConnection use the base class naming instead.
			get { return fSqlParameterNameFormat; }
			set
			{
				fSqlParameterNameFormat = value;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		/// <summary>
		/// Format string used to generate parameter.ParameterName from parameter number {1} and name {2}.
		/// </summary>
		/// <value>The format string used to generate parameter.ParameterName</value>
		[DefaultValue(typeof(string), "Param{0}")]
		[LocalizedDescription("CustomProviderInfo.ParameterNameFormat", "Gets or sets a format string used to generate the value of parameter.ParameterName from parameter number {1} and name {2}.")]
		[LocalizedCategory("Data")]
		[XmlAttribute]
		public string ParameterNameFormat
		{
			// C1CustomConnection passes the number as {0} and the name as {1}, so "P_{1}" with
			// name "ID" gives "P_ID".
			get { return fParameterNameFormat; }
			set
			{
				fParameterNameFormat = value;
				SchemaManager.NotifyDirty(Schema);
			}
		}
		#endregion
	}
}
