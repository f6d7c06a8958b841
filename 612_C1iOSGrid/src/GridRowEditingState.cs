/*
 * Editing states for a row; None shares Normal's value, zero.
 */
namespace C1.iOS.Grid
{
	enum GridRowEditingState
	{
		Normal,
		None = Normal,
		Beginning,
		Editing,
		Finishing
	}
}
