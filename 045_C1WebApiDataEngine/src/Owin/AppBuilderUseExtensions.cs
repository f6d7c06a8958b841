using System;
using System.IO;
using C1.Web.Api.DataEngine.Data;
using C1.Web.Api.DataEngine.Utils;

namespace Owin
{
    /// <summary>
    /// Class for data engine
    /// </summary>
    public static class AppBuilderUseExtensions
    {
        /// <summary>
        /// The extension for setting data engine data providers in Owin cycle
        /// </summary>
        /// <param name="app"><see cref="IAppBuilder" /> IApp Builder instance</param>
        /// <returns> Data engine data providers</returns>
        public static FlexPivotEngineProviderManager UseDataEngineProviders(this IAppBuilder app)
        {
            // Repeated calls reuse the same manager, and a workspace path set earlier is left in
            // place rather than replaced by the default.
            var engineProviders = FlexPivotEngineProviderManager.Current;
            if (FlexPivotEngineProviderManager.DefaultWorkspacePath == null)
            {
                // The default workspace is the "Data" folder under the application base directory,
                // so a site at C:\site gets C:\site\Data.
                engineProviders.SetDefaultWorkspacePath(GetDefaultWorkspacePath(app));
            }
            // The manager is returned so further settings can be chained onto the same call.
            return engineProviders;
        }

        /// <summary>
        /// The extension for setting data engine analysis result max count in Owin cycle.
        /// </summary>
        /// <param name="app"><see cref="IAppBuilder" /> IApp Builder instance.</param>
        /// <param name="maxCount">The data engine analysis result max count.</param>
        /// <exception cref="ArgumentNullException">Thrown when the the IApp Builder instance is null.</exception>
        /// <exception cref="ArgumentException">Thrown when the <paramref name="maxCount"/> is invalid.</exception>
        /// <remarks>This method has been deprecated.
        /// Use IAppBuilder.UseDataEngineProviders().SetDataEngineAnalysisResultMaxCount(int maxCount) instead.
        /// </remarks>
        [Obsolete("This method has been deprecated. Use IAppBuilder.UseDataEngineProviders().SetDataEngineAnalysisResultMaxCount(int maxCount) instead.")]
        public static void SetDataEngineAnalysisResultMaxCount(this IAppBuilder app, int maxCount)
        {
            // Forwards to the same manager instance that UseDataEngineProviders returns, so both
            // styles change the same setting.
            FlexPivotEngineProviderManager.Current.SetDataEngineAnalysisResultMaxCount(maxCount);
        }

        /// <summary>
        /// The extension for setting default workspace directory path in Owin cycle
        /// </summary>
        /// <param name="app"><see cref="IAppBuilder" /> IApp Builder instance.</param>
        /// <param name="path">The data engine default workspace path.</param>
        /// <exception cref="ArgumentNullException">Thrown when the the IApp Builder instance is null.</exception>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="path"/> is null.</exception>
        /// <remarks>This method has been deprecated.
        /// Use IAppBuilder.UseDataEngineProviders().SetDefaultWorkspacePath(string path) instead.
        /// </remarks>
        [Obsolete("This method has been deprecated. Use IAppBuilder.UseDataEngineProviders().SetDefaultWorkspacePath(string path) instead.")]
        public static void SetDefaultWorkspacePath(this IAppBuilder app, string path)
        {
            // Like the chained form, this writes the setting on the shared manager.
            FlexPivotEngineProviderManager.Current.SetDefaultWorkspacePath(path);
        }

        /// <summary>
        /// The app argument is not used; the path depends only on the application domain.
        /// </summary>
        private static string GetDefaultWorkspacePath(IAppBuilder app)
        {
            return Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "Data");
        }
    }
}
