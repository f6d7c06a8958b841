// In no part: the steps of the document's generation that a derived document takes part in, written from their
// caller (155's FendaRioPrintDocument, the RDL report's document: OnPageConfigure gives a page its own header and
// footer areas, CustomMethod fills them once the body is laid out, OnDocumentEnded). The document runs its
// PageConfigureScript, DocumentStartingScript and DocumentEndedScript there (OnDocumentStarting, from 106's
// SampleC1PrintDocument, which overrides it). The generation (src/FenleVel) calls ConfigurePage as it adds
// a page, CustomMethod and OnDocumentEnded when the body is laid out.
namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>Whether the layout the last page was configured with is the current page layout.</summary>
        private bool _pageConfigured;

        /// <summary>Called as a page is added, before it is laid out: runs the PageConfigureScript on the page and
        /// returns the layout the page takes over the default, or null for the layout the document gives it.</summary>
        protected virtual PageLayout OnPageConfigure(C1Page page)
        {
            if (!string.IsNullOrEmpty(_pageConfigureScript))
                ScriptEngine.Execute(_pageConfigureScript, page);
            return null;
        }

        /// <summary>Called once the body is laid out on its pages, before the document ends (a derived document
        /// completes its pages there); nothing for a plain document.</summary>
        protected virtual void CustomMethod()
        {
        }

        /// <summary>Called when the making of the document ends: runs the DocumentEndedScript and raises
        /// DocumentEnded.</summary>
        protected virtual void OnDocumentEnded()
        {
            if (!string.IsNullOrEmpty(_documentEndedScript))
                ScriptEngine.Execute(_documentEndedScript, this);
            if (_documentEnded != null)
                _documentEnded(this, System.EventArgs.Empty);
        }

        /// <summary>Called when the making of the document starts (Generate, StartDoc), its page layout set and
        /// before its first page: runs the DocumentStartingScript and raises DocumentStarting (106's
        /// SampleC1PrintDocument turns its watermark to the page's diagonal there).</summary>
        protected virtual void OnDocumentStarting()
        {
            if (!string.IsNullOrEmpty(_documentStartingScript))
                ScriptEngine.Execute(_documentStartingScript, this);
            if (_documentStarting != null)
                _documentStarting(this, System.EventArgs.Empty);
        }

        /// <summary>Makes the layout OnPageConfigure gives the new page the current page layout (merged over the
        /// default layout); after a configured page, a page given none goes back to the document's own layout.</summary>
        internal void ConfigurePage(C1Page page)
        {
            PageLayout layout = OnPageConfigure(page);
            if (layout != null)
            {
                m_ca(layout, null);
                _pageConfigured = true;
            }
            else if (_pageConfigured)
            {
                m_ca(null, null);
                _pageConfigured = false;
            }
        }

        /// <summary>The end of a generation: each page told the count of pages (which its [PageCount] tag shows; a
        /// report sets its own afterwards), the derived document's completion, then the document's end.</summary>
        private void FinishGeneration()
        {
            _pageConfigured = false;
            foreach (C1Page page in Pages)
                page.PageCountInt = Pages.Count;
            CustomMethod();
            OnDocumentEnded();
        }
    }
}
