// Written from their callers (Number, ParsedValue, StylePropertyEditorControlBase, NumericUnitControl,
// UpDownButtons): the editor's enumerations that no part holds.
namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// The CSS length units; the names are the units' CSS names (Number parses and writes them so), but for
	/// Percentage, written "%".
	/// </summary>
	public enum StyleUnitType
	{
		px,
		pt,
		pc,
		@in,
		cm,
		mm,
		em,
		ex,
		Percentage,
	}

	/// <summary>
	/// The button of an up-down pair.
	/// </summary>
	public enum UpDownButtonType
	{
		Up,
		Down,
	}

}
