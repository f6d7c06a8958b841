namespace Presentation.Win.Xhtml
{
	/// <summary>
	/// Passed as the kind argument of ElementCallback.
	/// </summary>
	internal enum ParseMode
	{
		V0,
		V1,
		V2,
	}

	/// <summary>
	/// Callback function for exception handling.
	/// </summary>
	/// <param name="kind">The kind of the exception.</param>
	/// <param name="element">The element that caused the exception.</param>
	/// <param name="objectNumber">The subelement, attribute or content that caused the exception.</param>
	/// <param name="position">The position of the element or the attribute. -1 for subelement or content.</param>
	internal delegate void ElementCallback( ParseMode kind, string element, int objectNumber, int position );
}
