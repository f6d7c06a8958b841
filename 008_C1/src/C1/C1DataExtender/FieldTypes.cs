using System;
using System.Data;
using System.Data.OleDb;
using System.ComponentModel;
namespace C1.C1DataExtender
{
	/// <summary>
	/// The <see cref="FieldTypes"/> class is a <see cref="Type"/> converter class 
	/// which facilitates Data type conversion for the supporting <see cref="C1DataExtender"/> classes. 
	/// </summary>
	public partial class FieldTypes
	{
		#region Internal class to define custom types

		/// <summary>
		/// One row of a lookup table. Key is a Type in the .NET table and an OleDbType value in the
		/// OLE DB table. Name is the text matched by IndexOfTypeName.
		/// </summary>
		internal class FieldTypeEntry
		{



			internal FieldTypeEntry(object type, string OleDbTypeName,
				Type stdType, OleDbType OleDBType)
			{
				this.Key = type;
				this.Name = OleDbTypeName;
				this.StdType = stdType;
				this.OleDbType = OleDBType;
			}


			internal object Key;
			internal string Name = "";
			internal Type StdType;
			internal OleDbType OleDbType;
		}
		#endregion

		#region Resource Initializers
		/// <summary>
		/// Both tables must be created before the Add calls, because the properties used below
		/// return these fields. Row order is lookup order: every search returns the first match.
		/// </summary>
		static FieldTypes()
		{
            dotnettypes = new FieldTypes();
            oledbtypes = new FieldTypes();

            // Names come from Type.Name, so int is stored as "Int32" and byte[] as "Byte[]".
            DotNetFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(typeof(bool), typeof(bool).Name,
                typeof(bool), OleDbType.Boolean));
            DotNetFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(typeof(byte), typeof(byte).Name,
                typeof(byte), OleDbType.UnsignedTinyInt));
            DotNetFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(typeof(char), typeof(char).Name,
                typeof(char), OleDbType.UnsignedInt));
            DotNetFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(typeof(DateTime), typeof(DateTime).Name,
                typeof(DateTime), OleDbType.Date));
            DotNetFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(typeof(decimal), typeof(decimal).Name,
                typeof(decimal), OleDbType.Decimal));
            DotNetFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(typeof(double), typeof(double).Name,
                typeof(double), OleDbType.Double));
            DotNetFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(typeof(short), typeof(short).Name,
                typeof(short), OleDbType.SmallInt));
            DotNetFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(typeof(int), typeof(int).Name,
                typeof(int), OleDbType.Integer));
            DotNetFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(typeof(long), typeof(long).Name,
                typeof(long), OleDbType.BigInt));
            DotNetFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(typeof(sbyte), typeof(sbyte).Name,
                typeof(sbyte), OleDbType.TinyInt));
            DotNetFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(typeof(float), typeof(float).Name,
                typeof(float), OleDbType.Single));
            DotNetFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(typeof(string), typeof(string).Name,
                typeof(string), OleDbType.BSTR));
            DotNetFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(typeof(TimeSpan), typeof(TimeSpan).Name,
                typeof(TimeSpan), OleDbType.DBTime));
            DotNetFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(typeof(ushort), typeof(ushort).Name,
                typeof(ushort), OleDbType.UnsignedSmallInt));
            DotNetFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(typeof(uint), typeof(uint).Name,
                typeof(uint), OleDbType.UnsignedInt));
            DotNetFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(typeof(ulong), typeof(ulong).Name,
                typeof(ulong), OleDbType.UnsignedBigInt));
            DotNetFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(typeof(byte[]), typeof(byte[]).Name,
                typeof(byte[]), OleDbType.Binary));
            DotNetFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(typeof(Guid), typeof(Guid).Name,
                typeof(Guid), OleDbType.Guid));

            // This direction is many-to-one. BSTR, Char, VarChar, WChar and the long variants all
            // map to string. So VarWChar maps to string, and string maps back to BSTR through the
            // .NET table.
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.BigInt, OleDbType.BigInt.ToString(), typeof(long), OleDbType.BigInt));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.Binary, OleDbType.Binary.ToString(), typeof(byte[]), OleDbType.Binary));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.Boolean, OleDbType.Boolean.ToString(), typeof(bool), OleDbType.Boolean));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.BSTR, OleDbType.BSTR.ToString(), typeof(string), OleDbType.BSTR));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.Char, OleDbType.Char.ToString(), typeof(string), OleDbType.Char));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.Currency, OleDbType.Currency.ToString(), typeof(decimal), OleDbType.Currency));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.Date, OleDbType.Date.ToString(), typeof(DateTime), OleDbType.Date));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.DBDate, OleDbType.DBDate.ToString(), typeof(DateTime), OleDbType.DBDate));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.DBTime, OleDbType.DBTime.ToString(), typeof(TimeSpan), OleDbType.DBTime));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.DBTimeStamp, OleDbType.DBTimeStamp.ToString(), typeof(DateTime), OleDbType.DBTimeStamp));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.Decimal, OleDbType.Decimal.ToString(), typeof(decimal), OleDbType.Decimal));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.Double, OleDbType.Double.ToString(), typeof(double), OleDbType.Double));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.Filetime, OleDbType.Filetime.ToString(), typeof(DateTime), OleDbType.Filetime));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.Guid, OleDbType.Guid.ToString(), typeof(Guid), OleDbType.Guid));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.Integer, OleDbType.Integer.ToString(), typeof(int), OleDbType.Integer));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.LongVarBinary, OleDbType.LongVarBinary.ToString(), typeof(byte[]), OleDbType.LongVarBinary));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.LongVarChar, OleDbType.LongVarChar.ToString(), typeof(string), OleDbType.LongVarChar));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.LongVarWChar, OleDbType.LongVarWChar.ToString(), typeof(string), OleDbType.LongVarWChar));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.Numeric, OleDbType.Numeric.ToString(), typeof(decimal), OleDbType.Numeric));
            // PropVariant and Variant both map to object, the same result returned for an unlisted
            // OLE DB type.
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.PropVariant, OleDbType.PropVariant.ToString(), typeof(object), OleDbType.PropVariant));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.Single, OleDbType.Single.ToString(), typeof(float), OleDbType.Single));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.SmallInt, OleDbType.SmallInt.ToString(), typeof(short), OleDbType.SmallInt));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.TinyInt, OleDbType.TinyInt.ToString(), typeof(sbyte), OleDbType.TinyInt));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.UnsignedBigInt, OleDbType.UnsignedBigInt.ToString(), typeof(ulong), OleDbType.UnsignedBigInt));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.UnsignedInt, OleDbType.UnsignedInt.ToString(), typeof(uint), OleDbType.UnsignedInt));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.UnsignedSmallInt, OleDbType.UnsignedSmallInt.ToString(), typeof(ushort), OleDbType.UnsignedSmallInt));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.UnsignedTinyInt, OleDbType.UnsignedTinyInt.ToString(), typeof(byte), OleDbType.UnsignedTinyInt));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.VarBinary, OleDbType.VarBinary.ToString(), typeof(byte[]), OleDbType.VarBinary));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.VarChar, OleDbType.VarChar.ToString(), typeof(string), OleDbType.VarChar));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.Variant, OleDbType.Variant.ToString(), typeof(object), OleDbType.Variant));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.VarNumeric, OleDbType.VarNumeric.ToString(), typeof(decimal), OleDbType.VarNumeric));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.VarWChar, OleDbType.VarWChar.ToString(), typeof(string), OleDbType.VarWChar));
            OleDBFieldTypes.fieldTypeCollection.Add(
                new FieldTypeEntry(OleDbType.WChar, OleDbType.WChar.ToString(), typeof(string), OleDbType.WChar));
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// This property is provided by the data components to provide a <see cref="FieldTypes.FieldTypeEntry"/>'s Collection. 
		/// The resulting <see cref="FieldTypes"/>'s collection cointain references to supported <see cref="DataTypes"/>.
		/// This data type referncing mechanism allows the corresponding type conversion when a type is passed.
		/// </summary>
		/// <remarks>
		/// This property has <b>No run time availability (EditorBrowsableState.Never)</b> for C1 (Common areas).
		/// </remarks>
		[
		EditorBrowsable(EditorBrowsableState.Never), Browsable(false)
		]
		public static FieldTypes DotNetFieldTypes
		{
			get
			{
				return dotnettypes;
			}
		}


		/// <summary>
		/// This property is provided by the OLEDB data component to provide a <see cref="FieldTypes.FieldTypeEntry"/>'s Collection. 
		/// The resulting <see cref="FieldTypes"/>'s collection cointain references to specific Oledb <see cref="DataTypes"/>.
		/// This data type referncing mechanism allows the corresponding type conversion when a type is passed.
		/// </summary>
		/// <remarks>This property has <b>No run time availability (EditorBrowsableState.Never)</b>.</remarks>
		[
		EditorBrowsable(EditorBrowsableState.Never), Browsable(false)
		]
		public static FieldTypes OleDBFieldTypes
		{
			get
			{
				return oledbtypes;
			}
		}

		#endregion
		#region Public and Internal Methods
		/// <summary>
		/// Obtains the index of the supplied <i>type</i> within the <see cref="FieldTypes"/>'s collection.
		/// </summary>
		/// <paramref name="type">Type value being used by the particular C1DataExtender instance.</paramref>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public int GetIndexOf(object type)
		{
			// Key.Equals on a boxed enum requires the same enum type. An int with the value of
			// OleDbType.BigInt does not match, and a null argument returns -1.
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Key.Equals(type))
					return i;
			}
			return -1;
		}
		/// <summary>
		/// Obtains the index of the specified type name within the <see cref="FieldTypes"/> collection.
		/// </summary>
		internal int IndexOfTypeName(string type)
		{
			for (int i = 0; i < Count; i++)
			{
				// string.Equals is ordinal and case-sensitive, so "int32" does not find "Int32".
				if (this[i].Name.Equals(type))
					return i;
			}
			return -1;
		}
		/// <summary>
		/// Provides the type name at a specified index within a particular instance of <see cref="FieldTypes"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string GetTypeNameAt(int index)
		{
			// An index outside 0..Count-1 throws ArgumentOutOfRangeException.
			return this[index].Name;
		}
		/// <summary>
		/// Returns the number of items in the <see cref="FieldTypes"/>'s collection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public int Count
		{
			get
			{
				return fieldTypeCollection.Count;
			}
		}
		/// <summary>
		/// This method is used internally to obtain the type from the FieldType's reference collection.
		/// </summary>
		internal object GetKeyByTypeName(string typeName)
		{
			// An unknown name yields typeof(object) whichever table is searched, including the OLE
			// DB table, whose keys are OleDbType values.
			int ndx = this.IndexOfTypeName(typeName);
			if (ndx == -1)
				return typeof(object);
			return this[ndx].Key;
		}
		/// <summary>
		/// This method is used internally to obtain the Data Type Name from the FieldType's reference collection.
		/// </summary>
		internal string GetTypeNameByKey(object type)
		{
			int ndx = GetIndexOf(type);
			if (ndx > -1)
				return this[ndx].Name;
			// Returns this fixed text instead of null when the key is not in the table.
			return "Not specified";
		}
		#endregion

		#region Datatype Conversion Static Methods

		/// <summary>
		/// Converts the supplied <see cref="System.Type"/> to a compatible <see cref="System.Data.OleDb.OleDbType"/>.
		/// This method is used when the C1DataExtender operates in OLEDB mode (<see cref="C1.C1DataExtender.DataExtenderMode.OLEDB"/>).
		/// </summary>
		/// <param name="stdType">The Type value supplied for conversion.</param>
		/// <seealso cref="System.Data.OleDb.OleDbType"/>
		public static OleDbType StdTypeToOleDBType(Type stdType)
		{
			// Only exact Type matches count, so typeof(int?) and typeof(object) both fall through
			// to Variant, as does null.
			for (int i = 0; i < dotnettypes.Count; i++)
			{
				if (dotnettypes[i].Key.Equals(stdType))
				{
					return dotnettypes[i].OleDbType;
				}
			}
			return OleDbType.Variant;
		}
		/// <summary>
		/// Converts the supplied <see cref="System.Data.OleDb.OleDbType"/> to a compatible <see cref="System.Type"/> 
		/// </summary>
		/// <param name="oledbType">the <see cref="System.Data.OleDb.OleDbType"/> value to convert from.</param>
		/// <seealso cref="System.Data.OleDb.OleDbType"/>
		public static Type OleDBTypeToStdType(OleDbType oledbType)
		{
			// OLE DB types not listed, such as IUnknown or Error, map to object.
			for (int i = 0; i < oledbtypes.Count; i++)
			{
				if (oledbtypes[i].Key.Equals(oledbType))
				{
					return oledbtypes[i].StdType;
				}
			}
			return typeof(object);
		}

		/// <summary>
		/// Converts the supplied <see cref="System.Type"/> to a compatible <see cref="System.Data.DbType"/>.
		/// </summary>
		/// <param name="stdType">The Type value supplied for conversion.</param>
		/// <seealso cref="System.Data.DbType"/>
		public static DbType StdTypeToDBType(Type stdType)
		{
			// For an enum, GetTypeCode returns the code of its underlying type, so an int-based
			// enum maps to Int32. Guid, TimeSpan and byte[] report TypeCode.Object and reach the
			// default branch; Guid and byte[] are singled out there. A null type gives TypeCode.Empty and
			// maps to DbType.Object.
			switch(System.Type.GetTypeCode(stdType)) 
			{
				case TypeCode.Boolean:
					return DbType.Boolean;
				case TypeCode.SByte:
					return DbType.SByte;
				case TypeCode.Byte:
					return DbType.Byte;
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
				default:
					if (stdType == typeof(Guid))
						return DbType.Guid;
					else if (stdType == typeof(byte[]))
						return DbType.Binary;
					else
						return DbType.Object;					
			}
		}
		#endregion





	}
}
