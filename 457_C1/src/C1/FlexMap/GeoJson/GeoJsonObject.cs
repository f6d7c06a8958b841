/*
 * Typed GeoJSON object model that _GeoJsonObject.ConvertToTypedGeoJson builds. Every object
 * carries the raw properties dictionary, and a feature holds one geometry. The collections expose
 * lists that are created once and filled in place.
 */
using System.Collections.Generic;

namespace C1.FlexMap.GeoJson
{
	internal abstract class GeoJsonObject
	{
		public Dictionary<string, object> Properties;
	}

	internal class Feature : GeoJsonObject
	{
		public Geometry Geometry { get; set; }
	}

	internal class FeatureCollection : GeoJsonObject
	{
		List<Feature> features = new List<Feature>();
		public List<Feature> Features
		{
			get
			{
				return features;
			}
		}
	}

	internal class GeometryCollection : Geometry
	{
		List<Geometry> geometries = new List<Geometry>();
		public List<Geometry> Geometries
		{
			get
			{
				return geometries;
			}
		}
	}
}
