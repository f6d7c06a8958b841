/*
 * Description attribute translated lazily: the first read of Description looks the key up through
 * C1Localizer, stores any translation as the description value, and clears the key so later reads
 * skip the lookup.
 */
using System;
using System.ComponentModel;

namespace C1.Util.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : DescriptionAttribute
    {
        private string _key;
        public C1DescriptionAttribute(string key)
        {
            _key = key;
            this.DescriptionValue = key;
        }

        /// <summary>
        /// Keeps the given description as the fallback text when no translation exists for key.
        /// </summary>
        public C1DescriptionAttribute(string key, string description)
        {
            _key = key;
            this.DescriptionValue = description;
        }

        public override string Description
        {
            get
            {
                if (_key != null)
                {
                    string localizedDescription = C1Localizer.GetStringDescription(_key);
                    if (localizedDescription != null)
                    {
                        this.DescriptionValue = localizedDescription;
                    }
                    _key = null;
                }
                return base.Description;
            }
        }
    }
}
