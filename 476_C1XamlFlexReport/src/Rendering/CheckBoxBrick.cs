using System;

namespace C1.Xaml.FlexReport.Rendering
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

        public new Document.RenderArea RenderObject
        {
            get { return (Document.RenderArea)base.RenderObject; }
            set { base.RenderObject = value; }
        }

        public new Document.RenderAreaFragment RenderFragment
        {
            get { return (Document.RenderAreaFragment) base.RenderFragment; }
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
