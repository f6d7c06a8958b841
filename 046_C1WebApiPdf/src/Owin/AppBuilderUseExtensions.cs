using C1.Web.Api.Pdf;

namespace Owin
{
    /// <summary>
    /// Defines extension methods for <see cref="IAppBuilder"/>.
    /// </summary>
    public static class AppBuilderUseExtensions
    {
        /// <summary>
        /// Gets <see cref="PdfProviderManager"/> for application.
        /// </summary>
        public static PdfProviderManager UsePdfProviders(this IAppBuilder app)
        {
            // Every call returns the same process-wide manager, so providers registered through it
            // are shared by all requests.
            return PdfProviderManager.Current;
        }
    }
}
