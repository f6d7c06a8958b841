using System;
using SystemIO = System.IO;
using System.Security.Cryptography;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

using C1.Web.Api.Report;

namespace Microsoft.AspNetCore.Builder
{
	/// <summary>
	/// Provides extension method to the <see cref="IApplicationBuilder"/> class.
	/// </summary>
	public static class AppBuilderUseExtensions
	{
		/// <summary>
		/// Sets the cache duration of reports.
		/// </summary>
		/// <param name="app">The <see cref="IApplicationBuilder"/>.</param>
		/// <param name="seconds">Cache duration in seconds.</param>
		/// <returns>The passed-in <see cref="IApplicationBuilder"/>.</returns>
		public static IApplicationBuilder SetReportCacheDuration(this IApplicationBuilder app, int seconds)
		{
			// Only seconds are set, so values of 60 or more carry into minutes; 90 gives 1 minute
			// 30 seconds. A negative count gives a negative span.
			return SetReportCacheDuration(app, new TimeSpan(0, 0, seconds));
		}

		/// <summary>
		/// Sets the cache duration of reports.
		/// </summary>
		/// <param name="app">The <see cref="IApplicationBuilder"/>.</param>
		/// <param name="duration">Cache duration.</param>
		/// <returns>The passed-in <see cref="IApplicationBuilder"/>.</returns>
		public static IApplicationBuilder SetReportCacheDuration(this IApplicationBuilder app, TimeSpan duration)
		{
			// This sets a process-wide singleton, so the last call wins for every app sharing the
			// process, not just this builder.
			ReportCacheManager.Instance.CacheDuration = duration;
			return app;
		}

		/// <summary>
		/// Gets the <see cref="ReportProviderManager"/> instance.
		/// </summary>
		/// <param name="app">The <see cref="IApplicationBuilder"/>.</param>
		/// <returns>The <see cref="ReportProviderManager"/> instance.</returns>
		public static ReportProviderManager UseReportProviders(this IApplicationBuilder app)
		{
			// Nothing is registered on the builder here; the shared current manager is returned so
			// the host can add sources to it.
			return ReportProviderManager.Current;
		}
	}
}
