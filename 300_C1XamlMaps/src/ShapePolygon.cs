/*
 * Turns a parsed polygon record into map polygons. Read splits the flat point list at each part's
 * start index and builds one C1VectorPolygon per part. GetPoints copies that part's slice and
 * appends the slice's first point when the slice does not already end on it, so each ring comes
 * out closed.
 */
namespace C1.Xaml.Maps
{
    using Windows.Foundation;
    using Windows.UI.Xaml.Media;
    using System.Collections.Generic;

    internal class ShapePolygon : ShapePolyline
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShapePolygon"/> class.
        /// </summary>
        public ShapePolygon()
            : base()
        {
            
        }

        /// <summary>
        /// Reads this instance.
        /// </summary>
        /// <returns></returns>
        public override List<C1VectorItemBase> Read()
        {
            List<C1VectorItemBase> resultList = new List<C1VectorItemBase>();

            int i = 0;
            int next = 0;
            foreach (int part in this.Parts)
            {
                // A part runs up to the next part's start index, or to the end of Points for the
                // last part; with Parts [0, 5] and 9 points, the rings are indices 0–4 and 5–8.
                if (i + 1 < this.Parts.Count)
                    next = this.Parts[i + 1];
                else
                    next = this.Points.Count;

                C1VectorPolygon vector = new C1VectorPolygon();

                vector.Points = this.GetPoints(Points, part, next);
                resultList.Add(vector);

                i++;
            }

            return resultList;
        }

        /// <summary>
        ///  Gets the points.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        /// <returns>PointCollection.</returns>
        public override PointCollection GetPoints(List<Point> points, int start, int end)
        {
            PointCollection results = new PointCollection();
            int first = System.Math.Max(start, 0);
            // Indices are bounded by both end and the list length, so if end exceeds the point
            // count, index end - 1 is never reached and no closing point is added.
            for (int i = first; i < points.Count && i < end; i++)
            {
                results.Add(points[i]);
                if (i == (end - 1))
                {
                    Point current = points[i];
                    Point start_point = points[first];
                    if (current.X != start_point.X || current.Y != start_point.Y)
                        results.Add(start_point);
                }
            }
            return results;
        }
    }
}
