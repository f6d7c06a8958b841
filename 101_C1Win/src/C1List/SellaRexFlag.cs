using System;

namespace C1.Win.C1List
{
	// Note: these values are serialized
	/// <summary>
	/// This enumeration defines the valid cell types that can be changed 
	/// through the FetchSellaRex event parameter.  
	/// New bit masks have been added to support selective switching of
	/// multiple displayed Styles based on additional Style usage criteria 
	/// (currency, selected row, etc.)
	/// </summary>
	[Flags]
	public enum SellaRexFlag
	{
		///<summary>
		/// C1.Win.C1List.SellaRexFlag.NormalCell Specifies that the style is to be applied to every cell 
		/// except for the Current and MarqueeRow cells.
		///</summary>

		NormalCell = 0,
		///<summary>
		/// C1.Win.C1List.SellaRexFlag.CurrentCell Specifies that the style is to be applied to every Current cell.
		///</summary>
		CurrentCell = 1,
		///<summary>
		/// C1.Win.C1List.SellaRexFlag.MarqueeRow Specifies that the style is to be applied to every MarqueeRow cell.
		///</summary>
		MarqueeRow = 2,
		///<summary>
		/// C1.Win.C1List.SellaRexFlag.SelectedRow Specifies that the style is to be applied to every SelectedRow cell.
		///</summary>
		SelectedRow = 8,
		///<summary>
		/// C1.Win.C1List.SellaRexFlag.AllCells Specifies that the style is to be applied to all cell types.
		///</summary>
		AllCells = NormalCell | CurrentCell | MarqueeRow | SelectedRow
	}
}
