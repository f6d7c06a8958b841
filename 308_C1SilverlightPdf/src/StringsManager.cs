/*
 * Returns the default value it is given. Before that, it builds a dotted name from the enclosing
 * type names and the method name with its first four characters dropped.
 */
namespace C1.Silverlight.Pdf
{
    using System;
    using System.Reflection;
    using System.Text;

    internal static class StringsManager
    {
        public static string GetString(MethodBase mi, string defaultValue)
        {
            // Substring(4) throws if the method name is shorter than four characters.
            StringBuilder name = new StringBuilder(mi.Name.Substring(4));
            for (Type declaringType = mi.DeclaringType; declaringType.DeclaringType != null; declaringType = declaringType.DeclaringType)
            {
                name.Insert(0, ".");
                name.Insert(0, declaringType.Name);
            }
            return defaultValue;
        }
    }
}
