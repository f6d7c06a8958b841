/*
 * Turns a hit-test result into caret coordinates: a leading-edge hit uses bounds corners B and A,
 * and a trailing-edge hit uses C and D.
 */
using GrapeCity.Documents.Drawing;

namespace GrapeCity.Documents.Pdf.TextMap 
{
    static class HitTestInfoExt
    {
        public static C1.Xaml.Document.C1CaretCoords GetCaretCoords(this HitTestInfo hti)
        {
            if(hti.Pos.IsTrailing == false)
            {
                return new C1.Xaml.Document.C1CaretCoords(hti.Bounds.B.ToC1Point(), hti.Bounds.A.ToC1Point());
            } 
            else
            {
                return new C1.Xaml.Document.C1CaretCoords(hti.Bounds.C.ToC1Point(), hti.Bounds.D.ToC1Point());
            }
        }
    }
}
