// Written from their callers (069's chart classes carry [Summary("description")] and [DataCategory("category")]):
// the description and category attributes of the property grid, looked up in the localization tables as
// LocalizedDescriptionAttribute and LocalizedCategoryAttribute do.
namespace C1.Win.DorviRo
{
	using System;
	using C1.Util.Localization;

	/// <summary>
	/// Internal, do not use.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class SummaryAttribute : LocalizedDescriptionAttribute
	{
		public SummaryAttribute(string description) : base(description)
		{
		}
	}

	/// <summary>
	/// Internal, do not use.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class DataCategoryAttribute : LocalizedCategoryAttribute
	{
		public DataCategoryAttribute(string category) : base(category)
		{
		}
	}
}
