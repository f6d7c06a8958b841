/*
 * Description attribute that resolves its text through LocalizationManager.GetDescription on first
 * read, keeping the id or supplied default when no translation exists.
 */
using System;
using System.ComponentModel;

namespace C1.Util.Localization
{
    /// <summary>
    /// Specifies the description to display for a property or event.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class LocalizedDescriptionAttribute : System.ComponentModel.DescriptionAttribute
    {
        // description ID; cleared once the description has been localized
        string _id;
        public LocalizedDescriptionAttribute(string id)
        {
            _id = id;
            DescriptionValue = id;
        }

        public LocalizedDescriptionAttribute(string id, string description)
        {
            _id = id;
            DescriptionValue = description;
        }

        public override string Description
        {
            get
            {
                // The lookup happens once: _id is cleared even when no translation was found, so
                // later reads return the stored value directly.
                if (_id != null)
                {
                    string localized = LocalizationManager.GetDescription(_id);
                    if (localized != null)
                    {
                        DescriptionValue = localized;
                    }
                    _id = null;
                }
                return base.Description;
            }
        }
    }
}
