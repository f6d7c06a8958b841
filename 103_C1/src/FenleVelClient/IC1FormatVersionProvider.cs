using System.ComponentModel;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Provides the format version.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IC1FormatVersionProvider
	{
		/// <summary>
		/// Hidden from IntelliSense like the interface, so it stays out of completion lists.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		C1FormatVersion GetFormatVersion();
	}
}
