// In no part: GraphicsUtils.AlignImage and its result ImageAlignInfo, where a picture of a given size sits in a box
// by an image alignment, written from its caller (484's BarCodeUtils.Draw, which draws the bars itself at the
// offsets, after turning off the stretch it could not honour). It places as Ex's DrawImage does (PlaceImage).
using System.Drawing;

namespace C1.FenleVel
{
    internal static partial class GraphicsUtils
    {
        /// <summary>The offsets of a picture from the top left corner of the box it is aligned in.</summary>
        internal struct ImageAlignInfo
        {
            public float OffsetX;
            public float OffsetY;
        }

        /// <summary>Where a picture of <paramref name="size"/> starts in <paramref name="bounds"/> by the
        /// alignment, as offsets from the box's top left corner (device units).</summary>
        public static ImageAlignInfo AlignImage(SizeF size, IImageAlign align, Rectangle bounds)
        {
            PointF origin = PlaceImage(size, bounds, align);
            ImageAlignInfo info;
            info.OffsetX = origin.X - bounds.X;
            info.OffsetY = origin.Y - bounds.Y;
            return info;
        }
    }
}
