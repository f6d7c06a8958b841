using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Globalization;
using SmartAssembly.Attributes;

namespace C1.Win.ExpressionEditor.Localization
{
	#region C1Description/Category attributes
	[AttributeUsage(AttributeTargets.All), Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {//this class is used to enable localized strings for designers
        /// <summary>
        /// Lookups are tied to DesignStrings, not to the runtime Strings class. Key names the
        /// resource and description is the text that goes with it.
        /// </summary>
        public C1DescriptionAttribute(string key, string description)
			: base(typeof(DesignStrings), key, description)
        {

        }
    }
	[AttributeUsage(AttributeTargets.All), Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {//this class is used to show localized strings in the VS property grid
        /// <summary>
        /// Passes only the category name. The two-argument form below supplies a separate resource
        /// key.
        /// </summary>
        public C1CategoryAttribute(string categoryName)
            : base(typeof(DesignStrings), categoryName)
        {
        }
        public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(DesignStrings), key, categoryName)
        {
        }
    }
	#endregion
	
    /// <summary>
	/// Design time strings to be retrieved from/saved to resource file.
	/// </summary>
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType, EditorBrowsable(EditorBrowsableState.Never)]
	public static class DesignStrings
    {
        /// <summary>
        /// An explicit static constructor keeps the type from being marked beforefieldinit.
        /// </summary>
        static DesignStrings()
		{
		}
		/// <summary>
		/// Resource manager used to look up resource strings.
		/// </summary>
		public static ResourceManager ResourceManager
		{
			// Starts null. This class never assigns it, so it stays null until a caller sets it.
			get{ return _rm; }
			set{ _rm = value;}
		}
        static ResourceManager _rm;
        static CultureInfo _ci;
        /// <summary>
		/// Specifies what UI culture to use when looking up resource strings.
		/// </summary>
		public static CultureInfo UICulture
		{
			get
			{
                // The culture is captured on first read and then kept, so later changes to
                // CurrentUICulture do not reach the design strings. Strings.UICulture reads the
                // current culture on every call instead.
                if(_ci == null)
                {
                    _ci=CultureInfo.CurrentUICulture;
                }
                return _ci;
			}
		}
        /// <summary>
        /// Assembly C1.Win.ExpressionEditor{0} was not found, please, install the nuget package or add the assembly to the project references.
        /// </summary>
        public static string AssemblyNotFound
        {
            get
            {
                // Each getter passes its own MethodBase (here get_AssemblyNotFound), so renaming a
                // property changes what reaches StringsManager. The literal matches the summary
                // text. The {0} placeholder needs one argument from the caller.
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Assembly C1.Win.ExpressionEditor{0} was not found, please, install the nuget package or add the assembly to the project references.");
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether to underline errors.
        /// </summary>
        public static string UnderlineErrors
        {
            get
            {
                // This and the description strings below are also passed as descriptions of the
                // smart-tag property items.
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gets or sets a value indicating whether to underline errors.");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to highlight syntax.
        /// </summary>
        public static string SyntaxHighlighting
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gets or sets a value indicating whether to highlight syntax.");
            }
        }

        /// <summary>
        /// Gets or sets the object used as the data source.
        /// </summary>
        public static string DataSource
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gets or sets the object used as the data source.");
            }
        }

        /// <summary>
        /// Gets or sets the specific list in a DataSource object.
        /// </summary>
        public static string DataMember
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gets or sets the specific list in a DataSource object.");
            }
        }

        /// <summary>
        /// Gets or sets related expression editor control.
        /// </summary>
        public static string ExpressionEditor
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gets or sets related expression editor control.");
            }
        }

        /// <summary>
        /// Reset categories
        /// </summary>
        public static string ResetCategories
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset categories");
            }
        }

        /// <summary>
        /// Choose Data Source
        /// </summary>
        public static string ChooseDataSource
        {
            get
            {
                // The Choose, Set and Enable texts are labels of smart-tag items. The property
                // names they bind to are not localized.
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Choose Data Source");
            }
        }

        /// <summary>
        /// Set Data Member
        /// </summary>
        public static string SetDataMember
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Set Data Member");
            }
        }

        /// <summary>
        /// Enable Underline Errors
        /// </summary>
        public static string EnableUnderlineErrors
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Enable Underline Errors");
            }
        }

        /// <summary>
        /// Enable Syntax Highlighting
        /// </summary>
        public static string EnableSyntaxHighlighting
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Enable Syntax Highlighting");
            }
        }

        /// <summary>
        /// Choose C1ExpressionEditor
        /// </summary>
        public static string ChooseExpressionEditor
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Choose C1ExpressionEditor");
            }
        }

        /// <summary>
        /// ExpressionCategories collection editor.
        /// </summary>
        public static string ExpressionItemCategoriesCollectionUITypeEditor
        {
            get
            {
                // Used as the title of the categories collection editor form.
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "ExpressionCategories collection editor.");
            }
        }

        /// <summary>
        /// About {0}
        /// </summary>
        public static string StrAboutVerbCaption
        {
            get
            {
                // Has one placeholder, filled with a type name.
                // GetAboutVerbCaption("C1ExpressionEditor") yields "About C1ExpressionEditor" with
                // the default text.
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}");
            }
        }

        /// <summary>
        /// Data
        /// </summary>
        public static string Data
        {
            get
            {
                // Data and Appearance are the displayed smart-tag headers only. The group keys
                // "Data" and "Appearance" stay unlocalized.
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Data");
            }
        }

        /// <summary>
        /// Appearance
        /// </summary>
        public static string Appearance
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Appearance");
            }
        }

        /// <summary>
        /// OK
        /// </summary>
        public static string OK
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "OK");
            }
        }

        /// <summary>
        /// Cancel
        /// </summary>
        public static string Cancel
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cancel");
            }
        }

        /// <summary>
        /// Apply
        /// </summary>
        public static string Apply
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Apply");
            }
        }


    }
}

namespace C1.Win.ExpressionEditor.Localization {
	/// <summary>
	/// Run time strings to be retrieved from/saved to resource file.
	/// </summary>
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	public static class Strings {
		/// <summary>
		/// Starts null. This class never assigns it, so it stays null until a caller sets it.
		/// </summary>
		private static ResourceManager s_ResourceManager;

		/// <summary>
		/// Resource manager used to look up resource strings.
		/// </summary>
		public static ResourceManager ResourceManager {
			get {
				return s_ResourceManager;
			}
			set {
				s_ResourceManager = value;				
			}
		}

		/// <summary>
		/// Specifies what UI culture to use when looking up resource strings.
		/// </summary>
		public static CultureInfo UICulture {
			get {
				// Read fresh on each call, unlike DesignStrings.UICulture, which keeps its first
				// value.
				return CultureInfo.CurrentUICulture;
			}
		}

		/// <summary>
		/// Error messages.
		/// </summary>	
		public static class Errors {
			/// <summary>
			/// The specified dataMember does not exist within the data source.
			/// </summary>
			public static string DataMemberNotExist {
				get {
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The specified dataMember does not exist within the data source.");
				}
			}
			
			/// <summary>
			/// Can not set data source to the engine.
			/// </summary>
			public static string CantSetDataSource
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Can not set data source to the engine.");
				}
			}

			/// <summary>
			/// Can not found expression editor for '{0}' column in the collection.
			/// </summary>
			public static string EditorNotFound
			{
				get
				{
					// The {0} takes the column name, so callers format this with one argument.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Can not found expression editor for '{0}' column in the collection.");
				}
			}


		}
	}
}
