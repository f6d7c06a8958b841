// Written from its callers (no part holds it): the design-time texts of the gauge's designer, its action
// list and its template and gallery forms, each an English default looked up, as Strings does, through the
// shared strings manager (C1.Win.Localization.StringsManager) by the property that asks.
using System.Reflection;

namespace C1.Win.C1Gauge.Localization
{
	internal static class DesignStrings
	{
		internal static class Action
		{
			public static string EditCoverShapes
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit cover shapes"); }
			}

			public static string EditDecorators
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit decorators"); }
			}

			public static string EditFaceShapes
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit face shapes"); }
			}

			public static string EditPointers
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit pointers"); }
			}

			public static string LaunchItemEditor
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Launch item editor"); }
			}

			public static string LoadAppearance
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Load appearance"); }
			}

			public static string LoadFromTemplate
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Load from template"); }
			}

			public static string SaveAppearance
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Save appearance"); }
			}

			public static string SaveToXml
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Save to XML..."); }
			}
		}

		internal static class Form
		{
			public static string BuiltInGallery
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Built-in gallery"); }
			}

			public static string Cancel
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cancel"); }
			}

			public static string ChangePath
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Change path"); }
			}

			public static string GroupsAreSubfolders
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Groups are subfolders"); }
			}

			public static string ItemGroup
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Item group"); }
			}

			public static string LinearGauges
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Linear gauges"); }
			}

			public static string LoadTemplate
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Load template"); }
			}

			public static string NewGaugeGallery
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "New gauge gallery"); }
			}

			public static string OK
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "OK"); }
			}

			public static string RadialGauges
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Radial gauges"); }
			}

			public static string SelectItem
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Select item"); }
			}

			public static string TheBuiltInGallery
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "the built-in gallery"); }
			}
		}

		internal static class Misc
		{
			public static string Alphabetic
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Alphabetical"); }
			}

			public static string BuiltInGallery
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Built-in gallery"); }
			}

			public static string Categorized
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Categorized"); }
			}

			public static string DefaultItem
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(default)"); }
			}

			public static string Description
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Description"); }
			}

			public static string EmptyItem
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(empty)"); }
			}

			public static string LoadFromTemplate
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Load from template"); }
			}

			public static string LoadFromXml
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Load from XML..."); }
			}

			public static string LoadViewFromXml
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Load view from XML..."); }
			}

			public static string Reset
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Reset"); }
			}

			public static string SaveToXml
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Save to XML..."); }
			}

			public static string SaveViewToXml
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Save view to XML..."); }
			}

			public static string SelectTemplatesFolder
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Select the folder of the templates"); }
			}

			public static string XmlFilePattern
			{
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "XML files (*.xml)|*.xml|All files (*.*)|*.*"); }
			}
		}
	}
}
