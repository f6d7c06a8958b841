// The Gantt view's event delegates and small enumerations, written from their callers (no part declares
// them): the task collection's item events, the view's cancelable task events and its dialog event; the
// dialog kinds, the bar shapes (BarStyle indexes its bar images by the shape's value) and the drag modes.
namespace C1.Win.RenvaLin
{
	public delegate void ItemEventHandler(object sender, ItemEventArgs e);
	public delegate void CancelTaskEventHandler(object sender, CancelTaskArgs e);
	public delegate void ShowDialogEventHandler(object sender, ShowDialogEventArgs e);

	public enum DialogType { TaskInfo, LinkInfo }

	public enum BarShape { None, ThickBar, MiddleBar, TopBar, Frame, HalfFrame }

	// What a drag on the chart does, as the hit test finds it (the task marquee and the chart switch on it).
	public enum GanttDragMode
	{
		None, CreateTask, MoveTask, MovePart, StretchStart, StretchFinish, StretchPart, ChangeProgress, Deadline,
		Part, CentralPart, LeftPart, RightPart, LeftArrow, Complete
	}
}
