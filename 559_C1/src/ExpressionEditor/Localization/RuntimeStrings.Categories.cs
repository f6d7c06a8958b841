/*
 * Supplies localized category captions, each read from the key "Categories/" plus the property
 * name, using the shared resource culture.
 */
using System;
using System.Text;

namespace C1.ExpressionEditor.Localization
{
    public partial class RuntimeStrings
    {
        public static class Categories
        {
            /// <summary>
            /// Nothing is cached, so every property access repeats the lookup. A missing resource
            /// returns the key itself, such as "Categories/Math", rather than null.
            /// </summary>
            private static string GetString(string name)
            {
                return Common<RuntimeStrings>.ResourceManager.GetString("Categories/" + name, resourceCulture);
            }
            public static string Functions { get { return GetString("Functions"); } }
            public static string Aggregate { get { return GetString("Aggregate"); } }
            public static string Text { get { return GetString("Text"); } }
            public static string DateTime { get { return GetString("DateTime"); } }
            public static string Logical { get { return GetString("Logical"); } }
            public static string Math { get { return GetString("Math"); } }
            public static string Convert { get { return GetString("Convert"); } }
            public static string Operators { get { return GetString("Operators"); } }
            public static string Fields { get { return GetString("Fields"); } }
            public static string Constants { get { return GetString("Constants"); } }
        }
    }
}
