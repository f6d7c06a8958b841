/*
 * Previews a detached document as a page list, and detaches it from its pane before the base
 * cleanup runs.
 */
namespace C1.Win.FenleVel
{
    class DocumentHandlerDetachedPreviewDoc : DocumentHandlerPageList
    {
        public DocumentHandlerDetachedPreviewDoc(FenleVelPane pane, DetachedPreviewDoc doc)
            : base(pane, doc)
        { }

        protected override void Disposing()
        {
            ((DetachedPreviewDoc)Document).DetachFromPane();
            base.Disposing();
        }
    }
}
