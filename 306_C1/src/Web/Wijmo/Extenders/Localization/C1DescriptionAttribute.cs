using System;
using System.Linq;
using System.Text;
using System.ComponentModel;

namespace C1.Web.Wijmo.Extenders.Localization
{
    /// <summary>
    /// Specifies the description of a property or event.
    /// Allows to localize.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// This is the resource key. DescriptionValue also holds it, so the base Description
        /// returns the key when nothing else resolves.
        /// </summary>
        private readonly string _key;
        private readonly string _default;

        /// <summary>
        /// Initializes a new instance of the C1DescriptionAttribute class
        /// </summary>
        /// <param name="key"></param>
        public C1DescriptionAttribute(string key)
        {
            // Without a default, _default stays null. A missing resource then yields the key
            // itself from the localizer.
            _key = key;
            DescriptionValue = key;
        }

        /// <summary>
        /// Initializes a new instance of the C1DescriptionAttribute class.
        /// </summary>
        /// <param name="key">The ID of related key</param>
        /// <param name="defaultvalue">DefaultValue</param>
        public C1DescriptionAttribute(string key, string defaultvalue)
        {
            _key = key;
            DescriptionValue = key;
            _default = defaultvalue;
        }

        /// <summary>
        /// Description string.
        /// </summary>
        public override string Description
        {
            get
            {
                // GetString already falls back to the default and then the key, so in practice it
                // does not return null. The trailing ?? chain only guards against a null result.
                return C1Localizer.GetString(_key, _default) ?? _default ?? base.Description;
            }
        }
        
    }

}
