/*
 * Request for one command on a cached report, identified by cache id. Setting export options also
 * copies the first ExportFileName entry, matched case-insensitively, into ExportFileName; for
 * example, options {exportfilename: "q1"} make the download name "q1".
 */
using System;
using System.Collections.Generic;
using C1.Web.Api.Report.Models;
using C1.Web.Api.Document.Models;

namespace C1.Web.Api.Report
{
	internal class ReportCacheRequest : BaseReportRequest
	{
		public string Id { get; set; }
		public ReportCacheCommand Command { get; set; }
		public string Bookmark { get; set; }
		public SearchOptions SearchOptions { get; set; }

		internal override bool IsExportCommand
		{
			get { return Command == ReportCacheCommand.Export; }
		}

		public override IDictionary<string, string> ExportOptions
		{
			get
			{
				return base.ExportOptions;
			}
			set
			{
				base.ExportOptions = value;
				if (value == null)
				{
					return;
				}
				foreach (var filter in value)
				{
					if (string.Equals(filter.Key, "ExportFileName", StringComparison.OrdinalIgnoreCase))
					{
						ExportFileName = filter.Value;
						return;
					}
				}
			}
		}
	}
}
