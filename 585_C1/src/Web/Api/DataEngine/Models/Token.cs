/*
 * Tracks one aggregation job against a data source, identified by a new GUID key. The constructor
 * starts the engine task with its own cancellation source. Status and Error read the task's state,
 * and GetResult reports both. GetResultData turns the finished dictionary of key arrays to value
 * arrays into one flat row per entry, named after the view's row, column and value fields. Cancel
 * and Dispose signal the cancellation source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using C1.Web.Api.DataEngine.Data;
using C1.Web.Api.DataEngine.Localization;
using C1.Web.Api.DataEngine.Utils;

namespace C1.Web.Api.DataEngine.Models
{
  internal class Token : IDisposable
  {
    private Task<Dictionary<object[], object[]>> _task;
    private CancellationTokenSource _cancellationTokenSource;

    public Token(string dataSourceKey, Dictionary<string, object> view)
    {
      this.Key = System.Guid.NewGuid().ToString();
      this.View = view;
      this._cancellationTokenSource = new CancellationTokenSource();
      this._task = FlexPivotEngineProviderManager.Current.
        Get(dataSourceKey).GetAggregatedData(view, this._cancellationTokenSource);
    }

    public string Key { get; private set; }

    /// <summary>
    /// Any other task state, including one still waiting to run, reports as Executing.
    /// </summary>
    public ExecutingStatus Status
    {
      get
      {
        switch (this._task.Status)
        {
          case TaskStatus.RanToCompletion:
            return ExecutingStatus.Completed;
          case TaskStatus.Canceled:
            return ExecutingStatus.Cancelled;
          case TaskStatus.Faulted:
            return ExecutingStatus.Exception;


          default:
            return ExecutingStatus.Executing;
        }
      }
    }

    public string Error
    {
      get
      {
        // Error is null unless the task faulted, and GetResult derives Success from it, so a
        // cancelled job reports Success true with status Cancelled.
        return _task.Status == TaskStatus.Faulted ? ErrorHelper.GetInnerExceptionInfor(this._task.Exception) : null;
      }
    }


    public Dictionary<string, object> View { get; set; }

    public TokenResult GetResult()
    {
      return new TokenResult()
      {
        Error = this.Error,
        Success = this.Error == null,
        Token = this.Key,
        Status = this.Status
      };
    }

    /// <summary>
    /// Returns the view entry's "items" list, or an empty list when the key is absent or its value
    /// is not a dictionary. A dictionary without "items" throws, and a non-ArrayList "items" gives
    /// null.
    /// </summary>
    private static ArrayList GetFieldItems(Dictionary<string, object> view, string key)
    {
      object entry;
      var fieldContent = view.TryGetValue(key, out entry) ? entry as Dictionary<string, object> : null;

      return fieldContent == null ? new ArrayList() : fieldContent["items"] as ArrayList;
    }

    /// <summary>
    /// Row field names and then column field names consume the key array in order, and value field
    /// names consume the value array from index 0. Example: rowFields [Region], columnFields [Year]
    /// and valueFields [Sales] with key ["East", 2020] and value [100] give {Region: East, Year:
    /// 2020, Sales: 100}. A name repeated across the lists makes Dictionary.Add throw.
    /// </summary>
    private static IList GetFormattedData(Dictionary<object[], object[]> resultData, Dictionary<string, object> view)
    {
      var rowFields = GetFieldItems(view, "rowFields");
      var columnFields = GetFieldItems(view, "columnFields");
      var valueFields = GetFieldItems(view, "valueFields");

      var list = new List<Dictionary<string, object>>();
      foreach (var pair in resultData)
      {
        Dictionary<string, object> obj = new Dictionary<string, object>();

        int idx = 0;
        foreach (var field in rowFields)
        {
          obj.Add(field.ToString(), pair.Key[idx++]);
        }

        foreach (var field in columnFields)
        {
          obj.Add(field.ToString(), pair.Key[idx++]);
        }

        idx = 0;
        foreach (var field in valueFields)
        {
          obj.Add(field.ToString(), pair.Value[idx++]);
        }

        list.Add(obj);
      }

      return list;
    }

    public object GetResultData()
    {
      // Result is read only once the task has completed, so this call does not wait on the task.
      if (Status == ExecutingStatus.Completed)
      {
        return new AnalysisDataResult()
        {
          Success = true,
          Value = GetFormattedData(this._task.Result, this.View)
        };
      }

      string error = null;

      switch (this.Status)
      {
        case ExecutingStatus.Cancelled:
          error = Resources.OperationCancelled;
          break;

        case ExecutingStatus.Executing:
          error = Resources.OperationBeingExcuted;
          break;

        case ExecutingStatus.Exception:
          error = Resources.ErrorOccured;
          break;
      }


      return new ExecuteResult()
      {
        Success = false,
        Error = error
      };
    }

    /// <summary>
    /// Only requests cancellation and returns at once. Status may still read Executing until the
    /// task observes the token.
    /// </summary>
    public object Cancel()
    {
      this._cancellationTokenSource.Cancel();
      return this;
    }

    /// <summary>
    /// Cancels the job unless cancellation was already requested, then drops the reference. The
    /// null check makes a second Dispose do nothing.
    /// </summary>
    public void Dispose()
    {
      if (this._cancellationTokenSource != null)
      {
        if (!this._cancellationTokenSource.IsCancellationRequested)
        {
          this._cancellationTokenSource.Cancel();
        }

        this._cancellationTokenSource = null;
      }
    }
  }
}
