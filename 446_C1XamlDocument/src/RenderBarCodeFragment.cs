using C1.Xaml.Document.Util;
using Windows.Foundation;
using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// The fragment retrieved from a barcode render object (<see cref="RenderBarCode"/>).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class RenderBarCodeFragment : RenderFragment
    {
        /// <summary>
        /// Creates a new instance of <see cref="RenderBarCodeFragment"/>.
        /// </summary>
        /// <param name="renderObject">The <see cref="RenderObject"/> that produced this fragment.</param>
        public RenderBarCodeFragment(RenderBarCode renderObject)
            : base(renderObject)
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
            // Drawing is clipped to the content bounds so the barcode cannot spill into borders or
            // padding; the old clip is restored in the finally block even if rendering throws.
            var oldClip = graphics.SetClip(fdp.DrawingBoundsPx, fdp.ContentBoundsPx);
            try
            {
                // The style's image alignment is reused to place the barcode inside the content
                // rectangle.
                var ia = RenderObject.Style.ImageAlign;
                var renderer = new BarcodeExRenderer(graphics,
                                                RenderObject.Options,
                                                RenderObject.Style,
                                                Document.MeasurementUnits, 
                                                Document.CompatibilityOptions.UseGdiCompatibleTextLayout);
                renderer.Draw(fdp.ContentBoundsPx,
                            RenderObject.Text,
                            Utils.BarCodeEnumToCodeType(RenderObject.BarCodeType),
                            ImageAlignHorzToBarcodeAlign(ia.AlignHorz),
                            ImageAlignVertToBarcodeAlign(ia.AlignVert));
            }
            finally
            {
                oldClip?.Dispose();
            }
        }

        /// <summary>
        /// Creates a new instance of the same class.
        /// </summary>
        /// <returns>The new instance of <see cref="RenderBarCodeFragment"/>.</returns>
        public override RenderFragment CreateSame()
        {
            return new RenderBarCodeFragment(RenderObject);
        }

        /// <summary>
        /// Any vertical alignment other than Center or Far, including stretch or tile values, falls
        /// back to Near.
        /// </summary>
        private static BarcodeAlign ImageAlignVertToBarcodeAlign(ImageAlignVertEnum ia)
        {
            switch (ia)
            {
                case ImageAlignVertEnum.Center:
                    return BarcodeAlign.Center;
                case ImageAlignVertEnum.Far:
                    return BarcodeAlign.Far;
                default:
                    return BarcodeAlign.Near;
            }
        }

        /// <summary>
        /// Any horizontal alignment other than Center or Far falls back to Near.
        /// </summary>
        private static BarcodeAlign ImageAlignHorzToBarcodeAlign(ImageAlignHorzEnum ia)
        {
            switch (ia)
            {
                case ImageAlignHorzEnum.Center:
                    return BarcodeAlign.Center;
                case ImageAlignHorzEnum.Far:
                    return BarcodeAlign.Far;
                default:
                    return BarcodeAlign.Near;
            }
        }

        /// <summary>
        /// Gets the <see cref="RenderBarCode"/> that produced this fragment.
        /// </summary>
        public new RenderBarCode RenderObject
        {
            get { return (RenderBarCode) base.RenderObject; }
        }
    }
}
