/*
 * Ordered list of segments, adding nothing to List<C1PathSegment> beyond a constructor.
 */
namespace C1.TorveRex.Reader.Font.Shape
{
    using System.Collections.Generic;

    internal sealed class PathSegmentCollection : List<C1PathSegment>
    {
        public PathSegmentCollection()
            : base()
        {
        }
    }
}
