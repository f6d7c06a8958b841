/*
 * Map layers nested in C1Mapper keep their items in observable collections built at runtime for C1
 * Maps types that DynLoader resolves, and bind each collection as the ItemsSource of the inherited
 * _vectorLayer. Points and lines layers add items one at a time, report the geographic points they
 * cover through GeoPoints, and empty their collection through ClearMarks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Maps;
using System.IO.Compression;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace C1.TalleRen.CustomFields.Maps
{
    public partial class C1Mapper : UserControl
    {

        #region nested classes
        partial class PointsMapsLayer : VectorLayer
        {
            public PointsMapsLayer(LayerBase owner) : base(owner)
            {
                // The placemark type is only known at runtime, so the generic collection type is
                // closed over it by reflection and created with Activator; binding it as
                // ItemsSource lets later adds and clears reach the layer.
                var obColl = typeof(ObservableCollection<>).MakeGenericType(DynLoader.GetC1MapsType("C1.WPF.Maps.C1VectorPlacemark"));
                _marks = Activator.CreateInstance(obColl);
                _vectorLayer.ItemsSource = _marks;
            }

            public void AddMark(object mark)
            {
                _marks.Add(mark);
            }

            public override IEnumerable<Point> GeoPoints
            {
                get
                {
                    // Enumerated lazily, so each read reflects the current placemarks, one
                    // GeoPoint per placemark.
                    foreach (var mark in _marks)
                    {
                        Point geoPoint = mark.GeoPoint;
                        yield return geoPoint;
                    }
                }
            }

            public override void ClearMarks()
            {
                _marks.Clear();
            }
        }

        class LinesMapsLayer : VectorLayer
        {
            private dynamic _lines;
            public LinesMapsLayer(LayerBase owner) : base(owner)
            {
                var obColl = typeof(ObservableCollection<>).MakeGenericType(DynLoader.GetC1MapsType("C1.WPF.Maps.C1VectorPolyline"));
                _lines = Activator.CreateInstance(obColl);
                _vectorLayer.ItemsSource = _lines;
            }

            public void AddLine(object line)
            {
                _lines.Add(line);
            }

            public override IEnumerable<Point> GeoPoints
            {
                get
                {
                    // Flattens every polyline's vertices into one sequence: two lines of 3 and 4
                    // points yield 7 points.
                    foreach (var line in _lines)
                    {
                        foreach (Point p in line.Points)
                            yield return (Point)p;
                    }
                }
            }

            public override void ClearMarks()
            {
                _lines.Clear();
            }
        }

        partial class KmlMapsLayer : VectorLayer
        {
            /// <summary>
            /// Rect.Empty starts the bounds with no area covered.
            /// </summary>
            Rect _bounds = Rect.Empty;
            public KmlMapsLayer(LayerBase owner) : base(owner)
            {
            }
        }
        #endregion
    }
}
