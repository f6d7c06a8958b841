/*
 * A collection of render objects that also acts as the owner of the objects it holds.
 */
using System.ComponentModel;

namespace C1.Xaml.Document
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderObjectCollection : DocumentObjectCollection<RenderObject>, IRenderObjectOwner, IDocumentObjectOwner
	{
	}
}
