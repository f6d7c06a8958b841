/*
 * Holds design-time constants: the names used to locate gauge templates, the resource-name prefix
 * for built-in gauges, and menu and caption texts. The texts are fetched through C1Localizer once,
 * when the class is first used.
 */
using C1.Web.UI.Design.Localization;

namespace C1.Shared.Design.C1Gauge
{
	internal class DesignConst
	{
		internal const string TemplatesValueName = "TemplatesPath";
		internal const string TemplatesRegPath = @"Software\VelteNor\C1Gauge";
		/// <summary>
		/// The prefix ends with a dot so that a gauge resource name can be appended directly.
		/// </summary>
		internal const string ResourcePrefix = "C1.Web.UI.Design.C1Gauge.Shared.Gauge.Net.Gauges.";

		internal static readonly string CategorizedMenuItemText = C1Localizer.GetString("C1Gauge.Categorized");
		internal static readonly string AlphabeticMenuItemText = C1Localizer.GetString("C1Gauge.Alphabetic");
		internal static readonly string ResetValueMenuItemText = C1Localizer.GetString("C1Gauge.Reset");
		internal static readonly string DescriptionMenuItemText = C1Localizer.GetString("C1Gauge.Description");
		/// <summary>
		/// This caption contains a {0} slot and is meant to be passed to string.Format.
		/// </summary>
		internal static readonly string LoadTemplateCaption = C1Localizer.GetString("Load {0} From Template");
		internal static readonly string DefaultGalleryCaption = C1Localizer.GetString("The Built-in Gallery");
		internal static readonly string DefaultGroupName = C1Localizer.GetString("(default)");
		internal static readonly string EmptyGaugeName = C1Localizer.GetString("(empty)");
	}
}
