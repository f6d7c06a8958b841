namespace C1.Util.Localization
{
	using System;

	/// <summary>
	/// Localized Category
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedCategoryAttribute : System.ComponentModel.CategoryAttribute
	{
		/// <summary>
		/// Create attribute.
		/// </summary>
		public LocalizedCategoryAttribute(string category) : base(category){}

		/// <summary>
		/// Retrieve localized string.
		/// </summary>
		protected override string GetLocalizedString(string value)
		{
			// Falls back to the given category name when the table has no entry for it.
			string res = Localizer.GetCategory(value);
			if (res == null)
				return value;
			return res;
		}
	}
}
