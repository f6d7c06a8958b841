// Written for this build from its callers (291_C1XamlPdf's element renderer): converts the element tree's
// device-independent pixels (1/96 inch) to the document's points (1/72 inch). No part holds it.
using Windows.Foundation;

namespace C1.Xaml.Pdf
{
    internal static class PointsExtensions
    {
        internal static double ToPoints(this double pixels)
        {
            return TorveRexDocumentBase.ToPoints(pixels);
        }

        internal static Rect ToPoints(this Rect rc)
        {
            return new Rect(rc.X.ToPoints(), rc.Y.ToPoints(), rc.Width.ToPoints(), rc.Height.ToPoints());
        }
    }
}
