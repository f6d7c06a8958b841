namespace C1.Xaml.FlexReport.Rendering
{
    /// <summary>
    /// A shape field's brick; it splits only across vertical page breaks, with no horizontal split
    /// here.
    /// </summary>
    class ShapeBrick : FieldBrickBase
    {
        #region constructor
        public ShapeBrick(FieldBase field)
            : base(field)
        {
        }
        #endregion

        #region virtual 
        protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            // A shape accepts any requested split position unchanged.
            return new FieldSplitPositionBase() { ContentSplitPosition = splitPosition };
        }

        protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
        {
            var newFieldBrick = new ShapeBrick(this.Field);
            // Both pieces share one render object, and each gets its own fragment.
            newFieldBrick.RenderObject = RenderObject;
            newFieldBrick.RenderFragment = new C1.Xaml.Document.RenderShapeFragment(newFieldBrick.RenderObject);
            // Both pieces now draw part of the shape, so each needs a vertical content offset.
            newFieldBrick.VUseContentOffset = true;
            this.VUseContentOffset = true;
            return newFieldBrick;
        }

        public override BrickBase CreateSame()
        {
            return new ShapeBrick(this.Field);
        }
        #endregion

        #region object model
        public new Document.RenderShape RenderObject
        {
            get
            {
                return (Document.RenderShape)base.RenderObject;
            }
            set
            {
                base.RenderObject = value;
            }
        }

        public new Document.RenderShapeFragment RenderFragment
        {
            get
            {
                return (Document.RenderShapeFragment)base.RenderFragment;
            }
            set
            {
                base.RenderFragment = value;
            }
        }
        #endregion
    }
}
