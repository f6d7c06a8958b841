/*
 * Draws map content onto a System.Drawing.Graphics held in Canvas, which must be assigned before
 * any draw, clip or measure call. BeforeRenderMap saves the canvas state and AfterRenderMap
 * restores it, so the two calls must be paired around one map render. Polygon, polyline,
 * placemark, legend and text output all read their look from a C1.Win.Map.Style, using the shared
 * defaultStyle whenever an item's style is of another type. Derived classes must supply
 * RenderTiles. The other zoom, layer and hit-test hooks do nothing or return fixed defaults here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.FlexMap;

internal abstract class MapDeviceBase : C1.FlexMap.IMapDevice
{
	private System.Drawing.Graphics _graphics;
	/// <summary>
	/// Holds the state saved by BeforeRenderMap until AfterRenderMap restores it; a second
	/// BeforeRenderMap before the matching AfterRenderMap overwrites it.
	/// </summary>
	private GraphicsState _state;
	private bool _forceRedraw;
	private bool _useOffscreenBuffer;

	public bool ForceRedraw
	{
		get { return _forceRedraw; }
		set { _forceRedraw = value; }
	}

	/// <summary>
	/// When set, TileMapDevice.RenderTiles builds all tiles into one bitmap before drawing, instead
	/// of drawing each tile onto Canvas.
	/// </summary>
	public bool UseOffscreenBuffer
	{
		get { return _useOffscreenBuffer; }
		set { _useOffscreenBuffer = value; }
	}

	public System.Drawing.Graphics Canvas
	{
		get { return _graphics; }
		set { _graphics = value; }
	}

	/// <summary>
	/// Passed to StyleHelper.FormatString on every text draw and measure, and to BorderPathBuilder
	/// for label backgrounds and borders.
	/// </summary>
	public bool RightToLeft { get; set; }

	/// <summary>
	/// Does nothing here; TileMapDevice overrides it to reset its tile cache.
	/// </summary>
	public virtual void CancelPending()
	{
	}

	#region IMapTileDevice

	public virtual bool IsZooming
	{
		get { return false; }
	}

	public virtual bool IsCentering
	{
		get { return false; }
	}

	public virtual bool CanScaleOnZooming(VectorLayer layer)
	{
		return false;
	}

	public virtual bool ShouldRemoveLabelsOnZooming(VectorLayer layer)
	{
		return false;
	}

	public virtual void RemoveLabels(VectorLayer layer)
	{
	}

	/// <summary>
	/// The only abstract member, so every concrete device must decide how tiles reach the canvas.
	/// </summary>
	public abstract void RenderTiles(IList<C1.FlexMap.TileItem> tiles);

	#endregion IMapTileDevice

	#region IMapDevice

	/// <summary>
	/// IntersectClip narrows the current clip, so repeated calls add up until the state saved in
	/// BeforeRenderMap is restored.
	/// </summary>
	public virtual void SetLimitClip(C1.Win.Interop.Rect bounds)
	{
		Canvas.IntersectClip(bounds.ToRectangleF());
	}

	public void SetLimitClip(IEnumerable<C1.Win.Interop.Point> points)
	{
		// 基本的に通常は Region と GraphicsPath での Clip は同じという定義のため、
		// 最も標準的でパフォーマンスがよいと思われる Region による Clip を使用する。
		// ただし、座標の値が float の最大値付近だった場合、 Region でのクリップに
		// 失敗する場合があるため、その場合のみ RectangleF による Clip を使用する。
		var array = points as C1.Win.Interop.Point[] ?? points.ToArray();
		// Any exception from building the path or region falls through to the rectangle fallback
		// below.
		try
		{
			using (var path = new GraphicsPath())
			{
				path.AddPolygon(array.Select(p => p.ToPointF()).ToArray());
				using (var region = new Region(path))
					Canvas.IntersectClip(region);
			}
		}
		catch (Exception)
		{
			// Builds the bounding box by unioning zero-size rectangles at each point; for points
			// (1,2), (5,0) and (3,4) it grows to X 1..5 and Y 0..4, giving (1,0,4,4). With no
			// points it stays null and no clip is applied.
			RectangleF? bounds = null;
			foreach (var p in array)
			{
				var b = new RectangleF(p.ToPointF(), new SizeF(0, 0));
				bounds = bounds.HasValue ? RectangleF.Union(bounds.Value, b) : b;
			}
			if (bounds.HasValue)
			{
				Canvas.IntersectClip(bounds.Value);
			}
		}
	}

	public virtual void ResetMap(C1FlexMap map)
	{
	}

	public virtual void ResetLayer(IMapLayer layer)
	{
	}

	public virtual void SetLayerTransformation(IMapLayer vector, double scale, double scaleX, double scaleY, double angle)
	{
	}

	public virtual void SetLayerVisible(IMapLayer layer, bool visible)
	{
	}

	public virtual void BeforeRenderMap(C1FlexMap map)
	{
		// Saving here lets transforms and clips set while layers render be undone in
		// AfterRenderMap.
		_state = Canvas.Save();
	}

	public virtual void AfterRenderMap(C1FlexMap map)
	{
		Canvas.Restore(_state);
	}

	public virtual void BeforeRenderLayer(IMapLayer layer)
	{
	}

	public virtual void AfterRenderLayer(IMapLayer layer)
	{
	}

	public virtual void BeforeRenderVector(VectorItem item)
	{
	}

	public virtual void AfterRenderVector(VectorItem item)
	{
	}

	public virtual void BeforeRenderLegend(MapLegend legend)
	{
	}

	public virtual void AfterRenderLegend(MapLegend legend)
	{
	}

	/// <summary>
	/// Each entry of PolygonPoints becomes one path holding all its rings. The path keeps its
	/// default alternate fill mode, so inner rings are left unfilled by FillPath.
	/// </summary>
	public virtual void RenderPolygon(VectorPolygon polygon)
	{
		var style = polygon.Style as C1.Win.Map.Style ?? defaultStyle;
		var brushOnly = StyleHelper.IsBrushOnly(style);

		foreach (var pp in polygon.PolygonPoints)
		{
			// ポリゴンの描画
			using (var path = new GraphicsPath())
			{
				foreach (var points in pp)
					path.AddPolygon(points.Select(p => p.ToPointF()).ToArray());
				// The fill runs only when StyleHelper.IsBrushOnly returns false, and the brush
				// gets the path's bounds. The outline below is drawn in every case.
				if (!brushOnly)
				{
					using (var backBrush = StyleHelper.Brush(style, path.GetBounds(), polygon.Opacity))
						Canvas.FillPath(backBrush, path);
				}
				using (var pen = StyleHelper.Pen(style, polygon.Opacity))
					Canvas.DrawPath(pen, path);
			}
		}
	}

	/// <summary>
	/// One pen serves all point lists, and each list is drawn as its own open line, so separate
	/// lists are never joined.
	/// </summary>
	public virtual void RenderPolyline(VectorPolyline polyline)
	{
		using (var pen = StyleHelper.Pen(polyline.Style as C1.Win.Map.Style ?? defaultStyle, polyline.Opacity))
		{
			foreach (var points in polyline.LinePoints)
				Canvas.DrawLines(pen, points.Select(p => p.ToPointF()).ToArray());
		}
	}

	/// <summary>
	/// index picks one point of the placemark; the marker is drawn into that point's ShapeBounds.
	/// </summary>
	public virtual void RenderPlacemarkMarker(VectorPlacemark placemark, int index)
	{
		if (placemark.Marker.MarkerShape == MarkerShape.None)
			return;
		var point = placemark.Points[index];

		var style = placemark.Style as C1.Win.Map.Style ?? defaultStyle;
		MarkerRenderer.Draw(Canvas, placemark.Marker, style, point.ShapeBounds.ToRectangleF(), placemark.Opacity);
	}

	/// <summary>
	/// Nothing is drawn when the point's label is hidden or when Label is not a non-empty string.
	/// </summary>
	public virtual void RenderPlacemarkLabel(VectorPlacemark placemark, int index)
	{
		var point = placemark.Points[index];
		if (!point.LabelVisible)
			return;
		var label = placemark.Label as string;
		if (string.IsNullOrEmpty(label))
			return;

		RectangleF layoutRect = point.LabelBounds.ToRectangleF();

		var style = placemark.LabelStyle as C1.Win.Map.Style ?? defaultStyle;

		// A transparent fore color is swapped for black before opacity is applied.
		Color forecolor = style.ForeColor;
		if (C1.Win.Interop.C1Colors.IsTransparent(forecolor))
			forecolor = Color.Black;

		using (var brush = new SolidBrush(StyleHelper.ApplyOpacity(forecolor, placemark.Opacity)))
		using (var f = StyleHelper.FormatString(style, RightToLeft))
		{
			// Stays null when the angle is 0, which is how the restore at the end knows whether to
			// run.
			GraphicsState graphicsSave = null;
			if (placemark.LabelAngle != 0)
			{
				// Rotate interval (backup)
				graphicsSave = Canvas.Save();

				// LabelAngle is in degrees; Math.Cos and Math.Sin need radians.
				double rad = Math.PI / 180 * placemark.LabelAngle;

				// Half the width and half the height of the box that encloses the label once
				// rotated. For a 40 by 10 label at 90 degrees, cos is 0 and sin is 1, so
				// WidthMargin is 5 and HeightMargin is 20.
				float WidthMargin = (float)((layoutRect.Width * Math.Abs(Math.Cos(rad)) + layoutRect.Height * Math.Abs(Math.Sin(rad))) / 2);
				float HeightMargin = (float)((layoutRect.Width * Math.Abs(Math.Sin(rad)) + layoutRect.Height * Math.Abs(Math.Cos(rad))) / 2);

				float HalfWidthMargin = layoutRect.Width / 2;
				float HalfHeightMargin = layoutRect.Height / 2;

				float x, y;
				// Picks the rotation centre so the rotated box keeps its edge on the anchor side.
				// With Right, the centre sits WidthMargin in from the left edge, so the rotated
				// box starts at layoutRect.Left. The default case centres on the unrotated
				// rectangle.
				switch (placemark.LabelPosition)
				{
					case LabelPosition.Right:
						x = layoutRect.Left + WidthMargin;
						y = layoutRect.Top + HalfHeightMargin;
						break;
					case LabelPosition.Left:
						x = layoutRect.Right - WidthMargin;
						y = layoutRect.Top + HalfHeightMargin;
						break;
					case LabelPosition.Top:
						x = layoutRect.Left + HalfWidthMargin;
						y = layoutRect.Bottom - HeightMargin;
						break;
					case LabelPosition.Bottom:
						x = layoutRect.Left + HalfWidthMargin;
						y = layoutRect.Top + HeightMargin;
						break;
					default:
						x = layoutRect.X + HalfWidthMargin;
						y = layoutRect.Y + HalfHeightMargin;
						break;
				}

				// Translating first makes (x, y) the pivot of the rotation. The layout rectangle
				// is then rebuilt around the new origin at its original size.
				Canvas.TranslateTransform(x, y);
				Canvas.RotateTransform(placemark.LabelAngle);
				layoutRect = new RectangleF(new PointF(-HalfWidthMargin, -HalfHeightMargin), new SizeF(layoutRect.Width, layoutRect.Height));
			}

			if (!StyleHelper.IsBrushOnly(style))
			{
				using (var path = BorderPathBuilder.CreateFillPath(style, layoutRect, RightToLeft))
				using (var backBrush = StyleHelper.Brush(style, layoutRect, placemark.Opacity))
					Canvas.FillPath(backBrush, path);
			}

			// The border is drawn after the background and before the text, so the text stays on
			// top.
			if (StyleHelper.HasStrokePen(style))
				BorderPathBuilder.DrawBorder(Canvas, style, layoutRect, RightToLeft);

			Canvas.DrawString(label, style.Font, brush, layoutRect, f);

			if (graphicsSave != null)
			{
				// Restore graphics.
				Canvas.Restore(graphicsSave);
			}
		}
	}

	/// <summary>
	/// Legend markers ignore item opacity and always draw at 1. Rectangle fills and then outlines,
	/// Line draws a horizontal line across the vertical middle, Marker uses MarkerRenderer, and any
	/// other kind draws nothing.
	/// </summary>
	public virtual void RenderLegendMarker(MapLegendItem legendItem, C1.Win.Interop.Rect bounds)
	{
		var markerBounds = bounds.ToRectangleF();
		var style = legendItem.Style as C1.Win.Map.Style ?? defaultStyle;
		switch (legendItem.Kind)
		{
			case MapLegendItemKind.Rectangle:
				using (var brush = StyleHelper.Brush(style, markerBounds, 1))
					Canvas.FillRectangle(brush, markerBounds);
				using (var pen = StyleHelper.Pen(style, 1))
					Canvas.DrawRectangle(pen, markerBounds.X, markerBounds.Y, markerBounds.Width, markerBounds.Height);
				break;
			case MapLegendItemKind.Line:
				var y = markerBounds.Top + markerBounds.Height / 2;
				using (var pen = StyleHelper.Pen(style, 1))
					Canvas.DrawLine(pen, markerBounds.X, y, markerBounds.Right, y);
				break;
			case MapLegendItemKind.Marker:
				MarkerRenderer.Draw(Canvas, legendItem.Marker, style, markerBounds, 1);
				break;
		}
	}

	/// <summary>
	/// Unlike placemark labels, this draws ForeColor as given, with no swap for transparency and no
	/// opacity.
	/// </summary>
	public virtual void DrawString(string text, C1.FlexMap.IMapStyle style, C1.Win.Interop.Rect layoutBounds)
	{
		var s = style as C1.Win.Map.Style ?? defaultStyle;
		using (var brush = new SolidBrush(s.ForeColor))
		using (var format = StyleHelper.FormatString(s, RightToLeft))
		{
			Canvas.DrawString(text, s.Font, brush, layoutBounds.ToRectangleF(), format);
		}
	}

	public virtual C1.Win.Interop.Rect GetPlacemarkShapeBounds(VectorPlacemark placemark, C1.Win.Interop.Rect pointBounds)
	{
		// Zero-size rectangle at the centre of pointBounds. For pointBounds (10,20,8,6) it is
		// (14,23,0,0).
		var result = new C1.Win.Interop.Rect(pointBounds.Left + pointBounds.Width / 2, pointBounds.Top + pointBounds.Height / 2, 0, 0);
		switch (placemark.Marker.MarkerShape)
		{
			case MarkerShape.None:
				return result;
			// Gives the custom shape's drawing bounds, or the centre point when CustomShape is not
			// a C1.Win.Map.CustomShape.
			case MarkerShape.Custom:
				{
					var shape = placemark.Marker.CustomShape as C1.Win.Map.CustomShape;
					if (shape == null)
						return result;

					var style = placemark.Style as C1.Win.Map.Style ?? defaultStyle;
					return (C1.Win.Interop.Rect)shape.GetDrawingBounds(Canvas, pointBounds.ToRectangleF(), style);
				}
			// Built-in shapes fill pointBounds unchanged.
			default:
				return pointBounds;
		}
	}

	public virtual C1.Win.Interop.Size GetPlacemarkLabelSize(VectorPlacemark placemark)
	{
		// A label that is not a string measures as empty, the same as a null or empty text.
		var text = placemark.Label as string;
		if (string.IsNullOrEmpty(text))
			return C1.Win.Interop.Size.Empty;
		return MeasureString(text, placemark.LabelWidth, placemark.LabelStyle);
	}

	/// <summary>
	/// NaN in the marker size means that dimension is unset, so a fallback based on font size is
	/// used. With a 10-point font, Rectangle gives 20 by 8 and the default case gives 10 by 10.
	/// Line gives a width of 20 whatever the font, and a height equal to the stroke width, or 1
	/// with no stroke. The marker's height is never used for Line.
	/// </summary>
	public virtual C1.Win.Interop.Size GetLegendMarkerSize(MapLegendItem legendItem)
	{
		var style = legendItem.Style as C1.Win.Map.Style ?? defaultStyle;
		var size = legendItem.Marker.Size;

		double width, height;
		var defSize = style.Font.Size;
		switch (legendItem.Kind)
		{
			case MapLegendItemKind.Line:
				var lineStyle = style.Stroke;
				height = lineStyle == null ? 1.0 : lineStyle.Width;
				width = double.IsNaN(size.Width) ? 20 : size.Width;
				break;
			case MapLegendItemKind.Rectangle:
				width = double.IsNaN(size.Width) ? defSize * 2 : size.Width;
				height = double.IsNaN(size.Height) ? defSize * 0.8 : size.Height;
				break;
			default:
				width = double.IsNaN(size.Width) ? defSize : size.Width;
				height = double.IsNaN(size.Height) ? defSize : size.Height;
				break;
		}
		return new C1.Win.Interop.Size(width, height);
	}

	public virtual C1.Win.Interop.Size MeasureString(string text, double layoutWidth, C1.FlexMap.IMapStyle style)
	{
		var s = style as C1.Win.Map.Style ?? defaultStyle;
		using (var format = StyleHelper.FormatString(s, RightToLeft))
		{
			// The width is truncated, and anything at or below zero means no wrapping limit. Both
			// 0 and 0.7 become int.MaxValue.
			int iLayoutWidth = (int)layoutWidth;
			if (iLayoutWidth <= 0)
				iLayoutWidth = int.MaxValue;
			return (C1.Win.Interop.Size)Canvas.MeasureString(text, s.Font, iLayoutWidth, format);
		}
	}

	/// <summary>
	/// TileMapDevice overrides this to use the stroke width of the item's tagged source polyline.
	/// </summary>
	public virtual double GetPolylineWidth(VectorPolyline polyline)
	{
		return 1.0;
	}

	public virtual bool HitTestPlacemark(VectorPlacemark placemark, C1.Win.Interop.Point point)
	{
		return false;
	}


	#endregion IMapDevice

	/// <summary>
	/// Fallback style for every item whose style is not a C1.Win.Map.Style. Each device instance
	/// has its own copy.
	/// </summary>
	protected readonly C1.Win.Map.Style defaultStyle = new C1.Win.Map.Style();
}
