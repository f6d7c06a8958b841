// In no part under C1.FenleVel: a page's count set by a report's layout once all pages stand (155's report Layout
// and RDL report), without the page-changed notice PageCount raises; a page drawn into a metafile by 519's page
// drawing parameters (the multi-document handlers, the PDF filter, the document).
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace C1.FenleVel
{
    public partial class C1Page
    {
        internal int PageCountInt
        {
            get { return _pageCount; }
            set { _pageCount = value; }
        }

        /// <summary>The page as a metafile made on <paramref name="referenceGraphics"/>: of the parameters' EMF
        /// type (the document's where they name none), whitened, with the input controls and smoothing they ask.</summary>
        public Metafile AsMetafile(Graphics referenceGraphics, PageDrawParams drawParams)
        {
            EmfType emfType = drawParams.EmfType ?? Document.EmfType;
            return AsMetafile(referenceGraphics, emfType, drawParams.Whiten, drawParams.RenderInputControls, drawParams.SmoothingMode ?? SmoothingMode.Default);
        }
    }
}
