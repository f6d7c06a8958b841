/*
 * Converts map vector items into FlexMap vector items. The static Convert drops hidden items and
 * items with no geometry, then sends each one by its Type to a new converter subclass. That
 * subclass creates the matching FlexMap item and copies the shared properties through
 * ApplyProperties. Last, the owning layer's opacity is set on the result.
 */
using C1.FlexMap;

namespace C1.Win.Map.Rendering
{
	internal abstract class VectorItemConverter
	{
		public abstract C1.FlexMap.VectorItem Convert(VectorItem element);

		/// <summary>
		/// Copies the properties shared by every item kind, and stores the source item in Tag as a
		/// back-reference.
		/// </summary>
		protected virtual void ApplyProperties(VectorItem element, C1.FlexMap.VectorItem flexItem)
		{
			flexItem.Visible = element.Visible;
			flexItem.Track = element.Track;
			flexItem.Geometry = element.Geometry;
			flexItem.Style = element.Style;
			flexItem.Tag = element;
		}

		public static C1.FlexMap.VectorItem Convert(VectorItem element, VectorLayerBase layer)
		{
			// Returns null for hidden items and for null or empty geometry, so callers must skip
			// null results.
			if (!element.Visible || element.Geometry == null || element.Geometry.IsEmpty)
				return null;

			C1.FlexMap.VectorItem flexItem = CreateFlexItem(element);
			if (flexItem == null)
				return null;

			// The layer's opacity is applied to each item, replacing any opacity the item might
			// otherwise carry.
			flexItem.Opacity = layer.Opacity;

			return flexItem;
		}

		private static C1.FlexMap.VectorItem CreateFlexItem(VectorItem element)
		{
			switch (element.Type)
			{
				case VectorType.Placemark:
					return new VectorPlacemarkConverter().Convert(element);
				case VectorType.Polyline:
					return new VectorPolylineConverter().Convert(element);
				case VectorType.Polygon:
					return new VectorPolygonConverter().Convert(element);
			}
			// Any type other than the three handled above gives null, and its item is dropped.
			return null;
		}
	}

	internal class VectorPlacemarkConverter : VectorItemConverter
	{
		public override C1.FlexMap.VectorItem Convert(VectorItem element)
		{
			// If an element's Type says Placemark but the object is not a VectorPlacemark, this
			// cast throws InvalidCastException.
			VectorPlacemark placemark = (VectorPlacemark)element;
			var flexPlacemark = new C1.FlexMap.VectorPlacemark();
			ApplyProperties(element, flexPlacemark);
			// A default Lod is not copied, so the FlexMap placemark keeps its own default.
			if (!placemark.Lod.IsDefault)
				flexPlacemark.Lod = placemark.Lod;

			ApplyMarkerProperties(placemark.Marker, flexPlacemark);
			flexPlacemark.LabelWidth = placemark.LabelWidth;
			flexPlacemark.LabelStyle = placemark.LabelStyle;

			return flexPlacemark;
		}

		private void ApplyMarkerProperties(Marker marker, C1.FlexMap.VectorPlacemark flexPlacemark)
		{
			// Without a marker, ShowLabel, the label text and the marker shape are all left unset.
			if (marker == null)
				return;

			flexPlacemark.ShowLabel = true;
			flexPlacemark.LabelPosition = marker.LabelPosition;
			flexPlacemark.Label = marker.Caption;

			// An existing marker is reused, and one is created only when missing.
			if (flexPlacemark.Marker == null)
				flexPlacemark.Marker = new C1.FlexMap.MapMarker();

			flexPlacemark.Marker.MarkerShape = marker.Shape;
			flexPlacemark.Marker.Size = (C1.Win.Interop.Size)marker.Size;
			flexPlacemark.Marker.CustomShape = marker.CustomShape;
		}
	}

	internal class VectorPolylineConverter : VectorItemConverter
	{
		public override C1.FlexMap.VectorItem Convert(VectorItem element)
		{
			var flexPolyline = new C1.FlexMap.VectorPolyline();
			ApplyProperties(element, flexPolyline);
			return flexPolyline;
		}
	}

	internal class VectorPolygonConverter : VectorItemConverter
	{
		public override C1.FlexMap.VectorItem Convert(VectorItem element)
		{
			var flexPolygon = new C1.FlexMap.VectorPolygon();
			ApplyProperties(element, flexPolygon);
			return flexPolygon;
		}
	}
}
