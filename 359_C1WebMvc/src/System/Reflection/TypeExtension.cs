using System.Dynamic;
using System.Reflection;
using SmartAssembly.Attributes;

namespace System.Reflection
{
    /// <summary>
    /// Extend methods for System.Type
    /// </summary>
    [DoNotObfuscate]
    internal static class TypeExtension
    {
        /// <summary>
        /// Returns the assembly that declares the type; the product assembly for licensing is found
        /// through this.
        /// </summary>
        [DoNotObfuscate]
        public static Assembly Assembly(this Type type)
        {
            return type.GetTypeInfo().Assembly;
        }

        public static Type BaseType(this Type type)
        {
            return type.GetTypeInfo().BaseType;
        }

        /// <summary>
        /// Gets an INestedPropertyInfo corresponding to a nested property of the provided type.
        /// </summary>
        /// <param name="type">The type to inspect.</param>
        /// <param name="name">The string name to use to look up the nested property. This name is case-sensitive and will be split along '.' characters to look up each sub-property.</param>
        /// <returns>An INestedPropertyInfo object corresponding to the provided chained type and name, otherwise null.</returns>
        public static INestedPropertyInfo GetNestedProperty(this Type type, string name)
        {
            // A null path yields null rather than throwing.
            if (name == null)
                return null;
            // Members of an ExpandoObject are not reflected properties, so the whole name is
            // wrapped as-is without splitting on dots.
            if (type == typeof(ExpandoObject))
                return new ExpandoObjectPropertyInfo(name);
            var levels = name.Split('.');
            INestedPropertyInfo current = null;
            Type textType = type;
            // Each level wraps the previous one, so the result chains from the root property to
            // the last segment. For example, "A.B" gives B wrapped around A.
            foreach (string level in levels)
            {
                var property = textType.GetProperty(level);
                // Any missing segment makes the whole lookup return null, not a partial chain.
                if (property == null)
                    return null;
                textType = property.PropertyType;
                current = new NestedPropertyInfo(current, property);
            }
            return current;
        }
    }
}
