/*
 * Shared base for report processors: it answers a request either with a JSON object or with an
 * exported file stream, depending on whether the request is an export command. The report and the
 * export filter options are each built on first access and then reused for the processor's
 * lifetime, so subclasses supply only GetReport and GetObject. The download's name and extension
 * come from the request, the report's name or a fallback.
 */
using C1.Web.Api.Report.Models;
// the ASP.NET 5 beta names, given their Web API 2 types
using Controller = System.Web.Http.ApiController;
using IActionResult = System.Web.Http.IHttpActionResult;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Collections.Generic;
using System.IO;

namespace C1.Web.Api.Report
{
	internal abstract class BaseReportProcessor : Processor
	{
		private ExportFilterOptions _exportFilterOptions;
		private Models.Report _report;

		private readonly BaseReportRequest _request;
		private const string DEFAULT_FILE_NAME = "result";

		protected BaseReportProcessor(BaseReportRequest request)
		{
			_request = request;
		}
		
		protected Models.Report Report
		{
			get 
			{
				// GetReport runs only on the first read; later reads return the same instance, so
				// a subclass that builds a new report there builds just one per processor.
				return _report ?? (_report = GetReport());
			}
		}
		protected ExportFilterOptions ExportFilterOptions
		{
			get
			{
				return _exportFilterOptions ?? (_exportFilterOptions = _request.GetExportFilterOptions());
			}
		}
		protected override Stream GetFileStream()
		{
			return Report.Export(ExportFilterOptions);
		}

		protected IEnumerable<ExportDescriptor> GetSupportedFormats()
		{
			return Report.GetSupportedFormats();
		}

		protected IEnumerable<Parameter> GetReportParameters()
		{
			return Report.GetParameters();
		}

		protected override bool IsRequestObjectResult
		{
			get { return !_request.IsExportCommand; }
		}

		protected override string FileExtension
		{
			get { return ExportFilterOptions.Extension; }
		}

		protected override string FileName
		{
			get
			{
				// Precedence: an explicit export file name wins, then the report's own name, then
				// "result"; for example, no file name and a report named "Sales" gives "Sales".
				if (!string.IsNullOrEmpty(_request.ExportFileName))
				{
					return _request.ExportFileName;
				}
				if (!string.IsNullOrEmpty(Report.Name))
				{
					return Report.Name;
				}
				return DEFAULT_FILE_NAME;
			}
		}

		protected override IActionResult GetObjectResult(Controller controller)
		{
			return Json(GetObject(), JsonSettings, controller);
		}

		/// <summary>
		/// Property names are camel-cased, null properties are left out, and dates are written as
		/// year/month/day with 24-hour time.
		/// </summary>
		private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
		{
			ContractResolver = new CamelCasePropertyNamesContractResolver(),
			DefaultValueHandling = DefaultValueHandling.Include,
			NullValueHandling = NullValueHandling.Ignore,
			DateFormatString = "yyyy/MM/dd HH:mm:ss"
		};

		protected abstract Models.Report GetReport();
	}
}
