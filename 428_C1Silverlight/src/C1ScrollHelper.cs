using System.Windows;

namespace C1.Silverlight
{
	/// <summary>
	/// Pointer based C1ScrollHelper class.
	/// </summary>
	public class C1ScrollHelper
	{
		#region Fields
		private bool _handleMouseWheel = true;
		private bool _continuousScroll = true;
		private bool _avoidIfCtrlPressed = true;

		private UIElement _element;

		private bool _scrollStarted;
		private C1PointerDeviceType _pointerType;
		private double _cumulativeScroll;
		private double _targetScroll;
		private RoutedEventArgs _firstEventArgs;
		#endregion

		/// <summary>
		/// Subscribes to MouseWheel at once. FinalizeHelper must be called to detach, or the
		/// element's event keeps this helper referenced.
		/// </summary>
		public C1ScrollHelper(UIElement element, bool avoidIfCtrlPressed = true, bool continuousScroll = true, bool handleMouseWheel = true)
		{
			_element = element;
			_handleMouseWheel = handleMouseWheel;
			_continuousScroll = continuousScroll;
			_avoidIfCtrlPressed = avoidIfCtrlPressed;
			
			InitializeScroll();
		}



		#region Events
		/// <summary>
		/// Occurs when an input device starts a scroll operation.
		/// </summary>
		public event System.EventHandler<C1ScrollStartedEventArgs> ScrollStarted;

		/// <summary>
		/// Occurs when the state of a scroll operation changes.
		/// </summary>
		public event System.EventHandler<C1ScrollDeltaEventArgs> ScrollDelta;

		/// <summary>
		/// Occurs when an input device completes a scroll operation.
		/// </summary>
		public event System.EventHandler<C1ScrollCompletedEventArgs> ScrollCompleted;
		#endregion

		#region Methods
		/// <summary>
		/// Initializes all scroll events.
		/// </summary>
		private void InitializeScroll()
		{
			_scrollStarted = false;
			_element.MouseWheel += OnMouseWheel;
		}

		/// <summary>
		/// Detaches the scroll event handlers.
		/// </summary>
		[System.Obsolete("Use FinalizeHelper method instead")]
		public void FinalizeScroll()
		{
			FinalizeHelper();
		}

		/// <summary>
		/// Detaches the scroll event handlers.
		/// </summary>
		public void FinalizeHelper()
		{
			_element.MouseWheel -= OnMouseWheel;
		}

		/// <summary>
		/// Starts scroll operation.
		/// </summary>
		/// <param name="originalArgs">Original event args.</param>
		private void Start(RoutedEventArgs originalArgs)
		{
			// Finishing any running operation first keeps every ScrollStarted paired with one
			// ScrollCompleted.
			if (_scrollStarted)
			{
				Complete(originalArgs);
			}

			_cumulativeScroll = 0;
			_targetScroll = 0;
			_scrollStarted = true;
			// The pointer type is read once from the first event and reused for every event of
			// this operation.
			_pointerType = GaldaZoEventArgs.GetPointerType(originalArgs);
			_firstEventArgs = originalArgs;
			RaiseScrollStarted(originalArgs);

			// This event occurs once per frame while scrolling with high pointer precision.
			// It is more like an animation frame than a scroll event, but exposing them through a C1ScrollHelper is handy.
			if (_continuousScroll)
			{
				// CompositionTarget.Rendering is static, so the helper stays referenced until
				// Complete unsubscribes it.
				System.Windows.Media.CompositionTarget.Rendering += OnRendering;
			}
		}

		/// <summary>
		/// Invoked when a scroll operation is rendering.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event args.</param>
		private void OnRendering(object sender, System.EventArgs e)
		{
			// This event occurs once per frame while scrolling with high pointer precision.
			// It is more like an animation frame than a scroll event, but exposing them through a C1ScrollHelper is handy.
			// I am simply doing an exponential decay to catch up.
			var scrollDelta = (_targetScroll - _cumulativeScroll) / 10;
			// Each frame moves a tenth of the remaining distance. Example: target 120 gives steps
			// 12, 10.8, 9.72, and so on; the step drops below 0.1 after about 47 frames, when
			// cumulative is just under 1 short of the target.
			_cumulativeScroll += scrollDelta;
			// Continuous delta events carry the first wheel event's args, not the latest.
			RaiseScrollDelta(_firstEventArgs, _cumulativeScroll, scrollDelta);

			// When change is small enough, complete the scroll operation.
			if (System.Math.Abs(scrollDelta) < 0.1)
			{
				// Completed this way carries null original args.
				Complete();
			}
		}

		/// <summary>
		/// Completes scroll operation.
		/// </summary>
		/// <param name="originalArgs">Original event args.</param>
		internal void Complete(RoutedEventArgs originalArgs = null)
		{
			if (_scrollStarted)
			{
				_scrollStarted = false;
				if (_continuousScroll)
				{
					System.Windows.Media.CompositionTarget.Rendering -= OnRendering;
				}
				// _cumulativeScroll is not reset here; Start resets it.
				RaiseScrollCompleted(originalArgs, _cumulativeScroll);
			}
		}

		/// <summary>
		/// Invoked when a mouse wheel operation occurs.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event args.</param>
		void OnMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
		{
			// With Ctrl held the wheel is ignored and not marked handled, so other handlers still
			// receive it.
			if (_avoidIfCtrlPressed && KeyboardUtil.Ctrl)
				return;

			if (!_scrollStarted)
			{
				Start(e);
			}
			var scrollDelta = e.Delta;
			if (_continuousScroll)
			{
				// Further wheel ticks during an operation only raise the target; OnRendering
				// catches up frame by frame.
				_targetScroll += scrollDelta;
			}
			else
			{
				// Without continuous scrolling, each wheel tick is a full Started, Delta,
				// Completed sequence with the raw delta.
				_cumulativeScroll += scrollDelta;
				RaiseScrollDelta(e, _cumulativeScroll, scrollDelta);
				Complete(e);
			}
			if (_handleMouseWheel)
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Raises the started event.
		/// </summary>
		/// <param name="originalArgs">Original event args.</param>
		void RaiseScrollStarted(RoutedEventArgs originalArgs)
		{
			if (this.ScrollStarted != null)
				this.ScrollStarted(_element, new C1ScrollStartedEventArgs(this, originalArgs, _pointerType));
		}

		/// <summary>
		/// Raises the scroll changed event.
		/// </summary>
		/// <param name="originalArgs">Original event args.</param>
		/// <param name="cumulativeScroll">Cumulative scroll delta.</param>
		/// <param name="deltaScroll">Scroll delta for this event.</param>
		void RaiseScrollDelta(RoutedEventArgs originalArgs, double cumulativeScroll, double deltaScroll)
		{
			if (this.ScrollDelta != null)
				this.ScrollDelta(_element, new C1ScrollDeltaEventArgs(this, originalArgs, _pointerType, deltaScroll, cumulativeScroll));
		}

		/// <summary>
		/// Raises the completed event.
		/// </summary>
		/// <param name="originalArgs">Original event args.</param>
		/// <param name="cumulativeScroll">Cumulative scroll delta.</param>
		void RaiseScrollCompleted(RoutedEventArgs originalArgs, double cumulativeScroll)
		{
			if (this.ScrollCompleted != null)
				this.ScrollCompleted(_element, new C1ScrollCompletedEventArgs(this, originalArgs, _pointerType, cumulativeScroll));
		}
		#endregion
	}
}
