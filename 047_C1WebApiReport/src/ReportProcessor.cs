/*
 * Handles commands on a report named by path, building it from its file on first use and applying
 * any request parameters. Load hands that report to the cache manager and returns the new entry's
 * status, whose cache id the client uses for later cache calls.
 */
using System;
using C1.Web.Api.Report.Models;
using C1.Web.Api.Report.Localization;

namespace C1.Web.Api.Report
{
	internal class ReportProcessor : BaseReportProcessor
	{
		private readonly ReportRequest _reportRequest;

		public ReportProcessor(ReportRequest re)
			: base(re)
		{
			_reportRequest = re;
		}

		protected override object GetObject()
		{
			switch (_reportRequest.Command)
			{
				case ReportCommand.Load:
					return LoadReport();
				case ReportCommand.Parameters:
					return GetReportParameters();
				case ReportCommand.SupportedFormats:
					return GetSupportedFormats();
			}
			throw new InvalidOperationException();
		}

		private ExecutionInfo LoadReport()
		{
			return CacheManager.Register(Report, _reportRequest.Id).GetStatus();
		}

		protected override Report.Models.Report GetReport()
		{
			var report = new Report.Models.Report();
			report.Load(_reportRequest.Path, _reportRequest.Name);
			// Parameters are applied only when at least one was sent.
			if (_reportRequest.Parameters != null && _reportRequest.Parameters.Count > 0)
			{
				report.SetParameters(_reportRequest.Parameters);
			}
			return report;
		}
	}
}
