// ASP.NET Core's type helper that FlexGridBase<T> uses to find a model's item type, written from that caller for
// MVC 5 (which has none): the closed form of a generic interface or base class that a type is or derives from.
using System;
using System.Linq;
using System.Reflection;

namespace C1.Web.Mvc
{
    internal static class ClosedGenericMatcher
    {
        /// <summary>
        /// Returns the closed generic type of the open generic interfaceType that queryType is, implements or derives
        /// from (List&lt;Order&gt; and IEnumerable&lt;&gt; give IEnumerable&lt;Order&gt;), or null.
        /// </summary>
        public static Type ExtractGenericInterface(Type queryType, Type interfaceType)
        {
            Func<Type, bool> matches = t => t.IsGenericType && t.GetGenericTypeDefinition() == interfaceType;
            if (matches(queryType))
                return queryType;
            var match = queryType.GetInterfaces().Where(matches).OrderBy(t => t.FullName, StringComparer.Ordinal).FirstOrDefault();
            for (var type = queryType.BaseType; match == null && type != null; type = type.BaseType)
                if (matches(type))
                    match = type;
            return match;
        }
    }
}
