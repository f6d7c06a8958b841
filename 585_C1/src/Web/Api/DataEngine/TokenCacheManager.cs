/*
 * Singleton cache of aggregation tokens, keyed by each token's GUID, which is the key clients
 * receive.
 */
using C1.Web.Api.DataEngine.Models;

namespace C1.Web.Api.DataEngine
{
  internal class TokenCacheManager : CacheManager<Token>
  {
    public static readonly TokenCacheManager Instance = new TokenCacheManager();

    private TokenCacheManager()
	  {
	  }

    protected override string GenerateId(Token content)
    {
      return content.Key;
    }
  }
}
