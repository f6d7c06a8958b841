/*
 * Two row types hand a table or data set logic object to their base. The data set row lets that
 * logic's handlers add child rows and supply a parent row, and it falls back to the base lookup
 * when no parent is found.
 */
using System.Collections;
using C1.Data.SchemaObjects;
using C1.Data.CollectionServices;

namespace C1.Data
{
	/// <summary>
	/// Stores extended row-related information
	/// </summary>
	internal class TableDataRow : DataRowBase
	{
		internal TableDataRow(C1TableLogic cTable) : base(cTable){}
	}


	internal class DataSetDataRow : DataRowBase
	{
		internal DataSetDataRow(C1DataSetLogic cDataSet) : base(cDataSet){}

		protected internal override void OnGetChildRows(ref ArrayList list, string relationName)
		{
			// The base fills the list first, so the data set handlers see those rows and can add
			// to them.
			base.OnGetChildRows (ref list, relationName);
			((C1DataSetLogic)nl).RaiseGetChildRows ((C1DataRow)this, relationName, ref list);
		}

		protected internal override C1DataRow OnGetParentRow(string relationName)
		{
			C1DataRow parentRow = ((C1DataSetLogic)nl).RaiseGetParentRow ((C1DataRow)this, relationName);
			if (parentRow == null) parentRow = base.OnGetParentRow(relationName);
			return parentRow;
		}
	}
}
