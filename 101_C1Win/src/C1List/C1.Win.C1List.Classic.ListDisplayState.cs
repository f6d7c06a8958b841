/*
 * Three display states as ints: Collapsed 0, Expanded 1 and Mixed 2.
 */
namespace C1.Win.C1List {
	internal enum ListDisplayState:int {
		Collapsed = 0,
		Expanded = 1,
		Mixed = 2,
	}

} // C1.Win.C1List
