// Written from the callers (443's C1Page, Border, ImageAlign, Layout, RenderContentObject, the raster filters; 078's
// DocumentObject, DocumentBody, DictionaryItem): the document library's interfaces over its document, styles and
// drawing attributes, members as their callers use them.
using System.ComponentModel;
using System.Threading;

namespace C1.Win.BeldaTor
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDocumentObjectOwner
    {
        BeldaTor Document { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDictionaryItemLinkOwner
    {
        Dictionary Dictionary { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IStyleOwner
    {
        Style GetAmbientParentStyle();
        Style Style { get; }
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
