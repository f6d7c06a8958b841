/*
 * Concrete device with only the rotation transform of its base and no drawing members.
 */
using Windows.Foundation;

namespace C1.BarCode
{
	internal sealed class EmptyDrawingDevice : DrawingDeviceBase
	{
		public EmptyDrawingDevice( BarCodeDirection direction, Rect bounds )
			: base( direction, bounds )
		{ }
	}
}
