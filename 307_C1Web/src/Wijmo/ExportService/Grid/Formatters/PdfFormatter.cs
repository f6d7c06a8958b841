/*
 * Grid formatter for PDF output: it advertises only the PDF media type and gives the base
 * ExportFormatter a new PdfExporter on each call.
 */
namespace C1.Web.Wijmo.ExportService.Grid.Formatters
{
	using System.Net.Http.Headers;

	using Exporters;
	using Models;

	using C1.Web.Wijmo.ExportService.Formatters;
	using C1.Web.Wijmo.ExportService.Models;

	internal class PdfFormatter : ExportFormatter<Models.Grid, PdfExporter>
	{
		public PdfFormatter()
		{
			// Add the supported media type
			SupportedMediaTypes.Add(new MediaTypeHeaderValue(ExportFileType.Pdf.ToMediaType()));
		}

		internal override PdfExporter CreateExport() => new PdfExporter();
	}
}
