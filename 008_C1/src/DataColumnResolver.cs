/*
 * Maps a column reference in a parsed expression to its data columns: a DataColumnRef with a
 * ViewColumn yields that column's data columns, anything else null.
 */
#pragma warning disable 109
using System.Collections;
using System.Collections.Generic;
using System.Data;
using C1.C1DataExtender;

internal class DataColumnResolver : ColumnResolverBase
{

	protected override IList<DataColumn> ResolveDataColumns(EomColumnRef columnRef)
	{
		DataColumnRef lookupViewColumnRef = columnRef as DataColumnRef;
		if (lookupViewColumnRef != null && lookupViewColumnRef.ViewColumn != null)
		{
			return lookupViewColumnRef.ViewColumn.GetDataColumns();
		}
		return null;
	}
}
