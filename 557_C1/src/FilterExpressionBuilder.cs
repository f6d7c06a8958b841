/*
 * Turns FilterDescriptor and SortDescription lists into LINQ expression trees over items of type
 * T, and evaluates a single filter operator directly on two object values. BuildFilterPredicate
 * walks the descriptors in order, resolves each dotted path on a parameter x and converts the
 * descriptor value to the member type with FixValue. It then builds one comparison per descriptor
 * with BuildComparison and folds the results with AndAlso or OrElse. The Try and Get wrappers
 * catch any exception, strip TargetInvocationException layers left by reflective calls, and return
 * a ClientViewSourceException through an out parameter. Sort keys can fall back to the key
 * properties a ClientDatabase reports for T.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using C1;
using C1.Data;
using C1.Data.ClientDb;
using C1.Data.DataSource;

internal class FilterExpressionBuilder
{
    #region Constants

    /// <summary>
    /// Typed null string used by the null guard on case-insensitive relational comparisons, so the
    /// guard compares string with string.
    /// </summary>
    static readonly Expression NullStringExpression = Expression.Constant(null, typeof(string));
    /// <summary>
    /// Picks the Enumerable.Contains overload with two parameters (source and value), not the one
    /// taking an IEqualityComparer. It is still open generic and is closed over an element type
    /// where used.
    /// </summary>
    static MethodInfo ContainsMethod = typeof(Enumerable).GetMember("Contains").Cast<MethodInfo>().Single(m => m.GetParameters().Length == 2);

    #endregion Constants

    #region Methods

    #region Filter

    /// <summary>
    /// Folds the dotted path into nested member accesses, e.g. expr with "Customer.Name" gives
    /// expr.Customer.Name. Each segment must be a property or field of the previous member's type,
    /// or Expression.PropertyOrField throws.
    /// </summary>
    static Expression DoGetPropertyPath(Expression expr, string path)
    {
        return path.Split('.').Aggregate(expr, Expression.PropertyOrField);
    }

    /// <summary>
    /// Wraps the same member chain in a one-parameter lambda such as x =&gt; x.Customer.Name, with
    /// the parameter typed as definedIn.
    /// </summary>
    static LambdaExpression DoGetPropertyPath(Type definedIn, string propertyPath)
    {
        var x = Expression.Parameter(definedIn, "x");
        return Expression.Lambda(DoGetPropertyPath(x, propertyPath), x);
    }

    /// <summary>
    /// Builds one comparison between a member expression and a value expression. Case-insensitivity
    /// is done by calling ToLower on both sides, and the result is then guarded by a null test on
    /// the original, unlowered property.
    /// </summary>
    internal static Expression BuildComparison(Expression property, FilterOperator filterOperator, bool caseSensitive, Expression filterValue)
    {
        var originalProperty = property;
        // Only string properties can be compared case-insensitively; every other type is treated
        // as case-sensitive.
        if (property.Type != typeof(string))
            caseSensitive = true;
        if (!caseSensitive)
        {
            var check = filterValue as ConstantExpression;
            // ToLower cannot be called on a null constant, so a comparison with null stays
            // case-sensitive and unguarded, e.g. x.Name == null.
            if (check != null && check.Value == null)
                caseSensitive = true;
            else
            {
                property = Expression.Call(property, "ToLower", null);
                filterValue = Expression.Call(filterValue, "ToLower", null);
            }
        }

        switch (filterOperator)
        {
            default:
                break;
            case FilterOperator.IsEqualTo:
            case FilterOperator.IsNotEqualTo:
            case FilterOperator.IsLessThan:
            case FilterOperator.IsLessThanOrEqualTo:
            case FilterOperator.IsGreaterThanOrEqualTo:
            case FilterOperator.IsGreaterThan:
                {
                    // Maps the operator name to an ExpressionType by trimming "Is" and a trailing
                    // "To". IsLessThanOrEqualTo becomes LessThanOrEqual, IsNotEqualTo becomes
                    // NotEqual, and IsGreaterThan stays GreaterThan.
                    var methodName = filterOperator.ToString().Substring("Is".Length);
                    if (methodName.EndsWith("To"))
                        methodName = methodName.Substring(0, methodName.Length - "To".Length);
                    var expression = Expression.MakeBinary((ExpressionType)Enum.Parse(typeof(ExpressionType), methodName), property, filterValue);

                    // After lowering, the original property must be non-null before the lowered
                    // side is evaluated. AndAlso short-circuits, so an item with a null Name
                    // yields false instead of calling ToLower on null.
                    return caseSensitive ? (Expression)expression : Expression.AndAlso(Expression.NotEqual(originalProperty, NullStringExpression), expression);
                }

            case FilterOperator.StartsWith:
            case FilterOperator.EndsWith:
            case FilterOperator.Contains:
            case FilterOperator.IsContainedIn:
                {
                    // IsContainedIn reverses the roles: the filter value becomes the target and
                    // the property becomes the argument, which gives value.Contains(property)
                    // under the Contains method name.
                    var isSwap = filterOperator == FilterOperator.IsContainedIn;
                    if (isSwap)
                    {
                        var temp = property;
                        property = filterValue;
                        filterValue = temp;
                    }
                    var methodName = isSwap ? FilterOperator.Contains.ToString() : filterOperator.ToString();
                    var filterValueTypes = new[] { filterValue.Type };
                    Expression result;
                    // If the target type has no instance Contains accepting the argument type, the
                    // target is cast to a sequence of that type and Enumerable.Contains is called
                    // instead, e.g. x.P.Cast<int>().Contains(5).
                    if ((filterOperator == FilterOperator.Contains || filterOperator == FilterOperator.IsContainedIn) &&
                        property.Type.GetMethod(methodName, filterValueTypes) == null)
                    {
                        property = Expression.Call(typeof(Enumerable).GetMethod("Cast").MakeGenericMethod(filterValueTypes), property);
                        result = Expression.Call(ContainsMethod.MakeGenericMethod(filterValueTypes), property, filterValue);
                    }
                    else
                        result = Expression.Call(property, methodName, null, filterValue);

                    // The swapped form is not null-guarded. Every other form requires the original
                    // property to be non-null before the method is called on it.
                    return isSwap ? result : Expression.AndAlso(Expression.NotEqual(originalProperty, Expression.Constant(null, originalProperty.Type)), result);
                }
        }
        // Operators not listed in the switch reach Ensure.Fail, and null is returned after it.
        Ensure.Fail();
        return null;
    }

    /// <summary>
    /// Evaluates one operator on in-memory values. valueLeft plays the item's member value and
    /// valueRight the filter value.
    /// </summary>
    internal static bool EvaluateFilter(FilterOperator filterOperator, bool caseSensitive, object valueLeft, object valueRight)
    {
        // if string, let both operands turn to lower case.
        if (!caseSensitive && (filterOperator <= FilterOperator.IsGreaterThan) && valueLeft is string && valueRight is string)
        {
            // Runs only when both operands are strings and the operator is declared no later than
            // IsGreaterThan in FilterOperator. The text operators lower their own strings further
            // down.
            valueLeft = ((string)valueLeft).ToLower();
            valueRight = ((string)valueRight).ToLower();
        }
        switch (filterOperator)
        {
            case FilterOperator.IsEqualTo: return object.Equals(valueLeft, valueRight);
            case FilterOperator.IsNotEqualTo: return !object.Equals(valueLeft, valueRight);

            case FilterOperator.IsLessThan:
            case FilterOperator.IsLessThanOrEqualTo:
            case FilterOperator.IsGreaterThanOrEqualTo:
            case FilterOperator.IsGreaterThan:
                // Comparer.DefaultInvariant uses the invariant culture and ranks null below any
                // other value, so null IsLessThan 3 is true. Values it cannot compare make it
                // throw ArgumentException.
                var compareToResult = Comparer.DefaultInvariant.Compare(valueLeft, valueRight);
                switch (filterOperator)
                {
                    case FilterOperator.IsGreaterThan: return compareToResult > 0;
                    case FilterOperator.IsGreaterThanOrEqualTo: return compareToResult >= 0;
                    case FilterOperator.IsLessThan: return compareToResult < 0;
                    case FilterOperator.IsLessThanOrEqualTo: return compareToResult <= 0;
                }
                break;
            case FilterOperator.StartsWith:
            case FilterOperator.EndsWith:
            case FilterOperator.Contains:
                {
                    // A non-string sequence on the left is also searched element by element, while
                    // a string is only treated as text.
                    var items = valueLeft is IEnumerable && !(valueLeft is string) ?
                                    (valueLeft as IEnumerable).Cast<object>() :
                                    null;
                    // Convert.ToString turns null into an empty string, so null StartsWith null is
                    // true through the text test.
                    var strLeft = Convert.ToString(valueLeft);
                    var strRight = Convert.ToString(valueRight);

                    if (!caseSensitive)
                    {
                        strLeft = strLeft.ToLower();
                        strRight = strRight.ToLower();
                        // Lowers string elements and leaves other elements unchanged. The query is
                        // deferred, so the lowering happens when an element test enumerates it.
                        items = items?.Select(x => new { x, str = x as string }).Select(pair => pair.str == null ? pair.x : pair.str.ToLower());
                    }

                    switch (filterOperator)
                    {
                        // The element test uses == on object, which compares references, and then
                        // falls back to the text test. Either match returns true.
                        case FilterOperator.StartsWith: return items != null && items.FirstOrDefault() == valueRight || strLeft.StartsWith(strRight);
                        case FilterOperator.EndsWith: return items != null && items.LastOrDefault() == valueRight || strLeft.EndsWith(strRight);
                        // filterOperator still reads IsContainedIn after the goto below, so this
                        // label sends it to the Contains test, with the list now in valueLeft.
                        case FilterOperator.IsContainedIn:
                        case FilterOperator.Contains: return items?.Contains(!caseSensitive && valueRight is string ? strRight : valueRight) == true || strLeft.Contains(strRight);
                    }
                }
                break;
            case FilterOperator.IsContainedIn:
                // reverse order, as input item and value list are swapped
                var temp = valueLeft;
                valueLeft = valueRight;
                valueRight = temp;
                // After the swap the IsContainedIn case runs the shared code below, where it is
                // handled like Contains.
                goto case FilterOperator.StartsWith;
        }
        // Operators matched by no case evaluate to false.
        return false;
    }

    /// <summary>
    /// Combines all active descriptors into one predicate over T. The index in thrown messages is
    /// the descriptor's position in the list.
    /// </summary>
    internal static Expression<Func<T, bool>> BuildFilterPredicate<T>(IList<FilterDescriptor> filterDescriptors, FilterDescriptorLogicalOperator logicalOperator, CultureInfo culture)
    {
        var modelParam = Expression.Parameter(typeof(T), "x");
        Expression expression = null;
        for (int i = 0; i < filterDescriptors.Count; i++)
        {
            var filterDescriptor = filterDescriptors[i];
            // An empty or null path is an error, not a skipped descriptor.
            if (String.IsNullOrEmpty(filterDescriptor.PropertyPath))
                throw new InvalidOperationException(EMData.FilterDescriptor_PropertyPathIsNull.InvariantFormat(i));
            // The ignore check runs on both the raw and the converted value. With IgnoredValue 0
            // (int) and an int property, a Value of "0" passes this check but converts to 0 and is
            // skipped at the second one.
            if (Equals(filterDescriptor.Value, filterDescriptor.IgnoredValue))
                continue;
            var property = DoGetPropertyPath(modelParam, filterDescriptor.PropertyPath);
            var value = FixValue(filterDescriptor.Value, property.Type, culture);
            if (Equals(value, filterDescriptor.IgnoredValue))
                continue;
            // coerce to correct value(s) in case of...
            if (property.Type != typeof(string) && filterDescriptor.Operator == FilterOperator.IsContainedIn)
            {
                // isContainedIn operator with other than string property type...
                // ...check value supports sequence
                if (!(value is IEnumerable))
                    throw new NotSupportedException(EMData.FilterDescriptor_IsContainedInNull);
                // ...ensure item per property type if necessary
                if (!typeof(IEnumerable<>).MakeGenericType(property.Type).IsAssignableFrom(value.GetType()))
                    value = typeof(Enumerable).GetMethod("Cast").MakeGenericMethod(property.Type).Invoke(null, new object[] { value });
            }

            // The reflective Enumerable.Cast call above runs outside this try, so an exception
            // from that call reaches the caller as a TargetInvocationException, which the wrappers
            // unwrap.
            Expression filterExpression;
            try
            {
                // The constant is typed as the property type by default. For IsContainedIn on a
                // non-string property it takes the runtime type of the sequence, and for Contains
                // it takes what GetSequenceElementType returns for the property.
                var valueType = property.Type;
                if (valueType != typeof(string))
                {
                    if (filterDescriptor.Operator == FilterOperator.IsContainedIn)
                        valueType = value.GetType();
                    else if (filterDescriptor.Operator == FilterOperator.Contains)
                        valueType = property.Type.GetSequenceElementType();
                }
                // For a string property, an IsContainedIn value stays a string, so BuildComparison
                // produces a substring test: Value "Ann Bob" matches items whose Name is "Ann".
                filterExpression = BuildComparison(property, filterDescriptor.Operator, filterDescriptor.IsCaseSensitive, Expression.Constant(value, valueType));
            }
            catch (Exception ex)
            {
                // Any builder failure is reported with the descriptor's index, and the original
                // exception is kept as the inner one.
                throw new NotSupportedException(EMData.FilterDescriptor_IsNotSupported.InvariantFormat(i), ex);
            }
            // A left fold: descriptors A, B and C under Or give (A || B) || C, and the first
            // active descriptor starts the chain.
            expression = expression == null ? filterExpression :
                         logicalOperator == FilterDescriptorLogicalOperator.And ? Expression.AndAlso(expression, filterExpression) :
                         Expression.OrElse(expression, filterExpression);
        }
        // Null when the list is empty or every descriptor was skipped.
        return expression == null ? null : Expression.Lambda<Func<T, bool>>(expression, modelParam);
    }

    /// <summary>
    /// Failures come back in error with a null result. A null result with a null error means no
    /// descriptor contributed a condition.
    /// </summary>
    internal static Expression<Func<T, bool>> TryBuildFilterPredicate<T>(IList<FilterDescriptor> filterDescriptors, FilterDescriptorLogicalOperator logicalOperator, CultureInfo culture, out ClientViewSourceException error)
    {
        error = null;
        try
        {
            return BuildFilterPredicate<T>(filterDescriptors, logicalOperator, culture);
        }
        catch (Exception e)
        {
            // Reflective calls wrap the real failure, so the message is taken from the innermost
            // non-wrapper exception.
            e = UnwrapInvocationException(e);
            error = new ClientViewSourceException(EMData.ClientViewSource_ErrorInFilterDescriptors.InvariantFormat(e.Message), e);
        }
        return null;
    }

    #endregion Filter

    #region Sort

    /// <summary>
    /// Yields one order key per sort description with a non-blank name, in order, each built from a
    /// lambda x =&gt; x.Path that shares one parameter. The query is lazy, so path errors surface
    /// only when it is enumerated.
    /// </summary>
    internal static IEnumerable<IRemoteQueryOrderKey<T>> BuildOrderKeys<T>(IEnumerable<SortDescription> sortDescriptions)
    {
        var modelParam = Expression.Parameter(typeof(T), "x");
        return sortDescriptions.Where(d => !String.IsNullOrWhiteSpace((d).PropertyName))
                               .Select(d => new { d, key = DoGetPropertyPath(modelParam, (d).PropertyName) })
                               .Select(item => new { item, lambda = Expression.Lambda(item.key, modelParam) })
                               .Select(step => RemoteQueryExtensions.CreateOrderKey<T>(step.lambda, step.item.d.Direction == ListSortDirection.Ascending));
    }

    internal static IList<IRemoteQueryOrderKey<T>> GetOrderKeys<T>(IEnumerable<SortDescription> sortDescriptions, out ClientViewSourceException error)
    {
        error = null;
        try
        {
            // ToList forces the lazy query inside the try, so a bad property name is caught here
            // and not later by the caller.
            return BuildOrderKeys<T>(sortDescriptions).ToList();
        }
        catch (Exception e)
        {
            e = UnwrapInvocationException(e);
            error = new ClientViewSourceException(EMData.ClientViewSource_ErrorInSortDescriptors.InvariantFormat(e.Message), e);
        }
        // On error the shared empty instance is returned together with error.
        return C1.LiveLinq.EmptyArray<IRemoteQueryOrderKey<T>>.Instance;
    }

    /// <summary>
    /// Return <see cref="IRemoteQueryOrderKey{T}"/> instances per given sort descriptions.
    /// </summary>
    /// <typeparam name="T">Type of collection linq is running.</typeparam>
    /// <param name="sortDescriptions">SortDescription collection defines sort ordering.</param>
    /// <param name="database">Db is needed to get info about metadata.</param>
    /// <param name="doDefaultKey">Toggle for default sort key specified in metadata.</param>
    /// <param name="error">Collects error if not succeded.</param>
    /// <returns>The collected sort keys.</returns>
    internal static IList<IRemoteQueryOrderKey<T>> GetOrderKeysWithKeyFallback<T>(IEnumerable<SortDescription> sortDescriptions, ClientDatabase database, bool doDefaultKey, out ClientViewSourceException error)
    {
        // get error back and orderKeys
        var orderKeys = GetOrderKeys<T>(sortDescriptions, out error);

        // check if we want to have default sort order specified in metadata...
        if (orderKeys.Count == 0 && error == null && doDefaultKey)
        {
            // ...do get order key(s) from meta data
            var entityType = database.GetEntityType(typeof(T));
            // Add is reached only when error is null, so orderKeys is the list built by ToList and
            // never the shared empty instance. Keys are appended in KeyProperties order, and the
            // list stays empty when no entity type is known for T.
            if (entityType != null)
                foreach (var item in entityType.KeyProperties)
                    orderKeys.Add((IRemoteQueryOrderKey<T>)item.RemoteQueryOrderKey);
        }
        return orderKeys;
    }

    #endregion Sort

    #region misc

    /// <summary>
    /// Peels every Nullable layer, e.g. int? gives int. Other types come back unchanged.
    /// </summary>
    static Type GetUnderlyingNullableType(Type type)
    {
        while (type.IsOfGenericType(typeof(Nullable<>)))
            type = type.GetGenericArguments()[0];
        return type;
    }

    /// <summary>
    /// Converts a filter value to the member's type, ignoring nullability. Null and exact-type
    /// values come back unchanged, and values that are neither enum-parsable nor IConvertible are
    /// returned as given.
    /// </summary>
    static object FixValue(object value, Type type, CultureInfo culture)
    {
        type = GetUnderlyingNullableType(type);
        if (value == null || value.GetType() == type)
            return value;
        try
        {
            // Enum targets parse the value's text case-insensitively, so "red" matches a member
            // named Red. Enum.Parse also accepts numeric text such as "1". Other IConvertible
            // values use the given culture, e.g. "1,5" becomes 1.5 for a double under a
            // comma-decimal culture.
            if (type.IsEnum && !GetUnderlyingNullableType(value.GetType()).IsEnum)
                value = Enum.Parse(type, value.ToString(), true);
            else if (value is IConvertible)
                value = Convert.ChangeType(value, type, culture);
        }
        catch (Exception ex)
        {
            // Conversion failures are rethrown as an ArgumentException naming the source and
            // target types; any other exception propagates unchanged.
            if (ex is FormatException || ex is InvalidCastException || ex is NotSupportedException || ex is OverflowException || ex is ArgumentException)
                throw new ArgumentException(EMData.FilterDescriptor_CannotConvertValue.InvariantFormat(GetDisplayName(value.GetType()), GetDisplayName(type)));
            throw;
        }
        return value;
    }

    /// <summary>
    /// Returns the type name with "?" appended for Nullable types, e.g. Nullable&lt;int&gt; gives
    /// "Int32?".
    /// </summary>
    static string GetDisplayName(Type type)
    {
        var t = GetUnderlyingNullableType(type);
        var result = t.Name;
        if (type != t)
            result += "?";
        return result;
    }

    /// <summary>
    /// Finds the real exception behind reflection invocation wrappers.
    /// </summary>
    internal static Exception UnwrapInvocationException(Exception ex)
    {
        // Strips nested TargetInvocationException layers, e.g. two wrappers around an
        // InvalidCastException yield the InvalidCastException. A wrapper with no inner exception
        // is returned as it is.
        while (ex.InnerException != null &&
              (ex is TargetInvocationException))
            ex = ex.InnerException;

        return ex;
    }

    #endregion misc

    #endregion Methods
}
