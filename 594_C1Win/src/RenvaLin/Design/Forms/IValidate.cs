namespace C1.Win.RenvaLin.Design.Forms
{
	/// <summary>
	/// Generic interface for forms performing data entry that validate and
	/// update the edited object.
	/// </summary>
	internal interface IValidate
	{
		/// <summary>
		/// Validates the current object, and returns <b>true</b> if valid.
		/// </summary>
		/// <returns><b>True</b> if the object is valid.</returns>
		bool Validate();

		/// <summary>
		/// Validates and then updates the object, and returns <b>true</b> if valid.
		/// </summary>
		/// <returns><b>True</b> if the object is valid.</returns>
		bool UpdateStorage();
	}
}
