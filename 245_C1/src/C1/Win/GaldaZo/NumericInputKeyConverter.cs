namespace C1.Win.GaldaZo
{
	#region NumericInputKeyConverter
	/// <summary>
	/// The <see cref="NumericInputKeyConverter"/> type supports the Windows Forms 
	/// infrastructure and is not intended to be used directly from your code.
	/// </summary>
	/// <remarks>
	/// <para>This class represents a sorted union list of a <see cref="NumericInputKeyFlags"/> enumerated values.</para>
	/// <seealso cref="NumericInputKeyFlags"/>
	/// </remarks>
	internal class NumericInputKeyConverter : FlagsConverter
	{
		/// <summary>
		/// Passes the localized name table with the enum type, so the designer lists
		/// NumericInputKeyFlags values under the names that table provides.
		/// </summary>
		public NumericInputKeyConverter() :
			base(typeof(NumericInputKeyFlags), GaldaZoStrings.NumericInputKeyTable)
		{
		}
	}
	#endregion
}
