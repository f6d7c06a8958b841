using System;
using System.Linq;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.Localization
{
	/// <summary>
	/// Specifies the localizable description for a property or event.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true,
        ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
	class C1DescriptionAttribute : DescriptionAttribute
	{
		#region Fields

		private Type _stringsType;
		private string _key;
		#endregion Fields

		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="C1DescriptionAttribute"/> class 
		/// with the specified description.
		/// </summary>
		/// <param name="key">Key used for look up localized description string.</param>
		/// <param name="description">Default description string.</param>
		/// <param name="stringsType">Type of resource class.</param>
		public C1DescriptionAttribute(Type stringsType, string key, string description)
			: base()
		{
			// The key must be non-empty and stringsType non-null; otherwise construction throws.
			if (string.IsNullOrEmpty(key))
				throw new ArgumentNullException("key");
			if (stringsType == null)
				throw new ArgumentException("stringsType");
			_stringsType = stringsType;
			_key = key;
			// The unlocalized text is kept as DescriptionValue and passed as the lookup default.
			this.DescriptionValue = description;
		}

		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="C1DescriptionAttribute"/> class
		/// with the specified description.
		/// </summary>
		/// <param name="key">Key used for look up localized description string.</param>
		/// <param name="formatDescription">
		/// Default description string format string.
		/// </param>
		/// <param name="arg0">String paramter used in forming final description string.</param>
		/// <param name="stringsType">Type of resource class.</param>
		public C1DescriptionAttribute(Type stringsType, string key, string formatDescription, string arg0)
			: this(stringsType, key, string.Format(formatDescription, arg0))
		{
		}

		/// <summary>
		/// Gets the localized description looked up through the resource class,
		/// or the key if none is found.
		/// </summary>
		public override string Description
		{
			get
			{
				// The lookup runs on every read with no caching. For key "Text" the resource name
				// is "Attributes.Description.Text".
				string description = StringsManager.GetCustomString(_stringsType, "Attributes.Description." + _key, DescriptionValue);
				// If both the lookup and the default text are empty, the raw key is shown instead.
				if (!string.IsNullOrEmpty(description))
					return description;

				return _key;
			}
		}
	}
}
