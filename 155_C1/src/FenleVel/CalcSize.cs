// In no part: an object measured outside the page flow, written from its caller (155's RDL FLRBehavior: a text
// box's height at its width, a tablix's size): InternalCalcSize builds the object's main fragment with the given
// width and height (Auto: from the content), records it as the object's main fragment (MainFragment) and lays it out, giving its size in the document's resolved units;
// ClearAfterCalcSize drops what the measuring made.
namespace C1.FenleVel
{
    public abstract partial class RenderObject
    {
        internal SizeD InternalCalcSize(Unit width, Unit height)
        {
            Unit savedWidth = Width, savedHeight = Height;
            Width = width;
            Height = height;
            try
            {
                RenderFragment rf = InternalBuildFragment();
                // a fragment the object built itself (015's RenderTable) is its main fragment, which the caller reads
                if (Fragments.IndexOf(rf) < 0)
                    Fragments.Add(rf);
                rf.ResolveLayout();
                return new SizeD(rf.Bounds.Width, rf.Bounds.Height);
            }
            finally
            {
                Width = savedWidth;
                Height = savedHeight;
            }
        }

        internal void ClearAfterCalcSize()
        {
            ClearGeneratedInfo(false, false);
        }
    }
}
