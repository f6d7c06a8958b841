/*
 * Holds the run-time text of the filter UI: operation names, range and combination labels,
 * select-all captions and an exception message. Each getter passes its own MethodInfo and an
 * English default to StringsManager.GetString, so the getter itself identifies its entry.
 * RuntimeStrings.GetString instead builds a key from a name the caller supplies. ResourceManager
 * is a settable static slot that starts out null.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;
using SmartAssembly.Attributes;
namespace C1.Win.DataFilter.Localization
{
	[DoNotObfuscateType(), Obfuscation(Exclude = true, ApplyToMembers = true)]
	public static class RtStrings
	{
		/// <summary>
		/// One value shared by all callers in the process; nothing here assigns it, so it stays
		/// null until set from outside.
		/// </summary>
		private static ResourceManager s_ResourceManager = null;

		public static ResourceManager ResourceManager
		{
			get { return s_ResourceManager; }
			set { s_ResourceManager = value; }
		}

		public static CultureInfo UICulture
		{
			// Unlike Strings.UICulture, this is read again on every call, so a change to the
			// thread's UI culture shows up at once.
			get { return CultureInfo.CurrentUICulture; }
		}
		public static class RuntimeStrings
		{
			/// <summary>
			/// Defaults do not always match the property names: EndsWith gives "Ends With" and
			/// NotEqual gives "Does Not Equal", so display text cannot be derived from the name.
			/// </summary>
			public static string More { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "More"); } }
			public static string Less { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Less"); } }
			public static string From { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "From"); } }
			public static string To { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "To"); } }
			public static string SelectAll { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Select All"); } }
			public static string UnselectAll { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Unselect All"); } }
			public static string All { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "All"); } }

			public static string And { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "And"); } }
			public static string Or { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Or"); } }

			public static string Operation { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Operation"); } }
			public static string Combination { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Combination"); } }
			public static string Contains { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Contains"); } }
			public static string EndsWith { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Ends With"); } }
			/// <summary>
			/// Equal and EqualText are separate entries, with defaults "Equals" and "Equals Text";
			/// NotEqual and NotEqualText are split the same way.
			/// </summary>
			public static string Equal { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Equals"); } }
			public static string EqualText { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Equals Text"); } }
			public static string GreaterThan { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Greater Than"); } }
			public static string GreaterThanOrEqual { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Greater Than Or Equal"); } }
			public static string IsOneOf { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Is One Of"); } }
			public static string LessThan { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Less Than"); } }
			public static string LessThanOrEqual { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Less Than Or Equal"); } }
			public static string NotEqual { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Does Not Equal"); } }
			public static string NotEqualText { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Does Not Equal Text"); } }
			public static string StartsWith { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Starts With"); } }
			public static string GetString(string name)
			{
				// The key is "RuntimeStrings." plus the name, so "More" becomes
				// "RuntimeStrings.More", and the bare name is passed as the default text.
				return C1.Win.Localization.StringsManager.GetCustomString(typeof(RtStrings), "RuntimeStrings." + name, name);
			}
		}

		public static class ExceptionStrings
		{
			/// <summary>
			/// Error text for filters whose PropertyName values are not unique.
			/// </summary>
			public static string StrNonUniquePropertyNames { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Filters should have unique a PropertyName property value."); } }
		}
	}
}
