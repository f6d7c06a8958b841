/*
 * Draws the image of an image render object into the fragment's content rectangle, aligned by the
 * object's style. Nothing is drawn when that rectangle is empty or no image is set.
 */
using System.ComponentModel;
using C1.Xaml.Document.Util;

namespace C1.Xaml.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderImageFragment : RenderFragment
    {
        public RenderImageFragment(RenderImage renderObject) : base(renderObject)
        {
        }

        public new RenderImage RenderObject
        {
            get { return (RenderImage)base.RenderObject; }
        }

        protected override void DrawContent(C1Graphics graphics, ref FragmentDrawParams fdp)
        {
            if (fdp.ContentBoundsPx.IsEmpty)
                return;

            var imageObj = RenderObject.Image;
            if (imageObj != null)
            {
                var imageAlign = RenderObject.Style.ImageAlign;
                graphics.DrawImage(imageObj, fdp.ContentBoundsPx, fdp.ContentBoundsPx, imageAlign);
            }
        }

        /// <summary>
        /// The copy wraps the same RenderImage, so both fragments draw the same image.
        /// </summary>
        public override RenderFragment CreateSame()
        {
            return new RenderImageFragment(RenderObject);
        }
    }
}
