// RenderAreaFragment, in no part of this engine: the fragment a RenderArea (and 519's RenderIndex) lays out into,
// the base of 155's RenderSectionFragment. Written from its callers. Compiled only with -p:TryCore=1.
namespace C1.FenleVel
{
    /// <summary>The part of an area (a container of other objects) placed on one page: its children's fragments
    /// are its children.</summary>
    public class RenderAreaFragment : RenderFragment
    {
        internal RenderAreaFragment(RenderObject ro)
            : base(ro)
        {
        }
    }
}
