/*
 * Five row kinds with int values, from Data 0 to Footer 4.
 */
namespace C1.Win.C1List {
	internal enum ListRowKind:int {
		Data = 0,
		Group = 1,
		Total = 2,
		Header = 3,
		Footer = 4,
	}
} // C1.Win.C1List
