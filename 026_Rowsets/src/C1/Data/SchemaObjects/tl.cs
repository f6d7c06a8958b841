using System;
using C1.Data;
using System.Data.OleDb;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Data;
using C1.Data.SchemaObjects;
using C1.Util.Localization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Holds information about SQL dialect which is used by the database engine behind the data provider.
	/// </summary>
	/// <remarks>
	/// Every instance of the Connection object exposes SqlDialectInfo object that represents an options set that 
	/// could change the SQL query statements produced by C1DataView against the database. This class provides
	/// a help to choose the appropriate API queries when using different databases - although relying on ANSI SQL
	/// they could have some tricky differences.</remarks>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class SqlDialectInfo
	{
		/// <summary>
		/// The initializers here must stay in step with the DefaultValue attributes on the
		/// properties. Designer and XML serialization treat a value equal to its DefaultValue as
		/// unchanged and may omit it.
		/// </summary>
		SqlSyntaxEnum _syntax = SqlSyntaxEnum.SQL2;
		SqlQuoteEnum _nameQuote = SqlQuoteEnum.Brackets;
		bool _addAsForTableAlias = false;
		bool _defaultInInsertValues = false;
		string _identityColumnLastValueSelect = "";
		bool _alwaysEscapeNames = false;
		IdentityColumnRetrieveModeEnum _identityColumnRetrieveMode = IdentityColumnRetrieveModeEnum.AfterInsertCommand;

		/// <summary>
		/// This is set to true by every public setter, even when the value does not change. It is
		/// cleared only by ResetToDefaults, or overwritten from _changedByUserPersist in
		/// AfterDeserialize.
		/// </summary>
		bool _changedByUser;
		bool _changedByUserPersist;
		Connection _connection;

		/// <summary>
		/// Creates a new instance of SqlDialectInfo object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SqlDialectInfo()
		{
		}

		/// <summary>
		/// Creates a new instance of SqlDialectInfo object.
		/// </summary>
		/// <param name="connection">The Connection object this info describes.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SqlDialectInfo(Connection connection)
		{
			_connection = connection;
		}

		/// <summary>
		/// Processes Connection object after deserialization.
		/// </summary>
		/// <param name="connection">The Connection object.</param>
		protected internal void AfterDeserialize(Connection connection)
		{
			_connection = connection;
			// This must run after all property setters have been applied during deserialization.
			// Each setter forces _changedByUser to true, so copying the persisted flag last
			// restores the saved state instead of leaving every loaded instance marked as changed.
			_changedByUser = _changedByUserPersist;
		}

		/// <summary>
		/// Resets to default values.
		/// </summary>
		internal void ResetToDefaults()
		{
			// Setting the flag first matches the deserialization path: assigning the fields
			// directly bypasses the setters, so the flag stays false and no dirty notification is
			// raised here.
			_changedByUser = false;
			_syntax = SqlSyntaxEnum.SQL2;
			_nameQuote = SqlQuoteEnum.Brackets;
			_addAsForTableAlias = false;
			_defaultInInsertValues = false;
			_identityColumnLastValueSelect = "";
			_alwaysEscapeNames = false;
			_identityColumnRetrieveMode = IdentityColumnRetrieveModeEnum.AfterInsertCommand;
		}

		internal Schema Schema
		{
			get
			{
				// This is null for an instance made with the parameterless constructor until
				// AfterDeserialize attaches a connection. Setters pass this value to NotifyDirty
				// unchanged.
				if (_connection == null)
					return null;
				return _connection.Schema;
			}
		}

		/// <summary>
		/// Gets the Connection object to which this object belongs.
		/// </summary>
		[Browsable(false)]
		[LocalizedDescription("SqlDialectInfo.Connection", "Gets the Connection object to which this object belongs.")]
		[LocalizedCategory("Schema")]
		public Connection Connection
		{
			get { return _connection; }
		}

		internal bool ChangedByUser
		{
			get { return _changedByUser; }
			set { _changedByUser = value; }
		}

		/// <summary>
		/// Persists ChangedByUser.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ChangedByUserPersist
		{
			// The getter reports the live flag so that serialization writes the current state,
			// while the setter only stores the value in a separate field. The stored value takes
			// effect only when AfterDeserialize copies it into _changedByUser, after every other
			// property setter has run.
			get { return _changedByUser; }
			set { _changedByUserPersist = value; }
		}

		/// <summary>
		/// Gets or sets one of the SqlSyntaxEnum values specifying the SQL dialect syntax.
		/// </summary>
		[DefaultValue(SqlSyntaxEnum.SQL2)]
		[LocalizedDescription("SqlDialectInfo.Syntax", "Gets or sets one of the SqlSyntaxEnum values specifying the SQL dialect syntax.")]
		[LocalizedCategory("Data")]
		[XmlAttribute]
		public SqlSyntaxEnum Syntax
		{
			get
			{
				return _syntax;
			}
			set
			{
				_syntax = value;
				_changedByUser = true;
				// The flag is set before the notification so that any handler reacting to the
				// dirty schema already sees the info as changed by the user. Schema is null when
				// there is no connection, so NotifyDirty can receive null.
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

		/// <summary>
		/// Gets or sets one of the SqlQuoteEnum values specifying the quotation rule for names.
		/// </summary>
		[DefaultValue(SqlQuoteEnum.Brackets)]
		[XmlAttribute]
		[LocalizedCategory("Data")]
		[LocalizedDescription("SqlDialectInfo.NameQuote", "Gets or sets one of the SqlQuoteEnum values specifying the quotation rule for names.")]
		public SqlQuoteEnum NameQuote
		{
			get
			{
				return _nameQuote;
			}
			set
			{
				_nameQuote = value;
				_changedByUser = true;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to add "AS" between table name and table alias.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(false)]
		[LocalizedCategory("Data")]
		[LocalizedDescription("SqlDialectInfo.AddAsToTableAlias", "Gets or sets a value indicating whether to add \"AS\" between table name and table alias.")]
		public bool AddAsToTableAlias
		{
			get { return _addAsForTableAlias; }
			set 
			{ 
				_addAsForTableAlias = value;
				_changedByUser = true;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether DEFAULT keyword is supported in the VALUES() list in INSERT statement.
		/// </summary>
		[DefaultValue(false)]
		[LocalizedCategory("Data")]
		[XmlAttribute]
		[LocalizedDescription("SqlDialectInfo.DefaultInInsertValues", "Gets or sets a value indicating whether DEFAULT keyword is supported in the VALUES() list in INSERT statement.")]
		public bool DefaultInInsertValues
		{
			get { return _defaultInInsertValues; }
			set 
			{ 
				_defaultInInsertValues = value;
				_changedByUser = true;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

		/// <summary>
		/// Gets or sets a string representing the SELECT command returning the last assigned identity (autoincrement) value in the current database connection.
		/// </summary>
		[LocalizedCategory("Data")]
		[XmlAttribute]
		[DefaultValue(typeof(string), "")]
		[LocalizedDescription("SqlDialectInfo.IdentityColumnLastValueSelect", "Gets or sets a string representing the SELECT command returning the last assigned identity (autoincrement) value in the current database connection.")]
		public string IdentityColumnLastValueSelect
		{
			get
			{
				return _identityColumnLastValueSelect;
			}
			set 
			{ 
				_identityColumnLastValueSelect = value;
				_changedByUser = true;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating how autoincrement key value is retrieved for inserted row: before, after or in the same scope with the INSERT command.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(IdentityColumnRetrieveModeEnum.AfterInsertCommand)]
		[LocalizedDescription("SqlDialectInfo.IdentityColumnRetrieveModeEnum", "Gets or sets a value indicating how autoincrement key value is retrieved for inserted row: before, after or in the same scope with the INSERT command.")]
		[LocalizedCategory("Data")]
		public IdentityColumnRetrieveModeEnum IdentityColumnRetrieveMode
		{
			get
			{
				return _identityColumnRetrieveMode;
			}
			set
			{
				_identityColumnRetrieveMode = value;
				_changedByUser = true;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether every table and column name must be quoted to 
		/// avoid collision with reserved keywords.
		/// </summary>
		[DefaultValue(false)]
		[LocalizedDescription("SqlDialectInfo.AlwaysEscapeNames", "Gets or sets a value indicating whether every table and column name must be quoted to avoid collision with reserved keywords.")]
		[LocalizedCategory("Data")]
		public bool AlwaysEscapeNames
		{
			get
			{
				return _alwaysEscapeNames;
			}
			set
			{
				_alwaysEscapeNames = value;
				_changedByUser = true;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

		/// <summary>
		/// Gets left quotation mark corresponding to NameQuote value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string LeftNameQuotationMark
		{
			get
			{
				// Brackets are the only style with different left and right marks. For example,
				// the name Order becomes [Order] with Brackets and "Order" with DoubleQuote. None
				// and any unlisted value yield an empty string, so names are emitted unquoted.
				switch (_nameQuote)
				{
					case SqlQuoteEnum.None: return "";
					case SqlQuoteEnum.Brackets: return "[";
					case SqlQuoteEnum.DoubleQuote: return "\"";
					case SqlQuoteEnum.SingleQuote: return "'";
				}
				return "";
			}
		}

		/// <summary>
		/// Gets right quotation mark corresponding to NameQuote value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string RightNameQuotationMark
		{
			get
			{
				// This must mirror LeftNameQuotationMark case by case, otherwise quoted names
				// would be unbalanced.
				switch (_nameQuote)
				{
					case SqlQuoteEnum.None: return "";
					case SqlQuoteEnum.Brackets: return "]";
					case SqlQuoteEnum.DoubleQuote: return "\"";
					case SqlQuoteEnum.SingleQuote: return "'";
				}
				return "";
			}
		}
	}

	/// <summary>
	/// Describes raw type translation between underlying database engine, RDBMS or whatever,
	/// and C1.Data.DataView, i.e. the .NET data types.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class FieldTypes
	{
		/// <summary>
		/// Standard set of .NET Framework data types.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public static FieldTypes DotNetFieldTypes
		{
			get
			{
				return __dotNetFieldTypes;
			}
		}

		/// <summary>
		/// Standard set of OleDB field types.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public static FieldTypes OleDBFieldTypes
		{
			get
			{
				return __oleDBFieldTypes;
			}
		}

		/// <summary>
		/// Both instances are created before the static constructor fills them. They are exposed
		/// through public getters but can only be modified inside this class, because _descriptors
		/// is private.
		/// </summary>
		static readonly FieldTypes __dotNetFieldTypes = new FieldTypes();
		static readonly FieldTypes __oleDBFieldTypes = new FieldTypes();

		/// <summary>
		/// Lookups scan each list in insertion order and return the first match, so order matters
		/// where one key could match twice. In the .NET list each .NET type appears once as a Key.
		/// In the OLE DB list several keys share one StdType, for example VarChar, WChar and BSTR
		/// all map to string.
		/// </summary>
		static FieldTypes()
		{
			// In the .NET list the Key is the Type itself and the type name is its short CLR name,
			// for example "Int32", so lookups by name expect CLR names rather than SQL type names.
			__dotNetFieldTypes._descriptors.Add(new TypeEntry(
				typeof(Boolean),
				typeof(Boolean).Name,
				typeof(Boolean),
				OleDbType.Boolean));
			__dotNetFieldTypes._descriptors.Add(new TypeEntry(
				typeof(Byte),
				typeof(Byte).Name,
				typeof(Byte),
				OleDbType.UnsignedTinyInt));
			// Char maps to OleDbType.UnsignedInt here, while StdTypeToDBType maps Char to
			// DbType.UInt16. Changing either mapping affects how a Char parameter is sent.
			__dotNetFieldTypes._descriptors.Add(new TypeEntry(
				typeof(Char),
				typeof(Char).Name,
				typeof(Char),
				OleDbType.UnsignedInt));
			__dotNetFieldTypes._descriptors.Add(new TypeEntry(
				typeof(DateTime),
				typeof(DateTime).Name,
				typeof(DateTime),
				OleDbType.Date));
			__dotNetFieldTypes._descriptors.Add(new TypeEntry(
				typeof(decimal),
				typeof(decimal).Name,
				typeof(decimal),
				OleDbType.Decimal));
			__dotNetFieldTypes._descriptors.Add(new TypeEntry(
				typeof(double),
				typeof(double).Name,
				typeof(double),
				OleDbType.Double));
			__dotNetFieldTypes._descriptors.Add(new TypeEntry(
				typeof(Int16),
				typeof(Int16).Name,
				typeof(Int16),
				OleDbType.SmallInt));
			__dotNetFieldTypes._descriptors.Add(new TypeEntry(
				typeof(Int32),
				typeof(Int32).Name,
				typeof(Int32),
				OleDbType.Integer));
			__dotNetFieldTypes._descriptors.Add(new TypeEntry(
				typeof(Int64),
				typeof(Int64).Name,
				typeof(Int64),
				OleDbType.BigInt));
			__dotNetFieldTypes._descriptors.Add(new TypeEntry(
				typeof(SByte),
				typeof(SByte).Name,
				typeof(SByte),
				OleDbType.TinyInt));
			__dotNetFieldTypes._descriptors.Add(new TypeEntry(
				typeof(float),
				typeof(float).Name,
				typeof(float),
				OleDbType.Single));
			__dotNetFieldTypes._descriptors.Add(new TypeEntry(
				typeof(String),
				typeof(String).Name,
				typeof(String),
				OleDbType.BSTR));
			__dotNetFieldTypes._descriptors.Add(new TypeEntry(
				typeof(TimeSpan),
				typeof(TimeSpan).Name,
				typeof(TimeSpan),
				OleDbType.DBTime));
			__dotNetFieldTypes._descriptors.Add(new TypeEntry(
				typeof(UInt16),
				typeof(UInt16).Name,
				typeof(UInt16),
				OleDbType.UnsignedSmallInt));
			__dotNetFieldTypes._descriptors.Add(new TypeEntry(
				typeof(UInt32),
				typeof(UInt32).Name,
				typeof(UInt32),
				OleDbType.UnsignedInt));
			__dotNetFieldTypes._descriptors.Add(new TypeEntry(
				typeof(UInt64),
				typeof(UInt64).Name,
				typeof(UInt64),
				OleDbType.UnsignedBigInt));
			__dotNetFieldTypes._descriptors.Add(new TypeEntry(
				typeof(Byte[]),
				typeof(Byte[]).Name,
				typeof(Byte[]),
				OleDbType.Binary));
			__dotNetFieldTypes._descriptors.Add(new TypeEntry(
				typeof(Guid),
				typeof(Guid).Name,
				typeof(Guid),
				OleDbType.Guid));

			// In the OLE DB list the Key is the boxed OleDbType value and the name comes from the
			// enum's ToString, for example "BigInt". Boxed enum keys compare by value through
			// Equals.
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.BigInt,
				OleDbType.BigInt.ToString(),
				typeof(long),
				OleDbType.BigInt));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.Binary,
				OleDbType.Binary.ToString(),
				typeof(byte[]),
				OleDbType.Binary));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.Boolean,
				OleDbType.Boolean.ToString(),
				typeof(bool),
				OleDbType.Boolean));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.BSTR,
				OleDbType.BSTR.ToString(),
				typeof(string),
				OleDbType.BSTR));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.Char,
				OleDbType.Char.ToString(),
				typeof(string),
				OleDbType.Char));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.Currency,
				OleDbType.Currency.ToString(),
				typeof(decimal),
				OleDbType.Currency));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.Date,
				OleDbType.Date.ToString(),
				typeof(DateTime),
				OleDbType.Date));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.DBDate,
				OleDbType.DBDate.ToString(),
				typeof(DateTime),
				OleDbType.DBDate));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.DBTime,
				OleDbType.DBTime.ToString(),
				typeof(TimeSpan),
				OleDbType.DBTime));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.DBTimeStamp,
				OleDbType.DBTimeStamp.ToString(),
				typeof(DateTime),
				OleDbType.DBTimeStamp));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.Decimal,
				OleDbType.Decimal.ToString(),
				typeof(decimal),
				OleDbType.Decimal));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.Double,
				OleDbType.Double.ToString(),
				typeof(double),
				OleDbType.Double));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.Filetime,
				OleDbType.Filetime.ToString(),
				typeof(DateTime),
				OleDbType.Filetime));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.Guid,
				OleDbType.Guid.ToString(),
				typeof(Guid),
				OleDbType.Guid));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.Integer,
				OleDbType.Integer.ToString(),
				typeof(int),
				OleDbType.Integer));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.LongVarBinary,
				OleDbType.LongVarBinary.ToString(),
				typeof(byte[]),
				OleDbType.LongVarBinary));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.LongVarChar,
				OleDbType.LongVarChar.ToString(),
				typeof(string),
				OleDbType.LongVarChar));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.LongVarWChar,
				OleDbType.LongVarWChar.ToString(),
				typeof(string),
				OleDbType.LongVarWChar));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.Numeric,
				OleDbType.Numeric.ToString(),
				typeof(decimal),
				OleDbType.Numeric));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.PropVariant,
				OleDbType.PropVariant.ToString(),
				typeof(object),
				OleDbType.PropVariant));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.Single,
				OleDbType.Single.ToString(),
				typeof(float),
				OleDbType.Single));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.SmallInt,
				OleDbType.SmallInt.ToString(),
				typeof(Int16),
				OleDbType.SmallInt));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.TinyInt,
				OleDbType.TinyInt.ToString(),
				typeof(SByte),
				OleDbType.TinyInt));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.UnsignedBigInt,
				OleDbType.UnsignedBigInt.ToString(),
				typeof(UInt64),
				OleDbType.UnsignedBigInt));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.UnsignedInt,
				OleDbType.UnsignedInt.ToString(),
				typeof(UInt32),
				OleDbType.UnsignedInt));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.UnsignedSmallInt,
				OleDbType.UnsignedSmallInt.ToString(),
				typeof(UInt16),
				OleDbType.UnsignedSmallInt));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.UnsignedTinyInt,
				OleDbType.UnsignedTinyInt.ToString(),
				typeof(Byte),
				OleDbType.UnsignedTinyInt));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.VarBinary,
				OleDbType.VarBinary.ToString(),
				typeof(Byte[]),
				OleDbType.VarBinary));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.VarChar,
				OleDbType.VarChar.ToString(),
				typeof(String),
				OleDbType.VarChar));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.Variant,
				OleDbType.Variant.ToString(),
				typeof(Object),
				OleDbType.Variant));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.VarNumeric,
				OleDbType.VarNumeric.ToString(),
				typeof(decimal),
				OleDbType.VarNumeric));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.VarWChar,
				OleDbType.VarWChar.ToString(),
				typeof(String),
				OleDbType.VarWChar));
			__oleDBFieldTypes._descriptors.Add(new TypeEntry(
				OleDbType.WChar,
				OleDbType.WChar.ToString(),
				typeof(String),
				OleDbType.WChar));
		}
		/// <summary>
		/// Returns index of the specified data type.
		/// </summary>
		/// <param name="type">Type descriptor object.</param>
		/// <returns>Index of element or -1 when no such element exists in the list.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public int GetIndexOf(object type)
		{
			// This is a linear search using Key.Equals. A Type key matches only the identical
			// Type, and a boxed OleDbType matches only the same enum value, so passing an int
			// where an OleDbType is expected never matches. A null argument is allowed because
			// Equals is called on the stored key.
			for (int i=0; i<Count; i++)
			{
				if (this[i].Key.Equals(type))
					return i;
			}
			return -1;
		}
		internal int IndexOfTypeName(string typeName)
		{
			for (int i=0; i<Count; i++)
			{
				// Name comparison is ordinal and case-sensitive, so "int32" does not find "Int32".
				// A null typeName matches nothing and returns -1.
				if (this[i].TypeName.Equals(typeName))
					return i;
			}
			return -1;
		}
		/// <summary>
		/// Returns name of the specified data type.
		/// </summary>
		/// <param name="index">Index of the field to return name of it.</param>
		/// <returns>Name of specified data type.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string GetTypeNameAt(int index)
		{
			// The cast is redundant because the indexer already returns TypeEntry. An index out of
			// range throws ArgumentOutOfRangeException from ArrayList.
			return ((TypeEntry)this[index]).TypeName;
		}
		System.Collections.ArrayList _descriptors = new System.Collections.ArrayList();
		/// <summary>
		/// Gets number of descriptors in this FieldTypes object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public int Count
		{
			get { return _descriptors.Count; }
		}

		/// <summary>
		/// Returns the .NET type corresponding to the specified type name.
		/// </summary>
		/// <param name="typeName">Name of data type.</param>
		/// <returns>The .NET data type corresponding to the type name.</returns>
		internal object GetStdTypeByName(string typeName)
		{
			int index = IndexOfTypeName(typeName);
			// An unknown name falls back to typeof(object) rather than failing. For the OLE DB
			// list this returns a Type object instead of the OleDbType key, so callers get a
			// different kind of value on a miss.
			if (index == -1)
				return typeof(object);
			return ((TypeEntry)this[index]).Key;
		}

		/// <summary>
		/// Gets the data type name corresponding to the specified .NET type.
		/// </summary>
		/// <param name="type">The .NET data type.</param>
		/// <returns>Data type name corresponding to the specified .NET data type.</returns>
		internal string GetTypeNameByStdType(object type)
		{
			int index = this.GetIndexOf(type);
			if (index > -1)
				return this.GetTypeNameAt(index);
			// A type that is not in the list yields the localized "not specified" text rather than
			// null, so the result is always safe to display.
			return ResourceStrings.NotSpecifiedText;
		}
		/// <summary>
		/// Returns the OleDb type corresponding to the specified data type.
		/// </summary>
		/// <param name="stdType">Data type for which the OleDb type is required.</param>
		/// <returns>OleDb type descriptor.</returns>
		public static OleDbType StdTypeToOleDBType(Type stdType)
		{
			// Only the .NET list is consulted. A type not in it, such as object or a nullable
			// type, maps to OleDbType.Variant.
			for (int i=0; i<__dotNetFieldTypes.Count; i++)
			{
				if (__dotNetFieldTypes[i].Key.Equals(stdType))
					return __dotNetFieldTypes[i].OleDbKind;
			}
			return OleDbType.Variant;
		}
		/// <summary>
		/// Returns standard data type corresponding to the specified Olde DB type.
		/// </summary>
		/// <param name="oledbType">Ole DB type for which the equivalent type is required.</param>
		/// <returns>equivalent data type object.</returns>
		public static Type OleDBTypeToStdType(OleDbType oledbType)
		{
			// Only the OLE DB list is consulted. Unlisted values, for example OleDbType.Empty, map
			// to object.
			for (int i=0; i<__oleDBFieldTypes.Count; i++)
			{
				if (__oleDBFieldTypes[i].Key.Equals(oledbType))
					return __oleDBFieldTypes[i].StdType;
			}
			return typeof(object);
		}
		/// <summary>
		/// Returns the Db type corresponding to the specified data type.
		/// </summary>
		/// <param name="stdType">Data type for which the Db type is required.</param>
		/// <returns>Db type descriptor.</returns>
		public static DbType StdTypeToDBType(Type stdType)
		{
			// This uses the type code, so enum types map through their underlying integer type. A
			// null stdType gives TypeCode.Empty and ends in DbType.Object.
			switch (System.Type.GetTypeCode(stdType))
			{
				case TypeCode.Boolean:
					return DbType.Boolean;
				case TypeCode.SByte:
					return DbType.SByte;
				case TypeCode.Byte:
					return DbType.Byte;
				case TypeCode.Char:
					// Char is sent as a 16-bit unsigned number, not as a one-character string.
					return DbType.UInt16;
				case TypeCode.DateTime:
					return DbType.DateTime;
				case TypeCode.Decimal:
					return DbType.Decimal;
				case TypeCode.Double:
					return DbType.Double;
				case TypeCode.UInt16:
					return DbType.UInt16;
				case TypeCode.Int16:
					return DbType.Int16;
				case TypeCode.UInt32:
					return DbType.UInt32;
				case TypeCode.Int32:
					return DbType.Int32;
				case TypeCode.UInt64:
					return DbType.UInt64;
				case TypeCode.Int64:
					return DbType.Int64;
				case TypeCode.Single:
					return DbType.Single;
				case TypeCode.String:
					return DbType.String;
				default:
					// Guid has no TypeCode of its own (it reports Object), so it has to be
					// recognized by direct comparison, as is byte[]. TimeSpan and DBNull fall
					// through to DbType.Object.
					if (stdType == typeof(System.Guid))
						return DbType.Guid;
					if (stdType == typeof(byte[]))
						return DbType.Binary;
					return DbType.Object;
			}
		}
		TypeEntry this[int index]
		{
			get { return (TypeEntry)_descriptors[index]; }
		}
		/// <summary>
		/// Key is what lookups match on: a Type in the .NET list and a boxed OleDbType in the OLE
		/// DB list. StdType and OleDbKind are the two directions of the mapping.
		/// </summary>
		internal class TypeEntry
		{
			internal object Key;
			internal string TypeName = "";
			internal Type StdType;
			internal OleDbType OleDbKind;
			internal TypeEntry(object typeDescriptor, string typeName, Type netType, OleDbType oledbType)
			{
				Key = typeDescriptor;
				TypeName = typeName;
				StdType = netType;
				OleDbKind = oledbType;
			}
		}
	}
}
