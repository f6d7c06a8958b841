/*
 * Builds per-page header and footer areas while a report is printed. For each page it creates
 * RenderArea objects sized from the report's page header and footer heights. It registers them as
 * additional objects and records their indexes in a PageRec keyed by the page ID. CustomMethod
 * then lets the report resolve those headers and footers, but only when the report asks for page
 * headers and footers to be rendered.
 */
using C1.FenleVel;

namespace C1.FendaRio.Rdl2008
{
    internal class FendaRioPrintDocument : FendaRioPrintDocumentBase
    {
        public FendaRioPrintDocument()
        {
        }

        public FendaRioPrintDocument(FendaRioReport owner)
            : base(owner)
        {
        }

        protected override void OnDocumentEnded()
        {
            base.OnDocumentEnded();
        }

        protected override PageLayout OnPageConfigure(C1Page page)
        {
            FendaRioReport.PageRec pageRec = new FendaRioReport.PageRec();
            // -1 marks a missing header or footer in the record.
            pageRec.HeaderIndex = -1;
            pageRec.FooterIndex = -1;
            RenderArea header = null;
            RenderArea footer = null;
            if (!ReportSize.IsNullOrEmpty(Owner.Page.PageHeader.Height))
            {
                header = new RenderArea(Owner.Doc);
                header.Height = (Unit)Owner.Page.PageHeader.Height;
                pageRec.HeaderIndex = AddAdditionalObject(header);
            }
            if (!ReportSize.IsNullOrEmpty(Owner.Page.PageFooter.Height))
            {
                footer = new RenderArea(Owner.Doc);
                footer.Height = (Unit)Owner.Page.PageFooter.Height;
                pageRec.FooterIndex = AddAdditionalObject(footer);
            }
            // A PageRec is stored and a layout returned only when the page has a header or a
            // footer. Otherwise null is returned and no record is kept for that page.
            if (header != null || footer != null)
            {
                Owner.PageRecs.Add(page.ID, pageRec);
                return new PageLayout { PageHeader = header, PageFooter = footer };
            }
            return null;
        }

        protected override void CustomMethod()
        {
            if (Owner.RenderPageHeadersFooters)
            {
                Owner.ResolvePagesHeaderFooter();
            }
        }

        public new FendaRioReport Owner
        {
            get { return (FendaRioReport)base.Owner; }
        }
    }
}
