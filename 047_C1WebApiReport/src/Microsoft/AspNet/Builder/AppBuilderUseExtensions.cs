using System;
using Microsoft.AspNet.Builder;
using C1.Web.Api.Report.Models;
using Microsoft.AspNet.Http;

namespace Microsoft.AspNet.Builder
{
	/// <summary>
	///  Provides extension method for <see cref="IApplicationBuilder"/> to set report cache duration in controller.
	/// </summary>
	public static class AppBuilderUseExtensions
	{
		/// <summary>
		/// Sets duration that a report cache will be valid. 
		/// Call this in the Configure method of your startup class if you want to change 
		/// default value before application starts.
		/// 
		/// <code>
		///		public void Configure(IApplicationBuilder app)
		///		{
		///			app.SetReportCacheDuration(TimeSpan.FromMinutes(5));
		///		}
		/// </code>
		/// </summary>
		/// <param name="app">
		///  The <see cref="IApplicationBuilder"/>.
		///  </param>
		/// <param name="seconds">
		///  The seconds to be set.
		/// </param>
		/// <returns>
		///  The typed <see cref="IApplicationBuilder"/>.
		/// </returns>
		public static IApplicationBuilder SetReportCacheDuration(this IApplicationBuilder app, int seconds)
		{
			return SetReportCacheDuration(app, new TimeSpan(0, 0, seconds));
		}
		/// <summary>
		/// Sets duration that a report cache will be valid. 
		/// Call this in the Configure method of your startup class if you want to change 
		/// default value before application starts.
		/// 
		/// <code>
		///		public void Configure(IApplicationBuilder app)
		///		{
		///			app.SetReportCacheDuration(TimeSpan.FromMinutes(5));
		///		}
		/// </code>
		/// </summary>
		/// <param name="app">
		///  The <see cref="IApplicationBuilder"/>.
		///  </param>
		/// <param name="duration">
		///  The duration to be set.
		/// </param>
		/// <returns>
		///  The typed <see cref="IApplicationBuilder"/>.
		/// </returns>
		public static IApplicationBuilder SetReportCacheDuration(this IApplicationBuilder app, TimeSpan duration)
		{
			CacheManager.ReportCacheDuration = duration;
			return app;
		}
	}
}
