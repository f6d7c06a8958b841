/*
 * Ten list actions as int values, from None 0 through Refresh 9.
 */
namespace C1.Win.C1List.ListBase {
	internal enum ListBaseAction:int {
		None = 0,
		Add = 1,
		Remove = 2,
		Move = 3,
		Resize = 4,
		Sort = 5,
		Filter = 6,
		Group = 7,
		Select = 8,
		Refresh = 9,
	}
} // C1.Win.C1List.ListBase
