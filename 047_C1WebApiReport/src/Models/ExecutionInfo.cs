/*
 * Snapshot of a cached report's state, sent to clients as JSON: identity, progress, errors,
 * capabilities, page settings, and the time the cache entry expires unless it is used again.
 */
using System;
using C1.Win.BeldaTor;

namespace C1.Web.Api.Report.Models
{
	internal class ExecutionInfo
	{
		public string ReportId { get; set; }
		public string CacheId { get; set; }
		public ExecutingStatus Status { get; set; }
		public String[] ErrorList { get; set; }
		public double Progress { get; set; }
		public int CompletedPageCount { get; set; }
		public bool HasParameters { get; set; }
		public bool HasOutlines { get; set; }
		public DateTime ExpiredDateTime { get; set; }
		public DateTime ExecutionDateTime { get; set; }
		public C1PageSettings PageSettings { get; set; }
	}
}
