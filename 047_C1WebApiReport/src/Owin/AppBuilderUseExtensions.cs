using System;
using C1.Web.Api.Configuration;
using C1.Web.Api.Report;
using C1.Web.Api.Report.Models;

// For global access.
namespace Owin
{
    /// <summary>
    /// Extends <see cref="IAppBuilder"/> instance to include report reporting provider.
    /// </summary>
    public static class AppBuilderUseExtensions
    {
        /// <summary>
        /// Set the seconds for cached time of generated report.
        /// </summary>
        /// <param name="app">IAppBuilder</param>
        /// <param name="seconds">Number of seconds of cache</param>
        /// <returns>Return the specified <see cref="IAppBuilder" /> instance.</returns>
        public static IAppBuilder SetReportCacheDuration(this IAppBuilder app, int seconds)
        {
            // The seconds become a TimeSpan of that many seconds, so 90 gives 00:01:30; values
            // over 59 roll into minutes.
            return SetReportCacheDuration(app, new TimeSpan(0, 0, seconds));
        }

        /// <summary>
        /// Set the cached time of generated report.
        /// </summary>
        /// <param name="app">IAppBuilder</param>
        /// <param name="duration">Duration of the cache</param>
        /// <returns>Return the specified <see cref="IAppBuilder" /> instance.</returns>
        public static IAppBuilder SetReportCacheDuration(this IAppBuilder app, TimeSpan duration)
        {
            // This sets the shared cache manager, so the duration applies to every report instance
            // in the process, not only this app.
            CacheManager.ReportCacheDuration = duration;
            return app;
        }

        /// <summary>
        /// Return Report Provider Manager instance for manage report providers.
        /// </summary>
        /// <param name="app">IAppBuilder</param>
        /// <returns>The report provider manager.</returns>
        public static ReportProviderManager UseReportProviders(this IAppBuilder app)
        {
            // Returns the process-wide singleton; providers added through it are visible to every
            // request.
            return ReportProviderManager.Current;
        }
    }
}
