// In no part under C1.FenleVel: what a generation clears in the document's page layouts and on an object laid out
// anew, written from 018's document halves.
namespace C1.FenleVel
{
    public partial class DocumentPageLayouts
    {
        /// <summary>Drops what the last generation made of the layouts' header, footer, watermark and overlay
        /// objects.</summary>
        internal void ClearGeneratedInfo(bool clearCopies, bool clearCalculatedValues)
        {
            foreach (RenderObject ro in LayoutObjects())
                ro.ClearGeneratedInfo(clearCopies, clearCalculatedValues);
        }

        /// <summary>Drops the layouts' working state of a generation (their objects' resolved sizes).</summary>
        internal void ClearTemporaryInfo()
        {
            foreach (RenderObject ro in LayoutObjects())
                ro.ResetLayoutDimensions();
        }

        /// <summary>The header, footer, watermark and overlay objects of the five layouts (by kind).</summary>
        private System.Collections.Generic.IEnumerable<RenderObject> LayoutObjects()
        {
            PageLayoutKindEnum[] kinds = { PageLayoutKindEnum.Default, PageLayoutKindEnum.FirstPage, PageLayoutKindEnum.LastPage, PageLayoutKindEnum.EvenPages, PageLayoutKindEnum.OddPages };
            foreach (PageLayoutKindEnum kind in kinds)
            {
                PageLayout layout = this[kind];
                if (layout == null)
                    continue;
                foreach (RenderObject ro in new[] { layout.PageHeader, layout.PageFooter, layout.Watermark, layout.Overlay })
                    if (ro != null)
                        yield return ro;
            }
        }
    }

    public abstract partial class RenderObject
    {
        /// <summary>Readies the object to be laid out again on a page laid out anew: its resolved position and size
        /// dropped.</summary>
        internal void PrepareForReresolving()
        {
            ResetLayoutDimensions();
        }
    }
}
