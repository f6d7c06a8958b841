using System;

#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
{
    /// <summary>
    /// Cannot be split vertically; VFindSplitPositionContent returns null so the box moves whole.
    /// </summary>
    internal class CheckBoxBrick : FieldBrickBase
    {
        private BrickCollection<FieldBrickBase> _children;

        public CheckBoxBrick(FieldBase field)
            : base(field)
        {
        }

        protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            return null;
        }

        protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
        {
            // Unreachable while VFindSplitPositionContent returns null.
            throw new InvalidOperationException();
        }

        public override BrickBase CreateSame()
        {
            return new CheckBoxBrick(Field);
        }

        public override void AssignFrom(BrickBase source)
        {
            base.AssignFrom(source);
            var src = source as CheckBoxBrick;
            if (src != null)
            {
                // Children are deep-copied with this as parent, so the clone never shares bricks
                // with the source.
                _children = src._children == null ? null : src._children.Clone(this);
            }
        }

#if WINFORMS
        public new C1.Win.BeldaTor.RenderArea RenderObject
#else
        public new Document.RenderArea RenderObject
#endif
        {
#if WINFORMS
            get { return (C1.Win.BeldaTor.RenderArea)base.RenderObject; }
#else
            get { return (Document.RenderArea)base.RenderObject; }
#endif
            set { base.RenderObject = value; }
        }

#if WINFORMS
        public new C1.Win.BeldaTor.RenderAreaFragment RenderFragment
#else
        public new Document.RenderAreaFragment RenderFragment
#endif
        {
#if WINFORMS
            get { return (C1.Win.BeldaTor.RenderAreaFragment) base.RenderFragment; }
#else
            get { return (Document.RenderAreaFragment) base.RenderFragment; }
#endif
            set { base.RenderFragment = value; }
        }

        public override bool HasChildren
        {
            get { return _children != null && _children.Count > 0; }
        }

        /// <summary>
        /// Created lazily; HasChildren does not create the list.
        /// </summary>
        public override System.Collections.Generic.IList<BrickBase> Children
        {
            get
            {
                if (_children == null)
                    _children = new BrickCollection<FieldBrickBase>();
                return _children;
            }
        }
    }
}
