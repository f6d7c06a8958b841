using System.ComponentModel;

/// <summary>
/// Holds a constant sizer type name and description, hidden from the designer's property browser
/// and IntelliSense.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Browsable(false)]
internal static class SizerMetadata
{
	public const string SizerTypeName = "C1.Win.C1Sizer";

	public const string SizerDescription = "Sizer for .NET";
}
