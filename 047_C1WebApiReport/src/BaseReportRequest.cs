/*
 * Holds request data shared by both report endpoints: parameters, export options and file name.
 * Subclasses decide whether the request is an export.
 */
using C1.Web.Api.Report.Models;
using System.Collections.Generic;

namespace C1.Web.Api.Report
{
	public abstract class BaseReportRequest
	{
		private string _fileName;

		public IDictionary<string, string[]> Parameters { get; set; }
		public virtual IDictionary<string, string> ExportOptions { get; set; }
		public string ExportFileName { get; set; }
		internal abstract bool IsExportCommand { get; }

		internal ExportFilterOptions GetExportFilterOptions()
		{
			return ExportFilterOptions.Create(ExportOptions);
		}
	}
}
