// Written for this build from its caller PdfGraphicsState: the blend modes a graphics state names (/BM). No part holds it.
namespace C1.TorveRex
{
	internal enum BlendMode
	{
		Normal,
		Multiply,
		Screen,
		Overlay,
		Darken,
		Lighten,
		ColorDodge,
		ColorBurn,
		HardLight,
		SoftLight,
		Difference,
		Exclusion
	}
}
