using System;

namespace C1.Shared.Design.C1Gauge
{
	/// <summary>
	/// Contains constant values.
	/// </summary>
	internal class GaugeDesignStrings
	{
		/// <summary>
		/// Localized labels are read once when the type is initialized, so a culture change
		/// afterwards is not picked up.
		/// </summary>
		internal static readonly string CategorizedLabel = C1.Win.C1Gauge.Localization.DesignStrings.Misc.Categorized;
		internal static readonly string AlphabeticLabel = C1.Win.C1Gauge.Localization.DesignStrings.Misc.Alphabetic;
		internal static readonly string ResetLabel = C1.Win.C1Gauge.Localization.DesignStrings.Misc.Reset;
		internal static readonly string DescriptionLabel = C1.Win.C1Gauge.Localization.DesignStrings.Misc.Description;
		internal static readonly string LoadFromTemplateLabel = C1.Win.C1Gauge.Localization.DesignStrings.Misc.LoadFromTemplate;
		internal static readonly string BuiltInGalleryLabel = C1.Win.C1Gauge.Localization.DesignStrings.Misc.BuiltInGallery;
		internal static readonly string DefaultItemLabel = C1.Win.C1Gauge.Localization.DesignStrings.Misc.DefaultItem;
		internal static readonly string EmptyItemLabel = C1.Win.C1Gauge.Localization.DesignStrings.Misc.EmptyItem;
		/// <summary>
		/// TemplatesPath registry value.
		/// </summary>
		internal const string TemplatesPathSetting = "TemplatesPath";
		/// <summary>
		/// Registry key path where TemplatesPath is located.
		/// </summary>
		internal const string RegistryKeyPath = "Software\\VelteNor\\C1Gauge";
		/// <summary>
		/// Type name prefix of the built-in gauges.
		/// </summary>
		internal const string GaugeTypeNamePrefix = "C1.Win.C1Gauge.Gauges.";
		/// <summary>
		/// Upper bound on the number of items the design-time editors list.
		/// </summary>
		internal const int ItemLimit = 20;
	} // class GaugeDesignStrings
} // namespace C1.Shared.Design.C1Gauge
