// In no part: 519's DocumentHandler.LoadPrintDocument ties each document a multi-document loads to the
// multi-document's shared page finalizer (doc.PageFinalizer = MultiDocument.Finalizer). No part reads it yet; the
// finalizer is the multi-document's one object that its documents share, and names the multi-document they belong
// to. Written from that caller.
namespace C1.FenleVel
{
    /// <summary>The object a multi-document's documents share for the last pass over their pages.</summary>
    internal sealed class PageFinalizer
    {
        private readonly C1MultiDocument _multiDocument;

        internal PageFinalizer(C1MultiDocument multiDocument)
        {
            _multiDocument = multiDocument;
        }

        /// <summary>The multi-document whose documents share this finalizer.</summary>
        internal C1MultiDocument MultiDocument
        {
            get { return _multiDocument; }
        }
    }

    public partial class C1MultiDocument
    {
        private PageFinalizer _finalizer;

        /// <summary>The multi-document's one page finalizer, made on first use.</summary>
        internal PageFinalizer Finalizer
        {
            get
            {
                if (_finalizer == null)
                    _finalizer = new PageFinalizer(this);
                return _finalizer;
            }
        }
    }

    public partial class C1PrintDocument
    {
        /// <summary>The finalizer of the multi-document that loaded the document; null for a document of its own.</summary>
        internal PageFinalizer PageFinalizer { get; set; }
    }
}
