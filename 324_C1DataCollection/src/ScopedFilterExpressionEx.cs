/*
 * Treats a filter expression as a tree of And, Or, Not and single-path operation nodes, and
 * answers questions about one scope, meaning one filter path. IsExpresssionInScope and
 * ContainsScope ask whether all or any leaves use the path. GetExpresssionInScope keeps only the
 * scope's parts and RemoveExpressionInScope drops them; both split the tree only across And nodes.
 * ReplaceExpressionInScope removes the old scope parts and And-combines the new expression with
 * the rest.
 */
using System.Linq;

namespace C1.DataCollection
{
    /// <summary>
    /// Provides extension methods to work with filter expressions in a scope.
    /// </summary>
    public static class ScopedFilterExpressionEx
    {
        /// <summary>
        /// Replaces and expression in a give scope.
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="scope"></param>
        /// <param name="newExpression"></param>
        /// <returns></returns>
        public static FilterExpression ReplaceExpressionInScope(this FilterExpression expression, string scope, FilterExpression newExpression)
        {
            // Example: for (P > 1 And Q = 2) with scope P and new expression P < 5, removal leaves
            // Q = 2 and the result is (Q = 2 And P < 5).
            var newExprsName = RemoveExpressionInScope(expression, scope);

            if (newExprsName == null)
            {
                // Nothing outside the scope remains, so the new expression stands alone; a null
                // one clears the filter.
                return newExpression;
            }

            if (newExpression == null)
            {
                return newExprsName;
            }

            return FilterExpression.Combine(FilterCombination.And, newExprsName, newExpression);
        }

        /// <summary>
        /// Removes and expression in a give scope.
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="scope"></param>
        public static FilterExpression RemoveExpressionInScope(this FilterExpression expression, string scope)
        {
            switch (expression)
            {
                case FilterNaryExpression fne:
                    {
                        // An Or node cannot be split without changing its meaning, so if any leaf
                        // uses the scope the whole node is dropped, conditions on other paths
                        // included.
                        if(fne.FilterCombination == FilterCombination.Or)
                        {
                            return fne.ContainsScope(scope) ? null : fne;
                        }

                        switch (fne.FilterCombination)
                        {
                            case FilterCombination.And:
                                // Each child is pruned recursively and empty results are
                                // discarded; one survivor replaces the And node, and none gives
                                // null.
                                var nfne = fne.Expressions.Select(e => e.RemoveExpressionInScope(scope)).Where(fe => fe != null).Cast<FilterExpression>().ToList();

                                if (nfne.Count == 0)
                                {
                                    return null;
                                }

                                if (nfne.Count == 1)
                                {
                                    return nfne[0];
                                }

                                return new FilterNaryExpression(fne.FilterCombination, nfne);
                        }
                    }
                    break;

                case FilterNotExpression fne:
                    {
                        var fe = fne.NotExpression.RemoveExpressionInScope(scope);
                        // A Not over a fully removed child is removed too.
                        return fe != null ? new FilterNotExpression(fe) : null;
                    }

                case FilterOperationExpression foe:
                    {
                        return foe.FilterPath == scope ? null : foe;
                    }
            }

            // Other node types, and n-ary nodes with other combinations through the break above,
            // are returned unchanged.
            return expression;
        }

        /// <summary>
        /// Gets and expression in a give scope.
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="scope"></param>
        public static FilterExpression GetExpresssionInScope(this FilterExpression expression, string scope)
        {
            // A null expression, or one fully in scope, is returned as is, so an Or node whose
            // leaves all use the scope is kept whole.
            if (expression == null || expression.IsExpresssionInScope(scope))
            {
                return expression;
            }

            switch (expression)
            {
                case FilterNaryExpression fne:
                    {
                        switch (fne.FilterCombination)
                        {
                            case FilterCombination.And:
                                // Only And nodes are split; an Or that mixes paths, or any other
                                // combination, gives null through the break below.
                                var nfne = fne.Expressions.Select(e => e.GetExpresssionInScope(scope)).Where(fe => fe != null).Cast<FilterExpression>().ToList();

                                if (nfne.Count == 0)
                                {
                                    return null;
                                }

                                if (nfne.Count == 1)
                                {
                                    return nfne[0];
                                }

                                return new FilterNaryExpression(fne.FilterCombination, nfne);
                        }
                    }
                    break;

                case FilterNotExpression fne:
                    {
                        var fe = fne.NotExpression.GetExpresssionInScope(scope);
                        return fe != null ? new FilterNotExpression(fe) : null;
                    }

                case FilterOperationExpression foe:
                    {
                        return foe.FilterPath == scope ? foe : null;
                    }
            }

            // Any node not handled above adds nothing to the scope.
            return null;
        }

        /// <summary>
        /// Determines if the expression is only applicable to a specified scope.
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="scope"></param>
        public static bool IsExpresssionInScope(this FilterExpression expression, string scope)
        {
            switch (expression)
            {
                case FilterNaryExpression fne:
                    {
                        // Every child must be in scope; an n-ary node with no children counts as
                        // in scope because All is true on an empty sequence.
                        return fne.Expressions.All(fe => fe.IsExpresssionInScope(scope));
                    }

                case FilterNotExpression fne:
                    {
                        return fne.NotExpression.IsExpresssionInScope(scope);
                    }

                case FilterOperationExpression foe:
                    {
                        return foe.FilterPath == scope;
                    }
            }

            // Null and unknown node types are never in scope.
            return false;
        }

        /// <summary>
        /// Unlike IsExpresssionInScope, one matching leaf is enough.
        /// </summary>
        private static bool ContainsScope(this FilterExpression expression, string scope)
        {
            switch (expression)
            {
                case FilterNaryExpression fne:
                    {
                        return fne.Expressions.Any(fe => fe.ContainsScope(scope));
                    }

                case FilterNotExpression fne:
                    {
                        return fne.NotExpression.ContainsScope(scope);
                    }

                case FilterOperationExpression foe:
                    {
                        return foe.FilterPath == scope;
                    }
            }

            return false;
        }
    }
}
