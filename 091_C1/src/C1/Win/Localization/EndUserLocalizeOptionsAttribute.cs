/*
 * Attribute that records end-user localization options for a class, property or field: a list of
 * property names, excluded member names, an exclude flag, and a description with its strings type
 * and key. The code only stores these values; whatever reads the attribute decides what they mean.
 */
using System;
namespace C1.Win.Localization
{
	/// <summary>
	/// Set of options controlling what can be localized.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
	[System.Reflection.Obfuscation(Exclude = true,
        ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
	class EndUserLocalizeOptionsAttribute : Attribute
	{
		private string[] _properties;
		private string[] _excludedMembers;
		private bool _exclude;
		private string _description;
		private Type _stringsType;
		private string _key;

		public EndUserLocalizeOptionsAttribute() : base()
		{
		}

		/// <summary>
		/// A call with no arguments binds to the parameterless constructor instead, which leaves
		/// Properties null.
		/// </summary>
		public EndUserLocalizeOptionsAttribute(params string[] properties)
			: base()
		{
			_properties = properties;
		}

		/// <summary>
		/// This is the only way to set Exclude, and it leaves Properties null.
		/// </summary>
		public EndUserLocalizeOptionsAttribute(bool exclude)
			: base()
		{
			_exclude = exclude;
		}

		public string[] Properties
		{
			get { return _properties; }
		}

		public string[] ExcludedMembers
		{
			get { return _excludedMembers; }
			set { _excludedMembers = value; }
		}

		public bool Exclude
		{
			get { return _exclude; }
		}

		/// <summary>
		/// Never returns null: an unset or null description reads as String.Empty.
		/// </summary>
		public string Description
		{
			get
			{
				if (_description != null)
					return _description;
				return String.Empty;
			}
			set { _description = value; }
		}

		public Type StringsType
		{
			get { return _stringsType; }
			set { _stringsType = value; }
		}

		public string Key
		{
			get { return _key; }
			set { _key = value; }
		}
	}
}
