// The chart's drawing elements on iOS: their UWP form (the shape the iOS plotters and canvas call), over _Point,
// _Size and _Rect.
using C1.iOS.Core;

namespace C1.iOS.Chart
{
	/// <summary>
	/// Common base for chart drawables; it carries no state of its own.
	/// </summary>
	internal class ElementToDraw
	{
		#region Draw

		public ElementToDraw()
		{

		}
		#endregion
	}
}
