/*
 * Holds a FeatureCollection's features in a list that is created once and cannot be replaced.
 */
using System.Collections.Generic;

internal class FeatureCollectionObject : GeoJsonObject
{
    public List<FeatureObject> Features
    {
        get { return _coords; }
    }

    private List<FeatureObject> _coords = new List<FeatureObject>();
}
