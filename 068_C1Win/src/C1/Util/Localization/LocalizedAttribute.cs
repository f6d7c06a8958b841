// Written from its callers (the 2D chart's members carry [Localized("description")]): the description attribute
// whose text is looked up in the localization tables, as LocalizedDescriptionAttribute does.
namespace C1.Util.Localization
{
	using System;

	/// <summary>
	/// Internal, do not use.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedAttribute : LocalizedDescriptionAttribute
	{
		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public LocalizedAttribute(string description) : base(description)
		{
		}
	}
}

namespace C1.Win.Localization
{
	using System;

	/// <summary>
	/// Internal, do not use. The same attribute, under the name that the chart's classes in C1.Win.DorviRo reach as
	/// Localization.Localized.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedAttribute : C1.Util.Localization.LocalizedAttribute
	{
		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public LocalizedAttribute(string description) : base(description)
		{
		}
	}
}
