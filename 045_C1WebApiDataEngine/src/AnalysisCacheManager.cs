/*
 * A single shared cache of analyses, keyed by each analysis's own token, so the token handed to a
 * client retrieves the same analysis later.
 */
using C1.Web.Api.DataEngine.Models;

namespace C1.Web.Api.DataEngine
{
    internal  class AnalysisCacheManager : CacheManager<Analysis>
    {
        private AnalysisCacheManager()
        {
        }

        public static readonly AnalysisCacheManager Instance = new AnalysisCacheManager();

        protected override string GenerateId(Analysis content)
        {
            return content.Token;
        }
    }
}
