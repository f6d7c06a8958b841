/*
 * Turns wheel, touch-drag, pinch and scrollbar input into new views and manages when the
 * scrollbars are shown. Each gesture follows a Started, Delta, Completed sequence. Started stores
 * a snapshot of offsets and zoom, and Delta and Completed rebuild a view from that snapshot plus
 * the cumulative amount. The view is clamped by GetViewInsideBorders and applied through
 * OnViewChanged. Delta steps notify only past the thresholds, while completion always forces
 * notifications. Scrollbars in Auto mode are shown on activity and auto-hidden three seconds after
 * the last touch, using timestamps so that only the newest pending hide runs.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
namespace C1.WPF.Core {
	public partial class C1ScrollViewer {

		/// <summary>
		/// Shift held at gesture start makes the whole gesture scroll horizontally.
		/// </summary>
		private void OnScrollStarted(object sender, C1ScrollStartedEventArgs e) {
			_verticalScroll = !KeyboardEx.IsShiftPressed(null);
			_startingX = HorizontalOffset;
			_startingY = VerticalOffset;
			_startingScale = ZoomFactor;
		}

		private void OnScrollDelta(object sender, C1ScrollDeltaEventArgs e) {
			// A positive cumulative scroll lowers the offset. For example, starting at 500 with a
			// cumulative scroll of 120 gives 380, which is then clamped to the scrollable range.
			var view = new C1ScrollViewerView(_startingX - (_verticalScroll ? 0 : e.CumulativeScroll), _startingY - (_verticalScroll ? e.CumulativeScroll : 0), _startingScale);
			view = GetViewInsideBorders(view);

			// An unchanged clamped view means an edge has been reached, so the gesture is
			// completed rather than sending further deltas.
			if (view == _currentView) {
				e.Complete();
				return;
			}

			OnViewChanged(view, false);

			if (_verticalScroll) {
				TouchVerticalScrollbar();
				return;
			}

			TouchHorizontalScrollbar();
		}

		private void OnScrollCompleted(object sender, C1ScrollCompletedEventArgs e) {
			// The final value is recomputed from the cumulative total and notifications are
			// forced, so listeners always see the resting position.
			var view = new C1ScrollViewerView(_startingX - (_verticalScroll ? 0 : e.CumulativeScroll), _startingY - (_verticalScroll ? e.CumulativeScroll : 0), _startingScale);
			view = GetViewInsideBorders(view);
			OnViewChanged(view, true);
		}

		private void OnZoomStarted(object sender, C1ZoomStartedEventArgs e) {
			if (this.ZoomMode == ZoomMode.Disabled) {
				return;
			}

			_startingPosition = e.GetPosition(this);
			// Converts the pointer into unscaled scrolling coordinates. For example, pointer X
			// 300, offset 200, zoom 1 and frozen width 50 give an anchor of 450.
			_anchorX = ((_startingPosition.X + HorizontalOffset) / ZoomFactor) - FrozenWidth;
			_anchorY = ((_startingPosition.Y + VerticalOffset) / ZoomFactor) - FrozenHeight;
			_startingScale = ZoomFactor;
		}

		private void OnZoomDelta(object sender, C1ZoomDeltaEventArgs e) {
			if (this.ZoomMode == ZoomMode.Disabled) {
				return;
			}

			// The scale is relative to the zoom at pinch start and clamped to the Min and Max zoom
			// factors before the offsets are derived from it.
			var newScale = MathEx.Between(MinZoomFactor, MaxZoomFactor, _startingScale * e.UniformCumulativeScale);
			// Chosen so the anchor stays under the pointer. With an anchor of 450 and a new scale
			// of 2, the offset is 900 minus (300 minus 100), which is 700, and the on-screen X is
			// 100 plus 900 minus 700, which is 300. Any two-finger translation then pans on top of
			// that.
			var offsetX = (_anchorX * newScale) - (_startingPosition.X - (FrozenWidth * newScale)) - e.CumulativeTranslation.X;
			var offsetY = (_anchorY * newScale) - (_startingPosition.Y - (FrozenHeight * newScale)) - e.CumulativeTranslation.Y;

			var view = new C1ScrollViewerView(offsetX, offsetY, newScale);
			view = GetViewInsideBorders(view);
			if (view == _currentView) {
				e.Complete();
				return;
			}

			OnViewChanged(view, false);
			// Zoom changes the extent, which can make a scrollbar needed or unneeded, so
			// visibility is re-evaluated on each step.
			UpdateScrollbarsVisibility();
			TouchScrollbars();
		}

		private void OnZoomCompleted(object sender, C1ZoomCompletedEventArgs e) {
			if (this.ZoomMode == ZoomMode.Disabled) {
				return;
			}

			var newScale = MathEx.Between(MinZoomFactor, MaxZoomFactor, _startingScale * e.UniformCumulativeScale);
			var offsetX = (_anchorX * newScale) - (_startingPosition.X - (FrozenWidth * newScale)) - e.CumulativeTranslation.X;
			var offsetY = (_anchorY * newScale) - (_startingPosition.Y - (FrozenHeight * newScale)) - e.CumulativeTranslation.Y;

			var view = new C1ScrollViewerView(offsetX, offsetY, newScale);
			view = GetViewInsideBorders(view);
			OnViewChanged(view, true);
		}

		private void OnDragPreview(object sender, C1DragPreviewEventArgs e) {
			// Only touch drags pan; mouse and pen drags are cancelled here, before they start.
			if (e.PointerDeviceType != C1PointerDeviceType.Touch) {
				e.Cancel = true;
			}
		}

		private void OnDragStarted(object sender, C1DragStartedEventArgs e) {
			_startingX = HorizontalOffset;
			_startingY = VerticalOffset;
			_startingScale = ZoomFactor;
		}

		private void OnDragDelta(object sender, C1DragDeltaEventArgs e) {
			// The content follows the finger, so the offset moves opposite to the translation.
			var view = new C1ScrollViewerView(_startingX - e.CumulativeTranslation.X, _startingY - e.CumulativeTranslation.Y, _startingScale);
			view = GetViewInsideBorders(view);
			OnViewChanged(view, false);
		}

		private void OnDragCompleted(object sender, C1DragCompletedEventArgs e) {
			var view = new C1ScrollViewerView(_startingX - e.CumulativeTranslation.X, _startingY - e.CumulativeTranslation.Y, _startingScale);
			view = GetViewInsideBorders(view);
			OnViewChanged(view, true);
		}

		private void OnHorizontalScroll(object sender, ScrollEventArgs e) {
			var newValue = e.NewValue;

			// Page steps move by the control's full ActualWidth, and arrow steps move by
			// HorizontalSmallChange. Other event types, such as thumb tracking, use the
			// scrollbar's NewValue as is.
			switch (e.ScrollEventType) {
				case ScrollEventType.LargeIncrement:
					newValue = HorizontalOffset + ActualWidth;
					break;
				case ScrollEventType.LargeDecrement:
					newValue = HorizontalOffset - ActualWidth;
					break;
				case ScrollEventType.SmallIncrement:
					newValue = HorizontalOffset + HorizontalSmallChange;
					break;
				case ScrollEventType.SmallDecrement:
					newValue = HorizontalOffset - HorizontalSmallChange;
					break;
			}

			var view = new C1ScrollViewerView(newValue, VerticalOffset, ZoomFactor);
			view = GetViewInsideBorders(view);
			// Only EndScroll forces notifications; intermediate scrollbar moves notify only past
			// the thresholds.
			OnViewChanged(view, e.ScrollEventType == ScrollEventType.EndScroll);
		}

		private void OnVerticalScroll(object sender, ScrollEventArgs e) {
			var newValue = e.NewValue;

			switch (e.ScrollEventType) {
				case ScrollEventType.LargeIncrement:
					newValue = VerticalOffset + ActualHeight;
					break;
				case ScrollEventType.LargeDecrement:
					newValue = VerticalOffset - ActualHeight;
					break;
				case ScrollEventType.SmallIncrement:
					newValue = VerticalOffset + VerticalSmallChange;
					break;
				case ScrollEventType.SmallDecrement:
					newValue = VerticalOffset - VerticalSmallChange;
					break;
			}

			var view = new C1ScrollViewerView(HorizontalOffset, newValue, ZoomFactor);
			view = GetViewInsideBorders(view);
			OnViewChanged(view, e.ScrollEventType == ScrollEventType.EndScroll);
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			// Any mouse movement over the control reveals Auto scrollbars and restarts their hide
			// timers.
			TouchScrollbars();
		}

		private bool VerticalScrollbarVisible {
			get {
				// Visible always shows the bar; Auto shows it only when there is something to
				// scroll; Hidden and Disabled never show it.
				return VerticalScrollBarVisibility == ScrollBarVisibility.Visible || (ScrollableHeight > 0 && VerticalScrollBarVisibility == ScrollBarVisibility.Auto);
			}
		}

		private bool HorizontalScrollbarVisible {
			get {
				return HorizontalScrollBarVisibility == ScrollBarVisibility.Visible || (ScrollableWidth > 0 && HorizontalScrollBarVisibility == ScrollBarVisibility.Auto);
			}
		}

		private void UpdateScrollbarsVisibility() {
			if (VerticalScrollbarVisible) {
				ShowVerticalScrollbar();
			}
			else {
				HideVerticalScrollbar();
			}

			if (HorizontalScrollbarVisible) {
				ShowHorizontalScrollbar();
			}
			else {
				HideHorizontalScrollbar();
			}
		}

		private void UpdateScrollBarsCanMinimize() {
			// Only Auto bars may collapse to their minimized form.
			_horizontalScrollbar.CanMinimize = HorizontalScrollBarVisibility == ScrollBarVisibility.Auto;
			_verticalScrollBar.CanMinimize = VerticalScrollBarVisibility == ScrollBarVisibility.Auto;
		}

		private void TouchScrollbars() {
			TouchVerticalScrollbar();
			TouchHorizontalScrollbar();
		}

		private void ShowVerticalScrollbar() {
			// Returning early when already shown keeps repeated touches from resetting alpha or
			// interaction on every mouse move.
			if (_verticalScrollbarVisible) {
				return;
			}

			_verticalScrollbarVisible = true;
			_verticalScrollBar.SetAlpha(1);
			_verticalScrollBar.SetUserInteractionEnabled(true);

			// The corner square appears only when a shown bar is in its maximized form.
			if (_verticalScrollBar.ActualIsMaximized || _horizontalScrollbar.ActualIsMaximized) {
				_bottomRightPresenter.SetAlpha(1);
				_bottomRightPresenter.SetUserInteractionEnabled(true);
			}
		}

		private void HideVerticalScrollbar() {
			if (!_verticalScrollbarVisible) {
				return;
			}

			_verticalScrollbarVisible = false;
			_verticalScrollBar.SetAlpha(0);
			_verticalScrollBar.SetUserInteractionEnabled(false);

			// The corner stays while the other bar is still shown, and is hidden once both are
			// hidden.
			if (!_horizontalScrollbarVisible) {
				_bottomRightPresenter.SetAlpha(0);
				_bottomRightPresenter.SetUserInteractionEnabled(false);
			}
		}

		private void ShowHorizontalScrollbar() {
			if (_horizontalScrollbarVisible) {
				return;
			}

			_horizontalScrollbarVisible = true;
			_horizontalScrollbar.SetAlpha(1);
			_horizontalScrollbar.SetUserInteractionEnabled(true);

			if (_verticalScrollBar.ActualIsMaximized || _horizontalScrollbar.ActualIsMaximized) {
				_bottomRightPresenter.SetAlpha(1);
				_bottomRightPresenter.SetUserInteractionEnabled(true);
			}
		}

		private void HideHorizontalScrollbar() {
			if (!_horizontalScrollbarVisible) {
				return;
			}

			_horizontalScrollbarVisible = false;
			_horizontalScrollbar.SetAlpha(0);
			_horizontalScrollbar.SetUserInteractionEnabled(false);

			if (!_verticalScrollbarVisible) {
				_bottomRightPresenter.SetAlpha(0);
				_bottomRightPresenter.SetUserInteractionEnabled(false);
			}
		}

		/// <summary>
		/// No-op unless the visibility is Auto, so Visible and Hidden bars are never auto-hidden.
		/// </summary>
		private async void TouchVerticalScrollbar() {
			if (VerticalScrollBarVisibility != ScrollBarVisibility.Auto) {
				return;
			}

			// The timestamp acts as a token: each touch overwrites it, so after the delay only the
			// call whose timestamp still matches hides the bar.
			var now = DateTime.Now;
			_verticalScrollbarTimeStamp = now;

			if (VerticalScrollbarVisible) {
				ShowVerticalScrollbar();
			}

			// The continuation resumes on the captured dispatcher context, so the hide below runs
			// on the UI thread.
			await Task.Delay(3_000);

			if (now != _verticalScrollbarTimeStamp) {
				return;
			}

			HideVerticalScrollbar();
		}

		private async void TouchHorizontalScrollbar() {
			if (HorizontalScrollBarVisibility != ScrollBarVisibility.Auto) {
				return;
			}

			var now = DateTime.Now;
			_horizontalScrollbarTimeStamp = now;

			if (HorizontalScrollbarVisible) {
				ShowHorizontalScrollbar();
			}

			await Task.Delay(3_000);

			if (now != _horizontalScrollbarTimeStamp) {
				return;
			}

			HideHorizontalScrollbar();
		}

		private void OnScrollbarMinimizedOrMaximized(object sender, EventArgs e) {
			// Tracks the maximize state only through alpha; the corner's interaction state is left
			// as the Show and Hide methods set it.
			_bottomRightPresenter.SetAlpha(_verticalScrollBar.ActualIsMaximized || _horizontalScrollbar.ActualIsMaximized ? 1 : 0);
		}
	}
}
