/*
 * Base of a tree of drawable elements hosted by a provider. State is packed into one flag word.
 * Requested values such as Visible and Enabled are kept apart from the effective IsVisible and
 * IsEnabled, which also depend on the parent, and SetParent and the Update methods keep them in
 * step. The provider holds the hot, pressed, capturing and focused element, one each, so the
 * setters clear the previous holder, and detaching or hiding releases any role this element holds.
 * Bounds are pixels relative to the parent, logical sizes divide by the provider's ZoomFactor, and
 * SetDirty marks layout stale up the tree and asks the provider for a pass.
 */
using C1.Util.DX;
using System;
using System.Linq;

namespace C1.Xaml.DxToolkit
{
    internal class DxElement : IDisposable
    {
        /// <summary>
        /// Each flag is a single bit of _flags; pairs such as Visible and IsVisible separate the
        /// requested state from the effective one.
        /// </summary>
        internal const uint FLAG_EmptyBounds        = 0x00000001;
        internal const uint FLAG_DirtyLayout        = 0x00000002;
        internal const uint FLAG_LayoutUpdated      = 0x00000004;
        internal const uint FLAG_AutoWidth          = 0x00000008;
        internal const uint FLAG_AutoHeight         = 0x00000010;
        internal const uint FLAG_AutoSized          = 0x00000020;
        internal const uint FLAG_Vertical           = 0x00000040;
        internal const uint FLAG_InverseFlow        = 0x00000080;
        internal const uint FLAG_JustifyToSpread    = 0x00000100;
        internal const uint FLAG_UniformItemWidth   = 0x00000200;
        internal const uint FLAG_UniformItemHeight  = 0x00000400;
        internal const uint FLAG_TopMost            = 0x00000800;
        internal const uint FLAG_Visible            = 0x00001000;
        internal const uint FLAG_IsVisible          = 0x00002000;
        internal const uint FLAG_OrphanedKeys       = 0x00004000;
        internal const uint FLAG_Enabled            = 0x00008000;
        internal const uint FLAG_IsEnabled          = 0x00010000;
        internal const uint FLAG_Isolated           = 0x00020000;
        internal const uint FLAG_Hot                = 0x00040000;
        internal const uint FLAG_IsHot              = 0x00080000;
        internal const uint FLAG_Capture            = 0x00100000;
        internal const uint FLAG_Pressed            = 0x00200000;
        internal const uint FLAG_Focused            = 0x00400000;
        internal const uint FLAG_InheritedRtl       = 0x00800000;
        internal const uint FLAG_RightToLeft        = 0x01000000;

        /// <summary>
        /// Holds every FLAG_ bit; it is read through GetFlags or AnyFlags and changed only through
        /// SetFlags and ClearFlags.
        /// </summary>
        private uint _flags;
        private DxProvider _provider;
        private DxElement _parent;
        /// <summary>
        /// Target sizes are logical units; _width and _height cache the logical size of _bounds and
        /// are zero whenever the bounds are empty.
        /// </summary>
        private float _minWidth, _minHeight;
        private float _targetWidth, _targetHeight;
        private float _width, _height;
        /// <summary>
        /// Pixel rectangle relative to the parent's bounds; layout assigns its size and its
        /// position separately.
        /// </summary>
        private RectF _bounds;

        public DxElement()
        {
            // A new element is auto-sized, requested visible and enabled, and inherits
            // right-to-left, but IsVisible and IsEnabled stay clear until SetParent attaches it to
            // a parent that has them.
            _flags = FLAG_EmptyBounds | FLAG_AutoWidth | FLAG_AutoHeight | FLAG_Visible | FLAG_Enabled | FLAG_Isolated | FLAG_InheritedRtl;
        }

        /// <summary>
        /// Hook for containers to drop a child; the base element has no children, so it does
        /// nothing.
        /// </summary>
        protected virtual void RemoveChild(DxElement element)
        {
        }

        public virtual void Dispose()
        {
            // Only asks the parent to remove this element; the base class releases nothing else.
            _parent?.RemoveChild(this);
        }


        public DxProvider Provider
        {
            get { return _provider; }
        }

        public DxElement Parent
        {
            get { return _parent; }
        }

        public virtual bool Enabled
        {
            get { return GetFlags(FLAG_Enabled); }
            set
            {
                // The effective state follows only when the parent is effectively enabled;
                // otherwise just the requested bit is stored, and SetParent applies it on the next
                // attach.
                if (SetFlags(FLAG_Enabled, value))
                {
                    if (_parent != null && _parent.IsEnabled)
                    {
                        UpdateIsEnabled(value);
                        if (IsVisible)
                        {
                            InvalidateChildren();
                            Invalidate();
                        }
                    }
                }
            }
        }

        public bool IsEnabled
        {
            get { return GetFlags(FLAG_IsEnabled); }
        }

        public bool Isolated
        {
            get { return GetFlags(FLAG_Isolated); }
            set
            {
                if (SetFlags(FLAG_Isolated, value))
                {
                    // When a hot element changes isolation, its parent chain gains or loses IsHot:
                    // becoming isolated clears it upward, and becoming non-isolated sets it. The
                    // parent is redrawn only if something in that chain has HotRedraw.
                    if (_parent != null && IsHot && _parent.UpdateIsHot(!value))
                    {
                        _parent.Invalidate();
                    }
                }
            }
        }

        public bool Hot
        {
            get { return GetFlags(FLAG_Hot); }
            set
            {
                // Only a visible element attached to a provider can change its hot state. Taking
                // hot status first clears the Hot flag of the provider's current hot element and
                // the IsHot of its chain.
                DxProvider provider = _provider;
                if (provider != null && IsVisible)
                {
                    if (SetFlags(FLAG_Hot, value))
                    {
                        if (value)
                        {
                            DxElement current = provider.HotElement;
                            if (current != null)
                            {
                                current.ClearFlags(FLAG_Hot);
                                if (current.UpdateIsHot(false))
                                {
                                    current.Invalidate();
                                }
                            }
                            if (UpdateIsHot(true))
                            {
                                Invalidate();
                            }
                            provider.HotElement = this;
                        }
                        else
                        {
                            if (UpdateIsHot(false))
                            {
                                Invalidate();
                            }
                            provider.HotElement = null;
                        }
                    }
                }
            }
        }

        public bool IsHot
        {
            get { return GetFlags(FLAG_IsHot); }
        }

        public bool Capture
        {
            get { return GetFlags(FLAG_Capture); }
            set
            {
                DxProvider provider = _provider;
                // Capture can be taken only while no element holds it and can be released at any
                // time; a refused request changes nothing and reports nothing.
                if (provider != null && IsVisible && (!value || provider.CaptureElement == null))
                {
                    if (SetFlags(FLAG_Capture, value))
                    {
                        provider.CaptureElement = value ? this : null;
                    }
                }
            }
        }

        public bool Pressed
        {
            get { return GetFlags(FLAG_Pressed); }
            set
            {
                DxProvider provider = _provider;
                // Same single-holder rule as Capture, with a redraw when PressRedraw is true.
                if (provider != null && IsVisible && (!value || provider.PressedElement == null))
                {
                    if (SetFlags(FLAG_Pressed, value))
                    {
                        provider.PressedElement = value ? this : null;
                        if (PressRedraw)
                            Invalidate();
                    }
                }
            }
        }

        public bool Focused
        {
            get { return GetFlags(FLAG_Focused); }
            set
            {
                DxProvider provider = _provider;
                // This setter only clears focus; gaining focus goes through Focus, which may
                // choose an ancestor instead.
                if (!value && provider != null && SetFlags(FLAG_Focused, value))
                {
                    provider.FocusedElement = null;
                    if (FocusRedraw)
                        Invalidate();
                }
            }
        }

        public bool TopMost
        {
            get { return GetFlags(FLAG_TopMost); }
            set
            {
                if (SetFlags(FLAG_TopMost, value))
                {
                    Invalidate();
                }
            }
        }

        public bool InheritedRtl
        {
            get { return GetFlags(FLAG_InheritedRtl); }
            set
            {
                // Turning inheritance back on immediately copies the parent's current direction.
                if (SetFlags(FLAG_InheritedRtl, value) && value && _parent != null)
                {
                    InnerSetRtl(_parent.RightToLeft);
                }
            }
        }

        public bool RightToLeft
        {
            get { return GetFlags(FLAG_RightToLeft); }
            set
            {
                // An explicit value ends inheritance, so later changes in the parent no longer
                // override it.
                ClearFlags(FLAG_InheritedRtl);
                InnerSetRtl(value);
            }
        }

        private void InnerSetRtl(bool value)
        {
            // UpdateRightToLeft, and the SetDirty it triggers, runs only when the direction really
            // changes.
            if (GetFlags(FLAG_RightToLeft) != value)
            {
                UpdateRightToLeft(value);
            }
        }

        public virtual bool Visible
        {
            get { return GetFlags(FLAG_Visible); }
            set
            {
                // As with Enabled, effective visibility follows only under an effectively visible
                // parent. Hiding releases device resources before IsVisible is cleared, and the
                // parent is marked dirty because the space this child used changes.
                if (SetFlags(FLAG_Visible, value))
                {
                    if (_parent != null && _parent.IsVisible)
                    {
                        if (!value)
                        {
                            DiscardDeviceResources();
                        }
                        UpdateIsVisible(value);
                        _parent.SetDirty();
                    }
                }
            }
        }

        public bool IsVisible
        {
            get { return GetFlags(FLAG_IsVisible); }
        }

        public float TargetWidth
        {
            get { return _targetWidth; }
            set
            {
                // Assigning a target width leaves auto mode, and the short-circuit makes the first
                // assignment count as a change even when the value equals the stored one. The
                // parent is dirtied because it decides the child's size; a root element dirties
                // itself.
                if (SetFlags(FLAG_AutoWidth, false) || _targetWidth != value)
                {
                    _targetWidth = value;
                    if (_parent != null)
                    {
                        _parent.SetDirty();
                    }
                    else
                    {
                        SetDirty();
                    }
                }
            }
        }

        public float TargetHeight
        {
            get { return _targetHeight; }
            set
            {
                // Same rule as TargetWidth, for the vertical axis.
                if (SetFlags(FLAG_AutoHeight, false) || _targetHeight != value)
                {
                    _targetHeight = value;
                    if (_parent != null)
                    {
                        _parent.SetDirty();
                    }
                    else
                    {
                        SetDirty();
                    }
                }
            }
        }

        public bool AutoWidth
        {
            get { return GetFlags(FLAG_AutoWidth); }
            set
            {
                // Only true has an effect; assign TargetWidth to leave auto mode. The target is
                // zeroed even when the element is already auto.
                if (value)
                {
                    _targetWidth = 0;
                    if (SetFlags(FLAG_AutoWidth, true))
                    {
                        if (_parent != null)
                        {
                            _parent.SetDirty();
                        }
                        else
                        {
                            SetDirty();
                        }
                    }
                }
            }
        }

        public bool AutoHeight
        {
            get { return GetFlags(FLAG_AutoHeight); }
            set
            {
                if (value)
                {
                    _targetHeight = 0;
                    if (SetFlags(FLAG_AutoHeight, true))
                    {
                        if (_parent != null)
                        {
                            _parent.SetDirty();
                        }
                        else
                        {
                            SetDirty();
                        }
                    }
                }
            }
        }

        public float MinWidth
        {
            get { return _minWidth; }
            set
            {
                // Only a parent is marked dirty; for a root element the change triggers no layout.
                if (_minWidth != value)
                {
                    _minWidth = value;
                    if (_parent != null)
                    {
                        _parent.SetDirty();
                    }
                }
            }
        }

        public float MinHeight
        {
            get { return _minHeight; }
            set
            {
                if (_minHeight != value)
                {
                    _minHeight = value;
                    if (_parent != null)
                    {
                        _parent.SetDirty();
                    }
                }
            }
        }

        /// <summary>
        /// Logical coordinates divide the pixel bounds by the provider's ZoomFactor, so these need
        /// the element to be attached to a provider.
        /// </summary>
        public float Left
        {
            get { return _bounds.Left / _provider.ZoomFactor; }
        }

        public float Top
        {
            get { return _bounds.Top / _provider.ZoomFactor; }
        }

        public float Right
        {
            get { return _bounds.Right / _provider.ZoomFactor; }
        }

        public float Bottom
        {
            get { return _bounds.Bottom / _provider.ZoomFactor; }
        }

        public float Width
        {
            get { return _width; }
        }

        public float Height
        {
            get { return _height; }
        }

        /// <summary>
        /// Set by SetBoundsEmpty and cleared by a non-empty Bounds assignment; empty elements are
        /// skipped by layout and by hit testing.
        /// </summary>
        public bool EmptyBounds
        {
            get { return GetFlags(FLAG_EmptyBounds); }
        }

        /// <summary>
        /// The pixel properties read the raw rectangle, relative to the parent, without zoom
        /// conversion.
        /// </summary>
        public float PixelLeft
        {
            get { return _bounds.Left; }
        }

        public float PixelTop
        {
            get { return _bounds.Top; }
        }

        public float PixelRight
        {
            get { return _bounds.Right; }
        }

        public float PixelBottom
        {
            get { return _bounds.Bottom; }
        }

        public float PixelWidth
        {
            get { return _bounds.Width; }
        }

        public float PixelHeight
        {
            get { return _bounds.Height; }
        }

        public void Invalidate()
        {
            // Hidden elements never request a redraw; a visible one asks the provider to refresh
            // its image source.
            if (GetFlags(FLAG_IsVisible))
            {
                _provider?.InvalidateImageSource();
            }
        }

        public bool Focus()
        {
            DxProvider provider = _provider;
            // Walks from this element up through its ancestors and focuses the first Focusable
            // one, so focusing a non-focusable child focuses its nearest focusable container.
            // Returns true without changes if that element already has focus, and false when no
            // such element exists or this element is detached or hidden.
            if (provider != null && IsVisible)
            {
                DxElement current = this;
                do
                {
                    if (current.Focusable)
                    {
                        DxElement currentFocused = provider.FocusedElement;
                        if (currentFocused == current)
                        {
                            return true;
                        }
                        if (currentFocused != null)
                        {
                            currentFocused.ClearFlags(FLAG_Focused);
                            if (currentFocused.FocusRedraw)
                                currentFocused.Invalidate();
                        }
                        current.SetFlags(FLAG_Focused);
                        provider.FocusedElement = current;
                        if (current.FocusRedraw)
                            current.Invalidate();
                        return true;
                    }
                    current = current.Parent;
                }
                while (current != null);
            }
            return false;
        }

        /// <summary>
        /// True when e is a strict ancestor; the element itself does not count.
        /// </summary>
        public bool IsParent(DxElement e)
        {
            for (DxElement current = _parent; current != null; current = current.Parent)
            {
                if (current == e) return true;
            }
            return false;
        }

        /// <summary>
        /// True when e is a strict descendant, found by walking up from e.
        /// </summary>
        public bool IsChild(DxElement e)
        {
            for (DxElement current = e._parent; current != null; current = current.Parent)
            {
                if (current == this) return true;
            }
            return false;
        }

        /// <summary>
        /// Converts a descendant's bounds into this element's coordinate space by adding the Left
        /// and Top of each element between them, since each rectangle is relative to its parent.
        /// Example: a child at (5,5) inside a panel at (10,20) whose parent is this gives (15,25).
        /// With cropped, the rectangle is clipped at each step, and false comes back once nothing
        /// remains, for an empty element, or for one not below this.
        /// </summary>
        internal bool GetChildBounds(DxElement element, bool cropped, out RectF bounds)
        {
            bounds = RectF.Empty;
            if (element.EmptyBounds) return false;
            RectF r = element.Bounds;
            for (DxElement current = element.Parent; current != this; current = current.Parent)
            {
                if (current == null) return false;
                RectF parentBounds = current.Bounds;
                r.Offset(parentBounds.Left, parentBounds.Top);
                if (cropped)
                {
                    r.IntersectFast(ref parentBounds);
                    if (!r.HasSpace) return false;
                }
            }
            bounds = r;
            return true;
        }

        /// <summary>
        /// Set by a parent's layout when a dimension is measured from content; it turns off the
        /// CheckLayout shortcut and lets SetDirty continue to the parent.
        /// </summary>
        internal bool AutoSized
        {
            get { return GetFlags(FLAG_AutoSized); }
            set { SetFlags(FLAG_AutoSized, value); }
        }

        /// <summary>
        /// Zeroes both the pixel and logical sizes and clears the dirty and auto-sized marks, so an
        /// emptied element counts as laid out.
        /// </summary>
        internal void SetBoundsEmpty()
        {
            _bounds = RectF.Empty;
            _width = 0;
            _height = 0;
            ClearFlags(FLAG_DirtyLayout | FLAG_AutoSized);
            SetFlags(FLAG_EmptyBounds);
        }

        internal RectF Bounds
        {
            get { return _bounds; }
            set
            {
                // A zero or negative area is stored as empty rather than as a degenerate
                // rectangle. Otherwise the logical size is computed with the provider's
                // ZoomFactor, so an attached provider is needed.
                if (value.Right <= value.Left || value.Bottom <= value.Top)
                {
                    SetBoundsEmpty();
                }
                else
                {
                    _bounds = value;
                    float factor = _provider.ZoomFactor;
                    _width = value.Width / factor;
                    _height = value.Height / factor;
                    ClearFlags(FLAG_EmptyBounds | FLAG_DirtyLayout);
                }
            }
        }

        /// <summary>
        /// Moves the rectangle without changing its size or flags; used after the size has been
        /// assigned through Bounds.
        /// </summary>
        internal void SetPixelX(float value)
        {
            _bounds.X = value;
        }

        internal void SetPixelY(float value)
        {
            _bounds.Y = value;
        }

        internal void SetParent(DxElement parent)
        {
            // Detaching releases every provider-held role while _parent and _provider still point
            // to the old tree, so clearing IsHot climbs the old ancestors. Only then are the
            // effective states and the provider dropped.
            if (parent == null)
            {
                DxProvider provider = _provider;
                if (Pressed)
                {
                    ClearFlags(FLAG_Pressed);
                    provider.PressedElement = null;
                }
                if (Capture)
                {
                    ClearFlags(FLAG_Capture);
                    provider.CaptureElement = null;
                }
                if (Focused)
                {
                    ClearFlags(FLAG_Focused);
                    provider.FocusedElement = null;
                }
                if (IsHot)
                {
                    // IsHot may come from a hot descendant, so the provider's hot element is
                    // cleared rather than this one.
                    DxElement element = provider.HotElement;
                    element.ClearFlags(FLAG_Hot);
                    element.UpdateIsHot(false);
                    provider.HotElement = null;
                }
                if (IsEnabled)
                {
                    UpdateIsEnabled(false);
                }
                if (IsVisible)
                {
                    DiscardDeviceResources();
                    UpdateIsVisible(false);
                }
                SetProvider(null);
            }
            _parent = parent;
            if (parent != null)
            {
                // Attaching takes the parent's provider first, then the inherited direction, then
                // the effective enabled and visible states, each set only if both the parent and
                // this element have it.
                SetProvider(parent._provider);
                if (InheritedRtl)
                {
                    InnerSetRtl(parent.RightToLeft);
                }
                if (parent.IsEnabled && Enabled)
                {
                    UpdateIsEnabled(true);
                }
                if (parent.IsVisible && Visible)
                {
                    UpdateIsVisible(true);
                }
            }
        }

        internal bool DirtyLayout
        {
            get { return GetFlags(FLAG_DirtyLayout); }
        }

        internal void SetDirty()
        {
            // Hidden elements do not schedule layout.
            if (GetFlags(FLAG_IsVisible))
            {
                DxElement current = this;
                DxElement parent;
                do
                {
                    // Climbs upward marking DirtyLayout; reaching an element that is already dirty
                    // returns without calling UpdateLayout.
                    if (!current.SetFlags(FLAG_DirtyLayout, true))
                    {
                        return;
                    }
                    // A non-empty, fixed-size element cannot change its parent's layout, so
                    // marking stops there, while empty or auto-sized ones pass the change to their
                    // parent. Example: a fixed child in an auto-sized panel marks only itself.
                    if (!current.AnyFlags(FLAG_EmptyBounds | FLAG_AutoSized))
                    {
                        break;
                    }
                    parent = current.Parent;
                    current = parent;
                }
                while (parent != null);
                _provider?.UpdateLayout();
            }
        }

        internal bool CheckLayout(ref float width, ref float height, float k)
        {
            // The cached layout is reused only when the element is clean, non-empty and not
            // auto-sized, and each requested dimension is 0 or equal to the current pixel size;
            // the ref values then receive that size.
            if (!AnyFlags(FLAG_EmptyBounds | FLAG_DirtyLayout | FLAG_AutoSized))
            {
                float actualWidth = _bounds.Width;
                float actualHeight = _bounds.Height;
                if ((width == 0 || width == actualWidth) && (height == 0 || height == actualHeight))
                {
                    width = actualWidth;
                    height = actualHeight;
                    return true;
                }
            }
            return false;
        }

        private bool UpdateIsHot(bool value)
        {
            // Sets IsHot here and passes it up until an isolated element is reached, which takes
            // the flag but stops the climb. The result is true if any element touched has
            // HotRedraw.
            bool result = HotRedraw;
            SetFlags(FLAG_IsHot, value);
            if (_parent != null && !GetFlags(FLAG_Isolated))
            {
                result |= _parent.UpdateIsHot(value);
            }
            return result;
        }

        internal virtual int Cursor
        {
            // Without an override, the cursor and tooltip come from the parent chain, ending with
            // 0 and an empty string at the root.
            get { return _parent == null ? 0 : _parent.Cursor; }
        }

        internal virtual string ToolTipText
        {
            get { return _parent == null ? string.Empty : _parent.ToolTipText; }
        }

        internal virtual void SetProvider(DxProvider provider)
        {
            _provider = provider;
        }

        internal virtual void UpdateRightToLeft(bool value)
        {
            // The base class stores the flag and marks layout dirty, because flow positions depend
            // on the direction.
            if (value)
            {
                SetFlags(FLAG_RightToLeft);
            }
            else
            {
                ClearFlags(FLAG_RightToLeft);
            }
            SetDirty();
        }

        internal virtual void UpdateIsEnabled(bool value)
        {
            if (value)
            {
                SetFlags(FLAG_IsEnabled);
            }
            else
            {
                ClearFlags(FLAG_IsEnabled);
            }
        }

        internal virtual void UpdateIsVisible(bool value)
        {
            if (value)
            {
                SetFlags(FLAG_IsVisible);
            }
            else
            {
                // Hiding releases the same provider-held roles as detaching, then clears IsVisible
                // and empties the bounds so that layout and hit testing skip the element.
                DxProvider provider = _provider;
                if (Pressed)
                {
                    ClearFlags(FLAG_Pressed);
                    provider.PressedElement = null;
                }
                if (Capture)
                {
                    ClearFlags(FLAG_Capture);
                    provider.CaptureElement = null;
                }
                if (Focused)
                {
                    ClearFlags(FLAG_Focused);
                    provider.FocusedElement = null;
                }
                if (IsHot)
                {
                    DxElement element = provider.HotElement;
                    element.ClearFlags(FLAG_Hot);
                    element.UpdateIsHot(false);
                    provider.HotElement = null;
                }
                ClearFlags(FLAG_IsVisible);
                SetBoundsEmpty();
            }
        }

        internal virtual void DiscardDeviceIndependentResources()
        {
        }

        internal virtual void DiscardDeviceResources()
        {
        }

        /// <summary>
        /// These defaults are all false, so a plain element takes no focus, hit tests, capture or
        /// state-driven redraws unless a subclass overrides them.
        /// </summary>
        internal virtual bool Focusable
        {
            get { return false; }
        }

        internal virtual bool FocusRedraw
        {
            get { return false; }
        }

        internal virtual void OnKeyDown(DxKeyEventArgs e)
        {
            // Key events bubble to the parent until some element marks them handled.
            if (!e.Handled && _parent != null)
            {
                _parent.OnKeyDown(e);
            }
        }

        internal virtual void OnKeyUp(DxKeyEventArgs e)
        {
            if (!e.Handled && _parent != null)
            {
                _parent.OnKeyUp(e);
            }
        }

        internal virtual bool HitTestable
        {
            get { return false; }
        }

        internal virtual bool CanCapture
        {
            get { return false; }
        }

        internal virtual bool HotRedraw
        {
            get { return false; }
        }

        internal virtual bool PressRedraw
        {
            get { return false; }
        }

        internal virtual DxElement HitTest(float x, float y)
        {
            // Only hit-testable, visible, non-empty elements match; x and y must be in the
            // parent's coordinate space, like _bounds.
            if (HitTestable && IsVisible && !EmptyBounds && _bounds.Contains(x, y))
            {
                return this;
            }
            return null;
        }

        internal virtual void OnPointerEvent(DxPointerEventArgs e)
        {
            if (!e.Handled && _parent != null)
            {
                // Adds this element's offset so the coordinates are in the parent's space before
                // the event bubbles up.
                e.PixelX += _bounds.Left;
                e.PixelY += _bounds.Top;
                _parent.OnPointerEvent(e);
            }
        }

        internal virtual void Layout(float k)
        {
            // Lays out again at the current pixel size; an empty element passes 0 by 0 and so is
            // measured from its content.
            if (GetFlags(FLAG_DirtyLayout))
            {
                float width = _bounds.Width;
                float height = _bounds.Height;
                Layout(ref width, ref height, k);
                ClearFlags(FLAG_DirtyLayout);
            }
        }

        internal virtual void Layout(ref float width, ref float height, float k)
        {
            // The base element keeps its cached size when that is valid; otherwise width and
            // height come back as passed, so an auto dimension stays 0.
            CheckLayout(ref width, ref height, k);
        }

        internal virtual bool LayoutCompleted()
        {
            return true;
        }

        internal virtual void Render(float offsetX, float offsetY, RectF clipRect)
        {
        }

        internal virtual void InvalidateChildren()
        {
        }

        internal bool GetFlags(uint flags)
        {
            // True only when every bit in flags is set; AnyFlags below needs just one.
            return (_flags & flags) == flags;
        }

        internal bool AnyFlags(uint flags)
        {
            return (_flags & flags) != 0;
        }

        internal void SetFlags(uint flags)
        {
            _flags |= flags;
        }

        internal bool SetFlags(uint flags, bool value)
        {
            // Returns true only when the call changes _flags. With several bits, setting counts as
            // a change if any bit was missing, and clearing counts if any bit was set.
            if (value)
            {
                if ((_flags & flags) != flags)
                {
                    _flags |= flags;
                    return true;
                }
            }
            else if ((_flags & flags) != 0)
            {
                _flags &= ~flags;
                return true;
            }
            return false;
        }

        internal void ClearFlags(uint flags)
        {
            _flags &= ~flags;
        }
    }
}
