// Written for 008_C1 from their callers: the enums and event handler delegates of the data extender's views
// and schema extensions, which stand in no part. Members are the ones the files name; the order of
// AutoFetchModeEnum and CalculationDependency is the one their comparisons rely on.
using System;

namespace C1.C1DataExtender
{
	/// <summary>Whether a view fetches its rows from the database by itself.</summary>
	public enum AutoFetchModeEnum
	{
		/// <summary>Takes the setting of the owner (the view set, or the view for a lookup column).</summary>
		Default,
		/// <summary>Never fetches by itself.</summary>
		No,
		/// <summary>Fetches only when its tables hold no rows.</summary>
		YesIfNoData,
		/// <summary>Always fetches.</summary>
		Yes
	}

	/// <summary>Whether parents of orphan rows are fetched.</summary>
	public enum AutoFetchParentsModeEnum
	{
		/// <summary>As the table extenders say.</summary>
		Default,
		/// <summary>Never.</summary>
		No,
		/// <summary>Always.</summary>
		Yes
	}

	/// <summary>Which row <see cref="C1DataView.Find(object[], DuplicateKeyOccurenceEnum)"/> returns when several rows have the key.</summary>
	public enum DuplicateKeyOccurenceEnum
	{
		/// <summary>Any row with the key.</summary>
		Accidental,
		/// <summary>The first row with the key.</summary>
		First,
		/// <summary>The last row with the key.</summary>
		Last
	}

	/// <summary>How a view holds its rows.</summary>
	public enum VirtualModeEnum
	{
		/// <summary>All rows are loaded.</summary>
		None,
		/// <summary>The keys are loaded, the rows when they are needed.</summary>
		KeySet
	}

	/// <summary>The kind of change a view row goes through.</summary>
	public enum C1ViewRowActionEnum
	{
		/// <summary>The row was added.</summary>
		Add,
		/// <summary>The row was changed.</summary>
		Change,
		/// <summary>The row was deleted.</summary>
		Delete
	}

	/// <summary>Why the current row of a view changed.</summary>
	public enum C1CurrentChangedReasonEnum
	{
		/// <summary>Another row became current.</summary>
		AnotherCurrentRow,
		/// <summary>A value of the current row changed.</summary>
		ColumnValueChange
	}

	/// <summary>How two views are joined.</summary>
	public enum JoinTypeEnum
	{
		/// <summary>Inner join.</summary>
		Inner,
		/// <summary>Outer join.</summary>
		Outer
	}

	/// <summary>What a joined table is in a view.</summary>
	public enum JoinSemanticsEnum
	{
		/// <summary>A table of the view's rows.</summary>
		Main,
		/// <summary>A lookup table.</summary>
		Lookup
	}

	/// <summary>Where a column style takes its base from.</summary>
	public enum BaseColumnStyleEnum
	{
		/// <summary>No base.</summary>
		None,
		/// <summary>The style of the base field.</summary>
		BaseField,
		/// <summary>The default column style.</summary>
		ColumnStyleDefault
	}

	/// <summary>Which columns a global column style applies to.</summary>
	public enum ColumnStyleRuleEnum
	{
		/// <summary>Columns of a data type.</summary>
		TypeBased,
		/// <summary>Primary key columns.</summary>
		PrimaryKey,
		/// <summary>Foreign key columns.</summary>
		ForeignKey
	}

	/// <summary>What the item list of a column holds.</summary>
	public enum ItemListTypeEnum
	{
		/// <summary>No item list.</summary>
		None,
		/// <summary>Fixed values.</summary>
		FixedValues,
		/// <summary>Fixed values with display values.</summary>
		FixedLookup,
		/// <summary>The rows of the parent table.</summary>
		ForeignKey
	}

	/// <summary>How a column's values are aligned.</summary>
	public enum HorizontalAlignmentEnum
	{
		/// <summary>As the data type says.</summary>
		General,
		/// <summary>Near.</summary>
		Near,
		/// <summary>Centered.</summary>
		Center,
		/// <summary>Far.</summary>
		Far
	}

	/// <summary>The properties of a column style; a style inherits those whose flags are set. The property grid
	/// shows it through its flags converter.</summary>
	[Flags]
	[System.ComponentModel.TypeConverter(typeof(ColumnStylePropertyFlagsTypeConverter))]
	public enum ColumnStylePropertyFlags
	{
		InheritNone = 0,
		Caption = 1 << 0,
		Format = 1 << 1,
		EditMask = 1 << 2,
		NullText = 1 << 3,
		Visible = 1 << 4,
		ItemListType = 1 << 5,
		ItemList = 1 << 6,
		ItemListValidate = 1 << 7,
		Width = 1 << 8,
		AllowEdit = 1 << 9,
		HorizontalAlignment = 1 << 10,
		WordWrap = 1 << 11,
		AllowSort = 1 << 12,
		MaxLength = 1 << 13,
		DecimalPlaces = 1 << 14,
		Required = 1 << 15,
		NumericInput = 1 << 16,
		NumericAutoMask = 1 << 17,
		IntegralLength = 1 << 18,
		DecimalLength = 1 << 19,
		DateTimeInput = 1 << 20,
		InheritAll = (1 << 21) - 1
	}

}

/// <summary>What a view's columns depend on to be calculated: the greater, the wider.</summary>
internal enum CalculationDependency
{
	None,
	Regular,
	Extended,
	Override,
	Expression
}

/// <summary>How a view fetches its rows.</summary>
internal enum FetchMode
{
	Automatic,
	Manual
}

/// <summary>Whether a view's rows can be fetched.</summary>
internal enum CacheStatus
{
	Fetchable,
	NotFetchable
}

internal delegate void DefinitionChangedHandler(object sender, C1.C1DataExtender.FlagEventArgs e);
internal delegate void NameRequestHandler(object sender, CellChangeEventArgs e);
