/*
 * Declares the contracts that document objects implement: border and line styling, image
 * alignment, naming with an owner that checks renames, ownership and parent links, cloning, style
 * lookup, and cancellation with progress for long work. Change notification for properties and for
 * collections each comes as a pair of Changing and Changed events, with its own delegate and
 * argument type.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Each side is a separate ILine, so the four sides can differ in style, width and color;
    /// CornerRadius is a single value for the whole border.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IBorder
    {
        ILine Left { get; set; }
        ILine Top { get; set; }
        ILine Right { get; set; }
        ILine Bottom { get; set; }
        CornerRadius CornerRadius { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1HighlightingManager
    {
        IList<C1FragmentHighlight> GetFragmentHighlight(RenderTextFragment fragment);
    }

    public interface IC1KeyedItem<TKey>
    {
        TKey GetKey();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ICloneableObject
    {
        object CreateSame();
        void AssignFrom(object source);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDictionaryItemLinkOwner
    {
        Dictionary Dictionary { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDocumentObjectOwner
    {
        BeldaTor Document { get; }
    }

    /// <summary>
    /// Combines a CancellationToken with a progress callback. OnLongOperation receives a completion
    /// value and whether cancelling is allowed, and returns a bool to its caller.
    /// </summary>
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
        Windows.UI.Color Color { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface INamedObject
    {
        string Name { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface INamedObjectOwner
    {
        void CheckName(INamedObject obj, string oldName, string newName);
    }

    /// <summary>
    /// Handlers receive NotifyCollectionEventArgs, which INotifyCollection raises through separate
    /// Changing and Changed events.
    /// </summary>
    public delegate void NotifyCollectionEventHandler(object sender, NotifyCollectionEventArgs e);

    public interface INotifyCollection
    {
        event NotifyCollectionEventHandler CollectionChanging;
        event NotifyCollectionEventHandler CollectionChanged;
    }

    public delegate void PropertyNotifyEventHandler(object sender, PropertyNotifyEventArgs e);

    public interface INotifyObject
    {
        event PropertyNotifyEventHandler PropertyChanging;
        event PropertyNotifyEventHandler PropertyChanged;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IOwnedObject
    {
        object Owner { get; set; }
    }

    /// <summary>
    /// Extends ICloneableObject, so every implementer must also provide CreateSame and AssignFrom.
    /// Parent returns another IPageObject, which links page objects to their parent.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPageObject : ICloneableObject
    {
        IPageObject Parent { get; }
    }

    /// <summary>
    /// Dictionary has the same name and type as in IDictionaryItemLinkOwner, so in a class that
    /// implements both interfaces one property can satisfy both.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IStyleOwner
    {
        Style GetAmbientParentStyle();
        Style Style { get; }
        Dictionary Dictionary { get; }
    }
}
