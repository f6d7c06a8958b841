/*
 * Wraps an Entity Framework ObjectQuery as an IRemoteQuery, so callers can chain Where, Include,
 * OrderBy, Skip and Take and then run the result. Each chained call returns a new instance from
 * CreateAdapter, which carries an optional separate count query and the IncludeTotalCount flag.
 * Execute runs the query on the LiveLinq trampoline and reports either the rows or the error
 * through the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Core.Objects;
using C1.Data;

internal class EfRemoteQuery<T>
  : IRemoteQuery<T>
{
  EntityFrameworkDatabase database;
  ObjectQuery<T> query;
  ObjectQuery<T> count;
  public bool IncludeTotalCount { get; set; }
  public EfRemoteQuery(EntityFrameworkDatabase database,
      ObjectQuery<T> query, ObjectQuery<T> count = null)
  {
    this.database = database;
    this.query = query;
    this.count = count;
  }

  public void Execute(QueryCallback<T> callback, out Action cancel)
  {
    // Cancellation is not supported, so callers get a delegate that does nothing.
    cancel = () => { };
    C1.LiveLinq.Threading.Trampoline.Current.EnsureRunning(() =>
    {
      List<T> result;
      int totalCount = -1;
      try
      {
        // PreserveChanges keeps local edits to entities that are already tracked when the fetched
        // rows are merged into the context.
        query.MergeOption = MergeOption.PreserveChanges;
        result = query.ToList();
      }
      catch (Exception ex)
      {
        // With no callback the error is rethrown. Otherwise it is reported as an error result, and
        // no success result follows.
        if (callback == null)
          throw;
        callback(QueryResults.ErrorResult<T>(ex, null, false));
        return;
      }
      // totalCount stays -1 unless totals are requested. A count query counts the rows before
      // paging; without one, the number of fetched rows is used.
      if (IncludeTotalCount)
        if (count != null)
          totalCount = count.Count();
        else
          totalCount = result.Count;
      if (callback != null)
        callback(QueryResults.SuccessResult<T>(result, totalCount, null));
    });
  }

  IRemoteQuery<T> CreateAdapter(Func<ObjectQuery<T>, IQueryable<T>> createQuery, bool takeOrSkip = false) // takeOrSkip indicates the operation is Take or Skip
  {
    var q = createQuery(query);
    // Skip and Take leave the count query unpaged, falling back to the current query, so the total
    // covers all matching rows. Filters and sorts are also applied to an existing count query.
    // Example: after Where(p) and then Take(10), count is the filtered query and query is limited
    // to 10 rows.
    var c = takeOrSkip ? (count ?? query)
      : count == null ? null
      : createQuery(count);
    var result = new EfRemoteQuery<T>(database, (ObjectQuery<T>)q, (ObjectQuery<T>)c);
    result.IncludeTotalCount = IncludeTotalCount;
    return result;
  }
  public IRemoteQuery<T> Where(Expression<Func<T, bool>> predicate)
  {
     return CreateAdapter(q => q.Where(predicate));
  }
  public IRemoteQuery<T> Include(string path)
  {
    return CreateAdapter(q => q.Include(path));
  }
  public IRemoteQuery<T> OrderBy<TKey>(Expression<Func<T, TKey>> keySelector, bool ascending, bool useThenBy)
  {
    // This lambda works on q, so it applies to whichever query is passed in.
    return CreateAdapter(q => useThenBy ? (ascending ? q.ThenBy(keySelector) : q.ThenByDescending(keySelector))
                : (ascending ? q.OrderBy(keySelector) : q.OrderByDescending(keySelector)));
  }
  public IRemoteQuery<T> Skip(int count)
  {
    return CreateAdapter(q => q.Skip(count), true);
  }
  public IRemoteQuery<T> Take(int count)
  {
    return CreateAdapter(q => q.Take(count), true);
  }
}
