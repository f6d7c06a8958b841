// Written from its caller (PieRenderer), in no part: what the 3D pie keeps of each slice between measuring it and
// drawing it: its indices, pen, brush and color, bounds and angles, and the extruded side shape it becomes.
using System.Drawing;

/// <summary>
/// One slice of a 3D pie, waiting to be drawn.
/// </summary>
internal class PieSliceInfo
{
	internal int seriesIndex;
	internal int pointIndex;
	internal Pen pen;
	internal Brush brush;
	internal RectangleF bounds;
	internal RectangleF rect;
	internal float startAngle;
	internal float sweepAngle;
	// the slice's color (the solid brush's), shaded for the side by SetColor
	internal Color color = Color.Empty;
	private Color topColor = Color.Empty;

	internal PieSliceInfo(int seriesIndex, int pointIndex, Pen pen, Brush brush, RectangleF bounds,
		float startAngle, float sweepAngle)
	{
		this.seriesIndex = seriesIndex;
		this.pointIndex = pointIndex;
		this.pen = pen;
		this.brush = brush;
		this.bounds = bounds;
		this.rect = bounds;
		this.startAngle = startAngle;
		this.sweepAngle = sweepAngle;
		SolidBrush solid = brush as SolidBrush;
		if (solid != null)
		{
			color = solid.Color;
			topColor = solid.Color;
		}
	}

	internal void SetColor(Color value)
	{
		color = value;
	}

	/// <summary>Gives the top face a brush of the slice's own (unshaded) color when it has none.</summary>
	internal void SetBrush()
	{
		if (brush == null && !topColor.IsEmpty)
			brush = new SolidBrush(topColor);
	}

	/// <summary>The extruded side of the slice, filled with its (shaded) color and outlined with its pen.</summary>
	internal ShapeBase GetPieSlice(RectangleF bounds, float start, float sweep, float depth)
	{
		ExtrudedArc arc = new ExtrudedArc(seriesIndex, pointIndex, bounds, start, sweep, depth);
		arc.fillBrush = color.IsEmpty ? brush : new SolidBrush(color);
		arc.outlinePen = pen;
		arc.sortKey = bounds.Y + bounds.Height / 2 + System.Math.Sin((start + sweep / 2) * System.Math.PI / 180) * bounds.Height / 2;
		return arc;
	}
}
