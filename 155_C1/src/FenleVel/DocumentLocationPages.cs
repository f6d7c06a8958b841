// IDocumentLocation's PageIndex and PageNo (018's C1PrintDocument.Interfaces.cs implements them; 019's C1AnchorInfo, 519's
// XPS exporter and DocumentHandler read them): for the other places in a document they are those of the place's
// page (IDocumentLocation.Page), -1 where it is on no page. Written from those callers.
namespace C1.FenleVel
{
    internal static class DocumentLocationPages
    {
        internal static int IndexOf(IDocumentLocation location)
        {
            C1Page page = location.Page;
            return page != null ? page.Index : -1;
        }

        internal static int NumberOf(IDocumentLocation location)
        {
            C1Page page = location.Page;
            return page != null ? page.PageNo : -1;
        }
    }

    public partial class C1Page
    {
        int IDocumentLocation.PageIndex { get { return Index; } }
        int IDocumentLocation.PageNo { get { return PageNo; } }
    }

    public abstract partial class RenderObject
    {
        int IDocumentLocation.PageIndex { get { return DocumentLocationPages.IndexOf(this); } }
        int IDocumentLocation.PageNo { get { return DocumentLocationPages.NumberOf(this); } }
    }

    public abstract partial class TableVector
    {
        int IDocumentLocation.PageIndex { get { return DocumentLocationPages.IndexOf(this); } }
        int IDocumentLocation.PageNo { get { return DocumentLocationPages.NumberOf(this); } }
    }

    public partial class TableCell
    {
        int IDocumentLocation.PageIndex { get { return DocumentLocationPages.IndexOf(this); } }
        int IDocumentLocation.PageNo { get { return DocumentLocationPages.NumberOf(this); } }
    }

    public partial class UserCellGroup
    {
        int IDocumentLocation.PageIndex { get { return DocumentLocationPages.IndexOf(this); } }
        int IDocumentLocation.PageNo { get { return DocumentLocationPages.NumberOf(this); } }
    }
}
