namespace C1.Win.Localization
{
	using System;
	/// <summary>
	/// Specifies end user localize options for class or property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
	#region DoNotObfuscateAttribute + ObfuscationAttribute handling
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	#endregion
	internal class EndUserLocalizeOptionsAttribute : Attribute
	{
		/// <summary>
		/// Stays null unless the params constructor is used.
		/// </summary>
		private string[] _properties;
		private string[] _excludedMembers;
		private bool _exclude;
		private string _description;
		private Type _stringsType;
		private string _key;

		/// <summary>
		/// Specifies end user localize options for class or property.
		/// </summary>
		public EndUserLocalizeOptionsAttribute()
		{
		}

		/// <summary>
		/// Initializes new instance of EndUserLocalizeOptionsAttribute class.
		/// </summary>
		/// <param name="properties">Properties to be localized.</param>
		public EndUserLocalizeOptionsAttribute(params string[] properties)
		{
			// A call with no arguments binds to the parameterless constructor, so this only
			// receives an array when at least one name or an explicit array is passed.
			_properties = properties;
		}

		/// <summary>
		/// Initializes new instance of EndUserLocalizeOptionsAttribute class.
		/// </summary>
		/// <param name="exclude">True to exclude class from end user localization, by default false.</param>
		public EndUserLocalizeOptionsAttribute(bool exclude)
		{
			// This constructor leaves Properties null, so callers must handle a null array.
			_exclude = exclude;
		}

		/// <summary>
		/// Gets the properties to be localized.
		/// </summary>
		public string[] Properties
		{
			get
			{
				return _properties;
			}
		}

		/// <summary>
		/// Optional collection of the properties
		/// which should be excluded from Properties hierarchy localization.
		/// </summary>
		public string[] ExcludedMembers
		{
			get
			{
				// Null unless it is set explicitly.
				return _excludedMembers;
			}
			set
			{
				_excludedMembers = value;
			}
		}

		/// <summary>
		/// Gets flag indicating whether the class or property is excluded from end user localization, by default false.
		/// </summary>
		public bool Exclude
		{
			get
			{
				return _exclude;
			}
		}

		/// <summary>
		/// Gets or sets the description of the class or property.
		/// If the description is null, an empty string is returned.
		/// </summary>
		public string Description
		{
			get
			{
				// Never returns null, so callers can compare or concatenate without a check.
				return _description ?? string.Empty;
			}
			set
			{
				_description = value;
			}
		}
		
		/// <summary>
		/// Gets or sets resources type in which to search for localized descriptions.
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
		/// Gets or sets C1Description key.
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
