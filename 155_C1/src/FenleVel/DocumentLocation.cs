// In no part: written from its implementers (015's C1Page and TableCell, 017's UserCellGroup) and callers
// (the outline, the link targets, the generation warnings).
namespace C1.FenleVel
{
    /// <summary>A place in a generated document: a page and a rectangle on it.</summary>
    public interface IDocumentLocation
    {
        /// <summary>The page the place is on.</summary>
        C1Page Page { get; }

        /// <summary>The place's rectangle on the page, in LocationUnit at LocationDpi.</summary>
        RectangleD Location { get; }

        /// <summary>The index of the place's page in its document, -1 where it is on no page.</summary>
        int PageIndex { get; }

        /// <summary>The number of the place's page, -1 where it is on no page.</summary>
        int PageNo { get; }

        /// <summary>A text naming the place (for warnings and the outline).</summary>
        string Description { get; }

        UnitTypeEnum LocationUnit { get; }

        float LocationDpi { get; }
    }
}
