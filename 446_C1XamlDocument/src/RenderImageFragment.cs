using Windows.Foundation;
using System.ComponentModel;
using C1.Xaml.Document.Util;
using Windows.Graphics.Imaging;

namespace C1.Xaml.Document
{
    /// <summary>
    /// The fragment retrieved from a <see cref="RenderImage"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class RenderImageFragment : RenderFragment
    {
        /// <summary>
        /// Creates a new instance of <see cref="RenderImageFragment"/>.
        /// </summary>
        /// <param name="renderObject">The <see cref="RenderObject"/> that produced this fragment.</param>
        public RenderImageFragment(RenderImage renderObject) : base(renderObject)
        {
        }

        /// <summary>
        /// Performs an actual drawing of the fragment.
        /// </summary>
        /// <param name="graphics">The <see cref="C1Graphics"/>.</param>
        /// <param name="fdp">Contains draw parameters.</param>
        protected override void DrawContent(C1Graphics graphics, ref FragmentDrawParams fdp)
        {
            if (fdp.ContentBoundsPx.IsEmpty)
                return;
            var image = RenderObject.Image;
            if (image != null)
            {
                // EMF images are always stretched to fill the content bounds and ignore the
                // style's image alignment.
                if (image.Format == C1ImageFormat.Emf)
                {
                    graphics.DrawImage(image, fdp.ContentBoundsPx, null, ImageAlign.StretchImage);
                }
                else
                {
                    var ia = RenderObject.Style.ImageAlign;
                    // Other formats are placed by the style's alignment, and the content bounds
                    // serve as both the target and the clip area.
                    graphics.DrawImage(image, fdp.ContentBoundsPx, fdp.ContentBoundsPx, ia);
                }
            }
        }

        /// <summary>
        /// Creates a new instance of the same class.
        /// </summary>
        /// <returns>The new instance of <see cref="RenderImageFragment"/>.</returns>
        public override RenderFragment CreateSame()
        {
            return new RenderImageFragment(RenderObject);
        }

        /// <summary>
        /// Gets the <see cref="RenderImage"/> that produced this fragment.
        /// </summary>
        public new RenderImage RenderObject
        {
            get { return (RenderImage) base.RenderObject; }
        }
    }
}
