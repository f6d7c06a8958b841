using System.IO;
using C1.Web.Api.DataEngine.Data;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;

using IApplicationBuilderBase = Microsoft.AspNetCore.Builder.IApplicationBuilder;

namespace Microsoft.AspNetCore.Builder
{
	/// <summary>
	/// Contains extension methods that are applied to the <see cref="IApplicationBuilderBase"/> interface.
	/// </summary>
	public static class AppBuilderUseExtensions
	{
		/// <summary>
		/// Activates data engine providers.
		/// </summary>
		public static FlexPivotEngineProviderManager UseDataEngineProviders(this IApplicationBuilderBase app)
		{
			//default workspace directory is Data
			if (FlexPivotEngineProviderManager.DefaultWorkspacePath == null)
			{
				// Only an unset path is filled in, so a path set earlier through
				// SetDefaultWorkspacePath is kept.
				FlexPivotEngineProviderManager.DefaultWorkspacePath = GetDefaultWorkspacePath(app);
			}
			return FlexPivotEngineProviderManager.Current;
		}

		/// <summary>
		/// Sets max count for data analysis results.
		/// </summary>
		public static void SetDataEngineAnalysisResultMaxCount(this IApplicationBuilderBase app, int maxCount)
		{
			// Every negative count becomes -1, so -5 and -1 are stored alike; zero is kept as
			// given.
			if (maxCount < 0)
				maxCount = -1;
			FlexPivotEngineProviderManager.AnalysisResultMaxCount = maxCount;
		}

		/// <summary>
		/// Sets default workspace path.
		/// </summary>
		public static void SetDefaultWorkspacePath(this IApplicationBuilderBase app, string path)
		{
			FlexPivotEngineProviderManager.DefaultWorkspacePath = path;
		}

		/// <summary>
		/// Gets default workspace path. The default value is the Data folder under the web root path of the application.
		/// </summary>
		private static string GetDefaultWorkspacePath(IApplicationBuilderBase app)
		{
			IHostingEnvironment env = app.ApplicationServices.GetService<IHostingEnvironment>();
			// When no hosting environment or web root is found, this yields the relative path
			// "Data".
			return Path.Combine(env?.WebRootPath ?? string.Empty, "Data");
		}
	}
}
