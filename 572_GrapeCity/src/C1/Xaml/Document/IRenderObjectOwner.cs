namespace C1.Xaml.Document
{
    // Written from its callers (RenderObject, RenderContainer, PageLayout, BeldaTor, the collections): an object that
    // can own render objects; a render object reaches its document through it.
    public interface IRenderObjectOwner : IDocumentObjectOwner
    {
    }
}
