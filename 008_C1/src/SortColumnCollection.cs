/*
 * Holds a data view's sort terms as column bindings. The bindings are parsed from a sort
 * expression separated by commas or semicolons and rendered back as a comma-separated list. The
 * collection also reports on the resolved columns: whether all are resolved, whether any is a
 * string, and which calculation dependency ranks highest.
 */
#pragma warning disable 109
using System;
using System.Collections;
using System.Collections.Generic;
using C1.C1DataExtender;

[System.Reflection.DefaultMember("Item")]
internal class SortColumnCollection : CollectionBase
{

	private C1DataView dataView;


	internal SortColumnCollection(C1DataView dataView)
	{
		if (dataView == null)
		{
			throw new ArgumentNullException();
		}
		this.dataView = dataView;
	}

	internal void Add(string columnName, bool descending)
	{
		ViewColumnBinding binding = new ViewColumnBinding(this.dataView, columnName, descending);
		List.Add(binding);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal ViewColumnBinding ItemAt(int index)
	{
		return (ViewColumnBinding)List[index];
	}

	/// <summary>
	/// The comparison ignores case and uses the view's Locale; the result is -1 when no binding has
	/// that name.
	/// </summary>
	internal int IndexOfName(string columnName)
	{
		for (int i = 0; i < Count; i++)
		{
			if (String.Compare(columnName, this.ItemAt(i).ColumnName, true, this.dataView.Locale) == 0)
			{
				return i;
			}
		}

		return -1;
	}

	public override string ToString()
	{
		string result = "";
		foreach (ViewColumnBinding obc in this)
		{
			if (result.Length != 0)
			{
				result += ", ";
			}
			result += obc.ColumnName;
			// A binding with IsChild set is written with " DESC"; for two bindings A and B with
			// the second flagged, the result is "A, B DESC".
			if (obc.IsChild)
			{
				result += " DESC";
			}
		}
		return result;
	}

	internal void ParseSortExpression(string expression)
	{
		// Parsing replaces any existing terms; ReadOrderTerm moves pos past each term and reports
		// its direction, and a comma or semicolon after a term is skipped together with the
		// whitespace that follows it.
		this.Clear();
		int pos = 0;
		pos = IdentifierHelper.SkipWhitespace(expression, pos);
		while (pos < expression.Length)
		{
			bool isDesc = false;
			string col = IdentifierHelper.ReadOrderTerm(expression, ref pos, out isDesc);
			if (pos < expression.Length)
			{
				if (expression[pos] == ',' || expression[pos] == ';')
				{
					pos++;
					pos = IdentifierHelper.SkipWhitespace(expression, pos);
				}
			}
			this.Add(col, isDesc);
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal bool AllColumnsResolved()
	{
		// Returns true for an empty collection, and false as soon as one binding has no Column.
		foreach (ViewColumnBinding obc in this)
		{
			if (obc.Column == null)
			{
				return false;
			}
		}
		return true;
	}

	internal bool HasStringColumn()
	{
		foreach (ViewColumnBinding obc in this)
		{
			C1ViewColumn column = obc.Column;
			if (column != null && column.DataType == typeof(string)) return true;
		}
		return false;
	}

	internal CalculationDependency GetMaxCalculationDependency()
	{
		// Unresolved bindings are skipped, so when no column is resolved the result stays None.
		CalculationDependency result = CalculationDependency.None;
		foreach (ViewColumnBinding obc in this)
		{
			C1ViewColumn column = obc.Column;
			if (column != null && column.CalculationDependency > result)
				result = column.CalculationDependency;
		}
		return result;
	}
}
