namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums
	/// <summary>
	/// Indicates what values are saved when the user changes the number of allowed fractional digits in the MaskEditBox control at run-time.
	/// </summary>
	internal enum DecimalMode
	{
		/// <summary>
		/// Defines the DecimalMode so that the numbers cannot have more fractional digits than is specified by the FractionalLength property.
		/// </summary>
		Filter,
		/// <summary>
		/// Defines the DecimalMode so that the number is cut up to the number of digits specified by the FractionalLength property when appropriate.
		/// </summary>
		Cut
	}
	#endregion
}
