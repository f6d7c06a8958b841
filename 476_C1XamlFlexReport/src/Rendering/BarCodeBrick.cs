#if !WINFORMS
using Windows.Foundation;
#endif

#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
{
#if WINFORMS
    using Document = C1.Win.BeldaTor;
#endif
    /// <summary>
    /// Bar code that can be cut at any position in both directions; pieces show parts of one image
    /// through content offsets.
    /// </summary>
    internal class BarCodeBrick : FieldBrickBase
    {
        public new Document.RenderBarCode RenderObject
        {
            get { return (Document.RenderBarCode) base.RenderObject; }
            set { base.RenderObject = value; }
        }

        public new Document.RenderBarCodeFragment RenderFragment
        {
            get { return (Document.RenderBarCodeFragment) base.RenderFragment; }
            set { base.RenderFragment = value; }
        }

        public BarCodeBrick(FieldBase field)
            : base(field)
        {
        }

        /// <summary>
        /// Accepts the requested position unchanged, so a forced break is never refused on content
        /// grounds.
        /// </summary>
        protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            return new FieldSplitPositionBase
            {
                ContentSplitPosition = splitPosition
            };
        }

        protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
        {
            var result = new BarCodeBrick(Field) { RenderObject = RenderObject };
            result.RenderFragment = new Document.RenderBarCodeFragment(result.RenderObject);
            // Both pieces share RenderObject and draw with an offset into the common content.
            result.VUseContentOffset = true;
            VUseContentOffset = true;
            return result;
        }

        protected internal override FieldSplitPositionBase HFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            return new FieldSplitPositionBase
            {
                ContentSplitPosition = splitPosition
            };
        }

        protected internal override FieldBrickBase HSplitContent(FieldSplitPositionBase sp)
        {
            var result = new BarCodeBrick(Field) { RenderObject = RenderObject };
            result.RenderFragment = new Document.RenderBarCodeFragment(result.RenderObject);
            result.HUseContentOffset = true;
            HUseContentOffset = true;
            return result;
        }

        public override BrickBase CreateSame()
        {
            return new BarCodeBrick(Field);
        }
    }
}
