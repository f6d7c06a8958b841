/*
 * Base classes for colour spaces built from a PDF array through Read; the Ex variant also stores a
 * settable OldObjID.
 */
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Graphics.ColorSpaces
{
    internal abstract class SpecialColorSpace: ColorSpace
    {
        internal abstract bool Read(EldeRaDocument doc, IPdfArrayHolder pah);
    }

    internal abstract class SpecialColorSpaceEx: SpecialColorSpace
    {
        private PdfObjID _oldObjID;

        internal override PdfObjID OldObjID
        {
            get { return _oldObjID; }
            set { _oldObjID = value; }
        }
    }
}
