using System;

namespace C1.Data.SchemaObjects
{
	#region ** enums

	#region ** ConnectionTypeEnum
	/// <summary>
	/// Specifies possible database platforms.
	/// </summary>
	public enum ConnectionTypeEnum 
	{
		/// <summary>
		/// The connection uses user-specified <see cref="Connection.CustomConnectionProvider"/> implementation.
		/// </summary>
		Custom = 0,
		/// <summary>
		/// The connection uses OleDb database.
		/// </summary>
		OleDb = 1,
		/// <summary>
		/// The connection uses SqlServer database.
		/// </summary>
		SqlServer = 2,
		/// <summary>
		/// The connection uses SqlServerCe database.
		/// </summary>
		SqlServerCe = 3,
		/// <summary>
		/// The connection uses Oracle database.
		/// </summary>
		Oracle = 4,
		/// <summary>
		/// The connection uses Oracle database via MS libraries.
		/// </summary>
		MSOracle = 5,
		// The types the Borland provider connection and the designer's forms name.
		BorlandDataProvider = 6,
		None = 7,
		Unknown = 8
	}
	#endregion

	#region ** SqlQuoteEnum
	/// <summary>
	/// Specifies the type of quotes to use when generating SQL for field/table names.
	/// </summary>
	public enum SqlQuoteEnum 
	{
		/// <summary>
		/// Quotes are not used for field/table names.
		/// </summary>
		None = 0,
		/// <summary>
		/// Brackets ([]) are used to quote field/table names.
		/// </summary>
		Brackets = 1,
		/// <summary>
		/// Double quote marks (") are used to quote field/table names.
		/// </summary>
		DoubleQuote = 2,
		/// <summary>
		/// Single quote marks (') are used to quote field/table names.
		/// </summary>
		SingleQuote = 3
	}
	#endregion

	#region ** SqlSyntaxEnum
	/// <summary>
	/// Specifies SQL language version.
	/// </summary>
	public enum SqlSyntaxEnum
	{
		/// <summary>
		/// SQL ANSI SQL-92 syntax.
		/// </summary>
		SQL2 = 0,
		/// <summary>
		/// Oracle SQL syntax.
		/// </summary>
		Oracle = 1,
		/// <summary>
		/// SQL ANSI 89 syntax (only for queries).
		/// </summary>
		SQL1 = 2
	}
	#endregion

	#region ** DataModeEnum
	/// <summary>
	/// Specifies connected/disconnected data settings.
	/// </summary>
	public enum DataModeEnum 
	{
		/// <summary>
		/// C1DataSet is bound to another component.
		/// </summary>
		Bound = 0,
		/// <summary>
		/// SQL is used for disconnected data.
		/// </summary>
		SqlBased = 1,
		/// <summary>
		/// C1DataSet is not bound to any component nor used SQL to fill and update data.
		/// </summary>
		Unbound = 2 
	}
	#endregion

	#region ** DataAccessModeEnum
	/// <summary>
	/// Specifies data access settings for data binding.
	/// </summary>
	public enum DataAccessModeEnum 
	{
		/// <summary>
		/// All bound data are fetched from database.
		/// </summary>
		Static = 0,
		/// <summary>
		/// <see cref="C1DataSet"/> supports loading only portions of data from database at the same time.
		/// </summary>
		Virtual = 1,
		/// <summary>
		/// <see cref="C1DataSet"/> supports unlimited data loading in one portion.
		/// </summary>
		VirtualUnlimited = 2,
		/// <summary>
		/// <see cref="C1DataSet"/> automatically select between Static and Virtual or VirtualUnlimited modes depending on query length.
		/// </summary>
		VirtualAutomatic = 3,
		// The access modes the data sets, views and schema checker name.
		Standard = 4,
		NoAccess = 5,
		Simple = 6,
		Locked = 7,
		OnDemandUncacheableRowset = 8,
		AlwaysNetwork = 9
	}
	#endregion

	#region ** IdentityColumnRetrieveModeEnum
	/// <summary>
	/// Specifies when and how to retrieve autoincremental primary key field value from the server.
	/// If client value is already retrieved (because of use <see cref="AutoIncrementEnum.ClientAndServer"/> mode),
	/// then server value is ignored.
	/// </summary>
	public enum IdentityColumnRetrieveModeEnum
	{
		/// <summary>
		/// The identity value is calculated in advance and it is assigned before Insert query will be executed.
		/// </summary>
		BeforeInsertCommand = 0,
		/// <summary>
		/// List of autoincremental fields is attached to the Insert query send to the server.
		/// </summary>
		InInsertCommand = 1,
		/// <summary>
		/// After executing Insert query, the added selection is opened to retrieve new autoincremental key value.
		/// </summary>
		AfterInsertCommand = 2
	}
	#endregion

	#region ** TableUpdateLocateModeEnum
	/// <summary>
	/// Specifies how to locate a row to be updated using Update statement.
	/// </summary>
	public enum TableUpdateLocateModeEnum 
	{
		/// <summary>
		/// All table fields should coinside with ones in the database when Update is performed.
		/// </summary>
		AllFields = 0,
		/// <summary>
		/// Only primary key fields are used to locate a record to be updated.
		/// </summary>
		PrimaryKey = 1,
		/// <summary>
		/// Primary key fields and fields which have changed since the time <see cref="C1DataTable"/>
		/// has been filled are used to locate a record to be updated.
		/// </summary>
		PrimaryKeyAndChangedFields = 2
	}
	#endregion

	#region ** TableUpdateRefreshModeEnum
	/// <summary>
	/// Specifies when table should be refreshed after update.
	/// </summary>
	public enum TableUpdateRefreshModeEnum 
	{
		/// <summary>
		/// Refresh table after each successful update.
		/// </summary>
		Always = 0,
		/// <summary>
		/// Never refresh the table.
		/// </summary>
		Never = 1,
		/// <summary>
		/// Refresh table with changes only rows in <see cref="C1DataTable.StoreRowset"/>
		/// object (that could have been changed by the table).
		/// </summary>
		IfPossible = 2 
	}
	#endregion

	#region ** FieldUpdateSetModeEnum
	/// <summary>
	/// Specifies the mode to include field value in the Set clause of the Update statement.
	/// </summary>
	public enum FieldUpdateSetModeEnum 
	{
		/// <summary>
		/// Field value will always be included in the Set clause of the Update statement.
		/// </summary>
		Always = 0,
		/// <summary>
		/// Field value will never be included in the Set clause of the Update statement.
		/// </summary>
		Never = 1,
		/// <summary>
		/// Field value will only be included in the Set clause of the Update statement if 
		/// the value has changed since you filled the DataSet.
		/// </summary>
		IfChanged = 2
	}
	#endregion

	#region ** YesNoDefaultEnum
	/// <summary>
	/// Defines three-state toggle.
	/// </summary>
	public enum YesNoDefaultEnum 
	{
		/// <summary>
		/// Property value is set to True.
		/// </summary>
		Yes = 0,
		/// <summary>
		/// Property value is set to False.
		/// </summary>
		No = 1,
		/// <summary>
		/// Parameter value is determined by another object (standard value).
		/// </summary>
		Default = 2
	}
	#endregion

	#region ** RelationCardinalityEnum
	/// <summary>
	/// Specifies the relation cardinality.
	/// </summary>
	public enum RelationCardinalityEnum 
	{
		/// <summary>
		/// Parent table contains only one record and child table contains multiple records.
		/// </summary>
		OneToMany = 0,
		/// <summary>
		/// Parent table contains multiple records and child table contains only one record.
		/// </summary>
		ManyToOne = 1
	}
	#endregion

	#region ** ReferentialIntegrityRuleEnum
	/// <summary>
	/// Specifies referential integrity rule to apply when a row is deleted.
	/// </summary>
	public enum ReferentialIntegrityRuleEnum 
	{
		/// <summary>
		/// All records in child tables associated with the deleted record are also deleted.
		/// </summary>
		Cascade = 0,
		/// <summary>
		/// No action performed on the child tables.
		/// </summary>
		None = 1,
		/// <summary>
		/// Set the foreign key value of all child table records associated with the deleted record to its default value.
		/// </summary>
		SetDefault = 2,
		/// <summary>
		/// Set the foreign key value of all child table records associated with the deleted record to Null.
		/// </summary>
		SetNull = 3
	}
	#endregion
    #endregion

}
