/*
 * Serves commands on a report already held by the cache manager. The entry is looked up by the
 * request's cache id on first use and then reused. Each non-export command maps to one report or
 * cache call, and the base class serializes that call's result to JSON.
 */
using System;
using C1.Web.Api.Report.Models;
using System.Collections.Generic;

namespace C1.Web.Api.Report
{
	internal class ReportCacheProcessor : BaseReportProcessor
	{
		private Models.Cache _cache;
		private readonly ReportCacheRequest _request;

		public ReportCacheProcessor(ReportCacheRequest request) : base(request)
		{
			_request = request;
		}

		protected override object GetObject()
		{
			try
			{
				// Export has no case here; it is the one command for which the base class returns
				// a file rather than an object result.
				switch (_request.Command)
				{
					case ReportCacheCommand.Bookmark:
						return Report.GetBookmark(_request.Bookmark);
					case ReportCacheCommand.Outlines:
						return Report.GetOutlines();
					case ReportCacheCommand.GetParameters:
						return Report.GetParameters();
					case ReportCacheCommand.SetParameters:
						return Report.SetParameters(_request.Parameters);
					case ReportCacheCommand.Search:
						return Report.Search(_request.SearchOptions);
					case ReportCacheCommand.Status:
						return Cache.GetStatus();
					case ReportCacheCommand.Render:
						Report.Render();
						// Status is read after Render returns, so it reflects whatever state
						// Render left the report in.
						return Cache.GetStatus();
					case ReportCacheCommand.SupportedFormats:
						return Report.GetSupportedFormats();
					case ReportCacheCommand.Clear:
						return Cache.Clear();
					case ReportCacheCommand.Stop:
						Report.Stop();
						return new
						{
							ReportId = Report.ReportId,
							Status = Report.Status
						};
				}
			}
			catch (KeyNotFoundException exp)
			{
				return new
				{
					Status = ExecutingStatus.NotFound,
					ErrorList = new[] { exp.Message }
				};
			}
			// Reached only when the command has no case above, such as Export.
			throw new InvalidOperationException();
		}

		protected override Models.Report GetReport()
		{
			return Cache.Report;
		}

		private Models.Cache Cache
		{
			get
			{
				return _cache ?? (_cache = CacheManager.Get(_request.Id));
			}
		}
	}
}
