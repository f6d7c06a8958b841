using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using C1;
using C1.Data;
using C1.LiveLinq;
using C1.LiveLinq.Expressions;

// Containing routines for performing common tasks involving queries.
internal static class RemoteQueryExtensions
{
  // Executes the query and passes the results to the callback.
  internal static void ExecuteWithCallback<T0>(this IRemoteQuery<T0> query, QueryCallback<T0> setResults)
  {
    Action ignore;
    query.Execute(setResults, out ignore);
  }

  // Executes the query and returns its result.
  internal static IQueryResult<T0> ExecuteQuery<T0>(this IRemoteQuery<T0> query)
  {
    // A no-op placeholder until Execute supplies the real cancel action; the lambda below reads
    // the variable when it runs, so it picks up the value assigned by Execute.
    Action cancel = () => { };
    QueryCallback<T0> setResults;
    var result = QueryResults.CreateQueryResult(() => cancel(), out setResults);
    query.Execute(setResults, out cancel);
    return result;
  }

  // Returns a new query (a copy of this query) with the specified sort keys and sort order direction.
  internal static IRemoteQuery<T0> ApplyOrderKeys<T0>(this IRemoteQuery<T0> query, IEnumerable<IRemoteQueryOrderKey<T0>> orderKeys)
  {
    var first = true;
    foreach (var orderKey in orderKeys)
    {
      // Only the first key starts a new ordering; each later key is passed extra = true so it is
      // added to the earlier ones as a then-by ordering.
      query = orderKey.OrderBy(query, !first);
      first = false;
    }
    return query;
  }

  // Returns a new query (a copy of this query) sorted by the specified keys and restricted to a single page.
  internal static IRemoteQuery<T0> ApplyPage<T0>(this IRemoteQuery<T0> query, IEnumerable<IRemoteQueryOrderKey<T0>> orderKeys, Int32 pageIndex, Int32 pageSize)
  {
    query = ApplyOrderKeys(query, orderKeys);
    // Page zero needs no Skip; for example pageIndex 3 with pageSize 20 skips 60 rows and takes
    // the next 20.
    if (pageIndex > 0)
      query = query.Skip(pageIndex * pageSize);
    return query.Take(pageSize);
  }

  // Returns a new order component containing the specified key and with the specified order direction.
  internal static IRemoteQueryOrderKey<T0> CreateOrderKey<T0>(LambdaExpression selector, Boolean ascending)
  {
    // Builds the key type at run time because the selector's result type is only known from the
    // expression.
    var type = typeof(RemoteOrderKey<,>).MakeGenericType(typeof(T0), selector.Body.Type);
    return ReflectionExtensions.CreateInstance<IRemoteQueryOrderKey<T0>>(type, selector, ascending);
  }

  // Returns the specified sort component or a related component representing a property in the existing component which 
  // satisfies the condition of being readily sortable by the database. 
  internal static IRemoteQueryOrderKey<T0> EnsureComparable<T0>(IRemoteQueryOrderKey<T0> orderKey)
  {
    var returnType = orderKey.KeySelector.Body.Type;
    // Keys whose type is already comparable, either plainly or through the generic interface for
    // that type, are passed through unchanged.
    if (returnType.ImplementsInterface(typeof(IComparable)) || returnType.ImplementsInterface(typeof(IComparable<>).MakeGenericType(returnType)))
      return orderKey;

    {
      // When no display property can be chosen, the original key is kept even though its type is
      // not comparable.
      if (!returnType.TryChooseDisplayProperty(out System.Reflection.PropertyInfo property, true) || property == null)
        return orderKey;

      // Sorts on the chosen display property of the key's value and keeps the original sort
      // direction.
      return CreateOrderKey<T0>(Expression.Lambda(Expression.Property(orderKey.KeySelector.Body, property), orderKey.KeySelector.Parameters.Single()), orderKey.Order == C1.LiveLinq.Order.Ascending);
    }
  }

  // Returns sort components simplified for support by the database. 
  internal static IEnumerable<IRemoteQueryOrderKey<T0>> EnsureAllComparable<T0>(this IEnumerable<IRemoteQueryOrderKey<T0>> orderKeys)
  {
    return orderKeys.Select(EnsureComparable);
  }
}

// Contains details of a single sorting key.
internal class RemoteOrderKey<T0, TKey> : C1.LiveLinq.OrderKey<T0, TKey>, IRemoteQueryOrderKey<T0>
{
  public RemoteOrderKey(LambdaExpression keySelector, Boolean ascending) : this(new Function<T0, TKey>(keySelector), ascending) { }
  public RemoteOrderKey(Function<T0, TKey> keySelector, Boolean ascending) : base(keySelector, ascending) { }

  // Returns a query with an added sort component.
  public IRemoteQuery<T0> OrderBy(IRemoteQuery<T0> query, Boolean extra)
  {
    // Extra marks this key as a secondary ordering applied after the keys before it.
    return query.OrderBy(this.KeySelector, this.Ascending, extra);
  }
}
