using System;
using System.ComponentModel;
using System.Windows;

namespace C1.Util.Localization
{
    /// <summary>
    /// Specifies localized strings for <b>Description</b> attributes.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Holds the lookup key until the first read of Description; it is set to null after the
        /// first lookup.
        /// </summary>
        private string _key;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DescriptionAttribute"/> class.
        /// </summary>
        /// <param name="key"></param>
        public C1DescriptionAttribute(string key)
        {
            _key = key;
            DescriptionValue = key;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="C1DescriptionAttribute"/> class.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="description"></param>
        public C1DescriptionAttribute(string key, string description)
        {
            _key = key;
            DescriptionValue = description;
        }
        /// <summary>
        /// Gets the description stored in this attribute.
        /// </summary>
        public override string Description
        {
            get
            {
                // The localized text is looked up only once; later reads return the cached value.
                if (_key != null)
                {
                   string description = C1Localizer.GetStringDescription(_key);
                    if (description != null)
                    {
                        // When no localized text exists, the value set in the constructor is kept:
                        // the key itself or the supplied description.
                        DescriptionValue = description;
                    }
                    _key = null;
                }
                return base.Description;
            }
        }
    }
}
