/*
 * Positions a Popup next to an anchor element. When the popup opens, the root is resolved again,
 * size-change handlers are attached to the root and the popup child, and placement is recomputed;
 * on close the status bar is shown and DetachEvents runs. UpdateLocation tries the caller's anchor
 * pairs in order and uses the first one that fits inside the root. It then sets the popup offsets
 * and a compensating render transform. ConstrainPopupChild limits the child's size from the room
 * left by those pairs, or sets an exact size in full-screen mode, and tells a C1DropDown which way
 * it opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Windows.ApplicationModel;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using C1.UWP.Core;
using C1.UWP.Input;
using Windows.UI.ViewManagement;
namespace C1.Core
{
	internal partial class C1RelativePopup
	{
		/// <summary>
		/// When true, UpdateLocation closes the popup as soon as the anchor element is no longer
		/// fully unclipped.
		/// </summary>
		bool _closeWhenRelativeNotVisible = true;
		FrameworkElement _root;
		Popup _popup;
		FrameworkElement _relativeTo;
		/// <summary>
		/// Returns the ordered anchor pairs to try; both UpdateLocation and ConstrainPopupChild
		/// throw if it returns an empty list.
		/// </summary>
		Func<List<AnchorMatching>> _getLocations;
		Func<Point> _getPosition;
		Func<Point> _getReferencePosition;
		double _overlapHorizontal;
		double _overlapVertical;
		bool _ignoreFlowDirection;
		/// <summary>
		/// When set, ConstrainPopupChild clears the child's MaxWidth and MaxHeight instead of
		/// computing them.
		/// </summary>
		internal bool _dontConstrain;
		bool _isFullScreen;
		/// <summary>
		/// Stays 0 unless CalculateStatusBarHeight finds a portrait view on a Windows device; in
		/// full-screen mode it becomes the vertical offset.
		/// </summary>
		double statusBarHeight = 0;
		public C1RelativePopup(bool isFullScreen, FrameworkElement relativeTo,
						Func<List<AnchorMatching>> getLocations, Popup popup, bool ignoreFlowDirection)
			: this(isFullScreen, relativeTo, getLocations, null, null, popup, 0, 0, false, ignoreFlowDirection)
		{
		}

		/// <summary>
		/// The argument checks run before the design-mode check, so they throw at design time as
		/// well; in design mode nothing is hooked up and the popup is never positioned.
		/// </summary>
		public C1RelativePopup(bool isFullScreen,FrameworkElement relativeTo, 
						Func<List<AnchorMatching>> getLocations,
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
			if (DesignMode.DesignModeEnabled)
				return;

			//ShowStatusBar when the popup works in windows platfrom.
			ShowStatusBar();
			CalculateStatusBarHeight();

            _popup = popup;

            _root = UIElementEx.C1GetRootVisual(relativeTo);
            _relativeTo = relativeTo;
			_isFullScreen = isFullScreen;
			// This handler stays attached for the object's lifetime, while the handlers on the
			// root and the child are attached only while the popup is open.
			relativeTo.SizeChanged += UpdateLocationHandler;
			_getLocations = getLocations;
			_getPosition = getPosition == null ? GetPosition : getPosition;
			_getReferencePosition = getReferencePosition == null ? GetReferencePosition : getReferencePosition;
			_ignoreFlowDirection = ignoreFlowDirection;
			_overlapHorizontal = overlapHorizontal;
			_overlapVertical = overlapVertical;
			popup.Opened += (s, a) =>
			{
                // The root is resolved again on each open, so placement uses the visual root
                // current at that moment rather than the one found at construction.
                _root = UIElementEx.C1GetRootVisual(relativeTo);
				AttachEvents();
				UpdateLocation();
			};
			popup.Closed += (s, a) =>
			{
				//ShowStatusBar popup closed.
				ShowStatusBar();
				DetachEvents();
			};
			_closeWhenRelativeNotVisible = autoClose;

			// Sizing the child here gives it its limits before the first open and its first
			// measure.
			ConstrainPopupChild();
		}
		/// <summary>
		/// Only Windows device types are affected. Portrait orientation records the occluded
		/// height; otherwise, if the popup is open in full-screen mode, the status bar is hidden
		/// and statusBarHeight keeps its earlier value.
		/// </summary>
		private void CalculateStatusBarHeight() 
		{
			if (DeviceEx.DeviceType == DeviceType.Windows)
			{
				if (ApplicationView.GetForCurrentView().Orientation == ApplicationViewOrientation.Portrait)
				{
					statusBarHeight = StatusBar.GetForCurrentView().OccludedRect.Height;
				}
				else if (_popup != null && _popup.IsOpen && _isFullScreen)
				{					
					StatusBar.GetForCurrentView().HideAsync();
				}
			}
		}
		private void ShowStatusBar()
		{
			if (DeviceEx.DeviceType == DeviceType.Windows)
			{
				StatusBar.GetForCurrentView().ShowAsync();
			}
		}
		private void UpdateLocationHandler(object sender, SizeChangedEventArgs e)
		{
			UpdateLocation();
		}

		/// <summary>
		/// The force flag lets a caller position the popup while it is closed; otherwise nothing
		/// moves unless IsOpen is true.
		/// </summary>
		internal void UpdateLocation(bool force = false)
		{
			CalculateStatusBarHeight();
			ConstrainPopupChild();
			if (force || _popup.IsOpen)
			{
				if (_popup.Child is FrameworkElement)
				{
					var popupChild = (_popup.Child as FrameworkElement);
					var relativeFlow = ((FrameworkElement)_popup).FlowDirection;
					var flowDir = _ignoreFlowDirection ? FlowDirection.LeftToRight : relativeFlow;
					// The old translation is cleared before a new one is built from _getPosition
					// further down.
					_popup.RenderTransform = null;
					var popupSize = popupChild.DesiredSize;
					var borderSize = _root.ActualSize();
					//No place for composition window if the relative element not on the screen.
					if (!IsOnScreen(_relativeTo) && _closeWhenRelativeNotVisible)
					{
						_popup.IsOpen = false;
						return;
					}
					var locations = _getLocations();
					if (locations.Count == 0)
						throw new InvalidOperationException(string.Format("Function {0} should provide at least one preferred location",
												_getLocations.ToString()));
					Point popupPoint = default(Point);
					var i = 0;
					var outOfBorders = false;
					AnchorMatching matching = default(AnchorMatching);
					// Each anchor pair is tested in order until one fits. If none fits, the point
					// from the last pair is used. For example, with [below, above], when below
					// overflows the bottom, above is tried; if it overflows too, it is kept
					// anyway.
					do
					{
						matching = locations[i];
						popupPoint = PopupUtil.TestPosition(popupChild, matching.MoveableElementAnchor, _relativeTo,
								 matching.FixedElementAnchor, _getReferencePosition(), _overlapHorizontal, _overlapVertical,
								 flowDir);
						outOfBorders = OutOfBorders(popupPoint, popupSize, borderSize, flowDir);
						i++;
					} while (outOfBorders && i < locations.Count);
					// The null check means the transition is created only once, on the first
					// placement of a C1DropDown popup. A top-edge anchor enters from 5 above, and
					// a bottom-edge anchor enters from 5 below.
					if ((_relativeTo is C1DropDown) && _popup.ChildTransitions == null)
					{
						var transition = new EntranceThemeTransition();
						transition.FromHorizontalOffset = 0;
						var transitionSpace = 5;
						switch (matching.MoveableElementAnchor)
						{
							case Anchor.TopLeft:
							case Anchor.TopRight:
								transition.FromVerticalOffset = -transitionSpace;
								break;
							case Anchor.BottomLeft:
							case Anchor.BottomRight:
								transition.FromVerticalOffset = transitionSpace;
								break;
							default:
								break;
						}
						_popup.ChildTransitions = new TransitionCollection();
						_popup.ChildTransitions.Add(transition);
					}
					var popupPosition = _getPosition();
					// In right-to-left flow both X values are negated, so the translation and the
					// horizontal offset are mirrored.
					if (flowDir == FlowDirection.RightToLeft)
					{
						popupPosition.X = -popupPosition.X;
						popupPoint.X = -popupPoint.X;
					}
					// For example, if _getPosition returns (10, 20), the popup is translated by
					// (-10, -20), and the offsets below are then applied.
					_popup.RenderTransform =
						new TranslateTransform() { X = -popupPosition.X, Y = -popupPosition.Y };
					// In full-screen mode the popup is pinned to the left edge, directly under the
					// status bar height.
					_popup.HorizontalOffset = _isFullScreen ? 0 : popupPoint.X;
					_popup.VerticalOffset = _isFullScreen ? statusBarHeight : popupPoint.Y;
				}
			}
		}

		private void ConstrainPopupChild()
		{
			var popupChild = (_popup.Child as FrameworkElement);
			if (popupChild == null)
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
			// For each pair, the fixed anchor picks a corner of relativeTo in root coordinates. A
			// left or top moveable anchor means the popup extends right or down, so the room is
			// the root size minus that corner; otherwise the room is the corner coordinate itself.
			// For example, with relativeTo at y=100, height 30, and a root 600 high, below gives
			// 470 (Top) and above gives 100 (Bottom).
			var xy = _relativeTo.C1TransformToVisual(null).Transform(new Point(0, 0));
			double maxWidth = 0, maxHeight = 0;
			VerticalAlignment alignment = VerticalAlignment.Top;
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
				VerticalAlignment currAlignment = VerticalAlignment.Bottom;
				double height = y;
				if (loc.MoveableElementAnchor == Anchor.TopLeft || loc.MoveableElementAnchor == Anchor.TopRight)
				{
					height = _root.ActualHeight - y;
					currAlignment = VerticalAlignment.Top;
				}
				// The comparison is strict, so on equal heights the alignment of the earlier pair
				// wins.
				if (maxHeight < height)
				{
					maxHeight = height;
					alignment = currAlignment;
				}
			}
			GetDropDownFinalDirection(alignment);
			if (_isFullScreen)
			{
				var referencePosition = _getReferencePosition();
				// In full-screen mode the child gets an exact size that adds the reference
				// position and the anchor height to the computed room, rather than a maximum.
				popupChild.Width = (maxWidth + referencePosition.X);
				popupChild.Height = (maxHeight + referencePosition.Y + _relativeTo.ActualHeight);
			}
			else
			{
				popupChild.MaxWidth = maxWidth;
				popupChild.MaxHeight = maxHeight;
			}

			var dropdownChild = popupChild as DropDownView;
			if (dropdownChild != null)
			{
				if (_isFullScreen)
				{
					// A full-screen DropDownView also gives up its keyboard height and the status
					// bar height.
					popupChild.Height -= dropdownChild.KeyboardHeight + statusBarHeight;
				}
			}
		}

		/// <summary>
		/// Bottom alignment means the popup's bottom edge is anchored and the room lies above the
		/// element, so the dropdown is forced above; Top means below.
		/// </summary>
		private void GetDropDownFinalDirection(VerticalAlignment alignment)
		{
			if (_relativeTo is C1DropDown)
			{
				if (alignment == VerticalAlignment.Bottom)
				{
					((C1DropDown)_relativeTo)._dropdownRealDirection = DropDownMode.ForceAbove;
				}
				else
				{
					((C1DropDown)_relativeTo)._dropdownRealDirection = DropDownMode.ForceBelow;
				}
				((C1DropDown)_relativeTo).SetDropdownAnimate();
			}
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
			_root.SizeChanged += UpdateLocationHandler;
			var popupChild = _popup.Child as FrameworkElement;
			if (popupChild != null)
                popupChild.SizeChanged += UpdateLocationHandler;
		}

		/// <summary>
		/// In left-to-right flow, location is the popup's left edge. In right-to-left flow,
		/// location.X is treated as the right edge, so the popup spans X minus width to X. For
		/// example, in left-to-right flow with X=300, width 200 and a border of 450, the popup is
		/// out because 500 &gt; 450.
		/// </summary>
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

		/// <summary>
		/// An element counts as on screen only when the clip from GetAccumulatedClip covers its
		/// whole 0..ActualWidth by 0..ActualHeight box, so a partly clipped element counts as off
		/// screen.
		/// </summary>
		bool IsOnScreen(FrameworkElement element)
		{
			var clip = element.GetAccumulatedClip(null);
			return clip.Top <= 0 && clip.Left <= 0
				   && clip.Bottom >= element.ActualHeight && clip.Right >= element.ActualWidth;
		}

		/// <summary>
		/// Only the flag changes; the new mode is applied at the next UpdateLocation or
		/// ConstrainPopupChild.
		/// </summary>
		internal void SetIsFullScreen(bool fullScreen)
		{
			_isFullScreen = fullScreen;
		}
	}
}
