/*
 * Enumerations shared by the core controls; GaldaZoEventArgs.GetDefaultThreshold maps each
 * C1PointerDeviceType to a threshold, and GetPointerType reports Touch on unrecognised platforms.
 */
namespace C1.Xamarin.Forms.Core
{
    public enum BorderAlignment
    {
		Inner,
		Center,
		Outer,
	}

	public enum C1PointerDeviceType
	{
		Mouse,
		Touch,
		Pen
	}

	internal enum C1Symbol
	{
		Edit, Asterisk, ArrowUp, ArrowDown, 
		ChevronUp, ChevronDown, ChevronRight, ChevronLeft,
		TriangleNorth, TriangleSouth, TriangleEast, TriangleWest, TriangleSouthEast, TriangleNorthEast
	}

	internal enum DeviceOrientation
	{
		Undefined, Landscape, Portrait
	}
	internal enum DeviceType
	{
		Phone, Desktop, Other
	}
	internal enum HighLightMode
	{
		HighLightAll, HighLightFirst, HighLightLast
	}
}
