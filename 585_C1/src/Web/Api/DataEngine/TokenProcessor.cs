/*
 * Serves status, result data, cancel and clear requests for one cached aggregation token. The
 * route token becomes Request.Token and the cache entry is looked up lazily. An unknown token
 * yields a not-found error before any command runs, and exceptions from the commands become failed
 * results.
 */
using System;
using C1.Web.Api.DataEngine.Localization;
using C1.Web.Api.DataEngine.Models;
using C1.Web.Api.DataEngine.Utils;

namespace C1.Web.Api.DataEngine
{
  internal class TokenProcessor : EngineProcessor
  {
    private Cache<Token> _cache;

    /// <summary>
    /// Keeps the first successful lookup for later uses; a null lookup is repeated on each access.
    /// </summary>
    private Cache<Token> Cache
    {
      get
      {
        return this._cache ??
               (this._cache = TokenCacheManager.Instance.Get(this.Request.Token));
      }
    }

    public TokenProcessor(string key, EngineCommand cmd, EngineRequest request)
      : base(key, cmd, request)
    {
      this.Request.Token = key;
    }

    protected override object GetObject()
    {
      if (this.Cache == null)
      {
        return new ExecuteResult()
        {
          Error = ErrorHelper.GetNotFindKey(this.Request.Token, false),
          Success = false
        };
      }

      try
      {
        switch (this.Request.Command)
        {
          case EngineCommand.Status:
            return this.GetStatus();

          case EngineCommand.ResultData:
            return this.GetResultData();

          case EngineCommand.Cancel:
            return this.Cancel();

          case EngineCommand.Clear:
            return this.Clear();

          // Other commands reach the base, which throws InvalidOperationException, and the catch
          // below turns that into a failed result.
          default:
            return base.GetObject();
        }
      }
      catch (Exception e)
      {
        return new ExecuteResult()
        {
          Error = ErrorHelper.GetInnerExceptionInfor(e),
          Success = false
        };
      }
    }

    private object GetStatus()
    {
      return this.Cache.Content.GetResult();
    }

    private object GetResultData()
    {
      return this.Cache.Content.GetResultData();
    }

    /// <summary>
    /// Returns the token's status after requesting cancellation, which may still read Executing.
    /// </summary>
    private object Cancel()
    {
      var token = this.Cache.Content;
      token.Cancel();

      return token.GetResult();
    }


    /// <summary>
    /// Returns plain success; unknown keys were already rejected by the lookup in GetObject.
    /// </summary>
    private object Clear()
    {
      TokenCacheManager.Instance.Remove(this.Request.Token);

      return new ExecuteResult();
    }
  }
}
