using System;

using System.ComponentModel;
using App.Attributes;

namespace C1.Win.Localization
{
	/// <summary>
	/// Allows you to customize localization options for each property.
	/// If this attribute is applied to a type it affects all properties
	/// of that type unless they are marked with EndUserLocalizeOptionsAttribute individually.
	/// </summary>
	[ClassOnly]
	[AttributeUsage(AttributeTargets.Class | System.AttributeTargets.Property | System.AttributeTargets.Field)]
	internal class EndUserLocalizeOptionsAttribute : System.Attribute
	{
		private string[] _properties = null;
		private string[] _excludedMembers = null;
		private bool _exclude = false;
		private string _description = null;
		private Type _stringsType = null;
		private string _key = null;

		/// <summary>
		/// Initializes a new instance of EndUserLocalizeOptionsAttribute class.
		/// </summary>
		public EndUserLocalizeOptionsAttribute()
		{
		}

		/// <summary>
		/// Initializes a new instance of EndUserLocalizeOptionsAttribute class.
		/// </summary>
		/// <param name="properties">Properties which should be localized.</param>
		public EndUserLocalizeOptionsAttribute(params string[] properties)
		{
			// The params array is stored as passed, so a caller that keeps a reference to it
			// shares it with Properties.
			_properties = properties;
		}

		/// <summary>
		/// Initializes a new instance of EndUserLocalizeOptionsAttribute class.
		/// </summary>
		/// <param name="exclude">Specifies whether a class or a property should be excluded or included from localization.</param>
		public EndUserLocalizeOptionsAttribute(bool exclude)
		{
			_exclude = exclude;
		}

		/// <summary>
		/// Gets properties which should be localized.
		/// </summary>
		public string[] Properties
		{
			get { return _properties; }
		}

		/// <summary>
		/// Gets or sets names of the members which should be excluded from localization.
		/// Can be used to exclude from localization some properties of a structure and other types "on the fly".
		/// </summary>
		public string[] ExcludedMembers
		{
			get { return _excludedMembers; }
			set { _excludedMembers = value; }
		}

		/// <summary>
		/// Gets whether a class or a property should be excluded or included from localization.
		/// </summary>
		public bool Exclude
		{
			get { return _exclude; }
		}

		/// <summary>
		/// Gets or sets the description of a class or a property.
		/// </summary>
		public string Description
		{
			get
			{
				if (_description != null)
				{
					return _description;
				}
				// Callers never get null here; an unset description reads as an empty string.
				return string.Empty;
			}
			set
			{
				_description = value;
			}
		}

		/// <summary>
		/// Gets or sets the string manager for type of the localized property to use.
		/// </summary>
		public Type StringsType
		{
			get { return _stringsType; }
			set { _stringsType = value; }
		}

		/// <summary>
		/// String manager's key to use to lookup for the localized value of a property.
		/// </summary>
		public string Key
		{
			get { return _key; }
			set { _key = value; }
		}
	}

	/// <summary>
	/// Description and Category lookups go through StringsManager each time they are read, not when
	/// the attribute is constructed.
	/// </summary>
	[AttributeUsage(System.AttributeTargets.All)]
	[ClassOnly]
	internal class C1DescriptionAttribute : System.ComponentModel.DescriptionAttribute
	{
		private Type _stringsType;
		private string _key;
		/// <summary>
		/// Overloaded. Initializes a new instance of C1DescriptionAttribute class.
		/// </summary>
		public C1DescriptionAttribute(Type stringsType, string key, string description)
		{
			// Both checks run before any field is set, so a constructed instance always has a
			// non-empty key and a non-null strings type for the Description getter.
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

		/// <summary>
		/// Gets description.
		/// </summary>
		public override string Description
		{
			get
			{
				// The key is prefixed with "Attributes.Description.", so key "Width" is looked up
				// as "Attributes.Description.Width". The passed description acts as the default
				// value.
				string value = C1.Win.Localization.StringsManager.GetCustomString(_stringsType, "Attributes.Description." + _key, this.DescriptionValue);
				if (!string.IsNullOrEmpty(value))
				{
					return value;
				}
				
				// When both the custom string and the default description are null or empty, the
				// bare key is shown, which the constructor guarantees is non-empty.
				return _key;
			}
		}
	}

	[ClassOnly]
	[AttributeUsage(System.AttributeTargets.All)]
	internal class C1CategoryAttribute : System.ComponentModel.CategoryAttribute
	{
		private Type _stringsType;
		private string _value;
		string _defaultValue;
		/// <summary>
		/// Overloaded. Initializes a new instance of C1CategoryAttribute class.
		/// </summary>
		public C1CategoryAttribute(Type stringsType, string categoryName)
			:
			base(categoryName)
		{
			if (stringsType == null)
			{
				throw new ArgumentException("stringsType");
			}
			_stringsType = stringsType;
		}

		/// <summary>
		/// Overloaded. Initializes a new instance of C1CategoryAttribute class.
		/// </summary>
		public C1CategoryAttribute(Type stringsType, string key, string categoryName)
			:
			base(key)
		{
			if (stringsType == null)
			{
				throw new ArgumentException("stringsType");
			}
			_stringsType = stringsType;
			_defaultValue = categoryName;
		}

		/// <summary>
		/// Looks-up a localized string similar to the specified string.
		/// </summary>
		/// <param name="value">The string to look-up a localized string similar to.</param>
		/// <returns>A localized string similar to value.</returns>
		protected override string GetLocalizedString(string value)
		{
			// The first non-null result is cached for the life of the attribute, so later changes
			// to custom strings are not picked up by this instance.
			if (null != _value)
				return _value;
			// The lookup key is "Attributes.Category." plus the key passed to the base, for
			// example "Attributes.Category.Appearance". With the two-argument constructor
			// _defaultValue stays null, so only a found custom string avoids the base fallback.
			_value = C1.Win.Localization.StringsManager.GetCustomString(_stringsType, "Attributes.Category." + value, _defaultValue);
			if (null == _value)
				_value = base.GetLocalizedString(value) ?? value;
			return _value;
		}
	}
}
