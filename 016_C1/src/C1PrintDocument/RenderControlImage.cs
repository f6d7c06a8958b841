using C1.C1PrintDocument.DocEngine.Src;
using System.Drawing;

namespace C1.C1PrintDocument
{
    /// <summary>
    /// The <see cref="RenderControlImage"/> class is use to render an image of a control.
    /// </summary>
    public class RenderControlImage : RenderControlImageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderControlImage"/> class.
        /// </summary>
        /// <param name="document">
        /// The <see cref="C1PrintDocument"/> object to use.
        /// </param>
        public RenderControlImage(C1PrintDocument document)
            : this((IDocumentElement)document)
        {
        }

        internal RenderControlImage(IDocumentElement parentElement)
            : base(parentElement)
        {
            // Both sizes follow the control image so the element grows to fit it.
            AutoWidth = true;
            AutoHeight = true;
            // Set through base so the stored value matches the override below, which always
            // reports false; this element never splits across pages.
            base.CanSplit = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not this render element can split.
        /// </summary>
        public override bool CanSplit
        {
            get { return false; }
            // Assignments are ignored so callers cannot make the snapshot splittable.
            set { }
        }

        #region IDocumentElement overrides

        /// <summary> <para>Renders content of the element to the given drawel.</para> </summary>
        /// <param name="availableHeightMm">Height available to this element, in millimeters.</param>
        /// <param name="generatedHeightMm">Height that the element needs to render all its content.</param>
        /// <param name="content">The drawel object to render content to.</param>
        /// <param name="parentDrawel">
        /// Parent of the drawel. If this element is a top-level element of this document, this parameter will be <c>null</c>.
        /// </param>
        /// <param name="finished">Whether all content of this element is rendered. If the value is <c>false</c>, this content
        /// will render again on the next page.</param>
        protected override void GenerateContent(double availableHeightMm, out double generatedHeightMm, 
            Drawel content, Drawel parentDrawel, out bool finished)
        {
            // Base call fills both out parameters first, so an early return with no control still
            // leaves valid values.
            base.GenerateContent(availableHeightMm, out generatedHeightMm, content, parentDrawel, out finished);
            if (Control == null)
            {
                return;
            }
            // The cast relies on CreateDrawel always producing a DrawelImage for this element.
            DrawelImage image = (DrawelImage)(object)content;
            Bitmap ctrlImage = C1PrintDocument.GetControlImage(Control, this.Style.ControlImageClientAreaOnly);
            image.Image = ctrlImage;
            // Alignment is worked out against the content box, so the bitmap's own size and the
            // element's size both feed the placement.
            image.ImageAlign = RenderObject.GetImageAlignForImage(ctrlImage, Style.ImageAlign,
                IDocumentElement_GetContentWidthMm(), IDocumentElement_GetContentHeightMm());
            // The whole snapshot is placed at once, so the height reported is the full content
            // height whatever space is available.
            generatedHeightMm = IDocumentElement_GetContentHeightMm();
            finished = true;
        }

        /// <inheritdoc/>
        protected override Drawel CreateDrawel()
        {
            return new DrawelImage("ControlImage");
        }

        #endregion
    }
}
