using System.Globalization;
using System.Resources;

namespace C1.Win
{
    /// <summary>
    /// String resources for localization
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal static class Strings
    {
        /// <summary>
        /// ResourceManager used by the Strings class
        /// </summary>
        private static ResourceManager s_ResourceManager;

        /// <summary>
        /// Gets/sets the ResourceManager to use to retrieve string resources
        /// </summary>
        public static ResourceManager ResourceManager { get { return s_ResourceManager; } set { s_ResourceManager = value; } }

        /// <summary>
        /// Provides an interface for getting UI culture info
        /// </summary>
        public static CultureInfo UICulture { get { return CultureInfo.CurrentUICulture; } }

        /// <summary>
        /// Message that is displayed when a string is attempted to be converted to an incorrect type
        /// </summary>
        public static string InvalidString { get { return "String [{0}] does not represent an instance of type [{1}]."; } }
    }
}
