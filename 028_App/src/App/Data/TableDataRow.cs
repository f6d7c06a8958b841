using System.Diagnostics.CodeAnalysis;

namespace C1.Data
{
	/// <summary>
	/// Row of a table driven by table logic.
	/// </summary>
	internal class TableDataRow : RowEventForwarder
	{
		/// <summary>
		/// All row event forwarding comes from RowEventForwarder; this type only binds the row to
		/// table logic.
		/// </summary>
		internal TableDataRow(C1TableLogic logicComp) : base(logicComp) { }
	}
}
