namespace C1.Xaml.FlexReport.Rendering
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
            newFieldBrick.RenderFragment = new C1.Xaml.Document.RenderImageFragment(newFieldBrick.RenderObject);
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
            newFieldBrick.RenderFragment = new C1.Xaml.Document.RenderImageFragment(newFieldBrick.RenderObject);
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
        public new Document.RenderImage RenderObject
        {
            get
            {
                return (Document.RenderImage)base.RenderObject;
            }
            set
            {
                base.RenderObject = value;
            }
        }

        public new Document.RenderImageFragment RenderFragment
        {
            get
            {
                return (Document.RenderImageFragment)base.RenderFragment;
            }
            set
            {
                base.RenderFragment = value;
            }
        }
        #endregion
    }
}
