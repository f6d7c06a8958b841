using C1.Xaml.Document.Util;
using Windows.Foundation;
using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Base class for <see cref="RenderFragment"/> retrieved from render container (for instace - <see cref="RenderAreaFragment"/>).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public abstract class RenderContainerFragment : RenderFragment
    {
        private RenderFragmentCollection _children;

        /// <summary>
        /// Creates a new instance of <see cref="RenderContainerFragment"/>.
        /// </summary>
        /// <param name="renderObject">The <see cref="RenderObject"/> that produced this fragment.</param>
        public RenderContainerFragment(RenderObject renderObject)
            : base(renderObject)
        {
        }

        /// <summary>
        /// Performs an actual hit test.
        /// </summary>
        /// <param name="hti"></param>
        /// <param name="ptPage"></param>
        /// <param name="clipRectPage"></param>
        /// <param name="xOffs"></param>
        /// <param name="yOffs"></param>
        protected internal override void CalcHitTest(HitTestInfo hti, Point ptPage, Rect clipRectPage, double xOffs, double yOffs)
        {
            if (HasChildren)
            {
                // Child bounds are relative to the container's content area, so the content
                // rectangle is shifted into page space with the caller's offsets before it is used
                // as the new origin.
                var bounds = GetContentBounds();
                bounds.X += xOffs;
                bounds.Y += yOffs;
                var rcNew = clipRectPage;
                // The hit area is narrowed to what is both inside the container and inside the
                // visible clip, so a point outside either falls through to the base hit test.
                rcNew.Intersect(bounds);
                if (rcNew.Contains(ptPage))
                {
                    // Children are walked from last to first so that a child drawn later, on top
                    // of an earlier one, wins the hit.
                    for(int i=_children.Count-1;i>=0;i--)
                    {
                        var child = _children[i];
                        var bbox = child.Bounds;
                        bbox.X += bounds.X;
                        bbox.Y += bounds.Y;
                        // Each child's page rectangle is clipped again so that the clip rectangle
                        // passed down never exceeds what this container shows.
                        bbox.Intersect(rcNew);
                        if (bbox.Contains(ptPage))
                        {
                            // The child gets this container's content origin as its offsets, since
                            // its own bounds are relative to that origin.
                            child.CalcHitTest(hti, ptPage, bbox, bounds.X, bounds.Y);
                            // A link or tooltip found on the child takes precedence; the
                            // container's own values only fill in what the child left empty.
                            if (hti.Hyperlink == null)
                                hti.Hyperlink = RenderObject.Hyperlink;
                            if (string.IsNullOrEmpty(hti.ToolTip))
                                hti.ToolTip = RenderObject.ToolTip;
                            // The first child that contains the point ends the search; the base
                            // hit test is not run for this container in that case.
                            return;
                        }
                    }
                }
            }
            // Reached when there are no children, the point lies outside the clipped content, or
            // no child contains it.
            base.CalcHitTest(hti, ptPage, clipRectPage, xOffs, yOffs);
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
            if (!HasChildren)
                return;
            UnitTypeEnum units = Document.MeasurementUnits;
            foreach (var child in Children)
            {
                // Child bounds are kept in document measurement units and are converted to pixels
                // here, then placed relative to the container's pixel content origin.
                var r = ((IC1TextMeasurementContext) graphics).ToPixels(child.Bounds, units);
                r.X += fdp.ContentBoundsPx.X;
                r.Y += fdp.ContentBoundsPx.Y;
                child.Draw(graphics, r, fdp.VisibilityRectPx, fdp.HighlightingManager);
            }
        }

        /// <summary>
        /// Gets <see langword="true"/> if this fragment has children.
        /// </summary>
        protected internal override bool HasChildFragments
        {
            get
            {
                if (_children == null)
                    return false;
                return _children.Count > 0;
            }
        }

        /// <summary>
        /// Gets a collection of child fragments.
        /// </summary>
        protected internal override
            RenderFragmentCollection ChildFragments
        {
            get
            {
                // The child collection is created on first access and owned by this fragment, so
                // items added to it get this fragment as their parent.
                if (_children == null)
                    _children = new RenderFragmentCollection { Owner = this }; ;
                return _children;
            }
        }

        /// <summary>
        /// Assigns the specified fragment to this one.
        /// </summary>
        /// <param name="source">The source fragment.</param>
        public override void AssignFrom(RenderFragment source)
        {
            base.AssignFrom(source);
            var rcf = source as RenderContainerFragment;
            if (rcf != null)
                RenderFragmentCollection.Assign(this, rcf._children, ref _children);
        }

        /// <summary>
        /// Gets a value indicating whether this fragment has <see cref="Children"/>.
        /// </summary>
        public bool HasChildren => HasChildFragments;

        /// <summary>
        /// Gets a collection of child fragments.
        /// </summary>
        public RenderFragmentCollection Children => ChildFragments;
    }
}
