using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using C1.Data;
using C1.LiveLinq;
using C1.LiveLinq.Expressions;

// Containing routines for performing common tasks involving filters.
internal static class ItemFilters
{
  // Filter defined by an expression together with its compiled delegate.
  private class ExpressionItemFilter<T0> : IItemFilter<T0>
  {
    // Criteria that items must meet to pass the filter.
    internal Expression<Func<T0, Boolean>> FilterExpression;
    /// <summary>
    /// Kept next to the expression so that single items can be tested in memory without compiling
    /// the tree again; the two are assumed to agree but nothing here checks that.
    /// </summary>
    internal Func<T0, Boolean> PassesFilterFunc;

    public Expression<Func<T0, Boolean>> Expression
    {
      get { return FilterExpression; }
    }

    // Test whether a single value passes the filter.
    public Boolean PassesFilter(T0 item)
    {
      // Throws if the filter was built with a null delegate, since the call is not guarded.
      return PassesFilterFunc(item);
    }
  }

  // Returns a filter built from the given expression and its delegate.
  public static IItemFilter<T0> CreateFilter<T0>(Expression<Func<T0, Boolean>> expression, Func<T0, Boolean> passesFilter)
  {
    return new ExpressionItemFilter<T0>()
    {
      FilterExpression = expression,
      PassesFilterFunc = passesFilter
    };
  }

  // Returns a filter that converts the given expression into a filter.
  public static IItemFilter<T0> CreateFilterFromExpression<T0>(Expression<Func<T0, Boolean>> expression)
  {
    // The delegate is taken from the same Function object, so the expression and the in-memory
    // test describe the same condition.
    return CreateFilterFromFunction(new Function<T0, Boolean>(expression));
  }

  // Returns a filter that converts the given function into a filter.
  public static IItemFilter<T0> CreateFilterFromFunction<T0>(Function<T0, Boolean> comparer)
  {
    return CreateFilter(comparer.Expression, comparer.AsDelegate());
  }

  // Returns a selector that builds a filter for a given parameter value.
  public static Func<T2, IItemFilter<T0>> CreateFilterSelector<T2, T0>(Func<T2, Expression<Func<T0, Boolean>>> expression, Func<T2, Func<T0, Boolean>> passesFilter)
  {
    // Both selectors are called once per parameter value, so each call to the returned selector
    // yields a fresh filter.
    Func<T2, Expression<Func<T0, Boolean>>> convertedExpression = expression;
    Func<T2, Func<T0, Boolean>> convertedPassesFilter = passesFilter;

    return param => CreateFilter(convertedExpression(param), convertedPassesFilter(param));
  }

  // Returns a condition that represents the conjunction of multiple filters applied to the argument.
  public static Expression CombineFilterBodies<T0>(Expression argument, IEnumerable<IItemFilter<T0>> filters)
  {
    Expression condition = null;
    foreach (var filter in filters)
    {
      // Each filter's own parameter is swapped for the shared argument, so that all bodies refer
      // to one parameter and can be joined into one tree.
      var conditionCondition = filter.Expression.Body.Replace(filter.Expression.Parameters[0], argument);
      // AndAlso evaluates left to right and stops early, so earlier filters guard later ones; for
      // filters A, B and C the result is (A && B) && C.
      condition = (condition == null ? conditionCondition : Expression.AndAlso(condition, conditionCondition));
    }
    // Null when the filters are empty, so callers must handle a missing condition.
    return condition;
  }

  /// <summary>
  /// Returns a filter that represents the conjunction of multiple filters.
  /// </summary>
  public static Expression<Func<T0, Boolean>> BuildCombinedFilter<T0>(IEnumerable<IItemFilter<T0>> filters)
  {
    var param = Expression.Parameter(typeof(T0), "x");
    // An empty filter list gives a null body, and Expression.Lambda then throws instead of
    // returning an always-true filter.
    return Expression.Lambda<Func<T0, Boolean>>(ItemFilters.CombineFilterBodies(param, filters), param);
  }
}
