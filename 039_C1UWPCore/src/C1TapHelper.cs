/*
 * Turns pointer and tap input on one UIElement into Tapped, DoubleTapped, Holding and manipulation
 * start/complete events. The constructor attaches every handler and FinalizeHelper detaches them,
 * so a helper is active from construction until that call. A list of pressed pointer ids brackets
 * a manipulation from the first press to the last release. A press counter with a first-press time
 * and position recognizes single and double taps. A separate timestamp token, checked after an
 * async delay, recognizes a one-second hold, and both recognizers share one squared-distance
 * threshold test.
 */
using System;
using System.Collections.Generic;

using Windows.Foundation;

using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Core;

namespace C1.UWP.Core
{
	internal partial class C1TapHelper
	{
		private UIElement _element;
		/// <summary>
		/// When true, taps are still raised for input that GaldaZoEventArgs.GetIsHandled reports as
		/// handled, and the system tap handlers are registered to receive handled events.
		/// </summary>
		private bool _handledEventsToo;
		/// <summary>
		/// When true, every press also raises Tapped with IsDown set, before press counting runs.
		/// </summary>
		private bool _raiseTapOnPointerPressed;

		public C1TapHelper(UIElement element, bool handledEventsToo = false, bool raiseTapOnPointerPressed = false, bool useManipulationEvents = true)
		{
			_element = element;
			_handledEventsToo = handledEventsToo;
			_listenManipulationEvents = useManipulationEvents;
			_raiseTapOnPointerPressed = raiseTapOnPointerPressed;
			InitializeTap();
		}

		/// <summary>
		/// Must be called to detach the handlers; until then the element's handler lists keep
		/// references to this helper.
		/// </summary>
		public void FinalizeHelper()
		{
			FinalizeTap();
		}

		public event EventHandler<GaldaZoEventArgs> ManipulationStarted;
		public event EventHandler<GaldaZoEventArgs> ManipulationCompleted;
		public event EventHandler<C1TappedEventArgs> Tapped;
		public event EventHandler<C1TappedEventArgs> DoubleTapped;
		public event EventHandler<C1TappedEventArgs> Holding;

		#region Tap manipulation

		/// <summary>
		/// Ids of pointers currently down; a manipulation is in progress while this list is
		/// non-empty.
		/// </summary>
		private List<uint> _pointers = new List<uint>();
		private const int DOUBLE_TAP_TIME = 400; // milliseconds
		private Point _lastPos;
		/// <summary>
		/// _lastTime and _lastPos hold the first press of the current sequence, not the latest one;
		/// they start at DateTime.MinValue and (0,0), so the first press ever made resets the
		/// sequence.
		/// </summary>
		private DateTime _lastTime;
		/// <summary>
		/// Presses in the current sequence: on release a count of 1 raises Tapped, 2 raises
		/// DoubleTapped, and higher counts raise nothing.
		/// </summary>
		private int _tapCount;
		/// <summary>
		/// When true, taps come from the system Tapped, RightTapped and DoubleTapped events, and
		/// OnTapUp is never called.
		/// </summary>
		private bool _listenManipulationEvents;
		private bool _isRightTapped;

		private void InitializeTap()
		{
			// listen touch events
			if (C1Environment.TouchSupported)
			{
				// Registered with handledEventsToo true so presses are tracked even when another
				// handler marked them handled; OnTapDown runs only from this handler, so press
				// counting happens only when touch is supported.
				_element.AddHandler(UIElement.PointerPressedEvent, new PointerEventHandler(OnPointerPressed), true);

				if (_listenManipulationEvents)
				{
					_element.AddHandler(UIElement.TappedEvent, new TappedEventHandler(OnTapped), _handledEventsToo);
					_element.AddHandler(UIElement.RightTappedEvent, new RightTappedEventHandler(OnRightTapped), _handledEventsToo);
					_element.AddHandler(UIElement.DoubleTappedEvent, new DoubleTappedEventHandler(OnDoubleTapped), _handledEventsToo);
				}
			}

			// listen mouse/stylus events for tapping.
			_element.PointerPressed += OnLongPressDown;
			_element.PointerMoved += OnLongPressMove;
			_element.PointerReleased += OnLongPressUp;
			_element.PointerCanceled += OnLongPressCanceled;
			_element.PointerExited += OnLongPressExited;

			// These four also receive handled events, so tracked ids are removed even when another
			// handler marked the event handled.
			_element.AddHandler(UIElement.PointerReleasedEvent, new PointerEventHandler(OnPointerReleased), true);
			_element.AddHandler(UIElement.PointerCanceledEvent, new PointerEventHandler(OnPointerCanceled), true);
			_element.AddHandler(UIElement.PointerExitedEvent, new PointerEventHandler(OnPointerExited), true);
			_element.AddHandler(UIElement.PointerCaptureLostEvent, new PointerEventHandler(OnPointerCaptureLost), true);
		}

		private void FinalizeTap()
		{
			if (_element == null)
				return;
			// A new delegate instance works for removal because delegates compare equal by target
			// and method; every handler is removed whether or not InitializeTap added it.
			_element.RemoveHandler(UIElement.PointerPressedEvent, new PointerEventHandler(OnPointerPressed));
			_element.RemoveHandler(UIElement.TappedEvent, new TappedEventHandler(OnTapped));
			_element.RemoveHandler(UIElement.RightTappedEvent, new RightTappedEventHandler(OnRightTapped));
			_element.RemoveHandler(UIElement.DoubleTappedEvent, new DoubleTappedEventHandler(OnDoubleTapped));
			_element.PointerPressed -= OnLongPressDown;
			_element.PointerMoved -= OnLongPressMove;
			_element.PointerReleased -= OnLongPressUp;
			_element.PointerCanceled -= OnLongPressCanceled;
			_element.PointerExited -= OnLongPressExited;
			_element.RemoveHandler(UIElement.PointerReleasedEvent, new PointerEventHandler(OnPointerReleased));
			_element.RemoveHandler(UIElement.PointerCanceledEvent, new PointerEventHandler(OnPointerCanceled));
			_element.RemoveHandler(UIElement.PointerExitedEvent, new PointerEventHandler(OnPointerExited));
			_element.RemoveHandler(UIElement.PointerCaptureLostEvent, new PointerEventHandler(OnPointerCaptureLost));
		}

		private void OnPointerPressed(object sender, PointerRoutedEventArgs e)
		{
			// A second press of an id already tracked is not added again, so ManipulationStarted
			// fires only on the change from zero to one pointer.
			if (_pointers.IndexOf(e.Pointer.PointerId) == -1)
			{
				if (_pointers.Count == 0)
				{
					OnManipulationStarted(e);
				}
				_pointers.Add(e.Pointer.PointerId);
			}

			OnTapDown(_element, e);
		}

		private void OnPointerReleased(object sender, PointerRoutedEventArgs e)
		{
			// With system tap events enabled, release recognition is left to them; otherwise this
			// release completes the sequence begun in OnTapDown.
			if (!_listenManipulationEvents)
			{
				OnTapUp(_element, e);
			}
			OnPointerReleased(sender, e, false);
		}

		/// <summary>
		/// Shared by release, cancel, exit and capture-lost; ids not in the list are ignored, and
		/// ManipulationCompleted is raised when the last tracked pointer leaves.
		/// </summary>
		private void OnPointerReleased(object sender, PointerRoutedEventArgs e, bool cancelled)
		{
			int p = _pointers.IndexOf(e.Pointer.PointerId);
			if (p >= 0)
			{
				_pointers.RemoveAt(p);
				if (_pointers.Count == 0)
				{
					OnManipulationCompleted(e, cancelled);
				}
			}
		}

		private void OnPointerCanceled(object sender, PointerRoutedEventArgs e)
		{
			OnPointerReleased(sender, e, true);
		}

		private void OnPointerExited(object sender, PointerRoutedEventArgs e)
		{
			OnPointerReleased(sender, e, false);
		}

		private void OnPointerCaptureLost(object sender, PointerRoutedEventArgs e)
		{
			OnPointerReleased(sender, e, true);
		}

		private void OnManipulationStarted(PointerRoutedEventArgs e)
		{
			if (ManipulationStarted != null)
			{
				ManipulationStarted(_element, new GaldaZoEventArgs(_element, e));
			}
		}

		private void OnManipulationCompleted(PointerRoutedEventArgs e, bool cancelled)
		{
			if (ManipulationCompleted != null)
			{
				ManipulationCompleted(_element, new GaldaZoEventArgs(_element, e));
			}
		}

		private void OnTapped(object sender, TappedRoutedEventArgs e)
		{
			if (Tapped != null)
			{
				Tapped(_element, new C1TappedEventArgs(_element, e, false, false));
			}
		}

		/// <summary>
		/// Right taps are reported through Tapped with IsRightTapped true rather than through a
		/// separate event.
		/// </summary>
		private void OnRightTapped(object sender, RightTappedRoutedEventArgs e)
		{
			if (Tapped != null)
			{
				Tapped(_element, new C1TappedEventArgs(_element, e, true, false));
			}
		}

		private void OnDoubleTapped(object sender, DoubleTappedRoutedEventArgs e)
		{
			if (DoubleTapped != null)
			{
				DoubleTapped(_element, new C1TappedEventArgs(_element, e, false, true));
			}
		}

		private void OnTapDown(object sender, RoutedEventArgs e)
		{
			_isRightTapped = GaldaZoEventArgs.IsRightButtonDown(e);

			bool handled = false;
			handled = GaldaZoEventArgs.GetIsHandled(e);

			if (_raiseTapOnPointerPressed)
			{
				if (!handled || _handledEventsToo)
				{
					if (Tapped != null)
					{
						Tapped(_element, new C1TappedEventArgs(_element, e, _isRightTapped, true));
					}
				}
			}

			DateTime now = DateTime.Now;
			Point tapPos = GaldaZoEventArgs.GetPosition(e, _element);
			// Example: a first press at t=0 sets the count to 1 and stores time and position; a
			// press at 300 ms inside the threshold makes it 2, while one at 500 ms or outside the
			// threshold resets the sequence and counts 1 again.
			if ((now.Subtract(_lastTime).TotalMilliseconds > DOUBLE_TAP_TIME)
				|| !InsideTouchThreshold(GaldaZoEventArgs.GetPointerType(e), _lastPos, tapPos))
			{
				CancelTap();
			}
			if (_tapCount == 0)
			{
				_lastPos = GaldaZoEventArgs.GetPosition(e, _element);
				_lastTime = DateTime.Now;
			}
			_tapCount++;
		}

		private void OnTapUp(object sender, RoutedEventArgs e)
		{
			DateTime now = DateTime.Now;
			Point upPos = GaldaZoEventArgs.GetPosition(e, _element);
			// The release is measured against the first press of the sequence, so a slow or moved
			// release resets the count and raises nothing.
			if ((now.Subtract(_lastTime).TotalMilliseconds > DOUBLE_TAP_TIME)
				|| !InsideTouchThreshold(GaldaZoEventArgs.GetPointerType(e), _lastPos, upPos))
			{
				CancelTap();
				return;
			}

			bool handled = false;
			handled = GaldaZoEventArgs.GetIsHandled(e);
			if (!handled || _handledEventsToo)
			{
				// Each release fires once: the first sees 1 and raises Tapped, the second sees 2
				// and raises DoubleTapped, so a double tap delivers Tapped followed by
				// DoubleTapped.
				if (_tapCount == 1)
				{
					if (Tapped != null)
					{
						Tapped(_element, new C1TappedEventArgs(_element, e, _isRightTapped, false));
					}
				}
				else if (_tapCount == 2)
				{
					if (DoubleTapped != null)
					{
						DoubleTapped(_element, new C1TappedEventArgs(_element, e, false, false));
					}
				}
			}
			return;
		}

		private void CancelTap()
		{
			_tapCount = 0;
			_lastPos = new Point();
			_lastTime = DateTime.MinValue;
		}

		#endregion Tap manipulation

		#region Manipulation simulator (mouse/stylus -> manipulation)

		/// <summary>
		/// Token for the pending hold: the press time while a hold may still fire,
		/// DateTime.MinValue when none is pending.
		/// </summary>
		private DateTime _longPressTimeStamp;
		private Point _longPressPos;
		private static TimeSpan HOLD_TIME = TimeSpan.FromSeconds(1);

		/// <summary>
		/// After HOLD_TIME the hold fires only if the token still equals this press's time; a later
		/// press, a release, cancel or exit, or a move beyond the threshold changes it first.
		/// </summary>
		private async void OnLongPressDown(object sender, RoutedEventArgs e)
		{
			DateTime timeStamp = DateTime.Now;
			_longPressTimeStamp = timeStamp;
			// This handler and OnLongPressMove both pass null as the reference, so the two
			// positions are compared in the same coordinates.
			_longPressPos = GaldaZoEventArgs.GetPosition(e, null);
			await System.Threading.Tasks.Task.Delay(HOLD_TIME);
			if (_longPressTimeStamp == timeStamp)
			{
				if (Holding != null)
				{
					Holding(sender, new C1TappedEventArgs(_element, e, false, true));
				}
				CancelLongPress();
			}
		}

		private void OnLongPressMove(object sender, RoutedEventArgs e)
		{
			// With no hold pending, no position check is made.
			if (_longPressTimeStamp != DateTime.MinValue)
			{
				Point nextpos = GaldaZoEventArgs.GetPosition(e, null);
				if (!InsideTouchThreshold(GaldaZoEventArgs.GetPointerType(e), _longPressPos, nextpos))
				{
					CancelLongPress();
				}
			}
		}

		private void OnLongPressUp(object sender, RoutedEventArgs e)
		{
			CancelLongPress();
		}

		private void OnLongPressCanceled(object sender, RoutedEventArgs e)
		{
			CancelLongPress();
		}

		private void OnLongPressExited(object sender, RoutedEventArgs e)
		{
			CancelLongPress();
		}

		private void CancelLongPress()
		{
			_longPressTimeStamp = DateTime.MinValue;
			_longPressPos = new Point();
		}

		/// <summary>
		/// Compares squared distance with the squared threshold, so no square root is needed; with
		/// a threshold of 10, a move of (6, 8) gives 100 &lt;= 100 and still counts as inside.
		/// </summary>
		private bool InsideTouchThreshold(C1PointerDeviceType deviceType, Point p1, Point p2)
		{
			double dx = p1.X - p2.X;
			double dy = p1.Y - p2.Y;
			double t = GaldaZoEventArgs.GetDefaultThreshold(deviceType);
			return (dx * dx + dy * dy <= t * t);
		}

		#endregion Manipulation simulator (mouse/stylus -> manipulation)
	}

	public class C1TappedEventArgs : GaldaZoEventArgs
	{
		public C1TappedEventArgs(UIElement element, RoutedEventArgs originalArgs, bool isRightTapped = false, bool isDown = true)
			: base (element, originalArgs)
		{
			this.IsRightTapped = isRightTapped;
			this.IsDown = isDown;
		}

		public bool IsRightTapped { get; private set; }
		public bool IsDown { get; private set; }
	}
}
