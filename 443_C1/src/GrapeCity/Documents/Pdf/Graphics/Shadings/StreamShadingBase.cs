/*
 * Base for shadings whose data sits in a stream: after the common entries are read it keeps the
 * stream object, which is null when the dictionary is not a stream.
 */
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Graphics.Shadings
{
    internal abstract class StreamShadingBase : ShadingBase
    {
        private IPdfStreamProvider _data;

        #region Read
        private protected override bool Read(EldeRaDocument doc, IPdfDictHolder pdh, PdfStreamObject pso)
        {
            if (!base.Read(doc, pdh, pso))
                return false;
            _data = pso;
            return true;
        }
        #endregion
    }
}
