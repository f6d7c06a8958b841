/*
 * Pairs a point with a timestamp, both set by the constructor.
 */
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    internal class PointSnap
    {
        public long TimeStamp;
        public Point Point;

        public PointSnap(Point point, long timeStamp)
        {
            TimeStamp = timeStamp;
            Point = point;
        }
    }
}
