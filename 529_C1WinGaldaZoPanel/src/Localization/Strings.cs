/*
 * Static set of localized message texts and display names for the panel. Each property hands its
 * own getter, obtained through MethodBase.GetCurrentMethod, together with an English default to
 * C1.Win.Localization.StringsManager.GetString and returns whatever that call gives back. Defaults
 * with {0}-style placeholders are templates that callers fill with string.Format.
 */
namespace C1.Win.GaldaZoPanel.Localization
{
    using System;
    using System.Reflection;
    using System.Resources;
    using SmartAssembly.Attributes;

    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    public static partial class Strings
    {
        #region Resource Manager
        /// <summary>
        /// Settable store for a resource manager; none of the string getters here read it.
        /// </summary>
        private static ResourceManager s_ResourceManager;

        public static ResourceManager ResourceManager
        {
            get { return s_ResourceManager; }
            set { s_ResourceManager = value; }
        }
        #endregion

        #region Culture
        /// <summary>
        /// Read on every access, so it follows changes to the thread's current UI culture instead
        /// of holding a cached value.
        /// </summary>
        public static System.Globalization.CultureInfo UICulture
        {
            get { return System.Globalization.CultureInfo.CurrentUICulture; }
        }
        #endregion

        #region String Properties
        /// <summary>
        /// Template for a lower-bound check: {0} is the offending value, {1} the property name and
        /// {2} the minimum.
        /// </summary>
        public static string MustBeGreaterOrEqual
        {
            // Inside this getter, GetCurrentMethod yields the get_MustBeGreaterOrEqual accessor,
            // and that accessor is the key GetString receives. Renaming the property therefore
            // changes the key.
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "'{0}' is not valid for '{1}'. It must be greater than or equal to {2}."); }
        }

        public static string MustBeLessOrEqual
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "'{0}' is not valid for '{1}'. It must be less than or equal to {2}."); }
        }

        public static string MustBePositive
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value assigned to the {0} property must be positive."); }
        }

        /// <summary>
        /// Has no placeholders, so it can be used as it stands.
        /// </summary>
        public static string NoInputPanelInXML
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The XmlDocument contains no definition of a GaldaZoPanel."); }
        }
        #endregion

        #region Custom attributes

        /// <summary>
        /// Display names for the kinds of input components, used as they stand without formatting.
        /// </summary>
        public static string Group
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Group"); }
        }

        public static string HtmlLabel
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Html Label"); }
        }

        public static string Label
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Label"); }
        }

        public static string Menu
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Menu"); }
        }

        public static string Option
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Option"); }
        }

        public static string RadioButton
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Radio Button"); }
        }

        public static string SplitButton
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Split Button"); }
        }
        #endregion
        #region InputSplitButton
        public static string SplitButtonCollectionEditor
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "InputSplitButton Item Collection Editor"); }
        }
        #endregion

        #region InitializerEvals

        /// <summary>
        /// {0} is a value that matched none of the options.
        /// </summary>
        public static string ValueOutOfScope
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value '{0}' doesn't match any of the available options"); }
        }

        public static string IncorrectPositionNumber
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "'{0}' is incorrect position number"); }
        }

        /// <summary>
        /// Example: formatting with 12, 0 and 10 gives "'12' is outside the allowable bounds: [0,
        /// 10]".
        /// </summary>
        public static string ValueOutOfBounds
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "'{0}' is outside the allowable bounds: [{1}, {2}]"); }
        }
        #endregion

        #region Misc
        /// <summary>
        /// Text for a default entry in a list, including its parentheses.
        /// </summary>
        public static string DefaultItem
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "(default)"); }
        }

        public static string NotDerivedFromInputComponent
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Item does not derive from 'InputComponent'."); }
        }
        #endregion

        #region Button
        public static string Button
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Button"); }
        }

        public static string CheckBox
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Check Box"); }
        }
        #endregion
        #region InputComboBox
        public static string ComboBoxCollectionEditor
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "InputComboBox Item Collection Editor"); }
        }
        #endregion
        #region Common
        /// <summary>
        /// {0} is the type name that was not recognized; the text warns that the match is
        /// case-sensitive.
        /// </summary>
        public static string UnknownComponentType
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Unknown input component type: '{0}' (case-sensitive...)"); }
        }

        /// <summary>
        /// Has no placeholders, so it can be used as it stands.
        /// </summary>
        public static string SettingTextNotSupported
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Setting the Text property is not supported."); }
        }
        #endregion
    }
}
