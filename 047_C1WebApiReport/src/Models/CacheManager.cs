/*
 * Holds the process-wide store of loaded reports, keyed by generated GUID strings. Register adds a
 * report and starts the background sweeper. Get renews an entry's last-active time, so each use
 * keeps the entry alive. The sweeper wakes every cacheProcessInterval milliseconds, removes
 * expired entries and disposes their reports.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace C1.Web.Api.Report.Models
{
	internal class CacheManager
	{
		/// <summary>
		/// The default inactivity timeout is ten minutes; the application builder extension can
		/// change it at startup.
		/// </summary>
		internal static TimeSpan ReportCacheDuration = new TimeSpan(0, 10, 0);
		internal static int cacheProcessInterval = 100;

		// store cached report (cache id as key)
		private static Dictionary<string, Cache> _cachedReports
			= new Dictionary<string, Cache>();

		// a background thread: it runs for as long as the process, and must not keep it from ending
		private static Thread cacheProcessThread = new Thread(new CacheProcessTask().Run) { IsBackground = true };

		public static Cache Register(Report _report, string id)
		{
			// start cache process thread
			if (cacheProcessThread.ThreadState != ThreadState.Running)
			{
				try
				{
					cacheProcessThread.Start();
				}
				catch { }
			}

			string cacheId = Guid.NewGuid().ToString();
			Cache cache = new Cache(cacheId, _report);
			cache.LastActiveTime = DateTime.Now;
			_cachedReports.Add(cacheId, cache);
			return cache;
		}

		public static Cache Get(string id)
		{
			if (_cachedReports.ContainsKey(id))
			{
				var cache = _cachedReports[id]; ;
				cache.LastActiveTime = DateTime.Now; //renew Cache LastActiveTime
				return cache;
			}
			else
			{
				// The cache processor catches this and answers with a not-found status.
				throw new KeyNotFoundException();
			}
		}

		public static void Remove(string id)
		{
			if (_cachedReports.ContainsKey(id))
			{
				_cachedReports[id].Report.Dispose();
				_cachedReports.Remove(id);
			}
		}

		internal class CacheProcessTask
		{
			public void Run()
			{
				while (true)
				{
					try
					{
						Process();
					}
					catch { }
					Thread.Sleep(cacheProcessInterval);
				}
			}

			private void Process()
			{
				foreach (string reportId in _cachedReports.Keys)
				{
					if (_cachedReports[reportId].IsExpired)
					{
						Remove(reportId);
					}
				}
			}
		}
	}
}
