using System;
using System.ComponentModel;

using C1.MellaTro.Settings;
using C1.Util.Licensing;
using C1.Win.LandeRoChecker;
namespace C1.MellaTro.Settings
{
	#region Nested types
	/// <summary>
	/// The converter returns an empty string as the collapsed text in a property grid, so only the
	/// expanded child properties show values.
	/// </summary>
	[TypeConverter(typeof(BaseSettings._ExpandableObjectConverter))]
	internal class BaseSettings : SpellOptionsBase
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="BaseSettings"/> class.
		/// </summary>
		/// <param name="category">Category of the spell checker's file format.</param>
		/// <param name="enabled">The value of the <see cref="Enabled"/> property.</param>
		/// <param name="extensions">The initial value for the <see cref="Extensions"/> list.</param>
		public BaseSettings(SpellCategory category, bool enabled, string[] extensions)
		{
			_fileCategory = category;

			_enabled = enabled;

			_extensions = new StringList(extensions);
		}
		#endregion	//Constructors

		#region Properties
        /// <summary>
		/// Gets or sets a <see cref="bool"/> value inidicating whether a document is scanned 
		/// or not.  If set to <c>True</c>, the spell checker will include such documents 
		/// in its search for misspelled words.
		/// </summary>
		[DefaultValue(DEF_ENABLED)]
		[DisplayNameResx("BaseSettings_EnabledDN")]
		[DescriptionResx("BaseSettings_EnabledDescr")]
		public virtual bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				_enabled = value;
			}
		}

		/// <summary>
		/// Gets a collection of file extensions (e.g. '.cs') to scan in the correspond category.
		/// </summary>
		[DisplayNameResx("BaseSettings_ExtensionsDN")]
		[Editor(typeof(StringList.ExtensionsEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DescriptionResx("BaseSettings_ExtensionsDescr")]
		public virtual StringList Extensions
		{
			get
			{
				return _extensions;
			}
		}

		/// <summary>
		/// Gets a value indicating the category of the document types associated with spell checker customization instance.
		/// </summary>
		/// <value>
		/// A <see cref="SpellCategory"/> enumeration value indicating the category of the document types associated with
		/// the instance of the <see cref="BaseSettings"/> type.
		/// </value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SpellCategory FileCategory
		{
			get
			{
				return _fileCategory;
			}
		}
		#endregion //Properties

		#region Obejct Model
		/// <summary>
		/// Compares two instances of <see cref="BaseSettings"/> object and returns
		/// true if they are the same, false otherwise
		/// </summary>
		/// <param name="obj">the object to compare with</param>
		/// <returns>true if they are the same</returns>
		public override bool Equals(object obj)
		{
			// FileCategory is not compared. Two settings of different categories with equal
			// Enabled and Extensions are equal.
			BaseSettings settings = obj as BaseSettings;
			if (settings == null)
			{
				return false;
			}
			return Enabled == settings.Enabled &&
				Extensions.Equals(settings.Extensions);
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion Object Model

		#region Fiedls
		private bool _enabled;
		private StringList _extensions;
		private SpellCategory _fileCategory;
		#endregion //Fiedls

		#region Constants

		#region DEF_
		public const bool DEF_ENABLED = true;
		#endregion
		#endregion //Constants

		#region Overrides of type converter
		class _ExpandableObjectConverter : ExpandableObjectConverter
		{
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType == typeof(string))
				{
					return string.Empty;
				}
                return base.ConvertTo(context, culture, value, destinationType);
			}
		}
		#endregion //Overrides of type converter
    }

	#region SpellOptionsBase
	/// <summary>
	/// Writes every property whose DesignerSerializationVisibility is Visible to a string-keyed
	/// dictionary and reads it back. Properties without that attribute count as Visible. Hidden
	/// ones, such as FileCategory, are skipped in both directions.
	/// </summary>
	internal class SpellOptionsBase : ISettingsPersister
	{
		#region ISettingsPersister Members
		/// <summary>
		/// Entries are added with Dictionary.Add, so the dictionary should start empty. A key that
		/// already matches a property name throws ArgumentException.
		/// </summary>
		public void SaveSettings(System.Collections.Generic.Dictionary<string, object> settingsDictionary)
		{
			if (settingsDictionary != null)
			{
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(this,
					new Attribute[] { DesignerSerializationVisibilityAttribute.Visible });
				foreach (PropertyDescriptor property in properties)
				{
					object value = property.GetValue(this);

					// A value that is itself a persister is written as a nested dictionary under
					// the property name, never as a string.
					ISettingsPersister hs = value as ISettingsPersister;
					if (hs != null)
					{
						System.Collections.Generic.Dictionary<string, object> settings = new System.Collections.Generic.Dictionary<string, object>();
						settingsDictionary.Add(property.Name, settings);
						hs.SaveSettings(settings);
					}
					else if (value != null)
					{
						// A read-only property is only written when its value implements IRestore,
						// because otherwise it could not be put back on load.
						if (!property.IsReadOnly || value is IRestore)
						{
							TypeConverter converter = property.Converter;
						if (converter.CanConvertTo(typeof(string)))
						{
							// A value is saved only if its converter can also read the string
							// back, unless IRestore lets the existing instance take the value.
							if (converter.CanConvertFrom(typeof(string)) || value is IRestore)
							{
								settingsDictionary.Add(property.Name, converter.ConvertToInvariantString(value));
							}
						}
					}
				}
			}
			}
		}
		public void LoadSettings(System.Collections.Generic.Dictionary<string, object> settingsDictionary)
		{
			if (settingsDictionary != null)
			{
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(this,
					new Attribute[] { DesignerSerializationVisibilityAttribute.Visible });
				// Keys without a matching visible property are ignored. Nested entries whose value
				// is not a dictionary are skipped, so current values stay.
				foreach (System.Collections.Generic.KeyValuePair<string, object> pair in settingsDictionary)
				{
					PropertyDescriptor property = properties[pair.Key];

					if (property != null)
					{
						object oValue = property.GetValue(this);

						ISettingsPersister hs = oValue as ISettingsPersister;
						if (hs != null)
						{
							System.Collections.Generic.Dictionary<string, object> val = pair.Value as System.Collections.Generic.Dictionary<string, object>;
							if (val != null)
							{
								hs.LoadSettings(val);
							}
						}
						else
						{
							string str = pair.Value as string;
							if (str != null)
							{
								TypeConverter converter = property.Converter;
								if (converter.CanConvertFrom(typeof(string)))
								{
									// Conversion and assignment failures are swallowed, so a bad
									// stored string leaves the property at its current value.
									try
									{
										object val = converter.ConvertFromString(str);

										// A read-only property keeps its instance. An IRestore
										// value takes the converted value in place, and any other
										// read-only value is left unchanged.
										if (!property.IsReadOnly)
										{
											property.SetValue(this, val);
										}
										else if (oValue is IRestore)
										{
											((IRestore)oValue).Restore(val);
										}
									}
									catch {  }
								}
							}
						}
					}
				}
			}
		}
		#endregion ISettingsPersister Members
	}

	#endregion SpellOptionsBase

	#region BaseSettingsExtReadOnly
	/// <summary>
	/// Extensions is marked read-only, and the plain UITypeEditor gives the property grid no
	/// editing UI for it.
	/// </summary>
	internal class BaseSettingsExtReadOnly : BaseSettings
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BaseSettingsExtReadOnly"/> class.
		/// </summary>
		/// <param name="category">Category of the spell checker's file format</param>
		/// <param name="enabled">The value of the <see cref="BaseSettings.Enabled"/> property.</param>
		/// <param name="extensions">The initial value for the <see cref="BaseSettings.Extensions"/> list.</param>
		public BaseSettingsExtReadOnly(SpellCategory category, bool enabled, string[] extensions) :
			base(category, enabled, extensions) { }
		/// <summary>
		/// Gets a collection of file extensions (e.g. '.cs') to scan in the correspond category.
		/// </summary>
		[Editor(typeof(System.Drawing.Design.UITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[ReadOnly(true)]
		public override StringList Extensions
		{
			get
			{
				return base.Extensions;
			}
		}
	}
	#endregion //BaseSettingsExtReadOnly
	#region BaseSettingsAttr
	internal class BaseSettingsAttr : BaseSettings
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BaseSettingsAttr"/> class.
		/// </summary>
		/// <param name="category">Category of the spell checker's file format</param>
		/// <param name="enabled">The value of the <see cref="BaseSettings.Enabled"/> property.</param>
		/// <param name="extensions">The initial value for the <see cref="BaseSettings.Extensions"/> list.</param>
		/// <param name="attributes">The initial value for the <see cref="Attributes"/> list.</param>
		public BaseSettingsAttr(SpellCategory category, bool enabled, string[] extensions, string[] attributes) :
			base(category, enabled, extensions)
		{
			_attributes = new StringList(attributes);
		}

		/// <summary>
		/// Gets a collection of attributes to scan in the correspond category.
		/// </summary>
		[DisplayNameResx("BaseSettingsAttr_AttributesDN")]
		[DescriptionResx("BaseSettingsAttr_AttributesDescr")]
		public virtual StringList Attributes
		{
			get
			{
				return _attributes;
			}
		}

		/// <summary>
		/// Compares two instances of <see cref="BaseSettingsAttr"/> object and returns
		/// true if they are the same, false otherwise
		/// </summary>
		/// <param name="obj">the object to compare width</param>
		/// <returns>true if they are the same</returns>
		public override bool Equals(object obj)
		{
			// When obj is a BaseSettings but not a BaseSettingsAttr, only the base fields decide
			// the result.
			bool res = base.Equals(obj);
			if (res)
			{
				BaseSettingsAttr other = obj as BaseSettingsAttr;
				if (other != null)
				{
					res = Attributes.Equals(other.Attributes);
				}
			}
			return res;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		private StringList _attributes;
	
	}
	#endregion BaseSettingsAttr
	#region BaseCodeSettings
	/// <summary>
	/// Settings for code files. Extensions are read-only in the property grid, and the default code
	/// elements are strings, comments and XML comments.
	/// </summary>
	internal class BaseCodeSettings : BaseSettingsExtReadOnly
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BaseCodeSettings"/> class.
		/// </summary>
		/// <param name="category">Category of the spell checker's file format.</param>
		/// <param name="enabled">The value of the <see cref="BaseSettings.Enabled"/> property.</param>
		/// <param name="extensions">The initial value for the <see cref="BaseSettings.Extensions"/> list.</param>
		/// <param name="elements"><see cref="CodeElements"/> to check in the source files.</param>
		public BaseCodeSettings(SpellCategory category, bool enabled, string[] extensions, CodeElements elements)
			: base(category, enabled, extensions)
		{
			_codeElementsToCheck = elements;
		}
		#region Properties
		/// <summary>
		/// Gets or sets a combination of code elements that the spell checker should
		/// look misspellings in.
		/// </summary>
		[Editor(typeof(FlagsUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DisplayNameResx("BaseCodeSettings_CodeElementsDN")]
		[DefaultValue(DEF_CODEELEMENTS)]
		[DescriptionResx("BaseCodeSettings_CodeElementsDescr")]
		public CodeElements CodeElements
		{
			get
			{
				return _codeElementsToCheck;
			}
			set
			{
				_codeElementsToCheck = value;
			}
		}
		#endregion Properties
		#region Object Model
		/// <summary>
		/// Compares two instances of <see cref="BaseCodeSettings"/> object and returns
		/// true if they are the same, false otherwise
		/// </summary>
		/// <param name="obj">the object to compare with</param>
		/// <returns>true if they are the same</returns>
		public override bool Equals(object obj)
		{
			bool res = base.Equals(obj);
			if (res)
			{
				BaseCodeSettings other = obj as BaseCodeSettings;
				if (other != null)
				{
					res &= (CodeElements == other.CodeElements);
				}
			}
			return res;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion Object Model

		#region Fields
		/// <summary>
		/// The constructor argument overwrites this initializer. DEF_CODEELEMENTS also feeds
		/// DefaultValue, so the property grid shows any other value in bold and lets Reset restore
		/// it.
		/// </summary>
		private CodeElements _codeElementsToCheck = DEF_CODEELEMENTS;
		#endregion //Fields
		
		#region Constants

		#region DEF_
		public const CodeElements DEF_CODEELEMENTS = CodeElements.Strings | CodeElements.Comments
					| CodeElements.XmlComments;
		#endregion
		#endregion //Constants
	}
	#endregion //BaseCodeSettings
	#region ScriptBlockCodeSettings

	/// <summary>
	/// Settings for script blocks embedded in another document. Enabled and Extensions are hidden
	/// in the property grid. Extensions is also left out of SaveSettings and LoadSettings, while
	/// Enabled is still persisted.
	/// </summary>
	class ScriptBlockCodeSettings : BaseSettingsExtReadOnly
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ScriptBlockCodeSettings"/> class.
		/// </summary>
		/// <param name="category">Category of the spell checker's file format.</param>
		/// <param name="enabled">The value of the <see cref="BaseSettings.Enabled"/> property.</param>
		/// <param name="extensions">The initial value for the <see cref="BaseSettings.Extensions"/> list.</param>
		/// <param name="elements"><see cref="SimplifiedCodeElements"/> to check in the source files.</param>
		/// <param name="scriptsToCheck">scripting languages blocks to check.</param>
		public ScriptBlockCodeSettings(SpellCategory category, bool enabled, string[] extensions,
									SimplifiedCodeElements elements, ScriptType scriptsToCheck)
			: base(category, enabled, extensions)
		{
			_codeElementsToCheck = elements;
			_scriptsToCheck = scriptsToCheck;
		}
		#region Properties

		/// <summary>
		/// Gets or sets a <see cref="bool"/> value inidicating whether a document is scanned 
		/// or not.  If set to <c>True</c>, the spell checker will include such documents 
		/// in its search for misspelled words.
		/// </summary>
		[Browsable(false)]
		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}
		/// <summary>
		/// Gets or sets a combination of code elements that the spell checker should
		/// look misspellings in.
		/// </summary>
		[DefaultValue(DEF_CODEELEMENTS)]
		[DisplayNameResx("BaseCodeSettings_CodeElementsDN")]
		[Editor(typeof(FlagsUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DescriptionResx("BaseCodeSettings_CodeElementsDescr")]
		public SimplifiedCodeElements CodeElements
		{
			get
			{
				return _codeElementsToCheck;
			}
			set
			{
				_codeElementsToCheck = value;
			}
		}
		/// <summary>
		/// Gets a collection of file extensions to scan in the corresponding category.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override StringList Extensions
		{
			get
			{
				return base.Extensions;
			}
		}
		/// <summary>
		/// Gets or sets flags denoting scripting languages to check.
		/// </summary>
		[DefaultValue(DEF_SCRIPTSTOCHECK)]
		[DisplayNameResx("ScriptBlockCodeSettings_ScriptsToCheckDN")]
		[Editor(typeof(FlagsUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DescriptionResx("ScriptBlockCodeSettings_ScriptsToCheckDescr")]
		public ScriptType ScriptsToCheck
		{
			get
			{
				return _scriptsToCheck;
			}
			set
			{
				_scriptsToCheck = value;
			}
		}
		#endregion Properties
		#region Object Model
		/// <summary>
		/// Compares two instances of <see cref="ScriptBlockCodeSettings "/> object and returns
		/// true if they are the same, false otherwise
		/// </summary>
		/// <param name="obj">the object to compare with</param>
		/// <returns>true if they are the same</returns>
		public override bool Equals(object obj)
		{
			bool res = base.Equals(obj);
			if (res)
			{
				ScriptBlockCodeSettings other = obj as ScriptBlockCodeSettings;
				if (other != null)
				{
					// Both comparisons are always evaluated because & does not short-circuit. The
					// result is the same as with &&.
					res &= (CodeElements == other.CodeElements ) & 
					(ScriptsToCheck  == other.ScriptsToCheck );
				}
			}
			return res;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion Object Model

		#region fields
		private ScriptType _scriptsToCheck;
		private SimplifiedCodeElements _codeElementsToCheck = DEF_CODEELEMENTS;

		#region DEF_
		internal const SimplifiedCodeElements DEF_CODEELEMENTS = SimplifiedCodeElements.Strings |
			SimplifiedCodeElements.Comments;
		internal const ScriptType DEF_SCRIPTSTOCHECK = ScriptType.None;

		#endregion //DEF_

		#region preallocated
		#region DisabledSettings
        /// <summary>
        /// One instance shared by every user of this field, so changing its properties changes it
        /// everywhere. It has no extensions and checks no code elements and no scripts.
        /// </summary>
        internal static ScriptBlockCodeSettings DisabledSettings = new ScriptBlockCodeSettings(
			SpellCategory.Unspecified, false, new string[0], SimplifiedCodeElements.None, ScriptType.None);
		#endregion DisabledSettings

		#endregion preallocated

		#endregion fields
	}
	#endregion //ScriptBlockCodeSettings
	#region HtmlSettings
	/// <summary>
	/// ScriptSettings is a get-only persister. SaveSettings nests it under "ScriptSettings", and
	/// LoadSettings fills the existing instance instead of replacing it.
	/// </summary>
	internal class HtmlSettings : BaseSettingsAttr
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="HtmlSettings"/> class.
		/// </summary>
		/// <param name="category">Category of the spell checker's file format.</param>
		/// <param name="enabled">The value of the <see cref="BaseSettings.Enabled"/> property.</param>
		/// <param name="extensions">The initial value for the <see cref="BaseSettings.Extensions"/> list.</param>
		/// <param name="attributes">The initial value for the <see cref="BaseSettingsAttr.Attributes"/> list.</param>
		/// <param name="scriptSettings"><see cref="ScriptBlockCodeSettings"/> to check in the source files.</param>
		public HtmlSettings(SpellCategory category, bool enabled, string[] extensions, string[] attributes, ScriptBlockCodeSettings scriptSettings)
			: base(category, enabled, extensions, attributes)
		{
			_scriptSettings = scriptSettings;
		}
		#region Properties

		/// <summary>
		/// Gets the settings used to check script blocks.
		/// </summary>
		[DisplayNameResx("HtmlSettings_ScriptSettingsDN")]
		[DescriptionResx("HtmlSettings_ScriptSettingsDescr")]
		public ScriptBlockCodeSettings ScriptSettings
		{
			get
			{
				return _scriptSettings;
			}
		}
		#endregion Properties
		#region Object Model
		/// <summary>
		/// Compares two instances of <see cref="HtmlSettings"/> object and returns
		/// true if they are the same, false otherwise
		/// </summary>
		/// <param name="obj">the object to compare with</param>
		/// <returns>true if they are the same</returns>
		public override bool Equals(object obj)
		{
			bool res = base.Equals(obj);
			if (res)
			{
				HtmlSettings other = obj as HtmlSettings;
				if (other != null)
				{
					// Script settings are compared by value: Enabled, Extensions, CodeElements and
					// ScriptsToCheck.
					res = ScriptSettings.Equals(other.ScriptSettings);
				}
			}
			return res;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion Object Model
		private ScriptBlockCodeSettings _scriptSettings;
	}
	#endregion //HtmlSettings
	#region class WildcardOptions

	/// <summary>
	/// Stores a list of strings as one string. Each item is written as its length, then a comma,
	/// then the item itself, so items may contain commas.
	/// </summary>
	[TypeConverter(typeof(WildcardOptions.StringListConverter))]
	internal class WildcardOptions : System.Collections.Generic.List<string>
	{
		/// <summary>
		/// Initializes the list with an empty list. 
		/// </summary>
		public WildcardOptions() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="WildcardOptions"/> class
		/// that contains elements copied from the specified collection and has
		/// sufficient capacity to accommodate the number of elements copied.
		/// </summary>
		/// <param name="collection">A collection to copy elements from.</param>
		/// <exception cref="System.ArgumentNullException">collection is null.</exception>
		public WildcardOptions(System.Collections.Generic.IEnumerable<string> collection)
			: base(collection) { }

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		/// <summary>
		/// Equal only to another WildcardOptions with the same items in the same order, compared
		/// ordinally and case-sensitively.
		/// </summary>
		public override bool Equals(object obj)
		{
			WildcardOptions list = obj as WildcardOptions;
			if (list != null)
			{
				if (Count == list.Count)
				{
					bool res = true;

					for (int i = 0; i < Count && res; ++i)
					{
						res &= (this[i] == list[i]);
					}
					return res;
				}
			}

			return false;
		}

        private class StringListConverter : TypeConverter
        {
            #region Overrides of type converter
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    return true;
                }
                return base.CanConvertTo(context, destinationType);
            }
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    return true;
                }

                return base.CanConvertFrom(context, destinationType);
            }
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    // Example: ["*.cs", "a,b"] becomes "4,*.cs3,a,b". An empty list becomes an
                    // empty string.
                    WildcardOptions lb = (WildcardOptions)value;
                    System.Text.StringBuilder bl = new System.Text.StringBuilder();

                    for (int l = 0; l < lb.Count; ++l)
                    {
                        string res = lb[l];
                        bl.Append(res.Length);
                        bl.Append(',');
                        bl.Append(res);
                    }
                    return bl.ToString();
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                string val = value as string;
                if (val != null)
                {
                    WildcardOptions lb = new WildcardOptions();
                    // Reads one length prefix at a time and takes exactly that many characters, so
                    // a comma inside an item is not treated as a separator. Text without a comma,
                    // with a non-numeric prefix, or with too few characters throws here.
                    // LoadSettings swallows the exception and the property keeps its old value.
                    while (!string.IsNullOrEmpty(val))
                    {
                        int split = val.IndexOf(',');
                        int length = int.Parse(val.Substring(0, split));
                        lb.Add(val.Substring(split + 1, length));
                        val = val.Substring(split + 1 + length);
                    }

                    return lb;
                }

                return base.ConvertFrom(context, culture, value);
            }
            #endregion 
        }
    }
	#endregion 
	#endregion Nested types
}
