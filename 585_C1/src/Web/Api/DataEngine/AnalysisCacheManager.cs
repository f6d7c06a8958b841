/*
 * Single shared cache of Analysis objects, each identified by its Token, which the controller's
 * token routes look up.
 */
using C1.Web.Api.DataEngine.Models;

namespace C1.Web.Api.DataEngine
{
	internal class AnalysisCacheManager : CacheManager<Analysis>
	{
		public static readonly AnalysisCacheManager Instance = new AnalysisCacheManager();

		private AnalysisCacheManager()
		{ }

		protected override string GenerateId(Analysis content)
		{
			return content.Token;
		}
	}
}
