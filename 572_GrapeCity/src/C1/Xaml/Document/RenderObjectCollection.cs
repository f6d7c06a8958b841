namespace C1.Xaml.Document {
	using System.ComponentModel;

	/// <summary>
	/// Represent collection of render objects.
	/// </summary>
	/// <remarks>
	/// This type is used internally.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderObjectCollection : DocumentObjectCollection<RenderObject>, IRenderObjectOwner, IDocumentObjectOwner {
	}
}
