/*
 * Recognizes zoom gestures on one UIElement from touch manipulation events and from the mouse
 * wheel, and reports them as ZoomStarted, ZoomDelta and ZoomCompleted. Touch zoom starts on the
 * first manipulation delta whose scale differs from 1, then accumulates scale and translation
 * until the manipulation completes. With continuous zoom on, wheel steps multiply a target zoom
 * that a per-frame loop on C1RenderThread.Rendering eases toward. With it off, each wheel step is
 * its own start-delta-complete cycle. Start and Complete bracket every zoom and reset the shared
 * cumulative state.
 */
using System;
using System.Collections.Generic;

using Windows.Foundation;

using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Input;
using Windows.UI.Core;

namespace C1.UWP.Core
{
	internal class C1ZoomHelper
	{
		/// <summary>
		/// Internal so C1ZoomEventArgs can pass it to its base constructor.
		/// </summary>
		internal UIElement _element;
		private bool _handleMouseWheel = true;
		private bool _continuousZoom = true;
		/// <summary>
		/// When true, wheel input zooms only while Ctrl is pressed and is otherwise ignored here.
		/// </summary>
		private bool _ctrlRequired = true;

		private bool _zoomStarted;
		/// <summary>
		/// Product of all delta scales since Start; reset to (1,1) by Start and Complete.
		/// </summary>
		private Point _cumulativeZoom = new Point(1, 1);
		private Point _cumulativeTranslation;
		/// <summary>
		/// Zoom that the render loop eases _cumulativeZoom toward; each wheel step multiplies it.
		/// </summary>
		private Point _targetZoom;
		private C1PointerDeviceType _pointerType;
		/// <summary>
		/// Passed as the original args of every ZoomDelta raised from the render loop, which has no
		/// event of its own.
		/// </summary>
		private RoutedEventArgs _firstEventArgs;

		/// <summary>
		/// Creates a zoomhelper. Attaches to the uiel's pointer events.
		/// </summary>
		/// <param name="element">UIElement to use for gestures.</param>
		/// <param name="ctrlRequired">Whether or not the control key needs to be down for MOUSE WHEEL pinch gestures.</param>
		public C1ZoomHelper(UIElement element, bool ctrlRequired = true, bool continuousZoom = true, bool handleMouseWheel = true)
		{
			_element = element;
			_handleMouseWheel = handleMouseWheel;
			_continuousZoom = continuousZoom;
			_ctrlRequired = ctrlRequired;
			InitializeZoom();
		}

		/// <summary>
		/// Occurs when the amount of zoom exceeds a threshold.
		/// </summary>
		public event EventHandler<C1ZoomStartedEventArgs> ZoomStarted;
		/// <summary>
		/// Occurs when the zoom amount has been changed.
		/// </summary>
		public event EventHandler<C1ZoomDeltaEventArgs> ZoomDelta;
		/// <summary>
		/// Occurs when the zoom action has completed.
		/// </summary>
		public event EventHandler<C1ZoomCompletedEventArgs> ZoomCompleted;

		#region Private variables
		private Stack<KeyValuePair<DateTime, Point>> _points = new Stack<KeyValuePair<DateTime, Point>>();
		#endregion Private variables

		private void InitializeZoom()
		{
			_zoomStarted = false;
			// recognize mouse wheel pinches
			_element.PointerWheelChanged += OnPointerWheelChanged;
			// recognize touch pinches
			_element.ManipulationInertiaStarting += OnManipulationInertiaStarting;
			_element.ManipulationStarted += OnManipulationStarted;
			_element.ManipulationDelta += OnManipulationDelta;
			_element.ManipulationCompleted += OnManipulationCompleted;
		}

		private void Start(RoutedEventArgs originalArgs)
		{
			// A zoom still running is completed first, so subscribers see its ZoomCompleted before
			// the next ZoomStarted.
			if (_zoomStarted)
			{
				Complete(originalArgs);
			}
			_cumulativeZoom = new Point(1.0, 1.0);
			_targetZoom = new Point(1.0, 1.0);
			_cumulativeTranslation = new Point();
			_zoomStarted = true;
			_pointerType = GaldaZoEventArgs.GetPointerType(originalArgs);
			_firstEventArgs = originalArgs;
			RaiseZoomStarted(originalArgs);
			// Smooth animated zoom is only used for non-touch pointers; the wheel path below sets
			// _targetZoom, but the animation loop is hooked up only here.
			if (_continuousZoom && _pointerType != C1PointerDeviceType.Touch)
			{
				C1RenderThread.Rendering += OnRendering;
			}
		}

		private void OnRendering(object sender, EventArgs e)
		{
			// Each frame moves one tenth of the remaining distance in log2 space; from 1 toward 2
			// the log ratio is 1, the step is 2^0.1 ≈ 1.072, and after n frames 0.9^n of the log
			// ratio remains.
			double dx = Math.Pow(2.0, Math.Log(_targetZoom.X / _cumulativeZoom.X, 2.0) / 10.0);
			double dy = Math.Pow(2.0, Math.Log(_targetZoom.Y / _cumulativeZoom.Y, 2.0) / 10.0);
			Point localZoom = new Point(dx, dy);
			_cumulativeZoom = new Point(_cumulativeZoom.X * localZoom.X, _cumulativeZoom.Y * localZoom.Y);
			RaiseZoomDelta(_firstEventArgs, _cumulativeZoom, localZoom, _cumulativeTranslation, new Point());
			// Stops once both axes are within 0.1 in log2, about 7 %; from a ratio of 2 that takes
			// 22 frames, since 0.9^22 ≈ 0.098, and the last small gap is left unclosed.
			if (Math.Abs(Math.Log(_targetZoom.X / _cumulativeZoom.X, 2.0)) < 0.1
				&& Math.Abs(Math.Log(_targetZoom.Y / _cumulativeZoom.Y, 2.0)) < 0.1)
			{
				Complete();
			}
		}

		internal void Complete(RoutedEventArgs originalArgs = null)
		{
			if (_zoomStarted)
			{
				// Cleared before raising, so a ZoomCompleted handler that calls Complete again
				// does nothing.
				_zoomStarted = false;
				if (_continuousZoom)
				{
					C1RenderThread.Rendering -= OnRendering;
				}
				// Raised before the reset so handlers receive the final cumulative values; from
				// the render loop originalArgs is null.
				RaiseZoomCompleted(originalArgs, _cumulativeZoom, _cumulativeTranslation);
				_cumulativeZoom = new Point(1.0, 1.0);
				_cumulativeTranslation = new Point(0.0, 0.0);
			}
		}

		private void OnManipulationStarted(object sender, ManipulationStartedRoutedEventArgs e)
		{
			OnDown(e);
		}

		private void OnManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
		{
			OnMove(e);
		}

		private void OnManipulationInertiaStarting(object sender, ManipulationInertiaStartingRoutedEventArgs e)
		{
			Point velocity = e.Velocities.Linear;
			RaiseZoomInertiaStarted(e, velocity);
		}

		private void OnManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
		{
			OnUp(e);
		}

		private void OnDown(RoutedEventArgs e)
		{
			// A new manipulation ends any zoom still running, such as a wheel animation that had
			// not converged.
			if (_zoomStarted)
			{
				Complete(e);
			}
		}

		private void OnMove(RoutedEventArgs e)
		{
			Point deltaZoom = GaldaZoEventArgs.GetDeltaScale(e);
			if (!_zoomStarted)
			{
				// A manipulation that only pans never starts a zoom; translation is accumulated
				// only once some delta scale differs from 1, and scale deltas of 1.1 then 1.1 give
				// 1.21.
				if (deltaZoom.X != 1.0 || deltaZoom.Y != 1.0)
				{
					Start(e);
				}
			}
			if (_zoomStarted)
			{
				_cumulativeZoom = new Point(_cumulativeZoom.X * deltaZoom.X, _cumulativeZoom.Y * deltaZoom.Y);
				Point deltaTranslation = GaldaZoEventArgs.GetDeltaTranslation(e);
				_cumulativeTranslation = new Point(_cumulativeTranslation.X + deltaTranslation.X, _cumulativeTranslation.Y + deltaTranslation.Y);
				RaiseZoomDelta(e, _cumulativeZoom, deltaZoom, _cumulativeTranslation, deltaTranslation);
			}
		}

		private void OnUp(RoutedEventArgs e)
		{
			if (_zoomStarted)
			{
				Complete(e);
			}
		}

		private void OnPointerWheelChanged(object sender, PointerRoutedEventArgs e)
		{
			// KeyboardEx.IsCtrlPressed is consulted only when _ctrlRequired is true.
			if (!_ctrlRequired || KeyboardEx.IsCtrlPressed(null))
			{
				if (!_zoomStarted)
				{
					Start(e);
				}
				// The wheel delta maps exponentially: 120 gives 2^0.5 ≈ 1.414, -120 gives about
				// 0.707, and opposite steps cancel exactly.
				double deltaScaleFactor = Math.Pow(2.0, e.GetCurrentPoint(null).Properties.MouseWheelDelta / 240.0);
				if (_continuousZoom)
				{
					// Steps compound into the target while the render loop eases toward it, so a
					// step arriving before convergence extends the same zoom instead of starting a
					// new one.
					_targetZoom = new Point(_targetZoom.X * deltaScaleFactor, _targetZoom.Y * deltaScaleFactor);
				}
				else
				{
					// Without continuous zoom, each wheel event is a whole zoom: Start, one
					// ZoomDelta with zero translation, then Complete.
					Point localZoom = new Point(deltaScaleFactor, deltaScaleFactor);
					_cumulativeZoom = new Point(_cumulativeZoom.X * localZoom.X, _cumulativeZoom.Y * localZoom.Y);
					Point position = e.GetCurrentPoint(null).Position;
					RaiseZoomDelta(e, _cumulativeZoom, localZoom, new Point(), new Point());
					Complete(e);
				}
				if (_handleMouseWheel)
				{
					// Marking it handled keeps later handlers that do not ask for handled events
					// from also acting on this wheel input.
					e.Handled = true;
				}
			}
		}

		private Point GetFinalVelocities()
		{
			if (_points.Count >= 2)
			{
				KeyValuePair<DateTime, Point> endPoint = _points.Pop();
				KeyValuePair<DateTime, Point> lastStartPoint = _points.Pop();

				DateTime endTime = endPoint.Key;
				DateTime lastStartTime = lastStartPoint.Key;
				long ticks = (endTime - lastStartTime).Ticks;
				if (ticks > 0 && DateTime.Now - endTime < TimeSpan.FromMilliseconds(100))
				{
					Point endPos = endPoint.Value;
					Point lastStartPos = lastStartPoint.Value;
					return new Point((endPos.X - lastStartPos.X) * 10000000.0 / ticks, (endPos.Y - lastStartPos.Y) * 10000000.0 / ticks);
				}
			}
			return new Point();
		}

		private void RaiseZoomStarted(RoutedEventArgs originalArgs)
		{
			if (ZoomStarted != null)
			{
				ZoomStarted(_element, new C1ZoomStartedEventArgs(this, originalArgs, _pointerType));
			}
		}

		private void RaiseZoomDelta(RoutedEventArgs originalArgs, Point cumulativeScale, Point deltaScale, Point cumulativeTranslation, Point deltaTranslation)
		{
			if (ZoomDelta != null)
			{
				// The event args constructor takes delta before cumulative values, the reverse of
				// this method's parameter order.
				ZoomDelta(_element, new C1ZoomDeltaEventArgs(this, originalArgs, _pointerType, deltaScale, cumulativeScale, deltaTranslation, cumulativeTranslation));
			}
		}

		private void RaiseZoomInertiaStarted(RoutedEventArgs originalArgs, Point velocity)
		{
		}

		private void RaiseZoomCompleted(RoutedEventArgs originalArgs, Point cumulativeScale, Point cumulativeTranslation)
		{
			if (ZoomCompleted != null)
			{
				ZoomCompleted(_element, new C1ZoomCompletedEventArgs(this, originalArgs, _pointerType, cumulativeScale, cumulativeTranslation));
			}
		}
	}
}
