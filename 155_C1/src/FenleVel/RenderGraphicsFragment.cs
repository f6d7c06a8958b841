// In no part: the fragment of 519's RenderGraphics (a render object whose content is a metafile drawn through its
// Graphics), which RenderGraphics.CreateFragment makes and 019's document names in its serialization aliases.
// Drawn as the object's metafile: stretched over the fragment where the drawing's size is the object's
// (GraphicsSizeEqualToObjectSize), else at its own size from the fragment's top left, clipped to the fragment.
// Written from those callers.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace C1.FenleVel
{
    public class RenderGraphicsFragment : RenderFragment
    {
        /// <summary>For copies (RenderFragment.CreateSame makes one of the same kind).</summary>
        internal RenderGraphicsFragment()
        {
        }

        internal RenderGraphicsFragment(RenderGraphics ro)
            : base(ro)
        {
        }

        /// <summary>The graphics object the fragment shows.</summary>
        public new RenderGraphics RenderObject
        {
            get { return (RenderGraphics)base.RenderObject; }
        }

        protected override void InternalDraw(Graphics graphics, Rectangle clipRect, Rectangle drawRect, bool renderInputControls, bool renderChildren, bool writeMetafileComments)
        {
            RenderGraphics ro = RenderObject;
            Metafile metafile = ro != null ? ro.MetafileImage : null;
            if (metafile != null && drawRect.Width > 0 && drawRect.Height > 0)
            {
                GraphicsState state = graphics.Save();
                try
                {
                    graphics.IntersectClip(drawRect);
                    if (ro.GraphicsSizeEqualToObjectSize)
                        graphics.DrawImage(metafile, drawRect);
                    else
                        graphics.DrawImage(metafile, drawRect.Location);
                }
                finally
                {
                    graphics.Restore(state);
                }
            }
            base.InternalDraw(graphics, clipRect, drawRect, renderInputControls, renderChildren, writeMetafileComments);
        }
    }
}
