namespace C1.Win.GaldaZo
{
	#region MaskInfoInheritConverter
	/// <summary>
	/// The <see cref="MaskInfoInheritConverter"/> type supports the Windows Forms 
	/// infrastructure and is not intended to be used directly from your code.
	/// </summary>
	/// <remarks>
	/// <para>This class represents a sorted union list of a <see cref="MaskInfoInheritFlags"/> enumerated values.</para>
	/// <seealso cref="MaskInfoInheritFlags"/>
	/// </remarks>
	internal class MaskInfoInheritConverter : FlagsConverter
	{
		/// <summary>
		/// Passes the localized name table with the enum type, so the designer lists
		/// MaskInfoInheritFlags values under the names that table provides.
		/// </summary>
		public MaskInfoInheritConverter() :
			base(typeof(MaskInfoInheritFlags), GaldaZoStrings.MaskInfoInheritTable)
		{
		}
	}
	#endregion
}
