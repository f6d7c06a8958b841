using System;

namespace C1.FenleVel
{
    /// <summary>
    /// The engine's category attribute: the key is looked up in its string table
    /// (C1.FenleVel.Localization.Strings), else the given name shows. Written from its callers.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string name)
            : base(typeof(C1.FenleVel.Localization.Strings), name, name)
        {
        }

        public C1CategoryAttribute(string key, string name)
            : base(typeof(C1.FenleVel.Localization.Strings), key, name)
        {
        }

        /// <summary>The name is the key in the given string table (018's report classes name TalleRenStrings).</summary>
        public C1CategoryAttribute(Type stringsType, string name)
            : base(stringsType, name, name)
        {
        }

        public C1CategoryAttribute(Type stringsType, string key, string name)
            : base(stringsType, key, name)
        {
        }
    }

    /// <summary>
    /// The engine's description attribute: the key is looked up in its string table
    /// (C1.FenleVel.Localization.Strings), else the English text shows. Written from its callers.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(C1.FenleVel.Localization.Strings), key, description)
        {
        }

        public C1DescriptionAttribute(Type stringsType, string key, string description)
            : base(stringsType, key, description)
        {
        }
    }
}
