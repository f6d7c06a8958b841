// Written from the callers: the tree view's localization namespace (the description and category attributes its
// properties carry, and the message strings TreeModel shows), which stands in no part.
using System;
using System.ComponentModel;

namespace C1.Win.TreeView.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(description)
        {
            Key = key;
        }

        public string Key { get; private set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : CategoryAttribute
    {
        public C1CategoryAttribute(string category)
            : base(category)
        {
        }
    }

    internal static class Strings
    {
        internal static class Errors
        {
            public static string InvalidExpressionColumnName
            {
                get { return "An expression column needs a name."; }
            }
        }

        internal static class DesignStrings
        {
            public static string EditExpression
            {
                get { return "Edit expression of {0}"; }
            }
        }
    }
}
