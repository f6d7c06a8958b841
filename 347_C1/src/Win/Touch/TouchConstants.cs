/*
 * Touch gesture flags, where Hold equals Press plus Release, and a coordinate-to-ITouchWindow
 * delegate.
 */
using System;

namespace Win.Touch
{
	[Flags]
	internal enum TouchFlags
	{
		None = 0,
		Press = 1,
		Release = 2,
		Hold = 3,
		Drag = 4,
		Tap = 8,
		All = 15
	}
	internal delegate ITouchWindow PanHandler(float x, float y);
}
