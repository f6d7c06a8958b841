/*
 * Names eight cell parts, from Text at zero to Marker at seven.
 */
namespace C1.Win.C1List {
	internal enum ListCellPart:int {
		Text = 0,
		Picture = 1,
		Border = 2,
		Background = 3,
		Tip = 4,
		Button = 5,
		Checkbox = 6,
		Marker = 7,
	}
	
} // C1.Win.C1List
