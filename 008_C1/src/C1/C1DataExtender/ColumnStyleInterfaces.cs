// Written for 008_C1 from their implementers and callers (ColumnStyleBase, C1ViewColumn, DataColumnExtender,
// GlobalColumnStyleCollectionBase, the column style rules): they stand in no part.
using System;

namespace C1.C1DataExtender
{
	/// <summary>Finds the base style of a column style and the style names offered for it.</summary>
	internal interface ColumnStyleOwner
	{
		ColumnStyleBase GetBaseColumnStyle(ColumnStyleBase forStyle);
		string[] GetStyleNames();
	}

	/// <summary>A column that column style rules are matched against.</summary>
	internal interface IViewColumn : ColumnStyleOwner
	{
		ColumnStyleBase ColumnStyle { get; }
		Type DataType { get; }
		bool IsPrimaryKey { get; }
		bool IsForeignKey { get; }
	}

}
