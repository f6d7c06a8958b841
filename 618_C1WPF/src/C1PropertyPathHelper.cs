using System;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.WPF
{
    /// <summary>
    /// Helper class with static methods that may be helpful when properties are accessed via PropertyPath.
    /// </summary>
    public static class C1PropertyPathHelper
    {
        /// <summary>
        /// Returns the value of a property (specified by PropertyPath (useful for getting values of nested properties)).
        /// </summary>
        /// <param name="item"> Object that we get PropertyPath of.</param>
        /// <param name="propertyPath"> PropertyPath for the property.</param>
        /// <returns>The value of a property.</returns>
        public static object GetPropertyPathValue(object item, string propertyPath)
        {
            // Reads nested values by a dotted path such as "A.B.C".
            return ObjectEx.GetPropertyValue<object>(item, propertyPath);
        }
        /// <summary>
        /// Creates a method to get the value of a property (specified by PropertyPath (useful for getting values of nested properties)).
        /// </summary>
        /// <typeparam name="T">The type of the item.</typeparam>
        /// <typeparam name="X">The type of the property we would get.</typeparam>
        /// <param name="path"> PropertyPath for the property.</param>
        /// <returns>The method to get the value of a property.</returns>
        public static Func<T, X> CreateSelector<T, X>(string path)
        {
            // nullCheck is built up by MakePropertyAccess and guards the access expression here.
            // A null link part-way along the path therefore yields the default value.
            ParameterExpression param = Expression.Parameter(typeof(T), "i");
            Expression nullCheck = Expression.Constant(true, typeof(bool));
            Expression propertyPathExp = MakePropertyAccess(typeof(T), param, path, ref nullCheck);
            Expression guarded = Expression.Condition(nullCheck, propertyPathExp, Expression.Default(propertyPathExp.Type));
            return Expression.Lambda<Func<T, X>>(guarded, param).Compile();
        }

        /// <summary>
        /// Creates a method to get the value of a property (specified by PropertyPath (useful for getting values of nested properties)).
        /// </summary>
        /// <typeparam name="X">The type of the property we would get.</typeparam>
        /// <param name="type">The type of the item.</param>
        /// <param name="path"> PropertyPath for the property.</param>
        /// <returns>The method to get the value of a property.</returns>
        public static Func<object, X> CreateSelector<X>(Type type, string path)
        {
            ParameterExpression param = Expression.Parameter(typeof(object), "i");
            Expression nullCheck = Expression.Constant(true, typeof(bool));
            // The object parameter is cast to the real type so property lookup works. A wrong
            // runtime type throws InvalidCastException when the selector runs.
            var cast = Expression.Convert(param, type);
            Expression propertyPathExp = MakePropertyAccess(type, cast, path, ref nullCheck);
            // The result is converted so the body type matches the X return type, and nullCheck
            // guards it as in the generic overload.
            var castBack = Expression.Convert(propertyPathExp, typeof(X));
            Expression guarded = Expression.Condition(nullCheck, castBack, Expression.Default(typeof(X)));

            return Expression.Lambda<Func<object, X>>(guarded, param).Compile();
        }

        [DoNotObfuscate]
        internal static Expression MakePropertyAccess(Type type, Expression param, string propertyPath, ref Expression nullCheck)
        {
            // The path is split on '.', so each segment is one property name or one indexer step,
            // for example "Items[2].Name".
            string[] propertyNames = propertyPath.Split('.');
            Expression propertyPathExp = param;
            for (int i = 0; i < propertyNames.Length; i++)
            {
                // indexed property
                if (IsIndexedProperty(propertyPathExp, propertyNames[i]))
                {
                    // The int indexer is tried first. The string indexer is used only when no
                    // matching int indexer exists or the text does not convert to int.
                    var exp = MakeIndexPropertyAccess(propertyPathExp.Type, propertyPathExp, propertyNames[i], typeof(int), ref nullCheck);
                    if (exp == null)
                        exp = MakeIndexPropertyAccess(propertyPathExp.Type, propertyPathExp, propertyNames[i], typeof(string), ref nullCheck);
                    propertyPathExp = exp;
                }
                // property
                else
                {
                    // Expression.Property throws when the type has no such property.
                    propertyPathExp = Expression.Property(propertyPathExp, propertyNames[i]);
                }

                // update nullCheck
                if (!propertyPathExp.Type.IsValueType && i < propertyNames.Length - 1)
                {
                    nullCheck = Expression.AndAlso(nullCheck, Expression.NotEqual(propertyPathExp, Expression.Constant(null, typeof(object))));
                }
            }
            return propertyPathExp;
        }

        internal static bool IsIndexedProperty(Expression param, string propertyPath)
        {
            // A segment counts as indexed when it contains '[' or when the type has no property of
            // that name. The second case lets a bare key such as "Foo" fall through to a string
            // indexer.
            return param.Type.GetProperty(propertyPath) == null || propertyPath.Contains("[");
        }

        internal static Expression MakeIndexPropertyAccess(Type type, Expression currentPropertyAccess, string propertyPath, Type indexType, ref Expression nullCheck)
        {
            string name;
            string indexPath;
            Expression indexExpr = null;
            int leftBraceIndex = propertyPath.IndexOf('[');
            // "[idx]" indexes the current object directly. A bare name with no brace is treated as
            // the key of a string indexer (only on the string attempt).
            if (leftBraceIndex == 0 || leftBraceIndex == -1 && indexType == typeof(string))
            {
                // "[idx]"
                name = "Item";
                // For "[3]" this takes "3", the text between the first '[' and the first ']'.
                indexPath = leftBraceIndex == 0
                    ? propertyPath.Substring(1, propertyPath.IndexOf(']') - 1)
                    : propertyPath;

                // Only a property named "Item" with exactly one parameter of indexType is
                // accepted. That is the default indexer name used in C#.
                foreach (var prop in type.GetProperties())
                {
                    var parameters = prop.GetIndexParameters();
                    if (prop.Name.Equals(name) && parameters.Length == 1 && parameters[0].ParameterType == indexType)
                    {
                        try
                        {
                            // If the text does not convert to indexType the exception is swallowed
                            // and indexExpr stays null, which tells the caller to try the next
                            // index type.
                            var convIdx = System.Convert.ChangeType(indexPath, indexType, null);
                            indexExpr = Expression.Call(currentPropertyAccess, prop.GetGetMethod(), new Expression[] { Expression.Constant(convIdx) });
                        }
                        catch { }
                        break;
                    }
                }
            }
            else if (leftBraceIndex > 0)
            {
                // For "Rows[2]" the name is "Rows" and the index part is "[2]". That part is
                // resolved by recursing on the type of Rows.
                name = propertyPath.Substring(0, leftBraceIndex);
                indexPath = propertyPath.Substring(leftBraceIndex, propertyPath.IndexOf(']') - leftBraceIndex + 1);
                indexExpr = MakePropertyAccess(type, currentPropertyAccess, name, ref nullCheck);
                var t = type.GetProperty(name).PropertyType;
                indexExpr = MakeIndexPropertyAccess(t, indexExpr, indexPath, indexType, ref nullCheck);
            }

            return indexExpr;
        }

        [DoNotObfuscate]
        internal static Expression Convert(Expression exp, Type type)
        {
            Expression convExp = exp;
            // A Convert node is used directly only for T to Nullable<T>. Every other mismatch goes
            // through Convert.ChangeType at run time, then gets a cast.
            if (exp.Type != type)
            {
                try
                {
                    if (type.IsNullableType() && type.GetNonNullableType() == exp.Type)
                    {
                        convExp = Expression.Convert(convExp, type);
                    }
                    else
                    {
                        var mi = typeof(System.Convert).GetMethod("ChangeType", new Type[] { typeof(object), typeof(Type), typeof(IFormatProvider) });
                        convExp = Expression.Call(mi, exp, Expression.Constant(type, typeof(Type)), Expression.Constant(null, typeof(IFormatProvider)));
                        convExp = Expression.Convert(convExp, type);
                    }
                }
                catch { }
            }
            return convExp;
        }
    }
}
