#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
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
#if WINFORMS
            newFieldBrick.RenderFragment = new C1.Win.BeldaTor.RenderShapeFragment(newFieldBrick.RenderObject);
#else
            newFieldBrick.RenderFragment = new C1.Xaml.Document.RenderShapeFragment(newFieldBrick.RenderObject);
#endif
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
#if WINFORMS
        public new C1.Win.BeldaTor.RenderShape RenderObject
#else
        public new Document.RenderShape RenderObject
#endif
        {
            get
            {
#if WINFORMS
                return (C1.Win.BeldaTor.RenderShape)base.RenderObject;
#else
                return (Document.RenderShape)base.RenderObject;
#endif
            }
            set
            {
                base.RenderObject = value;
            }
        }

#if WINFORMS
        public new C1.Win.BeldaTor.RenderShapeFragment RenderFragment
#else
        public new Document.RenderShapeFragment RenderFragment
#endif
        {
            get
            {
#if WINFORMS
                return (C1.Win.BeldaTor.RenderShapeFragment)base.RenderFragment;
#else
                return (Document.RenderShapeFragment)base.RenderFragment;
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
