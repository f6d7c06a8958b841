// Written from its callers (the tile view panel, the maps, the chart's line marker, the grid's mouse handler): no
// part holds it. They handle C1DragHelper.DragStarting, raised when the pointer is pressed, and set its Mode: the
// data of DragPreview, under the name these callers use.
using Windows.UI.Xaml;

#if UWP
namespace C1.Xaml
#else
namespace C1.UWP.Core
#endif
{
	/// <summary>
	/// Holds all data for the <see cref="C1DragHelper.DragStarting"/> event.
	/// </summary>
	public class C1DragStartingEventArgs : C1DragPreviewEventArgs
	{
		internal C1DragStartingEventArgs(C1DragHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, C1DragHelperMode mode, bool captureElementOnPointerPressed, double initialThreshold)
			: base(helper, originalArgs, pointerType, mode, captureElementOnPointerPressed, initialThreshold)
		{
		}
	}
}
