// In no part: members of the render object's base the layout and its callers use, written from them (155's
// RenderFieldOw, 015's AreaUtils and TableCell (AssignFrom, Clone), 519's RenderArea, RenderIndex, Layout.RenderImage and AutoSizeHelper):
// the last fragment, whether the object is bound to data and the binding its data comes from (015's script
// expressions), whether its generation reports progress, and the
// reset of its resolved layout (with its children's).
namespace C1.FenleVel
{
    public abstract partial class RenderObject
    {
        private bool _fireProgressEvent;
        private bool _clip = true;

        /// <summary>Whether the object's content is clipped to its bounds when drawn (the default) or may draw
        /// outside them.</summary>
        public bool Clip
        {
            get { return _clip; }
            set { _clip = value; }
        }

        /// <summary>Copies another object's properties, its data binding, anchors, hyperlink, name and style (its
        /// children where the kind copies them): a cell's content changing kind keeps its settings.</summary>
        public void AssignFrom(RenderObject source)
        {
            AssignFrom(source, true, GetAssignChildren(), true, true, true, true);
        }

        /// <summary>A copy of the object made through CreateSame, with what the flags say copied (name and style
        /// always); a table's cells copy their content with it.</summary>
        public RenderObject Clone(bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink)
        {
            RenderObject result = CreateSame();
            result.AssignFrom(this, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, true, true);
            return result;
        }

        /// <summary>The last of the object's fragments, or null before the layout.</summary>
        public RenderFragment LastFragment
        {
            get { return HasFragments ? Fragments[Fragments.Count - 1] : null; }
        }

        /// <summary>Whether the object is bound to data (its data binding has a source).</summary>
        public bool DataBindingDefined
        {
            get { return _dataBinding != null && _dataBinding.Defined; }
        }

        /// <summary>The data binding the object's data comes from: its own where it is bound, else its nearest
        /// bound parent's; null where none is (015's script expressions read their fields through it).</summary>
        internal DataBinding.C1DataBinding FindDataBinding()
        {
            for (RenderObject ro = this; ro != null; ro = ro.Parent)
                if (ro.DataBindingDefined)
                    return ro.DataBinding;
            return null;
        }

        /// <summary>Whether the layout reports progress (the document's LongOperation) while it lays the object out
        /// (a long index, a large image).</summary>
        internal bool FireProgressEvent
        {
            get { return _fireProgressEvent; }
            set { _fireProgressEvent = value; }
        }

        /// <summary>The layout dimensions a reset drops: the position and size the layout resolved (the style's
        /// spacing, borders and padding stay).</summary>
        internal const RefDim LayoutDimensions = RefDim.Coord | RefDim.Width | RefDim.Height | RefDim.AutoWidth | RefDim.AutoHeight;

        /// <summary>Forgets the position and size the layout resolved for the object and its children, so that
        /// they are laid out again (a parent's auto size changed under them).</summary>
        internal void ResetLayoutDimensions()
        {
            FragmentResolvedInfo info = ResolvedInfo;
            if (info != null)
                info.ResetDim(LayoutDimensions);
            InternalResetLayoutDimensions(LayoutDimensions);
            if (HasChildren)
                foreach (RenderObject child in Children)
                    child.ResetLayoutDimensions();
        }
    }
}
