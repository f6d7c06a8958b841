// Joined into C1.WPF from the UWP copy (511_C1/src/Core/C1RelativePopup.cs, namespace C1.Core, WinRT XAML types): no
// C1.WPF part holds it. The WPF form: no phone status bar, full-screen mode, entrance transition or drop-down
// keyboard view, and the forms of constructor that C1.WPF's callers (C1DropDownButton, Extensions.MakeRelative) use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace C1.WPF
{
    /// <summary>
    /// Keeps a popup beside an element: at each opening and size change it tries the preferred anchor matchings in
    /// turn and takes the first that keeps the popup inside the root, and limits the popup's content to the room
    /// the matchings leave.
    /// </summary>
    internal class C1RelativePopup
    {
        bool _closeWhenRelativeNotVisible;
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

        public C1RelativePopup(FrameworkElement relativeTo, Func<List<AnchorMatching>> getLocations, Popup popup)
            : this(relativeTo, getLocations, null, null, popup, 0, 0, false, false)
        {
        }

        public C1RelativePopup(FrameworkElement relativeTo, Func<List<AnchorMatching>> getLocations, Popup popup, bool ignoreFlowDirection)
            : this(relativeTo, getLocations, null, null, popup, 0, 0, false, ignoreFlowDirection)
        {
        }

        public C1RelativePopup(FrameworkElement relativeTo, Func<List<AnchorMatching>> getLocations,
                        Func<Point> getPosition, Func<Point> getReferencePosition, Popup popup)
            : this(relativeTo, getLocations, getPosition, getReferencePosition, popup, 0, 0, false, false)
        {
        }

        public C1RelativePopup(FrameworkElement relativeTo, Func<List<AnchorMatching>> getLocations,
                        Func<Point> getPosition, Func<Point> getReferencePosition, Popup popup, bool ignoreFlowDirection)
            : this(relativeTo, getLocations, getPosition, getReferencePosition, popup, 0, 0, false, ignoreFlowDirection)
        {
        }

        public C1RelativePopup(FrameworkElement relativeTo, Func<List<AnchorMatching>> getLocations,
                        Func<Point> getPosition, Func<Point> getReferencePosition,
                        Popup popup, double overlapHorizontal, double overlapVertical, bool autoClose, bool ignoreFlowDirection)
        {
            if (relativeTo == null)
            {
                throw new ArgumentNullException("relativeTo");
            }
            if (popup == null)
            {
                throw new ArgumentNullException("child/popup");
            }
            if (getLocations == null)
            {
                throw new ArgumentNullException("getLocations", "Should provide a function to get the locations to try.");
            }
            if (DesignerProperties.GetIsInDesignMode(relativeTo))
                return;

            _popup = popup;
            _root = relativeTo.C1GetRootVisual() as FrameworkElement;
            _relativeTo = relativeTo;
            relativeTo.SizeChanged += UpdateLocationHandler;
            _getLocations = getLocations;
            _getPosition = getPosition == null ? GetPosition : getPosition;
            _getReferencePosition = getReferencePosition == null ? GetReferencePosition : getReferencePosition;
            _ignoreFlowDirection = ignoreFlowDirection;
            _overlapHorizontal = overlapHorizontal;
            _overlapVertical = overlapVertical;
            popup.Opened += (s, a) =>
            {
                _root = relativeTo.C1GetRootVisual() as FrameworkElement;
                AttachEvents();
                UpdateLocation();
            };
            popup.Closed += (s, a) => DetachEvents();
            _closeWhenRelativeNotVisible = autoClose;

            ConstrainPopupChild();
        }

        private void UpdateLocationHandler(object sender, SizeChangedEventArgs e)
        {
            UpdateLocation();
        }

        internal void UpdateLocation(bool force = false)
        {
            ConstrainPopupChild();
            if ((force || _popup.IsOpen) && _root != null && _popup.Child is FrameworkElement popupChild)
            {
                var relativeFlow = ((FrameworkElement)_popup).FlowDirection;
                var flowDir = _ignoreFlowDirection ? FlowDirection.LeftToRight : relativeFlow;
                _popup.RenderTransform = null;
                var popupSize = popupChild.DesiredSize;
                var borderSize = _root.ActualSize();
                if (!IsOnScreen(_relativeTo) && _closeWhenRelativeNotVisible)
                {
                    _popup.IsOpen = false;
                    return;
                }
                var locations = _getLocations();
                if (locations.Count == 0)
                    throw new InvalidOperationException(string.Format("Function {0} should provide at least one preferred location",
                                            _getLocations.ToString()));
                // The matchings are tried in order; the first that keeps the popup inside the root wins, else the
                // last one tried is kept.
                Point popupPoint = default(Point);
                var i = 0;
                var outOfBorders = false;
                do
                {
                    var matching = locations[i];
                    popupPoint = PopupUtil.TestPosition(popupChild, matching.MoveableElementAnchor, _relativeTo,
                             matching.FixedElementAnchor, _getReferencePosition(), _overlapHorizontal, _overlapVertical,
                             flowDir);
                    outOfBorders = OutOfBorders(popupPoint, popupSize, borderSize, flowDir);
                    i++;
                } while (outOfBorders && i < locations.Count);
                var popupPosition = _getPosition();
                if (flowDir == FlowDirection.RightToLeft)
                {
                    popupPosition.X = -popupPosition.X;
                    popupPoint.X = -popupPoint.X;
                }
                _popup.RenderTransform = new TranslateTransform() { X = -popupPosition.X, Y = -popupPosition.Y };
                _popup.HorizontalOffset = popupPoint.X;
                _popup.VerticalOffset = popupPoint.Y;
            }
        }

        private void ConstrainPopupChild()
        {
            var popupChild = (_popup.Child as FrameworkElement);
            if (popupChild == null || _root == null)
                return;
            if (_dontConstrain)
            {
                popupChild.ClearValue(FrameworkElement.MaxWidthProperty);
                popupChild.ClearValue(FrameworkElement.MaxHeightProperty);
                return;
            }

            var locations = _getLocations();
            if (locations.Count == 0)
                throw new InvalidOperationException(string.Format("Function {0} should provide at least one preferred location",
                                        _getLocations.ToString()));
            // The largest room any matching leaves, from the element's corner to the root's edge.
            var xy = _relativeTo.C1TransformToVisual(_root).Transform(new Point(0, 0));
            double maxWidth = 0, maxHeight = 0;
            foreach (var loc in locations)
            {
                double x = xy.X;
                if (loc.FixedElementAnchor == Anchor.TopRight || loc.FixedElementAnchor == Anchor.BottomRight)
                    x += _relativeTo.ActualWidth;
                double width = x;
                if (loc.MoveableElementAnchor == Anchor.BottomLeft || loc.MoveableElementAnchor == Anchor.TopLeft)
                    width = _root.ActualWidth - x;
                maxWidth = Math.Max(maxWidth, width);
                double y = xy.Y;
                if (loc.FixedElementAnchor == Anchor.BottomLeft || loc.FixedElementAnchor == Anchor.BottomRight)
                    y += _relativeTo.ActualHeight;
                double height = y;
                if (loc.MoveableElementAnchor == Anchor.TopLeft || loc.MoveableElementAnchor == Anchor.TopRight)
                    height = _root.ActualHeight - y;
                maxHeight = Math.Max(maxHeight, height);
            }
            popupChild.MaxWidth = maxWidth;
            popupChild.MaxHeight = maxHeight;
        }

        Point GetPosition()
        {
            return PopupUtil.GetPosition(_popup, new Point(0, 0));
        }

        Point GetReferencePosition()
        {
            return PopupUtil.GetPosition(_relativeTo, new Point(0, 0));
        }

        void AttachEvents()
        {
            if (_root != null)
                _root.SizeChanged += UpdateLocationHandler;
            if (_popup.Child is FrameworkElement popupChild)
                popupChild.SizeChanged += UpdateLocationHandler;
        }

        void DetachEvents()
        {
            if (_root != null)
                _root.SizeChanged -= UpdateLocationHandler;
            if (_popup.Child is FrameworkElement popupChild)
                popupChild.SizeChanged -= UpdateLocationHandler;
        }

        bool OutOfBorders(Point location, Size size, Size borderSize, FlowDirection flowDir)
        {
            if (flowDir == FlowDirection.LeftToRight)
                return location.X < 0
                    || location.Y < 0
                    || location.X + size.Width > borderSize.Width
                    || location.Y + size.Height > borderSize.Height;
            else
                return location.X - size.Width < 0
                    || location.Y < 0
                    || location.X > borderSize.Width
                    || location.Y + size.Height > borderSize.Height;
        }

        bool IsOnScreen(FrameworkElement element)
        {
            var clip = element.GetAccumulatedClip();
            return clip.Top <= 0 && clip.Left <= 0
                   && clip.Bottom >= element.ActualHeight && clip.Right >= element.ActualWidth;
        }
    }
}
