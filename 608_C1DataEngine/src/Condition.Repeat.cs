using System.Collections.Generic;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
	/// <summary>
	/// Object that defines a set of conditions to select records from a table.
	/// </summary>
	[DataContract]
	public partial class Condition
	{
		internal Condition(ColumnCondition colCond)
		{
			// Always starts with one column condition, so ColConditions is never empty.
			ColConditions = new List<ColumnCondition>();
			ColConditions.Add(colCond);
		}

		internal void Init(Table table)
		{
			// The table must be known before Init, because each column condition resolves its
			// column by name in it.
			foreach (ColumnCondition colCond in ColConditions)
			{
				colCond.Init(table);
			}
		}

		internal Condition Add(ColumnCondition colCond)
		{
			// Changes this Condition in place and returns it, so the + operators keep building on
			// the same object.
			ColConditions.Add(colCond);
			return this;
		}
	}
}
