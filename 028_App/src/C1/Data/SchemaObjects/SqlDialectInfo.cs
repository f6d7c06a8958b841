/*
 * Holds the per-connection SQL dialect settings and the static type-mapping tables used to
 * translate between .NET types, OleDbType and DbType. SqlDialectInfo keeps a set of dialect
 * options. Each public setter stores the value, marks the object as changed by the user and
 * reports the owning schema as dirty, so callers do not have to. FieldTypes builds two fixed
 * tables in its static constructor, one keyed by .NET Type and one keyed by OleDbType, and answers
 * lookups with linear scans that fall back to a neutral value on a miss. StdTypeToDBType does not
 * use either table.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Data;
using System.Data.OleDb;
using System.Xml;
using System.Xml.Serialization;
using C1.Data;
using C1.Data.Design;
using C1.Util.Localization;

namespace C1.Data.SchemaObjects {
	/// <summary>
	/// Provides comprehensive information about SQL syntax that may differ between various OLE DB data sources.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class SqlDialectInfo {
		private SqlSyntaxEnum _eSyntax;
		private bool _bAddAsToTableAlias;
		private bool _bDefaultInInsertValues;
		private bool _bAlwaysEscapeNames;
		/// <summary>
		/// True once any public setter has run, or after AfterDeserialize restores a saved value;
		/// ResetToDefaults clears it.
		/// </summary>
		private bool _bChangedByUser;
		/// <summary>
		/// Receives the deserialized value of ChangedByUserPersist and stays inert until
		/// AfterDeserialize copies it into _bChangedByUser.
		/// </summary>
		private bool _bChangedByUserPersist;
		/// <summary>
		/// Null until a connection is supplied by the constructor or by AfterDeserialize; Schema
		/// returns null in that state.
		/// </summary>
		private Connection _oConnection;
		private SqlQuoteEnum _eNameQuote = SqlQuoteEnum.Brackets;
		/// <summary>
		/// Empty string is both the initial value and the DefaultValue attribute value, so an
		/// untouched instance does not serialize this property.
		/// </summary>
		private string _sIdentityColumnLastValueSelect = "";
		private IdentityColumnRetrieveModeEnum _eIdentityColumnRetrieveMode = IdentityColumnRetrieveModeEnum.AfterInsertCommand;

		/// <summary>
		/// Leaves the connection null, so setters report a null Schema to NotifyDirty until
		/// AfterDeserialize attaches a connection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SqlDialectInfo() {
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public SqlDialectInfo(Connection connection) {
			_oConnection = connection;
		}

		/// <summary>
		/// Must run after the serializer has filled the properties. Restoring the flag here is
		/// needed because each property setter called during deserialization sets _bChangedByUser
		/// to true. Copying the persisted value last overwrites that side effect with the saved
		/// state.
		/// </summary>
		protected internal void AfterDeserialize(Connection connection) {
			_oConnection = connection;
			_bChangedByUser = _bChangedByUserPersist;
		}

		/// <summary>
		/// Clears the user-changed flag and sends no dialect-change notification.
		/// </summary>
		internal void ResetToDefaults() {
			// The values set here match each property's DefaultValue attribute. The connection is
			// left untouched.
			_bChangedByUser = false;
			_eSyntax = SqlSyntaxEnum.SQL2;
			_eNameQuote = SqlQuoteEnum.Brackets;
			_bAddAsToTableAlias = false;
			_bDefaultInInsertValues = false;
			_sIdentityColumnLastValueSelect = "";
			_bAlwaysEscapeNames = false;
			_eIdentityColumnRetrieveMode = IdentityColumnRetrieveModeEnum.AfterInsertCommand;
		}

		/// <summary>
		/// Returns null while no connection is attached, so setters still run without one.
		/// </summary>
		internal Schema Schema {
			get {
				if (_oConnection == null)
					return null;
				return _oConnection.Schema;
			}
		}

		[
		Browsable(false),
		LocalizedCategory("Schema"),
		LocalizedDescription("SqlDialectInfo.Connection", "Gets the Connection object to which this object belongs.")
		]
		public Connection Connection {
			get { return _oConnection; }
		}

		/// <summary>
		/// Internal read/write access to the flag that does not go through the persisted copy.
		/// </summary>
		internal bool ChangedByUser {
			get { return _bChangedByUser; }
			set { _bChangedByUser = value; }
		}

		/// <summary>
		/// The getter and setter use different fields. Saving reads the live flag, while loading
		/// writes only the staging field. The loaded value reaches the live flag only when
		/// AfterDeserialize runs.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ChangedByUserPersist {
			get { return _bChangedByUser; }
			set { _bChangedByUserPersist = value; }
		}

		[
		LocalizedCategory("Data"),
		LocalizedDescription("SqlDialectInfo.Syntax", "Gets or sets one of the SqlSyntaxEnum values specifying the SQL dialect syntax."),
		DefaultValue(SqlSyntaxEnum.SQL2),
		XmlAttribute
		]
		public SqlSyntaxEnum Syntax {
			get {
				return _eSyntax;
			}
			// Each setter in this group follows the same order: store, mark as user-changed, then
			// notify. Assigning a value equal to the current one still sets the flag and still
			// notifies.
			set {
				_eSyntax = value;
				_bChangedByUser = true;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		[
		LocalizedCategory("Data"),
		LocalizedDescription("SqlDialectInfo.NameQuote", "Gets or sets one of the SqlQuoteEnum values specifying the quotation rule for names."),
		DefaultValue(SqlQuoteEnum.Brackets),
		XmlAttribute
		]
		public SqlQuoteEnum NameQuote {
			get {
				return _eNameQuote;
			}
			// Changing the quote style also changes what LeftNameQuotationMark and
			// RightNameQuotationMark return, since both are derived from this field.
			set {
				_eNameQuote = value;
				_bChangedByUser = true;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		[
		LocalizedCategory("Data"),
		LocalizedDescription("SqlDialectInfo.AddAsToTableAlias", "Gets or sets a value indicating whether to add \"AS\" between table name and table alias."),
		DefaultValue(false),
		XmlAttribute
		]		
		public bool AddAsToTableAlias {
			get {
				return _bAddAsToTableAlias;
			}
			set {
				_bAddAsToTableAlias = value;
				_bChangedByUser = true;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		[
		LocalizedCategory("Data"),
		LocalizedDescription("SqlDialectInfo.DefaultInInsertValues", "Gets or sets a value indicating whether DEFAULT keyword is supported in the VALUES() list in INSERT statement."),
		DefaultValue(false),
		XmlAttribute
		]		
		public bool DefaultInInsertValues {
			get {
				return _bDefaultInInsertValues;
			}
			set {
				_bDefaultInInsertValues = value;
				_bChangedByUser = true;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		[LocalizedCategory("Data")]
		[LocalizedDescription("SqlDialectInfo.IdentityColumnLastValueSelect", "Gets or sets a string representing the SELECT command returning the last assigned identity (autoincrement) value in the current database connection.")]
		[Editor(typeof(SelectSqlEditor), typeof(UITypeEditor))]
		[DefaultValue(typeof(string), "")]
		[XmlAttribute]
		public string IdentityColumnLastValueSelect {
			get { return _sIdentityColumnLastValueSelect; }
			set {
				_sIdentityColumnLastValueSelect = value;
				_bChangedByUser = true;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		[
		LocalizedCategory("Data"),
		LocalizedDescription("SqlDialectInfo.IdentityColumnRetrieveModeEnum", "Gets or sets a value indicating how autoincrement key value is retrieved for inserted row: before, after or in the same scope with the INSERT command."),
		DefaultValue(IdentityColumnRetrieveModeEnum.AfterInsertCommand),
		XmlAttribute
		]
		public IdentityColumnRetrieveModeEnum IdentityColumnRetrieveMode {
			get { return _eIdentityColumnRetrieveMode; }
			set {
				_eIdentityColumnRetrieveMode = value;
				_bChangedByUser = true;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		/// <summary>
		/// This property has no XmlAttribute, unlike the other dialect options above.
		/// </summary>
		[LocalizedCategory("Data")]
		[LocalizedDescription("SqlDialectInfo.AlwaysEscapeNames", "Gets or sets a value indicating whether every table and column name must be quoted to avoid collision with reserved keywords.")]
		[DefaultValue(false)]
		public bool AlwaysEscapeNames {
			get { return _bAlwaysEscapeNames; }
			set {
				_bAlwaysEscapeNames = value;
				_bChangedByUser = true;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		/// <summary>
		/// Derived from NameQuote and hidden from designers and serialization. For example,
		/// Brackets gives "[" here and "]" on the right. Any quote value other than the three
		/// listed gives an empty string, so names are emitted without quotation.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string LeftNameQuotationMark {
			get {
				switch (_eNameQuote) {
					case SqlQuoteEnum.Brackets:
						return "[";
					case SqlQuoteEnum.DoubleQuote:
						return "\"";
					case SqlQuoteEnum.SingleQuote:
						return "'";
				}
				return "";
			}
		}

		/// <summary>
		/// Mirrors LeftNameQuotationMark. Only Brackets gives different opening and closing marks.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string RightNameQuotationMark { 
			get {
				switch (_eNameQuote) {
					case SqlQuoteEnum.Brackets:
						return "]";
					case SqlQuoteEnum.DoubleQuote:
						return "\"";
					case SqlQuoteEnum.SingleQuote:
						return "'";
				}
				return "";
			}
		}
	}

	/// <summary>
	/// Provides lookup tables of .NET and OleDb field types and corresponding conversion methods.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class FieldTypes {
		/// <summary>
		/// One row of a lookup table. In the .NET table, key is a Type equal to clrType. In the
		/// OleDb table, key is a boxed OleDbType equal to oleDbType. typeName is the text shown for
		/// and matched against that row.
		/// </summary>
		internal class FieldTypeEntry {
			internal object key;
			internal string typeName = string.Empty;
			internal Type clrType;
			internal OleDbType oleDbType;

			internal FieldTypeEntry(
                object fieldType, string field, Type type, OleDbType dbType) {
				key = fieldType;
				typeName = field;
				clrType = type;
				oleDbType = dbType;
			}
		}
		/// <summary>
		/// Static field initializers run before the static constructor body, so both instances and
		/// their _list already exist when the tables are filled.
		/// </summary>
		private static readonly FieldTypes _default = new FieldTypes();
		private static readonly FieldTypes _oleDB = new FieldTypes();

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public static FieldTypes DotNetFieldTypes {
			get { return _default; }
		}
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public static FieldTypes OleDBFieldTypes {
			get { return _oleDB; }
		}

		/// <summary>
		/// Scans rows in insertion order with key.Equals, so the first match wins. A key of the
		/// wrong kind, such as an OleDbType passed to the .NET table, or null, finds nothing and
		/// gives -1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public int GetIndexOf(object type) {
			for (int i = 0; i < Count; i++)
				if (this[i].key.Equals(type))	return i;
			return -1;
		}

		/// <summary>
		/// Uses ordinal, case-sensitive string equality. "Int32" matches in the .NET table but
		/// "int32" does not. In the OleDb table, names are enum member names such as "BigInt".
		/// </summary>
		internal int IndexOfTypeName(string fieldName) {
			for (int i = 0; i < Count; i++)
				if (this[i].typeName.Equals(fieldName))	return i;
			return -1;
		}

		/// <summary>
		/// No range check here. An index outside 0..Count-1 throws from the underlying ArrayList.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string GetTypeNameAt(int index) {
			return this[index].typeName;
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public int Count {
			get { return _list.Count; }
		}

		/// <summary>
		/// A miss returns typeof(object) in either table. A caller of the OleDb table therefore
		/// gets a Type, not an OleDbType, for an unknown name.
		/// </summary>
		internal object GetValueByTypeName(string fieldName) {
			int index = IndexOfTypeName(fieldName);
			return index == -1 ? typeof(object) : this[index].key;
		}

		/// <summary>
		/// A miss returns the localized "not specified" text instead of null, so the result can be
		/// displayed directly.
		/// </summary>
		internal string GetTypeNameByValue(object fieldType) {
			int index = GetIndexOf(fieldType);
			return index > -1 ? this[index].typeName : Messages.NotSpecifiedText;
		}

		/// <summary>
		/// Converts an instance of .NET Type to its OleDBType associate.
		/// </summary>
		public static OleDbType StdTypeToOleDBType(Type stdType) {
			// Scans the .NET table and returns that row's OleDbType. For example, typeof(char)
			// gives UnsignedInt and typeof(TimeSpan) gives DBTime. Any type not listed, including
			// null, gives Variant.
			for (int i = 0; i < _default.Count; i++)
				if (_default[i].key.Equals(stdType))
					return _default[i].oleDbType;
			return OleDbType.Variant;
		}

		/// <summary>
		/// Converts an instance of OleDbType to its .NET Type associate.
		/// </summary>
		public static Type OleDBTypeToStdType(OleDbType oledbType) {
			// The argument is boxed and compared with each boxed key, so equal enum values match.
			// For example, Currency gives typeof(decimal) and PropVariant gives typeof(object).
			// Any value not listed also gives typeof(object).
			for (int i = 0; i < _oleDB.Count; i++)
				if (_oleDB[i].key.Equals(oledbType))
					return _oleDB[i].clrType;
			return typeof(object);
		}
		
		/// <summary>
		/// Converts an instance of .NET Type to its DbType associate.
		/// </summary>
		public static DbType StdTypeToDBType(Type stdType) {
			// Works from the type code rather than from the tables. An enum type reports its
			// underlying type's code, so an int-based enum gives DbType.Int32. A null type reports
			// TypeCode.Empty and ends at DbType.Object.
			switch (Type.GetTypeCode(stdType)) {
				case TypeCode.Boolean:
					return DbType.Boolean;
				case TypeCode.SByte:
					return DbType.SByte;
				case TypeCode.Byte:
					return DbType.Byte;
				// A char maps to DbType.UInt16 here, while the OleDb table above maps char to
				// UnsignedInt.
				case TypeCode.Char:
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
			}
			// Guid, byte[] and other non-primitive types such as TimeSpan all report
			// TypeCode.Object, so only the two explicit checks below separate them. Everything
			// else, TimeSpan included, becomes DbType.Object.
			if (stdType == typeof(Guid))
				return DbType.Guid;
			if (stdType == typeof(byte[]))
				return DbType.Binary;
			return DbType.Object;
		}

		/// <summary>
		/// Casts each stored item back to a row. Only FieldTypeEntry objects are ever added to the
		/// list.
		/// </summary>
		private FieldTypeEntry this[int index] {
			get { return (FieldTypeEntry)_list[index]; }
		}

		/// <summary>
		/// Untyped list holding the rows of this table. It is filled only by the static
		/// constructor.
		/// </summary>
		private ArrayList _list = new ArrayList();

		/// <summary>
		/// A new instance has an empty table. Count is 0, index lookups give -1 and the name and
		/// value lookups fall back to their defaults.
		/// </summary>
		public FieldTypes() {
		}

		/// <summary>
		/// Runs once before first use of the class. Row order matters because lookups return the
		/// first match.
		/// </summary>
		static FieldTypes() {
			_default._list.Add(new FieldTypeEntry(
				typeof(bool), nameof(Boolean), typeof(bool), OleDbType.Boolean));
			_default._list.Add(new FieldTypeEntry(
				typeof(byte), nameof(Byte), typeof(byte), OleDbType.UnsignedTinyInt));
			_default._list.Add(new FieldTypeEntry(
				typeof(char), nameof(Char), typeof(char), OleDbType.UnsignedInt));
			_default._list.Add(new FieldTypeEntry(
				typeof(DateTime), nameof(DateTime), typeof(DateTime), OleDbType.Date));
			_default._list.Add(new FieldTypeEntry(
				typeof(decimal), nameof(Decimal), typeof(decimal), OleDbType.Decimal));
			_default._list.Add(new FieldTypeEntry(
				typeof(double), nameof(Double), typeof(double), OleDbType.Double));
			_default._list.Add(new FieldTypeEntry(
				typeof(short), nameof(Int16), typeof(short), OleDbType.SmallInt));
			_default._list.Add(new FieldTypeEntry(
				typeof(int), nameof(Int32), typeof(int), OleDbType.Integer));
			_default._list.Add(new FieldTypeEntry(
				typeof(long), nameof(Int64), typeof(long), OleDbType.BigInt));
			_default._list.Add(new FieldTypeEntry(
				typeof(sbyte), nameof(SByte), typeof(sbyte), OleDbType.TinyInt));
			_default._list.Add(new FieldTypeEntry(
				typeof(float), nameof(Single), typeof(float), OleDbType.Single));
			_default._list.Add(new FieldTypeEntry(
				typeof(string), nameof(String), typeof(string), OleDbType.BSTR));
			_default._list.Add(new FieldTypeEntry(
				typeof(TimeSpan), nameof(TimeSpan), typeof(TimeSpan), OleDbType.DBTime));
			_default._list.Add(new FieldTypeEntry(
				typeof(ushort), nameof(UInt16), typeof(ushort), OleDbType.UnsignedSmallInt));
			_default._list.Add(new FieldTypeEntry(
				typeof(uint), nameof(UInt32), typeof(uint), OleDbType.UnsignedInt));
			_default._list.Add(new FieldTypeEntry(
				typeof(ulong), nameof(UInt64), typeof(ulong), OleDbType.UnsignedBigInt));
			// The array type is named with Type.Name, giving "Byte[]", because nameof cannot name
			// an array type.
			_default._list.Add(new FieldTypeEntry(
				typeof(byte[]), typeof(byte[]).Name, typeof(byte[]), OleDbType.Binary));
			_default._list.Add(new FieldTypeEntry(
				typeof(Guid), nameof(Guid), typeof(Guid), OleDbType.Guid));
			// In this table several OleDb types share one CLR type, for example Char, VarChar and
			// WChar all give string. Reverse lookups by CLR type therefore belong to the .NET
			// table, not this one.
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.BigInt, OleDbType.BigInt.ToString(), typeof(long), OleDbType.BigInt));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.Binary, OleDbType.Binary.ToString(), typeof(byte[]), OleDbType.Binary));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.Boolean, OleDbType.Boolean.ToString(), typeof(bool), OleDbType.Boolean));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.BSTR, OleDbType.BSTR.ToString(), typeof(string), OleDbType.BSTR));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.Char, OleDbType.Char.ToString(), typeof(string), OleDbType.Char));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.Currency, OleDbType.Currency.ToString(), typeof(decimal), OleDbType.Currency));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.Date, OleDbType.Date.ToString(), typeof(DateTime), OleDbType.Date));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.DBDate, OleDbType.DBDate.ToString(), typeof(DateTime), OleDbType.DBDate));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.DBTime, OleDbType.DBTime.ToString(), typeof(TimeSpan), OleDbType.DBTime));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.DBTimeStamp, OleDbType.DBTimeStamp.ToString(), typeof(DateTime), OleDbType.DBTimeStamp));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.Decimal, OleDbType.Decimal.ToString(), typeof(decimal), OleDbType.Decimal));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.Double, OleDbType.Double.ToString(), typeof(double), OleDbType.Double));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.Filetime, OleDbType.Filetime.ToString(), typeof(DateTime), OleDbType.Filetime));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.Guid, OleDbType.Guid.ToString(), typeof(Guid), OleDbType.Guid));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.Integer, OleDbType.Integer.ToString(), typeof(int), OleDbType.Integer));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.LongVarBinary, OleDbType.LongVarBinary.ToString(), typeof(byte[]), OleDbType.LongVarBinary));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.LongVarChar, OleDbType.LongVarChar.ToString(), typeof(string), OleDbType.LongVarChar));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.LongVarWChar, OleDbType.LongVarWChar.ToString(), typeof(string), OleDbType.LongVarWChar));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.Numeric, OleDbType.Numeric.ToString(), typeof(decimal), OleDbType.Numeric));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.PropVariant, OleDbType.PropVariant.ToString(), typeof(object), OleDbType.PropVariant));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.Single, OleDbType.Single.ToString(), typeof(float), OleDbType.Single));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.SmallInt, OleDbType.SmallInt.ToString(), typeof(short), OleDbType.SmallInt));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.TinyInt, OleDbType.TinyInt.ToString(), typeof(sbyte), OleDbType.TinyInt));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.UnsignedBigInt, OleDbType.UnsignedBigInt.ToString(), typeof(ulong), OleDbType.UnsignedBigInt));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.UnsignedInt, OleDbType.UnsignedInt.ToString(), typeof(uint), OleDbType.UnsignedInt));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.UnsignedSmallInt, OleDbType.UnsignedSmallInt.ToString(), typeof(ushort), OleDbType.UnsignedSmallInt));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.UnsignedTinyInt, OleDbType.UnsignedTinyInt.ToString(), typeof(byte), OleDbType.UnsignedTinyInt));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.VarBinary, OleDbType.VarBinary.ToString(), typeof(byte[]), OleDbType.VarBinary));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.VarChar, OleDbType.VarChar.ToString(), typeof(string), OleDbType.VarChar));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.Variant, OleDbType.Variant.ToString(), typeof(object), OleDbType.Variant));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.VarNumeric, OleDbType.VarNumeric.ToString(), typeof(decimal), OleDbType.VarNumeric));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.VarWChar, OleDbType.VarWChar.ToString(), typeof(string), OleDbType.VarWChar));
			_oleDB._list.Add(new FieldTypeEntry(
				OleDbType.WChar, OleDbType.WChar.ToString(), typeof(string), OleDbType.WChar));
		}
	}
}
