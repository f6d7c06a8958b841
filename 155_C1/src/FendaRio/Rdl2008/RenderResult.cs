/*
 * A value bundle returned when a report item is rendered: the render object, vertical sizing
 * flags, and the tablix and FLR behaviors. Empty carries no object, no flags and null behaviors.
 */
using C1.FenleVel;

namespace C1.FendaRio.Rdl2008
{
    internal struct RenderResult
    {
        public static readonly RenderResult Empty
            = new RenderResult(null, SizingFlags.None, null, null);
        public RenderResult(RenderObject renderObject,
            SizingFlags vertSizing, TablixBehavior tablixBehavior, FLRBehavior flrBehavior)
        {
            RenderObject = renderObject;
            VertSizing = vertSizing;
            TablixBehavior = tablixBehavior;
            FLRBehavior = flrBehavior;
        }
        /// <summary>
        /// Builds the flags from two bools. For example, canGrow true and canShrink false gives
        /// VertSizing equal to CanGrow alone.
        /// </summary>
        public RenderResult(RenderObject renderObject,
            bool canGrow, bool canShrink, TablixBehavior tablixBehavior, FLRBehavior flrBehavior)
            : this(renderObject, SizingFlags.None, tablixBehavior, flrBehavior)
        {
            if (canGrow) VertSizing |= SizingFlags.CanGrow;
            if (canShrink) VertSizing |= SizingFlags.CanShrink;
        }

        /// <summary>
        /// Public mutable fields on a struct: changing a copy never changes the value it was copied
        /// from.
        /// </summary>
        public RenderObject RenderObject;
        public SizingFlags VertSizing;
        public TablixBehavior TablixBehavior;
        public FLRBehavior FLRBehavior;
    }
}
