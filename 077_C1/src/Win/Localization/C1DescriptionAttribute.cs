using System;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.Win.Localization
{  
	/// <summary>
	/// Represents an attribute associated with C1 classes and specifies descriptions
    /// displayed by designers, such as the Visual Studio 
	/// Properties window.
	/// </summary>
	[DoNotObfuscateType]
    [AttributeUsage(AttributeTargets.All)]
	internal class C1DescriptionAttribute : DescriptionAttribute
	{
        private Type _stringsType;
        private string _key;

        /// <summary>
        /// The key is required because it forms the resource name and is the final fallback text.
        /// </summary>
        public C1DescriptionAttribute(Type stringsType, string key, string description)
		{
            if (String.IsNullOrEmpty(key))
			{
                throw new ArgumentNullException("key");
			}
            if (stringsType == null)
            {
                // This throws ArgumentException, not ArgumentNullException, for a null type.
                throw new ArgumentException("stringsType");
            }
            _stringsType = stringsType;
            _key = key;
            this.DescriptionValue = description;
		}

		/// <summary>
		/// Gets the description. If the Strings Manager exists, gets the string from the resource.
		/// </summary>
		public override string Description
		{
			get
			{
                // Looks up "Attributes.Description." plus the key, falling back to the constructor
                // text; if that is null or empty too, the key itself is shown.
                string value = StringsManager.GetCustomString(_stringsType, "Attributes.Description." + _key, DescriptionValue);
                if (!String.IsNullOrEmpty(value))
                    return value;
                return _key;
			}
		}
	}
}
