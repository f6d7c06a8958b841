using System.Collections;

using C1.Data.SchemaObjects;

namespace C1.Data
{
	/// <summary>
	/// Row of a table driven by data set logic.
	/// </summary>
	internal class DataSetDataRow : RowEventForwarder
	{
		#region Initialization routines

		/// <summary>
		/// Creates a row bound to the specified data set logic.
		/// </summary>
		internal DataSetDataRow(C1DataSetLogic logicComp) : base(logicComp) { }

		#endregion

		#region Events

		/// <summary>
		/// After child rows are returned.
		/// </summary>
		protected internal override void OnGetChildRows(ref ArrayList list, string relationName)
		{
			// The base notification runs first, then the data-set logic can adjust the resulting
			// list.
			base.OnGetChildRows(ref list, relationName);
			((C1DataSetLogic)this.logic).RaiseGetChildRows(this, relationName, ref list);
		}

		/// <summary>
		/// After parent row is returned.
		/// </summary>
		protected internal override C1DataRow OnGetParentRow(string relationName)
		{
			// The data-set logic is consulted before the base chain, and the base is only asked
			// when the logic returns null.
			C1DataRow row = ((C1DataSetLogic)this.logic).RaiseGetParentRow(this, relationName);
			if (row == null)
				row = base.OnGetParentRow(relationName);

			return row;
		}

		#endregion
	}
}
