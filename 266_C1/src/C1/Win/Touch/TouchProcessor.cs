using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;



namespace C1.Win.Touch
{
	/// <summary>
	/// Represents a class for handling touch messages.
	/// </summary>
	public class TouchProcessor
	{
		#region ** constants
		/// <summary>
		/// Two hundred milliseconds expressed in 100-nanosecond ticks, the unit GetTimestamp
		/// returns.
		/// </summary>
		private const long _TapMoveTolerance = 2000000; // 200 msec
		private const int MI_WP_TOUCH = 0x80;
		#endregion

		#region ** private consts
		/// <summary>
		/// Gets a value indicating whether touch input is supported by the operating system.
		/// </summary>
		public static readonly bool IsSupported;
		/// <summary>
		/// Gets a value indicating whether the operating system is Windows 8 or later.
		/// </summary>
		public static readonly bool IsWindows8;
		/// <summary>
		/// Converts one Stopwatch tick into 100-nanosecond units. With a 3,000,000 Hz counter this
		/// is 10,000,000 / 3,000,000 ≈ 3.33.
		/// </summary>
		private static double _ticksPerTimestamp;

		static TouchProcessor()
		{
            var version = Environment.OSVersion;
			if (version.Platform == PlatformID.Win32NT)
			{
				// Both flags stay false on non-NT platforms, which disables every touch path in
				// this class.
				IsSupported = (version.Version.CompareTo(new Version(6,1)) >= 0);
				IsWindows8 = (version.Version.CompareTo(new Version(6,2)) >= 0);
			}

			// Without a high-resolution counter the factor stays 1, so GetTimestamp returns raw
			// Stopwatch ticks unchanged.
			if (!System.Diagnostics.Stopwatch.IsHighResolution)
			{
				_ticksPerTimestamp = 1;
			}
			else 
			{
				_ticksPerTimestamp = 10000000.0 / System.Diagnostics.Stopwatch.Frequency;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the cursor is suppressed.
		/// </summary>
		public static bool IsCursorSuppressed
		{
			get
			{
				NativeTypes.CursorInfo info = default(NativeTypes.CursorInfo);
				// The size field must be set before the call, or the native call rejects the
				// structure.
				info.Size = NativeTypes.CursorInfoSize;
				if (NativeMethods.GetCursorInfo(ref info) && info.Flags == 2)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the cursor is visible.
		/// </summary>
		/// <returns>True if the cursor is visible or its state cannot be retrieved.</returns>
		public static bool IsCursorVisible()
		{
			NativeTypes.CursorInfo info = default(NativeTypes.CursorInfo);
			info.Size = NativeTypes.CursorInfoSize;
			// A failed query counts as visible, so callers keep showing the cursor when its state
			// is unknown (as off Windows, which has no user32 to ask).
			return !C1.Util.Win.Win32.IsWin32 || !NativeMethods.GetCursorInfo(ref info) || info.Flags == 1;
		}

		/// <summary>
		/// Gets the current timestamp in 100-nanosecond units.
		/// </summary>
		/// <returns>The current timestamp.</returns>
		public static long GetTimestamp()
		{
			// The product is truncated toward zero, so sub-tick remainders are dropped.
			return (long)(System.Diagnostics.Stopwatch.GetTimestamp() * _ticksPerTimestamp);
		}
		#endregion

		#region ** fields
		private Control					_Control;
		private System.Threading.Timer	_Timer;					// Manual inertia
		private IntPtr					_wndh;
		/// <summary>
		/// Zero after pen input, so the next timing-based touch guess compares against a very old
		/// time.
		/// </summary>
		private long					_lastInpuTimestamp;		// Timestamp
		private int						_lastX;					// Last touch location
		private int						_lastY;
		private long					_releaseTimestamp;		// Timestamp of last pen input
		private int						_releaseX;				// Last pen location
		private int						_releaseY;
		private long					_pressTimestamp;		// Timestamp for Press event
		private int						_pressX;				// Press location
		private int						_pressY;
		private HitTestDelegate			_hittest;				// Test destination for input message
		/// <summary>
		/// Multiplied into device pixels to get 96-dpi units. At 144 dpi the factor is 0.667, so 6
		/// device pixels count as 4.
		/// </summary>
		private float					_dpiXcoeff = 1.0f;		// Conversion from device to real independent inch
		private float					_dpiYcoeff = 1.0f;
		private List<TouchSession>		_activeDestinations = new List<TouchSession>();
		private List<TouchSession>		_destinations = new List<TouchSession>();
		private float					_tapMaxDisplacement = 5; // Input on the same spot
		private int						_tapMaxDuration = 1000; // 1 second
		private bool					_useTimerForInertia = true;
		private bool					_enabled = true;

		// Windows 7 specific
		private NativeTypes.TouchInput[]	_touchInputs;
		private int						_touchInputSize;

		// Windows 8 specific
		private NativeTypes.PointerInfo[]	_pointerInputs;
		private int						_pointerInputSize;

		private int						_oldOPX;				// Last overpan offset
		private int						_oldOPY;
		private bool					_panningStarted;
		#endregion

		#region ** ctor
		/// <summary>
		/// Initializes an instance of the TouchProcessor class.
		/// </summary>
		/// <param name="control">Associated control.</param>
		/// <param name="hitTest">The delegate to perform a hit test of touch source.</param>
		public TouchProcessor(Control control, HitTestDelegate hitTest)
		{
			if (control == null)
				throw new ArgumentNullException("control");

			if (hitTest == null)
				throw new ArgumentNullException("hitTest");

			// When touch is unsupported, no control or hit test is stored and no handle events are
			// hooked, so the other members do nothing.
			if (TouchProcessor.IsSupported)
			{
				_Control = control;
				_hittest = hitTest;

				control.HandleCreated += _OnControl_HandleCreated;
				control.HandleDestroyed += _OnControl_HandleDestroyed;
				control.Disposed += _OnControl_Disposed;

				// Captured here because the Disposed event cannot fire again for a control that is
				// already disposed.
				_controlIsDisposed = _Control.IsDisposed;
			}
		}
		#endregion

		#region ** properties
		/// <summary>
		/// Gets or sets the maximum displacement of a touch source since the first 
		/// <see cref="TouchEventArgs"/> arrived that will still be considered as a tap.
		/// </summary>
		public float MaxTapDisplacement
		{
			get { return _tapMaxDisplacement; }
			set { _tapMaxDisplacement = value; }
		}

		/// <summary>
		/// Gets or sets the maximum duration in milliseconds that will be considered as a tap. 
		/// If the touch source reports a longer duration then this would no longer be a tap.
		/// </summary>
		public int MaxTapDuration
		{
			get { return _tapMaxDuration; }
			set { _tapMaxDuration = value; }
		}

		/// <summary>
		/// Always use timer to calculate manual inertia instead of manipulations.
		/// </summary>
		public bool UseTimerForInertia
		{
			get { return _useTimerForInertia; }
			set
			{
				if (_useTimerForInertia != value)
				{
					_useTimerForInertia = value;
					// Turning the timer off disposes it at once. Turning it back on creates the
					// timer only when the next inertia target arrives.
					if (!value && _Timer != null)
					{
						_Timer.Dispose();
						_Timer = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets value indicating whether this processor should handle touch messages. 
		/// </summary>
		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				// Changes are ignored when touch is unsupported, so Enabled stays true on those
				// systems.
				if (TouchProcessor.IsSupported && _enabled != value)
				{
					_enabled = value;
					// On Windows 8 no registration is involved. Disabling only ends the current
					// interactions.
					if (TouchProcessor.IsWindows8)
					{
						if (!value)
							this.CompleteAll();
					}
					else if (_wndh != IntPtr.Zero)
					{
						if (value)
						{
							_RegisterTouchWindow();
						}
						else
						{
							NativeMethods.UnregisterTouchWindow(_wndh);
							this.CompleteAll();
						}
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether inertia appears this moment.
		/// </summary>
		public bool InertiaIsRunning
		{
			get { return _inertiaRuns; }
		}
		#endregion

		#region ** events
		/// <summary>
		/// Occurs when touch occurs.
		/// </summary>
		public event EventHandler<TouchEventArgs> Touch;
		/// <summary>
		/// Raises the <see cref="Touch"/> event.
		/// </summary>
		/// <param name="a">The event args used for event parameter.</param>
		private void OnTouch(TouchEventArgs a)
		{
			if (Touch != null)
				Touch(this, a);
		}

		/// <summary>
		/// Occurs when the system queries the gesture status.
		/// </summary>
		public event EventHandler<QueryStatusEventArgs> QueryStatus;
		/// <summary>
		/// Raises the <see cref="QueryStatus"/> event.
		/// </summary>
		/// <param name="a">The event args used for event parameter.</param>
		private void OnQueryStatus(QueryStatusEventArgs a)
		{
			if (this.QueryStatus != null)
				this.QueryStatus(this, a);
		}

		/// <summary>
		/// Occurs when touch source is tapped.
		/// </summary>
		public event EventHandler<TouchEventArgs> Tap;
		/// <summary>
		/// Raises the <see cref="Tap"/> event.
		/// </summary>
		/// <param name="a">The event args used for event parameter.</param>
		private void OnTap(TouchEventArgs a)
		{
			if (Tap != null)
				Tap(this, a);
		}

		/// <summary>
		/// Occurs when touch source was not tapped.
		/// </summary>
		/// <remarks>Touch source is kept for long while or moved too much since its appearance.</remarks>
		public event EventHandler<TouchEventArgs> MissedTap;
		/// <summary>
		/// Raises the <see cref="MissedTap"/> event.
		/// </summary>
		/// <param name="a">The event args used for event parameter.</param>
		private void OnMissedTap(TouchEventArgs a)
		{
			if (MissedTap != null)
				MissedTap(this, a);
		}

		/// <summary>
		/// Occurs when touch source was tapped with the secondary button.
		/// </summary>
		public event EventHandler<TouchEventArgs> SecondaryTap;
		/// <summary>
		/// Raises the <see cref="SecondaryTap"/> event.
		/// </summary>
		/// <param name="a">The event args used for event parameter.</param>
		private void OnSecondaryTap(TouchEventArgs a)
		{
			if (SecondaryTap != null)
				SecondaryTap(this, a);
		}

		/// <summary>
		/// Occurs when next touch occurs shortly after tap.
		/// </summary>
		public event EventHandler<TouchEventArgs> DoubleTap;
		/// <summary>
		/// Raises the <see cref="DoubleTap"/> event.
		/// </summary>
		/// <param name="a">The event args used for event parameter.</param>
		private void OnDoubleTap(TouchEventArgs a)
		{
			if (DoubleTap != null)
				DoubleTap(this, a);
		}
		#endregion

		/// <summary>
		/// Sets the dots per inch of physical device unit over independent inch. 
		/// </summary>
		/// <param name="dpiX">Dots per inch along horizontal axis.</param>
		/// <param name="dpiY">Dots per inch along vertical axis.</param>
		/// <remarks>Default value of 96 means that device unit is the same as independent unit.</remarks>
		public void SetDpi(float dpiX, float dpiY)
		{
			// A dpi of zero gives an infinite factor, and every displacement then fails the tap
			// checks.
			_dpiXcoeff = 96f / dpiX;
			_dpiYcoeff = 96f / dpiY;
		}

		/// <summary>
		/// Handles the Windows messages.
		/// </summary>
		/// <param name="m">Message that is to be handled.</param>
		/// <returns>True if message was handled and it should not be processed by WndProc (if IsSupported is False always returns False).</returns>
		public bool HandleMessage(ref Message m)
		{
			// Only the query message returns true unconditionally. Mouse-button messages return
			// true only when a handler disposed the control, so the default window procedure never
			// runs on a disposed control.
			if (TouchProcessor.IsSupported)
			{
				switch (m.Msg)
				{
					case NativeTypes.WmPointerQuery:
						_ProcessQueryStatus(ref m);
						return true;
					case NativeTypes.WmTouch:
						// Marks the next button-down as a single-tap candidate. Without this, that
						// button-down is reported as a double tap.
						_isTapCandidate = true;
						break;
					case NativeTypes.WmLButtonDown:
						_ProcessTap(ref m);
						if (_Control.IsDisposed) { m.Result = IntPtr.Zero; return true; }
						break;
					case NativeTypes.WmLButtonUp:
						_ProcessSecondaryTap(ref m);
						if (_Control.IsDisposed) { m.Result = IntPtr.Zero; return true; }
						break;
					case NativeTypes.WmTouchDown: // Windows 7
						// On Windows 8 this message falls through to the default window procedure.
						if (TouchProcessor.IsWindows8 == false)
						{
							if (_ProcessTouchInput(ref m))
								return true;
						}
						break;
					case NativeTypes.WmTouchMove:
					case NativeTypes.WmTouchHover:
					case NativeTypes.WmTouchLeave: // Windows 8
						if (TouchProcessor.IsWindows8 && _enabled)
							_ProcessPointerInput(ref m);
						break;
					// Each frame message forces all sessions to complete on Windows 8.
					case NativeTypes.WmTouchFrame:
						if (TouchProcessor.IsWindows8)
							this.CompleteAll();
						break;
				}
			}
			return false;
		}

		/// <summary>
		/// Guesses if touch messages came from touch device.
		/// </summary>
		/// <param name="p">The point where touch message arrived.</param>
		/// <param name="timestamp">Stopwatch timestamp when message arrived.</param>
		/// <returns>True if the message likely came from a touch device.</returns>
		/// <remarks>Should be called before any other touch message processing.</remarks>
		public bool GuessFromTouch(Point p, Int64 timestamp = 0)
		{
			// Zero means "now". A caller cannot pass a literal zero timestamp.
			if (timestamp == 0)
				timestamp = TouchProcessor.GetTimestamp();

			// first we check if we know about touch
			if (TouchProcessor.IsSupported)
			{
				// Check some adapter's and driver's that report proper signature
				int dwExtra = (int)NativeMethods.GetMessageExtraInfo().ToInt64();
				// Requires all signature bits plus the touch bit. The signature alone also matches
				// pen and mouse sources.
				if ((dwExtra & 0xFF515700) == 0xFF515700 && // Microsoft, PEN_ or MOUSE_
					(dwExtra & MI_WP_TOUCH) != 0)
				{
					return true;
				}

				// Check the time in case supplier reports it without any signature
				if (p.X == _lastX && p.Y == _lastY && (timestamp - _lastInpuTimestamp) < _TapMoveTolerance)
					return true;
			}

			// not from touch digitizer, should be mouse in case it goes through API
			return false;
		}

		/// <summary>
		/// Guesses if touch messages came from touch device.
		/// </summary>
		/// <param name="timestamp">Stopwatch timestamp when message arrived.</param>
		/// <returns>True if the message likely came from a touch device.</returns>
		/// <remarks>Should be called before any other touch message processing.</remarks>
		public bool GuessFromTouch(Int64 timestamp = 0)
		{
			if (timestamp == 0)
				timestamp = TouchProcessor.GetTimestamp();

			// first we check if we know about touch
			if (TouchProcessor.IsSupported)
			{
				// Check some adapter's and driver's that report proper signature
				int dwExtra = (int)NativeMethods.GetMessageExtraInfo().ToInt64();
				if ((dwExtra & 0xFF515700) == 0xFF515700 && // Microsoft, PEN_ or MOUSE_
					(dwExtra & MI_WP_TOUCH) != 0)
				{
					return true;
				}

				// Check the time in case supplier reports it without any signature
				if ((timestamp - _lastInpuTimestamp) < _TapMoveTolerance)
					return true;
			}

			// not from touch digitizer
			return false;
		}

		/// <summary>
		/// Called when IPointerTimerProvider.ProcessOnTimer occurred.
		/// </summary>
		/// <param name="timestamp">Stopwatch timestamp when timer occur.</param>
		public void ProcessTimerTick(Int64 timestamp)
		{
			if (_inertiaRuns)
			{
				// Each tick refreshes the last input time, so messages during inertia also pass
				// the timing guess.
				_lastInpuTimestamp = timestamp;

				// Iterates backward because a Tick may remove its session from the active list.
				for (int k = _activeDestinations.Count - 1; k >= 0; --k)
				{
					_activeDestinations[k].Tick(timestamp);
				}
			}
		}

		/// <summary>
		/// Forces any current interaction to be finished.
		/// </summary>
		/// <param name="destination">Destination of intrest.</param>
		public void Complete(ITouchDestination destination)
		{
			if (TouchProcessor.IsSupported)
			{
				Int64 timestamp = TouchProcessor.GetTimestamp();
				var destInfos = _destinations;
				// Only the most recently added session for this destination is reset.
				for (int k = destInfos.Count - 1; 0 <= k; --k)
				{
					var destInfo = destInfos[k];
					if (destInfo.Destination == destination)
					{
						destInfo.Reset(timestamp);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Forces all current interactions to be finished.
		/// </summary>
		public void CompleteAll()
		{
			if (TouchProcessor.IsSupported)
			{
				Int64 timestamp = TouchProcessor.GetTimestamp();
				var destInfos = _destinations;
				// Iterates backward because Reset may remove sessions from the list.
				for (int k = destInfos.Count - 1; 0 <= k; --k)
				{
					destInfos[k].Reset(timestamp);
				}
			}
		}

		#region ** impl
		// Input processing using UxTheme.
		internal bool StartPanning(TouchManipulation a)
		{
			bool result = false;

			// Feedback starts at most once, until EndPanning clears the flag, and only when a
			// window handle exists.
			if (a.Configuration.AllowPanningFeedback && 
				_wndh != IntPtr.Zero && _panningStarted == false)
			{
				if (NativeMethods.BeginPanningFeedback(_wndh))
				{
					_panningStarted = true;
					_oldOPX = a.OverpanOffsetX;
					_oldOPY = a.OverpanOffsetY;
					NativeMethods.UpdatePanningFeedback(_wndh, _oldOPX, _oldOPY, a.Inertia);
					result = true;
				}
			}

			return result;
		}
		internal bool UpdatePanning(TouchManipulation a)
		{
			bool result = false;

			if (_wndh != IntPtr.Zero && _panningStarted)
			{
				int opx = a.OverpanOffsetX;
				int opy = a.OverpanOffsetY;

				// The native update is skipped when the overpan offset is unchanged, which avoids
				// redundant calls on every frame.
				if (opx != _oldOPX || opy != _oldOPY)
				{
					NativeMethods.UpdatePanningFeedback(_wndh, opx, opy, a.Inertia);
					_oldOPX = opx;
					_oldOPY = opy;
				}
				result = true;
			}

			return result;
		}
		internal void EndPanning(TouchManipulation a)
		{
			if (_wndh != IntPtr.Zero && _panningStarted)
			{
				NativeMethods.EndPanningFeedback(_wndh, a.Configuration.PanningAnimateBack);
			}

			// Cleared even without a handle, so a destroyed window does not leave panning marked
			// as started.
			_panningStarted = false;
		}

		/// <summary>
		/// Pass Timer tick to real processing in control's thread.
		/// </summary>
		/// <param name="a">The synchronization context of the control's thread.</param>
		private void EmitProcessTimerTick(object a)
		{
			// Runs on a thread-pool thread. The tick is posted to the captured context so sessions
			// are touched only on the control's thread.
			if (a != null && _Timer != null)
			{
				try
				{
					((System.Threading.SynchronizationContext)a).Post(
						(obj) =>
						{
							ProcessTimerTick(TouchProcessor.GetTimestamp());
						}, null);
				}
				catch (Exception)
				{
					// The Control's thread has died or doesn't exist any longer.
				}
			}
		}
		/// <summary>
		/// Maintains active destinations in control's thread.
		/// </summary>
		internal void AddInertiaTarget(TouchSession destInfo)
		{
			_activeDestinations.Add(destInfo);
			// Only the first active target starts or restarts the timer. Later targets share the 5
			// ms period.
			if (_activeDestinations.Count == 1)
			{
				// Inertia is marked as running only while the control is alive. A disposed control
				// gets no new timer.
				_inertiaRuns = !_controlIsDisposed;
				if (_useTimerForInertia)
				{
					if (_Timer != null)
					{
						_Timer.Change(5, 5);
					}
					else
					{
						if (_inertiaRuns)
							_Timer = new System.Threading.Timer(EmitProcessTimerTick, System.Threading.SynchronizationContext.Current, 5, 5);
					}
				}
			}
		}
		internal void RemoveInertiaTarget(TouchSession destInfo)
		{
			var destInfos = _activeDestinations;
			for (int k = destInfos.Count - 1; 0 <= k; --k)
			{
				if (destInfos[k] == destInfo)
				{
					destInfos.RemoveAt(k);

					// When the last target is gone, the timer is paused rather than disposed so it
					// can be reused.
					if (destInfos.Count == 0)
					{
						_inertiaRuns = false;

						if (_Timer != null)
							_Timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
					}

					break;
				}
			}
		}

		internal Int64 LastEventTimestamp
		{
			get { return _lastInpuTimestamp; }
		}

		private void _OnControl_HandleCreated(object sender, EventArgs e)
		{
			// Reading Handle here is safe because the handle was just created.
			_wndh = _Control.Handle;

			if (TouchProcessor.IsWindows8 == false && this.Enabled)
				_RegisterTouchWindow();
		}
		private void _OnControl_HandleDestroyed(object sender, EventArgs e)
		{
			_wndh = IntPtr.Zero;
		}
		private void _OnControl_Disposed(object sender, EventArgs e)
		{
			// Guards against repeated Disposed notifications disposing the timer twice.
			if (_controlIsDisposed == false)
			{
				_controlIsDisposed = true;
				_inertiaRuns = false;
				if (_Timer != null)
				{
					_Timer.Dispose();
					_Timer = null;
				}
			}
		}

		private void _RegisterTouchWindow()
		{
			NativeMethods.RegisterTouchWindow(_wndh, NativeTypes.FlagOneAgain | NativeTypes.FlagTwoAgain);
		}

		private void _ProcessQueryStatus(ref Message m)
		{
			// Press time and location are recorded here and later compared with button-down for
			// tap detection.
			_pressTimestamp = TouchProcessor.GetTimestamp();

			// Clearing the flag means a button-down arriving without a prior touch message is
			// reported as a double tap.
			_isTapCandidate = false;

			Point queryPoint = _Control.PointToClient(
				new Point(_GET_X_LPARAM(m.LParam), _GET_Y_LPARAM(m.LParam)));

			_pressX = queryPoint.X;
			_pressY = queryPoint.Y;

			// Detect whether the press happens at the spot of the last pen input.
			bool staticTouch = ((_pressTimestamp - _releaseTimestamp) < _TapMoveTolerance &&
				queryPoint.X == _releaseX && queryPoint.Y == _releaseY);
			QueryStatusEventArgs query = new QueryStatusEventArgs(_pressX, _pressY, staticTouch);
			OnQueryStatus(query);

			// Setting the result here replaces default processing, because HandleMessage returns
			// true for this message.
			int result = NativeTypes.ReadyFlag | NativeTypes.HoldFlag;
			if (query.AllowPressAndHold == false)
				result |= NativeTypes.PressAndHoldFlag | NativeTypes.FlagOne;
			m.Result = new IntPtr(result);

			// On Windows 8 the first frame is processed at press time unless a pointer session is
			// already active.
			if (!staticTouch && TouchProcessor.IsWindows8 && _tooTouching == false)
			{
				_lastInpuTimestamp = _pressTimestamp;
				_ProcessPointers();
			}
		}

		private void _ProcessTap(ref Message m)
		{
			int signature = (int)NativeMethods.GetMessageExtraInfo().ToInt64();
			// Only touch-originated button messages are handled. Real mouse clicks pass through
			// untouched.
			if ((signature & NativeTypes.ExtraInfoSignature) == NativeTypes.ExtraInfoSignature &&
				(signature & MI_WP_TOUCH) != 0)
			{
				_lastX = _GET_X_LPARAM(m.LParam);
				_lastY = _GET_Y_LPARAM(m.LParam);
				TouchEventArgs tea = new TouchEventArgs(_lastX, _lastY);

				if (_isTapCandidate)
				{
					// A tap must be no longer than MaxTapDuration and move less than
					// MaxTapDisplacement on both axes, in 96-dpi units.
					if ((_ToMS(TouchProcessor.GetTimestamp() - _pressTimestamp) <= _tapMaxDuration && 
						Math.Abs((_lastX - _pressX) * _dpiXcoeff) < _tapMaxDisplacement &&
						Math.Abs((_lastY - _pressY) * _dpiYcoeff) < _tapMaxDisplacement))
					{
						OnTap(tea);
					}
					else
					{
						OnMissedTap(tea);
					}
				}
				else
				{
					OnDoubleTap(tea);
				}

				// Remember the time to handle repeated taps
				_lastInpuTimestamp = TouchProcessor.GetTimestamp();
			}
		}
		private void _ProcessSecondaryTap(ref Message m)
		{
			int signature = (int)NativeMethods.GetMessageExtraInfo().ToInt64();
			if ((signature & NativeTypes.ExtraInfoSignature) == NativeTypes.ExtraInfoSignature &&
				(signature & MI_WP_TOUCH) != 0)
			{
				_lastX = _GET_X_LPARAM(m.LParam);
				_lastY = _GET_Y_LPARAM(m.LParam);
				TouchEventArgs tea = new TouchEventArgs(_lastX, _lastY);

				// The secondary tap checks only displacement. Duration is not limited here.
				if (Math.Abs((_lastX - _pressX) * _dpiXcoeff) < _tapMaxDisplacement &&
					Math.Abs((_lastY - _pressY) * _dpiYcoeff) < _tapMaxDisplacement)
				{
					OnSecondaryTap(tea);
				} 
				else  
				{
					OnMissedTap(tea);
				}

				// Remember the time to handle repeated taps
				_lastInpuTimestamp = TouchProcessor.GetTimestamp();
			}
		}

		/// <summary>
		/// Returns false only if the input info cannot be read. The message then goes to the
		/// default window procedure and the handle stays open.
		/// </summary>
		private bool _ProcessTouchInput(ref Message m)
		{
			// Get touch points & convert to client window point system
			int inputsCount = _LOWORD(m.WParam);

			// The buffer only grows and is reused, so its length may exceed the count actually
			// read.
			if (inputsCount > _touchInputSize)
			{
				_touchInputs = new NativeTypes.TouchInput[inputsCount];
				_touchInputSize = inputsCount;
			}

			if (!NativeMethods.GetTouchInputInfo(m.LParam, inputsCount, _touchInputs, NativeTypes.TouchInputSize))
				return false;

			// The handle is closed only after a successful read, and before any handler runs, so
			// exceptions in handlers cannot leak it.
			NativeMethods.CloseTouchInputHandle(m.LParam);

			_lastInpuTimestamp = TouchProcessor.GetTimestamp();

			// Store current input state
			var destInfos = _destinations;
			// True only when no session currently holds a contact. The Touch event then fires just
			// for the first contact of a new gesture.
			bool firstMove = true;
			for (int k = destInfos.Count - 1; 0 <= k; --k)
			{
				var destInfo = destInfos[k];
				firstMove &= destInfo.activeTouchIds.Count == 0;
				destInfo.touches.Clear();
			}

			// Sequentially process touch information as an input for layouts
			for (int k = 0; k < inputsCount; k++)
			{
				NativeTypes.TouchInput ti = _touchInputs[k];

				// Raw touch coordinates are in hundredths of a screen pixel, so the division by
				// 100 comes before client conversion.
				Point pt = _Control.PointToClient(new Point(ti.X / 100, ti.Y / 100));
				int flags = ti.Flags;
				int touchId = ti.Id;

				if ((flags & NativeTypes.FlagSixteen) != 0)
				{
					_lastX = pt.X;
					_lastY = pt.Y;
					if (firstMove && ((flags & NativeTypes.FlagTwo) != 0))
						OnTouch(new TouchEventArgs(_lastX,_lastY));
				}

				// The branches are exclusive and tested in this order, so a flag set with both a
				// move bit and an end bit counts only as a move.
				if ((flags & NativeTypes.FlagOneAlt) != 0) // A finger MOVED on the screen
				{
					for (int j = destInfos.Count - 1; 0 <= j; --j)
					{
						var destInfo = destInfos[j];
						if (destInfo.activeTouchIds.Contains(touchId))
						{
							destInfo.touches.Add(new Sample(touchId,
								_dpiXcoeff * pt.X, _dpiYcoeff * pt.Y));
							break;
						}
					}
				}
				else if ((flags & NativeTypes.FlagFour) != 0) // A finger ENDED contact with the screen
				{
					bool removed = false;
					// Each touch id is removed from at most one session.
					for (int j = destInfos.Count - 1; 0 <= j && !removed; --j)
					{ var ids = destInfos[j].activeTouchIds;
						for (int id = ids.Count - 1; 0 <= id; --id)
						{
							if (ids[id] == touchId)
							{
								ids.RemoveAt(id);
								removed = true;
								break;
							}
						}
					}
				}
				else if ((flags & NativeTypes.FlagTwo) != 0) // A finger BEGAN contact with the screen
				{
					// Acquire hit test destination - start new destination in case previous one changed.
					ITouchDestination dest = _hittest(pt.X, pt.Y);
					// Contacts outside any destination are dropped and produce no samples.
					if (dest != null)
					{
						TouchSession destInfo = null;
						for (int j = destInfos.Count - 1; 0 <= j; --j)
						{
							var di = destInfos[j];
							if (di.Destination == dest)
							{
								destInfo = di;
								break;
							}
						}
						if (destInfo == null)
						{
							// Sessions persist in the list until RemoveDestination, so later
							// gestures on the same destination reuse them.
							destInfo = new TouchSession(this, dest);
							destInfos.Add(destInfo);
						}
						destInfo.activeTouchIds.Add(touchId);
						destInfo.touches.Add(new Sample(touchId,
							_dpiXcoeff * pt.X, _dpiYcoeff * pt.Y));
					}
				}
			}

			// Feed processed input to interested parties
			for (int k = destInfos.Count - 1; 0 <= k; --k)
			{
				var d = destInfos[k];
				// The frame is stamped with the time of message receipt. The stored time is
				// refreshed afterwards.
				d.ProcessFrame(_lastInpuTimestamp);
			}

			m.Result = IntPtr.Zero;
			_lastInpuTimestamp = TouchProcessor.GetTimestamp();
			return true;
		}

		private void _ProcessPointerInput(ref Message m)
		{
			int pointerId = _GetPointerId(m.WParam);
			int pointerCount = 0;

			// Retrieve the count.
			if (!NativeMethods.GetPointerFrameInfo(pointerId, ref pointerCount, IntPtr.Zero))
				_ThrowLastError();

			if (pointerCount > _pointerInputSize)
			{
				_pointerInputs = new NativeTypes.PointerInfo[pointerCount];
				_pointerInputSize = pointerCount;
			}

			if (!NativeMethods.GetPointerFrameInfo(pointerId, ref pointerCount, _pointerInputs))
				_ThrowLastError();

			// Later messages for this frame are skipped, because the whole frame is handled here.
			if (!NativeMethods.SkipPointerFrameMessages(pointerId))
				_ThrowLastError();

			_lastInpuTimestamp = TouchProcessor.GetTimestamp();

			// Store current input state
			var destInfos = _destinations;
			bool firstMove = true;
			for (int k = destInfos.Count - 1; 0 <= k; --k)
			{
				var destInfo = destInfos[k];
				firstMove &= destInfo.activeTouchIds.Count == 0;
				destInfo.touches.Clear();
			}

			// Sequentially process pointer information as an input for layouts
			for (int k = 0; k < pointerCount; k++)
			{
				NativeTypes.PointerInfo pti = _pointerInputs[k];

				Point pt = _Control.PointToClient(pti.PointerLocation.ToPoint());
				NativeTypes.PointerFlags flags = pti.Flags;

				switch (pti.PointerType)
				{
					// Only these two types reach the session logic. Pen ends processing and other
					// types are skipped.
					case NativeTypes.PointerInputType.Touch2:
					case NativeTypes.PointerInputType.Keyboard:
						break;
					case NativeTypes.PointerInputType.Pen:
						if ((flags & NativeTypes.PointerFlags.Moved) != 0)
						{
							_releaseX = pt.X;
							_releaseY = pt.Y;
						}

						// Pen input records its release point and clears the last input time,
						// which disables the timing-based touch guess, then leaves the whole frame
						// unprocessed.
						_releaseTimestamp = _lastInpuTimestamp;
						_lastInpuTimestamp = 0;
						return;
					default:
						continue;
				}

				int touchId = pti.PointerId;

				if ((flags & NativeTypes.PointerFlags.Moved) != 0)
				{
					_lastX = pt.X;
					_lastY = pt.Y;
					if (firstMove && ((flags & NativeTypes.PointerFlags.Down) != 0))
						OnTouch(new TouchEventArgs(_lastX, _lastY));
				}

				if ((flags & NativeTypes.PointerFlags.Up) != 0) // A finger MOVED on the screen
				{
					for (int j = destInfos.Count - 1; 0 <= j; --j)
					{
						var destInfo = destInfos[j];
						if (destInfo.activeTouchIds.Contains(touchId))
						{
							destInfo.touches.Add(new Sample(touchId, 
								_dpiXcoeff * pt.X, _dpiYcoeff * pt.Y));
							break;
						}
					}
				}
				else if ((flags & NativeTypes.PointerFlags.Leave) != 0) // A finger ENDED contact with the screen
				{
					bool removed = false;
					for (int j = destInfos.Count - 1; 0 <= j && !removed; --j)
					{
						var ids = destInfos[j].activeTouchIds;
						for (int id = ids.Count - 1; 0 <= id; --id)
						{
							if (ids[id] == touchId)
							{
								ids.RemoveAt(id);
								removed = true;
								break;
							}
						}
					}
				}
				else if ((flags & NativeTypes.PointerFlags.Down) != 0) // A finger BEGAN contact with the screen
				{
					// Acquire hit test destination - start new destination in case previous one changed.
					ITouchDestination dest = _hittest(pt.X, pt.Y);
					if (dest != null)
					{
						TouchSession destInfo = null;
						for (int j = destInfos.Count - 1; 0 <= j; --j)
						{
							var di = destInfos[j];
							if (di.Destination == dest)
							{
								destInfo = di;
								break;
							}
						}
						if (destInfo == null)
						{
							destInfo = new TouchSession(this, dest);
							destInfos.Add(destInfo);
						}
						destInfo.activeTouchIds.Add(touchId);
						destInfo.touches.Add(new Sample(touchId,
							_dpiXcoeff * pt.X, _dpiYcoeff * pt.Y));
					}
				}
			}

			// Sessions are fed only while a pointer session is active. The first frame is started
			// from the query handler.
			if (_tooTouching)
				_ProcessPointers();
		}

		private void _ProcessPointers()
		{
			var destInfos = _destinations;
			bool active = false;
			for (int k = destInfos.Count - 1; 0 <= k; --k)
			{
				var d = destInfos[k];
				active |= d.touches.Count > 0;
				d.ProcessFrame(_lastInpuTimestamp);
			}
			// The session stays active only while some destination received samples in this frame.
			_tooTouching = active;
			_lastInpuTimestamp = TouchProcessor.GetTimestamp();
		}

		internal void RemoveDestination(ITouchDestination destination)
		{
			var destInfos = _destinations;
			for (int k = destInfos.Count - 1; 0 <= k; --k)
			{
				var destInfo = destInfos[k];
				if (destInfo.Destination == destination)
				{
					// The destination is cleared first, so a session still referenced elsewhere no
					// longer points at it.
					destInfo.Destination = null;
					destInfos.RemoveAt(k);
					break;
				}
			}
		}

		// Touch info processing
		private static int _GET_X_LPARAM(IntPtr lParam)
		{
			// The low 16 bits are sign-extended, so coordinates on monitors left of or above the
			// primary come out negative. 0xFFFF gives -1.
			return unchecked(
				(int)(short)((uint)lParam.ToInt64() & 0xffff));
		}
		private static int _GET_Y_LPARAM(IntPtr lParam)
		{
			return unchecked(
				(int)(short)((uint)lParam.ToInt64() >> 16));
		}
		private static int _LOWORD(IntPtr ptr)
		{
			// Sign-extended, so a count or id of 0x8000 or more becomes negative.
			return unchecked((int)(short)(ptr.ToInt64() & 0xffff));
		}
		private static int _HIWORD(IntPtr ptr)
		{
			return unchecked((int)(short)(ptr.ToInt64() >> 16));
		}
		private static int _GetPointerId(IntPtr ptr)
		{
			return _LOWORD(ptr);
		}
		private static void _ThrowLastError()
		{
			int code = Marshal.GetLastWin32Error();
			// A zero code is not thrown, so callers continue after a failure with no recorded
			// error.
			if (code != 0)
				throw new Win32Exception(code);
		}

		private static int _ToMS(Int64 stopwatchTimestamp)
		{
			// Converts 100-nanosecond units to milliseconds, clamped to int.MaxValue. For example,
			// 25,000,000 gives 2500.
			Int64 ms = stopwatchTimestamp / 10000;
			if (ms < int.MaxValue)
				return (int)ms;
			return int.MaxValue;
		}

		/// <summary>
		/// Set by the touch message and by the query status handler, which leaves it false.
		/// </summary>
		private bool					_isTapCandidate;	// To eliminate recognition of Double tap as Tap - 2 events
		private bool					_tooTouching;		// Pointer manipulation or inertia is started
		private bool					_controlIsDisposed;	// Dispose state of associated control
		/// <summary>
		/// Volatile because it is read from the timer thread and written on the UI thread.
		/// </summary>
		private volatile bool			_inertiaRuns;		// Allows timer to start engaging inertia.
		#endregion

		internal static class NativeTypes
		{
			internal const int DownFlag = 2;
			internal const int ExtraInfoSignature = unchecked((int)0xFF515700);
			internal const int FlagOne = 1;
			internal const int PressAndHoldFlag = 8;
			internal const int HoldFlag = 16;
			internal const int ReadyFlag = 65536;
			internal const int WmTouch = 513;
			internal const int WmLButtonDown = 514;
			internal const int WmLButtonUp = 517;
			internal const int WmPointerQuery = 716;
			internal const int WmTouchDown = 576;
			internal const int WmTouchMove = 581;
			internal const int WmTouchHover = 582;
			internal const int WmTouchLeave = 583;
			internal const int WmTouchFrame = 588;
			internal const int FlagOneAlt = 1;
			internal const int FlagTwo = 2;
			internal const int FlagFour = 4;
			internal const int FlagSixteen = 16;
			internal const int FlagOneAgain = 1;
			internal const int FlagTwoAgain = 2;
			internal static readonly int CursorInfoSize;
			internal static readonly int TouchInputSize;

			static NativeTypes()
			{
				// Computed once for the size fields that the native calls require.
				CursorInfoSize = Marshal.SizeOf(typeof(CursorInfo));
				TouchInputSize = Marshal.SizeOf(typeof(TouchInput));
			}

			internal struct NativePoint
			{
				public int X;
				public int Y;

				public NativePoint(int x, int y)
				{
					this.X = x;
					this.Y = y;
				}

				public NativePoint(Point p)
				{
					this.X = p.X;
					this.Y = p.Y;
				}

				public Point ToPoint()
				{
					return new Point(this.X, this.Y);
				}
			}

			[Flags]
			internal enum PointerFlags : int
			{
				None = 0,
				New = 1,
				Update = 2,
				Inrange = 4,
				Primary = 16,
				Confidence = 32,
				Canceled = 64,
				Pressed = 128,
				Released = 256,
				Moved = 8192,
				Hovering = 16384,
				Hidden = 32768,
				Down = 65536,
				Up = 131072,
				Leave = 262144,
				Frame = 524288,
				Drag = 1048576,
				Hold = 2097152,
			}

			internal enum PointerInputType : int
			{
				Pointer = 1,
				Touch2 = 2,
				Pen = 3,
				Mouse = 4,
				Keyboard = 5,
			}

			[Flags]
			internal enum TouchMaskFlags : int
			{
				Flag1 = 1,
				Flag2 = 2,
				Flag4 = 4,
				Flag16 = 16,
				Flag32 = 32,
				Flag64 = 64,
				Flag128 = 128,
				Flag256 = 256,
				Flag8192 = 8192,
				Flag16384 = 16384,
				Flag32768 = 32768,
			}

			[Flags]
			internal enum ManipulationFlags : int
			{
				None = 0,
				Pan = 1,
				Rotate = 2,
				Scale2 = 4,
				Tap2 = 8,
				Inertia = 16,
				Overpan = 32,
				Feedback = 64,
			}

			internal struct CursorInfo
			{
				public int Size;
				public int Flags;
				public IntPtr CursorHandle;
				public int ScreenX;
				public int ScreenY;
			}

			/// <summary>
			/// The field order and types must match the native layout, because arrays of this
			/// struct are filled by GetPointerFrameInfo.
			/// </summary>
			internal struct PointerInfo
			{
				public PointerInputType PointerType;
				public int PointerId;
				public int FrameId;
				public PointerFlags Flags;
				public IntPtr SourceDevice;
				public IntPtr TargetWindow;
				[MarshalAs(UnmanagedType.Struct)]
				public NativePoint PointerLocation;
				[MarshalAs(UnmanagedType.Struct)]
				public NativePoint PixelLocation;
				[MarshalAs(UnmanagedType.Struct)]
				public NativePoint PixelLocationRaw;
				[MarshalAs(UnmanagedType.Struct)]
				public NativePoint PixelLocationAlt;
				public uint PressureValue;
				public uint TiltValue;
				public uint ContactArea;
				public ManipulationFlags ButtonChange;
				public long PerformanceCount;
				public int ExtraFlags;
			}

			/// <summary>
			/// The field order and types must match the native layout, because arrays of this
			/// struct are filled by GetTouchInputInfo.
			/// </summary>
			internal struct TouchInput
			{
				public int X;
				public int Y;
				public IntPtr SourceHandle;
				public int Id;
				public int Flags;
				public int Mask;
				public int Time;
				public IntPtr ExtraInfo;
				public int ContactWidth;
				public int ContactHeight;
			}
		}

		[SuppressUnmanagedCodeSecurity]
		internal static class NativeMethods
		{
			[DllImport("user32.dll", EntryPoint = "CloseTouchInputHandle")]
			internal static extern void CloseTouchInputHandle(IntPtr handle);

			[DllImport("user32.dll", EntryPoint = "GetCursorInfo")]
			internal static extern bool GetCursorInfo(ref NativeTypes.CursorInfo info);

			[DllImport("user32.dll", EntryPoint = "GetMessageExtraInfo")]
			internal static extern IntPtr GetMessageExtraInfo();

			[DllImport("user32.dll", EntryPoint = "GetPointerFrameInfo", SetLastError = true)]
			internal static extern bool GetPointerFrameInfo(int pointerId, ref int pointerCount, [In] [Out] [MarshalAs(UnmanagedType.LPArray)] NativeTypes.PointerInfo[] pointerInfo);

			[DllImport("user32.dll", EntryPoint = "GetPointerFrameInfo", SetLastError = true)]
			internal static extern bool GetPointerFrameInfo(int pointerId, ref int pointerCount, IntPtr pointerInfo);

			[DllImport("user32.dll", EntryPoint = "SkipPointerFrameMessages", SetLastError = true)]
			internal static extern bool SkipPointerFrameMessages(int pointerId);

			[DllImport("user32.dll", EntryPoint = "GetTouchInputInfo")]
			internal static extern bool GetTouchInputInfo(IntPtr handle, int inputCount, [In] [Out] NativeTypes.TouchInput[] inputs, int size);

			[DllImport("user32.dll", EntryPoint = "RegisterTouchWindow")]
			internal static extern bool RegisterTouchWindow(IntPtr hwnd, int flags);

			[DllImport("user32.dll", EntryPoint = "UnregisterTouchWindow")]
			internal static extern bool UnregisterTouchWindow(IntPtr hwnd);

			[DllImport("uxtheme.dll", EntryPoint = "BeginPanningFeedback")]
			internal static extern bool BeginPanningFeedback(IntPtr hwnd);

			[DllImport("uxtheme.dll", EntryPoint = "UpdatePanningFeedback")]
			internal static extern bool UpdatePanningFeedback(IntPtr hwnd, int offsetX, int offsetY, bool inInertia);

			[DllImport("uxtheme.dll", EntryPoint = "EndPanningFeedback")]
			internal static extern bool EndPanningFeedback(IntPtr hwnd, bool animateBack);
		}
	}
}
