// Written from its callers (HtmlFilter.ExportProvider names ExportProvider.HtmlExportProvider; the providers of the other
// formats show its shape): the HTML export format, its name, file extension, filter and options dialog. No part holds it.
namespace C1.Win.BeldaTor.Export
{
    public class HtmlExportProvider : ExportProvider
    {
        public override ExportFilter NewExporter()
        {
            return new HtmlFilter();
        }

        public override string DefaultExtension => "html";

        public override string FormatName => Strings.ExportHtml;

        public override System.Type OptionsFormClass => typeof(HtmlOptionsForm);

        public override DocumentInfoFields SupportedDocumentInfoFields => DocumentInfoFields.Title;
    }
}
