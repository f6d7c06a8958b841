/*
 * Registers the grid formatter for spreadsheet output: it accepts CSV, XLS and XLSX media types
 * and gives the base ExportFormatter an ExcelExporter.
 */
namespace C1.Web.Wijmo.ExportService.Grid.Formatters
{
	using System.Net.Http.Headers;

	using Exporters;
	using Models;

	using C1.Web.Wijmo.ExportService.Formatters;
	using C1.Web.Wijmo.ExportService.Models;

	internal class ExcelFormatter : ExportFormatter<Models.Grid, ExcelExporter>
	{
		public ExcelFormatter()
		{
			// Add the supported media type
			SupportedMediaTypes.Add(new MediaTypeHeaderValue(ExportFileType.Csv.ToMediaType()));
			SupportedMediaTypes.Add(new MediaTypeHeaderValue(ExportFileType.Xls.ToMediaType()));
			SupportedMediaTypes.Add(new MediaTypeHeaderValue(ExportFileType.Xlsx.ToMediaType()));
		}

		/// <summary>
		/// Returns a new exporter on each call, so exports share no exporter state.
		/// </summary>
		internal override ExcelExporter CreateExport() => new ExcelExporter();
	}
}
