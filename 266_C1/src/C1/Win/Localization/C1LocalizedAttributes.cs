using System;
using System.ComponentModel;

namespace C1.Win.Localization
{
    /// <summary>
    /// A description looked up under its key in the given strings class (through StringsManager),
    /// falling back to the English text. Base of C1.Win.C1DescriptionAttribute; written from its callers.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class C1DescriptionAttribute : DescriptionAttribute
    {
        private readonly Type _stringsType;
        private readonly string _key;
        private bool _localized;

        public C1DescriptionAttribute(Type stringsType, string key, string description)
            : base(description)
        {
            _stringsType = stringsType;
            _key = key;
        }

        public override string Description
        {
            get
            {
                if (!_localized)
                {
                    _localized = true;
                    DescriptionValue = StringsManager.GetString(_stringsType, _key, DescriptionValue, null);
                }
                return DescriptionValue;
            }
        }
    }

    /// <summary>
    /// A category looked up under its key in the given strings class (through StringsManager),
    /// falling back to the English name. Base of C1.Win.C1CategoryAttribute; written from its callers.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class C1CategoryAttribute : CategoryAttribute
    {
        private readonly Type _stringsType;
        private readonly string _key;

        public C1CategoryAttribute(Type stringsType, string categoryName)
            : this(stringsType, categoryName, categoryName)
        {
        }

        public C1CategoryAttribute(Type stringsType, string key, string categoryName)
            : base(categoryName)
        {
            _stringsType = stringsType;
            _key = key;
        }

        protected override string GetLocalizedString(string value)
        {
            return StringsManager.GetString(_stringsType, _key, value, null);
        }
    }
}
