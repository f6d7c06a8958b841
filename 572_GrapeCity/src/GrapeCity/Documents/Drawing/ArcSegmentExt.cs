/*
 * Converts the drawing layer's arc segment into the C1 utility arc segment that the path sink
 * takes, sending point and size through their extension helpers.
 */
using C1.Xaml.Document.Util;
using Windows.Foundation;

namespace GrapeCity.Documents.Drawing
{
    internal static class ArcSegmentExt
    {
        public static C1.Xaml.Document.Util.ArcSegment ToC1ArcSegment(this ArcSegment arc)
        {
            return new C1.Xaml.Document.Util.ArcSegment()
            {
                ArcSize = (C1.Xaml.Document.Util.ArcSize)arc.ArcSize,
                Point = arc.Point.ToC1Point(),
                RotationAngle = arc.RotationAngle,
                Size = arc.Size.ToC1Size(),
                SweepDirection = (C1.Xaml.Document.Util.SweepDirection)arc.SweepDirection
            };
        }
    }
}
