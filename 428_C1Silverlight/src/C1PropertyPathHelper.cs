/*
 * Turns dotted property paths such as "Customer.Orders[0].Name" into accessors using expression
 * trees. There is a run-time lookup fallback for roots whose type implements ICustomTypeProvider.
 * MakePropertyAccess walks the path one segment at a time and hands bracketed segments to
 * MakeIndexPropertyAccess. The two methods recurse into each other for named indexers. During the
 * walk, each reference-typed intermediate link is ANDed into a nullCheck expression passed by ref.
 * The CreateSelector methods then compile a conditional that yields the default value when any
 * link is null.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace C1.Silverlight
{
    public static class C1PropertyPathHelper
    {
        /// <summary>
        /// Resolves a path at run time through ObjectEx. It is called once per segment when the
        /// root type implements ICustomTypeProvider.
        /// </summary>
        public static object GetPropertyPathValue(object item, string propertyPath)
        {
            return ObjectEx.GetPropertyValue<object>(item, propertyPath);
        }

        public static Func<T, X> CreateSelector<T, X>(string path)
        {
            ParameterExpression parameter = Expression.Parameter(typeof(T), "i");
            Expression nullCheck = Expression.Constant(true, typeof(bool));
            // The null check built up along the path guards the body, so a null link midway
            // yields the default value.
            Expression body = MakePropertyAccess(typeof(T), parameter, path, ref nullCheck);
            // For the path "A.B.C", the test is true && i.A != null && i.A.B != null. C itself is
            // not tested, because its value is returned rather than dereferenced.
            return Expression.Lambda<Func<T, X>>(Expression.Condition(nullCheck, body, Expression.Default(body.Type)), parameter).Compile();
        }

        /// <summary>
        /// Untyped variant: the object parameter is cast to type before the walk, and the result is
        /// cast to X. This lets callers build accessors for types known only at run time.
        /// </summary>
        public static Func<object, X> CreateSelector<X>(Type type, string path)
        {
            ParameterExpression parameter = Expression.Parameter(typeof(object), "i");
            Expression nullCheck = Expression.Constant(true, typeof(bool));
            Expression body = MakePropertyAccess(type, Expression.Convert(parameter, type), path, ref nullCheck);
            return Expression.Lambda<Func<object, X>>(Expression.Condition(nullCheck, Expression.Convert(body, typeof(X)), Expression.Default(typeof(X))), parameter).Compile();
        }

        internal static Expression MakePropertyAccess(Type type, Expression param, string propertyPath, ref Expression nullCheck)
        {
            // Segments are split on '.', so text inside brackets cannot contain a dot.
            string[] parts = propertyPath.Split('.');
            Expression current = param;
            for (int i = 0; i < parts.Length; i++)
            {
                if (IsIndexedProperty(parts[i]))
                {
                    // An int indexer is tried first. If no Item[int] exists, or the index text
                    // does not convert to int, an Item[string] is tried. So "[0]" uses a list's
                    // int indexer, while "[Name]" falls through to the string indexer.
                    Expression indexed = MakeIndexPropertyAccess(current.Type, current, parts[i], typeof(int), ref nullCheck);
                    if (indexed == null)
                    {
                        indexed = MakeIndexPropertyAccess(current.Type, current, parts[i], typeof(string), ref nullCheck);
                    }
                    current = indexed;
                }
                else if (type.GetInterfaces().Contains(typeof(ICustomTypeProvider)))
                {
                    // The ICustomTypeProvider test uses the root type passed in, not the current
                    // segment's type. Every plain segment of such a root therefore goes through
                    // GetPropertyPathValue.
                    MethodInfo getValueMethod = typeof(C1PropertyPathHelper).GetMethod("GetPropertyPathValue", new Type[] { typeof(object), typeof(string) });
                    current = Expression.Call(getValueMethod, current, Expression.Constant(parts[i], typeof(string)));
                }
                else
                {
                    // Expression.Property throws ArgumentException when the segment is not a
                    // property of the current expression's type.
                    current = Expression.Property(current, parts[i]);
                }
                // Only reference-typed links before the last segment are added to the null check,
                // because value types cannot be null.
                if (!current.Type.IsValueType && i < parts.Length - 1)
                {
                    nullCheck = Expression.AndAlso(nullCheck, Expression.NotEqual(current, Expression.Constant(null, typeof(object))));
                }
            }
            return current;
        }

        /// <summary>
        /// Any segment containing '[' counts as indexed. This covers both "[0]" and "Items[0]".
        /// </summary>
        internal static bool IsIndexedProperty(string propertyPath)
        {
            return propertyPath.Contains("[");
        }

        internal static Expression MakeIndexPropertyAccess(Type type, Expression currentPropertyAccess, string propertyPath, Type indexType, ref Expression nullCheck)
        {
            Expression result = null;
            // A segment that starts with '[' indexes the current value directly, through its
            // indexer property named Item.
            if (propertyPath.StartsWith("["))
            {
                string propertyName = "Item";
                // Takes the text between '[' and the first ']'. For example, "[12]" gives "12".
                string index = propertyPath.Substring(1, propertyPath.IndexOf(']') - 1);
                foreach (PropertyInfo property in type.GetProperties())
                {
                    ParameterInfo[] indexParameters = property.GetIndexParameters();
                    // Only an Item indexer with exactly one parameter of exactly indexType
                    // matches.
                    if (property.Name.Equals(propertyName) && indexParameters.Length == 1 && indexParameters[0].ParameterType == indexType)
                    {
                        try
                        {
                            // If the text cannot be converted to indexType, the exception is
                            // swallowed and result stays null. That null tells the caller to try
                            // another index type.
                            object indexValue = System.Convert.ChangeType(index, indexType, null);
                            result = Expression.Property(currentPropertyAccess, property, new Expression[] { Expression.Constant(indexValue) });
                        }
                        catch
                        {
                        }
                        // The search stops at the first matching indexer, whether or not the
                        // conversion succeeded.
                        break;
                    }
                }
            }
            else
            {
                // For "Items[3]", the name "Items" is accessed first. Then "[3]", brackets
                // included, is applied to that property's type by recursing.
                string propertyName = propertyPath.Substring(0, propertyPath.IndexOf('['));
                string index = propertyPath.Substring(propertyPath.IndexOf('['), propertyPath.IndexOf(']') - propertyPath.IndexOf('[') + 1);
                result = MakePropertyAccess(type, currentPropertyAccess, propertyName, ref nullCheck);
                // The property type comes from reflection on type using the plain name, so the
                // named collection must be a declared property of type.
                Type propertyType = type.GetProperty(propertyName).PropertyType;
                result = MakeIndexPropertyAccess(propertyType, result, index, indexType, ref nullCheck);
            }
            return result;
        }

        /// <summary>
        /// Builds an expression that converts exp to type, or returns exp unchanged when the types
        /// already match. Converting int to int? uses a plain cast. Other pairs, such as string to
        /// double, go through Convert.ChangeType with a null format provider followed by a cast. If
        /// building either form fails, exp is returned unconverted.
        /// </summary>
        internal static Expression Convert(Expression exp, Type type)
        {
            Expression result = exp;
            if (exp.Type != type)
            {
                try
                {
                    if (TypeEx.IsNullableType(type) && TypeEx.GetNonNullableType(type) == exp.Type)
                    {
                        result = Expression.Convert(result, type);
                    }
                    else
                    {
                        MethodInfo changeTypeMethod = typeof(System.Convert).GetMethod("ChangeType", new Type[] { typeof(object), typeof(Type), typeof(IFormatProvider) });
                        result = Expression.Call(changeTypeMethod, new Expression[] { exp, Expression.Constant(type, typeof(Type)), Expression.Constant(null, typeof(IFormatProvider)) });
                        result = Expression.Convert(result, type);
                    }
                }
                catch
                {
                }
            }
            return result;
        }
    }
}
