/*
 * Nine selection modes numbered 0 to 8, Unknown first, Full last.
 */
namespace C1.Win.C1List {
	internal enum ListSelectionMode:int {
		Unknown = 0,
		Default = 1,
		Custom = 2,
		Left = 3,
		Right = 4,
		Top = 5,
		Bottom = 6,
		Center = 7,
		Full = 8,
	}

} // C1.Win.C1List
