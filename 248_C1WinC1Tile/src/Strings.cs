/*
 * Provides the runtime exception and message texts as static properties, each passing its getter's
 * MethodBase and an English text to StringsManager.GetString. Several texts are format strings
 * with numbered placeholders that callers fill with string.Format-style arguments.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace C1.Win.C1Tile
{
    /// <summary>
    /// Used for all runtime exceptions and message strings.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public static class Strings
    {
        /// <summary>
        /// Plain get/set over s_ResourceManager; it is never assigned within this class, so it
        /// stays null until set from outside.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get
            {
                return s_ResourceManager; 
            }
            set
            {
                s_ResourceManager = value;
            }
        }
        private static ResourceManager s_ResourceManager;

        public static CultureInfo UICulture
        {
            get
            {
                // Read fresh on every access, so it follows changes to the current thread's UI
                // culture.
                return CultureInfo.CurrentUICulture;
            }
        }

        public static string PropertyMappedTwice
        {
            // MethodInfo.GetCurrentMethod is the static method inherited from MethodBase and
            // returns this getter.
            get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tile.{0} property is mapped twice."); }
        }

        public static string InsufficientDataSource
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Lookup.DataSource must support IList or IListSource interfaces."); }
        }

        public static string DefaultTemplate
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Default Template"); }
        }

        public static string AlreadyAdded
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "{0} has already been added to a collection."); }
        }

        public static string MustBeGreaterOrEqual
        {
            // Takes three arguments in placeholder order; MustBeLessOrEqual below uses the same
            // layout.
            get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "'{0}' is not valid for '{1}'. It must be greater than or equal to {2}."); }
        }

        public static string MustBeLessOrEqual
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "'{0}' is not valid for '{1}'. It must be less than or equal to {2}."); }
        }

        public static string SetIndexPropertyTransaction
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Set Property 'Index'"); }
        }

        public static string MoveItemTransaction
        {
            // Three placeholders, for example "Move '{0}' from '{1}' to '{2}'" filled with three
            // names in that order.
            get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Move '{0}' from '{1}' to '{2}'"); }
        }

        public static string LoadTransaction
        {
            // One placeholder for the name of what is being loaded.
            get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Load '{0}' from XML file"); }
        }

        public static string XmlDefinitionNotFound
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Definition of a C1TileControl is not found."); }
        }
    }
}
