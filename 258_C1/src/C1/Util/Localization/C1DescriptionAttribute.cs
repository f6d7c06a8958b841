/*
 * Supplies a description attribute that resolves its text through C1Localizer on the first read of
 * Description, and keeps the constructor's text when the lookup returns null.
 */
using System;
using System.ComponentModel;

namespace C1.Util.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : DescriptionAttribute
    {
        private string _key;

        /// <summary>
        /// With one argument, the key also serves as the fallback description text.
        /// </summary>
        public C1DescriptionAttribute(string key)
        {
            _key = key;
            DescriptionValue = key;
        }

        public C1DescriptionAttribute(string key, string description)
        {
            _key = key;
            DescriptionValue = description;
        }

        public override string Description
        {
            get
            {
                if (_key != null)
                {
                    var description = C1Localizer.GetStringDescription(_key);
                    if (description != null)
                    {
                        DescriptionValue = description;
                    }
                    // Clearing the key means the lookup runs only once; later reads return the
                    // stored DescriptionValue.
                    _key = null;
                }
                return base.Description;
            }
        }
    }
}
