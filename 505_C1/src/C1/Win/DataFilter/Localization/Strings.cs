using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;

namespace C1.Win.DataFilter.Localization
{
	/// <summary>
	/// This class provides access to design-time strings.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static class Strings
	{

		// Warning! This is a static class. Static constructors that throw exceptions prevent
		// the class from being initialized.
		private static ResourceManager _rm = null;
		/// <summary>
		/// Filled on the first read of UICulture and then kept, so later changes to
		/// CurrentUICulture have no effect here.
		/// </summary>
		private static CultureInfo _ci = null;

		/// <summary>
		/// Gets or sets the ResourceManager used to generate the resources.
		/// </summary>
		public static ResourceManager ResourceManager
		{
			get { return C1.Win.DataFilter.Localization.Strings._rm; }
			set { C1.Win.DataFilter.Localization.Strings._rm = value; }
		}
		/// <summary>
		/// Gets the CultureInfo used to generate the resources.
		/// </summary>
		public static CultureInfo UICulture
		{
			get
			{
				if (C1.Win.DataFilter.Localization.Strings._ci == null)
					C1.Win.DataFilter.Localization.Strings._ci = CultureInfo.CurrentUICulture;
				return C1.Win.DataFilter.Localization.Strings._ci;
			}
		}
		#region DesignStrings
		/// <summary>
		/// Captions and prompts for the designer verbs, the smart-tag items and the collection
		/// editor, hidden from IntelliSense.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static class DesignStrings
		{
			public static string StrAboutVerbCaption
			{
				// "{0}" takes the control's type name, e.g. "About PriteVel".
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}"); }
			}

			public static string EditFilters
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit filters"); }
			}

			public static string GenerateFilters
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Generate filters"); }
			}

			public static string GenerateFiltersQueryText
			{
				// A Yes answer replaces every current filter, so the prompt is shown before
				// anything is cleared.
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "This action will generate filters by the data source and will remove any current ones, are you sure?"); }
			}

			public static string GenerateFiltersHasNoDataSource
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "PriteVel has no data source assigned."); }
			}

			public static string RemoveFilters
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Remove filters"); }
			}

			public static string RemoveFiltersQueryText
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "This action will remove all current filters, are you sure?"); }
			}

			public static string NewFilterHeaderText
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "New filter"); }
			}
		}
		#endregion DesignStrings
	}
}
