using System;
using System.Drawing.Design;
using C1.Web.Wijmo.Controls.C1Maps;


namespace C1.Web.Wijmo.Controls.Design.C1Maps
{
	/// <summary>
	/// Provides an editor for choosing Layers.
	/// </summary>
	public class C1LayersEditor : System.ComponentModel.Design.CollectionEditor
	{
		private readonly Type[] _types;

		/// <summary>
		/// Create wijmo C1LayersEditor to customize Layers
		/// </summary>
		/// <param name="type">
		/// Type of C1Layers.
		/// </param>
		public C1LayersEditor(Type type)
			: base(type)
		{
			// Only these four layer types can be added from the editor.
			_types = new Type[] { typeof(C1VectorLayer), typeof(C1ItemsLayer), typeof(C1VirtualLayer), typeof(C1CustomLayer) };
		}

		/// <summary>
		/// The same array is returned on every call. Its order is the order of the Add drop-down,
		/// and the first entry is what the plain Add button creates.
		/// </summary>
		protected override Type[] CreateNewItemTypes()
		{
			return _types;
		}

		protected override string GetDisplayText(object value)
		{
			var layer = value as C1Layer;
			if (layer == null)
			{
				return base.GetDisplayText(value);
			}

			// Shows the layer's Type followed by " Layer". Items that are not a C1Layer keep the
			// default text.
			return layer.Type + " Layer";
		}
	}


	/// <summary>
	/// Provides an editor for choosing Items in VectorLayer.
	/// </summary>
	public class C1VectorItemsEditor : System.ComponentModel.Design.CollectionEditor
	{
		private readonly Type[] _types;

		/// <summary>
		/// Create wijmo C1VectorItemsEditor to customize VectorLayer.
		/// </summary>
		/// <param name="type">
		/// Type of C1VectorItems.
		/// </param>
		public C1VectorItemsEditor(Type type)
			: base(type)
		{
			// Only placemarks, polylines and polygons can be added to a vector layer.
			_types = new Type[] { typeof(C1VectorPlacemark), typeof(C1VectorPolyline), typeof(C1VectorPolygon) };
		}

		protected override Type[] CreateNewItemTypes()
		{
			return _types;
		}

		protected override string GetDisplayText(object value)
		{
			var item = value as C1VectorItemBase;
			if (item == null)
			{
				return base.GetDisplayText(value);
			}

			return item.Type.ToString();
		}
	}


	/// <summary>
	/// Provides an editor for choosing Features in GeoJsonLayer.
	/// </summary>
	public class GeoJsonFeaturesEditor : System.ComponentModel.Design.CollectionEditor
	{
		private readonly Type[] _types;

		/// <summary>
		/// Create wijmo GeoJsonFeaturesEditor to customize GeoJsonLayer.
		/// </summary>
		/// <param name="type">
		/// Type of GeoJsonFeatures.
		/// </param>
		public GeoJsonFeaturesEditor(Type type)
			: base(type)
		{
			_types = new Type[] { typeof(GeoJson.PointFeature), typeof(GeoJson.MultiPointFeature), typeof(GeoJson.LineStringFeature), typeof(GeoJson.MultiLineStringFeature), typeof(GeoJson.PolygonFeature), typeof(GeoJson.MultiPolygonFeature), typeof(GeoJson.GeometryCollectionFeature) };
		}

		protected override Type[] CreateNewItemTypes()
		{
			return _types;
		}

		protected override string GetDisplayText(object value)
		{
			var feature = value as GeoJson.Feature;
			if (feature == null)
			{
				return base.GetDisplayText(value);
			}

			// Uses the runtime class name, so each feature subclass shows its own name.
			var s = feature.GetType().Name;

			// A null or empty FeatureId shows the bare name. Otherwise the id is appended, e.g.
			// "PointFeature(a1)".
			if (!string.IsNullOrEmpty(feature.FeatureId))
			{
				s += "(" + feature.FeatureId + ")";
			}
			return s;
		}
	}

	/// <summary>
	/// Provides an editor for choosing Geometry in GeoJsonFeature.
	/// </summary>
	public class GeoJsonGeometriesEditor : System.ComponentModel.Design.CollectionEditor
	{
		private readonly Type[] _types;

		/// <summary>
		/// Create wijmo GeoJsonGeometriesEditor to customize GeoJsonFeature.
		/// </summary>
		/// <param name="type">
		/// Type of GeoJsonFeature.
		/// </param>
		public GeoJsonGeometriesEditor(Type type)
			: base(type)
		{
			// The seven GeoJSON geometry kinds, in the same order as their feature counterparts in
			// GeoJsonFeaturesEditor.
			_types = new Type[] { typeof(GeoJson.Point), typeof(GeoJson.MultiPoint), typeof(GeoJson.LineString), typeof(GeoJson.MultiLineString), typeof(GeoJson.Polygon), typeof(GeoJson.MultiPolygon), typeof(GeoJson.GeometryCollection) };
		}

		protected override Type[] CreateNewItemTypes()
		{
			return _types;
		}

		protected override string GetDisplayText(object value)
		{
			var geometry = value as GeoJson.GeometryObject;
			if (geometry == null)
			{
				return base.GetDisplayText(value);
			}

			return geometry.Type;
		}
	}
}
