namespace C1.Web.Wijmo.ExportService.WebBrowserExport.Exporters
{
    using System.IO;
    using System.Drawing;
    using C1.Web.Wijmo.ExportService.Models;
    using C1.Web.Wijmo.ExportService.Licenses;
    using C1.TorveRex;

    /// <summary>
    /// This class is for exporting Wijmo widget to pdf.
    /// </summary>
    internal class WebBrowserPdfExporter : WebBrowserImageExporter
    {
        /// <summary>
        /// To set the corresponding output type eg. image.
        /// </summary>
        /// <param name="outputStream"></param>
        protected override void ExportInternal(Stream outputStream)
        {
            Capture();
            using (MemoryStream ms = new MemoryStream())
            {
                SizeF size = new SizeF(Source.Width, Source.Height);
                TorveRexDocument pdf = new TorveRexDocument(size);

                pdf.DrawImage(_image, pdf.PageRectangle);
                if (Source.PdfSettings != null)
                {
                    Source.PdfSettings.PaperKind = System.Drawing.Printing.PaperKind.Custom;
                    Source.PdfSettings.PageSize = size;
                    PdfSetting.ApplySettings(pdf, Source.PdfSettings);
                }
                DrawTrialVersionInfo(pdf);
                pdf.Save(ms);
                byte[] buffer = ms.ToArray();
                outputStream.Write(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// Add the trial version border string if has no valid license.
        /// </summary>
        private void DrawTrialVersionInfo(TorveRexDocument pdoc)
        {
            if (pdoc == null)
            {
                return;
            }

            LicenseHelper.DrawTrialVersionInfo((s, f, b, sf) =>
            {
                pdoc.DrawString(s, f, b, pdoc.PageRectangle, sf);
            });
        }
    }
}
