// Written for the build from its callers (no part holds it): the toolkit's provider, DxProvider, which binds one tree of
// elements (its root element) to the XAML image that shows it, inside a host (DxHost) that owns the DirectX devices.
// It keeps the element states that only one element of a tree may hold (hot, captured, pressed, focused), the zoom
// factor the elements' pixel sizes are divided by, and the layout requests: an element that grows dirty asks for a
// layout (UpdateLayout), the host's render loop lays the tree out (PerformLayout) and redraws what was invalidated.
// Drawing the tree onto the image needs Direct2D and stays with the host.
using System;
using Windows.UI.Input;
using Windows.UI.Xaml.Controls;
using C1.Util.DX;

namespace C1.Xaml.DxToolkit
{
    internal class DxProvider : IDisposable
    {
        private readonly DxHost _host;
        private readonly Control _targetControl;
        private readonly DxRootElement _rootElement;
        private float _zoomFactor = 1f;
        private bool _needLayout;
        private bool _needRender;
        private DxPointerEventArgs _lastPointerArgs;

        internal DxProvider(DxHost host, Control targetControl)
        {
            _host = host;
            _targetControl = targetControl;
            _rootElement = new DxRootElement(this, true, true);
        }

        public virtual void Dispose()
        {
            HotElement = null;
            CaptureElement = null;
            PressedElement = null;
            FocusedElement = null;
            _rootElement.Dispose();
        }

        internal DxHost Host => _host;

        internal Control TargetControl => _targetControl;

        /// <summary>The XAML image the tree is drawn into; pointer positions are taken relative to it.</summary>
        internal Image ImageElement { get; set; }

        /// <summary>The image's size in pixels, set by the host when it sizes the image.</summary>
        internal float ImageWidth { get; set; }

        internal float ImageHeight { get; set; }

        internal DxRootElement RootElement => _rootElement;

        /// <summary>Pixels per layout unit: an element's Left, Top, Right and Bottom are its pixel bounds over it.</summary>
        internal float ZoomFactor
        {
            get { return _zoomFactor; }
            set
            {
                if (value <= 0f)
                    throw new ArgumentOutOfRangeException(nameof(value));
                if (_zoomFactor != value)
                {
                    _zoomFactor = value;
                    _rootElement.SetFlags(DxElement.FLAG_DirtyLayout);
                    UpdateLayout();
                }
            }
        }

        internal DxElement HotElement { get; set; }

        internal DxElement CaptureElement { get; set; }

        internal DxElement PressedElement { get; set; }

        internal DxElement FocusedElement { get; set; }

        /// <summary>True while a layout was asked for and not yet done (or not yet completed).</summary>
        internal bool NeedLayout => _needLayout;

        /// <summary>True while the image must be drawn again.</summary>
        internal bool NeedRender => _needRender;

        /// <summary>Asks for a layout of the tree at the next pass of the host.</summary>
        internal void UpdateLayout()
        {
            _needLayout = true;
            _needRender = true;
        }

        /// <summary>Asks for the image to be drawn again.</summary>
        internal void InvalidateImageSource()
        {
            _needRender = true;
        }

        /// <summary>
        /// Lays the tree out at the zoom factor (forced: from the root's target size, else only what is dirty). The
        /// request stays open while an element reports its layout incomplete; once complete, the host's proxy is told.
        /// </summary>
        internal void PerformLayout(bool forced)
        {
            _needLayout = false;
            _rootElement.Layout(_zoomFactor, forced);
            if (!_rootElement.LayoutCompleted())
                _needLayout = true;
            else
                _host?.Proxy?.NotifyLayoutCompleted(this);
            _needRender = true;
        }

        /// <summary>An element's bounds in the root's pixels; false if it is not in this tree or has no bounds.</summary>
        internal bool GetElementBounds(DxElement element, bool cropped, out RectF bounds)
        {
            if (element == _rootElement)
            {
                bounds = _rootElement.Bounds;
                return !_rootElement.EmptyBounds;
            }
            return _rootElement.GetChildBounds(element, cropped, out bounds);
        }

        /// <summary>A style of the host's style set changed: the tree is laid out again or only redrawn.</summary>
        internal void HandleStyleSetChanged(DxStyleChangeAction action)
        {
            switch (action)
            {
                case DxStyleChangeAction.SetDirty:
                    _rootElement.SetFlags(DxElement.FLAG_DirtyLayout);
                    UpdateLayout();
                    break;
                case DxStyleChangeAction.Invalidate:
                    _rootElement.InvalidateChildren();
                    InvalidateImageSource();
                    break;
            }
        }

        /// <summary>A tap that the host's gesture recognizer saw while this provider held the capture.</summary>
        internal void HandleRecognizerTapped(TappedEventArgs e)
        {
            DispatchPointerEvent(new DxPointerEventArgs(_lastPointerArgs, e));
        }

        internal void HandleRecognizerRightTapped(RightTappedEventArgs e)
        {
            DispatchPointerEvent(new DxPointerEventArgs(_lastPointerArgs, e));
        }

        /// <summary>
        /// Sends a pointer event to the captured element, else to the element under the point, in that element's
        /// pixels; the event climbs to its parents from there. The arguments are kept as the last pointer state
        /// that a following tap takes its position and buttons from.
        /// </summary>
        internal DxElement DispatchPointerEvent(DxPointerEventArgs e)
        {
            _lastPointerArgs = e;
            float x = e.ImageClientX, y = e.ImageClientY;
            DxElement target = CaptureElement ?? HitTest(_rootElement, x, y);
            if (target == null || !GetElementBounds(target, false, out RectF bounds))
                return null;
            e.PixelX = x - bounds.Left;
            e.PixelY = y - bounds.Top;
            target.OnPointerEvent(e);
            return target;
        }

        private static DxElement HitTest(DxElement root, float x, float y)
        {
            return root.HitTest(x, y);
        }

        internal void DiscardDeviceIndependentResources()
        {
            _rootElement.DiscardDeviceIndependentResources();
        }

        internal void DiscardDeviceResources()
        {
            _rootElement.DiscardDeviceResources();
        }
    }
}
