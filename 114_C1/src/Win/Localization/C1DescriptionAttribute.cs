/*
 * Describes a member with text looked up by key through StringsManager each time Description is
 * read, falling back to the text passed to the constructor.
 */
using System;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.Win.Localization
{
	/// <summary>
	/// Specifies a localizable description for a property, event or other member.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[DoNotObfuscateType]
    internal class C1DescriptionAttribute : DescriptionAttribute
	{
        private Type _stringsType;
        private string _key;

        public C1DescriptionAttribute(Type stringsType, string key, string description)
		{
            // The key builds the lookup name and is the last fallback, so it must not be null or
            // empty.
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }
			if (stringsType == null)
			{
				throw new ArgumentException("stringsType");
			}
            _stringsType = stringsType;
            _key = key;
            DescriptionValue = description;
		}

		public override string Description
		{
			get
			{
				// With key "Size", the lookup name is "Attributes.Description.Size", and
				// DescriptionValue is passed as the default.
				string s = StringsManager.GetCustomString(_stringsType, "Attributes.Description." + _key, DescriptionValue);

				if (!string.IsNullOrEmpty(s))
				{
					return s;
				}
				// Reached only when both the lookup and the default are empty, so a non-empty key
				// is returned instead.
				return _key;
			}
		}
	}
}
