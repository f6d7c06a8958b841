/*
 * Wraps one report under a cache id and records when it was last used, so the cache manager can
 * expire it after the shared inactivity duration. Its status includes an expiry time computed from
 * that last use, and it can remove itself from the manager.
 */
using System;
using C1.Web.Api.Report.Localization;

namespace C1.Web.Api.Report.Models
{
	internal class Cache
	{
		internal string CacheId { get; private set; }
		internal Report Report { get; private set; }

		internal DateTime LastActiveTime { get; set; }

		internal bool IsExpired
		{
			get
			{
				// Example: with the default ten-minute duration, an entry last used at 9:00 is
				// expired once the clock passes 9:10.
				return DateTime.Now - LastActiveTime > CacheManager.ReportCacheDuration;
			}
		}

		public Cache(string cacheId, Report report)
		{
			CacheId = cacheId;
			Report = report;
			// The report is stamped with the same id it is stored under.
			Report.ReportGuid = cacheId;
			LastActiveTime = DateTime.Now; ;
		}

		public ExecutionInfo GetStatus()
		{
			return new ExecutionInfo
			{
				ReportId = Report.ReportId,
				CacheId = CacheId,
				Status = Report.Status,
				ErrorList = Report.ErrorList.ToArray(),
				Progress = Report.Progress,
				CompletedPageCount = Report.CompletedPageCount,
				HasParameters = Report.HasParameters,
				HasOutlines = Report.HasOutlines,
				ExpiredDateTime = LastActiveTime.Add(CacheManager.ReportCacheDuration),
				ExecutionDateTime = Report.ExecutionDateTime,
				PageSettings = Report.PageSettings
			};
		}

		public object Clear()
		{
			CacheManager.Remove(CacheId);
			return new
			{
				ReportId = Report.ReportId,
				Status = ExecutingStatus.Cleared
			};
		}
	}
}
