// Written from the callers (443's C1Page, PageObject, Parameter, Layout, ImageAlign, Border, the export filters; 078's
// DocumentObject, DictionaryItem, DocumentBody; the owned objects and collections in OwnedObjects.cs): the document
// library's interfaces of owned, named and cloneable objects, of the objects that belong to a document or look up its
// dictionary, of a long operation's context and of image alignment, lines and borders, members as their callers use them.
using System.ComponentModel;
using System.Threading;

namespace C1.Win.BeldaTor
{
    /// <summary>An object that can make an empty instance of its own type and copy another into itself.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ICloneableObject
    {
        object CreateSame();
        void AssignFrom(object source);
    }

    public interface IC1KeyedItem<TKey>
    {
        TKey GetKey();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPageObject : ICloneableObject
    {
        IPageObject Parent { get; }
        /// <summary>The object's place among its parent's children (PageObject.cs's PageObjectKey orders by it).</summary>
        int Index { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IOwnedObject
    {
        object Owner { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface INamedObject
    {
        string Name { get; set; }
    }

    /// <summary>The owner of a collection of named objects (476's report parameter values name their owner by it).</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface INamedObjectCollectionOwner
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface INamedObjectOwner
    {
        void CheckName(INamedObject obj, string oldName, string newName);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDocumentObjectOwner
    {
        BeldaTor Document { get; }
    }

    /// <summary>An object that can own render objects (the document, its body, a section, a container, a page layout).</summary>
    public interface IRenderObjectOwner : IDocumentObjectOwner
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDictionaryItemLinkOwner
    {
        Dictionary Dictionary { get; }
    }

    /// <summary>A long operation's cancellation and progress report.</summary>
    internal interface IExecutionContext
    {
        CancellationToken CancellationToken { get; }
        bool OnLongOperation(double complete, bool canCancel);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IImageAlign
    {
        ImageAlignHorzEnum AlignHorz { get; set; }
        ImageAlignVertEnum AlignVert { get; set; }
        bool StretchHorz { get; set; }
        bool StretchVert { get; set; }
        bool KeepAspectRatio { get; set; }
        bool TileHorz { get; set; }
        bool TileVert { get; set; }
        bool BestFit { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ILine
    {
        DashStyle Style { get; set; }
        double Width { get; set; }
        System.Drawing.Color Color { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IBorder
    {
        ILine Left { get; set; }
        ILine Top { get; set; }
        ILine Right { get; set; }
        ILine Bottom { get; set; }
        CornerRadius CornerRadius { get; set; }
    }
}
