using System.ComponentModel;

namespace C1.Xaml.Document
{
	/// <summary>
	/// An obsolete class that is used to provide information about a special field.
	/// </summary>
	/// <remarks>
	/// Please use the <see cref="FieldInfo"/> class instead.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SpecialInfo
	{
	}
}
