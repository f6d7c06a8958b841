/*
 * Answers requests against a data source key by dispatching on the command to fetch field
 * metadata, paged raw rows, an aggregation, detail rows or one field's unique values. Each branch
 * looks up the engine through FlexPivotEngineProviderManager.Current and wraps its output in a
 * result model, turning any exception into a failed ExecuteResult. Aggregation is the one branch
 * that leaves state behind: it registers a Token in TokenCacheManager so that later token requests
 * can poll it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using C1.Web.Api.DataEngine.Data;
using C1.Web.Api.DataEngine.Localization;
using C1.Web.Api.DataEngine.Models;

namespace C1.Web.Api.DataEngine
{
  /// <summary>
	/// DataSourceProcessor
	/// </summary>
  internal class DataSourceProcessor : EngineProcessor
  {
    #region ** ctor

    public DataSourceProcessor(string key, EngineCommand cmd, EngineRequest request)
      : base(key, cmd, request)
    {
      // The key is stored as the data source key, which every private fetch reads to look up its
      // engine.
      this.Request.DataSourceKey = key;
    }

    #endregion


    #region ** overrides

    /// <summary>
    /// Commands other than these five fall to the base, which throws InvalidOperationException;
    /// that exception is not caught here.
    /// </summary>
    protected override object GetObject()
    {
      switch (this.Request.Command)
      {
        case EngineCommand.Fields:
          return this.GetFields();

        case EngineCommand.RawData:
          return this.GetRawData();

        case EngineCommand.Analysis:
          return this.GetAggregatedData();

        case EngineCommand.Detail:
          return this.GetDetail();

        case EngineCommand.UniqueValues:
          return this.GetUniqueValues();

        default:
          return base.GetObject();
      }
    }
    #endregion

    #region Public static Fuction
    /// <summary>
    /// Returns a lazy sequence rather than a list. A negative skip counts as zero, and a negative
    /// top means no limit. Example: skip -3 and top 2 over ten items yield items 0 and 1.
    /// </summary>
    internal static IEnumerable GetPageData(IEnumerable data, int skip, int top)
    {
      if (data == null)
      {
        return null;
      }
      if (skip < 0)
      {
        skip = 0;
      }

      var newData = data.OfType<object>().Skip(skip);
      if (top >= 0)
      {
        newData = newData.Take(top);
      }

      return newData;
    }
    #endregion


    #region ** private fuctions
    /// <summary>
    /// A null view gives a failed result with the ViewNotNull message instead of an exception.
    /// </summary>
    private object GetEmptyViewResult()
    {
      return new ExecuteResult() { Success = false, Error = Resources.ViewNotNull };
    }

    private object GetFields()
    {
      try
      {
        return new DataResult<MetaData>()
        {
          Value = FlexPivotEngineProviderManager.Current.Get(this.Request.DataSourceKey).MetaData
        };
      }
      catch (Exception e)
      {
        return ExecuteResult.CreateExceptionResult(e);
      }
    }

    /// <summary>
    /// Paging uses Request.Skip and Request.Top through GetPageData.
    /// </summary>
    private object GetRawData()
    {
      try
      {
        return new AnalysisDataResult()
        {
          Value = GetPageData(FlexPivotEngineProviderManager.Current.Get(this.Request.DataSourceKey).RawData, this.Request.Skip, this.Request.Top)
        };
      }
      catch (Exception e)
      {
        return ExecuteResult.CreateExceptionResult(e);
      }
    }

    private object GetAggregatedData()
    {
      try
      {
        if (this.Request.View == null)
        {
          return this.GetEmptyViewResult();
        }

        // The Token constructor starts the aggregation task, so the job is already running when it
        // is cached.
        var token = new Token(this.Request.DataSourceKey, this.Request.View);
        TokenCacheManager.Instance.Create(token);

        // The response carries the token key and current status, not the aggregated rows; clients
        // fetch those later through the token endpoints.
        return token.GetResult();
      }
      catch (Exception e)
      {
        return ExecuteResult.CreateExceptionResult(e);
      }
    }

    private object GetDetail()
    {
      try
      {
        if (this.Request.View == null)
        {
          return this.GetEmptyViewResult();
        }
        return new AnalysisDataResult()
        {
          Value = GetPageData(
            FlexPivotEngineProviderManager
            .Current
            .Get(this.Request.DataSourceKey)
            .GetDetail(this.Request.View, this.Request.Keys),
            this.Request.Skip,
            this.Request.Top)
        };
      }
      catch (Exception e)
      {
        return ExecuteResult.CreateExceptionResult(e);
      }
    }

    /// <summary>
    /// Unlike GetDetail, the view is passed to the engine without a null check, and the values are
    /// not paged.
    /// </summary>
    private object GetUniqueValues()
    {
      try
      {
        return new AnalysisDataResult()
        {
          Value = FlexPivotEngineProviderManager
            .Current
            .Get(this.Request.DataSourceKey)
            .GetUniqueValues(this.Request.View, this.Request.FieldName)
        };
      }
      catch (Exception e)
      {
        return ExecuteResult.CreateExceptionResult(e);
      }
    }

    #endregion

  }
}
