using System;
using System.Reflection;

namespace C1.Win.Localization
{
#pragma warning disable 1591

	/// <summary>
	/// Represents the attribute that determines which properties of the class 
	/// should be included in end-user localization (in the Localization Editor
	/// and using the StringsManager at run time).
	/// </summary>
	/// <remarks>
	/// Apply this attribute to the class definition to determine which properties 
	/// should be included in the end-user localization. If you do not apply the attribute, 
	/// none of the properties will be included.
	/// </remarks>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class EndUserLocalizeOptionsAttribute : Attribute
	{
		private string[] _properties;
		private bool _exclude;
		private string _description;
		private Type _stringsType;
		private string _key;

		/// <summary>
		/// Initializes a new instance of the EndUserLocalizeOptionsAttribute class with specified parameters.
		/// </summary>
		public EndUserLocalizeOptionsAttribute()
		{
		}

		/// <summary>
		/// Initializes a new instance of the EndUserLocalizeOptionsAttribute class including properties specified with parameters.
		/// </summary>
		public EndUserLocalizeOptionsAttribute(params string[] properties)
		{
			// The property-list form needs at least one name, and a null or empty list throws.
			if (properties == null || properties.Length == 0)
				throw new ArgumentException();
			_properties = properties;
		}

		/// <summary>
		/// Initializes a new instance of the EndUserLocalizeOptionsAttribute class excluding properties specified with parameters.
		/// </summary>
		public EndUserLocalizeOptionsAttribute(bool exclude)
		{
			// This form keeps no property names, so Properties stays null.
			_exclude = exclude;
		}

		/// <summary>
		/// Gets the properties
		/// </summary>
		public string[] Properties
		{
			get { return _properties; }
		}
		/// <summary>
		/// Gets the Exclude property
		/// </summary>
		public bool Exclude
		{
			get { return _exclude; }
		}
		/// <summary>
		/// Gets the Description property
		/// </summary>
		public string Description
		{
			get
			{
				// Returns an empty string rather than null when no description has been set.
				if (_description != null)
					return _description;
				return string.Empty;
			}
			set
			{
				_description = value;
			}
		}
		/// <summary>
		/// Gets the type that contains the localized 
		/// properties.
		/// </summary>
		public Type StringsType
		{
			get
			{
				return _stringsType;
			}
			set
			{
				_stringsType = value;
			}
		}
		/// <summary>
		/// Gets the key under which the localized properties are stored.
		/// </summary>
		public string Key
		{
			get
			{
				return _key;
			}
			set
			{
				_key = value;
			}
		}
	}
}
