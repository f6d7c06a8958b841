// Written from its callers and subclasses (DataColumnResolver, EomColumnResolver): stands in no part.
using System.Collections.Generic;
using System.Data;
using C1.C1DataExtender;

/// <summary>
/// Walks an expression tree and gathers the data columns that its column references resolve to.
/// </summary>
internal abstract class ColumnResolverBase
{
	/// <summary>
	/// Returns the distinct data columns behind the tree's column references, or null when there are none.
	/// </summary>
	public IList<DataColumn> ResolveDataColumns(EomOperandElement tree)
	{
		List<DataColumn> result = new List<DataColumn>();
		Collect(tree, result);
		if (result.Count == 0)
			return null;
		return StringHelper.Distinct<DataColumn>(result);
	}

	protected abstract IList<DataColumn> ResolveDataColumns(EomColumnRef columnRef);

	private void Collect(EomOperandElement element, List<DataColumn> result)
	{
		if (element == null)
			return;
		EomColumnRef columnRef = element as EomColumnRef;
		if (columnRef != null)
		{
			IList<DataColumn> columns = ResolveDataColumns(columnRef);
			if (columns != null)
				result.AddRange(columns);
			return;
		}
		EomOperation operation = element as EomOperation;
		if (operation != null)
		{
			Collect(operation.Left, result);
			Collect(operation.Right, result);
			return;
		}
		EomFunctionCall call = element as EomFunctionCall;
		if (call != null)
		{
			foreach (EomOperandElement parameter in call.Parameters)
				Collect(parameter, result);
		}
	}
}
