/*
 * Adds app.C1(), which returns Configuration.Instance and does not use app.
 */
using C1.Web.Mvc;

namespace Microsoft.AspNetCore.Builder
{
    public static class ApplicationBuilderExtension
    {
        public static Configuration C1(this IApplicationBuilder app)
        {
            return Configuration.Instance;
        }
    }
}
