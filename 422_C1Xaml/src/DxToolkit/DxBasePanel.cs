/*
 * Holds an ordered list of child elements, along with padding and horizontal and vertical spacing,
 * and passes tree-wide operations on to those children: provider assignment, right-to-left,
 * enabled, visibility, resource discarding, layout and invalidation. A child's bounds are relative
 * to the panel. Hit testing subtracts the panel's top-left corner before testing children, and
 * rendering passes the panel's offset bounds as each child's offset. Rendering draws children in
 * list order, with TopMost children in a second pass. Hit testing walks the same layers in
 * reverse, so the element drawn last is the first one found. Derived panels can supply their own
 * collection type and fill in the empty key hooks.
 */
using C1.Util.DX;
using System;
using System.Collections.Generic;

namespace C1.Xaml.DxToolkit
{
    internal abstract class DxBasePanel : DxElement
    {
        #region Fields

        /// <summary>
        /// The panel owns this child list. It is built through the virtual factory, so a derived
        /// panel can use its own collection type.
        /// </summary>
        private DxElementCollection _elements;
        private DxPadding _padding;
        private float _spacingH;
        private float _spacingV;

        #endregion Fields

        #region Constructors

        public DxBasePanel()
        {
            // Because this virtual call runs inside the base constructor, a derived override runs
            // before the derived constructor body and must not rely on state that body sets.
            _elements = CreateElementCollection();
            // The padding is created with this panel as its owner.
            _padding = new DxPadding(this);
        }

        protected virtual DxElementCollection CreateElementCollection()
        {
            return new DxElementCollection(this);
        }

        #endregion Constructors

        #region Properties

        public DxElementCollection Elements
        {
            get { return _elements; }
        }

        public DxPadding Padding
        {
            get { return _padding; }
        }

        public float HorizontalSpacing
        {
            get
            {
                return _spacingH;
            }
            set
            {
                // Assigning the same value does nothing, so SetDirty is called only on a real
                // change.
                if (_spacingH != value)
                {
                    _spacingH = value;
                    SetDirty();
                }
            }
        }

        public float VerticalSpacing
        {
            get
            {
                return _spacingV;
            }
            set
            {
                if (_spacingV != value)
                {
                    _spacingV = value;
                    SetDirty();
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Detaching a child from this panel removes it from the element collection.
        /// </summary>
        protected override void RemoveChild(DxElement element)
        {
            _elements.Remove(element);
        }

        public override void Dispose()
        {
            // The base element is disposed first, and the child collection is cleared afterwards.
            base.Dispose();
            _elements.Clear(true);
        }

        internal override DxElement HitTest(float x, float y)
        {
            // A hidden panel, or one with empty bounds, returns null without testing any child.
            if (IsVisible && !EmptyBounds)
            {
                RectF bounds = Bounds;
                if (bounds.Contains(x, y))
                {
                    // The point is converted to panel-local coordinates for the children. For
                    // example, with Left 10 and Top 20, the point (15, 25) becomes (5, 5).
                    x -= bounds.Left;
                    y -= bounds.Top;
                    IList<DxElement> elements = _elements.InnerList;
                    // TopMost children are tested first, from last to first, because they are
                    // rendered last and lie over the others.
                    for (int i = elements.Count - 1; i >= 0; i--)
                    {
                        DxElement element = elements[i];
                        if (element.TopMost)
                        {
                            DxElement elem = element.HitTest(x, y);
                            if (elem != null)
                            {
                                return elem;
                            }
                        }
                    }
                    // Ordinary children are tested next, also from last to first, to match their
                    // drawing order.
                    for (int i = elements.Count - 1; i >= 0; i--)
                    {
                        DxElement element = elements[i];
                        if (!element.TopMost)
                        {
                            DxElement elem = element.HitTest(x, y);
                            if (elem != null)
                            {
                                return elem;
                            }
                        }
                    }
                    // A point inside the panel that no child claims returns the panel only when it
                    // is HitTestable; otherwise null is returned, so the hit passes through the
                    // panel.
                    if (HitTestable)
                    {
                        return this;
                    }
                }
            }
            return null;
        }

        internal override void SetProvider(DxProvider provider)
        {
            base.SetProvider(provider);
            IList<DxElement> elements = _elements.InnerList;
            // Every child receives the provider, whatever its state.
            for (int i = elements.Count - 1; i >= 0; i--)
            {
                elements[i].SetProvider(provider);
            }
        }

        internal override void UpdateRightToLeft(bool value)
        {
            base.UpdateRightToLeft(value);
            IList<DxElement> elements = _elements.InnerList;
            for (int i = elements.Count - 1; i >= 0; i--)
            {
                DxElement elem = elements[i];
                // Only children that inherit right-to-left follow the panel; a child with its own
                // setting keeps it.
                if (elem.InheritedRtl)
                {
                    elem.UpdateRightToLeft(value);
                }
            }
        }

        internal override void UpdateIsEnabled(bool value)
        {
            base.UpdateIsEnabled(value);
            IList<DxElement> elements = _elements.InnerList;
            for (int i = elements.Count - 1; i >= 0; i--)
            {
                DxElement elem = elements[i];
                // A child whose own Enabled is false is skipped and stays disabled.
                if (elem.Enabled)
                {
                    elem.UpdateIsEnabled(value);
                }
            }
        }

        internal override void UpdateIsVisible(bool value)
        {
            base.UpdateIsVisible(value);
            IList<DxElement> elements = _elements.InnerList;
            for (int i = elements.Count - 1; i >= 0; i--)
            {
                DxElement elem = elements[i];
                // A child whose own Visible is false is skipped and stays hidden.
                if (elem.Visible)
                {
                    elem.UpdateIsVisible(value);
                }
            }
        }

        internal override void DiscardDeviceResources()
        {
            base.DiscardDeviceResources();
            IList<DxElement> elements = _elements.InnerList;
            for (int i = elements.Count - 1; i >= 0; i--)
            {
                DxElement elem = elements[i];
                // Only visible children release their device resources; hidden children keep
                // theirs.
                if (elem.Visible)
                {
                    elem.DiscardDeviceResources();
                }
            }
        }

        internal override void DiscardDeviceIndependentResources()
        {
            base.DiscardDeviceIndependentResources();
            IList<DxElement> elements = _elements.InnerList;
            for (int i = elements.Count - 1; i >= 0; i--)
            {
                // Unlike device resources, every child discards its device-independent resources.
                elements[i].DiscardDeviceIndependentResources();
            }
        }

        internal override void Layout(float k)
        {
            // When flag 2u is set, the panel lays itself out with its current size through the ref
            // overload and then clears the flag. Any values that overload writes back into width
            // and height are not used here. When the flag is clear, each child with non-empty
            // bounds is asked to lay itself out.
            if (GetFlags(2u))
            {
                float width = Bounds.Width;
                float height = Bounds.Height;
                Layout(ref width, ref height, k);
                ClearFlags(2u);
            }
            else
            {
                IList<DxElement> elements = _elements.InnerList;
                for (int i = elements.Count - 1; i >= 0; i--)
                {
                    DxElement elem = elements[i];
                    if (!elem.EmptyBounds)
                    {
                        elem.Layout(k);
                    }
                }
            }
        }

        internal override bool LayoutCompleted()
        {
            // A panel with empty bounds reports completion without asking its children. Otherwise
            // the first visible child that is not complete makes the result false, and an empty
            // child list gives true.
            if (!EmptyBounds)
            {
                IList<DxElement> elements = _elements.InnerList;
                for (int i = 0; i < elements.Count; i++)
                {
                    DxElement elem = elements[i];
                    if (elem.Visible && !elem.LayoutCompleted())
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            RectF bounds = Bounds;
            // The bounds move into the coordinate space used by the caller. For example, Left 10
            // with offsetX 100 gives 110, which becomes the children's offset.
            bounds.Offset(offsetX, offsetY);
            // The clip is narrowed to this panel, and nothing is drawn when no area is left.
            clipRect.IntersectFast(ref bounds);
            if (clipRect.HasSpace)
            {
                IList<DxElement> elements = _elements.InnerList;
                int count = elements.Count;
                // Non-TopMost children are drawn first, in list order, so a later child paints
                // over an earlier one.
                for (int i = 0; i < count; i++)
                {
                    DxElement elem = elements[i];
                    if (!elem.EmptyBounds && !elem.TopMost)
                    {
                        elem.Render(bounds.Left, bounds.Top, clipRect);
                    }
                }
                // TopMost children are drawn in a second pass so they appear over every ordinary
                // child.
                for (int i = 0; i < count; i++)
                {
                    DxElement elem = elements[i];
                    if (elem.TopMost && !elem.EmptyBounds)
                    {
                        elem.Render(bounds.Left, bounds.Top, clipRect);
                    }
                }
            }
        }

        internal override void InvalidateChildren()
        {
            IList<DxElement> elements = _elements.InnerList;
            for (int i = elements.Count - 1; i >= 0; i--)
            {
                DxElement elem = elements[i];
                // Children with empty bounds are skipped.
                if (!elem.EmptyBounds)
                {
                    elem.InvalidateChildren();
                }
            }
        }

        /// <summary>
        /// These key hooks do nothing in the base panel; derived panels override them.
        /// </summary>
        internal virtual void CheckOrphanedKeys() { }

        internal virtual void RemoveFromKeys(DxElement e) { }

        internal virtual void ClearKeys() { }

        #endregion Methods
    }
}
