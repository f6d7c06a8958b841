// Written from their callers (StyleContext's default style and its text and image drawing, ctl_StyleContext.cs), which
// no part declares in this namespace: how a style aligns a cell's text and image, and the handler of StyleChanged.
namespace C1.C1PrintDocument.Util
{
	// Inherit aligns text that reads as a number to the right and other text to the left
	internal enum HorizontalAlignment2
	{
		Inherit,
		Left,
		Center,
		Right,
		Justify,
	}

	internal enum VerticalAlignment
	{
		Top,
		Middle,
		Bottom,
	}

	internal enum ImageAlignment
	{
		NoAlign,
		Hide,
		StretchToFill,
		Zoom,
		LeftCenter,
		LeftBottom,
		CenterTop,
		CenterCenter,
		CenterBottom,
	}

	internal delegate void StyleChangedHandler(object sender, StyleChangedEventArgs e);
}
