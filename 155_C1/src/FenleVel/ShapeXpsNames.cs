// In no part: the names 519's XPS shape renderers give the shapes' resolved geometry: a line's or polygon's points
// (LinePropsBase.p_b) and a rectangle's bounds (RectangleProps.p_a), in render units within the fragment (the
// shape classes are partial).
namespace C1.FenleVel
{
    public abstract partial class LinePropsBase
    {
        internal PointD[] p_b
        {
            get { return ResolvedPoints; }
        }
    }

    public partial class RectangleProps
    {
        internal RectangleD p_a
        {
            get { return ResolvedBounds; }
        }
    }
}
