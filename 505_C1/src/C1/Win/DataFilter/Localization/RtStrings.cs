/*
 * Supplies localized runtime text for the data filter controls, plus two attribute types bound to
 * the design-time Strings class. Each string property hands its own getter, taken from
 * MethodBase.GetCurrentMethod, to StringsManager.GetString together with English default text, so
 * the property identifies the resource and the literal is the default. GetString reaches strings
 * by a runtime name instead of a dedicated property.
 */
using C1.Win.Localization;
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;

namespace C1.Win.DataFilter.Localization
{
	/// <summary>
	/// Passes the Strings type along with the key and default description to the base attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		public C1DescriptionAttribute(string key, string description) :
			base(typeof(C1.Win.DataFilter.Localization.Strings), key, description)
		{
		}
	}
	/// <summary>
	/// Both constructors pass the Strings type to the base attribute, one with only a category name
	/// and one with a separate key.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		public C1CategoryAttribute(string categoryName)
			: base(typeof(C1.Win.DataFilter.Localization.Strings), categoryName)
		{
		}

		public C1CategoryAttribute(string key, string categoryName)
			: base(typeof(C1.Win.DataFilter.Localization.Strings), key, categoryName)
		{
		}
	}

	/// <summary>
	/// This class provides access to runtime strings.
	/// </summary>
	public static class RtStrings
	{
		/// <summary>
		/// Starts null and changes only through the public setter.
		/// </summary>
		private static ResourceManager s_ResourceManager = null;

		public static ResourceManager ResourceManager
		{
			get { return RtStrings.s_ResourceManager; }
			set { RtStrings.s_ResourceManager = value; }
		}

		/// <summary>
		/// Read from the current thread on every call rather than cached, so a later change of
		/// CurrentUICulture shows here at once.
		/// </summary>
		public static System.Globalization.CultureInfo UICulture
		{
			get { return System.Globalization.CultureInfo.CurrentUICulture; }
		}

		#region RuntimeStrings
		public static class RuntimeStrings
		{
			public static string More
			{
				// GetCurrentMethod yields this getter, so renaming the property changes what the
				// manager receives while the default stays "More".
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "More"); }
			}

			public static string Less
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Less"); }
			}

			public static string From
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "From"); }
			}

			public static string To
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "To"); }
			}

			public static string SelectAll
			{
				// The property name and the default text differ here, SelectAll versus "Select
				// All", which is why the default is passed separately.
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Select All"); }
			}

			public static string UnselectAll
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Unselect All"); }
			}

			public static string All
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "All"); }
			}

			public static string And
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "And"); }
			}

			public static string Or
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Or"); }
			}

			public static string Operation
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Operation"); }
			}

			public static string Combination
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Combination"); }
			}

			public static string Contains
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Contains"); }
			}

			public static string EndsWith
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Ends With"); }
			}

			/// <summary>
			/// The property is Equal but its default text reads "Equals".
			/// </summary>
			public static string Equal
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Equals"); }
			}

			public static string EqualText
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Equals Text"); }
			}

			public static string GreaterThan
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Greater Than"); }
			}

			public static string GreaterThanOrEqual
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Greater Than Or Equal"); }
			}

			public static string IsOneOf
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Is One Of"); }
			}

			public static string LessThan
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Less Than"); }
			}

			public static string LessThanOrEqual
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Less Than Or Equal"); }
			}

			public static string NotEqual
			{
				// NotEqual defaults to "Does Not Equal", a wording that differs from its property
				// name.
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Does Not Equal"); }
			}

			public static string NotEqualText
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Does Not Equal Text"); }
			}

			public static string StartsWith
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Starts With"); }
			}
			/// <summary>
			/// Builds the key from a prefix: GetString("More") asks for "RuntimeStrings.More" and
			/// uses "More" itself as the default text, with RtStrings as the owning type.
			/// </summary>
			public static string GetString(string name)
			{
				return C1.Win.Localization.StringsManager.GetCustomString(typeof(C1.Win.DataFilter.Localization.RtStrings), "RuntimeStrings." + name, name);
			}
		}

		#endregion RuntimeStrings

		#region ExceptionStrings
		/// <summary>
		/// Messages for exceptions, resolved the same way as the runtime strings.
		/// </summary>
		public static class ExceptionStrings
		{
			public static string StrNonUniquePropertyNames
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Filters should have unique a PropertyName property value."); }
			}
		}
		#endregion ExceptionStrings
	}
}
