// Written from the callers (078's DocumentObject, 443's Border): the interfaces of the objects that own a style and of
// a border's four lines, members as their callers use them.
using System.ComponentModel;

namespace C1.Win.BeldaTor
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IStyleOwner
    {
        Style GetAmbientParentStyle();
        Style Style { get; }
        Dictionary Dictionary { get; }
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
