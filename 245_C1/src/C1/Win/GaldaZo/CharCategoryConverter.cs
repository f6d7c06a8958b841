namespace C1.Win.GaldaZo
{
	#region CharCategoryConverter
	/// <summary>
	/// The <see cref="CharCategoryConverter"/> type supports the Windows Forms 
	/// infrastructure and is not intended to be used directly from your code.
	/// </summary>
	/// <remarks>
	/// <para>This class represents a sorted union list of a <see cref="CharCategory"/> enumerated values.</para>
	/// <seealso cref="CharCategory"/>
	/// </remarks>
	internal class CharCategoryConverter : FlagsConverter
	{
		/// <summary>
		/// Only the enum type is passed, so the designer lists CharCategory values under their enum
		/// names with no localized table.
		/// </summary>
		public CharCategoryConverter() : base(typeof(CharCategory)) {}
	}
	#endregion
}
