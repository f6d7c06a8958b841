using System;
using SmartAssembly.Attributes;

namespace C1.Win.Localization
{
	/// <summary>
	/// Attribute that provides localization attributes for End-User Localization
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
	[DoNotObfuscateType]
    internal class EndUserLocalizeOptionsAttribute : Attribute
	{

		#region Fields

		/// <summary>
		/// Null unless the params constructor was used; that constructor with no arguments stores
		/// an empty array instead.
		/// </summary>
		private string[] _properties;
		private string[] _excludedMembers;
		private bool _exclude;
		private string _description;
		private Type _stringsType;
		private string _key;

		#endregion

		#region Ctor
	
		/// <summary>
		/// Default Ctor
		/// </summary>
		public EndUserLocalizeOptionsAttribute() {
		}

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="properties">
		/// Specify the list of properties not to be localized for the type to which this attribute is applied to
		/// </param>
		/// <example>
		/// [EndUserLocalizeOptions("Src", "DataSource")]
		/// </example>
		public EndUserLocalizeOptionsAttribute(params string[] properties) {
			_properties = properties;
		}

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="exclude">
		/// The type to which the current attribute is applied will be excluded from localization if True
		/// </param>
		public EndUserLocalizeOptionsAttribute(bool exclude) {
			// Only this constructor sets the flag; the others leave it false, so the type stays
			// included.
			_exclude = exclude;
		}

		#endregion

		#region Propeties

		/// <summary>
		/// Specifies the list of properties not to be localized for the type to which this attribute is applied to
		/// </summary>
		public string[] Properties {
			// Read-only and set only through the constructor; the caller's array is stored as
			// given, so changes to it show through here.
			get { 
				return _properties;
			}
		}
		
		/// <summary>
		/// Specifies the list of excluded members
		/// </summary>
		public string[] ExcludedMembers {
			get { return _excludedMembers; }
			set { _excludedMembers = value; }
		}

		/// <summary>
		/// The type to which the current attribute is applied will be excluded from localization if True
		/// </summary>
		public bool Exclude {
			get {
				return _exclude;
			}
		}

		/// <summary>
		/// The type to which the current attribute is applied will display the description.
		/// </summary>
		public string Description {
			get { 
				if (_description != null){
					return _description;
				}
				return string.Empty;
			}
			set {
				_description = value;
			}
		}

		/// <summary>
		/// Specifies the type of the translations strings
		/// </summary>
		public Type StringsType {
			get { return _stringsType; }
			set { _stringsType = value; }
		}

		/// <summary>
		/// Gets or sets the key with which to find object in OrganizedDictionary
		/// </summary>
		public string Key {
			get { return _key; }
			set { _key = value; }
		}

		#endregion

	}
}
