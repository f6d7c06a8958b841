// In no part of this engine: the interfaces of the style's compound values, as 017's ImageAlign and Offsets values
// and 015's Style (its views of the style's properties: ImageAlign, BackgroundImageAlign, Padding, Spacing) give
// them, written from them and their callers (the image fragments, the barcode, the RTF and XLS exporters); the
// owner a fragment's resolved info reads its document from (017's FragmentResolvedInfo, over the render objects);
// the owner of an RDL action (155's ActionInfo; 019's files call it IActionOwner).
namespace C1.FenleVel
{
    /// <summary>A picture's alignment in its box: where it sits, whether it is stretched (keeping its aspect
    /// ratio or not) or tiled.</summary>
    public interface IImageAlign
    {
        ImageAlignHorzEnum AlignHorz { get; set; }
        ImageAlignVertEnum AlignVert { get; set; }
        bool StretchHorz { get; set; }
        bool StretchVert { get; set; }
        bool KeepAspectRatio { get; set; }
        bool TileHorz { get; set; }
        bool TileVert { get; set; }
        /// <summary>Stretched both ways keeping the aspect ratio.</summary>
        bool BestFit { get; set; }
    }

    /// <summary>The four offsets of a box (padding or spacing), each a length.</summary>
    public interface IOffsets
    {
        Unit Left { get; set; }
        Unit Top { get; set; }
        Unit Right { get; set; }
        Unit Bottom { get; set; }
        /// <summary>Sets the four offsets to one length.</summary>
        Unit All { set; }
    }

    /// <summary>What a fragment's resolved info belongs to: it reads the document's compatibility options.</summary>
    public interface IResolvedInfoOwner
    {
        C1PrintDocument Document { get; }
    }
}

namespace C1.FendaRio.Rdl2008
{
    /// <summary>A report element that holds an action (a hyperlink, a bookmark or a drill-through).</summary>
    public interface IActionInfoOwner
    {
    }
}
