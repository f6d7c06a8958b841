using System.Windows.Forms;


#pragma warning disable 1591


namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents color values associated with Form elements.
	/// </summary>
	internal enum FormColor
	{
		/// <summary>
		/// Caption color of the active parent form.
		/// </summary>
		ParentFormCaption,

		/// <summary>
		/// Caption color of the active child form.
		/// </summary>
		ChildFormCaption,

		/// <summary>
		/// Caption color of the inactive form.
		/// </summary>
		InactiveFormCaption,
	}
}
