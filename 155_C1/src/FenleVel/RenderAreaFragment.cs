// RenderAreaFragment, in no part of this engine: the fragment a RenderArea (and 519's RenderIndex) lays out into,
// the base of 155's RenderSectionFragment, and RenderImageFragment, a RenderImage's. Written from their callers.
namespace C1.FenleVel
{
    /// <summary>The part of an area (a container of other objects) placed on one page: its children's fragments
    /// are its children.</summary>
    public class RenderAreaFragment : RenderFragment, IAreaFragment
    {
        // an area sized by its children (015's AreaUtils: an auto width or height is the children's extent)
        protected override void ResolveChildrenLayout(LengthBase width, LengthBase height)
        {
            AreaUtils.ResolveChildrenLayout(this, width, height);
        }

        protected internal override void CalcLength(RefDim dim)
        {
            AreaUtils.CalcLength(this, dim);
        }

        void IAreaFragment.BaseCalcLength(RefDim dim)
        {
            base.CalcLength(dim);
        }

        void IAreaFragment.BaseResolveChildrenLayout(LengthBase width, LengthBase height)
        {
            base.ResolveChildrenLayout(width, height);
        }

        /// <summary>For copies (RenderFragment.CreateSame makes one of the same kind).</summary>
        internal RenderAreaFragment()
        {
        }

        internal RenderAreaFragment(RenderObject ro)
            : base(ro)
        {
        }
    }
}

namespace C1.FenleVel
{
    /// <summary>The part of a RenderImage placed on a page: the renderers (519's ImageFragmentRenderer, the
    /// exporters, the image collector) draw its object's picture into its bounds. Written from its callers.</summary>
    public class RenderImageFragment : RenderFragment
    {
        /// <summary>For copies (RenderFragment.CreateSame makes one of the same kind).</summary>
        internal RenderImageFragment()
        {
        }

        internal RenderImageFragment(RenderObject ro)
            : base(ro)
        {
        }

        /// <summary>Draws the object's picture in the fragment's content box as the style's image alignment places
        /// it (519's ImageFragmentRenderer does the same on its writer).</summary>
        protected override void InternalDraw(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipRect, System.Drawing.Rectangle drawRect, bool renderInputControls, bool renderChildren)
        {
            System.Drawing.Image image = RenderObject.Image;
            if (image == null)
                return;
            System.Drawing.Rectangle content = ContentRectangle(graphics, drawRect);
            GraphicsUtils.DrawImage(graphics, image, content, clipRect.IsEmpty ? content : clipRect,
                RenderObject.Style.GetFullLightWeightImageAlign(this), null, true);
        }

        /// <summary>The image object the fragment shows.</summary>
        public new RenderImage RenderObject
        {
            get { return (RenderImage)base.RenderObject; }
        }
    }
}

namespace C1.FenleVel
{
    /// <summary>The fragment of a RenderEmpty: a space with no content of its own (a break, a spacer, a field's
    /// border box).</summary>
    public class RenderEmptyFragment : RenderFragment
    {
        internal RenderEmptyFragment()
        {
        }

        internal RenderEmptyFragment(RenderObject ro)
            : base(ro)
        {
        }

        protected override RenderFragment CreateSame()
        {
            return new RenderEmptyFragment();
        }

        protected override DrawingFlagsEnum GetDrawingFlags(bool renderInputControls)
        {
            return base.GetDrawingFlags(renderInputControls) | DrawingFlagsEnum.ContentIsEmpty;
        }
    }
}

namespace C1.FenleVel
{
    /// <summary>What the layout resolved of an area (519's RenderArea makes it): besides a plain object's, whether
    /// its children are being laid out, whether a child asked for the area's own auto size meanwhile, and whether
    /// its width and height are auto (015's AreaUtils reads these while it sizes the area to its children).</summary>
    internal class AreaResolvedInfo : FragmentResolvedInfo, IAreaResolvedInfo
    {
        internal AreaResolvedInfo(IResolvedInfoOwner owner)
            : base(owner)
        {
        }

        public bool IsChildrenProcessing { get; set; }

        public bool AutoSizeRequested { get; set; }

        public bool AutoHeightResolved { get; set; }

        public bool AutoWidthResolved { get; set; }
    }
}
