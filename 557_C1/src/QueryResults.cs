/*
 * Builds the result objects that queries hand back. CreateQueryResult returns an empty result
 * together with a callback that later copies another result's items, count, errors and state into
 * it. SuccessResult and ErrorResult return results that are already complete, and CanceledResult
 * returns one shared canceled instance. Finished handlers added to a pending result are stored
 * until SetState runs and then fire once, while handlers added after completion run immediately.
 * DelegatingQueryResult forwards reads and Cancel to an inner result and relays that inner
 * result's Finished event to its own subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using C1.Data;

// Containing routines for performing common tasks involving queries.
internal class QueryResults
{
  private class QueryResult<T0> : IQueryResult<T0>
  {
    internal List<T0> ItemList = new List<T0>();
    public Exception Error { get; internal set; }
    public IEnumerable<ValidationResult> ValidationErrors { get; internal set; }
    private QueryResultState _state;
    public QueryResultState State
    {
      get { return _state; }
    }
    /// <summary>
    /// The handler list is cleared before it is invoked, so each stored handler runs only once even
    /// if SetState is called again.
    /// </summary>
    internal void SetState(QueryResultState state)
    {
      _state = state;
      if (_finished != null)
      {
        var finished = _finished;
        _finished = null;
        finished();
      }
    }
    public System.Collections.ObjectModel.ReadOnlyCollection<T0> Items
    {
      get;
      private set;
    }
    public Int32 TotalItemCount
    {
      get;
      internal set;
    }
    public QueryResult()
    {
      Items = new System.Collections.ObjectModel.ReadOnlyCollection<T0>(ItemList);
      ValidationErrors = Enumerable.Empty<ValidationResult>();
    }
    private event System.Action _finished;
    public event System.Action Finished
    {
      add
      {
        if (value == null)
          return;
        // A result that has left Pending will not raise the event for new handlers, so a late
        // subscriber is called at once instead of being stored.
        if (State != QueryResultState.Pending)
          value();
        else
          _finished += value;
      }
      remove
      {
        _finished -= value;
      }
    }
    /// <summary>
    /// Only a pending result can be canceled, and the callback is cleared after use, so repeated
    /// Cancel calls invoke it just once.
    /// </summary>
    public void Cancel()
    {
      if (State != QueryResultState.Pending)
        return;
      if (CancelCallback != null)
      {
        CancelCallback();
        CancelCallback = null;
      }
    }
    private static readonly System.Collections.ObjectModel.ReadOnlyCollection<T0> _emptyItems = new System.Collections.ObjectModel.ReadOnlyCollection<T0>(C1.LiveLinq.EmptyArray<T0>.Instance);
    internal static readonly QueryResult<T0> Canceled = new QueryResult<T0>() { _state = QueryResultState.Canceled };
    internal System.Action CancelCallback;
  }

  internal class DelegatingQueryResult<T0> : IQueryResult<T0>
  {
    private IQueryResult<T0> _result;
    protected virtual IQueryResult<T0> Inner
    {
      get { return _result; }
      set
      {
        // Reassigning the same instance returns early, so the wrapper is never subscribed twice to
        // one inner result.
        if (_result == value)
          return;
        
        // The subscription moves from the old inner to the new one, so only the current inner
        // result's completion reaches this wrapper.
        if (_result != null)
          _result.Finished -= OnInnerFinished;

        _result = value;

        if (_result != null)
          _result.Finished += OnInnerFinished;
      }
    }
    public DelegatingQueryResult(IQueryResult<T0> result)
    {
      this.Inner = result;
    }
    public virtual QueryResultState State
    {
      get { return Inner.State; }
    }
    public virtual System.Collections.ObjectModel.ReadOnlyCollection<T0> Items
    {
      get { return Inner.Items; }
    }
    public virtual Int32 TotalItemCount
    {
      get { return Inner.TotalItemCount; }
    }
    private event System.Action _finished;
    bool _isFinished;
    public event System.Action Finished
    {
      add
      {
        // Once the inner result has finished, later subscribers run immediately, as they would on
        // the inner result itself.
        if (_isFinished)
          value();
        else
          _finished += value;
      }
      remove
      {
        _finished -= value;
      }
    }
    protected virtual void OnInnerFinished()
    {
      // The flag is set before handlers run, so a handler that subscribes again is called at once
      // rather than queued.
      _isFinished = true;
      var finished = _finished;
      if (finished != null)
      {
        _finished = null;
        finished();
      }
    }
    public virtual Exception Error
    {
      get { return Inner.Error; }
    }
    public virtual IEnumerable<ValidationResult> ValidationErrors
    {
      get { return Inner.ValidationErrors; }
    }
    public virtual void Cancel()
    {
      Inner.Cancel();
    }
  }

  // Returns a pending query result and the callback that completes it.
  public static IQueryResult<T0> CreateQueryResult<T0>(Action cancel, out QueryCallback<T0> setResults)
  {
    var result = new QueryResult<T0>() { CancelCallback = cancel };
    // Items are appended rather than replaced, so calling this callback twice accumulates items.
    setResults = (queryResult) =>
    {
      result.ItemList.AddRange(queryResult.Items);
      result.TotalItemCount = queryResult.TotalItemCount;
      result.Error = queryResult.Error;
      result.ValidationErrors = queryResult.ValidationErrors;
      // State is set last so that Finished handlers already see the items, count and errors.
      result.SetState(queryResult.State);
    };
    return result;
  }

  // Returns a query result indicating that the query was canceled.
  internal static IQueryResult<T0> CanceledResult<T0>()
  {
    return QueryResult<T0>.Canceled;
  }

  // Returns query results indicating success from the initial query or a later query.
  internal static IQueryResult<T0> SuccessResult<T0>(IEnumerable<T0> items, Int32 totalItemCount, IEnumerable<ValidationResult> validationErrors)
  {
    var result = new QueryResult<T0>() { TotalItemCount = totalItemCount };
    // Passing null keeps the empty sequence set by the constructor, so ValidationErrors is never
    // null here.
    if (validationErrors != null)
      result.ValidationErrors = validationErrors;
    result.ItemList.AddRange(items);
    result.SetState(QueryResultState.Success);
    return result;
  }

  // Returns query results indicating failure from an initial query or failure when populating additional pages.
  internal static IQueryResult<T0> ErrorResult<T0>(Exception error, IEnumerable<ValidationResult> validationErrors, Boolean isCanceled = false)
  {
    var result = new QueryResult<T0>();
    if (error != null)
      result.Error = error;
    if (validationErrors != null)
      result.ValidationErrors = validationErrors;
    // For example, ErrorResult(null, null, true) returns a Canceled result with no Error.
    result.SetState(isCanceled ? QueryResultState.Canceled : QueryResultState.Failed);
    return result;
  }
}
