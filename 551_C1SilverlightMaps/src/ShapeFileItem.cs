/*
 * Turns one parsed polyline or polygon record into map vector items, one per part. The record is
 * held as a flat point list plus the start index of each part. Read walks Parts in order and hands
 * each index range to GetPoints. The polygon type reuses the polyline fields and changes only
 * which vector item it creates and how a range is copied, closing each ring.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;

namespace C1.Silverlight.Maps
{
    /// <summary>
    /// Box, NumParts and NumPoints are filled by the reader from the record body; Read itself uses
    /// only Parts and Points.
    /// </summary>
    internal class ShapePolyline : ShapeElement
    {
        public ShapeBox Box;
        public Int32 NumParts;
        public Int32 NumPoints;
        public List<Int32> Parts;
        public List<Point> Points;
        public ShapePolyline()
        {
            Box = new ShapeBox();
            Parts = new List<int>();
            Points = new List<Point>();
        }

        public override List<C1VectorItemBase> Read()
        {
            List<C1VectorItemBase> list = new List<C1VectorItemBase>();
            int count = 0;
            int end = 0;
            // Each part ends where the next one starts, and the last part ends at Points.Count;
            // for Parts [0, 5] and 9 points this gives the ranges [0, 5) and [5, 9).
            foreach(var start in Parts)
            {
                if(count+1 < Parts.Count)
                {
                    end = Parts[count + 1];
                }
                else
                {
                    end = Points.Count;
                }
                C1VectorPolyline vector = new C1VectorPolyline();
                vector.Points = this.GetPoints(Points, start, end);
                list.Add(vector);
                count += 1;
            }
            return list;
        }

        public override PointCollection GetPoints(List<Point> points, int start, int end)
        {
 	        var collections = new PointCollection();
            // Indices below zero and at or past the end of the list are skipped, so an
            // out-of-range part offset yields fewer points instead of an exception.
            for (int i = start; i < points.Count && i < end; i++)
            {
                if (i >= 0)
                {
                    collections.Add(points[i]);
                }
            }
            return collections;
        }
    }

    internal class ShapePolygon : ShapePolyline
    {
        public ShapePolygon()
        {
        }

        public override List<C1VectorItemBase> Read()
        {
            List<C1VectorItemBase> list = new List<C1VectorItemBase>();
            int count = 0;
            int end = 0;
            foreach (var start in Parts)
            {
                if (count + 1 < Parts.Count)
                {
                    end = Parts[count + 1];
                }
                else
                {
                    end = Points.Count;
                }
                C1VectorPolygon vector = new C1VectorPolygon();
                vector.Points = this.GetPoints(Points, start, end);
                list.Add(vector);
                count += 1;
            }
            return list;
        }

        public override PointCollection GetPoints(List<Point> points, int start, int end)
        {
            var collections = new PointCollection();
            for (int i = start; i < points.Count && i < end; i++)
            {
                collections.Add(points[i]);
                // On the last index of the range, the first point is appended again unless it
                // already equals the last one, so the ring comes out closed; for example, A, B, C
                // becomes A, B, C, A.
                if (i == end - 1 && (points[i].X != points[start].X || points[i].Y != points[start].Y))
                {
                    collections.Add(points[start]);
                }
            }
            return collections;
        }
    }
}
