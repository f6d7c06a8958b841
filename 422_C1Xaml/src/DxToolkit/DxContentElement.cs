/*
 * Hosts at most one child element inside padding and places it by a horizontal and a vertical
 * alignment. The Content setter attaches and detaches the child through SetParent and marks the
 * element dirty, as the alignment setters do. Layout(ref width, ref height, k) sizes the child
 * first, grows this element's size in any dimension the caller didn't impose, and stores the
 * child's position relative to this element's bounds; HitTest and Render translate by those
 * bounds. The remaining overrides pass provider changes, state changes, resource discards and
 * invalidation on to the child, some only when the child's own flag allows it.
 */
using C1.Util.DX;

namespace C1.Xaml.DxToolkit
{
    // Содержит один дочерний элемент в заданной позиции (или выровненый по умолчанию).
    internal class DxContentElement : DxElement
    {
        /// <summary>
        /// The single child, or null when there is none. Its Bounds are relative to this element's
        /// top-left corner.
        /// </summary>
        DxElement               _content;
       
        /// <summary>
        /// Created once in the constructor with this element as owner, so Padding never returns
        /// null.
        /// </summary>
        DxPadding               _padding;
      
        /// <summary>
        /// Placement of the child; the horizontal value passes through DxTool.AdjustRtl at layout,
        /// the vertical one does not.
        /// </summary>
        DxAlignment             _alignH, _alignV;

        public DxContentElement()
        {
            _padding = new DxPadding(this);
        }


        #region Children

        /// <summary>
        /// Clears Content only when the element being removed is the current child; any other
        /// element is ignored.
        /// </summary>
        protected override void RemoveChild(DxElement element)
        {
            if (_content == element)
            {
                Content = null;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            // Clearing the field before SetParent(null) means a RemoveChild call for this child
            // would then find no match and do nothing.
            DxElement content = _content;
            if (content != null)
            {
                _content = null;
                content.SetParent(null);
                content.Dispose();
            }
        }

        #endregion

        #region Properties

      
        public DxElement Content
        {
            get
            {
                return _content;
            }
            set
            {
                // Assigning the current child again changes nothing and does not mark the element
                // dirty.
                if (_content != value)
                {
                    // The previous child is detached before the new one is attached, so a replaced
                    // child no longer has this element as parent.
                    if (_content != null)
                        _content.SetParent(null);
                    _content = value;
                    if (value != null)
                        value.SetParent(this);
                    SetDirty();
                }
            }
        }

    
        public DxPadding Padding
        {
            get
            {
                return _padding;
            }
        }
      

    
        public DxAlignment HorizontalAlignment
        {
            get
            {
                return _alignH;
            }
            set
            {
                if (_alignH != value)
                {
                    _alignH = value;
                    SetDirty();
                }
            }
        }
      

    
        public DxAlignment VerticalAlignment
        {
            get
            {
                return _alignV;
            }
            set
            {
                if (_alignV != value)
                {
                    _alignV = value;
                    SetDirty();
                }
            }
        }
     
        #endregion

        #region Rendering Methods

        #region HitTest

        /// <summary>
        /// Returns the deepest hit: the child is tested with coordinates made relative to this
        /// element's bounds, and this element is returned only when the child misses and
        /// HitTestable is set; hidden or empty elements return null.
        /// </summary>
        internal override DxElement HitTest(float x, float y)
        {
            DxElement hit = null;
            if (IsVisible && !EmptyBounds)
            {
                var bounds = Bounds;
                if (bounds.Contains(x, y))
                {
                    DxElement content = _content;
                    if (content != null)
                        hit = content.HitTest(x - bounds.Left, y - bounds.Top);
                    if (hit == null && HitTestable)
                        hit = this;
                }
            }
            return hit;
        }

        #endregion

        #region SetProvider

        internal override void SetProvider(DxProvider provider)
        {
            base.SetProvider(provider);
            DxElement content = _content;
            if (content != null)
                content.SetProvider(provider);
        }

        #endregion

        #region UpdateRightToLeft

        /// <summary>
        /// Only a child that inherits right-to-left receives the new value; a child with its own
        /// setting is not updated.
        /// </summary>
        internal override void UpdateRightToLeft(bool value)
        {
            base.UpdateRightToLeft(value);
            DxElement child = _content;
            if (child != null && child.InheritedRtl)
                child.UpdateRightToLeft(value);
        }
        #endregion

        #region UpdateIsEnabled

        /// <summary>
        /// A child whose own Enabled flag is off is not updated.
        /// </summary>
        internal override void UpdateIsEnabled(bool value)
        {
            base.UpdateIsEnabled(value);
            DxElement child = _content;
            if (child != null && child.Enabled)
                child.UpdateIsEnabled(value);
        }
        #endregion

        #region UpdateIsVisible

        /// <summary>
        /// A child whose own Visible flag is off is skipped.
        /// </summary>
        internal override void UpdateIsVisible(bool value)
        {
            base.UpdateIsVisible(value);
            DxElement child = _content;
            if (child != null && child.Visible)
                child.UpdateIsVisible(value);
        }
        #endregion

        #region DiscardDeviceResources

        /// <summary>
        /// Device resources of a hidden child are left alone, while device-independent resources
        /// below are discarded for any child.
        /// </summary>
        internal override void DiscardDeviceResources()
        {
            base.DiscardDeviceResources();
            DxElement child = _content;
            if (child != null && child.Visible)
                child.DiscardDeviceResources();
        }
        #endregion

        #region DiscardDeviceIndependentResources

        internal override void DiscardDeviceIndependentResources()
        {
            base.DiscardDeviceIndependentResources();
            DxElement child = _content;
            if (child != null)
                child.DiscardDeviceIndependentResources();
        }
        #endregion

        #region Layout

        /// <summary>
        /// With flag 2 set, the element lays itself out again at its current Bounds size and clears
        /// the flag; otherwise only a non-empty child is asked to update its layout.
        /// </summary>
        internal override void Layout(float k)
        {
            if (GetFlags(2u))
            {
                float width = Bounds.Width, height = Bounds.Height;
                Layout(ref width, ref height, k);
                ClearFlags(2u);
            }
            else
            {
                DxElement child = _content;
                if (child != null && !child.EmptyBounds)
                    child.Layout(k);
            }
        }

        /// <summary>
        /// Layout counts as complete when there is nothing to lay out: no child, empty own bounds,
        /// or a hidden child.
        /// </summary>
        internal override bool LayoutCompleted()
        {
            var child = _content;
            return child == null ||
                EmptyBounds ||
                !child.Visible ||
                child.LayoutCompleted();
        }

        /// <summary>
        /// On entry width and height are the imposed size, where a value above zero is fixed and
        /// zero or less leaves it free; on exit they are the resulting size including padding. k
        /// scales the child's target and minimum sizes and the padding.
        /// </summary>
        internal override void Layout(ref float width, ref float height, float k)
        {
            if (CheckLayout(ref width, ref height, k))
                return;

            // autoW and autoH are true when the caller imposes a positive width or height; a free
            // dimension starts from the padding total and grows by the child's size.
            bool autoW = width > 0, autoH = height > 0;

            bool rtl = RightToLeft;

            float padL, padT, padR, padB;
            _padding.Read(out padL, out padT, out padR, out padB, k, rtl);

            float paddingW = padL + padR;
            float paddingH = padT + padB;

            if (!autoW) width = paddingW;
            if (!autoH) height = paddingH;


            // Определим размеры содержимого.
            DxElement content = _content;
            // Without a visible child the size is just the padding, or the imposed size.
            if (content == null || !content.Visible)
                return;

            bool allEmpty = false;
            float width2 = 0;
            // Spread with an imposed width gives the child all space inside the padding, and too
            // little for its scaled MinWidth leaves it empty. A child with a fixed target uses
            // TargetWidth times k; otherwise width2 stays 0 so the child sizes itself.
            if (autoW && _alignH == DxAlignment.Spread)
            {
                width2 = width - paddingW;
                allEmpty |= width2 < DxTool.FixTo1(content.MinWidth * k);
            }
            else if (!content.AutoWidth)
            {
                width2 = content.TargetWidth * k;
                allEmpty |= width2 < 0.5f;
            }

            float height2 = 0;
            if (autoH && _alignV == DxAlignment.Spread)
            {
                height2 = height - paddingH;
                allEmpty |= height2 < DxTool.FixTo1(content.MinHeight * k);
            }
            else if (!content.AutoHeight)
            {
                height2 = content.TargetHeight * k;
                allEmpty |= height2 < 0.5f;
            }


            if (!allEmpty)
            {
                // AutoSized tells the child that at least one dimension is left to it; after its
                // layout, under half a pixel in either dimension counts as empty.
                content.AutoSized = width2 == 0 || height2 == 0;
                content.Layout(ref width2, ref height2, k);
                allEmpty = width2 < 0.5f || height2 < 0.5f;
            }

            if (allEmpty)
            {
                content.SetBoundsEmpty();
                return;
            }

            // Only dimensions that weren't imposed grow by the child's size.
            if (!autoW) width += width2;
            if (!autoH) height += height2;

            RectF bounds = RectF.Empty;
            // Near and Spread both put the child at the left padding; Far puts it against the
            // right padding. Center example: width 100, padding 10 on each side, child 40 gives
            // Left = (100 - 20 - 40) / 2 + 10 = 30 and Right 70.
            switch (DxTool.AdjustRtl(_alignH, rtl))
            {
                case DxAlignment.Near:
                    bounds.Left = padL;
                    bounds.Right = padL + width2;
                    break;
                case DxAlignment.Far:
                    bounds.Right = width - padR;
                    bounds.Left = bounds.Right - width2;
                    break;
                case DxAlignment.Center:
                    bounds.Left = (width - paddingW - width2) / 2 + padL;
                    bounds.Right = bounds.Left + width2;
                    break;
                case DxAlignment.Spread:
                    bounds.Left = padL;
                    bounds.Right = padL + width2;
                    break;
            }

            // Vertical placement mirrors the horizontal one, without the right-to-left adjustment.
            switch (_alignV)
            {
                case DxAlignment.Near:
                    bounds.Top = padT;
                    bounds.Bottom = padT + height2;
                    break;
                case DxAlignment.Far:
                    bounds.Bottom = height - padB;
                    bounds.Top = bounds.Bottom - height2;
                    break;
                case DxAlignment.Center:
                    bounds.Top = (height - paddingH - height2) / 2 + padT;
                    bounds.Bottom = bounds.Top + height2;
                    break;
                case DxAlignment.Spread:
                    bounds.Top = padT;
                    bounds.Bottom = padT + height2;
                    break;
            }

            content.Bounds = bounds;
        }

        #endregion

        #region Render

        /// <summary>
        /// The child is rendered only where the clip rectangle overlaps this element's bounds
        /// shifted by the offset; that shifted top-left becomes the child's offset, matching its
        /// relative Bounds.
        /// </summary>
        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            DxElement child = _content;
            if (child != null && !child.EmptyBounds)
            {
                var bounds = Bounds;
                bounds.Offset(   offsetX, offsetY);
                clipRect.IntersectFast(ref bounds);
                if (clipRect.HasSpace)
                    child.Render(   bounds.Left, bounds.Top, clipRect);
            }
        }

        #endregion

        #region InvalidateChildren

        /// <summary>
        /// Invalidation skips a child with empty bounds.
        /// </summary>
        internal override void InvalidateChildren()
        {
            DxElement child = _content;
            if (child != null && !child.EmptyBounds)
                child.InvalidateChildren();
        }
        #endregion

        #endregion
    }
}
