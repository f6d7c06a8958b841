/*
 * Names eight list editing modes with int values zero through seven.
 */
namespace C1.Win {
	internal enum ListEditMode:int {
		None = 0,
		Edit = 1,
		Insert = 2,
		Delete = 3,
		Append = 4,
		Replace = 5,
		Commit = 6,
		Cancel = 7,
	}
} // C1.Win
