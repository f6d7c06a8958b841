using System.Collections.Generic;
using C1.Win.Interop;

namespace C1.FlexMap
{
	/// <summary>
	/// Allows to control rendering of the map.
	/// </summary>
	public interface IMapDevice
	{
		/// <summary>
		/// Gets a value indicating whether the map is in animated Zooming process.
		/// </summary>
		bool IsZooming
		{
			// Only a getter is declared, so callers read the animation state from the device and
			// cannot set it through this interface.
			get;
		}

		/// <summary>
		/// Gets a value indicating whether the map is in animated Centering process.
		/// </summary>
		bool IsCentering
		{
			// Like IsZooming, this is read-only through the interface.
			get;
		}

		/// <summary>
		/// Returns a value indicating whether the layer may be scaled instead repaint on zooming.
		/// </summary>
		bool CanScaleOnZooming(VectorLayer layer);

		/// <summary>
		/// Returns a value indicating whether the labels on zooming should be removed.
		/// </summary>
		/// <param name="layer">The layer to check.</param>
		/// <returns>True if should remove labels, otherwise - false.</returns>
		bool ShouldRemoveLabelsOnZooming(VectorLayer layer);

		/// <summary>
		/// Removes all labels from the specified layer.
		/// </summary>
		/// <param name="layer"></param>
		void RemoveLabels(VectorLayer layer);

		/// <summary>
		/// Gets or sets whether should be used right to left rendering.
		/// </summary>
		bool RightToLeft { get; set; }

		/// <summary>
		/// Limits drawing to the specified rectangle.
		/// </summary>
		/// <param name="clip">A limit rectangle.</param>
		void SetLimitClip(Rect clip);

		/// <summary>
		/// Limits drawing to the specified polygon.
		/// </summary>
		/// <param name="points"></param>
		void SetLimitClip(IEnumerable<Point> points);

		/// <summary>
		/// Resets rendering states of the map.
		/// </summary>
		void ResetMap(C1FlexMap map);

		/// <summary>
		/// Resets rendering states of the layer.
		/// </summary>
		/// <param name="layer"></param>
		void ResetLayer(IMapLayer layer);

		/// <summary>
		/// Sets transformation for layer.
		/// </summary>
		void SetLayerTransformation(IMapLayer layer, double scaleX, double scaleY, double offsetX, double offsetY);

		/// <summary>
		/// Sets visibility of the layer.
		/// </summary>
		/// <param name="layer"></param>
		/// <param name="visible"></param>
		void SetLayerVisible(IMapLayer layer, bool visible);

		/// <summary>
		/// Called before rendering map.
		/// </summary>
		void BeforeRenderMap(C1FlexMap map);

		/// <summary>
		/// Called after rendering map.
		/// </summary>
		void AfterRenderMap(C1FlexMap map);

		/// <summary>
		/// Called before rendering map layer.
		/// </summary>
		/// <param name="layer">The layer.</param>
		void BeforeRenderLayer(IMapLayer layer);

		/// <summary>
		/// Called after rendering map layer.
		/// </summary>
		/// <param name="layer">The layer.</param>
		void AfterRenderLayer(IMapLayer layer);

		/// <summary>
		/// Called before rendering vector item.
		/// </summary>
		/// <param name="item"></param>
		void BeforeRenderVector(VectorItem item);

		/// <summary>
		/// Called after rendering vector item.
		/// </summary>
		/// <param name="item"></param>
		void AfterRenderVector(VectorItem item);

		/// <summary>
		/// Called before rendering legend.
		/// </summary>
		/// <param name="legend">The legend.</param>
		void BeforeRenderLegend(MapLegend legend);

		/// <summary>
		/// Called after rendering legend.
		/// </summary>
		/// <param name="legend">The legend.</param>
		void AfterRenderLegend(MapLegend legend);

		/// <summary>
		/// Renders map tiles.
		/// </summary>
		/// <param name="tiles">Tiles and its bounds.</param>
		void RenderTiles(IList<TileItem> tiles);

		/// <summary>
		/// Renders polygon.
		/// </summary>
		/// <param name="vectorPolygon">The polygon.</param>
		void RenderPolygon(VectorPolygon vectorPolygon);

		/// <summary>
		/// Renders polyline.
		/// </summary>
		/// <param name="vectorPolyline">The polyline.</param>
		void RenderPolyline(VectorPolyline vectorPolyline);

		/// <summary>
		/// Renders placemark marker.
		/// </summary>
		/// <param name="vectorPlacemark">The placemark.</param>
		/// <param name="pointIndex">The placemark point index.</param>
		void RenderPlacemarkMarker(VectorPlacemark vectorPlacemark, int pointIndex);

		/// <summary>
		/// Renders placemark label.
		/// </summary>
		/// <param name="vectorPlacemark">The placemark.</param>
		/// <param name="pointIndex">The placemark point index.</param>
		void RenderPlacemarkLabel(VectorPlacemark vectorPlacemark, int pointIndex);

		/// <summary>
		/// Renders legend marker.
		/// </summary>
		/// <param name="legendItem">The legend item.</param>
		/// <param name="bounds">The bounds.</param>
		void RenderLegendMarker(MapLegendItem legendItem, Rect bounds);

		/// <summary>
		/// Renders string.
		/// </summary>
		/// <param name="s">The string.</param>
		/// <param name="style">The style.</param>
		/// <param name="bounds">The bounds.</param>
		void DrawString(string s, IMapStyle style, Rect bounds);

		/// <summary>
		/// Gets the placemark shape bounds.
		/// </summary>
		/// <param name="markerBounds">The bounds.</param>
		Rect GetPlacemarkShapeBounds(VectorPlacemark vectorPlacemark, Rect markerBounds);

		/// <summary>
		/// Gets the placemark label size.
		/// </summary>
		/// <param name="vectorPlacemark">The placemark.</param>
		Size GetPlacemarkLabelSize(VectorPlacemark vectorPlacemark);

		/// <summary>
		/// Gets legend marker size.
		/// </summary>
		/// <param name="legendItem">The legend item.</param>
		Size GetLegendMarkerSize(MapLegendItem legendItem);

		/// <summary>
		/// Measures a string.
		/// </summary>
		/// <param name="text">The string to measure.</param>
		/// <param name="width">The width.</param>
		/// <param name="style">The style.</param>
		Size MeasureString(string text, double width, IMapStyle style);

		/// <summary>
		/// Gets polyline width.
		/// </summary>
		/// <param name="polyline">The polyline.</param>
		double GetPolylineWidth(VectorPolyline polyline);

		/// <summary>
		/// Checks whether the placemark is placed at the specified point.
		/// </summary>
		bool HitTestPlacemark(VectorPlacemark placemark, Point point);
	}
}
