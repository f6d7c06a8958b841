using System.Drawing;

/// <summary>
/// Holds the rectangles filled in by StyleHelper.ScreenToRelativeLocation for a rendered item.
/// </summary>
internal class LayoutBounds
{
	public RectangleF Extent
	{
		get; set;
	}

	public RectangleF VisibleArea
	{
		get; set;
	}

	public RectangleF Anchor
	{
		get; set;
	}
}
