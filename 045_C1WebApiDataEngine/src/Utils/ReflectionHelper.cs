/*
 * Looks up a public property by name on a value's runtime type, returning null for a null value or
 * an unknown name.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace C1.Web.Api.DataEngine.Utils
{
    internal static class ReflectionHelper
    {
        public static PropertyInfo GetPropertyInfo(string proName,object parentValue)
        {
            if (parentValue != null )
            {
                return parentValue.GetType().GetProperty(proName);
            }
            return null;
        }
    }
}
