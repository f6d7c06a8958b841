#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
{
    /// <summary>
    /// An image field's brick on a report page; it can be split across both vertical and horizontal
    /// page breaks, each piece sharing the one image.
    /// </summary>
    class ImageBrick : FieldBrickBase
    {
        #region constructor
        public ImageBrick(FieldBase field)
            : base(field)
        {
        }
        #endregion

        #region virtual 
        protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            // Any requested position is accepted as is, since an image can be cut anywhere.
            return new FieldSplitPositionBase() { ContentSplitPosition = splitPosition };
        }

        protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
        {
            var newFieldBrick = new ImageBrick(this.Field);
            newFieldBrick.RenderObject = RenderObject;
#if WINFORMS
            newFieldBrick.RenderFragment = new C1.Win.BeldaTor.RenderImageFragment(newFieldBrick.RenderObject);
#else
            newFieldBrick.RenderFragment = new C1.Xaml.Document.RenderImageFragment(newFieldBrick.RenderObject);
#endif
            // The horizontal flag is carried over so a piece already cut horizontally keeps its
            // offset.
            newFieldBrick.HUseContentOffset = this.HUseContentOffset;
            // Both pieces now show only part of the image, so each must draw it with a vertical
            // content offset.
            newFieldBrick.VUseContentOffset = true;
            this.VUseContentOffset = true;
            return newFieldBrick;
        }

        protected internal override FieldSplitPositionBase HFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            return new FieldSplitPositionBase() { ContentSplitPosition = splitPosition };
        }

        protected internal override FieldBrickBase HSplitContent(FieldSplitPositionBase sp)
        {
            var newFieldBrick = new ImageBrick(this.Field);
            // The new piece shares the same render object, but it gets its own fragment.
            newFieldBrick.RenderObject = RenderObject;
#if WINFORMS
            newFieldBrick.RenderFragment = new C1.Win.BeldaTor.RenderImageFragment(newFieldBrick.RenderObject);
#else
            newFieldBrick.RenderFragment = new C1.Xaml.Document.RenderImageFragment(newFieldBrick.RenderObject);
#endif
            // The vertical flag is carried over so a piece already cut vertically keeps its
            // offset.
            newFieldBrick.VUseContentOffset = this.VUseContentOffset;
            // Both pieces now show only part of the image, so each uses a horizontal content
            // offset.
            newFieldBrick.HUseContentOffset = true;
            this.HUseContentOffset = true;
            return newFieldBrick;
        }

        public override BrickBase CreateSame()
        {
            return new ImageBrick(this.Field);
        }
        #endregion

        #region object model
#if WINFORMS
        public new C1.Win.BeldaTor.RenderImage RenderObject
#else
        public new Document.RenderImage RenderObject
#endif
        {
            get
            {
#if WINFORMS
                return (C1.Win.BeldaTor.RenderImage)base.RenderObject;
#else
                return (Document.RenderImage)base.RenderObject;
#endif
            }
            set
            {
                base.RenderObject = value;
            }
        }

#if WINFORMS
        public new C1.Win.BeldaTor.RenderImageFragment RenderFragment
#else
        public new Document.RenderImageFragment RenderFragment
#endif
        {
            get
            {
#if WINFORMS
                return (C1.Win.BeldaTor.RenderImageFragment)base.RenderFragment;
#else
                return (Document.RenderImageFragment)base.RenderFragment;
#endif
            }
            set
            {
                base.RenderFragment = value;
            }
        }
        #endregion
    }
}
