/*
 * Holds the design-time text: verb and smart-tag captions, confirmation prompts and the default
 * header for new filters. Each getter passes its own MethodInfo and an English default to
 * StringsManager.GetString. The designers, action lists and collection editor read these
 * properties, and EditorBrowsable(Never) hides the class from IntelliSense.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.ComponentModel;
using SmartAssembly.Attributes;
namespace C1.Win.DataFilter.Localization
{
	[DoNotObfuscateType(), EditorBrowsable(EditorBrowsableState.Never), Obfuscation(Exclude = true, ApplyToMembers = true)]
	public static class Strings
	{
		private static ResourceManager _rm = null;
		private static CultureInfo _ci = null;

		public static ResourceManager ResourceManager
		{
			get { return _rm; }
			set { _rm = value; }
		}

		public static CultureInfo UICulture
		{
			get
			{
				// The culture is captured on first read and cached, so later changes to
				// CurrentUICulture are not seen here, unlike RtStrings.UICulture.
				if (_ci == null) _ci = CultureInfo.CurrentUICulture;
				return _ci;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static class DesignStrings
		{
			/// <summary>
			/// Format string whose {0} is the component's type name. For example, PriteVel
			/// gives "About PriteVel".
			/// </summary>
			public static string StrAboutVerbCaption { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "About {0}"); } }
			public static string EditFilters { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Edit filters"); } }
			/// <summary>
			/// Also used as the message-box title in both generate prompts.
			/// </summary>
			public static string GenerateFilters { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Generate filters"); } }
			public static string GenerateFiltersQueryText { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "This action will generate filters by the data source and will remove any current ones, are you sure?"); } }
			/// <summary>
			/// Shown when generation is asked for and no data source is set.
			/// </summary>
			public static string GenerateFiltersHasNoDataSource { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "PriteVel has no data source assigned."); } }
			public static string RemoveFilters { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Remove filters"); } }
			public static string RemoveFiltersQueryText { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "This action will remove all current filters, are you sure?"); } }
			/// <summary>
			/// Assigned to HeaderText of filters added through FilterCollectionEditor while a
			/// PriteVel is edited.
			/// </summary>
			public static string NewFilterHeaderText { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "New filter"); } }
		}
	}
}
