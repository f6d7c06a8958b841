/*
 * Five list states as int values, from Idle 0 to Closed 4.
 */
namespace C1.Win.C1List.ListBase {
	internal enum ListBaseState:int {
		Idle = 0,
		Busy = 1,
		Editing = 2,
		Dragging = 3,
		Closed = 4,
	}
} // C1.Win.C1List.ListBase
