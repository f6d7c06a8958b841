namespace C1.WPF.Extended
{
	/// <summary>
	/// Specifies the sort format for items in a property grid.
	/// </summary>
	public enum PropertySort
	{
		/// <summary>
		/// No sorting format.
		/// </summary>
		NoSort,
		/// <summary>
		///  The properties are sorted alphabetically only.
		/// </summary>
		Alphabetical,
		/// <summary>
		/// The properties are sorted by categories.
		/// </summary>
		Categorized,
		/// <summary>
		/// The properties are sorted first by categories, and then alphabetically within each category.
		/// </summary>
		CategorizedAlphabetical,
		/// <summary>
		/// The properties are sorted by categories, but the order of categories and/or explicitly set properties can be customized.
		/// </summary>
		CategorizedCustom,
		/// <summary>
		/// The properties are sorted first explicitly set properties and then default order.
		/// </summary>
		Custom
	}
}
