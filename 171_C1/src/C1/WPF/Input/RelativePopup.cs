using C1.WPF.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;

namespace C1.WPF.Input
{
    /// <summary>
    /// A combination of functions that update to position of a <see cref="Popup"/> relative to another <see cref="FrameworkElement"/>.
    /// </summary>
    internal class RelativePopup
    {
        FrameworkElement _root;
        Popup _popup;
        FrameworkElement _relativeTo;
        Func<List<AnchorMatching>> _getLocations;
        Func<Point> _getPosition;
        Func<Point> _getReferencePosition;
        double _overlapHorizontal;
        double _overlapVertical;
        bool _ignoreFlowDirection;
        internal bool _dontConstrain;
        bool _hasPopupParent;

        /// <summary>
        /// Initializes a new instance of the <see cref="RelativePopup"/> class.
        /// </summary>
        /// <param name="relativeTo">The reference elemenent for the popup.</param>
        /// <param name="getLocations">a method that when called provides a list with anchors alignments.</param>
        /// <param name="getPosition">Function that provides the reference point on the popup for the calculation. 
        /// Can be used if the popup surrounds a smaller child and the popup is moved by flowdirection.</param>
        /// <param name="getReferencePosition">Function that provides the reference point on the reference element for the calculation.
        /// Can be used if the popup surrounds a smaller child and the reference is moved by flowdirection.</param>
        /// <param name="popup">The popup</param>
        public RelativePopup(FrameworkElement relativeTo, Func<List<AnchorMatching>> getLocations, Func<Point> getPosition, Func<Point> getReferencePosition, Popup popup)
            : this(relativeTo, getLocations, getPosition, getReferencePosition, popup, 0, 0, false, true) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelativePopup"/> class.
        /// </summary>
        /// <param name="relativeTo">The reference elemenent for the popup.</param>
        /// <param name="getLocations">a method that when called provides a list with anchors alignments.</param>
        /// <param name="popup">The popup</param>
        public RelativePopup(FrameworkElement relativeTo, Func<List<AnchorMatching>> getLocations, Popup popup)
            : this(relativeTo, getLocations, null, null, popup, 0, 0, false, true) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelativePopup"/> class.
        /// </summary>
        /// <param name="relativeTo">The reference elemenent for the popup.</param>
        /// <param name="getLocations">a method that when called provides a list with anchors alignments.</param>
        /// <param name="popup">The popup</param>
        /// <param name="ignoreFlowDirection">True to ignore the flow direction when adding overlap.</param>
        public RelativePopup(FrameworkElement relativeTo, Func<List<AnchorMatching>> getLocations, Popup popup, bool ignoreFlowDirection)
            : this(relativeTo, getLocations, null, null, popup, 0, 0, false, ignoreFlowDirection) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelativePopup"/> class.
        /// </summary>
        /// <param name="relativeTo">The reference elemenent for the popup.</param>
        /// <param name="getLocations">a method that when called provides a list with anchors alignments.</param>
        /// <param name="getPosition">Function that provides the reference point on the popup for the calculation. 
        /// Can be used if the popup surrounds a smaller child and the popup is moved by flowdirection.</param>
        /// <param name="getReferencePosition">Function that provides the reference point on the reference element for the calculation.
        /// Can be used if the popup surrounds a smaller child and the reference is moved by flowdirection.</param>
        /// <param name="popup">The popup</param>
        /// <param name="ignoreFlowDirection">True to ignore the flow direction when adding overlap.</param>
        public RelativePopup(FrameworkElement relativeTo, Func<List<AnchorMatching>> getLocations, Func<Point> getPosition, Func<Point> getReferencePosition, Popup popup, bool ignoreFlowDirection)
            : this(relativeTo, getLocations, getPosition, getReferencePosition, popup, 0, 0, false, ignoreFlowDirection) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelativePopup"/> class.
        /// </summary>
        /// <param name="relativeTo">The reference elemenent for the popup.</param>
        /// <param name="getLocations">a method that when called provides a list with anchors alignments.</param>
        /// <param name="getPosition">Function that provides the reference point on the popup for the calculation. 
        /// Can be used if the popup surrounds a smaller child and the popup is moved by flowdirection.</param>
        /// <param name="getReferencePosition">Function that provides the reference point on the reference element for the calculation.
        /// Can be used if the popup surrounds a smaller child and the reference is moved by flowdirection.</param>
        /// <param name="popup">The popup</param>
        /// <param name="overlapHorizontal">Amount of overlap in horizontal direction.</param>
        /// <param name="overlapVertical">Amount of overlap in vertical direction.</param>
        /// <param name="autoClose">True if closing the Popup should happen when relativeTo isn't visible.</param>
        /// <param name="ignoreFlowDirection">True to ignore the flow direction when adding overlap.</param>
        public RelativePopup(FrameworkElement relativeTo, Func<List<AnchorMatching>> getLocations, Func<Point> getPosition, Func<Point> getReferencePosition, Popup popup, double overlapHorizontal, double overlapVertical, bool autoClose, bool ignoreFlowDirection)
        {
            if (relativeTo == null)
                throw new ArgumentNullException("relativeTo");
            if (popup == null)
                throw new ArgumentNullException("child/popup");
            if (getLocations == null)
                throw new ArgumentNullException("getLocations", "Should provide a function to get the locations to try.");

            _popup = popup;
            if (!BrowserInteropHelper.IsBrowserHosted)
            {
                // Outside a browser host the root is the window holding the reference, falling
                // back to the application's main window when the reference is not yet in one.
                _root = Window.GetWindow(relativeTo) ?? Application.Current.MainWindow;
            }
            else
            {
                _root = relativeTo.C1GetRootVisual() as FrameworkElement;
            }
            // Records whether the reference sits inside another popup; the flag is stored here but
            // not read anywhere in this class.
            _hasPopupParent = relativeTo.GetParents(true).Where(p => p.Parent is Popup).Any();
            // Relative placement means the offsets set in UpdateLocation are measured from the
            // placement target's top-left corner rather than from the screen origin.
            _popup.Placement = PlacementMode.Relative;
            _popup.PlacementTarget = relativeTo;
            _popup.PopupAnimation = PopupAnimation.Fade;

            _relativeTo = relativeTo;

            _getLocations = getLocations;
            _getPosition = getPosition ?? GetPosition;
            _getReferencePosition = getReferencePosition ?? GetReferencePosition;
            _ignoreFlowDirection = ignoreFlowDirection;
            _overlapHorizontal = overlapHorizontal;
            _overlapVertical = overlapVertical;

            // Event handlers are attached only while the popup is open and removed on close, so a
            // closed popup keeps no subscriptions on the window or child.
            _popup.Opened += (s, a) =>
            {
                AttachEvents();
                UpdateLocation();
            };
            _popup.Closed += (s, a) =>
            {
                DetachEvents();
            };
            // Set last; until this line the field keeps its initializer value of true.
            _closeWhenRelativeNotVisible = autoClose;
        }

        /// <summary>
        /// Stays false unless changed, in which case the first location in the list is always used
        /// and OutOfBorders is never consulted.
        /// </summary>
        private bool CheckBorders
        {
            get;
            set;
        } = false;

        private void OnRelativeSizeChanged(object sender, EventArgs e)
        {
            UpdateLocation();
        }

        /// <summary>
        /// A window move changes screen coordinates but not the relative layout, so only the
        /// popup's position is refreshed and no new anchor is chosen.
        /// </summary>
        private void OnWindowLocationChanged(object sender, EventArgs e)
        {
            _popup.UpdatePosition();
        }
        private bool _closeWhenRelativeNotVisible = true;

        /// <summary>
        /// Losing window focus closes the popup; the Closed handler then detaches the events.
        /// </summary>
        private void OnWindowsDeactivated(object sender, EventArgs e)
        {
            _popup.IsOpen = false;
        }

        // Gets the child of our window that determines the client area of the window
        // This is used to determine the screen position of the window, for which the Popup.PlacementTarget should not be the window itself.
        internal static FrameworkElement GetWindowSizeElement(FrameworkElement el)
        {
            el = VisualTreeHelper.GetChild(el, 0) as FrameworkElement;
            return el;
        }

        /// <summary>
        /// Does nothing while the popup is closed unless force is true, and nothing when the popup
        /// child is not a FrameworkElement.
        /// </summary>
        internal void UpdateLocation(bool force = false)
        {
            if ((force || _popup.IsOpen) && _popup.Child is FrameworkElement)
            {
                var child = _popup.Child as FrameworkElement;
                // The popup's own flow direction is read; ignoreFlowDirection swaps it for
                // left-to-right in every later calculation.
                var flowdir = ((FrameworkElement)_popup).FlowDirection;
                var flowDir = _ignoreFlowDirection ? FlowDirection.LeftToRight : flowdir;
                // DesiredSize is only valid after the child has been measured, so an unmeasured
                // child gives a zero size to the border test.
                var popupsz = child.DesiredSize;
                var rootsz = GetWindowSizeElement(_root).ActualSize();

                // With auto close on, a reference that is clipped even partly closes the popup
                // instead of moving it.
                if (!IsOnScreen(_relativeTo) && _closeWhenRelativeNotVisible)
                {
                    _popup.IsOpen = false;
                    return;
                }
              
                // An empty list is a caller error and throws instead of leaving the popup where it
                // is.
                var locations = _getLocations(); //get possible locations from function every time
                if(locations.Count == 0)
                    throw new InvalidOperationException(string.Format("Function {0} should provide at least one preferred location", _getLocations.ToString()));
                Point popuploc = new Point();

                var i = 0;
                bool outofbounds = false;
                AnchorMatching anchormatching = new AnchorMatching();
                // Tries each anchor pair in order and stops at the first that fits; when none
                // fits, the last one tried is used. With border checking off, only the first entry
                // is tested.
                do
                {
                    anchormatching = locations[i];
                    popuploc = PopupUtil.TestPosition(child, anchormatching.MoveableElementAnchor, _relativeTo, anchormatching.FixedElementAnchor, _getReferencePosition(),
                        _overlapHorizontal, _overlapVertical, flowDir);
                    
                    outofbounds = CheckBorders && OutOfBorders(popuploc, popupsz, rootsz, flowDir);

                    i++;
                } while (outofbounds && i < locations.Count);


                var refpos = _getReferencePosition();
                var rawpopuploc = popuploc;
                var rawrefpos = refpos;

                // In right-to-left mode X grows leftwards, so both X values are mirrored before
                // the offset is taken. For example, a reference at X 100 and a target at X 40 give
                // an offset of -40 - (-100) = 60.
                if (flowDir == FlowDirection.RightToLeft)
                {
                    refpos.X *= -1;
                    popuploc.X *= -1;
                }


                // popup x and y property are relative to the application window, so for offset use that one
                _popup.RenderTransform = new TranslateTransform
                {
                    X = -refpos.X,
                    Y = -refpos.Y
                };

                // First estimate in application coordinates; it is replaced just below whenever
                // the inverse transform is available.
                _popup.HorizontalOffset = popuploc.X - refpos.X;
                _popup.VerticalOffset = popuploc.Y - refpos.Y;

                // Converts from root coordinates into the reference's own space, so that scaling
                // or rotation of the reference does not distort the offset.
                var trans = _relativeTo.C1TransformToVisual(_relativeTo.C1GetRootVisual()) as Transform;

                // but width and height are relative to the PlacementTarget, so transform the app position to the target size
                if (trans?.Inverse != null 
                    && trans.Inverse.TryTransform(rawpopuploc, out var transpopup)
                    && trans.Inverse.TryTransform(rawrefpos, out var transref))
                {
                    if (flowDir == FlowDirection.RightToLeft)
                    {
                        transpopup.X *= -1;
                        transref.X *= -1;
                    }

                    // The mirroring of X must happen after the inverse transform, in the same way
                    // as the untransformed case above.
                    _popup.HorizontalOffset = transpopup.X - transref.X;
                    _popup.VerticalOffset = transpopup.Y - transref.Y;
                }

                _popup.UpdatePosition();
            }
        }

        /// <summary>
        /// For each candidate location, works out the room between the reference anchor and the
        /// window edge. The largest width and largest height across all locations become the
        /// child's maximum size.
        /// </summary>
        private void ConstrainPopupChild()
        {
            var child = _popup.Child as FrameworkElement;
            if (child == null)
                return;
            // When constraining is switched off, any earlier limits are cleared so the child can
            // size freely again.
            if (_dontConstrain)
            {
                child.ClearValue(System.Windows.FrameworkElement.MaxWidthProperty);
                child.ClearValue(System.Windows.FrameworkElement.MaxHeightProperty);
            }
            else
            {
                var locations = _getLocations(); //get possible locations from function every time
                if (locations.Count == 0)
                    throw new InvalidOperationException(string.Format("Function {0} should provide at least one preferred location", _getLocations.ToString()));

                // A null target means the transform goes to the root of the visual tree.
                var transform = _relativeTo.C1TransformToVisual(null);
                var offset = transform.Transform(new Point(0, 0));
                double constraintWidth = 0;
                double constraintHeight = 0;
                VerticalAlignment valign = VerticalAlignment.Top;

                foreach (var location in locations)
                {
                    double referenceX = offset.X;
                    if (location.FixedElementAnchor == Anchor.Center)
                    {
                        referenceX += _relativeTo.ActualWidth * 0.5;
                    }
                    else if (location.FixedElementAnchor == Anchor.TopRight || location.FixedElementAnchor == Anchor.BottomRight)
                    {
                        referenceX += _relativeTo.ActualWidth;
                    }

                    double width = referenceX;
                    if (location.MoveableElementAnchor == Anchor.Center)
                    {
                        // A centred popup can only grow symmetrically, so its width is twice the
                        // smaller gap. For example, an anchor at 300 in an 800 window gives 2 *
                        // min(300, 500) = 600.
                        width = 2 * Math.Min(referenceX, GetWindowSizeElement(_root).ActualWidth - referenceX);
                    }
                    else if (location.MoveableElementAnchor == Anchor.BottomLeft || location.MoveableElementAnchor == Anchor.TopLeft)
                    {
                        width = GetWindowSizeElement(_root).ActualWidth - referenceX;
                    }
                    constraintWidth = Math.Max(constraintWidth, width);

                    double referenceY = offset.Y;
                    if (location.FixedElementAnchor == Anchor.Center)
                    {
                        referenceY += _relativeTo.ActualHeight * 0.5;
                    }
                    else if (location.FixedElementAnchor == Anchor.BottomLeft || location.FixedElementAnchor == Anchor.BottomRight)
                    {
                        referenceY += _relativeTo.ActualHeight;
                    }

                    // Bottom is the default because a popup anchored at its bottom grows upward
                    // from the reference.
                    VerticalAlignment curValign = VerticalAlignment.Bottom;

                    double height = referenceY;
                    if (location.MoveableElementAnchor == Anchor.Center)
                    {
                        height = 2 * Math.Min(referenceY, GetWindowSizeElement(_root).ActualHeight - referenceY);
                    }
                    else if (location.MoveableElementAnchor == Anchor.TopLeft || location.MoveableElementAnchor == Anchor.TopRight)
                    {
                        height = GetWindowSizeElement(_root).ActualHeight - referenceY;
                        curValign = VerticalAlignment.Top;
                    }
                    // The vertical alignment follows whichever location supplied the largest
                    // height, and the first one wins on a tie.
                    if (constraintHeight < height)
                    { 
                        constraintHeight = height;
                        valign = curValign;
                    }
                }
                child.MaxWidth = constraintWidth;
                child.MaxHeight = constraintHeight;
                var autoSize = child as AutoSizeContentPresenter;
                if (autoSize != null)
                {
                    var content = autoSize.Content as FrameworkElement;
                    if (content != null)
                    {
                        // Pins the content to the edge that faces the reference, so that when its
                        // height shrinks the content stays next to the reference.
                        content.VerticalAlignment = valign;
                    }
                }
            }
        }

        private Point GetPosition()
        {
            var ret = PopupUtil.GetPosition(_popup, new Point());
            return ret;
        }

        private Point GetReferencePosition()
        {
            return PopupUtil.GetPosition(_relativeTo, new Point());
        }

        private void AttachEvents()
        {
            _root.SizeChanged += OnRelativeSizeChanged;
            var child = _popup.Child as FrameworkElement;
            if (child != null)
                child.SizeChanged += OnRelativeSizeChanged;
            if (!BrowserInteropHelper.IsBrowserHosted)
            {
                var w = _root as Window;
                if (w != null)
                {
                    w.LocationChanged += OnWindowLocationChanged;
                    w.Deactivated += OnWindowsDeactivated;
                }
            }
        }

        private void DetachEvents()
        {
            _root.SizeChanged -= OnRelativeSizeChanged;
            var child = _popup.Child as FrameworkElement;
            if (child != null)
                child.SizeChanged -= OnRelativeSizeChanged;
            if (!BrowserInteropHelper.IsBrowserHosted)
            {
                var w = _root as Window;
                if (w != null)
                {
                    w.LocationChanged -= OnWindowLocationChanged;
                    w.Deactivated -= OnWindowsDeactivated;
                }
            }
        }

        private bool OutOfBorders(Point location, Size size, Size borderSize, FlowDirection flowDir)
        {
            // MenuDropAlignment reverses the direction in which the popup extends horizontally, so
            // the two settings cancel out when both are true.
            if ((flowDir == FlowDirection.LeftToRight && !SystemParameters.MenuDropAlignment) || (flowDir == FlowDirection.RightToLeft && SystemParameters.MenuDropAlignment))
            {
                return (location.X < 0 || location.Y < 0 || (location.X + size.Width) > borderSize.Width || (location.Y + size.Height) > borderSize.Height);
            }
            else
            {
                // In this case the location is the popup's right edge, so the popup extends
                // leftward from it.
                return (location.X - size.Width < 0 || location.Y < 0 || (location.X) > borderSize.Width || (location.Y + size.Height) > borderSize.Height);
            }
        }

        private bool IsOnScreen(FrameworkElement element)
        {
            // Returns true only when the clip covers the whole element, so a partly clipped
            // element counts as not on screen.
            var bounds = element.GetAccumulatedClip();
            return bounds.Top <= 0 && bounds.Left <= 0 && bounds.Bottom >= element.ActualHeight && bounds.Right >= element.ActualWidth;
        }

    }
}
