using System;
using System.ComponentModel;

namespace C1.Win.Localization
{
	/// <summary>
    /// Specifies a localizable description for a property or event.
    /// </summary>
	[AttributeUsage(AttributeTargets.All)]
	#region DoNotObfuscateAttribute + ObfuscationAttribute handling
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	#endregion
	internal class C1DescriptionAttribute : DescriptionAttribute
	{
        private System.Type _stringsType;
		private string _key;

        /// <summary>
        /// Initializes new instance of the <see cref="C1DescriptionAttribute"/> class.
        /// </summary>
        /// <param name="stringsType">Type of the strings resources type to look string value from.</param>
        /// <param name="key">String resources key.</param>
        /// <param name="description">The description of the property.</param>
        public C1DescriptionAttribute(Type stringsType, string key, string description)
        {
            // A null or empty key is rejected because the key names the resource and is also the
            // last fallback text.
            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException("key");
            if (stringsType == null)
                throw new ArgumentException("stringsType");
			
            _stringsType = stringsType;
            _key = key;
			// This is kept as the default text passed to the resource lookup.
			DescriptionValue = description;
        }

		/// <summary>
		/// Initializes new instance of the <see cref="C1DescriptionAttribute"/> class.
		/// </summary>
		/// <param name="stringsType">Type of the strings resources type to look string value from.</param>
		/// <param name="key">String resources key.</param>
		/// <param name="formatDescription">The format description of the property.</param>
		/// <param name="ag0">The argument for the format description.</param>
		public C1DescriptionAttribute(Type stringsType, string key, string formatDescription, string ag0) : this(stringsType, key, string.Format(formatDescription, ag0)) { }

        /// <summary>
        /// Gets the description stored in this attribute.
        /// </summary>
        /// <value>The static description for this attribute.</value>
        public override string Description
        {
            get
            {
                // A key of "DataSource" is looked up as "Attributes.Description.DataSource". The
                // lookup runs on every read, and nothing is cached.
                string s = Localization.StringsManager.GetCustomString(_stringsType, "Attributes.Description." + _key, DescriptionValue);
				// A null or empty result falls back to the bare key, so the description is never
				// empty.
				return string.IsNullOrEmpty(s) ? _key : s;
            }
        }
    }
}
