/*
 * Attribute on a class, property or field that only stores end-user localization settings:
 * property names, excluded members, an exclude flag, a description, and a strings type with its
 * key. It has no logic beyond Description turning an unset value into an empty string.
 */
using System;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.Win.Localization
{
	[DoNotObfuscateType]
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
    internal class EndUserLocalizeOptionsAttribute : Attribute
	{
		private string[] _properties;
		private string[] _excludedMembers;
		private bool _exclude;
		private string _description;
        /// <summary>
        /// No constructor sets StringsType or Key, so they are supplied as named arguments in the
        /// attribute usage.
        /// </summary>
        private System.Type _stringsType;
        private string _key;

		public EndUserLocalizeOptionsAttribute()
		{
		}

		/// <summary>
		/// Using the attribute with no arguments selects the parameterless constructor, which
		/// leaves Properties null rather than an empty array.
		/// </summary>
		public EndUserLocalizeOptionsAttribute(params string[] properties)
		{
			_properties = properties;
		}

		/// <summary>
		/// Exclude has no setter, so this constructor is the only way to set it.
		/// </summary>
		public EndUserLocalizeOptionsAttribute(bool exclude)
		{
			_exclude = exclude;
		}

		public string[] Properties
		{
			get
			{
				return _properties;
			}
		}

		public string[] ExcludedMembers
		{
			get
			{
				return _excludedMembers;
			}
			set
			{
				_excludedMembers = value;
			}
		}

		public bool Exclude
		{
			get
			{
				return _exclude;
			}
		}

		public string Description
		{
			get
			{
                if (_description != null)
				{
					return _description;
				}
				// An unset description reads as an empty string, never null.
				return string.Empty;
			}
			set
			{
				_description = value;
			}
		}

        /// <summary>
        /// Gets or sets the type that provides the strings.
        /// </summary>
        public Type StringsType
        {
            get { return _stringsType; }
            set { _stringsType = value; }
        }

        /// <summary>
        /// Gets or sets a name of string.
        /// </summary>
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }
	}
}
