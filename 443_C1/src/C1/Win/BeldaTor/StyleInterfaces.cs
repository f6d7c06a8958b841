// Written from the callers (078's DocumentObject): the interface of the objects that own a style, members as their
// callers use it.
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
}
