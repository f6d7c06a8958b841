/*
 * Describes four per-side border lines and corner radii; All is set-only, with no getter, and the
 * interface is hidden from editor browsing.
 */
using System.ComponentModel;

namespace C1.Xaml.Document
{
#pragma warning disable 612        
	[EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning restore 612
	public interface IBorders
	{
		LineDef Left { get; set; }
		LineDef Top { get; set; }
		LineDef Right { get; set; }
		LineDef Bottom { get; set; }

		LineDef All { set; }

		Unit RadiusX { get; set; }
		Unit RadiusY { get; set; }
	}
}
