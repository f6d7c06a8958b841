/*
 * Adapts a C1PrintDocument for preview: IsOutdated pushes the preview's name and page settings
 * into the document, and Refresh copies them back the other way.
 */
using C1.FenleVel;

internal class PrintDocumentSource : PreviewPrintDocument
{
    private C1PrintDocument document;
    public PrintDocumentSource(C1PrintDocument document)
    {
        this.document = document;
    }

    protected override C1PrintDocument Document
    {
        get { return this.document; }
    }

    protected override bool IsRebuildRequired()
    {
        return false;
    }

    protected override void RebuildPages()
    {
        // Only reflowable documents are regenerated; other documents keep their existing pages.
        if (this.SourceDocument.Reflowable == true)
        {
            this.SourceDocument.Generate();
        }
    }

    public override bool IsOutdated()
    {
        this.SourceDocument.DocumentInfo.Title = this.DocumentName;

        var defauts = this.SourceDocument.PageLayout.PageSettings.ToPageSettings(this.SourceDocument, this.DefaultPageSettings.PrinterSettings);
        // Only bounds and margins count as a change, and they are compared before AssignFrom
        // overwrites the document's settings.
        var changed = defauts.Bounds != this.DefaultPageSettings.Bounds
            || defauts.Margins != this.DefaultPageSettings.Margins;

        // The preview's settings are copied into the document even when nothing changed.
        this.SourceDocument.PageLayout.PageSettings.AssignFrom(this.DefaultPageSettings);

        return changed;
    }

    public override void Refresh()
    {
        this.DocumentName = this.SourceDocument.DocumentInfo.Title;

        // The current printer settings are passed through so that only the page layout is
        // refreshed.
        this.DefaultPageSettings = this.SourceDocument.PageLayout.PageSettings.ToPageSettings(this.SourceDocument, this.DefaultPageSettings.PrinterSettings);
    }

    public C1PrintDocument SourceDocument
    {
        get { return this.document; }
    }
}
